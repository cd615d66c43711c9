/*
 * Lists the recorded question answers of one survey offer, chosen by the integer in query string
 * "s", in a HyperGrid. Sysadmins can delete checked answer rows. When a "b" value is present, a
 * back icon returns to that address if it is local. OnInit reads the query values and attaches the
 * delete, back and grid-regenerate handlers. Page_Load checks enterprise functionality and the id,
 * then builds the grid. SurveyGrid_RegenerateGrid rebuilds the columns and reloads the rows from
 * the data layer, and it runs from page load, after a delete, and on the grid's own RegenerateGrid
 * event.
 */
using EvbeDex.Web;
using BridaNix.MRS.HelperClasses;
using System;
using System.Collections.Generic;
using System.Web;

namespace BridaNix.MRS.Settings
{
    public class frmSurveyViewer : CustomPage
    {
        /// <summary>
        /// Id of the survey offer whose answers are listed; when it has no value, Page_Load sets a
        /// failure message and returns before building the grid.
        /// </summary>
        private int? surveyOfferedId;
        /// <summary>
        /// Raw "b" value read in OnInit; BackIcon_Click URL-decodes it before checking it.
        /// </summary>
        private string backUrl;

        protected EvbeDex.Web.Controls.ButtonBarDeleteIcon btnDelete;
        protected EvbeDex.Web.Controls.ButtonBarIcon BackIcon;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected EvbeDex.HyperControls.HyperGrid SurveyGrid;

        /// <summary>
        /// One grid row. The property names must match the field names given to the columns in
        /// SurveyGrid_RegenerateGrid, so renaming one means renaming the other. NumericAnswerValue
        /// is a string so that a score that should not be shown can be left empty.
        /// </summary>
        public struct QuestionGridItem
        {
            public int SurveyQuestionAnswerID { get; set; }
            public string QuestionAsAsked { get; set; }
            public string TextAnswerValue { get; set; }
            public string NumericAnswerValue { get; set; }
            public double MaxQuestionValueAsAsked { get; set; }
            public double WeightAsAsked { get; set; }
        }

        #region Base Method Overrides

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            btnDelete.Click += this.btnDelete_Click;

            surveyOfferedId = Request.QueryInt("s");

            // The HttpRequest indexer searches the query string, form fields, cookies and server
            // variables, so "b" is not limited to the query string.
            backUrl = Request["b"];
            if (!string.IsNullOrEmpty(backUrl))
            {
                BackIcon.Visible = true;
                // The click handler is attached only when there is a back address, which matches
                // the icon being visible.
                BackIcon.Click += this.BackIcon_Click;
            }
            else
                BackIcon.Visible = false;

            SurveyGrid.RegenerateGrid += this.SurveyGrid_RegenerateGrid;
            SurveyGrid.IsStaticGrid = false;
        }

        #endregion

        #region Event Handlers

        // deletes a survey question
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            // The checkbox column is keyed on SurveyQuestionAnswerID, so the checked row integers
            // are answer ids, and each one is deleted separately.
            foreach (int rowId in SurveyGrid.CheckedRowIntegers)
            {
                Data.SurveyQuestionAnswerEntity.DeleteSurveyQuestionAnswer(rowId);
            }

