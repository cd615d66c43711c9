using System;
using System.Data;
using System.Text;
using EvbeDex.ReportEngine.FileIO;

namespace EvbeDex.ReportEngine.Rendering
{
    /// <summary> 
    /// Class defines a receiver of input from a ReportingEngine object, and responsible for taking
    /// this input and with it's methods, render it to a variety of file and output formats.
    /// </summary>
    public class ReportRender
    {
        /// <summary>
        /// StringBuilder instance used to render report.
        /// </summary>
        private StringBuilder renderer;
        /// <summary>
        /// FileRandomizer instance for generating unique file names.
        /// </summary>
        private FileRandomizer fileRandom;
        /// <summary>
        /// String.
        /// Based on the value stored in software file, specifies the temporary directory
        /// where files that are rendered during processing are saved.
        /// </summary>
        protected string tempDir = ReportingEngine.TemporaryDirectory;
        /// <summary>
        /// Initializes a new instance of the ReportRender class.
        /// </summary>
        public ReportRender()
        {
            // One StringBuilder is shared by every Render method and it is never cleared by them,
            // so a second render on the same instance appends to the first output unless
            // ClearRenderer is called in between.
            renderer = new StringBuilder();
            fileRandom = new FileRandomizer();
        }



        /// <summary>
        /// Uses the internal StringBuilder to render an HTML report.
        /// </summary>
        /// <param name="rpt"></param>
        /// <returns>
        /// String.
        /// Containing the Report's HTML.
        /// </returns>
        public string RenderHtml(Report rpt)
        {
            // GenerateHTML appends to renderer, and tables and charts placed in the layout write
            // into the same builder through this instance.
            GenerateHTML(rpt);
            return renderer.ToString();
        }

        /// <summary>
        /// Uses the internal StringBuilder to render an HTML email.
        /// </summary>
        /// <param name="rpt"></param>
        /// <returns>
        /// String.
        /// Containing the Report's HTML.
        /// </returns>
        public string RenderHtmlEmail(Report rpt)
        {
            // The head and CSS are written only when LoadEmailHead is set, and the closing body
            // and html tags only when LoadEmailFooter is set, so the two flags should be set
            // together for a complete document.
            if (rpt.LoadEmailHead)
            {
                renderer.AppendLine("<html><head>");
                //load all the CSS stuff
                renderer.AppendLine(rpt.CssLoader.GetCssCode());

                renderer.AppendLine("</head><body>");
            }

            // The report markup goes between the optional head and footer, so this call has to
            // stay between them.
            GenerateHTML(rpt);

            // load the signature info
            if (rpt.LoadEmailFooter)
            {
                renderer.AppendLine(ReportingEngine.FooterInfo);
                renderer.AppendLine("</body></html>");
            }

            return renderer.ToString();
        }

        /// <summary>
        /// Uses the internal StringBuilder to render a plain report.
        /// </summary>
        /// <param name="rpt"></param>
        /// <returns>
        /// String.
        /// Plain text generated.
        /// </returns>
        public string RenderPlain(Report rpt)
        {
            // Plain output is the same tab-separated text that RenderTAB produces.
            GenerateTAB(rpt);
            return renderer.ToString();
        }

        /// <summary>
        /// Resets the StringBuilder used for rendering a report.
        /// </summary>
        public void ClearRenderer()
        {
            // A new builder replaces the old one, so a StringBuilder obtained earlier through
            // Renderer still holds the previous output.
            renderer = new StringBuilder();
        }

