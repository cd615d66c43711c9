/*
 * Shows a summary of one tracked visitor for the host page, which must call Setup with a
 * UserTrackingItem; Page_Load does nothing. Setup fills the hit count and the page, virtual page
 * and referrer labels for both the first and the current page. It then defines the grid columns
 * and binds one row per entry in the user's page summary, with the most-visited pages first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.HelperClasses.Tracking;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls.WhosOnControls
{
    public class WhosOnPageSummary : UserControl
    {
        protected EvbeDex.Web.Controls.GlobalizedLabel lblTYPEHits;
        protected Label lblHits;
        protected EvbeDex.Web.Controls.GlobalizedLabel lblTYPEInitialPageTitle;
        protected Label lblInitialPageTitle;
        protected HtmlTableRow trInitialVirtualPage;
        protected EvbeDex.Web.Controls.GlobalizedLabel lblTYPEInitialVirtualPage;
        protected Label lblInitialVirtualPage;
        protected EvbeDex.Web.Controls.GlobalizedLabel lblTYPEInitialReferrer;
        protected Label lblInitialReferrer;
        protected EvbeDex.Web.Controls.GlobalizedLabel lblTYPECurrentPageTitle;
        protected Label lblCurrentPageTitle;
        protected HtmlTableRow trCurrentVirtualPage;
        protected EvbeDex.Web.Controls.GlobalizedLabel lblTYPECurrentVirtualPage;
        protected Label lblCurrentVirtualPage;
        protected EvbeDex.Web.Controls.GlobalizedLabel lblTYPECurrentReferrer;
        protected Label lblCurrentReferrer;
        protected EvbeDex.HyperControls.HyperGrid HyperGrid1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The initial and current sections follow the same steps: title through GetPageContent, a
        /// virtual page row only when it differs, and a referrer with a fallback text.
        /// </summary>
        public void Setup(UserTrackingItem user)
        {
            lblHits.Text = user.PageViews.ToString().ToStringOrNA();
            lblInitialPageTitle.Text = UserTrackingItemList.GetPageContent(user.InitialPage, user.InitialPageTitle);
            // When the virtual page equals the real page under an invariant comparison, its row is
            // hidden because it would repeat the same address.
            if (user.InitialPage.EqualsInvariant(user.InitialVirtualPage))
            {
                trInitialVirtualPage.Visible = false;
            }
            else
            {
                lblInitialVirtualPage.Text = UserTrackingItemList.GetPageContent(user.InitialVirtualPage, string.Empty);
            }
            string referrer = UserTrackingItemList.GetPageContent(user.InitialReferrer, string.Empty);
            // When GetPageContent returns the N/A string for an empty referrer, the more specific
            // "no referrer" text is shown instead.
            lblInitialReferrer.Text = referrer == GlobalStrings.NA ? GlobalStrings.NoReferrer : referrer;

            lblCurrentPageTitle.Text = UserTrackingItemList.GetPageContent(user.CurrentPage, user.CurrentPageTitle);
            if (user.CurrentPage.EqualsInvariant(user.CurrentVirtualPage))
            {
                trCurrentVirtualPage.Visible = false;
            }
            else
            {
                lblCurrentVirtualPage.Text = UserTrackingItemList.GetPageContent(user.CurrentVirtualPage, string.Empty);
            }

            string currentReferrer = UserTrackingItemList.GetPageContent(user.CurrentReferrer, string.Empty);
            lblCurrentReferrer.Text = currentReferrer == GlobalStrings.NA ? GlobalStrings.NoReferrer : currentReferrer;

            // Column data fields are matched by name to PageSummaryGridItem properties. Times are
            // shown in the management user's time zone, and "{0:T}" shows only the time of day,
            // without the date.
            HyperGrid1.IsStaticGrid = true;
            HyperGrid1.AddColumn(new EvbeDex.HyperControls.HGDataColumn("PageURLTitle", GlobalStrings.Page));
            HyperGrid1.LastColumn.InsertWBRs = false;
            HyperGrid1.LastColumn.DashOnEmpty = true;
            var col = new EvbeDex.HyperControls.HGDateTimeColumn("FirstVisitedAtUTC", GlobalStrings.FirstVisitedAt);
            col.DashOnEmpty = true;
            col.TimeZone = UserHelper.ManagementUser.TimeZone;
            col.DataFormatString = "{0:T}";
            HyperGrid1.AddColumn(col);

            col = new EvbeDex.HyperControls.HGDateTimeColumn("LastVisitedAtUTC", GlobalStrings.LastVisitedAt);
            col.DashOnEmpty = true;
            col.TimeZone = UserHelper.ManagementUser.TimeZone;
            col.DataFormatString = "{0:T}";
            HyperGrid1.AddColumn(col);

            HyperGrid1.AddColumn(new EvbeDex.HyperControls.HGTimeSpanColumn("TotalViewTime", GlobalStrings.TotalViewTime, EvbeDex.HyperControls.HGTimeSpanColumn.Resolutions.Seconds));
            
            HyperGrid1.AddColumn(new EvbeDex.HyperControls.HGDataColumn("Hits", GlobalStrings.Hits));
            HyperGrid1.LastColumn.DashOnEmpty = true;;
            HyperGrid1.LastColumn.HorizontalAlign = HorizontalAlign.Center;
            
            var summaryEntries = new List<PageSummaryGridItem>();
            // Each page summary becomes one grid row whose title is formatted the same way as the
            // labels above. Pages with equal hit counts are ordered alphabetically by that title.
            foreach (PageSummary tracking in user.UserPageSummary.Values)
            {
                summaryEntries.Add(new PageSummaryGridItem
                {
                    PageURLTitle = UserTrackingItemList.GetPageContent(tracking.URL, tracking.PageTitle),
                    Hits = tracking.Hits,
                    FirstVisitedAtUTC = tracking.FirstVisitedAtUTC,
                    LastVisitedAtUTC = tracking.LastVisitedAtUTC,
                    TotalViewTime = tracking.TotalViewTime
                });
            }

            // Order summary by Hits descending
            var orderedEntries = summaryEntries.OrderByDescending(p => p.Hits).ThenBy(p => p.PageURLTitle);

            // Bind summary
            HyperGrid1.QuickBind(orderedEntries.ToArray());
        }

        /// <summary>
        /// The row type bound to HyperGrid1, so its property names must stay in step with the data
        /// field names given to the columns in Setup.
        /// </summary>
        public struct PageSummaryGridItem
        {
            public string PageURLTitle { get; set; }
            public DateTime FirstVisitedAtUTC { get; set; }
            public DateTime LastVisitedAtUTC { get; set; }
            public TimeSpan TotalViewTime { get; set; }
            public int Hits { get; set; }
        }
    }
}
