/*
 * Displays one news item taken from the cache by the NewsItemID query value. Page_Load checks view
 * permission and redirects away for missing, private, deleted or draft items. It then handles
 * agent review actions from the query string and sets the title and meta description. Next it
 * pushes the item into the news controls of the tree through SetAllControls. Finally a view is
 * queued through RecordNewsHit for visitors who are not local agents, using the NewsItemID field
 * set earlier in Page_Load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BridaNix.Data;
using BridaNix.HelperClasses.Tracking;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.Main.NewsPanels;
using BridaNix.MRS.Main.WebParts;
using BridaNix.Data.Enums;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;
using static BridaNix.MRS.HelperClasses.UserHelper;
using BridaNix.MRS.Main;
using EvbeDex.Web;
using BridaNix.Data.Caching;

namespace BridaNix.MRS.Main
{
    public class frmNewsItem : CustomPage
    {
        /// <summary>
        /// Assigned from the query in Page_Load and read by RecordNewsHit, so that method must run
        /// after the assignment.
        /// </summary>
        protected int NewsItemID = 0;
        protected BreadcrumbsPanel BreadcrumbsPanel1;
        protected NewsActionsPanel NewsActionsPanel1;
        protected LiveChatIndicator LiveChatIndicator1;
        protected TipTextPanel TipTextPanel1;
        protected NewsBodyPanel NewsBodyPanel1;
        protected NewsTranslationPanel NewsTranslationPanel1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with only a URL ends the response, so nothing below runs for users
            // without view permission.
            if (!PortalUser.HasPermission(RolePermissionsArea.NewsItems, RolePageActionPermissionTypes.NewsItem_View))
                Response.Redirect("~/Default.aspx");

            NewsItemID = GetQueryInt("NewsItemID");
            NewsItemEntity item = NewsItemCache.Get(NewsItemID);

            // If we didn't find the news item, we need to tell the user via returning to the
            // news page.
            if (item == null)
            {
                Response.Redirect("frmNews.aspx");
                return;
            }

            // Setup the friendly path, if not correct - redirect!
            UrlFactory.CheckNewsItemPage(item.NewsItemID, item.Subject);

            // Setup meta stuff
            if(!string.IsNullOrEmpty(item.SummaryShort))
            {
                // The meta description changes only when the summary is non-empty and the master
                // is a CustomMasterPage.
                CustomMasterPage masterPage = Master as CustomMasterPage;
                if(masterPage != null)
                {
                    masterPage.MetaDescription = item.SummaryShort;
                }
            }

            // These might change the action and return us from this page.
            // If this is a private article, make sure it can not be viewed
            if (item.IsPrivate && !PortalUser.IsLocalAgent)
                Response.Redirect(UrlFactory.NewsRoot());

            // If this is a deleted item, or is a draft and we are an anonymous
            // user, don't show it.
            if (item.IsDeleted || (item.IsDraft && !PortalUser.IsLocalAgent))
                Response.Redirect(UrlFactory.NewsRoot());
            
            // Reviewed takes precedence: if both reviewed and needsreview are "true", only the
            // review is recorded. Both require a local agent; for other users the values are
            // ignored.
            if (Request["reviewed"] == "true" && PortalUser.IsLocalAgent)
            {
                item.MarkReviewed(PortalUser.UserData);

                // The confirmation shows the agent's name and the current time converted from UTC
                // to the agent's time zone.
                ResultSuccess = string.Format(GlobalStrings.ReviewOkay, PortalUser.UserData.DisplayName, PortalUser.TimeZone.ConvertFromUtc(DateTime.UtcNow));
            }
            else if (Request["needsreview"] == "true" && PortalUser.IsLocalAgent)
            {
                item.IsFlaggedForReview = true;
                // The flag is saved at once under the current user's id.
                item.Save(PortalUser.UserID);
                ResultSuccess = GlobalStrings.ItemFlaggedForReview;
            }

            // Set the page title
            Title = item.Subject;

            // Runs after any review action above, so the controls receive the item in its updated
            // state.
            SetAllControls(Controls, item);

            // ResultSuccess already holds a message when a review action ran, so this standing
            // notice appears only on plain views. An agent opening a flagged item with no query
            // flags sees NeedsReview; with needsreview=true they see ItemFlaggedForReview instead.
            if(item.IsFlaggedForReview && String.IsNullOrEmpty(ResultSuccess) && PortalUser.IsLocalAgent)
            {
                ResultSuccess = GlobalStrings.NeedsReview;
            }

            RecordNewsHit();
            
        }
        private void RecordNewsHit()
        {
            // Views by local agents are not counted.
            if(PortalUser.IsLocalAgent)
                return;

            // Any exception while queuing is discarded, so a logging failure cannot break the
            // page.
            try
            {
                VisitorInfo visitorInfo = VisitorInfo.GetInstance(Context);
                // Visitors whose tracking id is zero are not logged.
                if (visitorInfo.TrackingGuid != 0)
                {
                    NewsViewLogEntity newViewLog = new NewsViewLogEntity();
                    newViewLog.NewsItemID = NewsItemID;
                    newViewLog.UserTrackingCookieID = visitorInfo.TrackingGuid;
                    newViewLog.DateClickUTC = DateTime.UtcNow;
                    // The hit is queued rather than written here.
                    NewsHitQueue.Add(newViewLog);
                }
            }
            catch{}
        }

        /// <summary>
        /// This function will recursively go through all controls, attaching the news item and filling the breadcrumbs
        /// </summary>
        public void SetAllControls(System.Web.UI.ControlCollection cc, NewsItemEntity item)
        {
            // Depth-first walk of the control tree; recursion stops at any matched control, so
            // controls nested inside a news control or breadcrumb panel are not visited.
            foreach (Control c in cc)
            {
                if (c is NewsItemControlBase)
                {
                    ((NewsItemControlBase)c).AttachItem(item);
                }
                else if (c is NewsItemSideControlBase)
                {
                    ((NewsItemSideControlBase)c).AttachItem(item);
                }
                else if(c is BreadcrumbsPanel)
                {
                    BreadcrumbsPanel bc = (c as BreadcrumbsPanel);

                    // Adds three crumbs in order: home, the news root, then the item subject with
                    // an empty URL.
                    bc.AddBreadcrumb(GlobalString("~BreadCrumb_Home"), WebPath.VirtualAppPath + "Main/Default.aspx");
                    BreadcrumbsPanel1.AddBreadcrumb(GlobalString("~BreadCrumb_News"), UrlFactory.NewsRoot());
                    BreadcrumbsPanel1.AddBreadcrumb(String.Format("{0}", item.Subject), "");
                }
                else
                {
                    SetAllControls(c.Controls, item);
                }
            }
        }

    }
}
