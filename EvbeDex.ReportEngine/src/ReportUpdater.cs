using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using EvbeDex.ReportEngine;
using EvbeDex.ReportEngine.Definition;

namespace EvbeDex.ReportEngine
{
    /// <summary>
    /// Applies a user's report options to a report's table and chart configs, and stores those
    /// options in the web session between requests.
    /// </summary>
    public class ReportUpdater
    {
        #region Methods
        #region "Report Definition Updater" Methods

        
        /// <summary>
        /// Determines the chart type display name
        /// for the supplied string value
        /// </summary>
        /// <param name="chartType">String that holds which chart type is being used</param>
        /// <returns>String that holds the chart type</returns>
        public static string DetermineChart(string chartType)
        {
            // Determine which type of chart they are trying to use
            if (chartType.Contains("Bar") && chartType.Contains("3D"))
            {
                // Maps a free-form chart type to a display name by substring tests, and order
                // decides ties. 3D is checked before 2D/Flat for each family, so "Bar3D2D" yields
                // "Bar (3D)". Matching is case-sensitive, and anything unmatched yields "None".
                return "Bar (3D)";
            }
            else if ((chartType.Contains("Bar") && chartType.Contains("2D")) || (chartType.Contains("Bar") && chartType.Contains("Flat")))
            {
                return "Bar (Flat)";
            }
            else if ((chartType.Contains("Line") && chartType.Contains("3D")))
            {
                return "Line (3D)";
            }
            else if ((chartType.Contains("Line") && chartType.Contains("2D")) || (chartType.Contains("Line") && chartType.Contains("Flat")))
            {
                return "Line (Flat)";
            }
            else if (chartType.Contains("Area") && chartType.Contains("3D"))
            {
                return "Area (3D)";
            }
            else if ((chartType.Contains("Area") && chartType.Contains("2D")) || (chartType.Contains("Area") && chartType.Contains("Flat")))
            {
                return "Area (Flat)";
            }
            else if (chartType.Contains("Pie") && chartType.Contains("3D"))
            {
                return "Pie (3D)";
            }
            else if ((chartType.Contains("Pie") && chartType.Contains("2D")) || (chartType.Contains("Pie") && chartType.Contains("Flat")))
            {
                return "Pie (Flat)";
            }
            else if (chartType.Contains("Doughnut") && chartType.Contains("3D"))
            {
                return "Doughnut (3D)";
            }
            else if ((chartType.Contains("Doughnut") && chartType.Contains("2D")) || (chartType.Contains("Doughnut") && chartType.Contains("Flat")))
            {
                return "Doughnut (Flat)";
            }
            else
                return "None";
        }


        /// <summary>
        /// Determines the chart type and intializes the Bool flags
        /// to the default settings for the supplied string value
        /// </summary>
        /// <param name="chartType">String that holds which chart type is being used</param>
        /// <param name="isSmooth">Bool that determines if the user wants the lines on the chart to be smooth</param>
        /// <param name="isClustered">Bool that determines if the user wants the bars on the chart to be clustered</param>
        /// <param name="isStacked">Bool that determines if the user wants the bars on the chart to be stacked</param>
        public static string DetermineChart(string chartType, bool isSmooth, bool isClustered, bool isStacked)
        {
            // Flags are appended in the fixed order smooth, clustered, stacked, e.g. Line Flat
            // with smooth and stacked gives "Line2Dsmoothstacked". Unlike the display overload,
            // only "Flat" selects 2D here and Doughnut is not recognised, so both yield "None".
            string suffix = "";

            if (isSmooth)
                suffix += "smooth";
            if (isClustered)
                suffix += "clustered";
            if (isStacked)
                suffix += "stacked";

            // Determine which type of chart they are trying to use
            if (chartType.Contains("Bar") && chartType.Contains("3D"))
            {
                return "Bar3D" + suffix;
            }

            else if (chartType.Contains("Bar") && chartType.Contains("Flat"))
            {
                return "Bar2D" + suffix;
            }
            else if ((chartType.Contains("Line") && chartType.Contains("3D")))
            {
                return "Line3D" + suffix;
            }
            else if ((chartType.Contains("Line") && chartType.Contains("Flat")))
            {
                return "Line2D" + suffix;
            }
            else if (chartType.Contains("Area") && chartType.Contains("3D"))
            {
                return "Area3D" + suffix;
            }
            else if ((chartType.Contains("Area") && chartType.Contains("Flat")))
            {
                return "Area2D" + suffix;
            }
            else if (chartType.Contains("Pie") && chartType.Contains("3D"))
            {
                return "Pie3D" + suffix;
            }
            else if ((chartType.Contains("Pie") && chartType.Contains("Flat")))
            {
                return "Pie2D" + suffix;
            }
            else
                return "None";
        }

