using System;
using System.Collections.Generic;
using Telerik.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Reporting;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.MRS.UserControls.PanelBarTemplates;
using Report = EvbeDex.ReportEngine.Report;
using ReportingEngine = EvbeDex.ReportEngine.ReportingEngine;
using ReportUpdater = EvbeDex.ReportEngine.ReportUpdater;
using Definition = EvbeDex.ReportEngine.Definition;

namespace BridaNix.MRS.Reports
{
    /// <summary>
    /// Loads User Reports based on query inputs
    /// </summary>
    public partial class ViewReport : HelperClasses.CustomPage
    {
        public int CustomReportID = 0;
        public int FavoriteReportID = 0;
        public Guid ReportID = Guid.Empty; 

        /// <summary>
        /// Initializes the page, reading the report identifiers from the querystring
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            // Identifiers are read in OnInit, before base.OnInit, so GetPageID and the permission
            // check see them. When more than one is present, ReportID takes priority in Page_Load
            // and when setting up the icons. GetPageID checks the custom and favourite IDs first
            // instead.
            ReportID = GetQueryGuid("reportID");
            CustomReportID = GetQueryInt("customID");
            FavoriteReportID = GetQueryInt("favoriteID");

            base.OnInit(e); 
        }

        /// <summary>
        /// Gets the page for determining if a user has permission to view this page or not
        /// </summary>
        /// <returns>Should return the string matching the reportID that this page is being used for</returns>
        public override string GetPageID()
        {
            // The page ID depends on which querystring identifier is set. A normal report maps to
            // "reports/" plus its GUID in 32-digit "n" format with no hyphens.
            if (CustomReportID != 0)
                return "reports/custom";
            if (FavoriteReportID != 0)
                return "reports/favorite";

            return "reports/" + ReportID.ToString("n");
        }
        /// <summary>
        /// Loads the user reports based on query variables, and then calls the 
        /// GetReport function to have the ReportOptions1 control fill in the
        /// report on the page
        /// </summary>
        /// <param name="sender">param not used</param>
        /// <param name="e">param not used</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Permissions are validated before the event handlers are attached or any report is
            // built. Response.Redirect ends the request, so an unauthorised user never reaches the
            // report code.
            ValidatePermissions(); 
            ReportOptions1.GetReportClicked += new ReportOptions.GetReportClickedHandler(ReportOptions1_GetReportClicked);
            ReportOptions1.lstAjaxInterval.SelectedIndexChanged += new EventHandler(lstAjaxInterval_SelectedIndexChanged);

            litReport.Text = "";

