using System;
using EvbeDex.ReportEngine.Definition;

namespace EvbeDex.ReportEngine.DataHandling
{
    #region DataDefault
    /// <summary>
    /// EvbeDex DataDefault Class.  Used to set default settings for views.
    /// </summary>
    public class DataDefault
    {
        #region Class Members

        /// <summary>
        /// Strings start out empty and the configs start as new instances, so the getters never
        /// return null unless a caller sets null.
        /// </summary>
        private string defaultId;
        private string friendlyName;

        private ReportTableConfig table;
        private ReportChartConfig chart;

        #endregion

        #region Constructor
        /// <summary>
        /// Empty constructor.
        /// </summary>
        public DataDefault()
        {
            defaultId = "";
            friendlyName = "";

            table = new ReportTableConfig();
            chart = new ReportChartConfig();
            
        }
        #endregion

        #region Properties

        /// <summary>
        /// ID of the DataDefault
        /// </summary>
        public String DefaultId
        {
            get { return defaultId; }
            set { defaultId = value; }
        }

        /// <summary>
        /// Friendly name of the data default.
        /// </summary>
        public String FriendlyName
        {
            get { return friendlyName; }
            set { friendlyName = value; }
        }

        /// <summary>
        /// Table default configuration.
        /// </summary>
        public ReportTableConfig Table
        {
            get { return table; }
            set { table = value; }
        }

        /// <summary>
        /// Chart default configuration.
        /// </summary>
        public ReportChartConfig Chart
        {
            // Returns the stored instance, so changes made through this getter change the default
            // itself.
            get { return chart; }
            set { chart = value; }
        }
        #endregion
    }
    #endregion
}