        /// <summary>
        /// Updates the report config based on options session variables 
        /// Will attempt to update most recent report
        /// </summary>
        /// <param name="rptToUpdate">Report that should be udpated</param>
        /// <returns>Updated Report</returns>
        public static Report UpdateReportConfig(Report rptToUpdate)
        {
            // Reads every option from the current session, so an HttpContext with a session is
            // required.
            return UpdateReportConfig(rptToUpdate, MaxRows, Sort, SortOrder, ChartType, Value1, Value2, GroupBy);
        }

        public static Report UpdateReportConfigOpenValues(Report rptToUpdate)
        {
            // Same as above, but takes the chart value columns from the shared session list
            // instead of Value1 and Value2.
            return UpdateReportConfig(rptToUpdate, MaxRows, Sort, SortOrder, ChartType, Values, GroupBy);
        }
        /// <summary>
        /// Updates the passed report's report config definition based on the param 
        /// options passed in; 
        /// 
        /// This is an alternative override to the default one that uses session vars.
        /// More suited for XML pare downs that can re-use these parameters.
        /// 
        /// </summary>
        /// <param name="rptToUpdate">Report That should be updated, </param>
        /// <param name="maxRows">parameter option for RowCount: String; default: "10", Max: any #"</param>
        /// <param name="sort">parameter option for Sorting Column: String; default: "Value2", "Value1", "Total", Max: any data column in report config definition</param>
        /// <param name="sortOrder">parameter option for Sorting Direction: String; default: "0" || false, Max: "1" || true, anything not false || true handled as a bool true, could be "Ascending" which = "true", or "Desc" which = "false". Caution Should default to descending, which is false"</param>
        /// <param name="chartType">parameter option for Chart Type Title: String; default: "3d bar", Max: Dependent on if building one off, or setting XML definition; but should start with 3 options to be used, prior to any additional config chart definitions "3d Bar" = "T3DBarChart", "3d Line" = "T3DLineChart", "3d Area" = T3DAreaChart, "3d Clustered" = "T3dBarChartClustered", "3d Stacked" = "T3dBarChartStacked", and "smooth" = as true|false on each of the 4 prior single chars.</param>
        /// <param name="chartValues">list of strings of chart value columns, caution the passed-in dataitem MUST trailing 3 matching DefaultDefinitions: GroupBy(Column 1 = Value1,Column 2 = Value2,Column 3 = Total)</param>
        /// <param name="groupBy">parameter option for Group By Column: String; default: "monthly", "date query type combos", "", Max: any data column in report config definition</param>
        /// <returns>Updated Report Pass-back</returns>
        public static Report UpdateReportConfig(Report rptToUpdate, string maxRows, string sort,
            string sortOrder, string chartType, List<string> chartValues, string groupBy)
        {
            // Table configs are updated before chart configs. Any exception is swallowed, so a
            // failure partway leaves the report partly updated and it is still returned.
            try
            {
                foreach (ReportTableConfig rtc in rptToUpdate.UsedDefinition.TableConfig)
                    DetermineTableOptions(maxRows, sort, sortOrder, groupBy, rtc);

                foreach (ReportChartConfig rcc in rptToUpdate.UsedDefinition.ChartConfig)
                {
                    // Options come first, since they rebuild ChartType and the value step below
                    // may then set it to "None".
                    DetermineChartOptions(sort, sortOrder, chartType, groupBy, rcc);
                    DetermineChartValues(rptToUpdate, rcc, chartValues);
                }
            }
            catch { }

            return rptToUpdate;
        }

