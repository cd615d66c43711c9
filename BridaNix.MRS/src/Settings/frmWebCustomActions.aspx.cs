using System;
using System.Collections.Generic;

using BridaNix.Data;
using BridaNix.HelperClasses.Caching;
using BridaNix.MRS.HelperClasses;
using EvbeDex.HyperControls;
using EvbeDex.Web.HyperControlsEx;
using EvbeDex.Web;
using Telerik.Web.UI;

namespace BridaNix.MRS.Settings
{
    /// <summary>
    /// Grid of Web Custom Action / External links
    /// </summary>
    public partial class frmWebCustomActions : CustomPage
    {
        /// <summary>
        /// Initializes the page
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            // The handlers are wired before base.OnInit so they are in place before any later page
            // events fire.
            grdCustomLinks.RegenerateGrid += new HyperGrid.RegenerateGridEventHandler(grdCustomLinks_RegenerateGrid);
            btnDelete.Click += new EventHandler(btnDelete_Click);
            btnEdit.Click += new EventHandler(btnEdit_Click);
            this.Load += new EventHandler(Page_Load);
            base.OnInit(e);
        }

        /// <summary>
        /// Triggered when page is loaded
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The context menu is built on every request, postbacks included, so the edit and
            // delete commands stay wired after a postback.
            HyperContextMenu1.CreateMenu(grdCustomLinks, null, new object[] { btnEdit, btnDelete });

            if (!IsPostBack)
            {
                // On postbacks the grid is rebuilt only by the delete and regenerate handlers, not
                // here.
                GenerateGrid();
            }
        }

        /// <summary>
        /// Triggered when edit button is clicked
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            // Only the first checked row is edited, even when more than one row is checked.
            if (grdCustomLinks.CheckedRows.Count > 0)
            {
                string url = string.Format("{0}Settings/frmWebCustomAction.aspx?customactionid={1}", WebPath.VirtualAppPath, grdCustomLinks.CheckedRows[0]);
                Response.Redirect(url);
            }
        }

        /// <summary>
        /// Triggered when delete button is clicked
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (grdCustomLinks.CheckedRows == null || grdCustomLinks.CheckedRows.Count == 0)
                return;

            // Each checked row is deleted one at a time. The cache is cleared only after all of
            // them are removed, and the grid is then rebuilt so deleted rows no longer appear.
            foreach (int webCustomActionID in grdCustomLinks.CheckedRowIntegers)
                WebCustomActionEntity.Delete(webCustomActionID);

            WebCustomActionCache.ClearCache();
            GenerateGrid();
        }

        /// <summary>
        /// Triggered when grid is to be reloaded
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="args">Event arguments</param>
        private void grdCustomLinks_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }

        /// <summary>
        /// Generates the grid with the list of web custom actions
        /// </summary>
        public void GenerateGrid()
        {
            // The same URL column is used for both the link and the double-click target, so both
            // open the edit page for the row's ID.
            HGUrlColumn url = new HGUrlColumn("WebCustomActionID", "~/Settings/frmWebCustomAction.aspx?customactionid={0}");
            grdCustomLinks.Columns = new List<HGDataColumn>() {   
                                                url, 
                                                new HGCheckBoxColumn("WebCustomActionID"),
                                                new HGDataColumn("Title", GlobalStrings.Title),
                                                new HGDataColumn("Description", GlobalStrings.Description),
                                                new HGTranslatedColumn("RoleName", GlobalStrings.RoleRequired) { DashOnEmpty = true }
                                            };
            grdCustomLinks.DoubleClickUrlColumn = url;
            // Rows are ordered by DisplayOrder and then by Title.
            grdCustomLinks.QuickBind<WebCustomActionEntity>(WebCustomActionEntity.GetAll("DisplayOrder, Title"));
        }
    }
}
