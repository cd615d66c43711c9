using System;
using System.Collections.Generic;
using System.Web.UI.WebControls.WebParts;
using EvbeDex.Common;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Content.Controls
{
    /// <summary>
    /// Webpart to display statistics based off of whatever news item is passed to it
    /// </summary>
    public class NewsStatisticsPanel : WebPart
    {
        /// <summary>
        /// Mono's WebPart leaves Direction unimplemented (it throws when the part's tag is
        /// written); the part keeps the page's direction.
        /// </summary>
        public override System.Web.UI.WebControls.ContentDirection Direction { get { return System.Web.UI.WebControls.ContentDirection.NotSet; } set { } }

        /// <summary>
        /// Gets or sets the news item to display the statistics for
        /// </summary>
        public NewsItemEntity TheNewsItem { get; set; }

        /// <summary>
        /// Grid that displays hit counts and unique view counts
        /// </summary>
        public HyperGrid HyperGridStats = new HyperGrid();

        /// <summary>
        /// Grid that displays who created, last modified and last reviewed the news item
        /// </summary>
        public HyperGrid HyperGridStatSummary = new HyperGrid();

        /// <summary>
        /// Adds the grids as controls
        /// </summary>
        /// <param name="e">Event args passed from the system</param>
        protected override void OnInit(EventArgs e)
        {
            // The grids are added before base.OnInit so they join the control tree during init.
            // RenderChildren then draws them itself, in its own order.
            Controls.Add(HyperGridStatSummary);
            Controls.Add(HyperGridStats);
            base.OnInit(e);
        }

        /// <summary>
        /// Renders the control to the page
        /// </summary>
        /// <param name="writer">Where the control is output to</param>
        protected override void RenderChildren(System.Web.UI.HtmlTextWriter writer)
        {
            HyperGridStatSummary.RenderControl(writer);
            // The break only separates the two grids. A hidden summary grid renders nothing, so no
            // gap is left above the stats grid.
            if (HyperGridStatSummary.Visible)
                writer.Write("<br/>");
            HyperGridStats.RenderControl(writer);
        }

        /// <summary>
        /// Sets up the column definitions for all the grids (used mostly to enable sorting and to set widths and positioning)
        /// </summary>
        private void SetupGridColumns()
        {
            HyperGridStatSummary.IsStaticGrid = true;
            // Column field names match the SummaryGridItem property names the grid is bound to.
            // Renaming either side means renaming the other.
            HyperGridStatSummary.Columns = new List<HGDataColumn>
                {
                    new HGDataColumn("Summary", GlobalStrings.Action),
                    new HGDataColumn("Description", GlobalStrings.Description),
                };


            HyperGridStats.IsStaticGrid = true;
            // Field names match the StatsGridItem properties. The number columns bind to the four
            // int windows.
            HyperGridStats.Columns = new List<HGDataColumn>
                {
                    new HGDataColumn("Statistic", GlobalStrings.Statistic),
                    new HGNumberColumn("Last7", GlobalStrings.Last7Days),
                    new HGNumberColumn("Last30", GlobalStrings.Last30Days),
                    new HGNumberColumn("Last90", GlobalStrings.Last90Days),
                    new HGNumberColumn("AllTime", GlobalStrings.AllTime),
                };

        }

        /// <summary>
        /// Sets all the grids datasource with their proper information for the current news item
        /// </summary>
        public void GenerateGrids()
        {
            //Ensure that the columns are setup
            SetupGridColumns();

            //If no news item is found, then we are done
            if (TheNewsItem == null)
                return;

            //re-get the item to ensure we have the most up to date information
            var articleLookup = NewsItemEntity.Get(TheNewsItem.NewsItemID);

            #region Build Summary Grid
            // The created-by row is always added, so this list holds at least one row once the
            // region ends.
            var summaryGridItems = new List<SummaryGridItem>();

            //Created By
            var gridItem = new SummaryGridItem();
            gridItem.Summary = GlobalStrings.CreatedBy;
            // Dates are stored in UTC and shown in the management user's time zone. The item
            // re-read above supplies every summary value.
            gridItem.Description = String.Format(GlobalStrings.PersonOnDateFormat, articleLookup.CreatedBy, UserHelper.ManagementUser.TimeZone.ConvertFromUtc(articleLookup.DateCreatedUTC));
            summaryGridItems.Add(gridItem);

            //Last modified by
            if (articleLookup.DateModifiedUTC != DateTime.MinValue && articleLookup.DateCreatedUTC != articleLookup.DateModifiedUTC)
            {
                // This row needs a modification date (MinValue means none) that differs from the
                // creation date. An item saved once shows only the created row.
                gridItem = new SummaryGridItem();
                gridItem.Summary = GlobalStrings.LastModifiedBy;
                gridItem.Description = String.Format(GlobalStrings.PersonOnDateFormat, articleLookup.ModifiedBy, UserHelper.ManagementUser.TimeZone.ConvertFromUtc(articleLookup.DateModifiedUTC));
                summaryGridItems.Add(gridItem);
            }

            //Last reviewed by
            if (articleLookup.DateLastReviewedUTC != DateTime.MinValue && articleLookup.DateLastReviewedUTC != articleLookup.DateModifiedUTC && articleLookup.DateLastReviewedUTC != articleLookup.DateCreatedUTC)
            {
                // Skipped when the review date equals the created or modified date. For example,
                // an item reviewed at the same instant it was saved lists only the save, not a
                // duplicate review row.
                gridItem = new SummaryGridItem();
                gridItem.Summary = GlobalStrings.LastReviewedBy;
                gridItem.Description = String.Format(GlobalStrings.PersonOnDateFormat, articleLookup.ReviewedBy, UserHelper.ManagementUser.TimeZone.ConvertFromUtc(articleLookup.DateLastReviewedUTC));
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
            // A failing query ends the block, and the windows not yet read stay at 0. If the
            // Last30 call throws, Last7 keeps its count while Last30, Last90 and AllTime show 0.
            try
            {
                // Each window runs from N days before the current UTC time up to now. UtcNow is
                // read again on every call.
                statsItem.Last7 = NewsViewLogEntity.GetViewCountForNewsItem(TheNewsItem.NewsItemID, DateTime.UtcNow.AddDays(-7), DateTime.UtcNow);
                statsItem.Last30 = NewsViewLogEntity.GetViewCountForNewsItem(TheNewsItem.NewsItemID, DateTime.UtcNow.AddDays(-30), DateTime.UtcNow);
                statsItem.Last90 = NewsViewLogEntity.GetViewCountForNewsItem(TheNewsItem.NewsItemID, DateTime.UtcNow.AddDays(-90), DateTime.UtcNow);
                // All time uses the overload with no date range.
                statsItem.AllTime = NewsViewLogEntity.GetViewCountForNewsItem(TheNewsItem.NewsItemID);
            }
            catch { }
            statsGridItems.Add(statsItem);


            //Hit Counts
            statsItem = new StatsGridItem();
            statsItem.Statistic = GlobalStrings.Hits;
            // Hit counts are read the same way, and a failure again leaves the remaining windows
            // at 0.
            try
            {
                statsItem.Last7 = NewsViewLogEntity.GetHitCountForNewsItem(TheNewsItem.NewsItemID, DateTime.UtcNow.AddDays(-7), DateTime.UtcNow);
                statsItem.Last30 = NewsViewLogEntity.GetHitCountForNewsItem(TheNewsItem.NewsItemID, DateTime.UtcNow.AddDays(-30), DateTime.UtcNow);
                statsItem.Last90 = NewsViewLogEntity.GetHitCountForNewsItem(TheNewsItem.NewsItemID, DateTime.UtcNow.AddDays(-90), DateTime.UtcNow);
                statsItem.AllTime = NewsViewLogEntity.GetHitCountForNewsItem(TheNewsItem.NewsItemID);
            }
            catch { }
            statsGridItems.Add(statsItem);

            HyperGridStats.DataSource = statsGridItems;
            HyperGridStats.DataBind();

            //Hide them if we don't have any data to display
            if (statsGridItems.Count == 0)
                HyperGridStats.Visible = false;
            #endregion

            if (summaryGridItems.Count == 0)
                HyperGridStatSummary.Visible = false;
            // If every grid has been hidden, the summary grid is shown again so the panel still
            // renders something.
            if (!HyperGridStats.Visible && !HyperGridStatSummary.Visible)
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
