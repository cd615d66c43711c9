using System.Collections.Generic;
using System.Text;
using System.Web;

namespace EvbeDex.ReportEngine
{
    /// <summary>
    /// One line of the summary shown above a report, such as the date range or the filter.
    /// </summary>
    public class SummaryItem
    {
        public SummaryItem(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// The summary shown above a report's tables and charts.
    /// </summary>
    public class ReportTopSummary
    {
        public ReportTopSummary()
        {
            BodyText = "";
        }

        /// <summary>
        /// The summary's HTML; empty when there is nothing to show.
        /// </summary>
        public string BodyText { get; set; }

        /// <summary>
        /// Builds BodyText from the items, one "name: value" line each; items without a value are
        /// left out. Names and values are HTML-encoded.
        /// </summary>
        public void GenerateSummaryHTML(List<SummaryItem> items)
        {
            StringBuilder sb = new StringBuilder();
            foreach (SummaryItem item in items)
            {
                if (string.IsNullOrEmpty(item.Value))
                    continue;
                if (sb.Length > 0)
                    sb.Append("<br />");
                sb.Append("<span class=\"ReportSummaryName\">" + HttpUtility.HtmlEncode(item.Name) + ":</span> ");
                sb.Append("<span class=\"ReportSummaryValue\">" + HttpUtility.HtmlEncode(item.Value) + "</span>");
            }
            BodyText = sb.ToString();
        }

        /// <summary>
        /// The summary markup placed in the report's summary cell.
        /// </summary>
        public string Render()
        {
            return "<div class=\"ReportSummary\">" + BodyText + "</div>";
        }
    }
}
