/*
 * Builds the advanced search form for news items and passes the chosen criteria on to
 * frmNewsItems. OnInit fills the status, max-results and brand lists on every request. Page_Load
 * wires the Enter key to the search button and, on the first request only, copies the stored
 * NewsItemSearchParameters.LocalInstance back into the controls. SearchIcon_Click turns the
 * controls into a fresh parameter object through SaveSearchParameters, stores it as LocalInstance
 * and redirects to the list in advsearch mode. ClearSearchIcon_Click stores an empty object and
 * reloads the form from it. Local dates in the form and UTC values in the parameters are converted
 * through the management user's time zone in both directions.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using BridaNix.Data;
using BridaNix.Data.Caching;
using static BridaNix.Data.Strings.Content;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.Searching;
using BridaNix.Data.SpecialQueries;
using BridaNix.Data.Enums;
using frmNewsItemSearchStrings = BridaNix.Data.Strings.Content.frmNewsItemSearch;

namespace BridaNix.MRS.Content
{
    /// <summary>
    /// Use frmNewsItems as the parent window that calls this.  These fields then get passed
    /// to the child window where this list will be populated.
    /// </summary>
    public class frmNewsItemSearch : CustomPage
    {
        protected EvbeDex.Web.Controls.ButtonBarIcon SearchIcon;
        protected EvbeDex.Web.Controls.ButtonBarIcon ClearSearchIcon;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        protected EvbeDex.HyperControls.TextSetting txtSearchString;
        protected EvbeDex.HyperControls.DropDownSetting ddlBrand;
        protected EvbeDex.HyperControls.DropDownSetting ddlStatus;
        protected EvbeDex.Web.Controls.DateTimeRangeSetting DateRange;
        protected EvbeDex.HyperControls.DropDownSetting ddlMaxResults;

        /// <summary>
        /// OnInit
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnInit(EventArgs e)
        {
            // The lists are filled on every request, postbacks included; each loader clears or
            // rebinds first, so items do not pile up.
            base.OnInit(e);
            LoadStatuses();
            LoadMaxResults();
            LoadBrands();
        }

        /// <summary>
        /// Load the list of Brands to the dropdown
        /// </summary>
        private void LoadBrands()
        {
            List<BrandEntity> list = BrandCache.GetAll();

            ddlBrand.DropDownList.DataTextField = "BrandName";
            ddlBrand.DropDownList.DataValueField = "BrandID";
            ddlBrand.DropDownList.DataSource = list;
            ddlBrand.DropDownList.DataBind();

            // Inserted after DataBind, because binding replaces the list's items; value "0" is
            // what SaveSearchParameters treats as no brand filter.
            ddlBrand.Items.Insert(0, new ListItem(GlobalStrings.AllBrandsForDropDown, "0"));
        }

        /// <summary>
        /// Page_Load
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            RegisterKeyPressEvents();
            if (!UserHelper.ManagementUser.HasPermission(RolePermissionsArea.NewsItems, RolePageActionPermissionTypes.NewsItem_View))
            {
                Response.Redirect("~/default.aspx");
            }

            txtSearchString.Focus();

            Title = GlobalStrings.AdvancedSearch;           

            if (!IsPostBack)
            {
                // Only the first request copies the stored search into the controls, because
                // Page_Load runs before the click handlers and would otherwise overwrite the
                // posted values that SearchIcon_Click saves.
                LoadPreviousSearch();
            }
        }
         public void RegisterKeyPressEvents()
        {
            // Each input gets a key-press handler that passes EnterHandler a callback running the
            // same postback a click on SearchIcon raises, so Enter in any field can start
            // SearchIcon_Click.
            txtSearchString.TextBox.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + Page.ClientScript.GetPostBackEventReference(SearchIcon, string.Empty) + "});";
            ddlBrand.DropDownList.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + Page.ClientScript.GetPostBackEventReference(SearchIcon, string.Empty) + "});";
            ddlStatus.DropDownList.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + Page.ClientScript.GetPostBackEventReference(SearchIcon, string.Empty) + "});";
            DateRange.DatePicker1.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + Page.ClientScript.GetPostBackEventReference(SearchIcon, string.Empty) + "});";
            ddlMaxResults.DropDownList.Attributes["OnKeyPress"] = "return EnterHandler(event, function(){" + Page.ClientScript.GetPostBackEventReference(SearchIcon, string.Empty) + "});";
        }
        /// <summary>
        /// Handles the Click event of the SearchIcon control.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        protected void SearchIcon_Click(object sender, EventArgs e)
        {
            NewsItemSearchParameters search = new NewsItemSearchParameters();

            SaveSearchParameters(search);

            // Stored before the redirect because Response.Redirect ends this response;
            // LoadPreviousSearch reads the same instance when the form is next opened, and pagesrc
            // is passed on unchanged from this request.
            NewsItemSearchParameters.LocalInstance = search;

            Response.Redirect("frmNewsItems.aspx?mode=advsearch&pagesrc=" + Request["pagesrc"]);
        }

        /// <summary>
        /// Handles the Click event of the ClearSearchIcon control.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        protected void ClearSearchIcon_Click(object sender, EventArgs e)
        {
            // Replaces the stored search with a new, unfilled object and then reloads the controls
            // from it, so the form and the stored criteria stay in step.
            NewsItemSearchParameters.LocalInstance = new NewsItemSearchParameters();

            LoadPreviousSearch();
        }

        /// <summary>
        /// Load the list of statuses to the dropdown box
        /// </summary>
        private void LoadStatuses()
        {
            ddlStatus.Items.Clear();
            // Each value here is one SaveSearchParameters switches on; the empty value for all
            // statuses matches no case there, so all three flags stay null.
            ddlStatus.Items.Add(GlobalStrings.AllStatuses, "");
            ddlStatus.Items.Add(GlobalStrings.Drafts, "drafts");
            ddlStatus.Items.Add(GlobalStrings.FlaggedForReview, "flaggedforreview");
            ddlStatus.Items.Add(frmNewsItemSearchStrings.PrivateItems, "private");
            ddlStatus.Items.Add(frmNewsItemSearchStrings.PublicItems, "public");
        }
        
        /// <summary>
        /// Loads the MaxResults to the dropdown box
        /// </summary>
        private void LoadMaxResults()
        {
            ddlMaxResults.Items.Clear();
            // ListItem(string) uses the text as the value too, so SaveSearchParameters can parse
            // the selected value straight to an int.
            ddlMaxResults.Items.Add(new ListItem("50"));
            ddlMaxResults.Items.Add(new ListItem("100"));
            ddlMaxResults.Items.Add(new ListItem("200"));
            ddlMaxResults.Items.Add(new ListItem("500"));
            ddlMaxResults.Items.Add(new ListItem("1000"));
        }

        /// <summary>
        /// Load the previous search from the NewsItemSearchParameters
        /// </summary>
        private void LoadPreviousSearch()
        {
            NewsItemSearchParameters search = NewsItemSearchParameters.LocalInstance;

            //Search string
            txtSearchString.Text = search.SearchString_StorageOnly;
            
            //Time range
            DateRange.SelectedDate1 = null;
            // Both dates are cleared first so a stored search without bounds also empties any
            // dates already in the picker.
            DateRange.SelectedDate2 = null;

            if (search.EventDateStartUTC.HasValue)
            {
                DateRange.SelectedDate1 = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(search.EventDateStartUTC.Value);
            }
            
            if (search.EventDateEndUTC.HasValue)
            {
                DateRange.SelectedDate2 = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(search.EventDateEndUTC.Value);
            }
            
            //Status
            if (search.IsDraft == true && search.IsDraft != null)
            {
                ddlStatus.SelectedValue = "drafts";
            }
            else if (search.IsPrivate == true && search.IsPrivate != null)
            {
                ddlStatus.SelectedValue = "private";
            }
            else if (search.IsPrivate == false && search.IsPrivate != null)
            {
                ddlStatus.SelectedValue = "public";
            }
            else if (search.IsFlaggedForReview == true && search.IsFlaggedForReview != null)
            {
                ddlStatus.SelectedValue = "flaggedforreview";
            }
            else
            {
                ddlStatus.SelectedIndex = 0;
            }
            
            //Max results
            try
            {
                // Setting SelectedValue to a value that is not among the five listed items throws,
                // and the empty catch keeps the current selection; ddlBrand is not restored in
                // this method at all.
                ddlMaxResults.SelectedValue = search.MaxResults.ToString();
            }
            catch { }
        }
        
        /// <summary>
        /// Trims and nulls the input
        /// </summary>
        /// <param name="input">String</param>
        /// <returns>String</returns>
        private string TrimAndNullValue(string input)
        {
            //If empty, return null
            if (input == null)
            {
                return null;
            }

            input = input.Trim();

            // Empty or whitespace-only input becomes null, e.g. "  news  " gives "news" and "   "
            // gives null.
            return input.Length > 0 ? input : null;
        }

        /// <summary>
        /// Saves the search parameters
        /// </summary>
        /// <param name="search">NewsItemSearchParameters</param>
        private void SaveSearchParameters(NewsItemSearchParameters search)
        {
            search.SearchString_StorageOnly = TrimAndNullValue(txtSearchString.Text);

            if (search.SearchString_StorageOnly != null)
            {
                // The token list is built only when there is search text; otherwise it keeps
                // whatever value the new parameter object starts with.
                search.SearchStringTokenList = TrimAndNullValue(SearchHelper.GetTokenList(search.SearchString_StorageOnly, false));
            }
            
            //Time range
            search.EventDateStartUTC = null;
            search.EventDateEndUTC = null;
            
            if (DateRange.SelectedDate1.HasValue)
            {
                // The start is taken at local midnight of the picked day before conversion to UTC,
                // so the whole first day is included.
                search.EventDateStartUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(DateRange.SelectedDate1.Value.Date);
            }
            
            if (DateRange.SelectedDate2.HasValue)
            {
                // The end is the picked local day plus one day minus one minute, i.e. 23:59 of
                // that same day, and it is converted to UTC afterwards.
                search.EventDateEndUTC = UserHelper.ManagementUser.TimeZone.ConvertToUtc(DateRange.SelectedDate2.Value.Date.AddDays(1).AddMinutes(-1));
            }

            //Status
            search.IsFlaggedForReview = null;
            search.IsDraft = null;
            search.IsPrivate = null;
            // "0" (All Brands) leaves the brand unset, as the KB search does; LoadBrands supplies
            // only brand IDs and "0".
            if (ddlBrand.SelectedValue != "0")
                search.BrandId = int.Parse(ddlBrand.SelectedValue);

            switch (ddlStatus.SelectedValue)
            {

                case "drafts":
                    search.IsDraft = true;
                    break;
                case "private":
                    search.IsPrivate = true;
                    break;
                // Public sets both IsDraft and IsPrivate to false, so it excludes drafts as well
                // as private items.
                case "public":
                    search.IsDraft = false;
                    search.IsPrivate = false;
                    break;
                case "flaggedforreview":
                    search.IsFlaggedForReview = true;
                    break;
            }

            //Max results
            search.MaxResults = int.Parse(ddlMaxResults.SelectedValue);
        }
    }
}
