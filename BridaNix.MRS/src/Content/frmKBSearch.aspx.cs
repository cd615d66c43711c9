/*
 * Builds the knowledge base advanced search form and moves search filters between its controls and
 * the shared KBSearchParameters.LocalInstance. During init it fills the status, folder,
 * max-results and brand dropdowns, so that Page_Load and the click handlers can select and read
 * values in them. On the first request the last saved search is restored into the controls. On a
 * search click, SaveSearchParameters builds a new parameter object, stores it as LocalInstance and
 * redirects to frmKBArticles.aspx. Date ranges are converted from the management user's time zone
 * to UTC when saved and back again when restored.
 */
using System;
using System.Collections.Generic;

using System.Web.UI;
using System.Web.UI.WebControls;

using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.SpecialQueries;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.Settings;
using BridaNix.MRS.UserControls;
using BridaNix.HelperClasses.Searching;
using static BridaNix.Data.Strings.Content;

namespace BridaNix.MRS.Content
{
    /// <summary>
    /// Page for KB search
    /// </summary>
    public partial class frmKBSearch : CustomPage
    {
        /// <summary>
        /// Load the page
        /// </summary>
        /// <param name="e">Event args</param>
        protected override void OnInit(EventArgs e)
        {
            // Base init runs first; the four loaders then fill the lists, which must be populated
            // before LoadPreviousSearch or SaveSearchParameters select or read values in them.
            base.OnInit(e);
            LoadStatuses();
            LoadFolders();
            LoadMaxResults();
            LoadBrands();
        }

        /// <summary>
        /// Binds the cached brands and then inserts the "0" item at the top, after DataBind. "0"
        /// means no brand filter; SaveSearchParameters and ClearSearchIcon_Click both test for it.
        /// </summary>
        private void LoadBrands()
        {
            List<Data.BrandEntity> brands = BrandCache.GetAll();
            ddlBrand.DropDownList.DataTextField = "BrandName";
            ddlBrand.DropDownList.DataValueField = "BrandID";
            ddlBrand.DropDownList.DataSource = brands;
            ddlBrand.DropDownList.DataBind();
            ddlBrand.Items.Insert(0, new System.Web.UI.WebControls.ListItem(GlobalStrings.AllBrandsForDropDown, "0"));
        }

        /// <summary>
        /// Page load event
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included; only the restore below is limited to the
            // first request.
            RegisterKeyPressEvents();
            txtSearchString.Focus();
            Title = GlobalStrings.AdvancedSearch + " - " + GlobalStrings.KnowledgeBase;

            // Restoring only when the request is not a postback keeps the values the user posted
            // from being overwritten by the stored search.
            if (!IsPostBack)
            {
                // Load our previously entered search params
                LoadPreviousSearch();
            }
        }

