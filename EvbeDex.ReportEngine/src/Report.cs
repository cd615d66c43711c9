/*
 * Carries what one report needs (data tables, definition, renderer, CSS loader, file writer,
 * titles, filters and dates) and turns it into text. Generate checks that the definition holds a
 * table or chart and can raise the engine's query-data event first. It then picks a ReportRender
 * method by Target: 1 HTML, 2 HTML email, 3 plain, 4 CSV, 5 tab. CreateFile writes already
 * rendered text, for the CSV and tab targets only. LoadSummary builds summary columns from DT, so
 * DT must be loaded first.
 */
using Nevron.Chart.WebForm;
using EvbeDex.Common.TimeZone;
using EvbeDex.ReportEngine.Definition;
using EvbeDex.ReportEngine.FileIO;
using EvbeDex.ReportEngine.Rendering;
using System;
using System.Collections.Generic;
using System.Data;
using img = System.Drawing.Image;
using Page = System.Web.UI.Page;

namespace EvbeDex.ReportEngine
{
    /// <summary>
    /// A concrete report class that suffices for use with the ReportEngine class
    /// </summary>
    public class Report
    {
        #region Variables

        /// <summary>
        /// Neither constructor sets this, so it stays null until assigned.
        /// </summary>
        public EvbeDex.Common.TimeZone.TimeZoneInfo TimeZone { get; set; }
        public Page page;

        // Local Data Variables
        private DataTable dt;
        /// <summary>
        /// Starts with no columns; LoadSummary adds them. A DataTable rejects a repeated column
        /// name, so LoadSummary runs once per table.
        /// </summary>
        private DataTable summaryDT;
        private ReportRender rendTool;
        private ReportDefinition usedDefinition;
        private CssLoad cssLoader;
        private ReportFile rptFile;
        /// <summary>
        /// Named values of any type attached to the report. Starts empty.
        /// </summary>
        private Dictionary<string, object> vars;

        // Report Misc Variables
        private ReportTopSummary preSummary;
        private string renderedText;
        /// <summary>
        /// Picks the renderer in Generate and the file type in CreateFile. The default 0 matches no
        /// case, so Generate returns "NA".
        /// </summary>
        private int target;
        private string title;
        private string secTitle;
        private bool secTitlePrintOnly;
        private string description;
        private bool loadEmailHead;
        private bool loadEmailFooter;

        // Report Filtering/Grouping
        private string groupBy;
        /// <summary>
        /// Not set by the constructors. The FilterBy getter turns its null into an empty string.
        /// </summary>
        private string filterBy;
        /// <summary>
        /// Both dates stay at DateTime.MinValue until assigned.
        /// </summary>
        private DateTime startDate;
        private DateTime endDate;

        //Report Generation Methods
        private bool useSilverlightCharts;
        private bool enableChartAnimation;

        #endregion

        #region Constructor

        public Report()
        {

            dt = new DataTable();
            summaryDT = new DataTable();
            rendTool = new ReportRender();
            usedDefinition = new ReportDefinition();
            cssLoader = new CssLoad();
            rptFile = new ReportFile();
            vars = new Dictionary<string, object>();

            preSummary = new ReportTopSummary();
            renderedText = "";
            target = 0;
            title = "";
            secTitle = "";
            secTitlePrintOnly = false;
            description = "";
            loadEmailHead = false;
            loadEmailFooter = false;
            groupBy = "";
        }

        /// <summary>
        /// Same defaults as the parameterless constructor, but it keeps the given definition. A
        /// null rd makes ItemsExist return false.
        /// </summary>
        public Report(ReportDefinition rd)
        {

            dt = new DataTable();
            summaryDT = new DataTable();
            rendTool = new ReportRender();
            usedDefinition = rd;
            cssLoader = new CssLoad();
            rptFile = new ReportFile();
            vars = new Dictionary<string, object>();

            preSummary = new ReportTopSummary();
            renderedText = "";
            target = 0;
            title = "";
            secTitle = "";
            secTitlePrintOnly = false;
            description = "";
            loadEmailHead = false;
            loadEmailFooter = false;
            groupBy = "";
        }

        #endregion


        #region Functions
        /// <summary>
        /// Generates the report from all required components and rendering
        /// </summary>
        public string Generate(bool raiseQueryData)
        {
            // Stays the result when Target is outside 1 to 5.
            string renderedReportText = "NA";
            // If the definition holds no table or chart, render out a not-found message
            if (!ItemsExist())
            {
                // The translated not-found text wrapped in the report's outer markup, returned
                // instead of rendering.
                renderedReportText = "<div class=\"ReportWrapper\" /><div class=\"Report\" /><table cellpadding=\"0\" cellspacing=\"0\" id=\"Main\"><tr><td><table cellpadding=\"0\" cellspacing=\"0\" width=\"100%\" align=\"center\"><tr><td align='center' class='ReportNoData'>" + ReportingEngine.Translate("@DefinitionNotFound") + "</td></tr></table></td></tr></table></div></div>";
            }
            else
            {
                if (raiseQueryData)
                {
                    // Subscribers get this report before any renderer reads its data.
                    ReportingEngine.OnRaiseQueryData(new ReportQueryEventArgs(this));
                }

                switch (target)
                {
                    // Html & Internal
                    case 1:
                        renderedReportText = rendTool.RenderHtml(this);
                        break;

                    // Internal Use only
                    case 2:
                        renderedReportText = rendTool.RenderHtmlEmail(this);
                        break;

                    // Plain (Old HTML for email/no css)
                    case 3:
                        renderedReportText = rendTool.RenderPlain(this);
                        break;

                    // CSV
                    case 4:
                        renderedReportText = rendTool.RenderCSV(this);
                        break;

                    // Tab
                    case 5:
                        renderedReportText = rendTool.RenderTAB(this);
                        break;
                }
            }

            // When raiseQueryData is true, the generated event fires even for an empty definition.
            // When it is false, neither event fires.
            if (raiseQueryData)
            {
                ReportingEngine.OnRaiseReportGenerated(new ReportGeneratedEventArgs(this));
            }

            return renderedReportText;
        }

