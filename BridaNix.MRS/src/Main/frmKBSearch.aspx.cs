/*
 * Knowledge base search page. It checks that the user may view articles, builds breadcrumbs, and
 * passes the query string's search text, category and search type to both the search box and the
 * results control. Popular articles are shown only when there is no search text.
 */
using System;
using BridaNix.Data.Enums;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.Main.WebParts;

namespace BridaNix.MRS.Main
{
	public class frmKBSearch : CustomPage
	{
		protected BreadcrumbsPanel BreadcrumbsPanel1;
		protected ActionsSidePanel ActionsSidePanel1;
		protected LiveChatIndicator LiveChatIndicator1;
		protected TipTextPanel TipTextPanel1;
		protected KBSearch KBSearch1;
		protected KBSearchResults KBSearchResults2;
		protected KBPopularArticles KBPopularArticles1;

		protected override void OnInit(EventArgs e)
		{
            // Result limits are set after `base.OnInit`: 10 search results and 15 popular articles
            // counted over the configured number of days.
            base.OnInit(e);
            KBSearchResults2.MaxResults = 10;
			KBPopularArticles1.ItemsToShow = 15;
            KBPopularArticles1.DaysToInclude = Global.Settings.DB_KBPopularArticleDays;
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			if (!UserHelper.PortalUser.HasPermission(RolePermissionsArea.KbArticles, RolePageActionPermissionTypes.KbArticle_View))
			{
				// `Response.Redirect` with one argument ends the response, so nothing below runs
				// for users without view permission.
				Response.Redirect("~/Main/Default.aspx");
			}

			BreadcrumbsPanel1.AddBreadcrumb(GlobalString("~BreadCrumb_Home"), EvbeDex.Web.WebPath.VirtualAppPath + "Main/Default.aspx");
            BreadcrumbsPanel1.AddBreadcrumb(GlobalString("~BreadCrumb_KnowledgeBase"), UrlFactory.KBCategoryPage(null));
			// The current page's breadcrumb gets an empty URL.
			BreadcrumbsPanel1.AddBreadcrumb(GlobalString("~BreadCrumb_Search"), "");

			string search = Request.QueryString["search"];
            // A missing `search` parameter becomes an empty string, so both controls always
            // receive a non-null value.
            search = search != null && search.Length > 0 ? search : string.Empty;

			KBSearch1.SearchString = search;
			KBSearch1.ParentCategoryID = GetQueryInt("categoryid");

            // Only a `type` value equal to the numeric value of the `ID` search type selects ID
            // search. Anything else, including no value, selects content search; both controls
            // always get the same mode.
            if (Request.QueryString["type"] == ((int)(KBSearchResults.SearchTypes.ID)).ToString())
            {
                KBSearch1.SearchType = KBSearchResults.SearchTypes.ID;
                KBSearchResults2.SearchType = KBSearchResults.SearchTypes.ID;
            }
            else
            {
                KBSearch1.SearchType = KBSearchResults.SearchTypes.Content;
                KBSearchResults2.SearchType = KBSearchResults.SearchTypes.Content;
            }

			KBSearchResults2.SearchString = search;

			KBPopularArticles1.Visible = string.IsNullOrEmpty(KBSearch1.SearchString);

            if (!IsPostBack)
            {
                KBSearchResults2.PageNumber = GetQueryInt("pi");
                // Pager URLs are built only on a fresh request. They carry the category and the
                // URL-encoded search text; in the second format, `{{0}}` becomes a literal `{0}`
                // for the pager to fill with the page index.
                KBSearchResults2.PagerNavigateQueryFormatStringFirstPage = string.Format("frmKBSearch.aspx?categoryid={0}&search={1}", KBSearch1.ParentCategoryID, System.Web.HttpUtility.UrlEncode(KBSearch1.SearchString));
                KBSearchResults2.PagerNavigateQueryFormatString = string.Format("frmKBSearch.aspx?categoryid={0}&search={1}&pi={{0}}", KBSearch1.ParentCategoryID, System.Web.HttpUtility.UrlEncode(KBSearch1.SearchString));
            }

			KBSearchResults2.ParentCategoryID = GetQueryInt("categoryid");

			KBSearch1.Focus();

			// With no search text the first-entry title is used; otherwise the search text is
			// inserted into the title format.
			Title = string.IsNullOrEmpty(KBSearchResults2.SearchString) ? Data.Strings.Main.frmKBSearch.TitleFirstEntry : string.Format(Data.Strings.Main.frmKBSearch.Title, this.KBSearchResults2.SearchString);
		}
	}
}