        /// <summary>
        /// 
        /// default override that uses Value1 and Value2 individual string inputs, instead of shared list,
        /// but, still leverages the List<container of the 2 inputs to define where the calls related to Value1 on word, and Value2 on the other.
        /// encapsulates key access to query fixed names, such that should not need random checks later on, esp. around the trailing 2 or 3 systems.
        /// </summary>
        /// <param name="rptToUpdate">Report That should be updated, </param>
        /// <param name="maxRows">parameter option for RowCount: String; default: "10", Max: any #"</param>
        /// <param name="sort">parameter option for Sorting Column: String; default: "Value2", "Value1", "Total", Max: any data column in report config definition</param>
        /// <param name="sortOrder">parameter option for Sorting Direction: String; default: "0" || false, Max: "1" || true, anything not false || true handled as a bool true, could be "Ascending" which = "true", or "Desc" which = "false". Caution Should default to descending, which is false</param>
        /// <param name="chartType">parameter option for Chart Type Title: String; default: "3d bar", Max: Dependent on if building one off, or setting XML definition; but should start with 3 options to be used, prior to any additional config chart definitions "3d Bar" = "T3DBarChart", "3d Line" = "T3DLineChart", "3d Area" = T3DAreaChart, "3d Clustered" = "T3dBarChartClustered", "3d Stacked" = "T3dBarChartStacked", and "smooth" = as true|false on each of the 4 prior single chars.</param>
        /// <param name="value1">Name of the column to use as the 1st Value in default sorting</param>
        /// <param name="value2">Name of the column to use as the 2nd Value in default sorting</param>
        /// <param name="groupBy">String containing name of the column to group the data by</param>
        /// <returns>Updated Report</returns>
        public static Report UpdateReportConfig(Report rptToUpdate, string maxRows, string sort,
            string sortOrder, string chartType, string value1, string value2, string groupBy)
        {
            // Same order and same swallowed exceptions as the list-based overload.
            try
            {
                foreach (ReportTableConfig rtc in rptToUpdate.UsedDefinition.TableConfig)
                    DetermineTableOptions(maxRows, sort, sortOrder, groupBy, rtc);

                foreach (ReportChartConfig rcc in rptToUpdate.UsedDefinition.ChartConfig)
                {
                    DetermineChartOptions(sort, sortOrder, chartType, groupBy, rcc);
                    DetermineChartValues(rptToUpdate, rcc, value1, value2);
                }
            }
            catch { }

            return rptToUpdate;
        }

