/*
 * Edits the cache provider settings and the list of caching servers. The provider drop-down offers
 * Local (0) and AppFabric (1). Choosing 1 shows the two cache key fields and the status field and
 * enables the servers tab, and any change rebuilds the server grid. Saving first runs the page's
 * validation. When the provider is clustered, saving also rejects keys that contain '-' or '.' and
 * requires at least one server row. It then writes the keys and provider to global settings and
 * reloads CacheManager. Deleting servers also reloads CacheManager.
 */
using System;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.Data.Caching;

namespace BridaNix.MRS.Settings
{
	#region CodeFile
	public class frmCaching : HelperClasses.CustomPage
	{
		protected EvbeDex.Web.WebControls.MenuBar menuBarCaching;
		protected EvbeDex.Web.WebControls.MenuItem btnSave;
		protected EvbeDex.Web.WebControls.MenuItem groupServerButtons;
		protected EvbeDex.Web.WebControls.MenuItem btnAddServer;
		protected EvbeDex.Web.WebControls.MenuItem btnEdit;
		protected EvbeDex.Web.WebControls.MenuItem btnDelete;
		protected EvbeDex.Web.WebControls.MenuItem btnRefresh;
		protected System.Web.UI.UpdatePanel UpdatePanel1;
		protected EvbeDex.HyperControls.HyperTabStrip TabStrip;
		protected EvbeDex.HyperControls.HyperTabItem tabOptions;
		protected EvbeDex.HyperControls.HyperTabItem tabServers;
		protected EvbeDex.HyperControls.HyperMultiPage MP1;
		protected EvbeDex.HyperControls.HyperPageView PVOptions;
		protected System.Web.UI.UpdatePanel upOptions;
		protected EvbeDex.HyperControls.SettingsContainer SCOptions;
		protected EvbeDex.HyperControls.DropDownSetting ddlProvider;
		protected EvbeDex.HyperControls.TextSetting txtStatus;
		protected EvbeDex.HyperControls.TextSetting txtAppFabricCacheKey;
		protected EvbeDex.HyperControls.TextSetting txtAppFabricChatKey;
		protected EvbeDex.HyperControls.HyperPageView PVServers;
		protected System.Web.UI.UpdatePanel upServers;
		protected EvbeDex.HyperControls.HyperGrid hgServers;

		protected override void OnInit(EventArgs e)
		{
			this.btnSave.Click += new EventHandler(btnSave_Click);
			this.btnAddServer.Click += new EventHandler(btnAddServer_Click);
			this.btnDelete.Click += new EventHandler(btnDelete_Click);
			this.btnRefresh.Click += new EventHandler(btnRefresh_Click);
			this.hgServers.RegenerateGrid += new HyperGrid.RegenerateGridEventHandler(hgServers_RegenerateGrid);
			this.ddlProvider.SelectedIndexChanged += new EventHandler(ddlProvider_SelectedIndexChanged);
			base.OnInit(e);

			Response.Redirect(WebPath.VirtualAppPath + "Logout.aspx", true);
		}

		protected void Page_Load(Object sender, EventArgs e)
		{
			this.Title = GlobalStrings.LoadBalancing;
			this.TabStrip.Options.TabChanged = "TabChanged";
			// The drop-down and text fields are filled from stored settings only on the first
			// request; on postbacks they keep the values the user entered.
			if (!this.IsPostBack)
			{
				this.TabStrip.SelectedIndex = 0;
				this.ddlProvider.Items.Clear();
				this.ddlProvider.Items.Add(GlobalStrings.Local, 0);
				this.ddlProvider.Items.Add("Microsoft AppFabric", 1);
				this.txtAppFabricCacheKey.Text = GlobalVariables.ClusteredCacheKey.Value;
				this.txtAppFabricChatKey.Text = GlobalVariables.ClusteredChatKey.Value;
				this.txtStatus.Text = (CacheManager.Mode == CacheTypes.Clustered ? GlobalStrings.Active : GlobalStrings.RunningInLocalMode);
				// The stored provider number is selected by its string form, so 1 selects
				// "Microsoft AppFabric".
				this.ddlProvider.SelectedValue = GlobalVariables.CacheProvider.Value.ToString();
				// The handler is called directly so the stored provider's field visibility and tab
				// state apply on first load.
				this.ddlProvider_SelectedIndexChanged(null, null);
			}
		}