        /// <summary> Registers that pressing the enter button will give the appearance of pressing the search button.</summary>
        public void RegisterKeyPressEvents()
        {
            
            // Clicking enter in the search box causes the postback
            txtSearchString.TextBox.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            // Every filter control gets the same script. GetPostBackEventReference yields the
            // client call that posts back as SearchIcon, so pressing Enter in any field raises
            // SearchIcon_Click on the server.
            ddlFolder.DropDownList.Attributes["OnKeyPress"] =  "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            ddlBrand.DropDownList.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            ddlStatus.DropDownList.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            DateRangeCreated.DatePicker1.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            DateRangeLastModified.DatePicker1.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            DateRangeLastReview.DatePicker1.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            ddlMaxResults.DropDownList.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(SearchIcon, "") + "});";
            
        }

        /// <summary>
        /// Search button clicked
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        protected void SearchIcon_Click(object sender, EventArgs e)
        {
            // A fresh object is used, so any filter that SaveSearchParameters does not assign
            // keeps the default of a new KBSearchParameters.
            KBSearchParameters search = new KBSearchParameters();
            SaveSearchParameters(search);
            // Stored before the redirect so the articles page can read the search, and so
            // LoadPreviousSearch can show it again when this page is next opened.
            KBSearchParameters.LocalInstance = search;

            // Redirect to the knowledge base in advanced search mode
            Response.Redirect("frmKBArticles.aspx?mode=advsearch&pagesrc=" + Request["pagesrc"]);
        }

        /// <summary>
        /// Clear search returns all parameters to default and reloads
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        protected void ClearSearchIcon_Click(object sender, EventArgs e)
        {
            // The dates, folder and brand are cleared by hand because LoadPreviousSearch only
            // writes them when the stored value is set: dates when non-null, folder when non-zero,
            // brand when non-null. With default parameters it would leave the old selections
            // showing.
            KBSearchParameters.LocalInstance = new KBSearchParameters();
            DateRangeCreated.SelectedDate1 = null;
            DateRangeCreated.SelectedDate2 = null;
            DateRangeLastModified.SelectedDate1 = null;
            DateRangeLastModified.SelectedDate2 = null;
            DateRangeLastReview.SelectedDate1 = null;
            DateRangeLastReview.SelectedDate2 = null;
            ddlFolder.SelectedValue = "";
            ddlBrand.SelectedValue = "0";
            LoadPreviousSearch();
        }

        /// <summary>
        /// Loads the possible statuses for the DropDownLists
        /// </summary>
        private void LoadStatuses()
        {
            // The item values are the keys matched by the switch in SaveSearchParameters and the
            // status checks in LoadPreviousSearch. The empty value means all statuses and sets no
            // flag.
            ddlStatus.Items.Clear();
            ddlStatus.Items.Add(new ListItem(GlobalStrings.AllStatuses, ""));
            ddlStatus.Items.Add(new ListItem(GlobalStrings.Drafts, "drafts"));
            ddlStatus.Items.Add(new ListItem(BridaNix.Data.Strings.Content.frmKBSearch.Stale, "stale"));
            ddlStatus.Items.Add(new ListItem(GlobalStrings.FlaggedForReview, "flaggedforreview"));
            ddlStatus.Items.Add(new ListItem(BridaNix.Data.Strings.Content.frmKBSearch.PrivateArticles, "private"));
            ddlStatus.Items.Add(new ListItem(BridaNix.Data.Strings.Content.frmKBSearch.PublicArticles, "public"));
        }

        /// <summary>
        /// Loads the possible max results the page can display
        /// </summary>
        private void LoadMaxResults()
        {
            // ListItem(text) uses the text as its value, so SaveSearchParameters can int.Parse the
            // selection and LoadPreviousSearch can match it with MaxResults.ToString().
            ddlMaxResults.Items.Clear();
            ddlMaxResults.Items.Add(new ListItem("50"));
            ddlMaxResults.Items.Add(new ListItem("100"));
            ddlMaxResults.Items.Add(new ListItem("200"));
            ddlMaxResults.Items.Add(new ListItem("500"));
            ddlMaxResults.Items.Add(new ListItem("1000"));
        }

        /// <summary>
        /// Loads the possible folders (categories) to search within
        /// </summary>
        private void LoadFolders()
        {
            // The empty value stands for all folders and becomes a null KbCategoryID when the
            // search is saved.
            ddlFolder.Items.Clear();
            ddlFolder.Items.Add(new ListItem(GlobalStrings.AllFolders, ""));

            // Each top-level category starts at depth 0, and its subtree follows it directly in
            // the list.
            List<KBCategoryWithChildren> maincats = KBCategoryWithChildren.GetHeirarchy();
            foreach (KBCategoryWithChildren maincat in maincats)
            {
                FillCategoryRecursive(maincat, 0);
            }
        }

        /// <summary>
        /// Recursive function which fills the dropdownlist of categories with an indent showing the relative depth of the object
        /// </summary>
        /// <param name="cat">Category object to add</param>
        /// <param name="level">Current depth</param>
        private void FillCategoryRecursive(KBCategoryWithChildren cat, int level)
        {
            // Depth 0 gets no prefix. Depth n gets the root marker plus n level markers, so depth
            // 2 gives root + N + N, followed by a space and the name.
            string toAdd = "";
            if (level > 0)
            {
                toAdd = GlobalString("Special_IndentListLevelRoot");
                for (int i = 0; i < level; i++)
                    toAdd += GlobalString("Special_IndentListLevelN");
            }
            
            // The item value is the numeric category ID, which SaveSearchParameters parses back
            // with int.Parse.
            ddlFolder.Items.Add(new ListItem(toAdd + " " + cat.CategoryName, cat.KbCategoryID.ToString()));
            foreach (KBCategoryWithChildren child in cat.Children)
            {
                // Depth-first recursion places each child right below its parent, ahead of the
                // parent's later siblings.
                FillCategoryRecursive(child, level + 1);
            }
        }

        /// <summary>
        /// Copies LocalInstance back into the controls, the reverse of SaveSearchParameters.
        /// </summary>
        private void LoadPreviousSearch()
        {
            KBSearchParameters search = KBSearchParameters.LocalInstance;
            // Restores the raw text the user typed, not the token list built from it.
            txtSearchString.Text = search.SearchString_StorageOnly;

            if (search.BrandID != null)
                ddlBrand.SelectedValue = search.BrandID.ToString();

            // Only one date range is restored, in priority order created, then modified, then
            // reviewed. If both created and modified dates were saved, only the created range is
            // shown.
            if (search.DateCreatedStartUTC != null || search.DateCreatedEndUTC != null)
            {
                if (search.DateCreatedStartUTC != null)
                    DateRangeCreated.SelectedDate1 = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(search.DateCreatedStartUTC.Value);
                else
                    DateRangeCreated.SelectedDate1 = null;

                if (search.DateCreatedEndUTC != null)
                    DateRangeCreated.SelectedDate2 = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(search.DateCreatedEndUTC.Value);
                else
                    DateRangeCreated.SelectedDate2 = null;
            }
            else if (search.DateModifiedStartUTC != null || search.DateModifiedEndUTC != null)
            {
                if (search.DateModifiedStartUTC != null)
                    DateRangeLastModified.SelectedDate1 = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(search.DateModifiedStartUTC.Value);
                else
                    DateRangeLastModified.SelectedDate1 = null;

                if (search.DateModifiedEndUTC != null)
                    DateRangeLastModified.SelectedDate2 = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(search.DateModifiedEndUTC.Value);
                else
                    DateRangeLastModified.SelectedDate2 = null;
            }
            else if (search.DateReviewedStartUTC != null || search.DateReviewedEndUTC != null)
            {
                if (search.DateReviewedStartUTC != null)
                    DateRangeLastReview.SelectedDate1 = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(search.DateReviewedStartUTC.Value);
                else
                    DateRangeLastReview.SelectedDate1 = null;

                if (search.DateReviewedEndUTC != null)
                    DateRangeLastReview.SelectedDate2 = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(search.DateReviewedEndUTC.Value);
                else
                    DateRangeLastReview.SelectedDate2 = null;
            }

            // Setting SelectedValue to an ID that is not in the folder list throws; the exception
            // is swallowed and the list keeps its current selection. A category of 0 is skipped.
            try
            {
                if (search.KbCategoryID != null)
                {
                    if (search.KbCategoryID != 0)
                    {
                        ddlFolder.SelectedValue = search.KbCategoryID.ToString();
                    }
                }
            }
            catch { }
            // The order matters. "public" saves IsDraft=false and IsPrivate=false, so it fails the
            // first check and matches the IsPrivate==false branch. A draft saved with IsDraft=true
            // stops at the first branch.
            if (search.IsDraft == true)
            {
                ddlStatus.SelectedValue = "drafts";
            }
            else if (search.IsPrivate == true)
            {
                ddlStatus.SelectedValue = "private";
            }
            else if (search.IsPrivate == false)
            {
                ddlStatus.SelectedValue = "public";
            }
            else if (search.IsFlaggedForReview == true)
            {
                ddlStatus.SelectedValue = "flaggedforreview";
            }
            else if (search.StaleDays != null && search.StaleDays != 0)
            {
                ddlStatus.SelectedValue = "stale";
            }
            else
            {
                // Index 0 is the all-statuses entry added first by LoadStatuses.
                ddlStatus.SelectedIndex = 0;
            }
            try
            {
                // A MaxResults value that is not one of the listed sizes throws here and is
                // ignored, leaving the current selection.
                ddlMaxResults.SelectedValue = search.MaxResults.ToString();
            }catch {}
           
        }

        /// <summary>
        /// Takes a string and returns null if the string was null or empty
        /// </summary>
        /// <param name="input">String to trim</param>
        /// <returns>String which has been trimmed</returns>
        private string TrimAndNullValue(string input)
        {
            // For example, "  abc " returns "abc", while null or "   " returns null.
            if (input == null)
                return null;
            input = input.Trim();
            if (input.Length > 0)
                return input;
            return null;
        }

        /// <summary>
        /// This takes the user inputs in this form and saves them in the search parameter object.
        /// </summary>
        /// <param name="search"></param>
        private void SaveSearchParameters(KBSearchParameters search)
        {
            // Blank input stores null, and the token list is then not assigned, keeping the new
            // object's default.
            search.SearchString_StorageOnly = TrimAndNullValue(txtSearchString.Text);
            if (search.SearchString_StorageOnly != null)
                search.SearchStringTokenList = TrimAndNullValue(SearchHelper.GetTokenList(search.SearchString_StorageOnly, true));

            // All six bounds are reset first so that any end the user left empty stays null.
            search.DateCreatedStartUTC = null;
            search.DateCreatedEndUTC = null;
            search.DateModifiedStartUTC = null;
            search.DateModifiedEndUTC = null;
            search.DateReviewedStartUTC = null;
            search.DateReviewedEndUTC = null;

            // A start date becomes local midnight of the chosen day. An end date becomes that day
            // plus one day minus one minute: choosing 5 March gives 5 March 23:59 local, which is
            // then converted to UTC.
            if( DateRangeCreated.SelectedDate1.HasValue ) 
                search.DateCreatedStartUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(DateRangeCreated.SelectedDate1.Value.Date);
            if( DateRangeCreated.SelectedDate2.HasValue ) 
                search.DateCreatedEndUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(DateRangeCreated.SelectedDate2.Value.Date.AddDays(1).AddMinutes(-1));

            if( DateRangeLastModified.SelectedDate1.HasValue ) 
                search.DateModifiedStartUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(DateRangeLastModified.SelectedDate1.Value.Date);
            if( DateRangeLastModified.SelectedDate2.HasValue ) 
                search.DateModifiedEndUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(DateRangeLastModified.SelectedDate2.Value.Date.AddDays(1).AddMinutes(-1));

            if( DateRangeLastReview.SelectedDate1.HasValue ) 
                search.DateReviewedStartUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(DateRangeLastReview.SelectedDate1.Value.Date);
            if( DateRangeLastReview.SelectedDate2.HasValue ) 
                search.DateReviewedEndUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(DateRangeLastReview.SelectedDate2.Value.Date.AddDays(1).AddMinutes(-1));
           
            // An empty value comes from the all-folders entry; any other value is a category ID
            // written by FillCategoryRecursive.
            if (ddlFolder.SelectedValue.Length > 0)
            {
                search.KbCategoryID = int.Parse(ddlFolder.SelectedValue);
            }
            else
            {
                search.KbCategoryID = null;
            }

            // All status flags are cleared so that only the chosen status sets any. The
            // all-statuses value "" matches no case and leaves them all null.
            search.IsDraft = null;
            search.IsPrivate = null;
            search.IsFlaggedForReview = null;
            search.StaleDays = null;

            switch (ddlStatus.SelectedValue)
            {
                case "drafts":
                    search.IsDraft = true;
                    break;
                case "private":
                    search.IsPrivate = true;
                    break;
                case "public":
                    // Public means neither draft nor private, so both flags are set to false.
                    search.IsDraft = false;
                    search.IsPrivate = false;
                    break;
                case "flaggedforreview":
                    search.IsFlaggedForReview = true;
                    break;
                case "stale":
                    // Stale searches use the configured day count rather than a value chosen on
                    // the page.
                    search.StaleDays = Global.Settings.DB_KBStaleDays;
                    break;
            }
            // The item text and value are the number itself, as built by LoadMaxResults.
            search.MaxResults = int.Parse(ddlMaxResults.SelectedValue);
            // "0" is the all-brands sentinel. In that case BrandID is not assigned and keeps the
            // new object's default.
            if (ddlBrand.SelectedValue != "0")
            {
                search.BrandID = Convert.ToInt32(ddlBrand.SelectedValue);
            }
        }
    }
}
