/*
 * Lists brands in a grid with new, edit and delete actions. BrandsGrid_RegenerateGrid rebuilds the
 * grid from the database on first load, on refresh and after a delete request. Button and
 * context-menu visibility depend on licensing and the cached brand count. Delete removes nothing
 * here: it opens a popup page with the checked IDs, passing the RefreshLink element and a
 * DeleteWindowClosed callback, and a RefreshLink click rebuilds the grid and the buttons.
 */
namespace BridaNix.MRS.Settings
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using BridaNix.HelperClasses.Translation;

	using BridaNix.MRS.HelperClasses;

	using EvbeDex.Web.Controls;
	using BridaNix.Data;
	using BridaNix.Data.Caching;
	using EvbeDex.HyperControls;

	public class frmBrands : CustomPage
	{
		protected UpdatePanel ButtonUpdatePanel;
		protected ButtonBarIcon NewIcon;
		protected EvbeDex.Web.Controls.ButtonBarEditIcon EditIcon;
		protected ButtonBarIcon DeleteIcon;
		protected HyperContextMenu GridContextMenu;
		protected UpdatePanel MainUpdatePanel;
		protected HyperGrid BrandsGrid;
		protected LinkButton RefreshLink;

		/// <summary>
		/// Handlers are attached in OnInit, before Load, so postback events from these controls
		/// reach them.
		/// </summary>
		protected override void OnInit(System.EventArgs e)
		{
			base.OnInit(e);

            Title = GlobalStrings.Brands;

			NewIcon.Click += new EventHandler(NewIcon_Click);
			EditIcon.Click += new EventHandler(EditIcon_Click);
			DeleteIcon.Click += new EventHandler(DeleteIcon_Click);
			RefreshLink.Click += new EventHandler(RefreshLink_Click);
			BrandsGrid.RegenerateGrid += new HyperGrid.RegenerateGridEventHandler(BrandsGrid_RegenerateGrid);
		}

		private void RefreshLink_Click(object sender, EventArgs e)
		{
			BrandsGrid_RegenerateGrid(sender, e);
			SetButtonAndMenuItemVisibility();
		}

		protected void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				SetButtonAndMenuItemVisibility();
				BrandsGrid_RegenerateGrid(sender, e);
			}
		}

		/// <summary>
		/// Sets the visibility of the context menu and buttons based on user rights and the grid
		/// </summary>
		private void SetButtonAndMenuItemVisibility()
		{
			// Edit is always in the menu. New needs enterprise functionality, and Delete needs
			// enterprise functionality or more than one cached brand; for example, a
			// non-enterprise install with 2 brands offers Delete but not New. Only icons added to
			// this list appear in the context menu.
			List<object> visibleItems = new List<object>();
			int brandCount = BrandCache.GetAll().Count;
			visibleItems.Add(EditIcon);
			if (Licensing.HasEnterpriseFunctionality)
			{
				visibleItems.Add(NewIcon);
				NewIcon.Visible = true;
			}
			if (Licensing.HasEnterpriseFunctionality || brandCount > 1)
			{
				visibleItems.Add(DeleteIcon);
				DeleteIcon.Visible = true;
			}


			// Create the context menu with the appropriate buttons
			GridContextMenu.CreateMenu(BrandsGrid, null, visibleItems.ToArray());
		}

		private void EditIcon_Click(object sender, EventArgs e)
		{
			// The selected row value is parsed as an int, so an empty or non-numeric selection
			// throws FormatException before the redirect.
			int brandID = int.Parse(BrandsGrid.SelectedRow);
			Response.Redirect(string.Format(@"frmBrand.aspx?id={0}", brandID));
		}

		/// <summary>
		/// Open the delete confirmation popup for the selected brands
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DeleteIcon_Click(object sender, EventArgs e)
		{
			// Checked IDs are matched against the brand cache, so a selection that includes the
			// default brand is rejected before the popup opens.
			var selectedIds = BrandsGrid.CheckedRowIntegers;

			var selectedBrands = BrandCache.GetAll(b => selectedIds.Contains(b.BrandID));

			// If we select the default brand, inform them that they can't delete that one, and refresh the grid
			if (selectedBrands.Any(b => b.IsDefaultBrand))
			{
				ResultFailure = Strings.Settings.frmBrands.ResultFailureCannotDeleteDefaultBrand;
				BrandsGrid_RegenerateGrid(sender, e);
				return;
			}

			// Build werbpath with appropriate ids and call popup
			StringBuilder stb = new StringBuilder();
			// IDs are joined with commas and the trailing comma is trimmed; for example, 3, 7 and
			// 9 give 3,7,9.
			foreach (int id in selectedIds)
			{
				stb.AppendFormat("{0},", id);
			}
			string ids = stb.ToString().TrimEnd(',');
			string popupScript = @"var url = '" + EvbeDex.Web.WebPath.VirtualAppPath + "Settings/frmBrandDeletePopup.aspx?selectedBrands={0}';ShowGenericRadWindowByElement(url, 250, 360, $get('{1}'), DeleteWindowClosed);";
			popupScript = string.Format(popupScript, ids, RefreshLink.ClientID);
			// The grid is rebuilt before the popup script is registered against DeleteIcon, and
			// the script runs when the update returns to the browser.
			BrandsGrid_RegenerateGrid(sender, e);
			ClientScriptProxy.Current.RegisterStartupScript(DeleteIcon, this.GetType(), "OpenDeletePopup", popupScript, true);
		}

		private void NewIcon_Click(object sender, EventArgs e)
		{
			Response.Redirect(@"frmBrand.aspx");
		}

		private void BrandsGrid_RegenerateGrid(object sender, EventArgs args)
		{
			List<BrandEntity> brands = BrandEntityBase.GetAll();

			// Set multiple and all/unassigned for things that need it
			foreach (BrandEntity ent in brands)
			{
				// Host headers are stored separated by newlines. A brand with more than one shows
				// the multiple label, and the default brand shows the all/unassigned label
				// whatever its value.
				if (ent.HostHeaderValue.Split('\n').Length > 1)
                    ent.HostHeaderValue = GlobalStrings.Multiple;

                if (ent.IsDefaultBrand)
                    ent.HostHeaderValue = GlobalStrings.AllUnassigned;
			}

			BrandsGrid.Columns.Clear();
			HGUrlColumn col;

			// A hidden ID column supplies the double-click URL; LastColumn is read right after the
			// add, so it refers to this column.
			col = new HGUrlColumn("BrandID", "frmBrand.aspx?id={0}");
			col.Visible = false;
			BrandsGrid.Columns.Add(col);

			BrandsGrid.DoubleClickUrlColumn = BrandsGrid.LastColumn as HGUrlColumn;

			BrandsGrid.Columns.Add(new HGCheckBoxColumn("BrandID"));
			BrandsGrid.Columns.Add(new HGDataColumn("BrandName", GlobalStrings.BrandName));
			BrandsGrid.Columns.Add(new HGDataColumn("HostHeaderValue", Strings.Settings.frmBrands.HostHeader));

			// Translate the brand names
			foreach (BrandEntity brand in brands)
			    brand.BrandName = TranslationHelper.GetTranslation(brand.BrandName);

            // Names are translated before binding, so the grid shows translated names while the
            // check-box column still carries BrandID.
            BrandsGrid.DataSource = brands;
			BrandsGrid.DataBind();
		}
	}
}