        /// <summary>
        /// Generates the CSV (comma delimited Text) output of the report.
        /// </summary>
        /// <param name="rpt"></param>
        /// <returns>
        /// String. CSV Text.
        /// </returns>
        public string RenderCSV(Report rpt)
        {
            //report definition
            var def = rpt.UsedDefinition;

            // Each table configuration writes its own header line followed by its data rows, one
            // after another in the same text.
            for (int i = 0; i < def.TableConfig.Count; i++)
            {
                #region "Header"
                //write out the title/header information
                string tmpTitle = "";
                // With no data rows, the header line is still written, but as an empty line.
                if (rpt.DT.Rows.Count > 0)
                {
                    for (int s = 0; s < def.TableConfig[i].Data.Column.Count; s++)
                    {
                        // An empty column name still writes a separator, so the header keeps the
                        // same number of fields as the configured columns.
                        if (def.TableConfig[i].Data.Column[s] != "")
                        {
                            tmpTitle += ReportingEngine.Translate(def.TableConfig[i].Data.Title[s]) + ",";
                        }
                        else
                        {
                            tmpTitle += ",";
                        }
                    }
                }

                renderer.AppendLine(tmpTitle);
                #endregion
                #region "Body"
                //write out the body
                DataRow[] sortedData;
                // Any Sort value other than DEFAULT, compared without regard to case, is handed to
                // SortData; otherwise the rows keep their table order.
                if (def.TableConfig[i].Sort.ToUpperInvariant() != "DEFAULT")
                {
                    sortedData = def.TableConfig[i].SortData(rpt.DT);
                }
                else
                {
                    sortedData = rpt.DT.Select();
                }

                // DefaultRows is parsed again for every row and caps the output, so with a
                // DefaultRows of "10" and 25 rows only rows 0 to 9 are written; a value that is
                // not an integer throws.
                for (int j = 0; j < rpt.DT.Rows.Count; j++)
                {
                    //create a limit to how many records should appear in the report
                    if (j < int.Parse(def.TableConfig[i].DefaultRows))
                    {
                        string curRow = "";

                        foreach (string tmpCol in def.TableConfig[i].Data.Column)
                        {
                            // FormatString and ColType are those of the configured column, c.
                            int c = def.TableConfig[i].Data.Column.IndexOf(tmpCol);
                            for (int x = 0; x < rpt.DT.Columns.Count; x++)
                            {
                                if (!tmpCol.EqualsInvariant(rpt.DT.Columns[x].ColumnName))
                                    continue;
                                var curDataVal = sortedData[j][x];

                                string curDataFormatted = "";

                                if (def.TableConfig[i].Data.FormatString[c].EqualsInvariant("{0:stquarter}"))
                                {
                                    curDataFormatted = ReportingEngine.DetermineQuarter(curDataVal);
                                }
                                else if (def.TableConfig[i].Data.FormatString[c].EqualsInvariant("{0:currency}"))
                                {
                                    curDataFormatted = ReportingEngine.DetermineCurrency(curDataVal);
                                }
                                else if (def.TableConfig[i].Data.ColType[c].EqualsInvariant("timespan"))
                                {
                                    var timeSpanData = TimeSpan.Zero;

                                    // A DBNull value gives an empty string here and is shown as a
                                    // zero timespan instead of being cast.
                                    if (!string.IsNullOrEmpty(curDataVal.ToString()))
                                        timeSpanData = (TimeSpan)curDataVal;

                                    if (def.TableConfig[i].Data.FormatString[c].EqualsInvariant("{0:timespanwithseconds}"))
                                    {
                                        curDataFormatted = string.Format(def.TableConfig[i].Data.FormatString[c], new EvbeDex.Common.TimeSpanExtendedView(timeSpanData, true));
                                    }
                                    else
                                    {
                                        curDataFormatted = string.Format(def.TableConfig[i].Data.FormatString[c], new EvbeDex.Common.TimeSpanExtendedView(timeSpanData));
                                    }
                                }
                                else
                                {
                                    curDataFormatted = string.Format(def.TableConfig[i].Data.FormatString[c], curDataVal);
                                }

                                // Commas are removed from the value so that a formatted number
                                // such as 1,234 does not split into two CSV fields.
                                curDataFormatted = curDataFormatted.Replace(",", string.Empty);

                                // Output columns follow the order of the configured Column list,
                                // not the order of the data table; a configured name with no match
                                // in the data writes nothing.
                                if (tmpCol.EqualsInvariant(rpt.DT.Columns[x].ColumnName))
                                {
                                    if (c <= def.TableConfig[i].Data.Column.Count)
                                    {
                                        curRow += ReportingEngine.Translate(curDataFormatted) + ",";
                                    }
                                    else
                                    {
                                        curRow += ",";
                                    }
                                }
                            }
                        }

                        // Each row ends with a trailing comma, which matches the header line.
                        renderer.AppendLine(curRow);
                    }
                }
                #endregion
            }

            return renderer.ToString();
        }

