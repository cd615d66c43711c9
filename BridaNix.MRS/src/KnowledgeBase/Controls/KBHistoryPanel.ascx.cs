/*
 * Web part showing an article's history: who created, last modified and last reviewed it, with
 * times in the management user's time zone. The HyperGrid is added as a child during OnInit, and
 * only that grid is rendered. GenerateGrids must be called after TheArticle is set; it sets up the
 * columns, binds the summary rows and queries view counts over several time windows. With no
 * article, it sets up the columns and binds nothing.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BridaNix.Data;
using BridaNix.MRS.Common.Controls;
using EvbeDex.Web;
using EvbeDex.HyperControls;

namespace BridaNix.MRS.KnowledgeBase.Controls {
    public class KBHistoryPanel: System.Web.UI.WebControls.WebParts.WebPart
    {
        public KbArticleEntity TheArticle { get; set; }
        protected override void OnInit(EventArgs e)
        {
            // Adding the grid during OnInit lets it take part in the control lifecycle before
            // GenerateGrids binds data to it.
            this.Controls.Add(this.HyperGridStatSummary);
            base.OnInit(e);
        }

        protected override void RenderChildren(HtmlTextWriter writer)
        {
            // Only the grid is written out, not the other child controls. The line break follows
            // the grid only when the grid is visible, so a hidden grid leaves no blank space.
            this.HyperGridStatSummary.RenderControl(writer);
            if (this.HyperGridStatSummary.Visible)
            {
                writer.Write("<br/>");
            }
        }

        private void SetupGridColumns()
        {
            // Columns map the SummaryGridItem properties Summary and Description to their
            // localized headers.
            this.HyperGridStatSummary.IsStaticGrid = true;
            this.HyperGridStatSummary.Columns = new List<HGDataColumn>()
                 {
                    new HGDataColumn("Summary", GlobalStrings.Action),
                    new HGDataColumn("Description", GlobalStrings.Description)
                 };
        }

        public HyperGrid HyperGridStatSummary = new HyperGrid();
        public void GenerateGrids()
        {
            // Columns are set even when there is no article, so the grid keeps a consistent column
            // layout.
            SetupGridColumns();

            if (this.TheArticle == null)
                return;

            //========================Top Grid
            List<SummaryGridItem> summaryGridItems = new List<SummaryGridItem>();
            // The created row is always added. Its UTC date is converted to the management user's
            // time zone before it is formatted with the person's name.
            summaryGridItems.Add(new SummaryGridItem { Summary = GlobalStrings.CreatedBy, Description = string.Format(GlobalStrings.PersonOnDateFormat, this.TheArticle.CreatedBy, BridaNix.MRS.HelperClasses.UserHelper.ManagementUser.TimeZone.ConvertFromUtc(this.TheArticle.DateCreatedUTC)) });
            // A modified row appears only when a modification date is set and differs from
            // creation. For example, an article created and modified at the same instant shows
            // only its created row.
            if (this.TheArticle.DateModifiedUTC != DateTime.MinValue && this.TheArticle.DateCreatedUTC != this.TheArticle.DateModifiedUTC)
                summaryGridItems.Add(new SummaryGridItem { Summary = GlobalStrings.LastModifiedBy, Description = string.Format(GlobalStrings.PersonOnDateFormat, this.TheArticle.ModifiedBy, BridaNix.MRS.HelperClasses.UserHelper.ManagementUser.TimeZone.ConvertFromUtc(this.TheArticle.DateModifiedUTC)) });
            // A review row appears only when a review date is set and differs from both the
            // modified and created dates, so a review that coincides with either is not listed
            // twice.
            if (this.TheArticle.DateLastReviewedUTC != DateTime.MinValue && this.TheArticle.DateLastReviewedUTC != this.TheArticle.DateModifiedUTC && this.TheArticle.DateLastReviewedUTC != this.TheArticle.DateCreatedUTC)
                summaryGridItems.Add(new SummaryGridItem { Summary = GlobalStrings.LastReviewedBy, Description = string.Format(GlobalStrings.PersonOnDateFormat, this.TheArticle.ReviewedBy, BridaNix.MRS.HelperClasses.UserHelper.ManagementUser.TimeZone.ConvertFromUtc(this.TheArticle.DateLastReviewedUTC)) });
            HyperGridStatSummary.DataSource = summaryGridItems;
            HyperGridStatSummary.DataBind();
            
            List<StatsGridItem> statsGridItems = new List<StatsGridItem>();
            {
                StatsGridItem item = new StatsGridItem();
                item.Statistic = GlobalStrings.UniqueViews;
                System.Data.IDbConnection dbconn = null;
                try
                {
                    // Each window runs from the given number of days ago up to now in UTC. Passing
                    // dbconn by ref lets every call share the one connection the callee can set.
                    item.Last7 = KbDailyStatEntity.GetViewCountForArticle(ref dbconn, this.TheArticle.KbArticleID, DateTime.UtcNow.AddDays(-7), DateTime.UtcNow);
                    item.Last30 = KbDailyStatEntity.GetViewCountForArticle(ref dbconn, this.TheArticle.KbArticleID, DateTime.UtcNow.AddDays(-30), DateTime.UtcNow);
                    item.Last90 = KbDailyStatEntity.GetViewCountForArticle(ref dbconn, this.TheArticle.KbArticleID, DateTime.UtcNow.AddDays(-90), DateTime.UtcNow);
                    // The all-time count uses the overload that takes no date range.
                    item.AllTime = KbDailyStatEntity.GetViewCountForArticle(ref dbconn, this.TheArticle.KbArticleID);
                    
                }
                catch { }
                    // The item is added even after an exception. Counts not yet fetched keep their
                    // default of 0.
                    statsGridItems.Add(item);
                    // Whatever connection the calls left in dbconn is closed and disposed here,
                    // whether or not a query threw.
                    if (dbconn != null)
                    {
                        dbconn.Close();
                        dbconn.Dispose();
                    }
            }
        }

        /// <summary>
        /// One statistics row with view counts for the last 7, 30 and 90 days and for all time.
        /// </summary>
        protected class StatsGridItem {
            public string Statistic { get; set; }
            public int Last7 { get; set; }
            public int Last30 { get; set; }
            public int Last90 { get; set; }
            public int AllTime { get; set; }
        }
        
        /// <summary>
        /// One history row: the localized action label and a formatted "person on date" text.
        /// </summary>
        protected class SummaryGridItem {
            public string Summary { get; set; }
            public string Description { get; set; }
        }
    }
}
