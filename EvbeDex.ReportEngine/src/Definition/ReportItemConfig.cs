using System.Data;

namespace EvbeDex.ReportEngine.Definition
{
    /// <summary>
    /// What a table and a chart of a report have in common: the CSS class, the query, the sort,
    /// the place in the layout grid (1-based row and column) and the data item it is built from.
    /// </summary>
    public class ReportItemConfig
    {
        public ReportItemConfig()
            : this("", "", "Default", "DESC", 0, 0, "")
        {
        }

        public ReportItemConfig(string cssClass, string queryName, string sort, string sortOrder,
            int rowLoc, int colLoc, string dataItemGuid)
        {
            CSSClass = cssClass;
            QueryName = queryName;
            Sort = sort;
            SortOrder = sortOrder;
            RowLoc = rowLoc;
            ColLoc = colLoc;
            DataItemGuid = dataItemGuid;
        }

        public string CSSClass { get; set; }
        public string QueryName { get; set; }
        /// <summary>
        /// The column the rows are sorted on; "Default" keeps the rows in the order of the data.
        /// </summary>
        public string Sort { get; set; }
        /// <summary>
        /// "ASC" or "ASCENDING" sorts ascending, anything else descending.
        /// </summary>
        public string SortOrder { get; set; }
        public int RowLoc { get; set; }
        public int ColLoc { get; set; }
        public string DataItemGuid { get; set; }

        /// <summary>
        /// The rows of dt sorted on the Sort column in SortOrder; when dt has no such column the
        /// rows keep their order.
        /// </summary>
        public DataRow[] SortData(DataTable dt)
        {
            if (string.IsNullOrEmpty(Sort) || !dt.Columns.Contains(Sort))
                return dt.Select();
            string order = ReportUpdater.DetermineDBSortOrder(SortOrder) ? "ASC" : "DESC";
            return dt.Select("", "[" + Sort.Replace("]", "\\]") + "] " + order);
        }
    }
}
