/*
 * Builds an advanced ticket search form and hands the chosen criteria to the ticket list page
 * through the shared TicketSearchParameters.LocalInstance. OnInit rebuilds every drop-down and,
 * when custom fields exist, one FieldControl per custom field on each request, including
 * postbacks. On the first GET, Page_Load fills the controls from the stored search. Clicking
 * search reads the controls into a new parameters object, stores it, and redirects to
 * frmTickets.aspx in advsearch mode. The list values are encoded strings ("dept:group",
 * pipe-separated status tokens, sort column lists) that the load and save methods must both parse
 * the same way.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.SpecialQueries;
using static BridaNix.Data.Strings.Tickets;
using BridaNix.HelperClasses.Searching;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.UserControls;

namespace BridaNix.MRS.Tickets
{
    public class frmTicketSearch : CustomPage
    {
        protected EvbeDex.Web.Controls.ButtonBarIcon SearchIcon;
        protected EvbeDex.Web.Controls.ButtonBarIcon ClearSearchIcon;
        protected Telerik.Web.UI.RadTabStrip TabStrip;
        protected Telerik.Web.UI.RadTab tabOptions;
        protected Telerik.Web.UI.RadTab tabCustomFields;
        protected Telerik.Web.UI.RadMultiPage MP1;
        protected Telerik.Web.UI.RadPageView PageViewOptions;
        protected TextSetting txtTicketNumber;
        protected TextSetting txtSearchString;
        protected TextSetting txtEmailAddress;
        protected EvbeDex.Web.Controls.DateTimeRangeSetting DateRange;
        protected DropDownSetting ddlDepartmentOrGroup;
        protected DropDownSetting ddlAgent;
        protected DropDownSetting ddlStatus;
        protected DropDownSetting ddlPriority;
        protected DropDownSetting ddlSortResults;
        protected DropDownSetting ddlMaxResults;
        protected Telerik.Web.UI.RadPageView PageViewCustomFields;
        protected SettingsContainer SettingsContainerCF;

        /// <summary>
        /// Keyed by CustomFieldID. It is filled only by LoadCustomFields, so it stays empty when
        /// the custom fields tab is hidden, and the custom field loops in LoadPreviousSearch and
        /// SaveSearchParameters then do nothing.
        /// </summary>
        private readonly Dictionary<int, FieldControl> FieldControls = new Dictionary<int, FieldControl>();

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // These run in OnInit on every request, so the lists and the dynamically added field
            // controls already exist when ASP.NET applies posted values and view state to them
            // later in the page lifecycle.
            LoadDepartments();
            LoadAgents();
            LoadStatuses();
            LoadPriorities();
            LoadSortResults();
            LoadMaxResults();

            // The custom fields tab and its controls exist only when
            // Global.Settings.CustomFieldsExist is true.
            tabCustomFields.Visible = Global.Settings.CustomFieldsExist;
            if (tabCustomFields.Visible)
                LoadCustomFields();
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            RegisterKeyPressEvents();
            txtTicketNumber.Focus();

            Title = GlobalStrings.AdvancedSearchTickets;

            TabStrip.MultiPageID = MP1.UniqueID;

            // The controls are restored from the stored search only on the first request. On
            // postbacks they keep the values the user posted.
            if (!IsPostBack)
            {
                LoadPreviousSearch();
            }
        }

        public void RegisterKeyPressEvents()
        {
            // Every input gets the same handler. EnterHandler receives a callback that raises the
            // same postback as clicking SearchIcon, which makes the server run SearchIcon_Click.
            txtTicketNumber.TextBox.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            txtSearchString.TextBox.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            txtEmailAddress.TextBox.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            DateRange.DatePicker1.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            ddlDepartmentOrGroup.DropDownList.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            ddlAgent.DropDownList.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            ddlStatus.DropDownList.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            ddlPriority.DropDownList.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            ddlSortResults.DropDownList.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            ddlMaxResults.DropDownList.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
        }

        protected void SearchIcon_Click(object sender, EventArgs e)
        {
            // A fresh object is used so nothing from the earlier search carries over. For example,
            // CustomFields only gets entries for fields filled in now.
            TicketSearchParameters search = new TicketSearchParameters();
            SaveSearchParameters(search);
            // The criteria reach the results page through LocalInstance. The query string carries
            // only the mode and the incoming pagesrc value.
            TicketSearchParameters.LocalInstance = search;
            Response.Redirect("frmTickets.aspx?mode=advsearch&pagesrc=" + Request["pagesrc"]);
        }

        protected void ClearSearchIcon_Click(object sender, EventArgs e)
        {
            // Replaces the stored search with a default one, then refills every control from it,
            // which mostly selects the first item of each list.
            TicketSearchParameters.LocalInstance = new TicketSearchParameters();
            LoadPreviousSearch();
        }

        private void LoadCustomFields()
        {
            foreach (CustomDataFieldEntity realEntity in CustomDataFieldCache.GetAll())
            {
                // DefaultValue is blanked and IgnoreDefaultValue set on the clone, so a search
                // field starts empty instead of showing the field's default.
                CustomDataFieldEntity entity = realEntity.Clone();
                entity.DefaultValue = "";
                entity.IgnoreDefaultValue = true;
                FieldControl fieldControl = new FieldControl(entity);
                fieldControl.InSearchPage = true;
                // The key is the same CustomFieldID that search.CustomFields uses, so
                // LoadPreviousSearch and SaveSearchParameters can match stored values to controls.
                FieldControls[realEntity.CustomFieldID] = fieldControl;
                SettingsContainerCF.Rows.Add(fieldControl);
            }
        }

        private void LoadDepartments()
        {
            // Item values use three encodings that SaveSearchParameters splits on ':': "" for all,
            // "deptID" for a department, and "deptID:groupID" for a group. For example, department
            // 3 with groups 7 and 9 yields "3", "3:7" and "3:9".
            ddlDepartmentOrGroup.Items.Clear();

            // add the "All Departments" item first
            ddlDepartmentOrGroup.Items.Add(new ListItem(GlobalStrings.AllDepartments, ""));

            // get all non-internal departments
            List<DepartmentEntity> depts = DepartmentCache.GetAll();
            // Only groups the current management user may view are offered. A department shows up
            // only if one of these groups belongs to it.
            List<GroupEntity> groups = GroupCache.GetViewableByUser(UserHelper.ManagementUser.UserID, UserHelper.ManagementUser.IsSysAdmin);
            foreach (DepartmentEntity dept in depts)
            {
                if (dept.IsDeleted == false && dept.IsInternal == false)
                {
                    // Makes sure the department item is added once, just before its first
                    // qualifying group, and never for a department that has no qualifying group.
                    bool isDeptAdded = false;

                    foreach (GroupEntity group in groups)
                    {
                        if (group.IsDeleted == false && group.IsInternal == false && group.DepartmentID == dept.DepartmentID)
                        {
                            if (!isDeptAdded)
                            {
                                ListItem deptItem = new ListItem(TranslationHelper.GetTranslation(dept.DisplayName), dept.DepartmentID.ToString());
                                ddlDepartmentOrGroup.Items.Add(deptItem);
                                isDeptAdded = true;
                            }

                            ListItem groupItem = new ListItem(String.Format("{0} / {1}", TranslationHelper.GetTranslation(dept.DisplayName), TranslationHelper.GetTranslation(group.GroupName)), "");
                            groupItem.Value = String.Format("{0}:{1}", dept.DepartmentID, group.GroupID);
                            ddlDepartmentOrGroup.Items.Add(groupItem);
                        }
                    }
                }
            }
        }

        private void LoadAgents()
        {
            ddlAgent.Items.Clear();
            // The queue entry uses UserEntity.User_Queue as its value and sits between "all" ("")
            // and the real agents.
            ddlAgent.Items.Add(new ListItem(GlobalStrings.AllAgents, ""));
            ddlAgent.Items.Add(new ListItem(GlobalStrings.QueueUser, UserEntity.User_Queue.ToString()));
            List<UserEntity> users = UserCache.GetAllAgents();
            foreach (UserEntity a in users)
            {
                // The format places {1} first, so the text reads "UserName - DisplayName".
                ListItem item = new ListItem(String.Format("{1} - {0}", a.DisplayName, a.UserName), a.UserID.ToString());
                ddlAgent.Items.Add(item);
            }
        }

        private void LoadStatuses()
        {
            ddlStatus.Items.Clear();
            ddlStatus.Items.Add(new ListItem(GlobalStrings.AllStatuses, ""));
            // Each value is a pipe-separated token list. SaveSearchParameters turns every token
            // into one of IsOpen, IsActive or IsDeleted, and LoadPreviousSearch maps the flags
            // back to these exact strings, so the two must change together.
            ddlStatus.Items.Add(new ListItem(GlobalStrings.Active, "open|active|notdeleted"));
            ddlStatus.Items.Add(new ListItem(GlobalStrings.Waiting, "open|waiting|notdeleted"));
            ddlStatus.Items.Add(new ListItem(GlobalStrings.ActiveOrWaiting, "open|notdeleted"));
            ddlStatus.Items.Add(new ListItem(GlobalStrings.Closed, "closed|notdeleted"));
            ddlStatus.Items.Add(new ListItem(GlobalStrings.Deleted, "deleted"));
        }

        private void LoadPriorities()
        {
            ddlPriority.Items.Clear();
            ddlPriority.Items.Add(new ListItem(BridaNix.Data.Strings.Tickets.frmTicketSearch.AllPriorities, ""));
            List<TicketPriorityEntity> tpLst = TicketPriorityCache.GetAll();
            foreach (TicketPriorityEntity tp in tpLst)
                ddlPriority.Items.Add(new ListItem(GlobalStringNoReplaceIfNotPresent(tp.DisplayName), tp.TicketPriorityID.ToString()));
        }

        private void LoadSortResults()
        {
            ddlSortResults.Items.Clear();
            // The values are ORDER BY-style column lists that are stored unchanged in SortOrder.
            // Both sort by status, then priority descending, and differ only in the direction of
            // IdleStartTimeUTC.
            ddlSortResults.Items.Add(new ListItem(BridaNix.Data.Strings.Tickets.frmTicketSearch.NewestFirst, "SS.TicketStatusID, SS.TicketPriorityID desc, SS.IdleStartTimeUTC desc"));
            ddlSortResults.Items.Add(new ListItem(BridaNix.Data.Strings.Tickets.frmTicketSearch.OldestFirst, "SS.TicketStatusID, SS.TicketPriorityID desc, SS.IdleStartTimeUTC"));
        }

        private void LoadMaxResults()
        {
            ddlMaxResults.Items.Clear();
            // A ListItem built from text alone has that text as its value too. This is what lets
            // Int32.Parse in SaveSearchParameters and MaxResults.ToString() in LoadPreviousSearch
            // line up.
            ddlMaxResults.Items.Add(new ListItem("50"));
            ddlMaxResults.Items.Add(new ListItem("100"));
            ddlMaxResults.Items.Add(new ListItem("200"));
            ddlMaxResults.Items.Add(new ListItem("500"));
            ddlMaxResults.Items.Add(new ListItem("1000"));
        }

        private void LoadPreviousSearch()
        {
            TicketSearchParameters search = TicketSearchParameters.LocalInstance;

            txtTicketNumber.Text = search.TicketNumber;
            txtSearchString.Text = search.SearchString_StorageOnly;
            txtEmailAddress.Text = search.EmailAddress;

            // Dates are stored in UTC and shown converted to the management user's time zone.
            if (search.DateStartUTC.HasValue)
                DateRange.SelectedDate1 = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(search.DateStartUTC.Value);
            else
                DateRange.SelectedDate1 = null;

            if (search.DateEndUTC.HasValue)
                DateRange.SelectedDate2 = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(search.DateEndUTC.Value);
            else
                DateRange.SelectedDate2 = null;

            // Rebuilds the same "dept:group" or "dept" value that LoadDepartments produced. A
            // group ID is only used when a department ID is also present.
            if (search.GroupID.HasValue && search.DepartmentID.HasValue)
                ddlDepartmentOrGroup.SelectedValue = String.Format("{0}:{1}", search.DepartmentID.Value, search.GroupID.Value);
            else if (search.DepartmentID.HasValue)
                ddlDepartmentOrGroup.SelectedValue = search.DepartmentID.Value.ToString();
            else
                ddlDepartmentOrGroup.SelectedIndex = 0;

            if (search.UserID.HasValue)
                ddlAgent.SelectedValue = search.UserID.Value.ToString();
            else
                ddlAgent.SelectedIndex = 0;

            // The order of checks matters. Deleted is tested first, because the "deleted" option
            // leaves IsOpen null. IsOpen false selects closed whatever IsActive holds. For
            // example, IsOpen true with IsActive false selects "open|waiting|notdeleted".
            if (search.IsDeleted == true)
                ddlStatus.SelectedValue = "deleted";
            else if (search.IsActive == true && search.IsOpen == true)
                ddlStatus.SelectedValue = "open|active|notdeleted";
            else if (search.IsActive == false && search.IsOpen == true)
                ddlStatus.SelectedValue = "open|waiting|notdeleted";
            else if (search.IsActive == null && search.IsOpen == true)
                ddlStatus.SelectedValue = "open|notdeleted";
            else if (search.IsOpen == false)
                ddlStatus.SelectedValue = "closed|notdeleted";
            else
                ddlStatus.SelectedIndex = 0;

            if (search.Priority.HasValue)
                ddlPriority.SelectedValue = search.Priority.Value.ToString();
            else
                ddlPriority.SelectedIndex = 0;

            if (search.SortOrder != null)
                ddlSortResults.SelectedValue = search.SortOrder;
            else
                ddlSortResults.SelectedIndex = 0;

            // Any exception raised while selecting the stored MaxResults is swallowed, leaving the
            // current selection in place.
            try
            {
                ddlMaxResults.SelectedValue = search.MaxResults.ToString();
            }
            catch
            {
            }

            //Clear all
            foreach (FieldControl fieldControl in FieldControls.Values)
                fieldControl.SetValue("");

            //Fill filled cf fields
            foreach (KeyValuePair<int, string> pair in search.CustomFields)
            {
                FieldControl fieldControl;
                if (FieldControls.TryGetValue(pair.Key, out fieldControl))
                    fieldControl.SetValue(pair.Value);
            }
        }

        /// <summary>
        /// Returns null for null or whitespace-only input, otherwise the trimmed text. For example,
        /// "  42 " becomes "42" and "   " becomes null.
        /// </summary>
        private string TrimAndNullValue(string input)
        {
            if (input == null)
                return null;
            input = input.Trim();
            if (input.Length > 0)
                return input;
            return null;
        }

        /// <summary>
        /// Same trimming as TrimAndNullValue, but returns "" where that method returns null.
        /// </summary>
        private string TrimAndNotNullValue(string input)
        {
            if (input == null)
                return "";
            input = input.Trim();
            if (input.Length > 0)
                return input;

            return "";
        }

        private void SaveSearchParameters(TicketSearchParameters search)
        {
            // Blank text boxes become null, which leaves those criteria unset rather than set to
            // "".
            search.TicketNumber = TrimAndNullValue(txtTicketNumber.Text);

            search.SearchString_StorageOnly = TrimAndNullValue(txtSearchString.Text);
            search.EmailAddress = TrimAndNullValue(txtEmailAddress.Text);

            // A token list is built only from non-empty search text, and GetTokenList's result is
            // normalised to a trimmed, non-null string.
            if (!String.IsNullOrEmpty(search.SearchString_StorageOnly))
                search.SearchStringTokenList = TrimAndNotNullValue(SearchHelper.GetTokenList(search.SearchString_StorageOnly, false));
            else
                search.SearchStringTokenList = null;

            if (DateRange.SelectedDate1 == null)
                search.DateStartUTC = null;
            else
                search.DateStartUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(DateRange.SelectedDate1.Value.Date);
            if (DateRange.SelectedDate2 == null)
                search.DateEndUTC = null;
            else
                search.DateEndUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(DateRange.SelectedDate2.Value.Date.AddDays(1).AddMinutes(-1));

            // Splitting "3:7" gives department 3 and group 7. Splitting "3" gives department 3 and
            // no group. Splitting "" yields one empty element, so both IDs become null.
            string[] departmentGroup = ddlDepartmentOrGroup.SelectedValue.Split(new[] { ':' });
            if (departmentGroup.Length == 2)
            {
                search.DepartmentID = Int32.Parse(departmentGroup[0]);
                search.GroupID = Int32.Parse(departmentGroup[1]);
            }
            else if (departmentGroup.Length == 1 && departmentGroup[0].Length > 0)
            {
                search.DepartmentID = Int32.Parse(departmentGroup[0]);
                search.GroupID = null;
            }
            else
            {
                search.DepartmentID = null;
                search.GroupID = null;
            }

            // An empty value means all agents. Otherwise the value is a user ID, which includes
            // the queue pseudo-user.
            if (ddlAgent.SelectedValue.Length > 0)
                search.UserID = Convert.ToInt32(ddlAgent.SelectedValue);
            else
                search.UserID = null;

            // All three flags are reset, so a token that is absent means "no filter". For example,
            // "open|notdeleted" sets IsOpen true and IsDeleted false and leaves IsActive null,
            // while "" matches no case and leaves all three null.
            search.IsDeleted = null;
            search.IsActive = null;
            search.IsOpen = null;
            string status = ddlStatus.SelectedValue.ToLowerInvariant();
            foreach (string token in status.Split('|'))
            {
                switch (token)
                {
                    case "open":
                        search.IsOpen = true;
                        break;
                    case "closed":
                        search.IsOpen = false;
                        break;
                    case "active":
                        search.IsActive = true;
                        break;
                    case "waiting":
                        search.IsActive = false;
                        break;
                    case "notdeleted":
                        search.IsDeleted = false;
                        break;
                    case "deleted":
                        search.IsDeleted = true;
                        break;
                }
            }

            if (ddlPriority.SelectedValue.Length > 0)
                search.Priority = Int32.Parse(ddlPriority.SelectedValue);
            else
                search.Priority = null;

            search.SortOrder = TrimAndNullValue(ddlSortResults.SelectedValue);
            // Parses directly, which relies on the list holding only the fixed numeric items.
            search.MaxResults = Int32.Parse(ddlMaxResults.SelectedValue);

            // Only trimmed, non-empty values are stored. A blank or null custom field adds no
            // entry and so does not filter.
            foreach (KeyValuePair<int, FieldControl> pair in FieldControls)
            {
                string val = pair.Value.GetValue();
                if (val != null)
                {
                    val = val.Trim();
                    if (val.Length > 0)
                        search.CustomFields[pair.Key] = val;
                }
            }
        }
    }
}
