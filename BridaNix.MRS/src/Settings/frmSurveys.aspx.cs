/*
 * Lists survey definitions in a paged, sortable grid with new, edit, delete and refresh actions.
 * OnInit wires the icon clicks and the grid's regenerate and sort events. OnLoad redirects users
 * without enterprise functionality, attaches the context menu and builds the grid on the first
 * request. SurveysGrid_RegenerateGrid is the single path that defines the columns, applies the
 * sort and loads one page of items. Sorting, refreshing and deleting all end by calling it.
 * Creating and editing both go through RedirectToSurvey to frmSurvey.aspx.
 */
using System;
using System.Collections.Generic;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using Telerik.Web.UI;

namespace BridaNix.MRS.Settings
{
    public partial class frmSurveys : CustomPage
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            ShowGridFooter = true;
            Title = GlobalStrings.Surveys;
            NewIcon.Click += NewIcon_Click;
            EditIcon.Click += EditIcon_Click;
            DeleteIcon.Click += DeleteIcon_Click;
            RefreshIcon.Click += RefreshIcon_Click;

            SurveysGrid.RegenerateGrid += SurveysGrid_RegenerateGrid;
            SurveysGrid.SortChanged += SurveysGrid_SortChanged;
        }

        protected override void OnLoad(EventArgs e)
        {
            if (!HasEnterpriseFunctionality)
            {
                Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");
            }
            base.OnLoad(e);

            SurveysGridMenu.CreateMenu(SurveysGrid, null, EditIcon, DeleteIcon );
            if (!IsPostBack)
                SurveysGrid_RegenerateGrid(this, e);
        }

        private void SurveysGrid_RegenerateGrid(object sender, EventArgs args)
        {
            // Columns are rebuilt on every call. The URL column's link carries a new GUID in its
            // sess value each time the grid is rebuilt.
            SurveysGrid.Columns = new List<HGDataColumn>
            {
                new HGUrlColumn("SurveyDefinitionID", WebPath.VirtualAppPath + "Settings/frmSurvey.aspx?s={0}&sess=" + Guid.NewGuid()){DoubleClickUrlColumn = true},
                new HGCheckBoxColumn("SurveyDefinitionID"),
                new HGDataColumn("SurveyName", GlobalStrings.Name),
                new HGNumberColumn("SurveysOffered", Strings.Settings.frmSurveys.SurveysOffered){DashOnZero = false},
                new HGNumberColumn("SurveysAnswered", Strings.Settings.frmSurveys.SurveysAnswered){DashOnZero = false}
            };

            // Columns[0] is the HGUrlColumn created just above, so a double-click on a row opens
            // that row's survey.
            SurveysGrid.DoubleClickUrlColumn = SurveysGrid.Columns[0] as HGUrlColumn;
            // The name sort is set only on the first request, so a sort the user picks on a
            // postback is kept.
            if (!IsPostBack)
            {
                SurveysGrid.SortString = "SurveyName";
            }

            SurveysGrid.SortUpImg = UserHelper.SelectedSkinVPath + "Images/misc/up.gif";
            SurveysGrid.SortDownImg = UserHelper.SelectedSkinVPath + "Images/misc/down.gif";

            int total;

            // Fetches just the current page in the current sort order; the out parameter gives the
            // full row count, which the pager uses to size its page range.
            var items = SurveyDefinitionGridItem.GetPagedGridItems(SurveysPager.CurrentPageIndex, DefaultPageSize, SurveysGrid.SortString, out total);
            SurveysPager.SetupPageLimits(DefaultPageSize, total);
            SurveysGrid.DataSource = items;
            SurveysGrid.DataBind();
        }

        private void SurveysGrid_SortChanged(object sender, HyperGrid.SortChangedEventArgs args)
        {
            SurveysGrid_RegenerateGrid(sender, args);
        }

        private void RefreshIcon_Click(object sender, EventArgs e)
        {
            SurveysGrid_RegenerateGrid(sender, e);
        }

        private void DeleteIcon_Click(object sender, EventArgs e)
        {
            // Deletes every checked survey one by one, then rebuilds the grid so the removed rows
            // disappear.
            foreach (var id in SurveysGrid.CheckedRowIntegers)
            {
                BridaNix.Data.SurveyDefinitionEntity.Delete(id);
            }
            SurveysGrid_RegenerateGrid(sender, e);
        }

        private void EditIcon_Click(object sender, EventArgs e)
        {
            // Only the first checked row is opened, even when several are checked.
            RedirectToSurvey(SurveysGrid.CheckedRowIntegers[0]);            
        }

        private void NewIcon_Click(object sender, EventArgs e)
        {
            RedirectToSurvey();
        }

        /// <summary>
        /// With an id of 42 this goes to "~/Settings/frmSurvey.aspx?s=42"; with no id it goes to
        /// the page without a query string, for a new survey.
        /// </summary>
        private void RedirectToSurvey(int? surveyId = null)
        {
            var startQueryString = surveyId.HasValue
                ? "?s=" + surveyId.Value
                : string.Empty;
            Response.Redirect("~/Settings/frmSurvey.aspx" + startQueryString);
        }
    }
}
