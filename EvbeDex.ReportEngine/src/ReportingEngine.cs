using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;
using EvbeDex.Common;
using EvbeDex.ReportEngine.DataHandling;
using EvbeDex.ReportEngine.Definition;

namespace EvbeDex.ReportEngine
{
    /// <summary>
    /// The report engine of the application: it holds the report definitions, data items, colours,
    /// defaults and filters read at start-up, hands out reports built from a definition, and
    /// raises the query event through which the application fills a report's data before it is
    /// rendered.
    /// </summary>
    public static class ReportingEngine
    {
        private static readonly List<ReportDefinition> definitions = new List<ReportDefinition>();

        // Columns named after a date grouping hold the date of each bucket.
        private static readonly string[] dateGroupings = { "Hourly", "HourDay", "Daily", "DayWeek", "Weekly", "Monthly", "MonthYear", "Quarterly" };

        static ReportingEngine()
        {
            TemporaryDirectory = Path.GetTempPath();
            ConfigDirectory = "";
            ProductName = "";
            ColorWheel = new DataColorHandler();
            Data = new DataItemHandler();
            Defaults = new DataDefaultHandler();
            Filter = new DataFilterHandler();
        }

        #region Settings

        /// <summary>
        /// Folder of the chart images and export files that reports write.
        /// </summary>
        public static string TemporaryDirectory { get; set; }

        /// <summary>
        /// Folder of the definition files.
        /// </summary>
        public static string ConfigDirectory { get; set; }

        /// <summary>
        /// Culture that currency values are shown in; null for the current culture.
        /// </summary>
        public static CultureInfo LocaleForCurrency { get; set; }

        /// <summary>
        /// Resource ID of the product name shown in the report footer.
        /// </summary>
        public static string ProductName { get; set; }

        public static Version ProductVersion { get; set; }

        /// <summary>
        /// The footer put under e-mailed and printed reports: product name and version.
        /// </summary>
        public static string FooterInfo
        {
            get
            {
                string name = ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(ProductName) ?? "";
                string version = ProductVersion != null ? ProductVersion.ToString() : "";
                return "<div class=\"ReportFooter\">" + HttpUtility.HtmlEncode((name + " " + version).Trim()) + "</div>";
            }
        }

        public static DataColorHandler ColorWheel { get; private set; }
        public static DataItemHandler Data { get; private set; }
        public static DataDefaultHandler Defaults { get; private set; }
        public static DataFilterHandler Filter { get; private set; }

        #endregion

        #region Events

        /// <summary>
        /// Raised by Report.Generate before rendering; the subscriber fills e.DataReport.DT.
        /// </summary>
        public static event EventHandler<ReportQueryEventArgs> OnQueryData;

        /// <summary>
        /// Raised by Report.Generate once the report has been rendered.
        /// </summary>
        public static event EventHandler<ReportGeneratedEventArgs> OnReportGenerated;

        public static void OnRaiseQueryData(ReportQueryEventArgs e)
        {
            EventHandler<ReportQueryEventArgs> handler = OnQueryData;
            if (handler != null)
                handler(e.DataReport, e);
        }

        public static void OnRaiseReportGenerated(ReportGeneratedEventArgs e)
        {
            EventHandler<ReportGeneratedEventArgs> handler = OnReportGenerated;
            if (handler != null)
                handler(e.GeneratedReport, e);
        }

        #endregion

        #region Loading

        /// <summary>
        /// Loads the colour wheel (ReportColor elements) from an XML file.
        /// </summary>
        public static void AddColorWheel(string xmlFileUrl)
        {
            DataColorHandler colors = new DataColorHandler(xmlFileUrl);
            colors.LoadDataItems();
            ColorWheel = colors;
        }

        /// <summary>
        /// Loads the data items from an XML file.
        /// </summary>
        public static void AddDataItems(string xmlFileUrl)
        {
            DataItemHandler items = new DataItemHandler(xmlFileUrl);
            items.LoadDataItems();
            Data = items;
        }

