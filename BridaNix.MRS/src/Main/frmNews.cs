namespace BridaNix.MRS.Main
{
    using System;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using EvbeDex.MasterPages.V5;
    using EvbeDex.Web;
    using BridaNix.Data;
    using BridaNix.Data.Enums;
    using BridaNix.HelperClasses;
    using BridaNix.HelperClasses.Security;
    using BridaNix.MRS.HelperClasses;
    using BridaNix.MRS.Main.WebParts;
    using frmNewsStrings = BridaNix.Data.Strings.Main.frmNews;

    /// <summary>
    /// This is the News page. It displays the news one item per page, with paging.
    /// </summary>
    public class frmNews : CustomPage
    {
        protected BreadcrumbsPanel BreadcrumbsPanel1;
        protected ActionsSidePanel ActionsSidePanel1;
        protected LiveChatIndicator LiveChatIndicator1;
        protected TipTextPanel TipTextPanel1;
        protected NewsList NewsList1;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Set after base.OnInit. With one item per page, the page number equals the item
            // position, e.g. pi=3 shows the third item.
            NewsList1.MaxResults = 1; // It only shows 1 News per page
        }
        
        /// <summary>
        /// The page load event handler.
        /// </summary>
        /// <param name="sender">The sender who caused the page load to fire.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // If this user can't view news, send them to the portal, which handles user feature permissions.
            if (!UserHelper.PortalUser.HasPermission(RolePermissionsArea.NewsItems,
                                                     RolePageActionPermissionTypes.NewsItem_View))
            {
                // Redirect ends the request, so users without the News permission never reach the
                // code below.
                Response.Redirect("~/Default.aspx");
            }

            Title = GlobalStrings.News;

            CustomerEntry mg = Master as CustomerEntry;
            if (mg != null)
                mg.SetRSSLink(WebPath.VirtualAppPath + "RSS.ashx?type=news", frmNewsStrings.RssNameNewItems);

            if (!IsPostBack)
            {
                // Paging is taken from the "pi" query value only on the first request, and
                // postbacks do not reset it. Page one links to NewsRoot() without a query, and
                // page 3 links to NewsRoot() + "?pi=3".
                NewsList1.PageNumber = GetQueryInt("pi");
                NewsList1.PagerNavigateQueryFormatStringFirstPage = UrlFactory.NewsRoot();
                NewsList1.PagerNavigateQueryFormatString = UrlFactory.NewsRoot() + "?pi={0}";
            }

            // Breadcrumbs are added on every request, postbacks included. The last crumb has an
            // empty URL because it is the current page.
            BreadcrumbsPanel1.AddBreadcrumb(GlobalString("~BreadCrumb_Home"), WebPath.VirtualAppPath + "Main/Default.aspx");
            BreadcrumbsPanel1.AddBreadcrumb(GlobalString("~BreadCrumb_News"), "");
        }
    }
}
