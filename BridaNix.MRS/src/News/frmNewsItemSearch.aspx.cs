/*
 * Runs an advanced search form for news items that keeps its criteria in
 * NewsItemSearchParameters.LocalInstance. OnInit fills the brand, status and max-results lists, so
 * the items exist before Page_Load restores a saved search into them. On the first request, the
 * form is filled from the stored parameters and UTC dates are converted to the user's time zone.
 * Search validates the dates, copies the form into a new parameters object, stores it as
 * LocalInstance and redirects to frmNewsItems.aspx in advsearch mode. Clear replaces LocalInstance
 * with a fresh object and refills the form from it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.Data.SpecialQueries;
using BridaNix.HelperClasses.Indexing;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.News
{
    public partial class frmNewsItemSearch : CustomPage
    {
        /// <summary>
        /// The lists are filled during Init rather than Load, so posted selections and the restored
        /// search can be matched against items that already exist.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            LoadStatuses();
            LoadMaxResults();
            LoadBrands();
        }

        private void LoadBrands()
        {
            List<BrandEntity> brands = BrandEntity.Cache.GetAll();
            ddlBrand.DropDownList.DataTextField = "BrandName";
            ddlBrand.DropDownList.DataValueField = "BrandID";
            ddlBrand.DropDownList.DataSource = brands;
            ddlBrand.DropDownList.DataBind();
            // The "0" item means all brands; SaveSearchParameters parses it into BrandId 0.
            ddlBrand.Items.Insert(0, new ListItem(GlobalStrings.AllBrandsForDropDown, "0"));

            ddlBrand.SelectedValue = GetSelectedBrandID().ToString(CultureInfo.InvariantCulture);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            RegisterKeyPressEvents();

            // Checked on every request, including postbacks, before any form work happens.
            if (!UserHelper.ManagementUser.HasPermission(Data.Enums.RolePermissionsArea.News, Data.Enums.RolePageActionPermissionTypes.CanView))
                Response.Redirect("~/default.aspx");
            txtSearchString.Focus();
            Title = GlobalStrings.AdvancedSearch;
            // The form is restored only on the first request, so that values the user posts back
            // are not overwritten.
            if (!IsPostBack)
            {
                LoadPreviousSearch();
            }
        }

        public void RegisterKeyPressEvents()
        {
            // Each field hands the client-side EnterHandler a function that raises btnSearch's
            // postback, so pressing Enter in any of these five controls runs btnSearch_Click.
            txtSearchString.TextBox.Attributes["OnKeyPress"] =
              "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(btnSearch, "") +
                  "});";
            ddlBrand.DropDownList.Attributes["OnKeyPress"] =
              "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(btnSearch, "") +
                  "});";
            ddlStatus.DropDownList.Attributes["OnKeyPress"] =
              "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(btnSearch, "") +
                  "});";
            DateRange.Attributes["OnKeyPress"] =
              "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(btnSearch, "") +
                  "});";
            ddlMaxResults.DropDownList.Attributes["OnKeyPress"] =
              "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(btnSearch, "") +
                  "});";
        }

        private bool ValidateFields()
        {
            // A range fails only when both ends are set and the start is later, for example start
            // on the 10th and end on the 9th; an open end or a same-day range passes.
            if ((DateRange.StartDate.HasValue) && (DateRange.EndDate.HasValue) && (DateRange.StartDate.Value > DateRange.EndDate.Value))
            {
                ResultFailure = GlobalStrings.DateValidationError;
                return false;
            }
            // Resets the message so that an error left from an earlier attempt is no longer shown.
            ResultFailure = "";
            return true;
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            if (!ValidateFields())
                return;

            var search = new NewsItemSearchParameters();
            SaveSearchParameters(search);
            NewsItemSearchParameters.LocalInstance = search;

            // pagesrc is passed through unchanged from the current request.
            Response.Redirect("frmNewsItems.aspx?mode=advsearch&pagesrc=" + Request["pagesrc"]);
        }

        protected void btnClear_Click(object sender, EventArgs e)
        {
            NewsItemSearchParameters.LocalInstance = new NewsItemSearchParameters();

            LoadPreviousSearch();
        }

        private void LoadStatuses()
        {
            ddlStatus.Items.Clear();
            ddlStatus.Items.Add(GlobalStrings.AllStatuses, "");
            ddlStatus.Items.Add(GlobalStrings.Drafts, "drafts");
            ddlStatus.Items.Add(GlobalStrings.FlaggedForReview, "flaggedforreview");
            ddlStatus.Items.Add(Strings.News.frmNewsItemSearch.PrivateItems, "private");
            ddlStatus.Items.Add(Strings.News.frmNewsItemSearch.PublicItems, "public");
        }

        private void LoadMaxResults()
        {
            ddlMaxResults.Items.Clear();
            ddlMaxResults.Items.Add(new ListItem("50"));
            ddlMaxResults.Items.Add(new ListItem("100"));
            ddlMaxResults.Items.Add(new ListItem("200"));
            ddlMaxResults.Items.Add(new ListItem("500"));
            ddlMaxResults.Items.Add(new ListItem("1000"));
        }

        private int GetSelectedBrandID()
        {
            // A missing or non-numeric session value leaves 0, which selects the all-brands item.
            int brandID = 0;
            if(Session["BrandTreeMenu_News"] != null)
                int.TryParse(Session["BrandTreeMenu_News"].ToString(), out brandID);
            return brandID;
        }

        private void LoadPreviousSearch()
        {
            NewsItemSearchParameters search = NewsItemSearchParameters.LocalInstance;

            txtSearchString.Text = search.SearchString_StorageOnly;

            // Cleared first so that a null stored date empties the picker instead of leaving an
            // earlier value.
            DateRange.StartDate = null;
            DateRange.EndDate = null;

            if (search.EventDateStartUTC != null)
                DateRange.StartDate = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(search.EventDateStartUTC.Value);

            if (search.EventDateEndUTC != null)
                DateRange.EndDate = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(search.EventDateEndUTC.Value);

            // The order of the checks sets the priority: drafts, then private, then public, then
            // flagged. For example, IsDraft true with IsPrivate false shows "drafts". Public is
            // chosen only when IsPrivate is false, and IsDraft is not checked for it.
            if ((search.IsDraft ?? false) && search.IsDraft != null)
                ddlStatus.SelectedValue = "drafts";
            else if ((search.IsPrivate ?? false) && search.IsPrivate != null)
                ddlStatus.SelectedValue = "private";
            else if ((!search.IsPrivate ?? false) && search.IsPrivate != null)
                ddlStatus.SelectedValue = "public";
            else if ((search.IsFlaggedForReview ?? false) && search.IsFlaggedForReview != null)
                ddlStatus.SelectedValue = "flaggedforreview";
            else
                ddlStatus.SelectedIndex = 0;

            // A MaxResults value that is not one of the five listed items makes the assignment
            // throw; the exception is caught and the list keeps its current selection.
            try
            {
                ddlMaxResults.SelectedValue = search.MaxResults.ToString(); ;
            }
            catch { }

        }

        /// <summary>
        /// Returns null for null or whitespace-only input; "  abc " becomes "abc".
        /// </summary>
        private string TrimAndNullValue(string input)
        {
            if (input == null)
                return null;

            input = input.Trim();
            return input.Length > 0 ? input : null;
        }

        private void SaveSearchParameters(NewsItemSearchParameters search)
        {
            search.SearchString_StorageOnly = TrimAndNullValue(txtSearchString.Text);
            // The token list is built only when a search string is present, so an empty box leaves
            // the token list as the object already had it.
            if (search.SearchString_StorageOnly != null)
                search.SearchStringTokenList = TrimAndNullValue(SearchHelper.GetTokenList(search.SearchString_StorageOnly));

            search.EventDateStartUTC = null;
            search.EventDateEndUTC = null;

            if (DateRange.StartDate != null)
                search.EventDateStartUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(DateRange.StartDate.Value.Date);
            if (DateRange.EndDate != null)
                search.EventDateEndUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(DateRange.EndDate.Value.Date.AddDays(1).AddMinutes(-1));

            // Null flags apply no filter, which is what the "All statuses" item (value "") keeps.
            search.IsFlaggedForReview = null;
            search.IsDraft = null;
            search.IsPrivate = null;
            search.BrandId = int.Parse(ddlBrand.SelectedValue);
            // Deleted items are excluded whatever status is chosen.
            search.IsDeleted = false;

            switch (ddlStatus.SelectedValue)
            {
                case "drafts":
                    search.IsDraft = true;
                    break;
                case "private":
                    search.IsPrivate = true;
                    break;
                case "public":
                    // Public means the item is neither a draft nor private.
                    search.IsDraft = false;
                    search.IsPrivate = false;
                    break;
                case "flaggedforreview":
                    search.IsFlaggedForReview = true;
                    break;
                default:
                    break;
            }

            // The list holds only the numeric values from LoadMaxResults, so this parse matches
            // one of them.
            search.MaxResults = int.Parse(ddlMaxResults.SelectedValue);
        }
    }
}