        /// <summary>
        /// Loads the global table and chart settings and the named defaults from an XML file.
        /// </summary>
        public static void AddGlobalDefaults(string xmlFileUrl)
        {
            DataDefaultHandler defaults = new DataDefaultHandler(xmlFileUrl);
            defaults.LoadDataItems();
            Defaults = defaults;
        }

        /// <summary>
        /// Reads a text file that names one definition file a line, relative to the folder of the
        /// text file, and registers the report of each (the header only; the rest is read when the
        /// report is asked for). The FilterOptions of the files are loaded into Filter, so a file
        /// may also hold only filters.
        /// </summary>
        public static void AddReportFromConfig(string configFile)
        {
            string folder = Path.GetDirectoryName(configFile);
            foreach (string line in File.ReadAllLines(configFile))
            {
                if (line.Trim() == "")
                    continue;
                string xmlFileUrl = Path.Combine(folder, line.Trim());

                ReportDefinition definition = new ReportDefinition(xmlFileUrl);
                definition.LoadReportHeader();
                if (definition.ReportID != "null")
                {
                    definitions.RemoveAll(d => Key(d.ReportID) == Key(definition.ReportID));
                    definitions.Add(definition);
                }

                Filter.XmlFileUrl = xmlFileUrl;
                Filter.LoadDataItems();
            }
        }

        // Report ids are compared as 32 hex digits in lower case, with or without dashes and braces.
        private static string Key(string reportId)
        {
            return (reportId ?? "").Replace("-", "").Trim('{', '}', ' ').ToLowerInvariant();
        }

        private static ReportDefinition FindDefinition(string reportId)
        {
            string key = Key(reportId);
            return definitions.Find(d => Key(d.ReportID) == key);
        }

        #endregion

        #region Reports

        /// <summary>
        /// A new report of the given definition for the given theme, grouping, filter and dates;
        /// null when no report has that id.
        /// </summary>
        public static Report GetReport(string reportId, string theme, string groupby, string filterby, DateTime startDate, DateTime endDate)
        {
            Report report = GetReport(reportId, null, theme);
            if (report != null)
            {
                report.GroupBy = groupby;
                report.FilterBy = filterby;
                report.StartDate = startDate;
                report.EndDate = endDate;
            }
            return report;
        }

        /// <summary>
        /// A new report of the given definition, read afresh from its file, titled with the
        /// definition's title and carrying the given variables; null when no report has that id.
        /// </summary>
        public static Report GetReport(string reportId, Dictionary<string, object> variables = null, string theme = null)
        {
            ReportDefinition header = FindDefinition(reportId);
            if (header == null)
                return null;

            ReportDefinition definition = new ReportDefinition(header.XmlFileUrl, theme ?? "");
            definition.LoadReportHeader();
            definition.LoadReport();

            Report report = new Report(definition);
            report.Title = definition.ReportTitle;
            if (variables != null)
                report.Vars = variables;
            return report;
        }

        /// <summary>
        /// The translated title of a report, or "" when no report has that id.
        /// </summary>
        public static string GetReportTitle(string reportId)
        {
            ReportDefinition definition = FindDefinition(reportId);
            return definition != null ? definition.ReportTitle : "";
        }

        /// <summary>
        /// The translated title of a data column of the report: the title its tables or charts
        /// give the column, else the column's default title key "~ReportColTitle_" + column.
        /// </summary>
        public static string GetReportTitle(Report rpt, string column)
        {
            foreach (ReportTableConfig table in rpt.UsedDefinition.TableConfig)
            {
                int i = table.Data.Column.FindIndex(c => c.EqualsInvariant(column));
                if (i >= 0 && i < table.Data.Title.Count)
                    return Translate(table.Data.Title[i]);
            }
            foreach (ReportChartConfig chart in rpt.UsedDefinition.ChartConfig)
            {
                DataItem dataItem = Data.GetDataItem(chart.DataItemGuid);
                int i = dataItem != null ? dataItem.Column.FindIndex(c => c.EqualsInvariant(column)) : -1;
                if (i >= 0)
                    return Translate(dataItem.Title[i]);
            }
            return Translate("~ReportColTitle_" + column);
        }

