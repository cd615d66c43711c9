/*
 * Lists the current management user's custom reports in a paged grid with checkbox, name and
 * edit-link columns, and deletes the checked ones. Page_Load attaches the context menu on every
 * request, but on the first load only it handles the refresh directive and binds the grid. A
 * delete rebinds the grid and asks the parent frame to reload through
 * parent.UpdateSection('reload').
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web.Controls;
using BridaNix.Data.HelperClasses;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using EvbeDex.HyperControls;

namespace BridaNix.MRS.Reports
{
	public partial class frmCustomReports : CustomPage
	{
		protected override void OnInit(EventArgs e)
		{
			this.Load += new EventHandler(Page_Load);
			this.btnDelete.Click += new EventHandler(btnDelete_Click);
			base.OnInit(e);
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			this.HyperContextMenu1.CreateMenu(this.grdCustomReports, null, new object[] {
				this.btnEdit,
				this.btnDelete
			});
			if (!IsPostBack) {
				HandleQueryStringDirectives();
				GenerateGrid();
			}
		}

		private void HandleQueryStringDirectives()
		{
			if ((this.Request.QueryString["refresh"] != null)) {
				ScriptManager.RegisterStartupScript(this, GetType(), "ReloadLeftMenu", "parent.UpdateSection('reload');", true);
			}
		}

		#region " Event Handlers "

		private void btnDelete_Click(object sender, EventArgs e)
		{
			// If no rows are checked, nothing is deleted and no reload script is sent, but the
			// grid is still rebound below.
			if (this.grdCustomReports.CheckedRows != null && this.grdCustomReports.CheckedRows.Count > 0) {
				foreach (int CustomReportID in this.grdCustomReports.CheckedRowIntegers) {
					CustomReportEntity.Delete( CustomReportID );
				}
				ScriptManager.RegisterStartupScript(this, GetType(), "UpdateLeftNav", "parent.UpdateSection('reload');", true);
			}
			GenerateGrid();
		}

		#endregion

		#region " Helpers "

		private void GenerateGrid()
		{
			SetupGrid();
            // The anonymous type's property names CustomReportId and Name must match the field
            // names the columns in SetupGrid bind to.
            var cfItem = CustomReportEntity.GetByUser(UserHelper.ManagementUser.UserID).Select(item => new { CustomReportId = item.CustomReportID, Name = item.DisplayName });
			// Binds pages of 20 rows, with HyperPager1 as the pager.
			HyperGridHelper.DataBindToLinq(this.grdCustomReports, this.HyperPager1, 20, cfItem);
		}

		public void SetupGrid()
		{
			this.ShowGridFooter = true;
			// Columns are cleared first so each rebind rebuilds them rather than adding
			// duplicates.
			this.grdCustomReports.Columns.Clear();
			this.grdCustomReports.AddColumn(new HGCheckBoxColumn("CustomReportId"));
			this.grdCustomReports.AddColumn(new HGDataColumn("Name", GlobalStrings.Name));
			// {0} is replaced with the row's CustomReportId. The same column also serves as the
			// double-click target.
			HGUrlColumn editColumn = new HGUrlColumn("CustomReportId", "~/Reports/frmCustomReport.aspx?customId={0}");
			this.grdCustomReports.Columns.Add(editColumn);
			this.grdCustomReports.DoubleClickUrlColumn = editColumn;
		}

		#endregion			
	}
}
