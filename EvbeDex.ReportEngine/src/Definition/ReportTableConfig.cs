/*
 * Reads a table definition from XML configuration and turns it, together with a report's
 * DataTable, into HTML appended to the renderer's StringBuilder. LoadTable walks the reader
 * through child elements and fills the sort and auto-rank settings, the per-column lists in Data,
 * the link columns and the footer rows, taking defaults from a template DataItem. RenderTable
 * picks the rows, in sorted or table order, and writes a header, at most DefaultRows body rows,
 * one row per SummaryDT row and each visible footer. RenderTableFooter sends each footer column to
 * one of three aggregators that total or average a column over the row array. All of Data's lists
 * are read with one shared column index, so they must stay the same length and in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Web.UI;
using System.Data;
using System.Web.UI.WebControls;
using System.Web;
using EvbeDex.ReportEngine.Rendering;
using EvbeDex.Common;
using System.IO;
namespace EvbeDex.ReportEngine.Definition
{
    /// <summary>
    /// This class defines a table that is built off of a DataTable retrieved in the query
    /// for a report.
    /// </summary>
    public class ReportTableConfig : ReportItemConfig
    {
        /// <summary>
        /// Body row limit, kept as text and parsed with int.Parse wherever it is used, so it must
        /// hold an integer by the time RenderTable runs.
        /// </summary>
        string defaultRows;
        /// <summary>
        /// Compared with "true" to decide whether a rank column numbering the rows from 1 comes
        /// before the configured columns.
        /// </summary>
        string arImplement;
        /// <summary>
        /// Value written into the text-align style of the rank header and rank cells.
        /// </summary>
        string arAlign;
        /// <summary>
        /// Passed through ReportingEngine.Translate to make the rank column's header text.
        /// </summary>
        string arTitle;
        /// <summary>
        /// Column definitions held as parallel lists (Column, Align, FormatString, ColType,
        /// DashOnNull, ImageUrl, Visible, Title), one entry per column at the same index.
        /// </summary>
        DataItem dataItem;
        /// <summary>
        /// Columns whose cells are wrapped in anchors while rendering, matched to Data columns by
        /// name.
        /// </summary>
        List<LinkColumn> links;
        /// <summary>
        /// Footer rows written after the summary rows, in list order.
        /// </summary>
        List<ReportTableFooter> footerItems;

        /// <summary>
        /// Starts with empty settings and empty lists so LoadTable and Clone can fill the instance
        /// step by step.
        /// </summary>
        public ReportTableConfig()
        {
            defaultRows = "";
            arImplement = "";
            arAlign = "";
            arTitle = "";
            dataItem = new DataItem();
            links = new List<LinkColumn>();
            footerItems = new List<ReportTableFooter>();
        }

        /// <summary>
        /// Hands the layout and query settings to the base class and starts with empty table
        /// settings, as the parameterless constructor does.
        /// </summary>
        public ReportTableConfig(string cssClass, string queryName, string sort, string sortOrder,
            int rowLoc, int colLoc, string dataItemGuid)
            : base(cssClass, queryName, sort, sortOrder, rowLoc, colLoc, dataItemGuid)
        {
            defaultRows = "";
            arImplement = "";
            arAlign = "";
            arTitle = "";
            dataItem = new DataItem();
            links = new List<LinkColumn>();
            footerItems = new List<ReportTableFooter>();
        }

        /// <summary>
        /// Stores the given DataItem and lists as they are, so the caller's objects become this
        /// instance's state rather than copies.
        /// </summary>
        public ReportTableConfig(string cssClass, string queryName, string sort, string sortOrder,
            int rowLoc, int colLoc, string dataItemGuid, string defaultRows, string arImplement, string arAlign,
            string arTitle, DataItem dataItems, List<LinkColumn> links, List<ReportTableFooter> footerItems)
            : base(cssClass, queryName, sort, sortOrder, rowLoc, colLoc, dataItemGuid)
        {
            this.defaultRows = defaultRows;
            this.arImplement = arImplement;
            this.arAlign = arAlign;
            this.arTitle = arTitle;
            dataItem = dataItems;
            this.links = links;
            this.footerItems = footerItems;
        }
        /// <summary>
        /// Called to load the ReportTableConfig from the xml config file
        /// </summary>
        /// <param name="xmlRead">The xml file reader</param>
        public void LoadTable(XmlTextReader xmlRead, DataItem dataTemp)
        {
            // Handles one node per pass and stops at the first EndElement node it meets, leaving
            // the reader there; child elements with their own closing tags would therefore end the
            // loop early, so the expected children are empty elements that carry only attributes.
            while (xmlRead.NodeType != XmlNodeType.EndElement)
            {
                // Reset on every node; it holds either the Values column list or the FooterRow
                // columnsToTotal list.
                string colCheck = "";
                switch (xmlRead.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (xmlRead.Name)
                        {
                            case "CssClass":
                                // A missing attribute makes the XmlReader indexer return null, so
                                // any of these settings can become null.
                                CSSClass = xmlRead["value"];
                                break;
                            case "Sort":
                                Sort = xmlRead["value"];
                                SortOrder = xmlRead["order"];
                                break;
                            case "DefaultRows":
                                DefaultRows = xmlRead["value"];
                                break;
                            case "AutoRank":
                                ARImplement = xmlRead["implement"];
                                ARAlign = xmlRead["align"];
                                ARTitle = xmlRead["title"];
                                break;
                            // Values picks which template columns the table shows; a later Value
                            // element can then override single attributes of a chosen column.
                            case "Values":
                                
                                // A Values element with no attributes leaves Data unchanged.
                                if (xmlRead.HasAttributes)
                                {
                                    colCheck = xmlRead["columns"];
                                    if (colCheck == "*")
                                    {
                                        // With "*" Data takes the template's list objects
                                        // themselves rather than copies, so later Value overrides
                                        // on this table also change the template's lists.
                                        Data.Column = dataTemp.Column;
                                        Data.Align = dataTemp.Align;
                                        Data.FormatString = dataTemp.FormatString;
                                        Data.ColType = dataTemp.ColType;
                                        Data.DashOnNull = dataTemp.DashOnNull;
                                        Data.ImageUrl = dataTemp.ImageUrl;
                                        Data.Visible = dataTemp.Visible;
                                        Data.Title = dataTemp.Title;
                                        break;
                                    }
                                }
                                else
                                {
                                    break;
                                }

                                // Columns are added in the order of the attribute, so
                                // columns="B,A" puts B before A; names that match no template
                                // column are skipped, and names are not trimmed before the
                                // comparison.
                                string[] columns = colCheck.Split(',');
                                for (int c = 0; c < columns.Length; c++)
                                {
                                    for (int i = 0; i < dataTemp.Column.Count; i++)
                                    {
                                        if (columns[c].EqualsInvariant(dataTemp.Column[i]))
                                        {
                                            // Each of the eight lists gets the template's entry at
                                            // the same index i, which keeps Data's lists aligned.
                                            Data.Column.Add(dataTemp.Column[i]);
                                            Data.Align.Add(dataTemp.Align[i]);
                                            Data.FormatString.Add(dataTemp.FormatString[i]);
                                            Data.ColType.Add(dataTemp.ColType[i]);
                                            Data.DashOnNull.Add(dataTemp.DashOnNull[i]);
                                            Data.ImageUrl.Add(dataTemp.ImageUrl[i]);
                                            Data.Visible.Add(dataTemp.Visible[i]);
                                            Data.Title.Add(dataTemp.Title[i]);
                                        }
                                    }
                                }
                                break;

                            // Applies overrides to the first Data column whose name matches the
                            // column attribute; for each attribute the list either gets a default
                            // appended, when it has no entry at index i yet, or keeps its entry
                            // unless the attribute is given.
                            case "Value":
                                for (int i = 0; i < Data.Column.Count; i++)
                                {
                                    string columnName = xmlRead["column"] == null ? "" : xmlRead["column"];
                                    if (Data.Column[i].EqualsInvariant(columnName))
                                    {
                                        // Add appends at the end, so the new entry lands at index
                                        // i only when the list holds exactly i entries.
                                        if (Data.Align.Count - 1 < i)
                                            Data.Align.Add(xmlRead["align"] == null ? "left" : xmlRead["align"]);
                                        else
                                            Data.Align[i] = xmlRead["align"] == null ? Data.Align[i] : xmlRead["align"];

                                        if (Data.ColType.Count - 1 < i)
                                            Data.ColType.Add(xmlRead["colType"] == null ? "STRING" : xmlRead["colType"]);
                                        else
                                            Data.ColType[i] = xmlRead["colType"] == null ? Data.ColType[i] : xmlRead["colType"];

                                        // bool.Parse accepts only true or false text in any casing
                                        // and throws on anything else.
                                        if (Data.DashOnNull.Count - 1 < i)
                                            Data.DashOnNull.Add(xmlRead["dashOnNull"] == null ? true : bool.Parse(xmlRead["dashOnNull"]));
                                        else
                                            Data.DashOnNull[i] = xmlRead["dashOnNull"] == null ? Data.DashOnNull[i] : bool.Parse(xmlRead["dashOnNull"]);

                                        if (Data.FormatString.Count - 1 < i)
                                            Data.FormatString.Add(xmlRead["formatString"] == null ? "{0}" : xmlRead["formatString"]);
                                        else
                                            Data.FormatString[i] = xmlRead["formatString"] == null ? Data.FormatString[i] : xmlRead["formatString"];

                                        // The default title is a translation key built from the
                                        // column name, so column "Calls" gets
                                        // "~ReportColTitle_Calls".
                                        if (Data.Title.Count - 1 < i)
                                            Data.Title.Add(xmlRead["title"] == null ? "~ReportColTitle_" + columnName : xmlRead["title"]);
                                        else
                                            Data.Title[i] = xmlRead["title"] == null ? Data.Title[i] : xmlRead["title"];

                                        if (Data.Visible.Count - 1 < i)
                                            Data.Visible.Add(xmlRead["visible"] == null ? true : bool.Parse(xmlRead["visible"]));
                                        else
                                            Data.Visible[i] = xmlRead["visible"] == null ? Data.Visible[i] : bool.Parse(xmlRead["visible"]);

                                        if (Data.ImageUrl.Count - 1 < i)
                                            Data.ImageUrl.Add(xmlRead["imageUrl"] == null ? "" : xmlRead["imageUrl"]);
                                        else
                                            Data.ImageUrl[i] = xmlRead["imageUrl"] == null ? Data.ImageUrl[i] : xmlRead["imageUrl"];
                                        // Leaving after the first match means a name listed twice
                                        // in Data only has its first entry overridden.
                                        break;
                                    }
                                }
                                break;
                            // Each LinkColumn element adds one link entry; several entries for the
                            // same column are all applied in order when rendering.
                            case "LinkColumn":
                                LinkColumn lc = new LinkColumn();
                                lc.Column = xmlRead["column"] == null ? "" : xmlRead["column"];
                                lc.Url = xmlRead["url"] == null ? "" : xmlRead["url"];
                                if (xmlRead["imageUrl"] == null)
                                {
                                    // With no imageUrl attribute the image comes from the template
                                    // column of the same name; if several names match, the last
                                    // one wins.
                                    for (int i = 0; i < dataTemp.Column.Count; i++)
                                    {
                                        if (dataTemp.Column[i].EqualsInvariant(lc.Column))
                                        {
                                            lc.ImageUrl = dataTemp.ImageUrl[i];
                                        }
                                    }
                                    // Keeps ImageUrl non-null so RenderTable's comparison with ""
                                    // works when no template column matched.
                                    if (lc.ImageUrl == null)
                                        lc.ImageUrl = "";
                                }
                                else
                                {
                                    lc.ImageUrl = xmlRead["imageUrl"] == null ? "" : xmlRead["imageUrl"];
                                }
                                // Left null when the attribute is absent; RenderTable checks for
                                // null before splitting it.
                                lc.UrlFormatObjs = xmlRead["urlFormatObjs"];
                                lc.LinkedID = xmlRead["linkedId"] == null ? "" : xmlRead["linkedId"];
                                
                                Links.Add(lc);
                                break;
                            // Each FooterRow element adds one footer; name selects the aggregation
                            // (OtherItems, Totals or Averages) and the CSS class.
                            case "FooterRow":
                                ReportTableFooter rtf = new ReportTableFooter();
                                rtf.FooterName = xmlRead["name"] == null ? "" : xmlRead["name"];
                                // Visibility is kept as text and compared with "TRUE" when
                                // rendering.
                                rtf.FooterVisible = xmlRead["visible"] == null ? "true" : xmlRead["visible"];
                                rtf.FooterAlign = xmlRead["align"] == null ? "" : xmlRead["align"];
                                rtf.FooterColSpan = xmlRead["colSpan"] == null ? "" : xmlRead["colSpan"];

                                // The default title is a translation key from the name; a missing
                                // name gives just "~ReportFooter_" because concatenating null adds
                                // nothing.
                                if(xmlRead["title"] == null)
                                    rtf.FooterTitle = "~ReportFooter_" + xmlRead["name"];
                                else
                                    rtf.FooterTitle = xmlRead["title"];
                                
                                //add columns to total
                                colCheck = xmlRead["columnsToTotal"] == null ? "" : xmlRead["columnsToTotal"];
                                // "*" totals every template column typed integer, double or
                                // timespan; any other value is split on commas and stored as is.
                                if (colCheck.Trim() == "*")
                                {
                                    for (int c = 0; c < dataTemp.ColType.Count; c++)
                                    {
                                        if (dataTemp.ColType[c].EqualsInvariant("integer") || dataTemp.ColType[c].EqualsInvariant("double") 
                                            || dataTemp.ColType[c].EqualsInvariant("timespan"))
                                        {
                                            rtf.FooterColumnsTotal.Add(dataTemp.Column[c]);
                                        }
                                    }
                                }
                                else
                                {
                                    // An empty or missing attribute splits into a single empty
                                    // name, which matches no column unless a column is literally
                                    // named "".
                                    string[] totalColumns = colCheck.Split(',');
                                    for (int c = 0; c < totalColumns.Length; c++)
                                    {
                                        rtf.FooterColumnsTotal.Add(totalColumns[c]);
                                    }
                                }
                                FooterItems.Add(rtf);
                                break;
                        }
                        break;
                }
                // Advancing at the end of each pass means the reader must be on the first child
                // node when LoadTable is called.
                xmlRead.Read();
            }
        }

        /// <summary>
        /// Renders a report table to the output
        /// </summary>
        /// <param name="rpt">The report context</param>
        /// <param name="renderTool">The renderer to use</param>
        public void RenderTable(Report rpt, ReportRender renderTool)
        {
            // The table is written into the render tool's shared builder, after whatever it
            // already holds.
            StringBuilder renderer = renderTool.Renderer;
            renderer.Append("<table cellpadding=\"0\" cellspacing=\"0\" class=\"" + CSSClass + "\">");

            DataRow[] dr;
            // Any Sort other than DEFAULT, in any casing, goes through SortData; DEFAULT uses
            // Select() with no filter, which returns every row of the table.
            if (Sort.ToUpperInvariant() != "DEFAULT")
            {
                dr = SortData(rpt.DT);
            }
            else
            {
                dr = rpt.DT.Select();
            }

            renderer.Append("<thead>");
            renderer.Append("<tr>");
            // The rank header is always the leftmost cell and always takes the lc class.
            if (ARImplement.EqualsInvariant("true"))
            {
                renderer.AppendFormat("<th style=\"text-align: {0}; width: 34px;\" class=\"lc\">{1}</th>", ARAlign, ReportingEngine.Translate(ARTitle));
            }
			// Header cells are written only for visible columns, in Data order.
			for(int i = 0; i < Data.Column.Count; i++)
			{
                if (Data.Visible[i])
                {
                    string ccColumn = "";
                    // The first column gets lc only when no rank column sits before it; the last
                    // configured column gets rc.
                    if (i == 0 && ARImplement.ToLowerInvariant() != "true")
                    {
                        ccColumn = "lc";
                    }
                    else if (i == Data.Column.Count - 1)
                    {
                        ccColumn = "rc";
                    }
                    // A column with an empty name is defined but gets no header cell.
                    if (Data.Column[i] != "")
                    {
                        string colTitle = ReportingEngine.Translate(Data.Title[i]);
                        // Long titles are broken at every space: "Average Handle Time" (19
                        // characters) becomes "Average<br />Handle<br />Time<br />".
                        if (colTitle.Length >= 15)
                        {
                            string[] split = colTitle.Split(" ".ToCharArray());
                            colTitle = "";
                            foreach (string s in split)
                            {
                                colTitle += s + "<br />";
                            }
                        }
                        renderer.AppendFormat("<th style=\"text-align: {0}\" class=\"{2}\">{1}</th>", Data.Align[i], colTitle, ccColumn);
                    }
                }
			}
			renderer.Append("</tr>");
            renderer.Append("</thead>\r\n");

            // rowCycle cycles 1, 2, 1, 2 to alternate row classes, and keepRendering drops to 0 to stop the loop
            // after the first row whose configured columns are all empty. i indexes both
            // rpt.DT.Rows and the sorted dr array, which hold the same number of rows.
            for (int i = 0, rowCycle = 1, keepRendering = 1; i < rpt.DT.Rows.Count && keepRendering == 1; i++)
            {
                // hasData tells whether a cell has already been written in this row, so only the
                // first written cell gets lc.
                bool hasData = false;
                int emptyCol = 0;
                // Cells are buffered here and written only if the row turns out not to be entirely
                // empty.
                List<string> structures = new List<string>();
                // With DefaultRows "10", rows 0 through 9 are rendered; the remaining rows are
                // left to the OtherItems footer.
                if (i >= int.Parse(DefaultRows))
                    break;
                // rowCycle runs 1, 2, 1, 2; rows where it is 2 get the alt class.
                if (rowCycle == 3)
                    rowCycle = 1;

                if (rowCycle == 2)
                    renderer.AppendLine("<tr class=\"alt\">");
                else
                    renderer.AppendLine("<tr>");

                if (ARImplement.EqualsInvariant("true"))
                {
                    // The rank is the row's position in the sorted order plus one, so the first
                    // rendered row shows 1.
                    renderer.Append("<td style=\"text-align: " + ARAlign + "; width: 34px;\" class=\"lc\">" + (i + 1) + "</td>");
                    hasData = true;
                }
                
                // Each configured column is looked up by name among the DataTable columns; x is
                // the DataTable index used to read the cell, and a configured column with no
                // matching DataTable column yields no cell.
                for (int j = 0; j < Data.Column.Count; j++)
                {
                    string myCol = Data.Column[j];
                    for (int x = 0; x < rpt.DT.Columns.Count; x++)
                    {
                        if (myCol.EqualsInvariant(rpt.DT.Columns[x].ColumnName))
                        {
                            // Hidden columns yield no cell and do not count toward emptyCol.
                            if (Data.Visible[j] == false)
                                break;

                            string ccColumn = "";
                            if (hasData == false)
                                ccColumn += " lc";
                            if (Data.Column.Count - 1 == j)
                                ccColumn += " rc";

                            ccColumn = ccColumn.Trim();

                            if (ccColumn.Length > 0)
                                ccColumn = " class=\"" + ccColumn + "\"";

                            // The value is read from the sorted row array, not from rpt.DT.Rows.
                            object myVal = dr[i][x];
                            bool dashOnNull = Data.DashOnNull[j];

                            // DBNull.Value converts to "", so database nulls take this branch as
                            // well and show "-" when DashOnNull is set.
                            if (myVal == null || myVal.ToString() == "")
                            {
                                emptyCol++;
                                string fVal = (dashOnNull) ? "-" : "";

                                structures.Add("<td style=\"text-align: " + Data.Align[j] + "\"" + ccColumn + ">" + fVal + "</td>");
                            }
                            else
                            {
                                string plainValue = myVal.ToString();
                                string formattedValue = "";
                                // With an empty format string formattedValue stays "", so the cell
                                // ends up as "-" when DashOnNull is set and blank otherwise.
                                if (Data.FormatString[j] != null && Data.FormatString[j] != "")
                                {
                                    // The stquarter and currency formats are special tokens passed
                                    // to ReportingEngine helpers rather than to string.Format.
                                    if (Data.FormatString[j].EqualsInvariant("{0:stquarter}"))
                                    {
                                        formattedValue = ReportingEngine.DetermineQuarter(myVal);
                                    }
                                    else if (Data.FormatString[j].EqualsInvariant("{0:currency}"))
                                    {
                                        formattedValue = ReportingEngine.DetermineCurrency(myVal);
                                    }
                                    else
                                    {
                                        // timespan columns are cast to TimeSpan and wrapped in
                                        // TimeSpanExtendedView; the extra true argument is passed
                                        // only for the timespanwithseconds format.
                                        if (Data.ColType[j].EqualsInvariant("timespan"))
                                        {
                                            if (Data.FormatString[j].EqualsInvariant("{0:timespanwithseconds}"))
                                            {
                                                formattedValue = string.Format(Data.FormatString[j], new TimeSpanExtendedView((TimeSpan)myVal, true));
                                            }
                                            else
                                            {
                                                formattedValue = string.Format(Data.FormatString[j], new TimeSpanExtendedView((TimeSpan)myVal));
                                            }
                                        }
                                        else
                                        {
                                            // String values are HTML-encoded before formatting;
                                            // other types go to string.Format unchanged.
                                            object cellVal = myVal is string ? HttpUtility.HtmlEncode((string)myVal) : myVal;
                                            formattedValue = string.Format(Data.FormatString[j], cellVal);
                                        }
                                    }
                                }
                                // Excel output gets plain values; every other target wraps linked
                                // columns in anchors.
                                if (rpt.Target !=RenderingTargets.Excel)
                                {
                                    foreach (LinkColumn l in Links)
                                    {
                                        if (l.Column.EqualsInvariant(myCol))
                                        {
                                            string imgUrl = "";
                                            if (l.ImageUrl != "" && rpt.Target != RenderingTargets.Excel)
                                            {
                                                // The link's image URL is a format string whose {0}
                                                // receives the skin path joined with the
                                                // definition's theme name.
                                                imgUrl = "<img src=\"" + string.Format(l.ImageUrl, Path.Combine(ReportEngineWebPath.VirtualSkinPath, rpt.UsedDefinition.ThemeName)) + "\" />";
                                            }

                                            // Values of the columns named in urlFormatObjs are
                                            // taken from the current row in the listed order and
                                            // URL-escaped, to fill the link's placeholders.
                                            List<string> FormatObjs = new List<string>();
                                            if (l.UrlFormatObjs != null)
                                            {
                                                string[] UrlFormatObjArr = l.UrlFormatObjs.Split(",".ToCharArray());
                                                for (int k = 0; k < UrlFormatObjArr.Length; k++)
                                                {
                                                    foreach (DataColumn dc in rpt.DT.Columns)
                                                    {
                                                        if (dc.ColumnName.EqualsInvariant(UrlFormatObjArr[k]))
                                                        {
                                                            FormatObjs.Add(Uri.EscapeDataString(dr[i][dc.ColumnName].ToString()));
                                                        }
                                                    }
                                                }
                                            }
                                            // Replacing {VPATH} writes back into the LinkColumn,
                                            // so the replaced URL is what later rows and renders
                                            // see.
                                            l.Url = l.Url.Replace("{VPATH}", ReportEngineWebPath.VirtualAppPath);
                                            if (FormatObjs != null && FormatObjs.Count > 0)
                                            {
                                                // The URL is itself a format string: with
                                                // urlFormatObjs "Id,Year" and Url
                                                // "Detail.aspx?id={0}&y={1}", {0} and {1} receive
                                                // the escaped Id and Year of this row.
                                                formattedValue = string.Format("<a href=\"" + l.Url + "\">", FormatObjs.ToArray()) + imgUrl + " " + formattedValue + "</a>";
                                            }
                                            else
                                            {
                                                // Without urlFormatObjs, {0} gets the formatted
                                                // value, or the plain value when either of the two
                                                // is empty, and {1} gets LinkedID.
                                                string FormatObj = Uri.EscapeDataString((plainValue == "" || formattedValue == "") ? plainValue : formattedValue);
                                                formattedValue = string.Format("<a href=\"" + l.Url + "\">", FormatObj, l.LinkedID) + imgUrl + " " + formattedValue + "</a>";
                                            }
                                            
                                        }
                                    }
                                }

                                // When DashOnNull is set, a value that parses as numeric zero,
                                // such as 0 or "0.00", is shown as "-" even if it was wrapped in a
                                // link.
                                double formatNumber = 0;
                                bool doubleCheck = double.TryParse(myVal.ToString(), out formatNumber);
                                if ((dashOnNull && formattedValue.Trim() == "") || (dashOnNull && doubleCheck != false && formatNumber == 0))
                                {
                                    formattedValue = "-";
                                }

                                structures.Add("<td style=\"text-align: " + Data.Align[j] + "\"" + ccColumn + ">" + formattedValue + "</td>");
                                hasData = true;
                            }
                        }
                    }
                }
                // emptyCol greater than Count - 1 means every configured column was empty, e.g. 4
                // of 4; the row's cells are dropped, the already opened row is closed empty and no
                // further rows are rendered.
                if (emptyCol > Data.Column.Count - 1)
                    keepRendering = 0;
                else
                {
                    foreach (string p in structures)
                    {
                        renderer.Append(p);
                    }
                }
                renderer.Append("</tr>");
                rowCycle++;
            }

            // One row is written per SummaryDT row; the SummaryCssClass column supplies the row's
            // class and gets no cell of its own.
            foreach (DataRow summaryDr in rpt.SummaryDT.Rows)
            {
                renderer.Append("<tr>");
                string summaryCssClass = summaryDr["SummaryCssClass"].ToString();
                for (int sumRowCol = 0; sumRowCol < rpt.SummaryDT.Columns.Count; sumRowCol++)
                {
                    DataColumn myCol = rpt.SummaryDT.Columns[sumRowCol];
                    // lc and rc are added to summaryCssClass itself, so they carry over to the
                    // later cells of the same row.
                    if (sumRowCol == 0)
                    {
                        summaryCssClass = summaryCssClass + " lc";
                    }
                    else if (sumRowCol == rpt.SummaryDT.Columns.Count - 1)
                    {
                        summaryCssClass = summaryCssClass + " rc";
                    }
                    // The SummaryName cell spans the column count set in the global settings;
                    // every other value is right-aligned, and all values are HTML-encoded.
                    if (summaryDr[myCol] != null && myCol.ColumnName != "SummaryCssClass" && myCol.ColumnName == "SummaryName")
                    {
                        renderer.Append("<td colspan=\"" + ReportingEngine.Defaults.GlobalSettings.CustomFooterNameColSpan + "\" class=\"" + summaryCssClass + " al\" >" + HttpUtility.HtmlEncode(Convert.ToString(summaryDr[myCol])) + "</td>");
                    }
                    else if (summaryDr[myCol] != null && myCol.ColumnName != "SummaryCssClass" && myCol.ColumnName != "SummaryName")
                    {
                        renderer.Append("<td class=\"" + summaryCssClass + " ar\" >" + HttpUtility.HtmlEncode(Convert.ToString(summaryDr[myCol])) + "</td>");
                    }
                }
                renderer.Append("</tr>");
            }

            for (int i = 0; i < FooterItems.Count; i++)
            {
                // A footer is drawn only when its visible text equals TRUE; OtherItems is drawn
                // only when the data has at least DefaultRows rows, so there is something past the
                // body to sum.
                if (FooterItems[i].FooterVisible.EqualsInvariant("TRUE"))
                {
                    if (!FooterItems[i].FooterName.EqualsInvariant("OTHERITEMS") || int.Parse(DefaultRows) <= dr.Length)
                        RenderTableFooter(rpt, dr, i, renderer);
                }
            }
            // Summary and footer rows are written after the body, inside the same table element.
            renderer.Append("</table>");
        }

        /// <summary>
        /// Renders a report table footer to the output
        /// </summary>
        /// <param name="rpt">The report context</param>
        /// <param name="dr">The data row collection to use</param>
        /// <param name="footerPos">The footer position</param>
        /// <param name="renderer">The rendering engine</param>
        private void RenderTableFooter(Report rpt, DataRow[] dr, int footerPos, StringBuilder renderer)
        {
            // One footer is one table row: a title cell followed by one cell per remaining visible
            // column.
            renderer.AppendLine("<tr>");
            string FooterAlign = FooterItems[footerPos].FooterAlign;
            string cssclass = "";

            // The CSS class comes from an exact, case-sensitive match on the footer name; any
            // other name gets no class and an empty value in every total column.
            switch (FooterItems[footerPos].FooterName)
            {
                case "OtherItems":
                    cssclass = "FooterOther";
                    break;
                case "Totals":
                    cssclass = "FooterTotal";
                    break;
                case "Averages":
                    cssclass = "FooterAverages";
                    break;
                default:
                    break;
            }
            
                
            string FooterTitle = ReportingEngine.Translate(FooterItems[footerPos].FooterTitle);
            string colSpanStr = "";
            string autoRankWidth = "";
            int colSpanCheck = 0;
            // A valid colSpan makes the title cell span that many columns, and the decrement lets
            // startIndex skip the columns it covers.
            if (FooterItems[footerPos].FooterColSpan != null && FooterItems[footerPos].FooterColSpan != "" && int.TryParse(FooterItems[footerPos].FooterColSpan, out colSpanCheck))
            {
                colSpanStr = @"colSpan=""" + colSpanCheck + @"""";
                colSpanCheck--;
            }
            else if (ARImplement.EqualsInvariant("true"))
            {
                // Without a colSpan, a rank column gives the title cell the rank column's fixed
                // width.
                autoRankWidth = "width: 34px;";
            }
            renderer.Append("<td " + colSpanStr + " class=\"" + cssclass + " lc al nw\" style=\"" + autoRankWidth + "\">" + FooterTitle);
            if (FooterItems[footerPos].FooterName == "OtherItems") {
                // Shows how many rows fell outside the body: 25 rows with DefaultRows "10" gives "
                // (15)".
                renderer.Append(" (" + (rpt.DT.Rows.Count - int.Parse(DefaultRows)) + ")");
            }
            renderer.Append("</td>");
            bool check = false;
            // colSpan "3" without a rank column gives colSpanCheck 2 and a start at visible column
            // 3; with a rank column the title cell also covers the rank slot, so the start is 2;
            // with no colSpan the start is 1 without rank and 0 with it.
            int startIndex = (ARImplement.ToLowerInvariant() != "true") ? colSpanCheck + 1 : colSpanCheck;

            // The index i is into the visible columns only; the Determine methods are given the
            // column's index in Data's full lists.
            DataItem filteredReportItems = Data.FilterVisibleItems();
            for (int i = startIndex; i < filteredReportItems.Column.Count; i++)
            {
                if (i == filteredReportItems.Column.Count - 1)
                {
                    // rc is appended once, on the last visible column, because it is the final
                    // pass of the loop.
                    cssclass +=  " rc";
                }

                check = false;
                // Visible column names are compared exactly against columnsToTotal; a match also
                // takes the column's own alignment for its cell.
                for (int j = 0; j < FooterItems[footerPos].FooterColumnsTotal.Count; j++)
                {
                    if (filteredReportItems.Column[i] == FooterItems[footerPos].FooterColumnsTotal[j])
                    {
                        check = true;
                        FooterAlign = filteredReportItems.Align[i];
                    }
                }
                if (check)
                {
                    renderer.Append("<td class=\"" + cssclass + "\" style=\"text-align: " + FooterAlign + "\">");
                    // IndexOf returns the first entry with that name in Data's full lists.
                    int column = Data.Column.IndexOf(filteredReportItems.Column[i]);
                    switch (FooterItems[footerPos].FooterName)
                    {
                        case "OtherItems":
                            renderer.Append(DetermineOtherItems(rpt, column, dr));
                            break;
                        case "Totals":
                            renderer.Append(DetermineTotalItems(rpt, column, dr));
                            break;
                        case "Averages":
                            renderer.Append(DetermineAverages(rpt, column, dr));
                            break;
                        default:
                            break;
                    }
                    renderer.Append("</td>");
                }
                else
                {
                    renderer.Append("<td class=\"" + cssclass + "\"></td>");
                }
            }
            renderer.AppendLine("</tr>");
        }
        /// <summary>
        /// Determines the "Totals" value and returns the value based on the column location and other information
        /// </summary>
        /// <param name="rpt">The report context</param>
        /// <param name="column">The column to use</param>
        /// <param name="dr">The data rows to get information from</param>
        /// <returns></returns>
        private string DetermineTotalItems(Report rpt, int column, DataRow[] dr)
        {
            // Sums one column over every row of dr, using TimeSpan addition when the DataTable
            // column is typed TimeSpan and double addition otherwise.
            bool isTimeSpan = false;

            double sum = 0;
            TimeSpan timeSpanTot = new TimeSpan(0, 0, 0);
            string formatString = Data.FormatString[column];
            // The Data column is found in the DataTable by name; if none matches, the result is a
            // zero total in the column's format.
            for (int i = 0; i < rpt.DT.Columns.Count; i++)
            {
                if (Data.Column[column].EqualsInvariant(rpt.DT.Columns[i].ColumnName))
                {
                    if (rpt.DT.Columns[i].DataType == typeof(TimeSpan))
                    {
                        isTimeSpan = true;
                    }
                    foreach (DataRow row in dr)
                    {
                        try
                        {
                            // Null and DBNull cells add nothing to the total.
                            if (row[i] != null && row[i] != DBNull.Value)
                            {
                                if (isTimeSpan)
                                {
                                    timeSpanTot += (TimeSpan)row[i];
                                }
                                else
                                {
                                    double temp = 0;
                                    // TryParse sets temp to 0 on failure, so text that is not a
                                    // number adds nothing.
                                    double.TryParse(row[i].ToString(), out temp);
                                    sum += temp;
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
            // The format is chosen as in the body cells: timespanwithseconds, other TimeSpan
            // formats, the currency token or a plain format string.
            if (isTimeSpan)
            {
                if (formatString.EqualsInvariant("{0:timespanwithseconds}"))
                {
                    return string.Format(formatString, new TimeSpanExtendedView(timeSpanTot, true));
                }
                else
                {
                    return string.Format(formatString, new TimeSpanExtendedView(timeSpanTot));
                }
            }
            else
            {
                if (formatString.EqualsInvariant("{0:currency}"))
                {
                    return ReportingEngine.DetermineCurrency(sum);
                }
                else
                {
                    return string.Format(formatString, sum);
                }
            }
        }
        /// <summary>
        /// Determines the "OtherItems" value and returns the value based on the column location and other information
        /// </summary>
        /// <param name="rpt">The report context</param>
        /// <param name="column">The column to use</param>
        /// <param name="dr">The data rows to get information from</param>
        /// <returns></returns>
        private string DetermineOtherItems(Report rpt, int column, DataRow[] dr)
        {
            // Sums the same way as DetermineTotalItems, but only over the rows after the first
            // DefaultRows, which are the rows left out of the body.
            bool isTimeSpan = false;
            double sum = 0;
            TimeSpan timeSpanTot = new TimeSpan(0, 0, 0);
            string formatString = Data.FormatString[column];
            for (int i = 0; i < rpt.DT.Columns.Count; i++)
            {
                if (Data.Column[column].EqualsInvariant(rpt.DT.Columns[i].ColumnName))
                {
                    if (rpt.DT.Columns[i].DataType == typeof(TimeSpan))
                    {
                        isTimeSpan = true;
                    }

                    // Works on a copy so removing rows leaves dr untouched.
                    List<DataRow> otherRows = new List<DataRow>();
                    for (int j = 0; j < dr.Length; j++)
                    {
                        otherRows.Add(dr[j]);
                    }
                    // With 25 rows and DefaultRows 10 the first 10 are removed and rows 10 through
                    // 24 are summed; with fewer rows than DefaultRows nothing is summed and the
                    // total is 0.
                    if (int.Parse(DefaultRows) <= otherRows.Count)
                    {
                        int removeCount = int.Parse(DefaultRows);
                        for (int j = 0; j < removeCount; j++)
                        {
                            otherRows.RemoveAt(0);
                        }
                    }
                    else
                    {
                        otherRows.Clear();
                    }
                    foreach (DataRow row in otherRows)
                    {
                        try
                        {
                            if (row[i] != null && row[i] != DBNull.Value)
                            {
                                if (isTimeSpan)
                                {
                                    timeSpanTot += (TimeSpan)row[i];
                                }
                                else
                                {
                                    double temp = 0;
                                    double.TryParse(row[i].ToString(), out temp);
                                    sum += temp;
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
            if (isTimeSpan)
            {
                if (formatString.EqualsInvariant("{0:timespanwithseconds}"))
                {
                    return string.Format(formatString, new TimeSpanExtendedView(timeSpanTot, true));
                }
                else
                {
                    return string.Format(formatString, new TimeSpanExtendedView(timeSpanTot));
                }
            }
            else
            {
                if (formatString.EqualsInvariant("{0:currency}"))
                {
                    return ReportingEngine.DetermineCurrency(sum);
                }
                else
                {
                    return string.Format(formatString, sum);
                }
            }
        }
        /// <summary>
        /// Determines the "Averages" value and returns the value based on the column location and other information
        /// </summary>
        /// <param name="rpt">The report context</param>
        /// <param name="column">The column to use</param>
        /// <param name="dr">The data rows to get information from</param>
        /// <returns></returns>
        private string DetermineAverages(Report rpt, int column, DataRow[] dr)
        {
            // Sums one column like DetermineTotalItems and then divides by the full length of dr.
            bool isTimeSpan = false;
            double sum = 0;
            TimeSpan timeSpanTot = new TimeSpan(0, 0, 0);
            double averageNumber = 0;
            TimeSpan averageTime = new TimeSpan(0, 0, 0);
            string formatString = Data.FormatString[column];
            for (int i = 0; i < rpt.DT.Columns.Count; i++)
            {
                if (Data.Column[column].EqualsInvariant(rpt.DT.Columns[i].ColumnName))
                {
                    if (rpt.DT.Columns[i].DataType == typeof(TimeSpan))
                    {
                        isTimeSpan = true;
                    }
                    foreach (DataRow row in dr)
                    {
                        try
                        {
                            if (row[i] != null && row[i] != DBNull.Value)
                            {
                                if (isTimeSpan)
                                {
                                    timeSpanTot += (TimeSpan)row[i];
                                }
                                else
                                {
                                    double temp = 0;
                                    double.TryParse(row[i].ToString(), out temp);
                                    sum += temp;
                                }
                            }
                        }
                        catch { }
                    }
                    if (isTimeSpan)
                    {
                        // The TimeSpan average is truncated to whole seconds: 3 rows totalling 100
                        // seconds give 33 seconds.
                        averageTime = new TimeSpan(0, 0, (int)(timeSpanTot.TotalSeconds / dr.Length));
                    }
                    else
                    {
                        // Null and unparsable cells still count in the divisor: values 10, null
                        // and 20 give 30 / 3 = 10.
                        averageNumber = sum / dr.Length;
                    }
                }
            }
            if (isTimeSpan)
            {
                if (formatString.EqualsInvariant("{0:timespanwithseconds}"))
                {
                    return string.Format(formatString, new TimeSpanExtendedView(averageTime, true));
                }
                else
                {
                    return string.Format(formatString, new TimeSpanExtendedView(averageTime));
                }
            }
            else
            {
                if (formatString.EqualsInvariant("{0:currency}"))
                {
                    return ReportingEngine.DetermineCurrency(averageNumber);
                }
                else
                {
                    return string.Format(formatString, averageNumber);
                }
            }
        }


        /// <summary>
        /// Clones the Report Table Config object
        /// </summary>
        public ReportTableConfig Clone()
        {
            // The parameterless constructor gives the clone its own DataItem, whose fields are
            // filled below; only the members set here are carried over.
            ReportTableConfig reportTableConfig = new ReportTableConfig();
            reportTableConfig.CSSClass = this.CSSClass;
            reportTableConfig.Sort = this.Sort;
            reportTableConfig.SortOrder = this.SortOrder;
            reportTableConfig.defaultRows = this.defaultRows;
            reportTableConfig.arImplement = this.arImplement;
            reportTableConfig.arAlign = this.arAlign;
            reportTableConfig.arTitle = this.arTitle;
            // The LinkColumn and footer objects are shared with the original, so changes such as
            // the {VPATH} replacement show up in both.
            reportTableConfig.dataItem.GUIDValue = this.dataItem.GUIDValue;
            reportTableConfig.dataItem.FriendlyName = this.dataItem.FriendlyName;
            reportTableConfig.dataItem.QueryName = this.dataItem.QueryName;
            // Each column list is copied into a new list, so adding or changing columns on the
            // clone leaves the original's lists unchanged.
            reportTableConfig.dataItem.Align = new List<string>(this.dataItem.Align);
            reportTableConfig.dataItem.Column = new List<string>(this.dataItem.Column);
            reportTableConfig.dataItem.ColType = new List<string>(this.dataItem.ColType);
            reportTableConfig.dataItem.FormatString = new List<string>(this.dataItem.FormatString);
            reportTableConfig.dataItem.DashOnNull = new List<bool>(this.dataItem.DashOnNull);
            reportTableConfig.dataItem.Visible = new List<bool>(this.dataItem.Visible);
            reportTableConfig.dataItem.ImageUrl = new List<string>(this.dataItem.ImageUrl);
            reportTableConfig.dataItem.Title = new List<string>(this.dataItem.Title);
            // The clone gets new lists holding the same link and footer entries.
            reportTableConfig.links = new List<LinkColumn>(this.links);
            reportTableConfig.footerItems = new List<ReportTableFooter>(this.footerItems);

            return reportTableConfig;
        }

        /// <summary>
        /// Must be a valid integer string before RenderTable or the footer methods run, since they
        /// parse it with int.Parse.
        /// </summary>
        public string DefaultRows
        {
            get { return defaultRows; }
            set { defaultRows = value; }
        }
        public string ARImplement
        {
            get { return arImplement; }
            set { arImplement = value; }
        }
        public string ARAlign
        {
            get { return arAlign; }
            set { arAlign = value; }
        }
        public string ARTitle
        {
            get { return arTitle; }
            set { arTitle = value; }
        }
        /// <summary>
        /// Replacing Data swaps the whole column definition; the new DataItem's lists must line up
        /// with each other by index.
        /// </summary>
        public DataItem Data
        {
            get { return dataItem; }
            set { dataItem = value; }
        }
        public List<LinkColumn> Links
        {
            get { return links; }
            set { links = value; }
        }
        /// <summary>
        /// Order in this list is the order in which footers are rendered.
        /// </summary>
        public List<ReportTableFooter> FooterItems
        {
            get { return footerItems; }
            set { footerItems = value; }
        }
    }
}