        /// <summary>
        /// Updates the Chart Display Settings on the Report Config for the passed in Report Component
        /// </summary>
        private static void DetermineChartOptions(string sort, string sortOrder, string chartType, string groupBy, ReportChartConfig rcc)
        {
            // ChartType is rebuilt from the new chart type, but the smooth, clustered and stacked
            // flags are carried over from the existing ChartType string.
            rcc.Sort = sort;

            // Set Sort Order. Default to descending (DESC)
            if (sortOrder.EqualsInvariant("TRUE") || sortOrder.EqualsInvariant("ASCENDING") || sortOrder.EqualsInvariant("1"))
                rcc.SortOrder = "ASC";
            else
                rcc.SortOrder = "DESC";

            bool isSmooth = false;
            bool isClustered = false;
            bool isStacked = false;

            if (rcc.ChartType.ContainsInvariant("CLUSTERED"))
                isClustered = true;

            if (rcc.ChartType.ContainsInvariant("STACKED"))
                isStacked = true;

            if (rcc.ChartType.ContainsInvariant("SMOOTH"))
                isSmooth = true;

            rcc.ChartType = DetermineChart(chartType, isSmooth, isClustered, isStacked);

            // A label column of "default" or "rank" is left alone. An unrecognised groupBy also
            // leaves the label unchanged.
            if (rcc.LabelCol.ToLowerInvariant() != "default" && rcc.LabelCol.ToLowerInvariant() != "rank")
            {
                switch (groupBy.ToLowerInvariant())
                {
                    case "hourly":
                        rcc.LabelCol = "Hourly";
                        break;
                    case "hourday":
                        rcc.LabelCol = "HourDay";
                        break;
                    case "daily":
                        rcc.LabelCol = "Daily";
                        break;
                    case "dayweek":
                        rcc.LabelCol = "DayWeek";
                        break;
                    case "weekly":
                        rcc.LabelCol = "Weekly";
                        break;
                    case "monthly":
                        rcc.LabelCol = "Monthly";
                        break;
                    case "monthyear":
                        rcc.LabelCol = "MonthYear";
                        break;
                    case "quarterly":
                        rcc.LabelCol = "Quarterly";
                        break;
                    case "department":
                        rcc.LabelCol = "Department";
                        break;
                    case "group":
                        rcc.LabelCol = "Group";
                        break;
                    case "user":
                        rcc.LabelCol = "User";
                        break;
                    case "customfieldvalue":
                        rcc.LabelCol = "CustomFieldValue";
                        break;
                }
            }
        }