		protected void ddlProvider_SelectedIndexChanged(object sender, EventArgs e)
		{
			// With nothing selected, visibility and tabs stay as they are.
			if (this.ddlProvider.SelectedValueInt == null)
				return;
			// Option value 1 means clustered here, while btnSave_Click compares with
			// (Int32)CacheTypes.Clustered, so the two must stay equal.
			Boolean IsClustered = (this.ddlProvider.SelectedValueInt == 1);
			this.txtAppFabricCacheKey.Visible = IsClustered;
			this.txtAppFabricChatKey.Visible = IsClustered;
			this.txtStatus.Visible = IsClustered;
			// The servers tab is found by its page view id, not through the tabServers field.
			foreach (HyperTabItem tab in this.TabStrip.Tabs)
			{
				if (tab.PageViewID.EqualsInvariant("pvservers"))
					tab.Enabled = IsClustered;
			}
			this.GenerateGrid();
		}

		protected void btnSave_Click(Object sender, EventArgs e)
		{
			if (!this.ValidateSettings())
				return;
			// The grid is rebuilt before the row-count check, so RowCount reflects the servers now
			// stored.
			this.GenerateGrid();
			if (this.ddlProvider.SelectedValueInt == (Int32)CacheTypes.Clustered)
			{
				// For example, the key "cache-1" or "cache.1" fails, while "cache_1" passes; these
				// checks run only for the clustered provider.
				if (this.txtAppFabricCacheKey.Text.ContainsInvariant("-") || this.txtAppFabricCacheKey.Text.ContainsInvariant(".") || this.txtAppFabricChatKey.Text.ContainsInvariant("-") || this.txtAppFabricChatKey.Text.ContainsInvariant("."))
				{
					this.ResultFailure = GlobalStrings.CacheKeysInvalidChars;
					return;
				}
				if (this.hgServers.RowCount == 0)
				{
					this.ResultFailure = GlobalStrings.ServerRequiredErrorMessage;
					return;
				}
			}
			// The key fields are saved in local mode too, so their values are kept.
			GlobalVariables.ClusteredCacheKey.Value = this.txtAppFabricCacheKey.Text;
			GlobalVariables.ClusteredChatKey.Value = this.txtAppFabricChatKey.Text;
			GlobalVariables.CacheProvider.Value = this.ddlProvider.SelectedValueInt.Value;
			// Reloading applies the newly saved provider and keys.
			CacheManager.Reload();
			this.ResultSuccess = GlobalStrings.SettingsSaved;
		}

		protected void btnAddServer_Click(object sender, EventArgs e)
		{
			// The script key "AddServerWindow" keeps the script from being added twice in one
			// request.
			System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "AddServerWindow", String.Format("Server_Add('{0}Modals/frmCacheServer.aspx');", WebPath.VirtualAppPath), true);
			this.GenerateGrid();
		}

		protected void btnRefresh_Click(object sender, EventArgs e)
		{
			this.GenerateGrid();
		}

		protected void hgServers_RegenerateGrid(object sender, EventArgs args)
		{
			this.GenerateGrid();
		}

		protected void btnDelete_Click(object sender, EventArgs e)
		{
			// The ids come from the checkbox column bound to CachingServerID. CacheManager is
			// reloaded once, after all deletes.
			foreach (Int32 id in this.hgServers.CheckedRowIntegers)
			{
				CachingServerEntity.Delete(id);
			}
			CacheManager.Reload();
			this.GenerateGrid();
		}

		public void GenerateGrid()
		{
			this.hgServers.Columns.Clear();
			// The literal "{0}" is left in the template so each row's CachingServerID fills the id
			// parameter.
			HGUrlColumn UrlColumn = new HGUrlColumn("CachingServerID", String.Format("javascript:Server_Edit('{0}Modals/frmCacheServer.aspx?id={1}');", WebPath.VirtualAppPath, "{0}"));
			this.hgServers.Columns.Add(UrlColumn);
			this.hgServers.Columns.Add(new HGCheckBoxColumn("CachingServerID"));
			this.hgServers.Columns.Add(new HGDataColumn("HostName", GlobalStrings.HostName));
			this.hgServers.Columns.Add(new HGDataColumn("Port", GlobalStrings.Port));
			this.hgServers.Columns.Add(new HGBooleanColumn("IsEnabled", GlobalStrings.Enabled) { HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center });
			this.hgServers.DoubleClickUrlColumn = UrlColumn;
			this.hgServers.QuickBind(CachingServerEntity.GetAll());
		}
	}
	#endregion
}
