/*
 * Edits the settings of one report item, which is either a custom report item kept in the session
 * settings shared with frmCustomReport, or a saved favorite report chosen by a favorite id in the
 * query string. On first load it fills the report list with the reports the user has permission
 * for, then ReportItemChanged rebuilds the option dropdowns from the selected report's definition
 * and, in edit mode, restores the stored values. When the report changes on a postback, the same
 * method applies the definition's defaults instead. Saving copies the values of the visible
 * controls into the entity. A custom item is updated in place, or a new one is added to the
 * session settings, while a favorite is saved through its entity; either way the user is then sent
 * back to the list page. Several properties read query or session state lazily and use the
 * sentinels -1 and -2 to record that they have not yet been read in this request.
 */
using System;
using System.Collections.Generic;
using System.Web;
using EvbeDex.ReportEngine;
using EvbeDex.ReportEngine.Definition;
using System.Web.UI.WebControls;
using System.Web.UI;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Translation;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Reports
{
    public partial class frmCustomReportItem : BridaNix.MRS.HelperClasses.CustomPage
    {
        #region private fields
        /// <summary>
        /// The value -1 means the query string has not been read yet. IsFavoriteReport fills it on
        /// first use, and any value above zero puts the page in favorite mode.
        /// </summary>
        private int FavoriteID = -1;
        /// <summary>
        /// Kept separate from the container field so that a null result is cached as well, and the
        /// session lookup runs at most once per request.
        /// </summary>
        private bool _riContainerRetrieved = false;
        /// <summary>
        /// The value -2 means not parsed yet; after parsing, -1 stands for a missing or unparseable
        /// reportIndex.
        /// </summary>
        int _reportItemIndex = -2;
        private frmCustomReport.ReportItemContainer _riContainer;
        private frmCustomReport.SessionCustomReportSettings _instance = null;
        #endregion

        #region private properties
        /// <summary>
        /// This is the plain negation of favorite mode, so a brand-new custom item (no favoriteId
        /// and no reportIndex) also counts as a report item.
        /// </summary>
        private bool IsReportItem
        {
            get { return !IsFavoriteReport; }
        }

        private bool IsFavoriteReport
        {
            get
            {
                if (FavoriteID == -1)
                {
                    FavoriteID = GetQueryInt("favoriteId");
                }
                return FavoriteID > 0;
            }
        }

        /// <summary>
        /// Example: reportIndex=3 with a container stored at index 3 gives edit mode. With no
        /// reportIndex the index is -1, RIContainer stays null, and the page creates a new item
        /// unless it is in favorite mode.
        /// </summary>
        private bool IsEditMode
        {
            get { return (RIContainer != null) || IsFavoriteReport; }
        }

        private frmCustomReport.ReportItemContainer RIContainer
        {
            get
            {
                // Negative indexes skip the session lookup, leaving the container null but still
                // marked as retrieved.
                if (!_riContainerRetrieved)
                {
                    if (ReportItemIndex >= 0)
                    {
                        _riContainer = Instance.GetReportItemContainer(ReportItemIndex);
                    }
                    _riContainerRetrieved = true;
                }
                return _riContainer;
            }
        }

        private int ReportItemIndex
        {
            get
            {
                if (_reportItemIndex == -2)
                {
                	string rptIndexString = Request.QueryString["reportIndex"] ?? "-1";
                    // TryParse sets its out value to 0 on failure, so the reset below is needed.
                    // Without it, reportIndex=abc would become index 0 and silently edit the first
                    // report item.
                    if (!Int32.TryParse(rptIndexString, out _reportItemIndex))
                    {
                        _reportItemIndex = -1;
                    }
                }
                return _reportItemIndex;
            }
        }

        /// <summary>
        /// The id is taken from ViewState first, then from the sguid query value, and otherwise
        /// from a fresh Guid. Writing it back to ViewState keeps later calls and postbacks on the
        /// same session settings instance.
        /// </summary>
        public Guid InstanceID
        {
            get
            {
                Guid id = Guid.NewGuid();

                string _guid = ViewState["sguid"] as string ?? "";

                if (_guid.Length > 0)
                    id = new Guid(_guid);
                else if (Request.QueryGuid("sguid") != null)
                    id = Request.QueryGuid("sguid").GetValueOrDefault();

                ViewState["sguid"] = id.ToString();

                return id;
            }
        }

        /// <summary>
        /// Cached per request, so every member of the page works against the same settings object
        /// for the given InstanceID.
        /// </summary>
        private frmCustomReport.SessionCustomReportSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = frmCustomReport.SessionCustomReportSettings.GetInstance(InstanceID);
                }
                return _instance;
            }
        }
        #endregion

        #region accessors
        protected override void OnInit(EventArgs e)
        {
            // The handlers are attached before base.OnInit so they are in place before the page's
            // load and postback events are raised.
            btnCancel.Click += new EventHandler(btnCancel_Click);
            btnSave.Click += new EventHandler(btnSave_Click);
            ddlReportItem.SelectedIndexChanged += new EventHandler(drpReportItem_SelectedIndexChanged);
            this.Load += Page_Load;
            
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(string) ends the response, so nothing below runs for users without
            // enterprise functionality.
            if (!HasEnterpriseFunctionality)
                Response.Redirect("~/Default.aspx");

            // Reassigning here replaces any value that IsFavoriteReport cached earlier, so the
            // rest of the request uses this reading of the query string.
            FavoriteID = GetQueryInt("favoriteID");

            if (!IsPostBack)
            {
                if (IsFavoriteReport)
                {
                    btnSave.ImageFile = "Save.png";
                    btnSave.ResourceIDGlobal = "@Save";
                }
                // The order matters: the report list must exist before ReportItemChanged can
                // select a report in it and build the options for that report.
                AddReportItems();
                ReportItemChanged();
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Adds the reports that will be available to report engine will be available to the user, limits visibility according to the user's permissions
        /// </summary>
        private void AddReportItems()
        {
            // The date range is offered only for favorites; custom report items carry no date
            // range field.
            if (IsFavoriteReport)
            {
                ddlDateRange.Visible = true;
                ddlDateRange.Items.Add(new ListItem(GlobalStrings.Today, "Today"));
                ddlDateRange.Items.Add(new ListItem(GlobalStrings.Yesterday, "Yesterday"));
                ddlDateRange.Items.Add(new ListItem(GlobalStrings.Last7Days, "Last7Days"));
                ddlDateRange.Items.Add(new ListItem(GlobalStrings.Last30Days, "Last30Days"));
                ddlDateRange.Items.Add(new ListItem(GlobalStrings.WeekToDate, "WeekToDate"));
                ddlDateRange.Items.Add(new ListItem(GlobalStrings.MonthToDate, "MonthToDate"));
                ddlDateRange.Items.Add(new ListItem(GlobalStrings.QuarterToDate, "QuarterToDate"));
                ddlDateRange.Items.Add(new ListItem(GlobalStrings.YearToDate, "YearToDate"));
                ddlDateRange.Items.Add(new ListItem(GlobalStrings.LastWeek, "LastWeek"));
                ddlDateRange.Items.Add(new ListItem(GlobalStrings.LastMonth, "LastMonth"));
                ddlDateRange.Items.Add(new ListItem(GlobalStrings.LastQuarter, "LastQuarter"));
                ddlDateRange.Items.Add(new ListItem(GlobalStrings.LastYear, "LastYear"));
                ddlDateRange.SelectedIndex = 2; // last7days by default
            }
            string rptLevel = "System";
            List<ListItem> selectionOptions = ReportingEngine.GetReportListItems(true, "reportLevel", rptLevel, "ChooseOne");
            foreach (ListItem li in selectionOptions)
            {
                if (!string.IsNullOrEmpty(li.Value))
                {
                    try
                    {
                        // Report ids are normalized to 32 uppercase hex digits without hyphens,
                        // the same form used when an existing item's report is selected and when
                        // permissions are checked. A value that is not a Guid fails to parse and
                        // is left unchanged.
                        li.Value = new Guid(li.Value).ToString("n").ToUpperInvariant();
                    }
                    catch { }
                }

                // Entries with an empty value, such as the choose-one placeholder, are always
                // kept. Every other entry is added only if the management user has the permission
                // named by its normalized value.
                if (string.IsNullOrEmpty(li.Value) || UserHelper.ManagementUser.HasPermission(li.Value))
                    ddlReportItem.Items.Add(li);
            }
        }
        #endregion

        #region events
        /// <summary>
        /// Creates/updates the ReportItemContainer that was stored in session, then goes back to frmCustomReport.aspx
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            // Validation runs first. A failed save is reported through ResultFailure and keeps the
            // user on the page instead of redirecting.
            if (!ValidateSettings()) return;

            string errorText = "";
            if (!TrySave(out errorText))
            {
                ResultFailure = errorText;
                return;
            }

            // Cancel uses the same mode check, so both buttons return to the page the user came
            // from.
            if (IsReportItem)
            {
                RedirectToCustomReportPage();
            }
            else
            {
                RedirectToFavoriteReportsPage();
            }
        }

        /// <summary>
        /// Goes back to frmCustomReport.aspx without saving changes made in this page
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (IsReportItem)
            {
                RedirectToCustomReportPage();
            }
            else
            {
                RedirectToFavoriteReportsPage();
            }
        }

        protected void drpReportItem_SelectedIndexChanged(object sender, EventArgs e)
        {
            ReportItemChanged();
        }

        /// <summary>
        /// Rebuilds every option dropdown for the selected report. On first load it also restores
        /// stored values, which needs the report selection made first. On a postback, which here
        /// means the report was changed, it applies the definition's table and chart defaults
        /// instead.
        /// </summary>
        private void ReportItemChanged()
        {
            // The display name is updated before anything else so that it follows the newly
            // selected report unless the user typed a name of their own.
            ChangeNameText();

            Report report = new Report();
            //The only time these dropboxes wont be filled on a postback is if you enter edit mode and switch ddlReportItem.     
            if (!IsPostBack && IsEditMode)
            {
                if (IsReportItem)
                {
                    ddlReportItem.SelectedValue = RIContainer.reportItem.ReportItemGuid.ToString("n").ToUpperInvariant();
                }
                else if (IsFavoriteReport)
                {
                    FavoriteReportEntity fr = FavoriteReportEntity.Get(FavoriteID);
                    if (fr != null)
                    {
                        ddlReportItem.SelectedValue = fr.ReportItemGuid.ToString("n").ToUpperInvariant();
                    }
                }
            }
            // This call replaces the empty Report created above; the lookup uses the selected
            // value, which may have just been set from the stored item.
            report = ReportingEngine.GetReport(ddlReportItem.SelectedValue);
            // Clearing and hiding everything first keeps options from a previously selected report
            // from lingering. Visible then marks which options this report offers, and both the
            // restore code and the save methods test it.
            ClearAll();
            // No report chosen yet ("Choose one"): no options to offer.
            if (report == null)
                return;
            //Populate and display dropboxes according to user selection
            for (int x = 0; x < report.UsedDefinition.RptOptions.Count; x++)
            {
                // Invisible options are skipped, so their dropdowns stay hidden and the save
                // methods do not write those fields from the form.
                if (report.UsedDefinition.RptOptions[x].Visible)
                {
                    for (int i = 0; i < report.UsedDefinition.RptOptions[x].Values.Count; i++)
                    {
                        // Each value of an option becomes one item in the matching dropdown;
                        // option names not listed here are ignored.
                        switch (report.UsedDefinition.RptOptions[x].Name)
                        {
                            case "MaxRows":
                                ddlRows.Visible = true;
                                // The raw value serves as both text and value, and at save it is
                                // read back with int.Parse.
                                ddlRows.Items.Add(report.UsedDefinition.RptOptions[x].Values[i]);
                                break;
                            case "Sort":
                                ddlSortBy.Visible = true;
                                ddlSortBy.Items.Add(new ListItem(ReportingEngine.GetReportTitle(report, report.UsedDefinition.RptOptions[x].Values[i]), report.UsedDefinition.RptOptions[x].Values[i]));
                                break;
                            case "SortOrder":
                                ddlSortOrder.Visible = true;
                                // The label comes from a global string key made of "@" plus the
                                // value with its spaces removed, for example "Ascending" gives
                                // "@Ascending".
                                ddlSortOrder.Items.Add(new ListItem(GlobalString("@" + report.UsedDefinition.RptOptions[x].Values[i].Replace(" ", "")), report.UsedDefinition.RptOptions[x].Values[i]));
                                break;
                            case "Chart":
                                ddlChart.Visible = true;
                                ddlChart.Items.Add(new ListItem(GlobalString("@" + report.UsedDefinition.RptOptions[x].Values[i].Replace(" ", "")), report.UsedDefinition.RptOptions[x].Values[i]));
                                break;
                            case "Value1":
                                ddlValue1.Visible = true;
                                ddlValue1.Items.Add(new ListItem(ReportingEngine.GetReportTitle(report, report.UsedDefinition.RptOptions[x].Values[i]), report.UsedDefinition.RptOptions[x].Values[i]));
                                break;
                            case "Value2":
                                ddlValue2.Visible = true;
                                ddlValue2.Items.Add(new ListItem(ReportingEngine.GetReportTitle(report, report.UsedDefinition.RptOptions[x].Values[i]), report.UsedDefinition.RptOptions[x].Values[i]));
                                break;
                            case "GroupBy":
                                ddlGroupBy.Visible = true;
                                // The single CustomFieldValue entry expands into one item per
                                // cached custom field, each valued "CustomFieldValue|" plus the
                                // field id. Without enterprise functionality, continue skips to
                                // the option's next value.
                                if (report.UsedDefinition.RptOptions[x].Values[i] == "CustomFieldValue")
                                {
                                    if (!HasEnterpriseFunctionality)
                                        continue;

                                    foreach (CustomDataFieldEntity cdfe in CustomDataFieldCache.GetAll())
                                    {
                                        string displayName = GlobalStringNoReplaceIfNotPresent(cdfe.DisplayName);
                                        ddlGroupBy.Items.Add(new ListItem(string.Format(GlobalStrings.GroupByFormatter_CustomField, displayName), "CustomFieldValue|" + cdfe.CustomFieldID));
                                    }
                                }
                                else
                                    ddlGroupBy.Items.Add(new ListItem(GlobalString("~Reporting_" + report.UsedDefinition.RptOptions[x].Values[i].Replace(" ", "")), report.UsedDefinition.RptOptions[x].Values[i]));
                                break;
                            case "FilterBy":
                                ddlFilterBy.Visible = true;
                                // Several FilterBy values share one list, so the None item with an
                                // empty value is added only before the first of them.
                                if (ddlFilterBy.Items.Count == 0)
                                {
                                    ddlFilterBy.Items.Add(new ListItem(GlobalStrings.None, ""));
                                }
                                // The filter values are encoded with a type prefix: "D|dept",
                                // "G|dept|group" or "U|user". For example, group 9 in department 4
                                // is stored as "G|4|9" and listed, indented with "|-- ", right
                                // after its department.
                                switch (report.UsedDefinition.RptOptions[x].Values[i].ToLowerInvariant())
                                {
                                    case "department":
                                        foreach (DepartmentEntity de in DepartmentEntity.GetAll())
                                        {
                                            if (!de.IsInternal && !de.IsDeleted)
                                            {
                                                ddlFilterBy.Items.Add(new ListItem(TranslationHelper.GetTranslation(de.DisplayName), "D|" + de.DepartmentID));
                                            }
                                        }
                                        break;
                                    case "group":
                                        foreach (DepartmentEntity de in DepartmentEntity.GetAll())
                                        {
                                            if (!de.IsInternal && !de.IsDeleted)
                                            {
                                                ddlFilterBy.Items.Add(new ListItem(TranslationHelper.GetTranslation(de.DisplayName), "D|" + de.DepartmentID));
                                                foreach (GroupEntity ge in GroupCache.GetByDepartment(de.DepartmentID))
                                                {
                                                    if (!ge.IsInternal && !ge.IsDeleted)
                                                    {
                                                        ddlFilterBy.Items.Add(new ListItem("|-- " + TranslationHelper.GetTranslation(ge.GroupName), "G|" + de.DepartmentID + "|" + ge.GroupID));
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    case "user":
                                        foreach (UserEntity ue in UserCache.GetAllAgents())
                                        {
                                            // The queue pseudo-user and deleted users are left out
                                            // of the user filter.
                                            if (ue.UserID != UserEntity.User_Queue && !ue.IsDeleted)
                                            {
                                                ddlFilterBy.Items.Add(new ListItem(string.Format(GlobalStrings.UserDropdownFormatter, ue.NameForReports), "U|" + ue.UserID));
                                            }
                                        }
                                        break;
                                }
                                break;
                           
                        }
                    }
                }
            }

            //Populates the dropboxes if editing an existing Report Item
            if (!IsPostBack)
            {
                if (IsEditMode)
                {
                    if (IsReportItem)
                    {
                        // RIContainer cannot be null here, because edit mode without favorite mode
                        // means the container lookup succeeded.
                        CustomReportItemEntity cri = RIContainer.reportItem;
                        ddlReportItem.SelectedValue = cri.ReportItemGuid.ToString("n").ToUpperInvariant();
                        if (txtDisplayName.Visible)
                        {
                            txtDisplayName.Text = cri.DisplayName;
                        }
                        if (ddlRows.Visible)
                        {
                            // A MaxRows of null is shown as "0", so it matches only if the report
                            // offers a "0" row option.
                            ddlRows.SelectedValue = cri.MaxRows.GetValueOrDefault(0).ToString();
                        }
                        if (ddlSortBy.Visible && cri.SortBy != null)
                        {
                            // SortBy is stored as "column|D" or "column|A" by the save methods.
                            // For example, "Count|D" selects Count here and Descending below.
                            ddlSortBy.SelectedValue = cri.SortBy.Split('|')[0];
                        }
                        if (ddlSortOrder.Visible && cri.SortBy != null)
                        {
                            // Only an exact "D" means descending; any other suffix restores
                            // Ascending.
                            if (cri.SortBy.Split('|')[1] != "D")
                            {
                                ddlSortOrder.SelectedValue = "Ascending";
                            }
                            else
                            {
                                ddlSortOrder.SelectedValue = "Descending";
                            }
                        }
                        if (ddlChart.Visible)
                        {
                            ddlChart.SelectedValue = cri.ChartType;
                        }
                        // ChartColumns holds "value1|value2" as joined at save; each part is
                        // restored only into a dropdown this report shows.
                        if (cri.ChartColumns != null)
                        {
                            if (ddlValue1.Visible)
                            {
                                ddlValue1.SelectedValue = cri.ChartColumns.Split('|')[0];
                            }
                            if (ddlValue2.Visible)
                            {
                                ddlValue2.SelectedValue = cri.ChartColumns.Split('|')[1];
                            }
                        }
                        if (ddlGroupBy.Visible && cri.GroupBy != null)
                        {
                            // Can happen if the user had (and saved) custom fields groupbys, then loses EF license
                            if (!HasEnterpriseFunctionality && cri.GroupBy.StartsWith("CustomFieldValue|"))
                            {
                                // A saved custom-field grouping cannot be shown without enterprise
                                // functionality, so the selection falls back to "User" if present,
                                // otherwise to the first item.
                                if (ddlGroupBy.Items.FindByValue("User") != null)
                                    ddlGroupBy.SelectedValue = "User";
                                else
                                    ddlGroupBy.SelectedIndex = 0;
                            }
                            else
                                ddlGroupBy.SelectedValue = cri.GroupBy;
                        }
                        if (ddlFilterBy.Visible && cri.FilterBy != null)
                        {
                            // FilterBy uses the same prefixed encoding that the filter items are
                            // built with, so a saved "U|7" reselects that user's item.
                            ddlFilterBy.SelectedValue = cri.FilterBy;
                        }
                    }
                    else if (IsFavoriteReport)
                    {
                        FavoriteReportEntity fr = FavoriteReportEntity.Get(FavoriteID);
                        if (txtDisplayName.Visible)
                        {
                            txtDisplayName.Text = fr.DisplayName;
                        }
                        if (ddlDateRange.Visible)
                        {
                            ddlDateRange.SelectedValue = fr.DateRange;
                        }
                        if (ddlRows.Visible)
                        {
                            // As for report items, a missing MaxRows is restored as "0".
                            ddlRows.SelectedValue = fr.MaxRows.GetValueOrDefault(0).ToString();
                        }
                        if (ddlSortBy.Visible && fr.SortBy != null)
                        {
                            ddlSortBy.SelectedValue = fr.SortBy.Split('|')[0];
                        }
                        if (ddlSortOrder.Visible && fr.SortBy != null)
                        {
                            if (fr.SortBy.Split('|').Length > 1)
                            {
                                if (fr.SortBy.Split('|')[1] != "D")
                                {
                                    ddlSortOrder.SelectedValue = "Ascending";
                                }
                                else
                                {
                                    ddlSortOrder.SelectedValue = "Descending";
                                }
                            }
                            else //the 2nd defaults to "D" this is so that we do not cause errors with legacy Favorites
                            {
                                ddlSortOrder.SelectedValue = "Descending";
                            }
                        }
                        if (ddlChart.Visible)
                        {
                            ddlChart.SelectedValue = fr.ChartType;
                        }
                        if (fr.ChartColumns != null)
                        {
                            if (ddlValue1.Visible)
                            {
                                ddlValue1.SelectedValue = fr.ChartColumns.Split('|')[0];
                            }
                            if (ddlValue2.Visible)
                            {
                                ddlValue2.SelectedValue = fr.ChartColumns.Split('|')[1];
                            }
                        }
                        if (ddlGroupBy.Visible && fr.GroupBy != null)
                        {
                            if (!HasEnterpriseFunctionality && fr.GroupBy.StartsWith("CustomFieldValue|"))
                            {
                                if (ddlGroupBy.Items.FindByValue("User") != null)
                                    ddlGroupBy.SelectedValue = "User";
                                else
                                    ddlGroupBy.SelectedIndex = 0;
                            }
                            else
                                ddlGroupBy.SelectedValue = fr.GroupBy;
                        }
                        //If the existing favorite has a filter, and the report has filter options, set the value
                        if (ddlFilterBy.Visible && fr.FilterBy != null)
                        {
                            ddlFilterBy.SelectedValue = fr.FilterBy;
                        }
                    }
                }
            }
            else // Postback
            {
                //don't allow the default to be selected
                foreach (ReportTableConfig tc in report.UsedDefinition.TableConfig)
                {
                    if (ddlRows.Visible)
                    {
                        ddlRows.SelectedValue = tc.DefaultRows;
                    }
                    if (ddlSortBy.Visible)
                    {
                        // A sort of "DEFAULT" in any letter case selects the first sort item
                        // rather than a named column.
                        if (tc.Sort.ToUpper() == "DEFAULT")
                        {
                            ddlSortBy.SelectedIndex = 0;
                        }
                        else
                        {
                            ddlSortBy.SelectedValue = tc.Sort;
                            // Only a sort order equal to "desc" selects Descending; anything else,
                            // including an empty value, gives Ascending.
                            if (tc.SortOrder.EqualsInvariant("desc"))
                            {
                                ddlSortOrder.SelectedValue = "Descending";
                            }
                            else
                            {
                                ddlSortOrder.SelectedValue = "Ascending";
                            }
                        }
                    }
                }
                // Chart configs run after table configs, so a chart's sort settings override those
                // taken from the tables.
                foreach (ReportChartConfig tc in report.UsedDefinition.ChartConfig)
                {
                    //don't allow the default to be selected
                    if (ddlSortBy.Visible)
                    {
                        if (tc.Sort.ToUpper() == "DEFAULT")
                        {
                            ddlSortBy.SelectedIndex = 0;
                        }
                        else
                        {
                            ddlSortBy.SelectedValue = tc.Sort;
                            if (tc.SortOrder.EqualsInvariant("desc"))
                            {
                                ddlSortOrder.SelectedValue = "Descending";
                            }
                            else
                            {
                                ddlSortOrder.SelectedValue = "Ascending";
                            }
                        }
                    }
                    if (ddlChart.Visible)
                    {
                        // The chart type in the definition is translated through
                        // ReportUpdater.DetermineChart before it is matched against the dropdown
                        // values.
                        ddlChart.SelectedValue = ReportUpdater.DetermineChart(tc.ChartType);
                    }
                    string chartValue = tc.YDataItem.Column[0];
                    // The first one or two Y columns prefill the value dropdowns; these
                    // assignments do not check whether the dropdowns are visible.
                    if (tc.YDataItem.Column.Count >= 2)
                    {
                        string chartValue2 = tc.YDataItem.Column[1];

                        ddlValue1.SelectedValue = chartValue;
                        ddlValue2.SelectedValue = chartValue2;
                    }
                    else if (tc.YDataItem.Column.Count == 1)
                    {
                        ddlValue1.SelectedValue = chartValue;
                    }
                }
                // With more than two group-by entries the third one, at index 2, becomes the
                // default; with two or fewer the first one stays selected.
                if (ddlGroupBy.Items.Count > 2)
                {
                    ddlGroupBy.SelectedIndex = 2;
                }
            }
        }

        

        /// <summary>
        /// If the txtDisplayName matches a value in the list or is empty, then set the text to the appropriate name
        /// </summary>
        private void ChangeNameText()
        {
            // The name is replaced only when it is empty or exactly matches some report's text,
            // meaning the user has not typed a custom name. For example, with the name "Calls"
            // matching a listed report, switching reports copies in the new report's text, while a
            // name like "My calls" is kept.
            if (!string.IsNullOrEmpty(ddlReportItem.SelectedValue))  //if not items exist, do not attempt to change the name
            {
                ListItem li = ddlReportItem.Items.FindByText(txtDisplayName.Text);
                // The check for non-empty text keeps a placeholder entry with empty text from
                // counting as a match.
                if ((li != null && li.Text != "") || (txtDisplayName.Text == ""))
                {
                    txtDisplayName.Text = ddlReportItem.SelectedItem.Text;
                }
            }
        }

        /// <summary>
        /// If chart is selected then Value columns should not be empty
        /// </summary>
        private bool TrySave(out string errorText)
        {
            errorText = "";

            // Index 0 stands for "no choice" in the chart and value dropdowns. A chart needs a
            // first value column, so a lone second value is moved up; if there is no value at all,
            // the chart is turned off.
            if (ddlChart.Visible && ddlValue1.Visible &&
                ddlChart.SelectedIndex > 0)
            {
                if (ddlValue1.SelectedIndex == 0)
				{
					if (ddlValue2.Visible && ddlValue2.SelectedIndex != 0)
                    {
                        // Example: Value1 at index 0 and Value2 at index 3 become Value1 at index
                        // 3 and Value2 at index 0. Only the index is copied, not the item value.
                        ddlValue1.SelectedIndex = ddlValue2.SelectedIndex;
                        ddlValue2.SelectedIndex = 0;
                    }
                    else
                    {
                        ddlChart.SelectedIndex = 0;
                    }
                }
            }
            // Favorite mode takes precedence. The result is true on every path through this
            // method.
            if (IsFavoriteReport)
            {
                SaveFavoriteReport();
            }
            else if (IsReportItem)
            {
                SaveCustomReportItem();
            }
            
            return true;
        }

        private void SaveCustomReportItem()
        {
            if (IsEditMode)
            {
                // An existing item is changed in place inside its session container and marked
                // dirty. ClearValues is not called here, so the fields of hidden options keep
                // their old values, except GroupBy and FilterBy, which SetReportItemValues always
                // assigns.
                CustomReportItemEntity cri = RIContainer.reportItem;
                SetReportItemValues(cri);
                RIContainer.isDirty = true;
            }
            else
            {
                CustomReportItemEntity cri = new CustomReportItemEntity();

                // A new item starts with every optional field null and DisplayOrder 0, and its
                // container records that it is dirty and not yet in the database.
                ClearValues(cri);

                frmCustomReport.ReportItemContainer rico = new frmCustomReport.ReportItemContainer
                {
                    reportItem = cri,
                    isDirty = true,
                    isInDatabase = false
                };

                SetReportItemValues(cri);

                // The container is added to the shared session settings only after its values are
                // set, so it never holds a half-filled item.
                Instance.AddReportItemContainer(rico);
            }
        }

        private void SetReportItemValues(CustomReportItemEntity cri)
        {
            // A report must be selected here. The Guid constructor accepts the 32-digit form
            // produced when the report list was built.
            cri.ReportItemGuid = new Guid(ddlReportItem.SelectedValue);
            if (txtDisplayName.Visible)
            {
                cri.DisplayName = txtDisplayName.Text;
            }
            if (ddlRows.Visible)
            {
                cri.MaxRows = int.Parse(ddlRows.SelectedValue);
            }
            if (ddlSortBy.Visible)
            {
                // SortBy is encoded as column plus "|D" or "|A", with the sort order compared
                // without regard to case. For example, Count with Descending gives "Count|D",
                // which the restore code splits again.
                cri.SortBy = ddlSortBy.SelectedValue + "|" + (string.Equals(ddlSortOrder.SelectedValue, "DESCENDING", StringComparison.OrdinalIgnoreCase) ? "D" : "A");
            }
            if (ddlChart.Visible)
            {
                cri.ChartType = ddlChart.SelectedValue;
            }
            if (ddlValue1.Visible)
            {
                // Both values are joined even when the second dropdown is hidden, keeping the
                // "value1|value2" shape the restore code expects.
                cri.ChartColumns = ddlValue1.SelectedValue + "|" + ddlValue2.SelectedValue;
            }
            if (ddlGroupBy.Visible)
            {
                cri.GroupBy = ddlGroupBy.SelectedValue;
            }
            else //Set the groupby to be whatever the default groupBy is for the selected report
            {
                // When the report offers no group-by choice, the report's startingGroupBy custom
                // variable is stored instead. A missing or empty variable stores null.
                var customs = ReportingEngine.GetCustomVariables(ddlReportItem.SelectedValue);
                string startingGroupBy = customs.ContainsKey("startingGroupBy") ? customs["startingGroupBy"] : "";
                if (startingGroupBy == "")
                {
                    cri.GroupBy = null;
                }
                else
                {
                    cri.GroupBy = startingGroupBy;
                }
            }
            if (ddlFilterBy.Visible)
            {
                cri.FilterBy = ddlFilterBy.SelectedValue;
            }
            else
            {
                // Setting null here keeps a filter saved for a previous report from carrying over
                // to a report that has no filter options.
                cri.FilterBy = null;
            }
        }
        /// <summary>
        /// Loads the stored favorite, resets its optional fields and copies in the visible form
        /// values before saving it. ClearValues resets neither DateRange nor DisplayName, so their
        /// old values stay when the matching control is hidden.
        /// </summary>
        private void SaveFavoriteReport()
        {
            FavoriteReportEntity fr = FavoriteReportEntity.Get(FavoriteID);

            ClearValues(fr);

            fr.ReportItemGuid = new Guid(ddlReportItem.SelectedValue);
            if (txtDisplayName.Visible)
            {
                fr.DisplayName = txtDisplayName.Text;
            }
            if (ddlRows.Visible)
            {
                fr.MaxRows = int.Parse(ddlRows.SelectedValue);
            }
            if (ddlDateRange.Visible)
            {
                fr.DateRange = ddlDateRange.SelectedValue;
            }
            if (ddlSortBy.Visible)
            {
                fr.SortBy = ddlSortBy.SelectedValue + "|" + (string.Equals(ddlSortOrder.SelectedValue, "DESCENDING", StringComparison.OrdinalIgnoreCase) ? "D" : "A");
            }
            if (ddlChart.Visible)
            {
                fr.ChartType = ddlChart.SelectedValue;
            }
            if (ddlValue1.Visible)
            {
                fr.ChartColumns = ddlValue1.SelectedValue + "|" + ddlValue2.SelectedValue;
            }
            if (ddlGroupBy.Visible)
            {
                fr.GroupBy = ddlGroupBy.SelectedValue;
            }
            else //Set the groupby to be whatever the default groupBy is for the selected report
            {
                var customs = ReportingEngine.GetCustomVariables(ddlReportItem.SelectedValue);
                string startingGroupBy = customs.ContainsKey("startingGroupBy") ? customs["startingGroupBy"] : "";
                if (startingGroupBy == "")
                {
                    fr.GroupBy = null;
                }
                else
                {
                    fr.GroupBy = startingGroupBy;
                }
            }
            if (ddlFilterBy.Visible)
            {
                fr.FilterBy = ddlFilterBy.SelectedValue;
            }
            else
            {
                fr.FilterBy = null;
            }
            fr.Save();
            // The id is reread after saving, so the rest of the request works with the id the
            // saved entity reports.
            FavoriteID = fr.FavoriteReportID;
        }

        /// <summary>
        /// Sets all of the items to empty and then hides them at once
        /// </summary>
        private void ClearAll()
        {
            // The report list, display name and date range are left alone, so the user's report
            // choice and name survive the rebuild.
            ddlRows.Items.Clear();
            ddlSortBy.Items.Clear();
            ddlSortOrder.Items.Clear();
            ddlChart.Items.Clear();
            ddlValue1.Items.Clear();
            ddlValue2.Items.Clear();
            ddlGroupBy.Items.Clear();
            ddlFilterBy.Items.Clear();

            ddlRows.Visible = false;
            ddlSortBy.Visible = false;
            ddlSortOrder.Visible = false;
            ddlChart.Visible = false;
            ddlValue1.Visible = false;
            ddlValue2.Visible = false;
            ddlGroupBy.Visible = false;
            ddlFilterBy.Visible = false;
        }

        /// <summary>
        /// ReportItemGuid and DisplayName are not reset here; the save path assigns the report id
        /// right afterwards.
        /// </summary>
        private void ClearValues(CustomReportItemEntity cri)
        {
            cri.ChartColumns = null;
            cri.ChartType = null;
            cri.FilterBy = null;
            cri.GroupBy = null;
            cri.MaxRows = null;
            cri.SortBy = null;
            cri.DisplayOrder = 0;
        }

        private void ClearValues(FavoriteReportEntity fr)
        {
            fr.ChartColumns = null;
            fr.ChartType = null;
            fr.FilterBy = null;
            fr.GroupBy = null;
            fr.MaxRows = null;
            fr.SortBy = null;
        }
        /// <summary>
        /// Redirects the user to frmCustomReport.aspx and passes along the appropriate guid to retrieve session settings.
        /// </summary>
        private void RedirectToCustomReportPage()
        {
            // The sguid carries the id of the shared session settings back, and tab=rigrid is
            // passed along in the same query string.
            string url = "frmCustomReport.aspx?sguid={0}&tab=rigrid";
            string redirectUrl = string.Format(url, Instance.guid);

            Response.Redirect(redirectUrl);
        }

        private void RedirectToFavoriteReportsPage()
        {
            // The favorites page is opened with refresh=true in its query string.
            Response.Redirect("frmFavoriteReports.aspx?refresh=true");
        }
        #endregion
    }
}
