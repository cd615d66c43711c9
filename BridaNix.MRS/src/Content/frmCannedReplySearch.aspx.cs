/*
 * Builds the advanced search form for canned replies and passes the chosen criteria on to the
 * results page. OnInit fills the status, folder, owner and max-results lists. On the first
 * request, Page_Load copies the shared CannedReplySearchParameters.LocalInstance back into the
 * controls, so an earlier search reappears. On a search click, a new parameter object is filled
 * from the controls: local dates are turned into UTC, and owner values are split into a department
 * or user ID. The object is stored as LocalInstance and the browser is sent to
 * frmCannedReplies.aspx in advsearch mode. Clearing stores an empty object and reloads the
 * controls from it.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.Data.SpecialQueries;
using static BridaNix.Data.Strings.Content;
using BridaNix.HelperClasses.Searching;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Content
{
    public class frmCannedReplySearch : CustomPage
    {
        protected EvbeDex.Web.Controls.ButtonBarIcon SearchIcon;
        protected EvbeDex.Web.Controls.ButtonBarIcon ClearSearchIcon;
        protected EvbeDex.HyperControls.TextSetting txtSearchString;
        protected EvbeDex.HyperControls.DropDownSetting ddlFolder;
        protected EvbeDex.HyperControls.DropDownSetting ddlOwner;
        protected EvbeDex.HyperControls.DropDownSetting ddlStatus;
        protected EvbeDex.Web.Controls.DateTimeRangeSetting DateRangeCreated;
        protected EvbeDex.Web.Controls.DateTimeRangeSetting DateRangeLastModified;
        protected EvbeDex.Web.Controls.DateTimeRangeSetting DateRangeLastReview;
        protected EvbeDex.HyperControls.DropDownSetting ddlMaxResults;

        /// <summary>
        /// The lists are filled in OnInit, before Page_Load, so their items already exist when
        /// LoadPreviousSearch selects stored values and when SaveSearchParameters reads the chosen
        /// ones.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            LoadStatuses();
            LoadFolders();
            LoadOwners();
            LoadMaxResults();
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            RegisterKeyPressEvents();

            txtSearchString.Focus();

            // Change title
            Title = GlobalStrings.AdvancedSearch + " - " + GlobalStrings.CannedReplies;

            // The stored search is restored only on the first request, because on a postback the
            // controls already hold what the user entered and reloading would overwrite it.
            if (!IsPostBack)
            {
                LoadPreviousSearch();
            }
        }

        /// <summary>
        /// Each input gets a keypress handler that passes EnterHandler a callback raising the same
        /// postback as SearchIcon, so pressing Enter in any field runs SearchIcon_Click.
        /// </summary>
        public void RegisterKeyPressEvents()
        {
            txtSearchString.TextBox.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            ddlFolder.DropDownList.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            ddlOwner.DropDownList.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            ddlStatus.DropDownList.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            DateRangeCreated.DatePicker1.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            DateRangeLastModified.DatePicker1.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            DateRangeLastReview.DatePicker1.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            ddlMaxResults.DropDownList.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
        }

        /// <summary>
        /// A new object is built on each click so that nothing from an earlier search carries over.
        /// It then becomes LocalInstance, which the results page and any later visit to this form
        /// read, and the incoming pagesrc value is passed along in the redirect.
        /// </summary>
        protected void SearchIcon_Click(object sender, EventArgs e)
        {
            CannedReplySearchParameters search = new CannedReplySearchParameters();
            SaveSearchParameters(search);
            CannedReplySearchParameters.LocalInstance = search;

            Response.Redirect("frmCannedReplies.aspx?mode=advsearch&pagesrc=" + Request["pagesrc"]);
        }

        protected void ClearSearchIcon_Click(object sender, EventArgs e)
        {
            // Resetting to a fresh parameter object and reloading puts every control back to its
            // default. Dates, folder and owner are cleared first, because loading skips empty values.
            DateRangeCreated.SelectedDate1 = null;
            DateRangeCreated.SelectedDate2 = null;
            DateRangeLastModified.SelectedDate1 = null;
            DateRangeLastModified.SelectedDate2 = null;
            DateRangeLastReview.SelectedDate1 = null;
            DateRangeLastReview.SelectedDate2 = null;
            // Index 0 is the empty-valued "all" entry that LoadFolders and LoadOwners add first.
            ddlFolder.SelectedIndex = 0;
            ddlOwner.SelectedIndex = 0;
            CannedReplySearchParameters.LocalInstance = new CannedReplySearchParameters();
            LoadPreviousSearch();
        }

        #region Load Helpers

        /// <summary>
        /// These values must match the strings tested in SaveSearchParameters' switch and set in
        /// LoadPreviousSearch, and the empty first value means no status filter.
        /// </summary>
        private void LoadStatuses()
        {
            ddlStatus.Items.Clear();
            ddlStatus.Items.Add(GlobalStrings.AllStatuses, "");
            ddlStatus.Items.Add(GlobalStrings.Drafts, "drafts");
            ddlStatus.Items.Add(BridaNix.Data.Strings.Content.frmCannedReplySearch.Stale, "stale");
            ddlStatus.Items.Add(GlobalStrings.FlaggedForReview, "flaggedforreview");
        }

        /// <summary>
        /// Departments and agents share one list by prefixing the value with "D" or "U", for
        /// example "D12" for department 12 and "U7" for user 7. SaveSearchParameters strips the
        /// prefix and LoadPreviousSearch rebuilds it. Deleted or internal departments and deleted
        /// agents are left out, so a stored ID for one of them cannot be selected.
        /// </summary>
        private void LoadOwners()
        {
            ddlOwner.Items.Clear();
            ddlOwner.Items.Add(BridaNix.Data.Strings.Content.frmCannedReplySearch.AllOwners, "");

            // Load Departments
            foreach (DepartmentEntity dept in (BridaNix.Data.Caching.DepartmentCache.GetAll()))
            {
                if (!dept.IsDeleted && !dept.IsInternal)
                {
                    System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem(string.Format(BridaNix.Data.Strings.Content.frmCannedReplySearch.DepartmentFormat, BridaNix.HelperClasses.Translation.TranslationHelper.GetTranslation(dept.DisplayName)), "D" + dept.DepartmentID);
                    ddlOwner.Items.Add(li);
                }
            }

            // Load Agents
            foreach (UserEntity user in (BridaNix.Data.Caching.UserCache.GetByRoleID(RoleEntity.Role_Agent)))
            {
                if (!user.IsDeleted)
                {
                    System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem(string.Format(BridaNix.Data.Strings.Content.frmCannedReplySearch.AgentFormat, user.DisplayName), "U" + user.UserID);
                    ddlOwner.Items.Add(li);
                }
            }
        }

        /// <summary>
        /// Each item has only text, so its value is the same text; SaveSearchParameters parses it
        /// with int.Parse, and a stored MaxResults outside these five numbers is not selected on
        /// reload.
        /// </summary>
        private void LoadMaxResults()
        {
            ddlMaxResults.Items.Clear();
            ddlMaxResults.Items.Add(new System.Web.UI.WebControls.ListItem("50"));
            ddlMaxResults.Items.Add(new System.Web.UI.WebControls.ListItem("100"));
            ddlMaxResults.Items.Add(new System.Web.UI.WebControls.ListItem("200"));
            ddlMaxResults.Items.Add(new System.Web.UI.WebControls.ListItem("500"));
            ddlMaxResults.Items.Add(new System.Web.UI.WebControls.ListItem("1000"));
        }

        private void LoadFolders()
        {
            ddlFolder.Items.Clear();
            ddlFolder.Items.Add(GlobalStrings.AllFolders, "");
            // Each entry returned here is walked with its children, starting at level 0, so the
            // folder list follows the hierarchy.
            List<CannedCategoryEntityWithChildren> foldersList = CannedCategoryEntityWithChildren.GetHierarchy();

            foreach (CannedCategoryEntityWithChildren folder in foldersList)
            {
                FillCategoryRecursive(folder, 0);
            }
        }

        /// <summary>
        /// Adds the folder, then its subfolders depth-first, so each child is listed directly under
        /// its parent. Level 0 gets no indent, while level n gets the root indent string followed
        /// by n copies of the level indent. For example, level 2 gives Root + N + N, and then a
        /// space and the name. The folder ID is the item value, which SaveSearchParameters parses
        /// back into CannedReplyCategoryID.
        /// </summary>
        private void FillCategoryRecursive(CannedCategoryEntityWithChildren cat, int level)
        {
            string indentString = "";
            if (level > 0)
            {
                indentString = GlobalString("Special_IndentListLevelRoot");
                for (int i = 0; i < level; i++)
                {
                    indentString += GlobalString("Special_IndentListLevelN");
                }
            }
            ddlFolder.Items.Add(indentString + " " + cat.CategoryName, cat.CannedCategoryID);

            foreach (CannedCategoryEntityWithChildren c in cat.Children)
            {
                FillCategoryRecursive(c, level + 1);
            }
        }

        #endregion

        #region Search Helpers

        /// <summary>
        /// Copies the stored parameters into the controls, converting UTC dates into the management
        /// user's time zone. A date range is touched only when at least one of its ends is stored.
        /// When neither end is stored, the pickers keep whatever they held, which is why
        /// ClearSearchIcon_Click nulls them first.
        /// </summary>
        private void LoadPreviousSearch()
        {
            CannedReplySearchParameters search = CannedReplySearchParameters.LocalInstance;

            txtSearchString.Text = search.SearchString_StorageOnly;
            if (search.DateCreatedStartUTC.HasValue || search.DateCreatedEndUTC.HasValue)
            {
                if (search.DateCreatedStartUTC.HasValue)
                {
                    DateRangeCreated.SelectedDate1 = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(search.DateCreatedStartUTC.Value);
                }
                else
                {
                    DateRangeCreated.SelectedDate1 = null;
                }
                if (search.DateCreatedEndUTC.HasValue)
                {
                    DateRangeCreated.SelectedDate2 = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(search.DateCreatedEndUTC.Value);
                }
                else
                {
                    DateRangeCreated.SelectedDate2 = null;
                }
            }

            if (search.DateModifiedStartUTC.HasValue || search.DateModifiedEndUTC.HasValue)
            {
                if (search.DateModifiedStartUTC.HasValue)
                {
                    DateRangeLastModified.SelectedDate1 = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(search.DateModifiedStartUTC.Value);
                }
                else
                {
                    DateRangeLastModified.SelectedDate1 = null;
                }
                if (search.DateModifiedEndUTC.HasValue)
                {
                    DateRangeLastModified.SelectedDate2 = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(search.DateModifiedEndUTC.Value);
                }
                else
                {
                    DateRangeLastModified.SelectedDate2 = null;
                }
            }

            if (search.DateReviewedStartUTC.HasValue || search.DateReviewedEndUTC.HasValue)
            {
                if (search.DateReviewedStartUTC.HasValue)
                {
                    DateRangeLastReview.SelectedDate1 = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(search.DateReviewedStartUTC.Value);
                }
                else
                {
                    DateRangeLastReview.SelectedDate1 = null;
                }
                if (search.DateReviewedEndUTC.HasValue)
                {
                    DateRangeLastReview.SelectedDate2 = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(search.DateReviewedEndUTC.Value);
                }
                else
                {
                    DateRangeLastReview.SelectedDate2 = null;
                }
            }

            try
            {
                // Both null and 0 mean no folder, so the "All folders" entry stays selected; if
                // selecting a stored ID throws, the empty catch leaves the current choice.
                if (search.CannedReplyCategoryID.HasValue && search.CannedReplyCategoryID != 0)
                    ddlFolder.SelectedValue = search.CannedReplyCategoryID.ToString();
            }
            catch { }

            try
            {
                // The department is applied before the user, so if both IDs were stored, the user
                // selection made next is the one that remains.
                if (search.DepartmentID.HasValue && search.DepartmentID != 0)
                    ddlOwner.SelectedValue = "D" + search.DepartmentID;
            }
            catch { }

            try
            {
                if (search.UserID.HasValue && search.UserID != 0)
                    ddlOwner.SelectedValue = "U" + search.UserID;
            }
            catch { }

            // The checks run in a fixed priority of draft, then flagged, then stale. Any non-zero
            // StaleDays maps to "stale" whatever its number, because SaveSearchParameters always
            // fills it from the global setting.
            if (search.IsDraft == true)
            {
                ddlStatus.SelectedValue = "drafts";
            }
            else if (search.IsFlaggedForReview == true)
            {
                ddlStatus.SelectedValue = "flaggedforreview";
            }
            else if (search.StaleDays.HasValue && search.StaleDays != 0)
            {
                ddlStatus.SelectedValue = "stale";
            }
            else
            {
                // With no status flag stored, index 0, the "All statuses" entry, is selected.
                ddlStatus.SelectedIndex = 0;
            }

            try
            {
                // If selecting the stored count throws, the empty catch leaves the list on its
                // current selection.
                ddlMaxResults.SelectedValue = search.MaxResults.ToString();
            }
            catch { }
        }

        /// <summary>
        /// Turns blank input into null so that an empty field means "no filter"; for example, "
        /// abc " gives "abc", while "   " and null both give null.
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
        /// Every filter field is written, and the dates, owner and status fields are reset to null
        /// first, so only what the controls now show ends up in the object. The token list is built
        /// only for a non-empty search string; otherwise it keeps the object's default value.
        /// </summary>
        private void SaveSearchParameters(CannedReplySearchParameters search)
        {
            search.SearchString_StorageOnly = TrimAndNullValue(txtSearchString.Text);
            if (search.SearchString_StorageOnly != null)
            {
                search.SearchStringTokenList = TrimAndNullValue(SearchHelper.GetTokenList(search.SearchString_StorageOnly, false));
            }

            // An empty value is the "All folders" entry and becomes null, and any other value is a
            // folder ID from FillCategoryRecursive.
            if (ddlFolder.SelectedValue.Length > 0)
                search.CannedReplyCategoryID = int.Parse(ddlFolder.SelectedValue);
            else
                search.CannedReplyCategoryID = null;

            search.DateCreatedStartUTC = null;
            search.DateCreatedEndUTC = null;
            search.DateModifiedStartUTC = null;
            search.DateModifiedEndUTC = null;
            search.DateReviewedStartUTC = null;
            search.DateReviewedEndUTC = null;

            // Start dates use midnight of the chosen day. End dates become the day's last minute:
            // day D at 00:00, plus 1 day, minus 1 minute, gives D at 23:59 local time, so the
            // whole chosen day is covered before conversion to UTC.
            if (DateRangeCreated.SelectedDate1.HasValue)
                search.DateCreatedStartUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(DateRangeCreated.SelectedDate1.Value.Date);
            if (DateRangeCreated.SelectedDate2.HasValue)
                search.DateCreatedEndUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(DateRangeCreated.SelectedDate2.Value.Date.AddDays(1).AddMinutes(-1));

            if (DateRangeLastModified.SelectedDate1.HasValue)
                search.DateModifiedStartUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(DateRangeLastModified.SelectedDate1.Value.Date);
            if (DateRangeLastModified.SelectedDate2.HasValue)
                search.DateModifiedEndUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(DateRangeLastModified.SelectedDate2.Value.Date.AddDays(1).AddMinutes(-1));

            if (DateRangeLastReview.SelectedDate1.HasValue)
                search.DateReviewedStartUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(DateRangeLastReview.SelectedDate1.Value.Date);
            if (DateRangeLastReview.SelectedDate2.HasValue)
                search.DateReviewedEndUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(DateRangeLastReview.SelectedDate2.Value.Date.AddDays(1).AddMinutes(-1));

            search.DepartmentID = null;
            search.UserID = null;
            // The owner value prefix picks the field: "D12" sets DepartmentID 12, "U7" sets UserID
            // 7, and the empty "All owners" value leaves both null.
            if (ddlOwner.SelectedValue.StartsWith("D"))
                search.DepartmentID = int.Parse(ddlOwner.SelectedValue.Substring(1));
            else if (ddlOwner.SelectedValue.StartsWith("U"))
                search.UserID = Convert.ToInt32(ddlOwner.SelectedValue.Substring(1));

            search.IsDraft = null;
            search.IsFlaggedForReview = null;
            search.StaleDays = null;
            // An empty status value matches no case and leaves all three null. "stale" takes its
            // day count from the global DB_KBStaleDays setting instead of from the form.
            switch (ddlStatus.SelectedValue)
            {
                case "drafts":
                    search.IsDraft = true;
                    break;
                case "flaggedforreview":
                    search.IsFlaggedForReview = true;
                    break;
                case "stale":
                    search.StaleDays = Global.Settings.DB_KBStaleDays;
                    break;
            }

            // The selected text is always one of the numeric entries from LoadMaxResults, so it
            // parses as a number.
            search.MaxResults = int.Parse(ddlMaxResults.SelectedValue);
        }
        #endregion
    }
}