        /// <summary>
        /// The CustomVariables of a report's header; empty when no report has that id.
        /// </summary>
        public static Dictionary<string, string> GetCustomVariables(string reportId)
        {
            ReportDefinition definition = FindDefinition(reportId);
            return definition != null ? definition.CustomVariables : new Dictionary<string, string>();
        }

        /// <summary>
        /// The defaultTimeFrame of a report, such as "Last7Days"; "" when no report has that id.
        /// </summary>
        public static string GetReportTimeFrame(string reportId)
        {
            ReportDefinition definition = FindDefinition(reportId);
            return definition != null ? definition.DefaultTimeFrame : "";
        }

        /// <summary>
        /// One item (title, report id) for each report whose custom variable variableName has the
        /// value variableValue, sorted by title when asked; with a firstItemKey the list starts
        /// with an item of no value whose text is the translation of "@" + firstItemKey.
        /// </summary>
        public static List<ListItem> GetReportListItems(bool sortByTitle, string variableName, string variableValue, string firstItemKey)
        {
            List<ListItem> items = new List<ListItem>();
            foreach (ReportDefinition definition in definitions)
            {
                string value;
                if (definition.CustomVariables.TryGetValue(variableName, out value) && value.EqualsInvariant(variableValue))
                    items.Add(new ListItem(definition.ReportTitle, definition.ReportID));
            }
            if (sortByTitle)
                items.Sort((a, b) => string.Compare(a.Text, b.Text, StringComparison.CurrentCulture));
            if (!string.IsNullOrEmpty(firstItemKey))
                items.Insert(0, new ListItem(Translate("@" + firstItemKey), ""));
            return items;
        }

        /// <summary>
        /// An empty data table for a report's query to fill: one column for each column of the
        /// definition's tables and charts, typed by its colType (INTEGER and DOUBLE as double,
        /// TIMESPAN as TimeSpan, DATE... as DateTime, others as string). When a column is a date
        /// grouping (Hourly, Daily, ...) the table holds one row for each bucket of the grouping
        /// from startDate to endDate, keyed by the bucket's first moment; hours of the day, days
        /// of the week and months of the year are keyed on 1 Jan 2000, the week of 6 Jan 2008 and
        /// year 1. Without both dates set, dated buckets are left out.
        /// </summary>
        public static DataTable BuildDataTable(ReportDefinition definition, DateTime startDate, DateTime endDate)
        {
            DataTable dt = new DataTable();
            foreach (ReportTableConfig table in definition.TableConfig)
            {
                for (int i = 0; i < table.Data.Column.Count; i++)
                    AddColumn(dt, table.Data.Column[i], table.Data.ColType[i], null);
            }
            foreach (ReportChartConfig chart in definition.ChartConfig)
            {
                DataItem dataItem = Data.GetDataItem(chart.DataItemGuid);
                for (int i = 0; i < chart.YDataItem.Column.Count; i++)
                    AddColumn(dt, chart.YDataItem.Column[i], chart.YDataItem.ColType[i], dataItem);
                AddColumn(dt, chart.LabelCol, "STRING", dataItem);
            }

            foreach (string grouping in dateGroupings)
            {
                if (dt.Columns.Contains(grouping))
                {
                    foreach (DateTime bucket in DateBuckets(grouping, startDate, endDate))
                    {
                        DataRow row = dt.NewRow();
                        row[grouping] = bucket;
                        dt.Rows.Add(row);
                    }
                    break;
                }
            }
            return dt;
        }

        private static void AddColumn(DataTable dt, string column, string colType, DataItem dataItem)
        {
            // "None" and "Default" stand for no column in chart and sort options.
            if (string.IsNullOrEmpty(column) || column.EqualsInvariant("None") || column.EqualsInvariant("Default") || dt.Columns.Contains(column))
                return;
            if (dataItem != null && dataItem.Column.Contains(column))
                colType = dataItem.ColType[dataItem.Column.IndexOf(column)];

            Type type = typeof(string);
            if (Array.Exists(dateGroupings, g => g.EqualsInvariant(column)) || (colType ?? "").StartsWith("DATE", StringComparison.OrdinalIgnoreCase))
                type = typeof(DateTime);
            else if (colType.EqualsInvariant("INTEGER") || colType.EqualsInvariant("DOUBLE"))
                type = typeof(double);
            else if (colType.EqualsInvariant("TIMESPAN"))
                type = typeof(TimeSpan);
            dt.Columns.Add(column, type);
        }

