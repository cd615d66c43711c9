/*
 * Shows the current user's favorite reports in a paged grid with checkbox, edit and delete
 * actions. Delete removes the checked rows that belong to the user, tells the parent frame to
 * reload its left navigation and rebuilds the grid. A "refresh" query value on the first request
 * triggers the same reload.
 */
using System;
using System.Linq;
using System.Web.UI;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;
using EvbeDex.HyperControls;

namespace BridaNix.MRS.Reports
{
    public partial class frmFavoriteReports : CustomPage
    {
        protected override void OnInit(EventArgs e)
        {
            //Setup Events
            btnDelete.Click += btnDelete_Click;
            // Page_Load runs as a Load handler in addition to the base OnLoad.
            Load += Page_Load;
            
            //Call base
            base.OnInit(e);
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The context menu is built on every request, before the postback return, so it also
            // exists after a delete postback.
            HyperContextMenu1.CreateMenu(grdFavoriteReports, null, btnEdit, btnDelete);
            //Only at first load
            if (IsPostBack) return;

            HandleQueryStringDirectives();
            GenerateGrid();
        }

        private void HandleQueryStringDirectives()
        {
            // Only the presence of "refresh" matters; any value triggers the reload.
            if (Request.QueryString["refresh"] != null)
            {
                //Javascipt to refresh the leftnav menu
                ScriptManager.RegisterStartupScript(this, GetType(), "ReloadLeftMenu", "parent.UpdateSection('reload');", true);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (grdFavoriteReports.CheckedRows != null && grdFavoriteReports.CheckedRows.Count > 0)
            {
                // IDs owned by the current user; checked IDs outside this set are skipped, so only
                // the user's own favorites are deleted.
                var userReportIds = FavoriteReportEntity.GetByUser(UserHelper.ManagementUser.UserID)
                    .Select(item => item.FavoriteReportID)
                    .ToList();
                foreach (var deleteRow in grdFavoriteReports.CheckedRowIntegers)
                {
                    if (!userReportIds.Contains(deleteRow))
                    {
                        continue;
                    }
                    FavoriteReportEntity.Delete(deleteRow);
                }
                //Javascipt to refresh the leftnav menu
                ScriptManager.RegisterStartupScript(this, GetType(), "UpdateLeftNav", "parent.UpdateSection('reload');", true);
            }
            // Runs even when nothing was checked, so the grid is rebuilt after every delete click.
            GenerateGrid();
        }

     

        /// <summary>
        /// The projected names favoriteReportId and Name must match the field names of the columns
        /// added in SetupGrid; the helper binds 20 rows per page through HyperPager1.
        /// </summary>
        private void GenerateGrid()
        {
            SetupGrid();

            //Query the items to display
            var items = FavoriteReportEntity.GetByUser(UserHelper.ManagementUser.UserID)
                .Select(item =>
                        new
                            {
                                favoriteReportId = item.FavoriteReportID,
                                Name = item.DisplayName
                            });

            //Bind grid to the query results and paginate the results
            HyperGridHelper.DataBindToLinq(grdFavoriteReports, HyperPager1, 20, items);
        }
        
        public void SetupGrid()
        {
            ShowGridFooter = true;
            // Clearing first keeps repeated calls from adding the columns twice.
            grdFavoriteReports.Columns.Clear();
            grdFavoriteReports.AddColumn(new HGCheckBoxColumn("favoriteReportId"));
            grdFavoriteReports.AddColumn(new HGDataColumn("Name", Data.GlobalStrings.Name));
            // Double-clicking the row with id 7 opens
            // "~/Reports/frmCustomReportItem.aspx?favoriteId=7".
            var doubleClick = new HGUrlColumn("favoriteReportId", "~/Reports/frmCustomReportItem.aspx?favoriteId={0}");
            grdFavoriteReports.Columns.Add(doubleClick);
            grdFavoriteReports.DoubleClickUrlColumn = doubleClick;
        }
    }
}
