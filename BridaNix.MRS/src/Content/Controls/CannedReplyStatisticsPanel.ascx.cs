/*
 * Shows who created, last modified and last reviewed a canned reply, as a two-column grid. The
 * grid is added to the control tree in OnInit, and RenderChildren renders only that grid. A caller
 * sets TheCannedReply and then calls GenerateGrids. GenerateGrids sets up the columns, builds one
 * row per recorded event, converts each UTC date to the management user's time zone, and binds the
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Content.Controls
{
    public class CannedReplyStatisticsPanel : System.Web.UI.WebControls.WebParts.WebPart
    {
        /// <summary>
        /// Mono's WebPart leaves Direction unimplemented (it throws when the part's tag is
        /// written); the part keeps the page's direction.
        /// </summary>
        public override System.Web.UI.WebControls.ContentDirection Direction { get { return System.Web.UI.WebControls.ContentDirection.NotSet; } set { } }

        public CannedReplyEntity TheCannedReply { get; set; }
        public HyperGrid HyperGridStatSummary = new HyperGrid();

        protected override void OnInit(EventArgs e)
        {
            Controls.Add(HyperGridStatSummary);
            base.OnInit(e);
        }

        protected override void RenderChildren(System.Web.UI.HtmlTextWriter writer)
        {
            HyperGridStatSummary.RenderControl(writer);
        }

        private void SetupGridColumns()
        {
            HyperGridStatSummary.IsStaticGrid = true;
            HyperGridStatSummary.Columns = new List<HGDataColumn>
                {
                    new HGDataColumn("Summary", GlobalStrings.Action),
                    new HGDataColumn("Description", GlobalStrings.Description)
                };
        }

        public void GenerateGrids()
        {
            SetupGridColumns();
            // The columns are set before this check, so a null reply leaves a configured grid with
            // nothing bound to it.
            if (TheCannedReply == null)
                return;

            List<SummaryGridItem> summaryGrid = new List<SummaryGridItem>();
            summaryGrid.Add(new SummaryGridItem { Summary = GlobalStrings.CreatedBy, Description = string.Format(GlobalStrings.PersonOnDateFormat, TheCannedReply.CreatedBy, UserHelper.ManagementUser.TimeZone.ConvertFromUtc(TheCannedReply.DateCreatedUTC)) });
            // An unedited reply has equal created and modified stamps, so it gets no "last
            // modified" row.
            if (TheCannedReply.DateCreatedUTC != TheCannedReply.DateModifiedUTC)
                summaryGrid.Add(new SummaryGridItem { Summary = GlobalStrings.LastModifiedBy, Description = string.Format(GlobalStrings.PersonOnDateFormat, TheCannedReply.ModifiedBy, UserHelper.ManagementUser.TimeZone.ConvertFromUtc(TheCannedReply.DateModifiedUTC)) });
            // The review row is skipped in three cases: the reply was never reviewed
            // (DateTime.MinValue), or the review time equals the modified time, or it equals the
            // created time. This keeps a review stamped in the same save from being listed again.
            if (TheCannedReply.DateLastReviewedUTC != DateTime.MinValue && TheCannedReply.DateLastReviewedUTC != TheCannedReply.DateModifiedUTC && TheCannedReply.DateLastReviewedUTC != TheCannedReply.DateCreatedUTC)
                summaryGrid.Add(new SummaryGridItem { Summary = GlobalStrings.LastReviewedBy, Description = string.Format(GlobalStrings.PersonOnDateFormat, TheCannedReply.ReviewedBy, UserHelper.ManagementUser.TimeZone.ConvertFromUtc(TheCannedReply.DateLastReviewedUTC)) });
            HyperGridStatSummary.DataSource = summaryGrid;
            HyperGridStatSummary.DataBind();
        }

        protected class SummaryGridItem
        {
            public string Summary { get; set; }
            public string Description { get; set; }
        }
    }
}