        private static List<DateTime> DateBuckets(string grouping, DateTime startDate, DateTime endDate)
        {
            List<DateTime> buckets = new List<DateTime>();
            switch (grouping)
            {
                case "HourDay":
                    for (int hour = 0; hour < 24; hour++)
                        buckets.Add(new DateTime(2000, 1, 1, hour, 0, 0));
                    return buckets;
                case "DayWeek":
                    for (int day = 0; day < 7; day++)
                        buckets.Add(new DateTime(2008, 1, 6 + day));
                    return buckets;
                case "MonthYear":
                    for (int month = 1; month <= 12; month++)
                        buckets.Add(new DateTime(DateTime.MinValue.Year, month, 1));
                    return buckets;
            }

            if (startDate == DateTime.MinValue || startDate == DateTime.MaxValue || endDate == DateTime.MinValue || endDate == DateTime.MaxValue)
                return buckets;

            DateTime bucket;
            Func<DateTime, DateTime> next;
            switch (grouping)
            {
                case "Hourly":
                    bucket = startDate.Date.AddHours(startDate.Hour);
                    next = d => d.AddHours(1);
                    break;
                case "Weekly":
                    bucket = startDate.Date.AddDays(-(int)startDate.DayOfWeek);
                    next = d => d.AddDays(7);
                    break;
                case "Monthly":
                    bucket = new DateTime(startDate.Year, startDate.Month, 1);
                    next = d => d.AddMonths(1);
                    break;
                case "Quarterly":
                    bucket = new DateTime(startDate.Year, (startDate.Month - 1) / 3 * 3 + 1, 1);
                    next = d => d.AddMonths(3);
                    break;
                default:
                    bucket = startDate.Date;
                    next = d => d.AddDays(1);
                    break;
            }
            for (; bucket <= endDate; bucket = next(bucket))
                buckets.Add(bucket);
            return buckets;
        }

        #endregion

        #region Text

        /// <summary>
        /// The text of a resource key ("~Name" or "@Name"); any other text is returned as it is,
        /// so data values can be passed through.
        /// </summary>
        public static string Translate(string text)
        {
            if (text != null && (text.StartsWith("~") || text.StartsWith("@")))
                return ResourceManager.GetGlobalResourceString(text);
            return text;
        }

        /// <summary>
        /// The quarter of a date, e.g. "Q2 2009" for any day from April to June 2009; other
        /// values as text.
        /// </summary>
        public static string DetermineQuarter(object value)
        {
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                return string.Format(CultureInfo.InvariantCulture, "Q{0} {1}", (date.Month - 1) / 3 + 1, date.Year);
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A number as an amount of money in LocaleForCurrency (the current culture when unset);
        /// null gives "", a value that is not a number its text.
        /// </summary>
        public static string DetermineCurrency(object value)
        {
            if (value == null || value == DBNull.Value)
                return "";
            string text = Convert.ToString(value, CultureInfo.CurrentCulture);
            double number;
            if (!double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out number))
                return text;
            return number.ToString("C", LocaleForCurrency ?? CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A message in the markup a report shows when it has nothing to show.
        /// </summary>
        public static string GetErrorText(string message)
        {
            return "<div class=\"ReportWrapper\" /><div class=\"Report\" /><table cellpadding=\"0\" cellspacing=\"0\" id=\"Main\"><tr><td><table cellpadding=\"0\" cellspacing=\"0\" width=\"100%\" align=\"center\"><tr><td align='center' class='ReportNoData'>" + message + "</td></tr></table></td></tr></table></div></div>";
        }

        #endregion
    }
}
