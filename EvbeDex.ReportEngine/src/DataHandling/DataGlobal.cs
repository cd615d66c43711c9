/*
 * Holds the table and chart configuration and a footer column-span string for one user's report
 * global file. A new instance starts with fresh config objects and an empty string, so nothing
 * reads as null until a caller assigns null.
 */
using EvbeDex.ReportEngine.Definition;

namespace EvbeDex.ReportEngine.DataHandling
{
    /// <summary>
    /// This class handles the global file for a specific user's report.  
    /// </summary>
    public class DataGlobal
    {

        #region Variables

        private ReportTableConfig rptTableConfig;
        private ReportChartConfig rptChartConfig;
        private string customFooterNameColSpan;

        #endregion


        #region Constructor

        public DataGlobal()
        {
            rptTableConfig = new ReportTableConfig();
            rptChartConfig = new ReportChartConfig();
            customFooterNameColSpan = "";
        }

        #endregion

        #region Properties

        public ReportTableConfig Table
        {
            get { return this.rptTableConfig; }
            set { this.rptTableConfig = value; }
        }

        public ReportChartConfig Chart
        {
            get { return this.rptChartConfig; }
            set { this.rptChartConfig = value; }
        }

        /// <summary>
        /// Stored as text, not a number. Empty until assigned.
        /// </summary>
        public string CustomFooterNameColSpan
        {
            get { return this.customFooterNameColSpan; }
            set { this.customFooterNameColSpan = value; }
        }

        #endregion

    }
}