            // Regenerate the grid so the deleted questions will be removed..
            this.SurveyGrid_RegenerateGrid(sender, e);
        }

        // Back Icon Click
        protected void BackIcon_Click(object sender, EventArgs e)
        {
            // The decoded target is used only when it is non-empty and local; anything else goes
            // to ~/Default.aspx.
            string target = Server.UrlDecode(backUrl);
            // Only a same-site target is followed, as for the main screen's redirect.
            if (string.IsNullOrEmpty(target) || !EvbeDex.MasterPages.V5.Root.IsLocalUrl(target))
                target = "~/Default.aspx";
            Response.Redirect(target);
        }

        // Page Load
        protected void Page_Load(object sender, EventArgs e)
        {
            // This function is enterprise stuff, boot them back to default if they are here without it.
            if (!CustomPage.HasEnterpriseFunctionality)
            {
                // Response.Redirect(string) ends the response by throwing ThreadAbortException, so
                // the checks below do not run for pages without enterprise functionality.
                Response.Redirect("~/Default.aspx");
            }

            if (!surveyOfferedId.HasValue)
            {
                base.ResultFailure = Data.Strings.Settings.frmSurveyViewer.InvalidSurveyId;
                return;
            }
            
            //Hide the delete icon if they're not a SysAdmin since the icon likely doesn't need to be visible.
            if (!UserHelper.ManagementUser.IsSysAdmin)
                btnDelete.Visible = false;

            // This also runs on postbacks. On a delete postback the grid is built here first, and
            // built again in btnDelete_Click after the rows are removed, because click events are
            // raised after Page_Load.
            SurveyGrid_RegenerateGrid(sender, e);
        }

        // This function actually sets up the grid's columns and populates the grid
        private void SurveyGrid_RegenerateGrid(object sender, EventArgs args)
        {
            // Clear out any existing columns and set up new columns
            SurveyGrid.Columns.Clear();
            // Clearing the columns first keeps repeated calls on the same request from stacking
            // duplicate columns.
            SurveyGrid.Columns.Add(new EvbeDex.HyperControls.HGCheckBoxColumn("SurveyQuestionAnswerID"));
            SurveyGrid.Columns.Add(new EvbeDex.HyperControls.HGDataColumn("QuestionAsAsked", Data.GlobalStrings.Question));
            SurveyGrid.Columns.Add(new EvbeDex.HyperControls.HGDataColumn("TextAnswerValue", Data.Strings.Settings.frmSurveyViewer.TextAnswer) { DashOnEmpty = true });
            SurveyGrid.Columns.Add(new EvbeDex.HyperControls.HGDataColumn("NumericAnswerValue", Data.Strings.Settings.frmSurveyViewer.Score) { DashOnEmpty = true, HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center});
            SurveyGrid.Columns.Add(new EvbeDex.HyperControls.HGNumberColumn("MaxQuestionValueAsAsked", Data.Strings.Settings.frmSurveyViewer.MaxScore) { DashOnEmpty = true });
            SurveyGrid.Columns.Add(new EvbeDex.HyperControls.HGNumberColumn("WeightAsAsked", Data.Strings.Settings.frmSurveyViewer.WeightAsAsked) { DashOnEmpty = true });

            List<QuestionGridItem> theItems = new List<QuestionGridItem>();
            // The answers are fetched fresh on every call, so rows deleted just before appear gone
            // at once.
            var theQuestionAnswers = Data.SurveyQuestionAnswerEntity.GetBySurveyOfferedID(surveyOfferedId.Value);
            foreach (var currAns in theQuestionAnswers)
            {
                var currAnsStruct = new QuestionGridItem();
                currAnsStruct.SurveyQuestionAnswerID = currAns.SurveyQuestionAnswerID;
                currAnsStruct.QuestionAsAsked = currAns.QuestionAsAsked;
                currAnsStruct.TextAnswerValue = currAns.TextAnswerValue;
                // Only a present, positive score is shown. For example, 4 becomes "4", while 0 or
                // a missing value becomes an empty string, which the column shows as a dash
                // because DashOnEmpty is set.
                currAnsStruct.NumericAnswerValue = (currAns.NumericAnswerValue.HasValue && currAns.NumericAnswerValue.Value > 0) ? currAns.NumericAnswerValue.Value.ToString() : string.Empty;
                currAnsStruct.MaxQuestionValueAsAsked = currAns.MaxQuestionValueAsAsked;
                currAnsStruct.WeightAsAsked = currAns.WeightAsAsked;

                theItems.Add(currAnsStruct);
            }

            SurveyGrid.DataSource = theItems;
            SurveyGrid.DataBind();
        }

        #endregion
    }
}
