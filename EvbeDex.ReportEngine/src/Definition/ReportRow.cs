using System.Collections.Generic;

namespace EvbeDex.ReportEngine.Definition
{
    /// <summary>
    /// One Row of a report's layout grid: its Column cells, in order.
    /// </summary>
    public class ReportRow
    {
        private List<ReportColumn> columns;

        public ReportRow()
        {
            columns = new List<ReportColumn>();
        }

        public List<ReportColumn> Columns
        {
            get { return columns; }
            set { columns = value; }
        }
    }
}