            try
            {
                //Get The Report Definition
                if (ReportID != Guid.Empty)
                {
                    FilterProperties1.ShowFilter = ReportHelper.DetermineFilterType(ReportID.ToString("n"));

                    bool bIsCustom = false;
                    if (ReportType.EqualsInvariant("custom") || ReportType.EqualsInvariant("favorite"))
                        bIsCustom = true;

                    // This reads ReportType from session, so it reflects the previously viewed
                    // report. Arriving from a custom or favourite report makes the date range load
                    // as custom. After that, the type is overwritten with "Normal".
                    ReportOptions1.LoadDefaultDateRange(ReportingEngine.GetReportTimeFrame(ReportID.ToString("n")), bIsCustom);
                    ReportType = "Normal";
                    SetPageLoadDefaults(ReportID.ToString("n"));
                }
                else if (CustomReportID != 0)
                {
                    ReportType = "Custom";
                    FilterProperties1.ShowFilter = ReportHelper.DetermineFilterType("Custom");
                    CustomReportEntity customReport = CustomReportEntity.GetByCustomReportID(CustomReportID);
                    ReportOptions1.LoadDefaultDateRange(customReport.DateRange, true);
                }
                else if (FavoriteReportID != 0)
                {
                    ReportType = "Favorite";
                    FilterProperties1.ShowFilter = ReportHelper.DetermineFilterType("Favorites");
                    FavoriteReportEntity favoriteReport = FavoriteReportEntity.GetByFavoriteReportID(FavoriteReportID);
                    ReportOptions1.LoadDefaultDateRange(favoriteReport.DateRange, true);
                }

                // The report is built directly only on the first request. On postbacks, the
                // console's own events, the timer or the apply button trigger the rebuild, so the
                // report is not rendered twice.
                if (!IsPostBack)
                {
                    ReportOptions1.GetReport();

                    //If not the first time, don't have the load event cause the report to render twice
                    Timer1.Enabled = false;
                }
            }
            catch
            {
                throw;
            }
        }


        #region Report Code
        /// <summary>
        /// Method that determines the course of a page action (Load, Change of a chart or
        /// a change of a date
        /// </summary>
        /// <param name="sender">param not used</param>
        /// <param name="e">param not used</param>
        private void ReportOptions1_GetReportClicked(object sender, ReportConsoleEventArgs e)
        {
            try
            {
                SetupIconBarOnClicks();
                //check for custom fields
                if (e.GroupBy.StartsWith("CustomFieldValue|"))
                {
                    // Group-by values for custom fields arrive as "CustomFieldValue|<id>". For
                    // example, "CustomFieldValue|7" sets CustomFieldID to 7 and GroupBy to
                    // "CustomFieldValue". If the part after the bar is not an integer, int.Parse
                    // throws, and the catch block below rethrows the exception.
                    e.CustomFieldID = int.Parse(e.GroupBy.Split('|')[1]); 
                    e.GroupBy = e.GroupBy.Split('|')[0];
                }

                List<Report> rptList = new List<Report>();
                
                //custom report is a special case
                if (CustomReportID != 0)
                {
                    rptList = ReportHelper.CreateCustomReportList(CustomReportID, e, Page.Theme, false);
                }
                //favorite report is another special case
                else if (FavoriteReportID != 0)
                {
                    // A favourite report is always a single report. It is initialised from the
                    // definition on the first load and updated from the console's current values
                    // on later postbacks.
                    Report rpt = ReportHelper.CreateFavoriteReport(FavoriteReportID, e, Page.Theme, false);

                    //Initialize Report Console Page First Time Load Or Report Anything Else
                    if (!IsPostBack)
                        InitializeReportConsole(rpt);
                    //Update Report Definition When ajax postbacks to get new data
                    else
                        UpdateReportDefinition(rpt);
                        
                    SetSessionVariables(rpt);
                    rptList.Add(rpt);
                }
                //normal report
                else if (ReportID != Guid.Empty)
                {
                    //Create the report including any drilldown processes (parameters)
                    Report rpt = CreateNormalReport(e);
                    SetSessionVariables(rpt);
                    rptList.Add(rpt);
                }
                if (rptList.Count > 0)
                {
                    foreach (Report rpt in rptList)
                    {
                        ReportHelper.LoadTopSummary(rpt, e);
                        // Every generated report in the list gets Target 1 before Generate is
                        // called. The HTML from each report is appended to the literal, so a
                        // custom report with several items renders one after another.
                        rpt.Target = 1;
                        litReport.Text += rpt.Generate();
                    }
                }
                else
                {
                    // No report was built, either because no identifier matched or because the
                    // custom report produced an empty list. In that case a fixed "no items" block
                    // is shown instead.
                    litReport.Text = "<div class=\"ReportWrapper\" /><div class=\"Report\" /><table cellpadding=\"0\" cellspacing=\"0\" id=\"Main\"><tr><td><table cellpadding=\"0\" cellspacing=\"0\" width=\"100%\" align=\"center\"><tr><td align='center' class='ReportNoData'>" + Strings.Reports.ViewReport.NoReportItems + "</td></tr></table></td></tr></table></div></div>";
                }

                // The literal's final HTML plus the engine footer is stored in session. The print
                // action then reprints the most recently rendered report rather than rebuilding
                // it.
                PrintCode = litReport.Text + "<br />" + ReportingEngine.FooterInfo;
            }
            catch
            { 
                throw;
            }
        }


        /// <summary>
        /// Sets an initial default selection on the drop downs
        /// </summary>
        /// <param name="rptId"></param>
        private void SetPageLoadDefaults(string rptId)
        {
            // Reads the "startingGroupBy" custom variable when the report definition has one. When
            // it is absent, both the console's first group-by and the updater's group-by are set
            // to an empty string.
            string strGroupBy = (ReportingEngine.GetCustomVariables(rptId).ContainsKey("startingGroupBy")) ? ReportingEngine.GetCustomVariables(rptId)["startingGroupBy"] : "";
            ReportOptions1.FirstGroupBy = strGroupBy;
            ReportUpdater.GroupBy = strGroupBy;
        }
        /// <summary>
        /// Runs when the ajax timer hits a tick
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">not used</param>
        protected void Timer1_Tick(object sender, EventArgs e)
        {
            // Clears the previous output first, because the report handler appends to
            // litReport.Text.
            litReport.Text = "";
            ReportOptions1.GetReport();
        }

        /// <summary>
        /// This gets called when the ajax selection box is changed, it changes the frequency 
        /// the report will refresh or whether it should refresh at all
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">not used</param>
        protected void lstAjaxInterval_SelectedIndexChanged(object sender, EventArgs e)
        {
            // "NOREFRESH" is compared without regard to case and turns the timer off. Any other
            // value must be an integer interval for Timer1, in milliseconds, or int.Parse throws.
            if (ReportOptions1.lstAjaxInterval.SelectedValue.ToUpper() == "NOREFRESH")
            {
                Timer1.Enabled = false;
                ReportOptions1.GetReport();
            }
            else
            {
                Timer1.Interval = int.Parse(ReportOptions1.lstAjaxInterval.SelectedValue);
                Timer1.Enabled = true;
                ReportOptions1.GetReport();
            }
        }

        private Report CreateNormalReport(ReportConsoleEventArgs e)
        {
            Report rpt = ReportingEngine.GetReport(ReportID.ToString("n"), this.Page.Theme, e.GroupBy, e.FilterBy, e.StartDate, e.EndDate);
            rpt.TimeZone = e.TimeZone;
            
            // The first request fills the console from the definition's defaults. Later postbacks
            // instead push the console's selections back into the definition.
            if (!IsPostBack)
            {
                InitializeReportConsole(rpt);
            }
            else
            {
                UpdateReportDefinition(rpt);
            }

            return rpt; 
        }

        /// <summary>
        /// Copies the console's current selections into the static ReportUpdater for every option
        /// the definition declares. A hidden option gets a fixed default instead, for example
        /// MaxRows "10", Sort "Default", SortOrder "Ascending", and "None" for the rest.
        /// </summary>
        private void SetSessionVariables(Report Rpt)
        {
            string tempName = "";

            for (int j = 0; j < Rpt.UsedDefinition.RptOptions.Count; j++)
            {
                // Visible options take their value from the matching drop-down. Option names not
                // listed here, such as FilterBySurvey, leave ReportUpdater unchanged.
                if (Rpt.UsedDefinition.RptOptions[j].Visible)
                {
                    tempName = Rpt.UsedDefinition.RptOptions[j].Name;
                    switch (tempName)
                    {
                        case "MaxRows":
                            ReportUpdater.MaxRows = ReportOptions1.lstMaxRows.SelectedValue;
                            break;
                        case "Sort":
                            ReportUpdater.Sort = ReportOptions1.lstSortList.SelectedValue;
                            break;
                        case "SortOrder":
                            ReportUpdater.SortOrder = ReportOptions1.lstSortOrder.SelectedValue;
                            break;
                        case "Chart":
                            ReportUpdater.ChartType = ReportOptions1.lstChartList.SelectedValue;
                            break;
                        case "Value1":
                            ReportUpdater.Value1 = ReportOptions1.lstValue1.SelectedValue;
                            break;
                        case "Value2":
                            ReportUpdater.Value2 = ReportOptions1.lstValue2.SelectedValue;
                            break;
                        case "GroupBy":
                            ReportUpdater.GroupBy = ReportOptions1.lstGroupBy.SelectedValue;
                            break;
                        case "FilterBy":
                            ReportUpdater.FilterBy = ReportOptions1.lstFilterBy.SelectedValue;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    switch (Rpt.UsedDefinition.RptOptions[j].Name)
                    {
                        case "MaxRows":
                            ReportUpdater.MaxRows = "10";
                            break;
                        case "Sort":
                            ReportUpdater.Sort = "Default";
                            break;
                        case "SortOrder":
                            ReportUpdater.SortOrder = "Ascending";
                            break;
                        case "Chart":
                            ReportUpdater.ChartType = "None";
                            break;
                        case "Value1":
                            ReportUpdater.Value1 = "None";
                            break;
                        case "Value2":
                            ReportUpdater.Value2 = "None";
                            break;
                        case "GroupBy":
                            ReportUpdater.GroupBy ="None";
                            break;
                        case "FilterBy":
                            ReportUpdater.FilterBy = "None";
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        #region Initialize Report Console
        /// <summary>
        /// The function InitializeReportConsole receives a Report, retrieves its report
        /// definition and then iterates through all of the options of the report to add
        /// the options to their respective drop down box on the report console page.
        /// In addition, for each chart/table configuration, the options are
        /// retrieved and the drop down boxes are set to match the defaults of the
        /// report to match up the console to whats in report process.  At this point
        /// each option gets translated through the global language as opposed 
        /// to the actual column names that they represent with the snippet 
        /// <code> ReportOptions1.lstGroupBy.Items.Add(new ListItem(GlobalString("~Reporting_" + Rpt.UsedDefinition.RptOptions[i].Values[j].Replace(" ", "")), Rpt.UsedDefinition.RptOptions[i].Values[j])); </code>
        /// Each option also comes out of the report definition with it's respective
        /// column value; this way when the report is run, we can get the value of each drop
        /// down box, and then know which data columns/values to show.  If the drop down box
        /// is not visible then we will get the default value from the chart/table configuration
        /// tag and set the box to that default.
        /// Lastly, since filters do some checking on a value from one type of box to actually display
        /// the type (one bool filter, two bool filter) we first add all of the options for each filter box,
        /// then select the correct value from the options box depending on the selection in the main options box
        /// . 
        /// The console will now have all of the options available to the user, either 
        /// from the selection or from the defaults provided by the report definition.
        /// </summary>
        /// <param name="Rpt"></param>
        private void InitializeReportConsole(Report Rpt)
        {
            int i, j;
            for (i = 0; i < Rpt.UsedDefinition.RptOptions.Count; i++)
            {
                if (Rpt.UsedDefinition.RptOptions[i].Visible)
                {
                    for (j = 0; j < Rpt.UsedDefinition.RptOptions[i].Values.Count; j++)
                    {
                        switch (Rpt.UsedDefinition.RptOptions[i].Name)
                        {
                            case "MaxRows":
                                ReportOptions1.ShowMaxRows = true;
                                ReportOptions1.lstMaxRows.Items.Add(Rpt.UsedDefinition.RptOptions[i].Values[j]);
                                break;
                            case "Sort":
                                ReportOptions1.ShowSortChoice = true;
                                ReportOptions1.lstSortList.Items.Add(new ListItem(ReportingEngine.GetReportTitle(Rpt, Rpt.UsedDefinition.RptOptions[i].Values[j]), Rpt.UsedDefinition.RptOptions[i].Values[j]));
                                break;
                            case "SortOrder":
                                ReportOptions1.ShowSortOrder = true;
                                ReportOptions1.lstSortOrder.Items.Add(new ListItem(GlobalString("@" + Rpt.UsedDefinition.RptOptions[i].Values[j].Replace(" ", "")), Rpt.UsedDefinition.RptOptions[i].Values[j]));
                                break;
                            case "Chart":
                                ReportOptions1.ShowChartChoice = true;
                                ReportOptions1.lstChartList.Items.Add(new ListItem(GlobalString("@" + Rpt.UsedDefinition.RptOptions[i].Values[j].Replace(" ", "")), Rpt.UsedDefinition.RptOptions[i].Values[j]));
                                break;
                            case "Value1":
                                ReportOptions1.ShowValue1 = true;
                                ReportOptions1.lstValue1.Items.Add(new ListItem(ReportingEngine.GetReportTitle(Rpt, Rpt.UsedDefinition.RptOptions[i].Values[j]), Rpt.UsedDefinition.RptOptions[i].Values[j]));
                                break;
                            case "Value2":
                                ReportOptions1.ShowValue2 = true;
                                ReportOptions1.lstValue2.Items.Add(new ListItem(ReportingEngine.GetReportTitle(Rpt, Rpt.UsedDefinition.RptOptions[i].Values[j]), Rpt.UsedDefinition.RptOptions[i].Values[j]));
                                break;
                            case "GroupBy":
                                ReportOptions1.ShowGroupBy = true;
                                // The single "CustomFieldValue" option expands into one group-by
                                // entry per cached custom field. Each entry has the value
                                // "CustomFieldValue|<id>", which matches the parsing done when the
                                // report is requested.
                                if(Rpt.UsedDefinition.RptOptions[i].Values[j] == "CustomFieldValue")
                                {
                                    List<CustomDataFieldEntity> cdfCollection = CustomDataFieldCache.GetAll();
                                    foreach (CustomDataFieldEntity cdf in cdfCollection)
                                    {
                                        string displayName = GlobalStringNoReplaceIfNotPresent( cdf.DisplayName); 
                                        ReportOptions1.lstGroupBy.Items.Add(new ListItem(string.Format(GlobalStrings.GroupByFormatter_CustomField, displayName), "CustomFieldValue|" + cdf.CustomFieldID));
                                    }
                                }
                                else
                                {
                                    ReportOptions1.lstGroupBy.Items.Add(new ListItem(GlobalString("~Reporting_" + Rpt.UsedDefinition.RptOptions[i].Values[j].Replace(" ", "")), Rpt.UsedDefinition.RptOptions[i].Values[j]));
                                }
                                break;
                            case "FilterBy":
                                ReportOptions1.ShowFilterBy = true;
                                ReportHelper.LoadFilterList(ReportOptions1.lstFilterBy, Rpt, i, j);
                                break;
                            case "FilterBySurvey":
                                ReportOptions1.ShowFilterBySurvey = true;
                                ReportOptions1.LoadSurveys();
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            foreach(Definition.ReportTableConfig table in Rpt.UsedDefinition.TableConfig)
            {
                ReportOptions1.lstMaxRows.SelectedValue = table.DefaultRows;
                string sort = table.Sort;
                string sortOrder = table.SortOrder;
                // Any sort order containing "ASC" in any case maps to Ascending. Every other
                // value, including an empty one, maps to Descending.
                if (sortOrder.ToUpper().Contains("ASC"))
                {
                    ReportOptions1.lstSortOrder.SelectedValue = "Ascending";
                }
                else
                {
                    ReportOptions1.lstSortOrder.SelectedValue = "Descending";
                }
                ReportOptions1.lstSortList.SelectedValue = sort;
                // These checks use substring matches in a fixed order, and the first match wins. A
                // column containing both "HourDay" and "Daily" selects "HourDay", and "Group" is
                // tested before "User".
                if (table.Data.Column.Contains("Hourly"))
                {
                    ReportOptions1.lstGroupBy.SelectedValue = "Hourly";
                }
                else if (table.Data.Column.Contains("HourDay"))
                {
                    ReportOptions1.lstGroupBy.SelectedValue = "HourDay";
                }
                else if (table.Data.Column.Contains("Daily"))
                {
                    ReportOptions1.lstGroupBy.SelectedValue = "Daily";
                }
                else if (table.Data.Column.Contains("DayWeek"))
                {
                    ReportOptions1.lstGroupBy.SelectedValue = "DayWeek";
                }
                else if (table.Data.Column.Contains("Weekly"))
                {
                    ReportOptions1.lstGroupBy.SelectedValue = "Weekly";
                }
                else if (table.Data.Column.Contains("Monthly"))
                {
                    ReportOptions1.lstGroupBy.SelectedValue = "Monthly";
                }
                else if (table.Data.Column.Contains("MonthYear"))
                {
                    ReportOptions1.lstGroupBy.SelectedValue = "MonthYear";
                }
                else if (table.Data.Column.Contains("Quarterly"))
                {
                    ReportOptions1.lstGroupBy.SelectedValue = "Quarterly";
                }
                else if (table.Data.Column.Contains("Department"))
                {
                    ReportOptions1.lstGroupBy.SelectedValue = "Department";
                }
                else if (table.Data.Column.Contains("Group"))
                {
                    ReportOptions1.lstGroupBy.SelectedValue = "Group";
                }
                else if (table.Data.Column.Contains("User"))
                {
                    ReportOptions1.lstGroupBy.SelectedValue = "User";
                }
                else if(table.Data.Column.Contains("CustomFieldValue"))
                {
                    // -1 means no custom field ID was stored on the report. In that case the first
                    // group-by entry is selected. A stored ID is selected only when its entry
                    // exists in the list, so a deleted field leaves the current selection
                    // unchanged.
                    int customFieldID = -1;
                    if (Rpt.Vars.ContainsKey("TempCustomFieldID"))
                        int.TryParse(Rpt.Vars["TempCustomFieldID"].ToString(), out customFieldID);
                    if (customFieldID != -1)
                    {
                        if (ReportOptions1.lstGroupBy.Items.FindByValue("CustomFieldValue|" + customFieldID) != null)
                        {
                            ReportOptions1.lstGroupBy.SelectedValue = "CustomFieldValue|" + customFieldID;
                        }
                    }
                    else
                        ReportOptions1.lstGroupBy.SelectedIndex = 0; //new CFs get added at runtime. load report with empty custom field ID -1 that will replace with the first in the list cause null
                }
            }

            foreach (Definition.ReportChartConfig chart in Rpt.UsedDefinition.ChartConfig)
            {
                string sort = chart.Sort;
                string sortOrder = chart.SortOrder;
                if (sortOrder.ToUpper().Contains("ASC"))
                {
                    ReportOptions1.lstSortOrder.SelectedValue = "Ascending";
                }
                else
                {
                    ReportOptions1.lstSortOrder.SelectedValue = "Descending";
                }
                ReportOptions1.lstSortList.SelectedValue = sort;
                // Unlike the table pass, these are exact, independent comparisons. At most one of
                // them can match a given label column.
                if (chart.LabelCol == "Hourly")
                {
                    ReportOptions1.lstGroupBy.SelectedValue = "Hourly";
                }
                if (chart.LabelCol == "HourDay")
                {
                    ReportOptions1.lstGroupBy.SelectedValue = "HourDay";
                }
                if (chart.LabelCol == "Daily")
                {
                    ReportOptions1.lstGroupBy.SelectedValue = "Daily";
                }
                if (chart.LabelCol == "DayWeek")
                {
                    ReportOptions1.lstGroupBy.SelectedValue = "DayWeek";
                }
                if (chart.LabelCol == "Weekly")
                {
                    ReportOptions1.lstGroupBy.SelectedValue = "Weekly";
                }
                if (chart.LabelCol == "Monthly")
                {
                    ReportOptions1.lstGroupBy.SelectedValue = "Monthly";
                }
                if (chart.LabelCol == "MonthYear")
                {
                    ReportOptions1.lstGroupBy.SelectedValue = "MonthYear";
                }
                if (chart.LabelCol == "Quarterly")
                {
                    ReportOptions1.lstGroupBy.SelectedValue = "Quarterly";
                }
                if (chart.LabelCol == "Department")
                {
                    ReportOptions1.lstGroupBy.SelectedValue = "Department";
                }
                if (chart.LabelCol == "Group")
                {
                    ReportOptions1.lstGroupBy.SelectedValue = "Group";
                }
                if (chart.LabelCol == "User")
                {
                    ReportOptions1.lstGroupBy.SelectedValue = "User";
                }
                ReportOptions1.lstChartList.SelectedValue = ReportUpdater.DetermineChart(chart.ChartType);
                string val1 = "";
                // The first Y column sets Value1 and the second sets Value2. When there are no Y
                // columns, neither selection changes.
                if (chart.YDataItem.Column.Count > 0)
                {
                    val1 = chart.YDataItem.Column[0];
                }
                if (chart.YDataItem.Column.Count >= 2)
                {
                    string val2 = chart.YDataItem.Column[1];
                    ReportOptions1.lstValue1.SelectedValue = val1;
                    ReportOptions1.lstValue2.SelectedValue = val2;
                }
                else if (chart.YDataItem.Column.Count == 1)
                {
                    ReportOptions1.lstValue1.SelectedValue = val1;
                }
            }

            ReportHelper.PostCreateReport(Rpt); 

        }//end InitializeReportConsole
        #endregion

        /// <summary>
        /// Updates the report that was intially created with the default options, with any current values required.  
        /// </summary>
        /// <param name="Rpt">The intially created report</param>
        private void UpdateReportDefinition(Report Rpt)
        {
            string mRows = "";
            string sOrder = "";
            string sList = "";
            string cList = "";
            string val1 = "";
            string val2 = "";
            string gBy = "";
            string filter = "";

            if (ReportOptions1.lstMaxRows.Visible)
            {
                mRows = ReportOptions1.lstMaxRows.SelectedValue;
            }
            if (ReportOptions1.lstSortOrder.Visible)
            {
                sOrder = ReportOptions1.lstSortOrder.SelectedValue;
            }
            if (ReportOptions1.lstSortList.Visible)
            {
                sList = ReportOptions1.lstSortList.SelectedValue;
            }
            if (ReportOptions1.lstChartList.Visible)
            {
                cList = ReportOptions1.lstChartList.SelectedValue;
            }
            if (ReportOptions1.lstValue1.Visible)
            {
                val1 = ReportOptions1.lstValue1.SelectedValue;
            }
            if (ReportOptions1.lstValue2.Visible)
            {
                val2 = ReportOptions1.lstValue2.SelectedValue;
            }
            if (ReportOptions1.lstGroupBy.Visible)
            {
                gBy = ReportOptions1.lstGroupBy.SelectedValue;
            }
            if (ReportOptions1.lstFilterBy.Visible)
            {
                filter = ReportOptions1.lstFilterBy.SelectedValue;
            }
            // The result is assigned only to the local parameter, so any changes made to Rpt must
            // come from UpdateReportConfig acting on the object it was given.
            Rpt = ReportHelper.UpdateReportConfig(Rpt, mRows, sList, sOrder, cList, val1, val2, gBy, filter); 

        }//end UpdateReportDefinition

        #endregion Region Report Code

        #region Icon Pass On Variables
        /// <summary>
        /// Builds the client-side scripts for the icons, using the active identifier and type. When
        /// a custom or favourite report is shown, the add-favourite icon is hidden. When the filter
        /// type is None, the filter icon is hidden.
        /// </summary>
        private void SetupIconBarOnClicks()
        {
            string rptType = "";
            string rptId = "";
            if (ReportID != Guid.Empty)
            {
                rptType = "reportitem";
                rptId = ReportID.ToString("n");
            }
            else if (CustomReportID != 0)
            {
                rptType = "custom";
                DisableFavoritesButton();
                rptId = CustomReportID.ToString();
            }
            else if (FavoriteReportID != 0)
            {
                rptType = "favorite";
                DisableFavoritesButton();
                rptId = FavoriteReportID.ToString();
            }

            if (FilterProperties1.ShowFilter == FilterTypes.None)
            {
                FilterIcon.Enabled = false;
                FilterIcon.Visible = false;
            }

            //Disable Email If No Enterprise
            if (!HasEnterpriseFunctionality)
            {
                EmailIcon.Enabled = false;
                EmailIcon.Visible = false;
            }
            else
            {
               EmailIcon.ClientSideScriptOnClick = "javascript:EmailReportPopup('" + rptId + "', '" + rptType + "');";
            }

            AddFavoritesIcon.ClientSideScriptOnClick = "javascript:AddFavoritePopup('" + rptId + "')";
            PrinterIcon.ClientSideScriptOnClick = "javascript:PrintReport('" + rptType + "', '" + rptId + "');";
            ExportIcon.ClientSideScriptOnClick = "javascript:ExportReportPopup('" + rptId + "', '" + rptType + "');"; 
        }
        private void DisableFavoritesButton()
        {
            AddFavoritesIcon.Enabled = false;
            AddFavoritesIcon.Visible = false;
        }
        #endregion

        private void ValidatePermissions()
        {
            //  Not authorized to get there. Send back to default page.
            var reportId = Request.QueryString["reportId"] ?? "";
            if(!HasEnterpriseFunctionality)
            {
                // Custom reports require enterprise functionality. Only the presence of the
                // "customId" key is tested, not its value.
                if (Request.QueryString["customId"] != null)
                    Response.Redirect("~/Default.aspx");

                if (ReportHelper.IsEnterpriseOnlyReport(reportId))
                    Response.Redirect("~/Default.aspx");
            }

            if (!HelperClasses.UserHelper.ManagementUser.HasPermission(reportId))
            {
                Response.Redirect("~/Default.aspx");
            }
        }

        #region Filter Stuff
        /// <summary>
        /// Business log for what happens when someone clicks the Filter button.
        /// </summary>
        /// <param name="sender">Used</param>
        /// <param name="e">Used</param>
        protected void btnApply_Click(object sender, EventArgs e)
        {
            // Clears the literal before regenerating, for the same reason as the timer tick:
            // report output is appended.
            litReport.Text = "";
            ReportOptions1.GetReport();
        }
        #endregion

        #region Helper Properties
        /// <summary>
        /// Stored in session under "LastReportTypeView", so it persists across pages in the same
        /// session. It returns an empty string before the first set.
        /// </summary>
        public string ReportType
        {
            get
            {
                return (Session["LastReportTypeView"] != null ? Session["LastReportTypeView"].ToString() : "");
            }
            set
            {
                Session["LastReportTypeView"] = value;
            }
        }
        /// <summary>
        /// Holds the last rendered report HTML under "LastPrintReportCode". It returns an empty
        /// string when nothing has been rendered yet in the session.
        /// </summary>
        public string PrintCode
        {
            get
            {
                return (Session["LastPrintReportCode"] != null ? Session["LastPrintReportCode"].ToString() : "");
            }
            set
            {
                Session["LastPrintReportCode"] = value;
            }
        }
        protected ReportOptions ReportOptions1
        {
            get
            {
                return ReportOptionsControl;
            }
        }
        public string VPath
        {
            get
            {
                return EvbeDex.Web.WebPath.VirtualAppPathNS;
            }
        }
        public string CommonCssHref
        {
            get
            {
                return EvbeDex.Web.HttpHandlers.CommonCssHandler.GetCommonCssFile(this.Page, "SM5;SV5");
            }
        }
        #endregion Helper Proerties
}

}
