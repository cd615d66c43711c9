/*
 * Shows a two-column summary grid of who created a canned reply and, when it changed, who last
 * modified it, with each time converted from UTC to the management user's time zone. OnInit adds
 * the grid to the control tree and RenderChildren writes it out. Callers set TheCannedReply and
 * then call GenerateGrids to fill it.
 */
#region

using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;

#endregion

namespace BridaNix.MRS.CannedReplies.Controls
{

    public class CannedReplyStatisticsPanel : WebPart
    {

        /// <summary>
        /// This is the only child that RenderChildren writes, so controls added elsewhere would not
        /// appear.
        /// </summary>
        public HyperGrid HyperGridStatSummary = new HyperGrid();

        public CannedReplyEntity TheCannedReply { get; set; }

        /// <summary>
        /// Adding controls to the controlcollection, raising OnInit event
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            Controls.Add(HyperGridStatSummary);
            base.OnInit(e);
        }

        /// <summary>
        /// Rendering the controls and and rendering it to the page with the help of HTMLTextWriter
        /// </summary>
        /// <param name="writer"></param>
        protected override void RenderChildren(HtmlTextWriter writer)
        {
            HyperGridStatSummary.RenderControl(writer);
        }


        /// <summary>
        /// Creating HyperGrids to show the Statistics
        /// </summary>
        private void SetupGridColumns()
        {
            HyperGridStatSummary.IsStaticGrid = true;
            // The names "Summary" and "Description" match the SummaryGridItem properties, and the
            // GlobalStrings values supply the headers.
            HyperGridStatSummary.Columns = new List<HGDataColumn>{
                new HGDataColumn("Summary", GlobalStrings.Action),
                new HGDataColumn("Description",GlobalStrings.Description) };
        }

        /// <summary>
        /// Defining the HyperGrid summary to be shown to the user
        /// </summary>
        public void GenerateGrids()
        {
            SetupGridColumns();

            // Columns are already set up at this point, so a null reply leaves a grid with headers
            // that never gets bound.
            if (TheCannedReply == null) { return; }

            var summaries = new List<SummaryGridItem>
                             {
                                 new SummaryGridItem
                                     {
                                         Summary = GlobalStrings.CreatedBy,
                                         Description = string.Format(GlobalStrings.PersonOnDateFormat, TheCannedReply.CreatedBy, UserHelper.ManagementUser.TimeZone.ConvertFromUtc(TheCannedReply.DateCreatedUTC))
                                     },
                             };

            // Equal timestamps count as never modified. For example, if both are the same instant,
            // only the creator row is shown; otherwise there are two rows.
            if (TheCannedReply.DateCreatedUTC != TheCannedReply.DateModifiedUTC)
            {
                summaries.Add(new SummaryGridItem
                                   {
                                       Summary = GlobalStrings.LastModifiedBy,
                                       Description = string.Format(GlobalStrings.PersonOnDateFormat, TheCannedReply.ModifiedBy, UserHelper.ManagementUser.TimeZone.ConvertFromUtc(TheCannedReply.DateModifiedUTC))
                                   });
            }

            // Bind data
            HyperGridStatSummary.DataSource = summaries;
            HyperGridStatSummary.DataBind();

        }

        /// <summary>
        /// Its property names must stay in step with the column names given in SetupGridColumns.
        /// </summary>
        protected class SummaryGridItem
        {
            public string Summary { get; set; }
            public string Description { get; set; }
        }

    }

}