        /// <summary>
        /// Overwrites Y columns in place while they exist, then appends the remaining values as new
        /// columns. A "None" value ends processing and turns the chart off only when it is the very
        /// first value.
        /// </summary>
        private static void DetermineChartValues(Report Rpt, ReportChartConfig rcc, List<string> chartValues)
        {
            // Determine Chart Value Columns
            string originalChartType = rcc.ChartType;
            List<string> extraChartValues = new List<string>();

            int index = 0;
            foreach (string chartValue in chartValues)
            {
                // The index must stay within YDataItem.Column, Title and YValueColor, and within
                // the color wheel; Title and YValueColor are assumed to be at least as long as
                // Column.
                if (rcc.YDataItem.Column.Count > index)
                {
                    if (chartValue.ToUpperInvariant() != "NONE")
                    {
                        rcc.YDataItem.Column[index] = chartValue;
                        rcc.YDataItem.Title[index] = ReportingEngine.GetReportTitle(Rpt,chartValue);
                        rcc.YValueColor[index] = ReportingEngine.ColorWheel.RptColors[index].DatColorHex;
                    }
                    else
                    {
                        rcc.YDataItem.Column[index] = "None";
                        // "None" in the first slot turns the chart off. "None" later keeps the
                        // type restored from before this method ran and stops there.
                        if (index == 0)
                        {
                            rcc.ChartType = "None";
                            break;
                        }
                        else
                        {
                            rcc.ChartType = originalChartType;
                            break;
                        }
                    }
                }
                else if (chartValue.ToUpperInvariant() != "NONE")
                {
                    extraChartValues.Add(chartValue);
                }

                index++;
            }

            // The index here counts extra values only, so "None" as the first extra value turns
            // off the whole chart even when earlier slots were filled.
            index = 0;
            foreach (string chartValue in extraChartValues)
            {
                // Values already present are skipped, which avoids duplicate columns but still
                // advances the index.
                if (!rcc.YDataItem.Column.Contains(chartValue))
                {
                    if (chartValue.ToUpperInvariant() != "NONE")
                    {
                        rcc.YDataItem.Column.Add(chartValue);
                        rcc.YDataItem.Align.Add("left");
                        rcc.YDataItem.Title.Add(ReportingEngine.GetReportTitle(Rpt, chartValue));
                        rcc.YDataItem.FormatString.Add("{0:0}");
                        rcc.YDataItem.ColType.Add("STRING");
                        // Every appended column takes the first wheel color.
                        rcc.YValueColor.Add(ReportingEngine.ColorWheel.RptColors[0].DatColorHex);
                    }
                    else
                    {
                        rcc.YDataItem.Column.Add("None");
                        if (index == 0)
                        {
                            rcc.ChartType = "None";
                            break;
                        }
                        else
                        {
                            rcc.ChartType = originalChartType;
                            break;
                        }
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Only visible report options named "Value1" and "Value2" take effect, in the order they
        /// appear in RptOptions.
        /// </summary>
        private static void DetermineChartValues(Report Rpt, ReportChartConfig rcc, string value1, string value2)
        {
            // Determine Chart Value Columns
            for (int i = 0; i < Rpt.UsedDefinition.RptOptions.Count; i++)
            {
                if (Rpt.UsedDefinition.RptOptions[i].Visible)
                {
                    switch (Rpt.UsedDefinition.RptOptions[i].Name)
                    {
                        case "Value1":
                            // Column 0 is replaced when it exists and appended otherwise. "None"
                            // turns the chart off in both cases.
                            if (rcc.YDataItem.Column.Count > 0)
                            {
                                if (value1.ToUpperInvariant() != "NONE")
                                {
                                    rcc.YDataItem.Column[0] = value1;
                                    rcc.YDataItem.Title[0] = ReportingEngine.GetReportTitle(Rpt, value1);
                                    rcc.YValueColor[0] = ReportingEngine.ColorWheel.RptColors[0].DatColorHex;
                                }
                                else
                                {
                                    rcc.YDataItem.Column[0] = "None";
                                    rcc.ChartType = "None";
                                }
                            }
                            else
                            {
                                if (value1.ToUpperInvariant() != "NONE")
                                {
                                    rcc.YDataItem.Column.Add(value1);
                                    rcc.YDataItem.Align.Add("left");
                                    rcc.YDataItem.Title.Add(ReportingEngine.GetReportTitle(Rpt, value1));
                                    rcc.YDataItem.FormatString.Add("{0:0}");
                                    rcc.YDataItem.ColType.Add("STRING");
                                    rcc.YValueColor.Add(ReportingEngine.ColorWheel.RptColors[0].DatColorHex);
                                }
                                else
                                {
                                    rcc.YDataItem.Column.Add("None");
                                    rcc.ChartType = "None";
                                }
                            }
                            break;
                        case "Value2":
                            if (rcc.YDataItem.Column.Count > 1)
                            {
                                // A second value equal to the first, or "None", removes column 1
                                // from every parallel list so they stay aligned. The list-based
                                // overload does not apply this duplicate check.
                                if (value2.ToUpperInvariant() != "NONE" && value2 != value1)
                                {
                                    rcc.YDataItem.Column[1] = value2;
                                    rcc.YDataItem.Title[1] = ReportingEngine.GetReportTitle(Rpt, value2);
                                    rcc.YValueColor[1] = ReportingEngine.ColorWheel.RptColors[1].DatColorHex;
                                }
                                else
                                {
                                    rcc.YDataItem.Column.RemoveAt(1);
                                    rcc.YDataItem.Align.RemoveAt(1);
                                    rcc.YDataItem.Title.RemoveAt(1);
                                    rcc.YDataItem.FormatString.RemoveAt(1);
                                    rcc.YDataItem.ColType.RemoveAt(1);
                                    rcc.YValueColor.RemoveAt(1);
                                }
                            }
                            else
                            {
                                if (value2 != value1 && value2.ToUpperInvariant() != "NONE")
                                {
                                    rcc.YDataItem.Column.Add(value2);
                                    rcc.YDataItem.Align.Add("left");
                                    rcc.YDataItem.Title.Add(ReportingEngine.GetReportTitle(Rpt, value2));
                                    // The appended second column uses format "{0}", while the
                                    // first uses "{0:0}".
                                    rcc.YDataItem.FormatString.Add("{0}");
                                    rcc.YDataItem.ColType.Add("STRING");
                                    rcc.YValueColor.Add(ReportingEngine.ColorWheel.RptColors[1].DatColorHex);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            // A chart with no Y columns left is turned off.
            if (rcc.YDataItem.Column.Count == 0)
                rcc.ChartType = "None";
        }

        /// <summary>
        /// Sort order follows the same rule as charts: "TRUE", "ASCENDING" or "1" give ASC, and
        /// anything else, including empty, gives DESC.
        /// </summary>
        private static void DetermineTableOptions(string maxRows, string sort, string sortOrder, string groupBy, ReportTableConfig rtc)
        {
            // Set Default Rows
            rtc.DefaultRows = maxRows;

            // Set Sort.
            rtc.Sort = sort;

            // Set Sort Order. Default to descending (DESC)
            if (sortOrder.EqualsInvariant("TRUE") || sortOrder.EqualsInvariant("ASCENDING") || sortOrder.EqualsInvariant("1"))
                rtc.SortOrder = "ASC";
            else
                rtc.SortOrder = "DESC";

            //Update date group by options

            switch (groupBy.ToLowerInvariant())
            {
                // Each grouping rewrites column 0, so the table's first column must be the
                // group-by column. Department, Group, User and CustomFieldValue keep the existing
                // format string.
                case "hourly":
                    rtc.Data.Column[0] = "Hourly";
                    rtc.Data.Title[0] = ReportingEngine.Translate("~ReportColTitle_Hourly");
                    rtc.Data.FormatString[0] = "{0:d} {0:t}"; //Jan 1, 2009 10am
                    break;
                case "hourday":
                    rtc.Data.Column[0] = "HourDay";
                    rtc.Data.Title[0] = ReportingEngine.Translate("~ReportColTitle_HourDay");
                    rtc.Data.FormatString[0] = "{0:t}"; //0=12am, 23=11pm
                    break;
                case "daily":
                    rtc.Data.Column[0] = "Daily";
                    rtc.Data.Title[0] = ReportingEngine.Translate("~ReportColTitle_Daily");
                    rtc.Data.FormatString[0] = "{0:d}";
                    break;
                case "dayweek":
                    rtc.Data.Column[0] = "DayWeek";
                    rtc.Data.Title[0] = ReportingEngine.Translate("~ReportColTitle_DayWeek");
                    rtc.Data.FormatString[0] = "{0:dddd}"; //0=Sunday, 6=Saturday
                    break;
                case "weekly":
                    rtc.Data.Column[0] = "Weekly";
                    rtc.Data.Title[0] = ReportingEngine.Translate("~ReportColTitle_Weekly");
                    rtc.Data.FormatString[0] = "{0:d}";
                    break;
                case "monthly":
                    rtc.Data.Column[0] = "Monthly";
                    rtc.Data.Title[0] = ReportingEngine.Translate("~ReportColTitle_Monthly");
                    rtc.Data.FormatString[0] = "{0:MMM} {0:yyyy}";
                    break;
                case "monthyear":
                    rtc.Data.Column[0] = "MonthYear";
                    rtc.Data.Title[0] = ReportingEngine.Translate("~ReportColTitle_MonthYear");
                    rtc.Data.FormatString[0] = "{0:MMM}";
                    break;
                case "quarterly":
                    rtc.Data.Column[0] = "Quarterly";
                    rtc.Data.Title[0] = ReportingEngine.Translate("~ReportColTitle_Quarterly");
                    rtc.Data.FormatString[0] = "{0:STQuarter}";
                    break;
                case "department":
                    rtc.Data.Column[0] = "Department";
                    rtc.Data.Title[0] = ReportingEngine.Translate("~ReportColTitle_Department");
                    break;
                case "group":
                    rtc.Data.Column[0] = "Group";
                    rtc.Data.Title[0] = ReportingEngine.Translate("~ReportColTitle_Group");
                    break;
                case "user":
                    rtc.Data.Column[0] = "User";
                    rtc.Data.Title[0] = ReportingEngine.Translate("~ReportColTitle_User");
                    break;
                case "customfieldvalue":
                    rtc.Data.Column[0] = "CustomFieldValue";
                    rtc.Data.Title[0] = ReportingEngine.Translate("~ReportColTitle_CustomFieldValue");
                    break;
            }
        }

        /// <summary>
        /// Determines whether the supplied sort order string means ascending.
        /// </summary>
        /// <param name="sortOrder">string containing sortOrder</param>
        /// <returns>true for ASC or ASCENDING, otherwise false</returns>
        public static bool DetermineDBSortOrder(string sortOrder)
        {
            // Only "ASC" and "ASCENDING" count as ascending here; unlike the config update, "TRUE"
            // and "1" give false.
            if (sortOrder.EqualsInvariant("ASCENDING") || sortOrder.EqualsInvariant("ASC"))
                return true;
            else
                return false;
        }

        /// <summary>
        /// this is an override, to convert from a bool back to a sort order string.
        /// </summary>
        public static string DetermineDBSortOrder(bool bitOrder)
        {
            if (bitOrder)
                return "ASC";
            else
                return "DESC";
        }

        #endregion

        #region Session method
        /// <summary>
        /// Update session items
        /// </summary>
        /// <param name="startDate">Start Date option chosen</param>
        /// <param name="endDate">End Date option chosen</param>
        /// <param name="maxRows">Max Rows option chosen</param>
        /// <param name="sort">Sorting by option chosen</param>
        /// <param name="sortOrder">Sorting order chosen </param>
        /// <param name="chartType">Chart Type chosen</param>
        /// <param name="value1">X Axis data item chosen</param>
        /// <param name="value2">Y Axis data item chosen</param>
        /// <param name="groupBy">Grouping by option chosen</param>
        /// <param name="filterBy">Filtering by option chosen</param>
        public static void UpdateSession(DateTime startDate,
            DateTime endDate,
            string maxRows,
            string sort,
            string sortOrder,
            string chartType,
            string value1,
            string value2,
            string groupBy,
            string filterBy)
        {
            // Each option is written to its own session key. Values is not set here.
            StartDate = startDate;
            EndDate = endDate;
            MaxRows = maxRows;
            Sort = sort;
            SortOrder = sortOrder;
            ChartType = chartType;
            Value1 = value1;
            Value2 = value2;
            GroupBy = groupBy;
            FilterBy = filterBy;
        }
        #endregion

        #region Session properties
        /// <summary>
        /// Handles setting/getting the Start Date option chosen from a previous Report Console report
        /// </summary>
        public static DateTime StartDate
        {
            get
            {
                // A missing key yields DateTime.MinValue, and the string options yield "". A
                // stored value of another type makes the cast throw.
                if (HttpContext.Current.Session["ReportConsoleStartDate"] != null)
                    return (DateTime)HttpContext.Current.Session["ReportConsoleStartDate"];
                else
                    return DateTime.MinValue;
            }
            set { HttpContext.Current.Session["ReportConsoleStartDate"] = value; }
        }

        /// <summary>
        /// Handles setting/getting the End Date option chosen from a previous Report Console report
        /// </summary>
        public static DateTime EndDate
        {
            get
            {
                if (HttpContext.Current.Session["ReportConsoleEndDate"] != null)
                    return (DateTime)HttpContext.Current.Session["ReportConsoleEndDate"];
                else
                    return DateTime.MinValue;
            }
            set { HttpContext.Current.Session["ReportConsoleEndDate"] = value; }
        }

        /// <summary>
        /// Handles setting/getting the MaxRows option chosen from a previous Report Console report
        /// </summary>
        public static string MaxRows
        {
            get
            {
                if (HttpContext.Current.Session["ReportConsoleMaxRows"] != null)
                    return HttpContext.Current.Session["ReportConsoleMaxRows"].ToString();
                else
                    return "";
            }
            set { HttpContext.Current.Session["ReportConsoleMaxRows"] = value; }
        }

        /// <summary>
        /// Handles setting/getting the Sorting By option chosen from a previous Report Console report
        /// </summary>
        public static string Sort
        {
            get
            {
                if (HttpContext.Current.Session["ReportConsoleSort"] != null)
                    return HttpContext.Current.Session["ReportConsoleSort"].ToString();
                else
                    return "";
            }
            set { HttpContext.Current.Session["ReportConsoleSort"] = value; }
        }

        /// <summary>
        /// Handles setting/getting the Sort Order option chosen from a previous Report Console report
        /// </summary>
        public static string SortOrder
        {
            get
            {
                if (HttpContext.Current.Session["ReportConsoleSortOrder"] != null)
                    return HttpContext.Current.Session["ReportConsoleSortOrder"].ToString();
                else
                    return "";
            }
            set { HttpContext.Current.Session["ReportConsoleSortOrder"] = value; }
        }

        /// <summary>
        /// Handles setting/getting the ChartType option chosen from a previous Report Console report
        /// </summary>
        public static string ChartType
        {
            get
            {
                if (HttpContext.Current.Session["ReportConsoleChart"] != null)
                    return HttpContext.Current.Session["ReportConsoleChart"].ToString();
                else
                    return "";
            }
            set { HttpContext.Current.Session["ReportConsoleChart"] = value; }
        }

        /// <summary>
        /// Handles setting/getting the Value1 option chosen from a previous Report Console report
        /// </summary>
        public static string Value1
        {
            get
            {
                if (HttpContext.Current.Session["ReportConsoleValue1"] != null)
                    return HttpContext.Current.Session["ReportConsoleValue1"].ToString();
                else
                    return "";
            }
            set { HttpContext.Current.Session["ReportConsoleValue1"] = value; }
        }

        /// <summary>
        /// Handles setting/getting the Value2 option chosen from a previous Report Console report
        /// </summary>
        public static string Value2
        {
            get
            {
                if (HttpContext.Current.Session["ReportConsoleValue2"] != null)
                    return HttpContext.Current.Session["ReportConsoleValue2"].ToString();
                else
                    return "";
            }
            set { HttpContext.Current.Session["ReportConsoleValue2"] = value; }
        }

        public static List<string> Values
        {
            get
            {
                List<string> values = new List<string>();
                try
                {
                    // A missing entry, or one that is not a List<string>, yields an empty list.
                    // The stored list itself is returned, so callers that change it also change
                    // the session copy.
                    object sessionVars = HttpContext.Current.Session["ReportConsoleValuesAll"];
                    if (sessionVars == null) // null handler
                        values = new List<string>();
                    else // cast to list
                        values = (List<string>)sessionVars;
                }
                catch { }
                return values;
            }
            set { HttpContext.Current.Session["ReportConsoleValuesAll"] = value; }
        }

        /// <summary>
        /// Handles setting/getting the GroupBy option chosen from a previous Report Console report
        /// </summary>
        public static string GroupBy
        {
            get
            {
                if (HttpContext.Current.Session["ReportConsoleGroupBy"] != null)
                    return HttpContext.Current.Session["ReportConsoleGroupBy"].ToString();
                else
                    return "";
            }
            set { HttpContext.Current.Session["ReportConsoleGroupBy"] = value; }
        }

        /// <summary>
        /// Handles setting/getting the Filter By option chosen from a previous Report Console report
        /// </summary>
        public static string FilterBy
        {
            get
            {
                if (HttpContext.Current.Session["ReportConsoleFilterBy"] != null)
                    return HttpContext.Current.Session["ReportConsoleFilterBy"].ToString();
                else
                    return "";
            }
            set { HttpContext.Current.Session["ReportConsoleFilterBy"] = value; }
        }

        #endregion
        #endregion
    }
}
