/*
 * Collects call-log search criteria from a form, stores them in
 * CallLogSearchBaseParameters.LocalInstance and redirects to frmCallLogs.aspx in advanced-search
 * mode. OnInit refills the dropdowns and rebuilds one FieldControl per custom field on every
 * request. Page_Load restores the last stored search into the controls only on the first request.
 * btnSearch_Click validates the three date ranges and then copies the controls into a fresh
 * parameters object through SaveSearchParameters. The group dropdown's "d{department}|g{group}"
 * values and "did" attributes tie LoadDepartments, LoadPreviousSearch, SaveSearchParameters and
 * the optgroup script together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvbeDex.Web;
using EvbeDex.HyperControls;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.Data.SpecialQueries;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.Common.Controls;
using System.Web;
using BridaNix.HelperClasses.Translation;
using BridaNix.HelperClasses.Indexing;
using BridaNix.Common;
using BridaNix.Data.Enumerations;

namespace BridaNix.MRS.CallLogs
{
    public partial class frmCallLogSearch : CustomPage
    {
        /// <summary>
        /// Custom-field controls keyed by CustomFieldID, rebuilt in OnInit only when the custom
        /// fields tab is visible; when it is hidden this stays empty and every custom-field loop
        /// below does nothing.
        /// </summary>
        private readonly Dictionary<int, FieldControl> FieldControls = new Dictionary<int, FieldControl>();
        #region Page Events
        /// <summary>
        /// List items are added again on every request, postbacks included, so they already exist
        /// when the posted selections are applied later in the page lifecycle.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Fill out dropdownlists w/ data
            ddlSearchMode.Items.Clear();
            // Only "deleted" is tested in SaveSearchParameters, so any other selected value
            // searches non-deleted call logs.
            ddlSearchMode.Items.Add(GlobalStrings.AllItemsExceptDeleted, "notdeleted");
            ddlSearchMode.Items.Add(GlobalStrings.OnlyDeletedItems, "deleted");

            LoadDepartments();

            LoadAgents();
            LoadMaxResults();

            // Load Custom Fields
            if (tabCustomFields.Visible)
                LoadCustomFields();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Handlers are attached on every request, so Enter keeps submitting the search after
            // postbacks too.
            RegisterKeyPressEvents();

            txtCallNumber.Focus();

            Title = GlobalStrings.AdvancedSearchCallLogs;

            // On a postback the controls keep their posted values instead of being overwritten by
            // the stored search.
            if (!IsPostBack)
            {
                // Load previous search results
                LoadPreviousSearch();
            }
            // Runs on every request, so the department groupings are rebuilt after postbacks as
            // well.
            RegisterGroupListScript();
        }

        public void RegisterKeyPressEvents()
        {
            // Each field gets a key-press handler that passes EnterHandler a callback performing
            // the same postback as btnSearch, so pressing Enter in that field runs
            // btnSearch_Click.
            this.txtCallNumber.TextBox.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(this.btnSearch, "") + "});";
            this.txtSearchString.TextBox.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(this.btnSearch, "") + "});";
            this.txtSubject.TextBox.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(this.btnSearch, "") + "});";
            this.txtPhoneNumber.TextBox.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(this.btnSearch, "") + "});";
            this.DateRange.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(this.btnSearch, "") + "});";
            this.DateRange.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(this.btnSearch, "") + "});";
            this.CreationDateRange.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(this.btnSearch, "") + "});";
            this.CreationDateRange.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(this.btnSearch, "") + "});";
            this.ModifiedDateRange.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(this.btnSearch, "") + "});";
            this.ModifiedDateRange.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(this.btnSearch, "") + "});";
            this.ddlGroup.DropDownList.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(this.btnSearch, "") + "});";
            this.ddlAgent.DropDownList.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(this.btnSearch, "") + "});";
            this.ddlMaxResults.DropDownList.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(this.btnSearch, "") + "});";
        }

        /// <summary>
        /// Validates the search settings such as date range
        /// </summary>
        /// <returns>True if validated, false if it failed</returns>
        private bool ValidateFields()
        {
            // Each range is checked only when both ends are set, and the first inverted range
            // stops the check; a start of day 10 and an end of day 9 fails, while equal days pass.
            if (DateRange.StartDate != null && DateRange.EndDate != null && DateRange.StartDate.Value > DateRange.EndDate.Value)
            {
                ResultFailure = GlobalStrings.DateValidationError;
                return false;
            }
            if (CreationDateRange.StartDate != null && CreationDateRange.EndDate != null && CreationDateRange.StartDate.Value > CreationDateRange.EndDate.Value)
            {
                ResultFailure = GlobalStrings.DateValidationError;
                return false;
            }
            if (ModifiedDateRange.StartDate != null && ModifiedDateRange.EndDate != null && ModifiedDateRange.StartDate.Value > ModifiedDateRange.EndDate.Value)
            {
                ResultFailure = GlobalStrings.DateValidationError;
                return false;
            }
            // Clears any message left by an earlier failed validation.
            ResultFailure = "";
            return true;
        }
        #endregion Page Events


        #region Event Handlers
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            if (!ValidateFields())
            {
                // SaveSearchParameters is skipped on this path, and it is what otherwise adds the
                // custom-field rows on a postback, so they are added here to keep them on the
                // redisplayed page.
                foreach (KeyValuePair<int, FieldControl> fieldControl in FieldControls)
                    SettingsContainerCF.Rows.Add(fieldControl.Value.RenderRow());
                return;
            }

            // A new object is used so fields left blank do not inherit values from the previously
            // stored search.
            CallLogSearchBaseParameters parameters = new CallLogSearchBaseParameters();

            this.SaveSearchParameters(parameters);

            // Stored so frmCallLogs.aspx and a later LoadPreviousSearch can read the criteria on
            // subsequent requests.
            CallLogSearchBaseParameters.LocalInstance = parameters;

            // Redirect

            Response.Redirect("frmCallLogs.aspx?" +
                "mode=advsearch&" +
                "pagesrc=" + this.Request["pagesrc"] + "&" +
                "IsDeleted=" + parameters.Parameters.IsDeleted);
        }

        protected void btnClear_Click(object sender, EventArgs e)
        {
            // Replaces the stored search with an empty one, so the reload below shows default
            // criteria.
            CallLogSearchBaseParameters.LocalInstance = new CallLogSearchBaseParameters();

            LoadPreviousSearch();

            // do a full page reload to reload the page since UpdatePanel will resend the data on Save upon a page reload
            Response.Redirect("frmCallLogSearch.aspx");
        }

        #endregion Event Handlers


        #region Load Controls

        private void LoadCustomFields()
        {
            // Cleared so each request starts with exactly the current set of cached custom fields.
            FieldControls.Clear();
            // Don't want to show blank required fields in the search fields, the values are only warnings in that case
            var customDataFieldEntities = CustomDataFieldEntity.Cache.GetAll();
            foreach (var customField in customDataFieldEntities)
            {
                var searchField = customField.Clone();
                // The default is blanked on the object returned by Clone rather than on the cached
                // entity, so search boxes start empty.
                searchField.DefaultValue = "";
                searchField.IgnoreDefaultValue = true;

                FieldControl fieldControl = new FieldControl(searchField, true) { Visible = true, UseIndentedLabels = true };
                // Keyed by the original field's ID; LoadPreviousSearch and SaveSearchParameters
                // use the same key for the stored CustomFields entries.
                FieldControls[customField.CustomFieldID] = fieldControl;
            }
        }

        /// <summary>
        /// Builds one option per visible group, ordered by department display name and then group
        /// name, ignoring case; the empty value at the top means all groups.
        /// </summary>
        private void LoadDepartments()
        {
            ddlGroup.Items.Clear();

            ddlGroup.Items.Add(new ListItem(GlobalStrings.AllGroups, ""));

            List<DepartmentEntity> departments = DepartmentEntity.Cache.GetAll();
            // Only groups the management user may view are offered.
            List<GroupEntity> groups = GroupEntity.Cache.GetViewableByUser(UserHelper.ManagementUser.UserID, UserHelper.ManagementUser.IsSysAdmin);
            foreach (DepartmentEntity department in departments.OrderBy(p => p.DisplayName, StringComparer.CurrentCultureIgnoreCase))
            {
                if (department.IsDeleted)
                    continue;

                if (department.IsInternal)
                    continue;

                // The inner loop keeps only groups of the current department, so the options of
                // each department end up next to each other.
                foreach (GroupEntity group in groups.OrderBy(p => p.GroupName, StringComparer.CurrentCultureIgnoreCase))
                {
                    if (group.IsDeleted)
                        continue;

                    if (group.IsInternal)
                        continue;

                    if (group.DepartmentID != department.DepartmentID)
                        continue;

                    // The value packs both IDs; for department 3 and group 12 it is "d3|g12",
                    // which SaveSearchParameters splits back into the two numbers.
                    ListItem item = new ListItem(TranslationHelper.GetTranslation(group.GroupName), string.Format("d{0}|g{1}", department.DepartmentID, group.GroupID));

                    // RegisterGroupListScript finds options by this "did" attribute, e.g. "d3", to
                    // wrap them under their department.
                    item.Attributes["did"] = "d" + department.DepartmentID;

                    // Add to ddl controls
                    ddlGroup.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Option values are user IDs as strings, so LoadPreviousSearch can select them from the
        /// stored UserID and SaveSearchParameters can convert them back with Convert.ToInt32.
        /// </summary>
        private void LoadAgents()
        {
            ddlAgent.Items.Clear();

            ddlAgent.Items.Add(new ListItem(GlobalStrings.AllAgents, ""));
            // The queue user sits right after "All agents" and uses UserEntity.User_Queue as its
            // value.
            ddlAgent.Items.Add(new ListItem(GlobalStrings.QueueUser, UserEntity.User_Queue.ToString()));

            // Get All Agents & Sys Admins...
            List<UserEntity> allUsers = UserEntity.Cache.GetAllAgents();
            // Sorted by DisplayName while the option text shows FullName.
            foreach (UserEntity user in allUsers.OrderBy(p => p.DisplayName, StringComparer.CurrentCultureIgnoreCase))
            {
                ListItem newItem = new ListItem(user.FullName, user.UserID.ToString());

                // Add to the 'Agent' dropdown
                ddlAgent.Items.Add(newItem);
            }
        }

        /// <summary>
        /// Each item's value equals its text, so SaveSearchParameters can int.Parse the selection
        /// and LoadPreviousSearch can match MaxResults.ToString().
        /// </summary>
        private void LoadMaxResults()
        {
            ddlMaxResults.Items.Clear();

            ddlMaxResults.Items.Add(new ListItem("50"));
            ddlMaxResults.Items.Add(new ListItem("100"));
            ddlMaxResults.Items.Add(new ListItem("200"));
            ddlMaxResults.Items.Add(new ListItem("500"));
            ddlMaxResults.Items.Add(new ListItem("1000"));
        }
        #endregion Load  Controls


        #region Save/Load Search Parameters
        /// <summary>
        /// Pushes LocalInstance back into the controls; stored UTC dates are shown converted into
        /// the management user's time zone.
        /// </summary>
        private void LoadPreviousSearch()
        {
            CallLogSearchBaseParameters parameters = CallLogSearchBaseParameters.LocalInstance;

            // Set the search parameters
            txtCallNumber.Text = parameters.Parameters.CallNumber;
            // Shows the raw search text; the token list built from it in SaveSearchParameters is
            // not shown.
            txtSearchString.Text = parameters.SearchStringStorageOnly;
            txtPhoneNumber.Text = parameters.Parameters.PhoneNumber;
            txtEmailAddress.Text = parameters.Parameters.EmailAddress;

            //Set date range
            if (parameters.Parameters.DateStartUTC.HasValue)
                DateRange.StartDate = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(parameters.Parameters.DateStartUTC.Value);
            else
                DateRange.StartDate = null;
            if (parameters.Parameters.DateEndUTC.HasValue)
                DateRange.EndDate = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(parameters.Parameters.DateEndUTC.Value);
            else
                DateRange.EndDate = null;

            if (parameters.Parameters.DateCreatedStartUTC.HasValue)
                CreationDateRange.StartDate = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(parameters.Parameters.DateCreatedStartUTC.Value);
            else
                CreationDateRange.StartDate = null;
            if (parameters.Parameters.DateCreatedEndUTC.HasValue)
                CreationDateRange.EndDate = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(parameters.Parameters.DateCreatedEndUTC.Value);
            else
                CreationDateRange.EndDate = null;

            if (parameters.Parameters.DateModifiedStartUTC.HasValue)
                ModifiedDateRange.StartDate = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(parameters.Parameters.DateModifiedStartUTC.Value);
            else
                ModifiedDateRange.StartDate = null;
            if (parameters.Parameters.DateModifiedEndUTC.HasValue)
                ModifiedDateRange.EndDate = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(parameters.Parameters.DateModifiedEndUTC.Value);
            else
                ModifiedDateRange.EndDate = null;

            // Set the lists
            if (parameters.Parameters.GroupID != null && parameters.Parameters.DepartmentID != null)
            {
                // If selecting the stored pair throws, for example when the group is no longer
                // listed, the selection falls back to the first item, "All groups".
                try { ddlGroup.SelectedValue = string.Format("d{0}|g{1}", parameters.Parameters.DepartmentID.Value, parameters.Parameters.GroupID.Value); }
                catch { ddlGroup.SelectedIndex = 0; }
            }
            else
                ddlGroup.SelectedIndex = 0;
            if (parameters.Parameters.UserID != null)
            {
                // If selecting the stored user ID throws, the selection falls back to "All
                // agents".
                try { ddlAgent.SelectedValue = parameters.Parameters.UserID.Value.ToString(); }
                catch { ddlAgent.SelectedIndex = 0; }
            }
            else
                ddlAgent.SelectedIndex = 0;

            // Set max results
            try { ddlMaxResults.SelectedValue = parameters.MaxResults.ToString(); }
            catch {/* Do nothing... bad setting saved or something */}

            // Only the deleted case is set; otherwise the dropdown keeps its default selection.
            if (parameters.Parameters.IsDeleted == true)
                ddlSearchMode.SelectedValue = "deleted";

            // Fill out custom fields
            FieldControl control;
            // Every control is blanked first, so fields without a stored value do not keep older
            // input.
            foreach (FieldControl item in FieldControls.Values)
            {
                item.SetValue("");
            }
            foreach (KeyValuePair<int, string> customDate in parameters.CustomFields)
            {
                // Stored entries for fields that have no control, such as when the tab is hidden,
                // are skipped.
                if (FieldControls.TryGetValue(customDate.Key, out control))
                    control.SetValue(customDate.Value);
            }

            // Rows are rendered after their values are set.
            foreach (KeyValuePair<int, FieldControl> control2 in FieldControls)
            {
                SettingsContainerCF.Rows.Add(control2.Value.RenderRow());
            }
        }

        /// <summary>
        /// Returns null for null, empty or whitespace-only input and the trimmed text otherwise; "
        /// abc " gives "abc".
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
        /// Same trimming as TrimAndNullValue, but blank input gives "" instead of null.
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

        private void SaveSearchParameters(CallLogSearchBaseParameters search)
        {

            // Fill CallLogSearchParameters with the form information
            string callNumber = this.TrimAndNullValue(this.txtCallNumber.Text);
            // Dashes are added only when the typed number has none; other lengths pass through
            // unchanged.
            if (callNumber.HasValue() && callNumber.IndexOf("-") == -1)
            {
                // add in dashes if we're able to detect a full call number
                if (callNumber.Length == 11)
                    callNumber = callNumber.Insert(3, "-");
                else if (callNumber.Length == 12)
                    callNumber = callNumber.Insert(8, "-");
                else if (callNumber.Length == 15)
                {
                    callNumber = callNumber.Insert(3, "-");
                    // The index counts the dash already inserted at 3; "123456789012345" becomes
                    // "123-456789012345" and then "123-45678901-2345", the same 8-and-4 split used
                    // for 12 characters.
                    callNumber = callNumber.Insert(12, "-");
                }
            }
            
            search.Parameters.CallNumber = callNumber;
            // The raw text is kept for redisplay, and the token list below is derived from it.
            search.SearchStringStorageOnly = this.TrimAndNullValue(this.txtSearchString.Text);

            search.Parameters.EmailAddress = this.TrimAndNullValue(this.txtEmailAddress.Text);
            search.Parameters.PhoneNumber = this.TrimAndNullValue(this.txtPhoneNumber.Text);
            search.Parameters.Subject = this.TrimAndNullValue(this.txtSubject.Text);

            // Set deleted status
            if (ddlSearchMode.SelectedValue.EqualsInvariant("deleted"))
                search.Parameters.IsDeleted = true;
            else
                search.Parameters.IsDeleted = false;

            // An empty string replaces a null token list only when search text exists; with no
            // search text the token list is null.
            if (!string.IsNullOrEmpty(search.SearchStringStorageOnly))
                search.SearchStringTokenList = TrimAndNotNullValue(SearchHelper.GetTokenList(search.SearchStringStorageOnly));
            else
                search.SearchStringTokenList = null;

            // Set the dates
            if (DateRange.StartDate == null)
                search.Parameters.DateStartUTC = null;
            else
                search.Parameters.DateStartUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(DateRange.StartDate.Value.Date);
            // End dates cover the whole local day: for an end day of 9 the value is day 9 at
            // 00:00, plus one day, minus one minute, which gives day 9 at 23:59, converted to UTC.
            // Start dates use local midnight.
            if (DateRange.EndDate == null)
                search.Parameters.DateEndUTC = null;
            else
                search.Parameters.DateEndUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(DateRange.EndDate.Value.Date.AddDays(1).AddMinutes(-1));


            if (CreationDateRange.StartDate == null)
                search.Parameters.DateCreatedStartUTC = null;
            else
                search.Parameters.DateCreatedStartUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(CreationDateRange.StartDate.Value.Date);
            if (CreationDateRange.EndDate == null)
                search.Parameters.DateCreatedEndUTC = null;
            else
                search.Parameters.DateCreatedEndUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(CreationDateRange.EndDate.Value.Date.AddDays(1).AddMinutes(-1));

            if (ModifiedDateRange.StartDate == null)
                search.Parameters.DateModifiedStartUTC = null;
            else
                search.Parameters.DateModifiedStartUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(ModifiedDateRange.StartDate.Value.Date);
            if (ModifiedDateRange.EndDate == null)
                search.Parameters.DateModifiedEndUTC = null;
            else
                search.Parameters.DateModifiedEndUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(ModifiedDateRange.EndDate.Value.Date.AddDays(1).AddMinutes(-1));

            // Get department ID and group ID from ddlGroup
            string[] args = ddlGroup.SelectedValue.Split('|');
            // "d3|g12" splits into two parts, and dropping the letters gives department 3 and
            // group 12. The "All groups" value "" splits into one empty part, so both IDs become
            // null in the last branch.
            if (args.Length == 2)
            {
                search.Parameters.DepartmentID = int.Parse(args[0].Replace("d", ""));
                search.Parameters.GroupID = int.Parse(args[1].Replace("g", ""));
            }
            else if (args.Length == 1 && args[0].Length > 0)
            {
                // A single non-empty part is read as a plain department number with no group.
                search.Parameters.DepartmentID = int.Parse(args[0]);
                search.Parameters.GroupID = null;
            }
            else
            {
                search.Parameters.DepartmentID = null;
                search.Parameters.GroupID = null;
            }

            // Get User ID from ddlAgent
            if (ddlAgent.SelectedValue.Length > 0)
                search.Parameters.UserID = Convert.ToInt32(ddlAgent.SelectedValue);
            else
                search.Parameters.UserID = null;


            // Set directions (both)
            search.Parameters.IsOutgoing = null;
            // Max results
            search.MaxResults = int.Parse(ddlMaxResults.SelectedValue);

            // Adds each custom field's row to SettingsContainerCF, as the other paths do.
            foreach (KeyValuePair<int,FieldControl> fieldControl in FieldControls)
            {
                SettingsContainerCF.Rows.Add(fieldControl.Value.RenderRow());
            }

            // Custom Fields
            foreach (KeyValuePair<int, FieldControl> control in FieldControls)
            {
                // Only set non-null, non-empty values
                string setting = control.Value.GetValue();
                // Null or whitespace-only values are left out, so only filled fields are stored as
                // criteria, and stored values are trimmed.
                if (setting == null)
                    continue;
                setting = setting.Trim();
                if (setting.Length == 0)
                    continue;
                search.CustomFields[control.Key] = setting;
            }
        }

        /// <summary>
        /// Builds a jQuery ready handler that, for each non-internal, non-deleted department, wraps
        /// the group options carrying that department's "did" in an optgroup labelled with its
        /// translated name.
        /// </summary>
        public void RegisterGroupListScript()
        {
            StringBuilder optGroupFormat = new StringBuilder("$(function() { ");
            List<DepartmentEntity> departments = DepartmentEntity.Cache.GetAll();
            foreach (DepartmentEntity department in departments)
            {
                if (department.IsInternal || department.IsDeleted)
                    continue;

                // The name is HTML-attribute-encoded for the single-quoted label and then
                // JavaScript-encoded for the double-quoted script string it sits inside.
                string name = HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlAttributeEncode(TranslationHelper.GetTranslation(department.DisplayName)));
                // The select is found by ddlGroup's ClientID followed by "_SettingDropDown", the
                // id the script expects for the dropdown inside the DropDownSetting.
                optGroupFormat.AppendFormat("$(\"select#{0}_SettingDropDown option[did='d{1}']\").wrapAll(\"<optgroup label='{2}'>\");",
                    ddlGroup.ClientID,
                    department.DepartmentID,
                    name);
            }
            optGroupFormat.Append(" });");
            // Registering through ScriptManager under the key "GroupItems" with script tags added
            // makes the script run after the page renders.
            ScriptManager.RegisterStartupScript(this, GetType(), "GroupItems", optGroupFormat.ToString(), true);
        }
        #endregion Save/Load Search Parameters


    }





}