        /// <summary>
        /// Generates the Report's code in plain format and stores it in the renderer StringBuilder.
        /// </summary>
        /// <param name="rpt"></param>
        public void GenerateTAB(Report rpt)
        {
            //report definition
            var def = rpt.UsedDefinition;

            // This is the same layout as RenderCSV, but uses tab separators in the rows and four
            // spaces between header titles, and does not remove commas.
            for (int i = 0; i < def.TableConfig.Count; i++)
            {
                #region "Header"
                //write out the title/header information
                string tmpTitle = "";
                if (rpt.DT.Rows.Count > 0)
                {
                    for (int s = 0; s < def.TableConfig[i].Data.Column.Count; s++)
                    {
                        if (def.TableConfig[i].Data.Column[s] != "")
                        {
                            tmpTitle += ReportingEngine.Translate(def.TableConfig[i].Data.Title[s]) + "    ";
                        }
                        else
                        {
                            tmpTitle += "    ";
                        }
                    }
                }

                renderer.AppendLine(tmpTitle);
                #endregion
                #region "Body"
                //write out the body
                DataRow[] sortedData;
                if (def.TableConfig[i].Sort.ToUpperInvariant() != "DEFAULT")
                {
                    sortedData = def.TableConfig[i].SortData(rpt.DT);
                }
                else
                {
                    sortedData = rpt.DT.Select();
                }

                for (int j = 0; j < rpt.DT.Rows.Count; j++)
                {
                    //create a limit to how many records should appear in the report
                    if (j < int.Parse(def.TableConfig[i].DefaultRows))
                    {
                        string curRow = "";

                        foreach (string tmpCol in def.TableConfig[i].Data.Column)
                        {
                            int c = def.TableConfig[i].Data.Column.IndexOf(tmpCol);
                            for (int x = 0; x < rpt.DT.Columns.Count; x++)
                            {
                                if (tmpCol.EqualsInvariant(rpt.DT.Columns[x].ColumnName))
                                {
                                    var curDataVal = sortedData[j][x];

                                    string curDataFormatted = "";

                                    if (def.TableConfig[i].Data.FormatString[c].EqualsInvariant("{0:stquarter}"))
                                    {
                                        curDataFormatted = ReportingEngine.DetermineQuarter(curDataVal);
                                    }
                                    else if (def.TableConfig[i].Data.FormatString[c].EqualsInvariant("{0:currency}"))
                                    {
                                        curDataFormatted = ReportingEngine.DetermineCurrency(curDataVal);
                                    }
                                    else if (def.TableConfig[i].Data.ColType[c].EqualsInvariant("timespan"))
                                    {
                                        var timeSpanData = TimeSpan.Zero;

                                        if (!string.IsNullOrEmpty(curDataVal.ToString()))
                                            timeSpanData = (TimeSpan)curDataVal;

                                        if (def.TableConfig[i].Data.FormatString[c].EqualsInvariant("{0:timespanwithseconds}"))
                                        {
                                            curDataFormatted = string.Format(def.TableConfig[i].Data.FormatString[c], new EvbeDex.Common.TimeSpanExtendedView(timeSpanData, true));
                                        }
                                        else
                                        {
                                            curDataFormatted = string.Format(def.TableConfig[i].Data.FormatString[c], new EvbeDex.Common.TimeSpanExtendedView(timeSpanData));
                                        }
                                    }
                                    else
                                    {
                                        curDataFormatted = string.Format(def.TableConfig[i].Data.FormatString[c], curDataVal);
                                    }

                                    if (c <= def.TableConfig[i].Data.Column.Count)
                                    {
                                        curRow += ReportingEngine.Translate(curDataFormatted) + "\t";
                                    }
                                    else
                                    {
                                        curRow += "\t";
                                    }
                                }
                            }
                        }

                        renderer.AppendLine(curRow);
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Generates the TAB (tab delimited Text) output of the report.
        /// </summary>
        /// <param name="rpt"></param>
        /// <returns>
        /// String. TAB Text.
        /// </returns>
        public string RenderTAB(Report rpt)
        {
            GenerateTAB(rpt);

            return renderer.ToString();
        }

        /// <summary>
        /// Generates the Report's code in HTML format and stores it in the renderer StringBuilder.
        /// </summary>
        /// <param name="rpt"></param>
        private void GenerateHTML(Report rpt)
        {
            renderer.Append("<!-- AUTO CODE GENERATED BY REPORT ENGINE -->");
            if (rpt.Description != "")
            {
                // The description is inserted as raw HTML, without translation or encoding.
                renderer.AppendLine("<div class=\"ReportDescription\">" + rpt.Description + "</div><br />");
            }

            var def = rpt.UsedDefinition;
            renderer.Append("<div class=\"ReportWrapper\" />");
            renderer.Append("<div class=\"Report\" id=\"" + def.ReportID + "\">");
            // create the main table
            renderer.Append("<table cellpadding=\"0\" cellspacing=\"0\" id=\"Main\">");
            // if the title is not blank print this in first
            if (rpt.Title != "")
            {
                renderer.Append("<tr><td class=\"ReportTitleCell\" colspan=\"100\">");
                renderer.Append("<table cellpadding=\"0\" cellspacing=\"0\" class=\"ReportTitleTable\">");
                renderer.Append("<tr><td class=\"ReportTitleTDLeft\"><span class=\"ReportTitle\">" + ReportingEngine.Translate(rpt.Title) + "</span></td>");
                renderer.Append("<td class=\"ReportTitleTDRight\"><span class=\"ReportSecondaryTitle\">" + rpt.SecondaryTitle + "</span></td>");
                renderer.Append("</tr></table></td></tr>");
            }

            // Render the presummary if it hasn't been blank to place down an empty line
            if (!string.IsNullOrEmpty(rpt.PreSummary.BodyText))
            {
                renderer.Append("<tr><td class=\"ReportSummaryText\">" + rpt.PreSummary.Render() + "</td></tr>");
            }

            if (rpt.DT.Rows.Count != 0)
            {
                // Layout rows and columns are 1-based, which matches the RowLoc and ColLoc of
                // table and chart configurations; RptRows needs at least MaxRows entries.
                for (int i = 1; i <= def.MaxRows; i++)
                {
                    // create a row
                    renderer.Append("<tr>");
                    //loop through our maximum column values and add to the cells
                    for (int x = 1; x <= def.MaxCols; x++)
                    {
                        //are we still within our bounds
                        if (x <= def.RptRows[i - 1].Columns.Count)
                        {
                            // A column title closes the current table row and opens a new one, so
                            // the title spans the full width above the cell.
                            if (def.RptRows[i - 1].Columns[x - 1].ColTitle != "")
                            {

                                renderer.Append("<td class=\"ReportTitleCell\" colspan=\"100\"><br /><br /><table cellpadding=\"0\" cellspacing=\"0\" class=\"ReportTitleTable\"><tr><td class=\"ReportTitleTDLeft\"><span class=\"ReportTitle\">" + ReportingEngine.Translate(def.RptRows[i - 1].Columns[x - 1].ColTitle) + "</span></td>");
                                if (def.RptRows[i - 1].Columns[x - 1].SecColTitle != "")
                                {
                                    renderer.Append("<td class=\"ReportTitleTDRight\"><span class=\"ReportSecondaryTitle\">" + ReportingEngine.Translate(def.RptRows[i - 1].Columns[x - 1].SecColTitle) + "</span></td>");
                                }
                                renderer.Append("</tr></table></td></tr><tr>");
                            }
                            renderer.Append("<td class=\"ReportCell\" colspan=\"" + def.RptRows[i - 1].Columns[x - 1].ColSpan + "\">");
                            //need to loop through the components embedded in this region of the report

                            var maxComponentCount = Math.Max(def.TableConfig.Count, def.ChartConfig.Count);
                            // A single loop covers both lists, and each index is checked against
                            // its own count, so lists of unequal length are both fully visited.
                            for (int j = 0; j < maxComponentCount; j++)
                            {
                                if (j < def.TableConfig.Count)
                                {
                                    if ((def.TableConfig[j].RowLoc == i) && (def.TableConfig[j].ColLoc == x))
                                    {
                                        // time to render the table
                                        def.TableConfig[j].RenderTable(rpt, this);
                                    }
                                }
                                if (j < def.ChartConfig.Count)
                                {
                                    if ((def.ChartConfig[j].RowLoc == i) && (def.ChartConfig[j].ColLoc == x))
                                    {
                                        // time to render the chart
                                        def.ChartConfig[j].RenderChart(rpt, this);
                                    }
                                }
                            }
                            renderer.AppendLine("</td>");
                        }
                    }
                    //close our current row we are working on
                    renderer.AppendLine("</tr>");
                }
            }
            else
            {
                // With no data rows, the layout grid is replaced by a single message taken from
                // global resources.
                renderer.AppendLine(string.Format("<tr><td class=\"ReportNoData\">{0}</td></tr>", EvbeDex.Common.ResourceManager.GetGlobalResourceString("ReportRender_NoData")));
            }
            //close our main table located at top
            renderer.Append("</table>");

            renderer.Append("<br />");
            renderer.Append("</div></div>");

            renderer.Append("<!-- END AUTO CODE GENERATED BY REPORT ENGINE -->");
        }

        #region "Accessors"
        /// <summary>
        /// A container containing the HTML output from the report.
        /// </summary>
        public StringBuilder Renderer
        {
            get { return renderer; }
            set { renderer = value; }
        }

        /// <summary>
        /// Instance of FileRandomizer class used to generate a random file name to save chart in.
        /// </summary>
        public FileRandomizer FileRandom
        {
            get { return fileRandom; }
            set { fileRandom = value; }
        }

        /// <summary>
        /// The directory where temporary files created during rendering are stored.
        /// </summary>
        public string TempDir
        {
            get { return tempDir; }
            set { tempDir = value; }
        }
        #endregion
    }
}
