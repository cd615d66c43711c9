/*
 * Holds the settings of one report chart, fills them from attribute-only XML elements, and turns
 * them plus the report's data table into HTML. LoadChart reads type, size, sort, label and
 * Y-series settings, copies column metadata for each chosen Y column from a supplied DataItem, and
 * pairs it by position with a color string in YValueColor. RenderChart picks one of two renderers
 * that share the same data walk. Rows are sorted or taken in table order, and one ChartSeries is
 * built per Y column with its points and x-axis labels. The Silverlight path emits helper markup
 * plus a startup script keyed by a static, lock-guarded id counter; the Nevron path saves a PNG
 * and emits an img tag. Clone copies the settings into fresh lists.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Xml;
using EvbeDex.ReportEngine.Charts;
using EvbeDex.HyperControls;
using EvbeDex.ReportEngine.Rendering;

using Nev = Nevron;
using Nevron.Chart;
using Nevron.Chart.WebForm;

using EvbeDex;

#endregion

namespace EvbeDex.ReportEngine.Definition
{
    /// <summary>
    /// Defines a chart that will display in the document. It can be in line or on the axis.
    /// </summary>
    public class ReportChartConfig
        : ReportItemConfig
    {
        #region Members

        /// <summary>
        /// Free-form type text that the renderers search for substrings such as PIE, BAR, LINE,
        /// AREA, DOUGHNUT, 3D, STACKED, CLUSTERED and SMOOTH; the value NONE makes both renderers
        /// emit nothing.
        /// </summary>
        private string chartType;
        private string chartStyle;
        private string chartMutliples;
        private string chartRenderType;
        /// <summary>
        /// URL written into the Nevron img tag; when empty, a TempResourceHandler.ashx URL is built
        /// from the saved file's name.
        /// </summary>
        private string imageSrc;
        /// <summary>
        /// File path the Nevron PNG is saved to; when empty, a fresh name in the render tool's temp
        /// directory is generated for each render.
        /// </summary>
        private string physicalImageUrl;
        /// <summary>
        /// Name of the data-table column that supplies x-axis labels and selects the label format
        /// string; "Default" or blank leaves rows labelled by their 1-based position.
        /// </summary>
        private string labelCol;
        /// <summary>
        /// Label spacing; 0 means automatic, and the two renderers read nonzero values differently,
        /// as an axis interval or as a gap of blank histogram labels.
        /// </summary>
        private double labelSpacer;
        /// <summary>
        /// Compared, trimmed, with HISTOGRAM to switch to histogram label handling; any other text
        /// is treated as non-histogram.
        /// </summary>
        private string labelType;
        /// <summary>
        /// Kept as text and parsed with int.Parse when a Nevron area, bar or line chart sets its
        /// x-axis label angle, so it must hold an integer there.
        /// </summary>
        private string xAngle;
        /// <summary>
        /// Row cap for labels and data points; -1 lifts the cap entirely.
        /// </summary>
        private int maxValues;
        /// <summary>
        /// Pixel size used for the Silverlight standard size and for both the Nevron PNG and its
        /// img tag.
        /// </summary>
        private int width;
        private int height;
        /// <summary>
        /// Y columns to plot; its Column, Align, FormatString, ColType, DashOnNull and Title lists
        /// run parallel, one entry per series, and Title supplies each series name.
        /// </summary>
        private DataItem yDataItem;
        /// <summary>
        /// One color string per Y series, read by series index: "RANDOM", a known color name, or an
        /// HTML color string.
        /// </summary>
        private List<string> yValueColor;
        /// <summary>
        /// Chosen renderer; defaults to Nevron and is only changed by LoadChart or the setter.
        /// </summary>
        private RenderingType renderType;
        /// <summary>
        /// Guards _silverlightChartId, which is static and so shared by every instance and every
        /// request in the process.
        /// </summary>
        private static object _silverlightChartIdLockObj = new object();
        private static int _silverlightChartId = 1;

        #endregion

        #region Constructors
        
        /// <summary>
        /// Default Class constructor.  Creates an object of this type with default values.
        /// Defaults to a width of 520 and height of 230.
        /// </summary>
        public ReportChartConfig()
            : base()
        {
            // Defaults describe an unconfigured chart: empty type, label column "Default"
            // (row-number labels), label type "None", at most 10 values, 520 by 230 pixels, empty
            // Y lists and Nevron rendering. LabelSpacer is set through its property, which assigns
            // the same field.
            chartType = "";
            chartStyle = "";
            chartMutliples = "";
            chartRenderType = "";
            imageSrc = "";
            physicalImageUrl = "";
            labelCol = "Default";
            LabelSpacer = 0;
            labelType = "None";
            xAngle = "0";
            maxValues = 10;
            width = 520;
            height = 230;
            yDataItem = new DataItem();
            yValueColor = new List<string>();
            renderType = RenderingType.Nevron;
        }
        

        /// <summary>
        /// Class constructor that sets the html class, queryname, Sort, SortOrder, Row, Column and DataItemGuid.
        /// Defaults to a width of 520 and height of 230.
        /// </summary>
        /// <param name="cssClass">Cascading Style Sheet Class</param>
        /// <param name="queryName">Descriptive Name of Query</param>
        /// <param name="sort">Sorting Column</param>
        /// <param name="sortOrder">Sorting Order</param>
        /// <param name="rowLoc">Y Position</param>
        /// <param name="colLoc">X Position</param>
        /// <param name="dataItemGuid">Guid of the Subquery</param>
        public ReportChartConfig(string cssClass, string queryName, string sort, string sortOrder, int rowLoc, int colLoc, string dataItemGuid)
            : base(cssClass, queryName, sort, sortOrder, rowLoc, colLoc, dataItemGuid)
        {

            // Same defaults as the parameterless constructor except labelCol and labelType start
            // blank; rendering treats a blank label column like "Default" and a blank label type
            // as non-histogram.
            chartType = "";
            chartStyle = "";
            chartMutliples = "";
            chartRenderType = "";
            imageSrc = "";
            physicalImageUrl = "";
            labelCol = "";
            labelSpacer = 0;
            labelType = "";
            xAngle = "0";
            maxValues = 10;
            width = 520;
            height = 230;
            yDataItem = new DataItem();
            yValueColor = new List<string>();
            renderType = RenderingType.Nevron;
        }

        /// <summary>
        /// Class constructor Sets Chart type, chart style, image source, maxvalues, width, height, x and y values
        /// </summary>
        public ReportChartConfig(string cssClass, string queryName, string sort, string sortOrder, int rowLoc, int colLoc, string dataItemGuid,
            string chartType, string chartStyle, string chartMultiples, string chartRenderType, string imageSrc, string physicalImageUrl, string labelCol,double labelSpacer, string labelType, string xAngle, int maxValues, int width, int height, DataItem yDataItems, List<string> yValueColor)
            : base(cssClass, queryName, sort, sortOrder, rowLoc, colLoc, dataItemGuid)
        {

            // Takes every setting from the caller; yDataItems and yValueColor are stored by
            // reference, so later changes through either reference are seen by both. Rendering
            // starts as Nevron regardless of chartRenderType; only LoadChart or the RenderType
            // setter changes it.
            this.chartType = chartType;
            this.chartStyle = chartStyle;
            this.chartMutliples = chartMultiples;
            this.chartRenderType = chartRenderType;
            this.imageSrc = imageSrc;
            this.physicalImageUrl = physicalImageUrl;
            this.labelCol = labelCol;
            this.labelSpacer = labelSpacer;
            this.labelType = labelType;
            this.xAngle = xAngle;
            this.maxValues = maxValues;
            this.width = width;
            this.height = height;
            yDataItem = yDataItems;
            this.yValueColor = yValueColor;
            renderType = RenderingType.Nevron;
        }

        /// <summary>
        /// Loads a chart object from XML
        /// </summary>
        public void LoadChart(XmlTextReader xmlRead, DataItem dataTemp)
        {

            // Walks nodes from the reader's current position until the first end tag, calling Read
            // after each node, so each setting is expected as an empty element carrying its data
            // in attributes; an element with content would end the loop at its own closing tag.
            // Unknown element names and non-element nodes are skipped, and the reader is left on
            // the end tag for the caller.
            while (xmlRead.NodeType != XmlNodeType.EndElement)
            {
                switch (xmlRead.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (xmlRead.Name)
                        {
                            case "CssClass":
                                CSSClass = xmlRead["value"];
                                break;
                            case "Sort":
                                Sort = xmlRead["value"];
                                // The order attribute is copied as is; when it is absent the
                                // reader's indexer returns null and SortOrder becomes null.
                                SortOrder = xmlRead["order"];
                                break;
                            case "RenderingType":
                                // Matching ignores case; any value other than SILVERLIGHT,
                                // including NEVRON, yields Nevron, while a missing value attribute
                                // makes ToUpperInvariant throw.
                                switch (xmlRead["value"].ToUpperInvariant())
                                {
                                    case "NEVRON":
                                        RenderType = RenderingType.Nevron;
                                        break;
                                    case "SILVERLIGHT":
                                        RenderType = RenderingType.Silverlight;
                                        break;
                                    default:
                                        RenderType = RenderingType.Nevron;
                                        break;
                                }
                                break;
                            case "ChartType":
                                ChartType = xmlRead["value"];
                                break;
                            case "MaxValues":
                                // int.Parse throws on a missing or non-numeric value; -1 is
                                // accepted and lifts the row cap at render time.
                                MaxValues = int.Parse(xmlRead["value"]);
                                break;
                            case "Size":
                                // Only an empty attribute falls back, to 530 wide and 230 high,
                                // and that width differs from the 520 constructor default; a
                                // missing attribute is null, fails the == "" test and reaches
                                // int.Parse.
                                Width = xmlRead["width"] == "" ? 530 : int.Parse(xmlRead["width"]);
                                Height = xmlRead["height"] == "" ? 230 : int.Parse(xmlRead["height"]);
                                break;
                            case "XValue":
                                // Each missing attribute restores the parameterless-constructor
                                // default; labelSpacer is read with double.Parse under the current
                                // thread culture.
                                labelCol = xmlRead["labelCol"] == null ? "Default" : xmlRead["labelCol"];
                                labelSpacer = xmlRead["labelSpacer"] == null ? 0 : double.Parse(xmlRead["labelSpacer"]);
                                labelType = xmlRead["labelType"] == null ? "None" : xmlRead["labelType"];
                                xAngle = xmlRead["xAngle"] == null ? "0" : xmlRead["xAngle"];
                                break;
                            case "YValue":
                                // Copies the column's metadata from dataTemp at the index where
                                // the name matches, keeping all of YDataItem's lists aligned by
                                // index. A name absent from dataTemp adds no column, and a name
                                // present twice in dataTemp is added twice.
                                if (xmlRead["columns"] != null)
                                {
                                    for (int i = 0; i < dataTemp.Column.Count; i++)
                                    {
                                        if (xmlRead["columns"] == dataTemp.Column[i])
                                        {
                                            YDataItem.Column.Add(xmlRead["columns"]);
                                            YDataItem.Align.Add(dataTemp.Align[i]);
                                            YDataItem.FormatString.Add(dataTemp.FormatString[i]);
                                            YDataItem.ColType.Add(dataTemp.ColType[i]);
                                            YDataItem.DashOnNull.Add(dataTemp.DashOnNull[i]);
                                            YDataItem.Title.Add(dataTemp.Title[i]);
                                        }
                                    }
                                }
                                // One color entry is added per YValue element, whether or not a
                                // column was matched. Without a color attribute, the color wheel
                                // is asked for the index of the newest Y column, e.g. the third
                                // matched column gets GetDataColorHex(2).
                                if (xmlRead["color"] != null)
                                {
                                    YValueColor.Add(xmlRead["color"]);
                                }
                                else
                                {
                                    this.YValueColor.Add(ReportingEngine.ColorWheel.GetDataColorHex(YDataItem.Column.Count-1));
                                }
                                break;
                        }
                        break;
                }
                // Advancing at the end of the loop body means the node current on entry is
                // examined before any Read.
                xmlRead.Read();
            }

        }

        /// <summary>
        /// A report-wide UseSilverlightCharts flag overrides a Nevron setting on the chart. Both
        /// renderers append their output to renderTool.Renderer.
        /// </summary>
        public void RenderChart(Report rpt, ReportRender renderTool)
        {
            if (RenderType == RenderingType.Silverlight || rpt.UseSilverlightCharts)
            {
                RenderSilverlightCharts(rpt, renderTool);
            }
            else
            {
                RenderNevronCharts(rpt, renderTool);
            }
        }

        /// <summary>
        /// Pre-increments inside the lock, so two concurrent calls get different values; the
        /// sequence runs 2, 3, ... 20000, then wraps to 1 and continues. The id becomes part of the
        /// startup-script key, so charts on one page need different ids.
        /// </summary>
        private static int GetNextSilverlightChartId()
        {
            lock (_silverlightChartIdLockObj)
            {
                if ((++_silverlightChartId) > 20000) //20000 is just arbitrary...as long as it's bigger than the chartid's used in each call...
                    _silverlightChartId = 1;
                return _silverlightChartId;
            }
        }

        /// <summary>
        /// Renders a silverlight chart for this chart
        /// </summary>
        /// <param name="rpt"></param>
        /// <param name="renderTool"></param>
        private void RenderSilverlightCharts(Report rpt, ReportRender renderTool)
        {
            // Whether the type mentions PIE also changes the labels (" -" suffix, Rank prefix),
            // which rows are included past MaxValues, and how rows after the sixth are merged.
            bool gotPieReverse = ChartType.ContainsInvariant("PIE"); //A bit of a hack.  We need to remember this, because the logic for the chart is adding 1 to rpt.DT.Rows.Count sometimes,
                                                                      //which triggers the chart to make the pie exploded since there's an empty series...so we always want to show the list from highest to lowest.
            if (YDataItem.Column.Count > 0 && !ChartType.EqualsInvariant("NONE"))
            {
                DataRow[] dr;
                // Any Sort other than DEFAULT goes through SortData; otherwise Select with no
                // filter returns every row in table order. dr is read with the same row positions
                // as rpt.DT.Rows.
                if (!Sort.EqualsInvariant("DEFAULT"))
                {
                    dr = SortData(rpt.DT);
                }
                else
                {
                    dr = rpt.DT.Select();
                }
                List<ChartSeries> chartSeries = new List<ChartSeries>();
                List<string> labels = new List<string>();
                // seriesPos indexes YDataItem.Title and YValueColor in step with the foreach over
                // YDataItem.Column, so those lists must be at least as long as Column. labelPos
                // and colPos stay -1 until a matching data-table column is found, and adjust
                // starts at 1 and becomes the chart's axis interval.
                int seriesPos = 0;
                int labelPos = -1;
                int colPos = -1;
                int adjust = 1;
                string formatString = "";

                // Looks up the label column's format string in the registered DataItem for this
                // chart's DataItemGuid; when several columns share the name, the last match wins.
                // A label column of "Default" or blank leaves formatString empty.
                if (labelCol.ToLowerInvariant() != "default" && labelCol.Trim() != "")
                {
                    DataItem dataItem = ReportingEngine.Data.GetDataItem(this.DataItemGuid);
                    for (int i = 0; i < dataItem.Column.Count; i++)
                    {
                        if (labelCol.EqualsInvariant(dataItem.Column[i]))
                        {
                            formatString = dataItem.FormatString[i];
                        }
                    }
                }


                foreach (string col in YDataItem.Column)
                {
                    ChartSeries cSeries = new ChartSeries();
                    // Titles pass through Translate; a series whose translated name is empty is
                    // still built but is dropped before charting.
                    cSeries.ChartSeriesName = ReportingEngine.Translate(YDataItem.Title[seriesPos]);

                    Color seriesColor = new Color();
                    // RANDOM draws from a fresh unseeded Random per series, so the color changes
                    // between renders, and each component falls in 0 to 254 because Next excludes
                    // its upper bound. Other strings are tried as a known color name first, then
                    // parsed as an HTML color such as "#336699".
                    if (YValueColor[seriesPos].EqualsInvariant("RANDOM"))
                    {
                        Random rand = new Random();
                        seriesColor = Color.FromArgb(rand.Next(0, 255), rand.Next(0, 255), rand.Next(0, 255));
                    }
                    else
                    {
                        seriesColor = Color.FromName(YValueColor[seriesPos]);
                        if (!seriesColor.IsKnownColor)
                            seriesColor = ColorTranslator.FromHtml(YValueColor[seriesPos]);
                    }

                    cSeries.SeriesFillColor = seriesColor;

                    // Finds this series' column in the data table by exact, case-sensitive name
                    // comparison; the label column is searched only while building the first
                    // series, so labelPos keeps that first result.
                    for (int i1 = 0; i1 <= rpt.DT.Columns.Count - 1; i1++) //for each column we only use the colums in the original datatable, we dont use the
                    {
                        if (col == rpt.DT.Columns[i1].ColumnName)
                        {
                            colPos = i1;
                        }
                        if (seriesPos == 0 && LabelCol.EqualsInvariant(rpt.DT.Columns[i1].ColumnName))
                        {
                            labelPos = i1;
                        }
                    }

                    //set up spacing for labels
                    if (LabelSpacer == 0)
                    {
                        // With LabelSpacer 0 the interval is a quarter of the row count by integer
                        // division, never below 1: 3 rows give 1, 10 rows give 2, 17 give 4. A
                        // spacer above 1 is truncated (2.7 gives 2); a spacer between 0 and 1, or
                        // a negative one, leaves adjust at its previous value.
                        adjust = rpt.DT.Rows.Count <= 4 ? 1 : rpt.DT.Rows.Count / 4;
                    }
                    else if (LabelSpacer > 1)
                    {
                        adjust = (int)LabelSpacer;
                    }


                    //render a line on the x axis
                    bool isHistogram = LabelType.Trim().EqualsInvariant("HISTOGRAM");
                    // Labels are built only while filling the first series and are capped at
                    // MaxValues rows. With MaxValues -1 every series appends a full set again,
                    // while the points read only the first Rows.Count entries.
                    for (int row = 0; row < rpt.DT.Rows.Count; row++)
                    {
                        if ((MaxValues >= row + 1 && seriesPos == 0) || MaxValues == -1)
                        {
                            string tempLabel = "";

                            // A value is formatted when a label column exists and the chart is not
                            // a histogram or is a pie, or when it is a histogram with a format
                            // string. Quarter and currency formats have their own helpers; any
                            // other string goes to string.Format, so an empty format yields an
                            // empty label.
                            if (labelPos > -1 && (isHistogram == false || gotPieReverse) || ((labelPos > -1 && isHistogram != false && formatString.HasValue()))) //we want the name, but we use the x col on histogram and pie charts
                            {
                                if (formatString.EqualsInvariant("{0:stquarter}"))
                                {
                                    tempLabel = ReportingEngine.DetermineQuarter(dr[row][labelPos]);
                                }
                                else if (formatString.EqualsInvariant("{0:currency}"))
                                {
                                    tempLabel = ReportingEngine.DetermineCurrency(dr[row][labelPos]);
                                }
                                else
                                {
                                    tempLabel = string.Format(formatString, dr[row][labelPos]);
                                }
                            }


                            // Pie labels get a " -" suffix. A histogram without a format string
                            // keeps tempLabel empty, so its labels are blank. Without a label
                            // column rows are numbered from 1, e.g. the third row is "3", or, on a
                            // pie, the translated ~Rank text followed by " 3 -".
                            if (labelPos > -1 && (isHistogram == false || gotPieReverse))
                            {
                                labels.Add(ReportingEngine.Translate(tempLabel) + (gotPieReverse ? " -" : ""));
                            }
                            else if (labelPos > -1 && isHistogram != false)
                            {
                                labels.Add(ReportingEngine.Translate(tempLabel));
                            }
                            else
                            {
                                int rowNumber = row + 1;
                                if (gotPieReverse)
                                {
                                    labels.Add(ReportingEngine.Translate("~Rank") + " " + rowNumber.ToString() + " -");
                                }
                                else
                                {
                                    labels.Add(rowNumber.ToString());
                                }
                            }
                        }
                    }

                    // Rows at or past MaxValues are skipped except on pies or when MaxValues is
                    // -1; a non-pie chart with MaxValues 10 and 25 rows plots rows 0 to 9.
                    for (int i = 0; i < rpt.DT.Rows.Count; i++)
                    {
                        if (MaxValues > i || (gotPieReverse) || MaxValues == -1)
                        {
                            //now we render a line for each set of x values for the current series
                            //there should be MaxValues # of datapoints in each x value of the chart...b/c serious 1 has max values, serious two has max values...etc
                            if (colPos != -1)
                            {
                                // Seeding with Rows.Count - i fixes each point's color for a given
                                // row count and position, e.g. with 8 rows row 0 uses seed 8, so
                                // repeated renders of the same data repeat the colors.
                                Random xRandom = new Random(rpt.DT.Rows.Count - i);
                                // && binds tighter than ||, so non-pie rows always get their own
                                // point, while on a pie only rows that are under MaxValues and
                                // among the first six do; a pie with MaxValues 10 and 9 rows plots
                                // rows 0 to 5 as separate points.
                                if (MaxValues > i && i < 6 || gotPieReverse == false)
                                {
                                    double valueAdd = 0.0;
                                    // A value that does not parse leaves 0. TimeSpan cells fail
                                    // the parse and are then converted to total minutes, so 1 h 30
                                    // min plots as 90.
                                    double.TryParse(dr[i][colPos].ToString(), out valueAdd);
                                    if(dr[i][colPos] is TimeSpan)
                                        valueAdd = ((TimeSpan)dr[i][colPos]).TotalMinutes;

                                    cSeries.AddDataPoint(valueAdd, labels[i], Color.FromArgb(xRandom.Next(0, 255), xRandom.Next(0, 255), xRandom.Next(0, 255)));
                                }
                                else
                                {
                                    double valueAdd = 0.0;
                                    double.TryParse(dr[i][colPos].ToString(), out valueAdd);
                                    
                                    if (dr[i][colPos] is TimeSpan)
                                    {
                                        TimeSpan ts = (TimeSpan)dr[i][colPos];
                                        valueAdd = ts.TotalMinutes; //will have to modify this if we want a better way to convert the time span than this.
                                    }
                                    // Remaining pie rows are passed to AddToDataPoint with the
                                    // index of the last point built so far and the translated
                                    // ~ReportFooter_Other_Items label.
                                    cSeries.AddToDataPoint(cSeries.ChartNData.Count - 1, valueAdd, ReportingEngine.Translate("~ReportFooter_Other_Items"));
                                }
                            }
                        }
                    }

                    // Only named series reach the chart; the code below reads chartSeries[0], so
                    // at least one series must survive this filter.
                    if (cSeries.ChartSeriesName != "")
                        chartSeries.Add(cSeries);

                    seriesPos++;
                }

                string filestr = "";

                // Taken once per render, so several charts on one page register startup scripts
                // under distinct keys.
                int chartId = GetNextSilverlightChartId();
                // The helper is disposed when the using block ends, after its markup and script
                // have been captured as strings.
                using (ReportEngineChartHelperSL chartControl = new ReportEngineChartHelperSL(rpt.page, chartId, true))
                {
                    #region Construct the chart and add the ChartData to it

                    // Uses adjust from the last pass of the series loop; every pass computes the
                    // same value.
                    chartControl.Interval = adjust;
                    chartControl.EnableAnimation = rpt.EnableChartAnimation;
                    chartControl.StandardSize = new System.Drawing.Size(Width, Height);
                    chartControl.YAxisPrefix = "";
                    chartControl.YAxisTitle = "";
                    // X-axis categories come from the first series' point names, which were set
                    // from labels[i].
                    chartControl.SetXAxisValues<Charts.ChartData>(chartSeries[0].ChartNData, p => p.DataName);

                    string chartTypeToLower = ChartType;

                    // Checks run in this order, so a type naming several kinds resolves to the
                    // first: bar (or an empty type), pie, line, area. Bar, line and area add every
                    // series; pie uses the first only. Doughnut adds nothing but leaves the
                    // control visible, and any other type hides it.
                    if (chartTypeToLower.ToLower().Contains("bar") || chartTypeToLower == "")
                    {
                        foreach (ChartSeries cSeries in chartSeries)
                            chartControl.AddBarSeries<Charts.ChartData>(cSeries.ChartNData, cSeries.ChartSeriesName, p => p.DataValue);
                    }
                    else if (chartTypeToLower.ToLower().Contains("pie"))
                    {
                        chartControl.AddPie<Charts.ChartData>(chartSeries[0].ChartNData, chartSeries[0].ChartSeriesName, p => p.DataValue);
                    }
                    else if (chartTypeToLower.ToLower().Contains("line"))
                    {
                        foreach (ChartSeries cSeries in chartSeries)
                            chartControl.AddLineSeries<Charts.ChartData>(cSeries.ChartNData, cSeries.ChartSeriesName, p => p.DataValue);
                    }
                    else if (chartTypeToLower.ToLower().Contains("area"))
                    {
                        foreach (ChartSeries cSeries in chartSeries)
                            chartControl.AddAreaSeries<Charts.ChartData>(cSeries.ChartNData, cSeries.ChartSeriesName, p => p.DataValue);
                    }
                    else if (!chartTypeToLower.ToLower().Contains("doughnut"))
                    {
                        chartControl.Visible = false;
                    }

                    // 3D is on for an empty type or one containing 3d, so an empty type renders as
                    // 3D bars.
                    chartControl.threeD = !chartTypeToLower.HasValue() || chartTypeToLower.ContainsInvariant("3d");
                    // The control's markup is followed by a closing div tag; only this string goes
                    // into the report output, while the chart script is registered separately with
                    // the page.
                    filestr += chartControl.ToString();
                    filestr += "</div>";
                    // The key combines a fixed prefix with chartId, so each chart on a page
                    // registers its own startup script.
                    ClientScriptProxy.Current.RegisterStartupScript(rpt.page, GetType(), "SilverlightChartScript" + chartId.ToString(), chartControl.Render(), true);

                    #endregion
                }

                renderTool.Renderer.Append(filestr);
            }
        }

        /// <summary>
        /// Renders a nevron chart for this chart
        /// </summary>
        /// <param name="rpt"></param>
        /// <param name="renderTool"></param>
        private void RenderNevronCharts(Report rpt, ReportRender renderTool)
        {

            // Uses the same sorting, series and point logic as RenderSilverlightCharts, but
            // differs in label spacing and histogram label thinning. Its output is a Nevron chart
            // saved as a PNG and shown through an img tag inside a one-cell table carrying
            // CSSClass.
            StringBuilder txtBldr = renderTool.Renderer;
            bool gotPieReverse = ChartType.ContainsInvariant("PIE"); //A bit of a hack.  We need to remember this, because the logic for the chart is adding 1 to rpt.DT.Rows.Count sometimes,
                                                                  //which triggers the chart to make the pie exploded since there's an empty series...so we always want to show the list from highest to lowest.
            if (YDataItem.Column.Count > 0 && !ChartType.EqualsInvariant("NONE"))
            {
                // The table opens before the data walk and is closed at the end even when no image
                // could be saved.
                txtBldr.Append("<table cellpadding=\"0\" cellspacing=\"0\" class=\"" + CSSClass + "\">");
                txtBldr.Append("<tr><td>");
                DataRow[] dr;
                if (!Sort.EqualsInvariant("DEFAULT"))
                {
                    dr = SortData(rpt.DT);
                }
                else
                {
                    dr = rpt.DT.Select();
                }
                List<ChartSeries> chartSeries = new List<ChartSeries>();
                List<string> labels = new List<string>();
                int seriesPos = 0;
                int labelPos = -1;
                int colPos = -1;
                string formatString = "";


                if (labelCol.ToLowerInvariant() != "default" && labelCol.Trim() != "")
                {
                    DataItem dataItem = ReportingEngine.Data.GetDataItem(this.DataItemGuid);
                    for (int i = 0; i < dataItem.Column.Count; i++)
                    {
                        if (labelCol.EqualsInvariant(dataItem.Column[i]))
                        {
                            formatString = dataItem.FormatString[i];
                        }
                    }
                }


                foreach (string col in YDataItem.Column)
                {
                    ChartSeries cSeries = new ChartSeries();
                    cSeries.ChartSeriesName = ReportingEngine.Translate(YDataItem .Title[seriesPos]);

                    Color seriesColor = new Color();
                    if (YValueColor[seriesPos].EqualsInvariant("RANDOM"))
                    {
                        Random rand = new Random();
                        seriesColor = Color.FromArgb(rand.Next(0, 255), rand.Next(0, 255), rand.Next(0, 255));
                    }
                    else
                    {
                        seriesColor = Color.FromName(YValueColor[seriesPos]);
                        if (!seriesColor.IsKnownColor)
                        {
                            seriesColor = ColorTranslator.FromHtml(YValueColor[seriesPos]);
                        }
                    }

                    cSeries.SeriesFillColor = seriesColor;

                    for (int i1 = 0; i1 <= rpt.DT.Columns.Count-1; i1++) //for each column we only use the colums in the original datatable, we dont use the
                    {
                        if (col == rpt.DT.Columns[i1].ColumnName)
                        {
                            colPos = i1;
                        }
                        if (seriesPos == 0 && LabelCol.EqualsInvariant(rpt.DT.Columns[i1].ColumnName))
                        {
                            labelPos = i1;
                        }
                    }

                    //render a line on the x axis
                    double adjust = 0;
                    // Here adjust is a gap of blank labels rather than an axis interval. A nonzero
                    // LabelSpacer is used as is; otherwise up to 4 rows give 0 and more give
                    // Rows.Count / 4 by integer division, e.g. 10 rows give 2. It only affects
                    // histogram labels.
                    if (LabelSpacer != 0)
                    {
                        adjust = LabelSpacer;
                    }
                    else
                    {
                        adjust = rpt.DT.Rows.Count <= 4 ? 0 : rpt.DT.Rows.Count / 4;
                    }
                    


                    double adjusting = 0;
                    bool isHistogram = LabelType.Trim().EqualsInvariant("HISTOGRAM");
                    for (int row = 0; row < rpt.DT.Rows.Count; row++)
                    {
                        if ((MaxValues >= row + 1 && seriesPos == 0) || MaxValues == -1)
                        {
                            string tempLabel = "";

                            // Unlike the Silverlight path, a histogram format string counts here
                            // only when it has non-blank text.
                            if (labelPos > -1 && (isHistogram == false || gotPieReverse) || ((labelPos > -1 && isHistogram != false && formatString.Trim() != ""))) //we want the name, but we use the x col on histogram and pie charts
                            {
                                if (formatString.EqualsInvariant("{0:stquarter}"))
                                {
                                    tempLabel = ReportingEngine.DetermineQuarter(dr[row][labelPos]);
                                }
                                else if (formatString.EqualsInvariant("{0:currency}"))
                                {
                                    tempLabel = ReportingEngine.DetermineCurrency(dr[row][labelPos]);
                                }
                                else
                                {
                                    tempLabel = string.Format(formatString, dr[row][labelPos]);
                                }
                            }


                            if (labelPos > -1 && (isHistogram == false || gotPieReverse))
                            {
                                labels.Add(ReportingEngine.Translate(tempLabel) + (gotPieReverse ? " -" : ""));
                            }
                            else if (labelPos > -1 && isHistogram != false)
                            {
                                // Histogram labels are thinned with the adjusting counter. A label
                                // shows when the counter is 0 and is blanked otherwise, and the
                                // counter resets once it reaches adjust, so one label in every
                                // adjust + 1 rows shows: with adjust 2, rows 0, 3 and 6 are
                                // labelled, and with adjust 0 every row is.
                                if (adjusting == 0)
                                {
                                    labels.Add(ReportingEngine.Translate(tempLabel));
                                }
                                else if (row == rpt.DT.Rows.Count - 1 && LabelSpacer > 0)
                                {
                                    labels.Add(ReportingEngine.Translate(tempLabel));
                                }
                                else
                                {
                                    labels.Add("");
                                }
                                if (adjusting >= adjust)
                                {
                                    adjusting = 0;
                                }
                                else
                                {
                                    adjusting++;
                                }
                            }
                            else
                            {
                                int rowNumber = row + 1;
                                if (gotPieReverse)
                                {
                                    labels.Add(ReportingEngine.Translate("~Rank")+" "+rowNumber.ToString() + " -");
                                }
                                else
                                {
                                    labels.Add(rowNumber.ToString());
                                }
                            }
                        }
                    }

                    for (int i = 0; i < rpt.DT.Rows.Count; i++)
                    {
                        if (MaxValues > i || (gotPieReverse) || MaxValues == -1)
                        {
                            //now we render a line for each set of x values for the current series
                            //there should be MaxValues # of datapoints in each x value of the chart...b/c serious 1 has max values, serious two has max values...etc
                            if (colPos != -1)
                            {
                                Random xRandom = new Random(rpt.DT.Rows.Count - i);
                                // Same grouping as the Silverlight path: non-pie rows always get
                                // their own point, and a pie keeps at most six separate points
                                // before merging the rest.
                                if ((MaxValues > i && i < 6) || gotPieReverse == false)
                                {

                                    double valueAdd = 0.0;
                                    double.TryParse(dr[i][colPos].ToString(), out valueAdd);

                                    if (dr[i][colPos] is TimeSpan)
                                        valueAdd = ((TimeSpan)dr[i][colPos]).TotalMinutes;
                                    cSeries.AddDataPoint(valueAdd, labels[i], Color.FromArgb(xRandom.Next(0, 255), xRandom.Next(0, 255), xRandom.Next(0, 255)));
                                }
                                else
                                {
                                    double valueAdd = 0.0;
                                    double.TryParse(dr[i][colPos].ToString(), out valueAdd);

                                    if (dr[i][colPos] is TimeSpan)
                                    {
                                        TimeSpan ts = (TimeSpan)dr[i][colPos];
                                        valueAdd = ts.TotalMinutes; //will have to modify this if we want a better way to convert the time span than this.
                                    }
                                    cSeries.AddToDataPoint(cSeries.ChartNData.Count - 1, valueAdd, ReportingEngine.Translate("~ReportFooter_Other_Items"));
                                }
                            }
                        }
                    }

                    if (cSeries.ChartSeriesName != "")
                    {
                        chartSeries.Add(cSeries);
                    }

                    seriesPos++;
                }

                // Starts empty; the chart classes below draw into it and return the control to
                // export. A type matching none of them leaves it empty, and it is still exported.
                NChartControl ret = new NChartControl();//create the chart control
                bool isArea = false, is3d = false, isStacked = false, isClustered = false;

                //Smooth
                if (ChartType.ContainsInvariant("SMOOTH"))
                {
                    // SMOOTH sets isArea, which is passed as the last argument to the Area and
                    // Line constructors.
                    isArea = true;
                }

                //3D
                if (ChartType.ContainsInvariant("3D"))
                {
                    is3d = true;
                }

                //Stacked
                if (ChartType.ContainsInvariant("STACKED"))
                {
                    isStacked = true;
                }

                //Clustered
                if (ChartType.ContainsInvariant("CLUSTERED"))
                {
                    isClustered = true;
                }


                //Bar, Area, Pie, Line

                if (ChartType.ContainsInvariant("AREA"))
                {
                    // AREA is tested before BAR, LINE and PIE, so the first match in that order
                    // wins. The first series builds the chart, and the rest are added only when
                    // the type is stacked or clustered, with the close flag false only for the
                    // final one.
                    EvbeDex.ReportEngine.Charts.Area area = new EvbeDex.ReportEngine.Charts.Area(is3d, rpt.UsedDefinition.ReportTitle, chartSeries[0], isArea);

                    // XAngle must parse as an integer or int.Parse throws here, as it also does in
                    // the Bar and Line branches.
                    area.XAxisAngle = int.Parse(this.XAngle);

                    area.NumSeries = chartSeries.Count;
                    foreach (string label in labels)
                    {
                        area.AxisLabelsX.Add(label);
                    }

                    if (isStacked || (isClustered))
                    {
                        for (int i = 1; i < chartSeries.Count; i++)
                            area.GenerateStackedArea(chartSeries[i], ret, i != chartSeries.Count - 1); //only the last one gets closed
                    }

                    ret = area.RenderChart(ret);

                }
                else if (ChartType.ContainsInvariant("BAR"))
                {
                    // Extra series are stacked, or clustered with the last one flagged, only when
                    // the type says so; a plain bar type draws the first series alone.
                    EvbeDex.ReportEngine.Charts.Bar bar = new Bar(is3d, rpt.UsedDefinition.ReportTitle, chartSeries[0]);

                    bar.XAxisAngle = int.Parse(this.XAngle);
                    bar.NumSeries = chartSeries.Count;
                    foreach (string label in labels)
                    {
                        bar.AxisLabelsX.Add(label);
                    }

                    if (isStacked)
                    {
                        for (int i = 1; i < chartSeries.Count; i++)
                            bar.GenerateStackedBar(chartSeries[i], ret);

                    }
                    else if (isClustered)
                    {
                        for (int i = 1; i < chartSeries.Count; i++)
                            bar.GenerateClusterBar(chartSeries[i], ret,  i != chartSeries.Count - 1); //only the last one gets closed
                    }

                    ret = bar.RenderChart(ret);
                }
                else if (ChartType.ContainsInvariant("LINE"))
                {
                    // Every extra series is added with GenerateStackedLine, whatever the STACKED
                    // flag says.
                    Line line = new Line(is3d, rpt.UsedDefinition.ReportTitle, chartSeries[0], isArea);

                    line.XAxisAngle = int.Parse(this.XAngle);

                    foreach (string label in labels)
                    {
                        line.AxisLabelsX.Add(label);
                    }


                    for (int i = 1; i < chartSeries.Count; i++)
                        line.GenerateStackedLine(chartSeries[i], ret);

                    ret = line.RenderChart(ret);
                }
                else if (ChartType.ContainsInvariant("PIE"))
                {
                    // Only the first series is used, and neither the label list nor the angle is
                    // applied; its points were created with labels[i] as their names.
                    EvbeDex.ReportEngine.Charts.Pie pie = new EvbeDex.ReportEngine.Charts.Pie(is3d, rpt.UsedDefinition.ReportTitle, chartSeries[0], true);
                    pie.IsLegendSeries = false;

                    ret = pie.RenderChart(ret);
                }

                string strChartURI = "";
                string strChartPath = "";
                int counter = 0;


                // With no PhysicalImageUrl a name is generated in TempDir and regenerated while a
                // file of that name exists, for up to 1000 retries; a counter of 1000 marks
                // failure and skips both the save and the img tag.
                if (PhysicalImageUrl == "" || PhysicalImageUrl == null)
                {
                    #region Cleaned up
                    strChartPath = Path.Combine(renderTool.TempDir, renderTool.FileRandom.GenerateFileName("ST-CHART") + ".png");
                    while (File.Exists(strChartPath) && counter != 1000)
                    {
                        strChartPath = Path.Combine(renderTool.TempDir, renderTool.FileRandom.GenerateFileName("ST-CHART") + ".png");
                        counter++;
                    }
                    #endregion
                }
                else
                {
                    strChartPath = PhysicalImageUrl;
                }

                if (ImageSrc == "" || ImageSrc == null)
                {
                    // The browser URL names TempResourceHandler.ashx with only the file name, even
                    // when the file went to a configured PhysicalImageUrl; Path.Combine joins it
                    // to the web root path.
                    string pathToGo =  "TempResourceHandler.ashx?file=" + Path.GetFileName(strChartPath);
                    #region Cleaned up
                    strChartURI = Path.Combine(ReportEngineWebPath.HttpAbsoluteRootPath, pathToGo);
                    #endregion
                }
                else
                {
                    strChartURI = ImageSrc;
                }

                // The PNG is sized by Width and Height at screen resolution, and the img tag
                // repeats the same size; when the name search failed the table cell stays empty.
                if (counter < 1000)
                {
                    ret.ImageExporter.SaveToFile(strChartPath, new Nevron.GraphicsCore.NSize(this.Width, this.Height), Nevron.GraphicsCore.NResolution.ScreenResolution, new Nevron.GraphicsCore.NPngImageFormat());
                    txtBldr.Append("<img width=\"" + Width + "px\" height=\"" + Height + "px\" src=\"" + strChartURI + "\" class=\"ChartImage\" />");
                }

                txtBldr.Append("</td></tr>");
                txtBldr.Append("</table>");
            }
        }

        /// <summary>
        /// Clones the chart config
        /// </summary>
        /// <returns>a new instance of this config</returns>
        public ReportChartConfig Clone()
        {
            // The base constructor receives the location and query fields; the rest are copied
            // member by member. YValueColor and every YDataItem list are copied into new lists, so
            // editing the clone's lists leaves the original's lists unchanged.
            ReportChartConfig clonedChartConfig = new ReportChartConfig(this.CSSClass, this.QueryName, this.Sort, this.SortOrder, this.RowLoc, this.ColLoc, this.DataItemGuid);

            clonedChartConfig.CSSClass = this.CSSClass;
            clonedChartConfig.Sort = this.Sort;
            clonedChartConfig.SortOrder = this.SortOrder;
            clonedChartConfig.chartType = this.chartType;
            clonedChartConfig.chartStyle = this.chartStyle;
            clonedChartConfig.chartMutliples = this.chartMutliples;
            clonedChartConfig.chartRenderType = this.chartRenderType;
            clonedChartConfig.imageSrc = this.imageSrc;
            clonedChartConfig.physicalImageUrl = this.physicalImageUrl;
            clonedChartConfig.labelCol = this.labelCol;
            clonedChartConfig.labelSpacer = this.labelSpacer;
            clonedChartConfig.labelType = this.labelType;
            clonedChartConfig.xAngle = this.xAngle;
            clonedChartConfig.maxValues = this.maxValues;
            clonedChartConfig.width = this.width;
            clonedChartConfig.height = this.height;
            clonedChartConfig.yValueColor = new List<string>(this.yValueColor);
            clonedChartConfig.Sort = this.Sort;
            clonedChartConfig.SortOrder = this.SortOrder;
            clonedChartConfig.CSSClass = this.CSSClass;
            clonedChartConfig.QueryName = this.QueryName;
            clonedChartConfig.RowLoc = this.RowLoc;
            clonedChartConfig.ColLoc = this.ColLoc;
            clonedChartConfig.RenderType = this.RenderType;
            // The clone keeps the fresh DataItem created by its constructor and only has its
            // values overwritten, so the two configs never share a DataItem instance.
            clonedChartConfig.yDataItem.GUIDValue = this.yDataItem.GUIDValue;
            clonedChartConfig.yDataItem.FriendlyName = this.yDataItem.FriendlyName;
            clonedChartConfig.yDataItem.QueryName = this.yDataItem.QueryName;
            clonedChartConfig.yDataItem.Align = new List<string>(this.yDataItem.Align);
            clonedChartConfig.yDataItem.Column = new List<string>(this.yDataItem.Column);
            clonedChartConfig.yDataItem.ColType = new List<string>(this.yDataItem.ColType);
            clonedChartConfig.yDataItem.FormatString = new List<string>(this.yDataItem.FormatString);
            clonedChartConfig.yDataItem.DashOnNull = new List<bool>(this.yDataItem.DashOnNull);
            clonedChartConfig.yDataItem.Title = new List<string>(this.yDataItem.Title);

            return clonedChartConfig;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the rchart Type of this chart.  Examples are <c>Bar</c>, <c>Line</c>, <c>Area</c>, <c>Stacked Area</c> and <c>Pie</c>
        /// </summary>
        public string ChartType { get { return chartType; } set { chartType = value; } }

        /// <summary>
        /// Gets or sets chart style for this chart.
        /// </summary>
        public string ChartStyle { get { return chartStyle; } set { chartStyle = value; } }

        /// <summary>
        /// Gets or sets the chart multiples for this chart.
        /// </summary>
        public string ChartMultiples
        {
            get { return chartMutliples; }
            set { chartMutliples = value; }
        }

        /// <summary>
        /// Gets or sets the chart render type of this chart.
        /// </summary>
        public string ChartRenderType
        {
            get { return chartRenderType; }
            set { chartRenderType = value; }
        }

        /// <summary>
        /// Gets or sets the iamgesrc of the chart
        /// </summary>
        public string ImageSrc { get { return imageSrc; } set { imageSrc = value; } }

        /// <summary>
        /// Setting a path makes every render of this chart save to that same file.
        /// </summary>
        public string PhysicalImageUrl { get { return physicalImageUrl; } set { physicalImageUrl = value; } }

        /// <summary>
        /// Gets or sets the column used for the labels on the x axis
        /// </summary>
        public string LabelCol { get { return labelCol; } set { labelCol = value; } }

        /// <summary>
        /// 0 selects automatic spacing. The Silverlight renderer truncates values above 1 into an
        /// axis interval, while the Nevron renderer uses any nonzero value as the number of blank
        /// histogram labels between shown ones.
        /// </summary>
        public double LabelSpacer { get { return labelSpacer; } set { labelSpacer = value; } }

        /// <summary>
        /// Gets or sets label type (histogram or not)
        /// </summary>
        public string LabelType { get { return labelType; } set { labelType = value; } }

        /// <summary>
        /// Gets or sets the angle of the built in x axis labels
        /// </summary>
        public string XAngle { get { return xAngle; } set { xAngle = value; } }

        /// <summary>
        /// Gets or sets max values to be displayed on the chart
        /// </summary>
        public int MaxValues { get { return maxValues; } set { maxValues = value; } }

        /// <summary>
        /// Gets or sets the width of the chart (in px)
        /// </summary>
        public int Width { get { return width; } set { width = value; } }

        /// <summary>
        /// Gets or sets the height of the chart (in px)
        /// </summary>
        public int Height { get { return height; } set { height = value; } }

        /// <summary>
        /// Gets or sets the y values of the chart
        /// </summary>
        public DataItem YDataItem { get { return yDataItem; } set { yDataItem = value; } }

        /// <summary>
        /// Gets or sets the colors of the y values, as seen in the YDataItem
        /// </summary>
        public List<string> YValueColor { get { return yValueColor; } set { yValueColor = value; } }

        /// <summary>
        /// Gets or sets the rendering type for this chart
        /// </summary>
        public RenderingType RenderType { get { return renderType; } set { renderType = value; } }

        /// <summary>
        /// Specifies the rendering type for a chart
        /// </summary>
        public enum RenderingType
        {
            /// <summary>
            /// Specifies Nevron chart rendering
            /// </summary>
            Nevron,
            /// <summary>
            /// Specifies Silverlight chart rendering
            /// </summary>
            Silverlight
        }

        #endregion
    }
}