        public string Generate()
        {
            // Raises both engine events.
            return Generate(true);
        }

        public string GenerateWithKnownData()
        {
            // For callers that have already filled the data. No events are raised.
            return Generate(false);
        }

        /// <summary>
        /// Appends text with dash to report title primary text
        /// </summary>
        public void AppendToTitle(string text)
        {
            // Example: title "Sales" with text "East" becomes "Sales - East"; an empty title gives
            // " - East".
            title = title + " - " + text;
        }

        /// <summary>
        /// Appends text with square brackets to report title primary text
        /// </summary>
        public void AppendLevelToTitle(string levelText)
        {
            // Example: "Sales" with "Region" becomes "Sales [Region]".
            title = title + " [" + levelText + "]";
        }
        
        /// <summary>
        /// Creates a report file out of a specified rendered text
        /// </summary>
        /// <param name="renderedText">A rendered report</param>
        public void CreateFile(string renderedText)
        {
            // Targets 1 to 3 fall through without writing a file.
            switch (target)
            {
                //CSV
                case 4:
                    rptFile.CreateCSVFile(renderedText);
                    break;
                
                //Tab
                case 5:
                    rptFile.CreateTABFile(renderedText);
                    break;
            }
        }

        /// <summary>
        /// Checks the Definition of the report to verfiy it contains either a table or chart
        /// </summary>
        /// <returns>TRUE if definition contains a table or chart</returns>
        public bool ItemsExist()
        {
            // A null definition counts as having no items.
            if (usedDefinition != null)
            {
                // ChartConfig and TableConfig must be non-null for the Count checks.
                if (usedDefinition.ChartConfig.Count > 0 || usedDefinition.TableConfig.Count > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Loads a SummaryDT table with the alias columns rather than the actual column names.
        /// NOTE: Should only be called after the table is loaded.
        /// </summary>
        public void LoadSummary()
        {
            // Two fixed columns come first, then one column for each DT column after the first.
            summaryDT.Columns.Add("SummaryName", typeof(string));
            summaryDT.Columns.Add("SummaryCssClass", typeof(string));

            // Go through the datatable columns
            int ctr = 0;
            foreach (DataColumn dc in dt.Columns)
            {
                ctr++;

                // The first DT column is skipped; each later one gets a prefixed column.
                if (ctr > 1)
                {
                    // Name and CssClass take a SummaryCol prefix; a plain Summary prefix would
                    // repeat the fixed SummaryName or SummaryCssClass column and throw. Example:
                    // DT columns Id, Name, Total give SummaryName, SummaryCssClass,
                    // SummaryColName, SummaryTotal.
                    if (dc.ColumnName == "Name" || dc.ColumnName == "CssClass")
                    {
                        summaryDT.Columns.Add("SummaryCol" + dc.ColumnName, typeof(string));
                    }
                    else
                    {
                        summaryDT.Columns.Add("Summary" + dc.ColumnName, typeof(string));
                    }
                }
            }
        }
        #endregion

        #region Properties
        public DataTable DT
        {
            get { return dt; }
            set { dt = value; }
        }

        public DataTable SummaryDT
        {
            get { return summaryDT; }
            set { summaryDT = value; }
        }

        public ReportRender RendTool
        {
            get { return rendTool; }
            set { rendTool = value; }
        }

        public ReportDefinition UsedDefinition
        {
            get { return usedDefinition; }
            set { usedDefinition = value; }
        }

        public CssLoad CssLoader
        {
            get { return cssLoader; }
            set { cssLoader = value; }
        }

        public ReportFile RptFile
        {
            get { return rptFile; }
            set { rptFile = value; }
        }

        public Dictionary<string, object> Vars
        {
            get { return vars; }
            set { vars = value; }
        }

        public string RenderedText
        {
            get { return renderedText; }
            // Generate returns its text without storing it here.
            set { renderedText = value; }
        }

        public int Target
        {
            get { return target; }
            set { target = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string SecondaryTitle
        {
            get { return secTitle; }
            set { secTitle = value; }
        }

        public bool SecondaryTitlePrintOnly
        {
            get { return secTitlePrintOnly; }
            set { secTitlePrintOnly = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public bool LoadEmailHead
        {
            get { return loadEmailHead; }
            set { loadEmailHead = value; }
        }

        public bool LoadEmailFooter
        {
            get { return loadEmailFooter; }
            set { loadEmailFooter = value; }
        }

        public ReportTopSummary PreSummary
        {
            get { return preSummary; }
            set { preSummary = value; }
        }

        public string GroupBy
        {
            // A null stored through the setter reads back as an empty string.
            get { if (groupBy != null) { return groupBy; } else { return ""; } }
            set { groupBy = value; }
        }

        public string FilterBy
        {
            // Same null-to-empty rule as GroupBy.
            get { if (filterBy != null) { return filterBy; } else { return ""; } }
            set { filterBy = value; }
        }

        public DateTime StartDate
        {
            get { return startDate; }
            set { startDate = value; }
        }

        public DateTime EndDate
        {
            get { return endDate; }
            set { endDate = value; }
        }

        public bool UseSilverlightCharts
        {
            get { return useSilverlightCharts; }
            set { useSilverlightCharts = value; }
        }

        public bool EnableChartAnimation
        {
            get { return enableChartAnimation; }
            set { enableChartAnimation = value; }
        }

        #endregion
    }
}
