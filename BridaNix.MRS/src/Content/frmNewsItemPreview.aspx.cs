/*
 * Shows a read-only preview of one news item to a management user who holds the news-view
 * permission. Page_Load reads the item ID from the "edit" query value and calls LoadItem on every
 * request. LoadItem fills the header labels and the body literal, then hands the entity to the
 * statistics panel. The tab strip and multipage are linked in OnInit, and they start on their
 * first tab only on the initial request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.Content.Controls;
using BridaNix.MRS.UserControls;
using BridaNix.Data.Enums;

namespace BridaNix.MRS.Content
{
    public class frmNewsItemPreview : CustomPage
    {
        protected int NewsItemID;
        protected Telerik.Web.UI.RadTabStrip TabStrip;
        protected Telerik.Web.UI.RadTab tabContent;
        protected Telerik.Web.UI.RadTab tabStatistics;
        protected Telerik.Web.UI.RadTab tabTranslationList;
        protected Telerik.Web.UI.RadMultiPage MP1;
        protected Telerik.Web.UI.RadPageView PVContent;
        protected System.Web.UI.WebControls.Literal Results;
        protected Telerik.Web.UI.RadPageView PVStatistics;
        protected NewsStatisticsPanel NewsStatisticsPanel1;
        protected Telerik.Web.UI.RadPageView PVTranslations;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected NewsItemTranslationList TranslationList;

        protected override void OnInit(EventArgs e)
        {
            // Points the tab strip at MP1 so its tabs drive that multipage's views; this is set
            // before base initialization runs.
            TabStrip.MultiPageID = MP1.UniqueID;
            base.OnInit(e);
        }


        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(string) ends the current response, so a user without the view
            // permission never reaches the loading below.
            if (!UserHelper.ManagementUser.HasPermission(RolePermissionsArea.NewsItems, RolePageActionPermissionTypes.NewsItem_View))
            {
                Response.Redirect("~/default.aspx");
            }

            ((EvbeDex.MasterPages.V5.InnerPreview)Master).ShouldPadContents = false;

            NewsItemID = GetQueryInt("edit");
            
            // Runs on postbacks too, so the content and the statistics grids are rebuilt on every
            // request.
            LoadItem();

            // Only the first request resets both selections to the first tab; postbacks keep
            // whichever tab the user chose.
            if (!IsPostBack)
            {
                TabStrip.SelectedIndex = 0;
                MP1.SelectedIndex = 0;
            }
        }
        
        /// <summary>
        /// Loads the specified news item by the ID
        /// </summary>
        private void LoadItem()
        {         
            NewsItemEntity news = NewsItemEntity.Get(NewsItemID);

            DateTime when = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(news.EventDateUTC);                    
            // The single converted value is formatted twice, as the culture's long date and then
            // its short time, so under en-US an event at 15:45 local ends with "3:45 PM".
            HeaderLabels[GlobalStrings.EventDate] = string.Format("{0:D} {0:t}", when);
            HeaderLabels[GlobalStrings.Title] = news.Subject;        
            Results.Text = news.Body.Trim();

            NewsStatisticsPanel1.TheNewsItem = news;
            NewsStatisticsPanel1.GenerateGrids();
        }
    }
}
