using System.Collections.Generic;

namespace EvbeDex.ReportEngine.Definition
{
    /// <summary>
    /// A FooterRow of a report table: "Totals", "Averages" or "OtherItems" over the columns
    /// named in FooterColumnsTotal. The values are kept as read from the definition.
    /// </summary>
    public class ReportTableFooter
    {
        private List<string> footerColumnsTotal;

        public ReportTableFooter()
        {
            FooterName = "";
            FooterVisible = "true";
            FooterAlign = "";
            FooterColSpan = "";
            FooterTitle = "";
            footerColumnsTotal = new List<string>();
        }

        public string FooterName { get; set; }
        public string FooterVisible { get; set; }
        public string FooterAlign { get; set; }
        public string FooterColSpan { get; set; }
        public string FooterTitle { get; set; }

        public List<string> FooterColumnsTotal
        {
            get { return footerColumnsTotal; }
            set { footerColumnsTotal = value; }
        }
    }
}
