using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls.WebParts;
using EvbeDex.Common;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.Data.SpecialQueries;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Content.Controls
{
    /// <summary>
    /// Webpart to display statistics based off of whatever knowledge base article is passed to it
    /// </summary>
    public class KBStatisticsPanel : WebPart
    {
        /// <summary>
        /// Mono's WebPart leaves Direction unimplemented (it throws when the part's tag is
        /// written); the part keeps the page's direction.
        /// </summary>
        public override System.Web.UI.WebControls.ContentDirection Direction { get { return System.Web.UI.WebControls.ContentDirection.NotSet; } set { } }

        /// <summary>
        /// Gets or sets the knowledge base article to display the statistics for
        /// </summary>
        public KbArticleEntity TheArticle { get; set; }

        /// <summary>
        /// Grid that displays statistics on how many people viewed this article based off of what they searched for
        /// </summary>
        public HyperGrid HyperGridSearches = new HyperGrid();

        /// <summary>
        /// Grid that displays hit counts and unique view counts
        /// </summary>
        public HyperGrid HyperGridStats = new HyperGrid();

        /// <summary>
        /// Grid that displays statistics about things such as who created the article, and the last modified person
        /// </summary>
        public HyperGrid HyperGridStatSummary = new HyperGrid();

        /// <summary>
        /// Adds the grids as controls
        /// </summary>
        /// <param name="e">Event args passed from the system</param>
        protected override void OnInit(EventArgs e)
        {
            // Added before base.OnInit so all three grids join the control tree during init.
            // RenderChildren draws them summary, stats, then searches.
            Controls.Add(HyperGridStatSummary);
            Controls.Add(HyperGridStats);
            Controls.Add(HyperGridSearches);
            base.OnInit(e);
        }

        /// <summary>
        /// Renders the control to the page
        /// </summary>
        /// <param name="writer">Where the control is output to</param>
        protected override void RenderChildren(System.Web.UI.HtmlTextWriter writer)
        {
            HyperGridStatSummary.RenderControl(writer);
            // Breaks follow only visible grids. The searches grid comes last, so it needs no
            // trailing break.
            if (HyperGridStatSummary.Visible)
                writer.Write("<br/>");
            HyperGridStats.RenderControl(writer);
            if (HyperGridStats.Visible)
                writer.Write("<br/>");
            HyperGridSearches.RenderControl(writer);
        }

        /// <summary>
        /// Sets up the column definitions for all the grids (used mostly to enable sorting and to set widths and positioning)
        /// </summary>
        private void SetupGridColumns()
        {
            HyperGridStatSummary.IsStaticGrid = true;
            // Field names match the SummaryGridItem properties the grid is bound to.
            HyperGridStatSummary.Columns = new List<HGDataColumn>
                {
                    new HGDataColumn("Summary", GlobalStrings.Action),
                    new HGDataColumn("Description", GlobalStrings.Description),
                };


            HyperGridStats.IsStaticGrid = true;
            // Field names match the StatsGridItem properties. The four number columns are the 7,
            // 30 and 90 day windows and all time.
            HyperGridStats.Columns = new List<HGDataColumn>
                {
                    new HGDataColumn("Statistic", GlobalStrings.Statistic),
                    new HGNumberColumn("Last7", GlobalStrings.Last7Days),
                    new HGNumberColumn("Last30", GlobalStrings.Last30Days),
                    new HGNumberColumn("Last90", GlobalStrings.Last90Days),
                    new HGNumberColumn("AllTime", GlobalStrings.AllTime),
                };

            HyperGridSearches.IsStaticGrid = true;
            // These two field names must match the anonymous type projected in the searches
            // region.
            HyperGridSearches.Columns = new List<HGDataColumn>()
                {
                    new HGDataColumn("SearchString", Data.Strings.Content.frmKBArticle.TopSearches),
                    new HGNumberColumn("NumberOfSearches", Data.Strings.Content.frmKBArticle.Count)
                };

        }

        /// <summary>
        /// Sets all the grids datasource with their proper information for the current article
        /// </summary>
        public void GenerateGrids()
        {
            //Ensure that the columns are setup
            SetupGridColumns();

            //If no knowledge base article is found, then we are done
            if (TheArticle == null)
                return;

            #region Build Summary Grid
            // The summary uses the article as passed in, without reading it again. Its dates are
            // whatever the caller loaded.
            var summaryGridItems = new List<SummaryGridItem>();

            //Created By
            var gridItem = new SummaryGridItem();
            gridItem.Summary = GlobalStrings.CreatedBy;
            // Stored UTC dates are shown in the management user's time zone.
            gridItem.Description = String.Format(GlobalStrings.PersonOnDateFormat, TheArticle.CreatedBy, UserHelper.ManagementUser.TimeZone.ConvertFromUtc(TheArticle.DateCreatedUTC));
            summaryGridItems.Add(gridItem);

            //Last modified by
            if (TheArticle.DateModifiedUTC != DateTime.MinValue && TheArticle.DateCreatedUTC != TheArticle.DateModifiedUTC)
            {
                // Needs a modification date (MinValue means none) that differs from creation. An
                // article saved once shows only the created row.
                gridItem = new SummaryGridItem();
                gridItem.Summary = GlobalStrings.LastModifiedBy;
                gridItem.Description = String.Format(GlobalStrings.PersonOnDateFormat, TheArticle.ModifiedBy, UserHelper.ManagementUser.TimeZone.ConvertFromUtc(TheArticle.DateModifiedUTC));
                summaryGridItems.Add(gridItem);
            }

            //Last reviewed by
            if (TheArticle.DateLastReviewedUTC != DateTime.MinValue && TheArticle.DateLastReviewedUTC != TheArticle.DateModifiedUTC && TheArticle.DateLastReviewedUTC != TheArticle.DateCreatedUTC)
            {
                // Skipped when the review date matches the created or modified date, so a review
                // saved with an edit isn't listed twice.
                gridItem = new SummaryGridItem();
                gridItem.Summary = GlobalStrings.LastReviewedBy;
                gridItem.Description = String.Format(GlobalStrings.PersonOnDateFormat, TheArticle.ReviewedBy, UserHelper.ManagementUser.TimeZone.ConvertFromUtc(TheArticle.DateLastReviewedUTC));
                summaryGridItems.Add(gridItem);
            }

            HyperGridStatSummary.DataSource = summaryGridItems;
            HyperGridStatSummary.DataBind();
            #endregion

            #region Stats Grid
            var statsGridItems = new List<StatsGridItem>();

            //Unique Views
            var statsItem = new StatsGridItem();
            statsItem.Statistic = GlobalStrings.UniqueViews;
            // A failing query ends the block and leaves the windows not yet read at 0. If Last90
            // throws, Last7 and Last30 keep their counts while Last90 and AllTime show 0.
            try
            {
                // Each window runs from N days before the current UTC time up to now. UtcNow is
                // read again on every call.
                statsItem.Last7 = KbViewLogEntity.GetViewCountForArticle(TheArticle.KbArticleID, DateTime.UtcNow.AddDays(-7), DateTime.UtcNow);
                statsItem.Last30 = KbViewLogEntity.GetViewCountForArticle(TheArticle.KbArticleID, DateTime.UtcNow.AddDays(-30), DateTime.UtcNow);
                statsItem.Last90 = KbViewLogEntity.GetViewCountForArticle(TheArticle.KbArticleID, DateTime.UtcNow.AddDays(-90), DateTime.UtcNow);
                // All time uses the overload with no date range.
                statsItem.AllTime = KbViewLogEntity.GetViewCountForArticle(TheArticle.KbArticleID);
            }
            catch { }
            statsGridItems.Add(statsItem);


            //Hit Counts
            statsItem = new StatsGridItem();
            statsItem.Statistic = GlobalStrings.Hits;
            // Hits are read the same way, and a failure leaves the remaining windows at 0.
            try
            {
                statsItem.Last7 = KbViewLogEntity.GetHitCountForArticle(TheArticle.KbArticleID, DateTime.UtcNow.AddDays(-7), DateTime.UtcNow);
                statsItem.Last30 = KbViewLogEntity.GetHitCountForArticle(TheArticle.KbArticleID, DateTime.UtcNow.AddDays(-30), DateTime.UtcNow);
                statsItem.Last90 = KbViewLogEntity.GetHitCountForArticle(TheArticle.KbArticleID, DateTime.UtcNow.AddDays(-90), DateTime.UtcNow);
                statsItem.AllTime = KbViewLogEntity.GetHitCountForArticle(TheArticle.KbArticleID);
            }
            catch { }
            statsGridItems.Add(statsItem);

            HyperGridStats.DataSource = statsGridItems;
            HyperGridStats.DataBind();

            //Hide them if we don't have any data to display
            if (statsGridItems.Count == 0)
                HyperGridStats.Visible = false;
            #endregion

            #region Searches Grid
            // At most 10 search strings for this article, counted over the last 90 days. The
            // projection gives them the names the search columns bind to.
            var searchStatItems =
                from p in KBSearchQueries.TopSearchesForArticle(TheArticle.KbArticleID, DateTime.UtcNow.AddDays(-90),
                                                                DateTime.UtcNow, 10)
                select new {SearchString = p.SearchString, NumberOfSearches = p.NumberOfSearches};

            HyperGridSearches.DataSource = searchStatItems;
            HyperGridSearches.DataBind();
            // With no searches in the window, the grid is hidden and renders nothing after the
            // stats grid.
            if (searchStatItems.Count() == 0)
                HyperGridSearches.Visible = false;
            #endregion
            if (summaryGridItems.Count == 0)
                HyperGridStatSummary.Visible = false;
            // If every grid is hidden, the summary grid is shown again so the panel is never
            // blank.
            if (!HyperGridSearches.Visible && !HyperGridStats.Visible && !HyperGridStatSummary.Visible)
                HyperGridStatSummary.Visible = true;
        }

        /// <summary>
        /// Represents an item for the views grid
        /// </summary>
        protected class StatsGridItem
        {
            /// <summary>
            /// Name of the statistic display
            /// </summary>
            public string Statistic { get; set; }

            /// <summary>
            /// Statistic from the last 7 days
            /// </summary>
            public int Last7 { get; set; }

            /// <summary>
            /// Statistic from the last 30 days
            /// </summary>
            public int Last30 { get; set; }

            /// <summary>
            /// Statistic from the last 90 days
            /// </summary>
            public int Last90 { get; set; }

            /// <summary>
            /// Statistic from all time
            /// </summary>
            public int AllTime { get; set; }
        }

        /// <summary>
        /// Represents an item for the summary grid
        /// </summary>
        protected class SummaryGridItem
        {
            /// <summary>
            /// Summary action
            /// </summary>
            public string Summary { get; set; }

            /// <summary>
            /// Summary description
            /// </summary>
            public string Description { get; set; }
        }
    }
}
