/*
 * Shows every translatable string in a paged grid with a translation-status column, and lets the
 * user open, add or delete strings. Page_Load builds the grid only on the first request. On
 * postbacks, the delete handler, the grid's regenerate event and the hidden link button each call
 * GenerateGrid themselves. GenerateGrid redefines the columns on every call, projects each entity
 * into a GridItem row, and binds the rows through the pager.
 */
namespace BridaNix.MRS.Settings
{
	#region Using Directives

	using System;
	using System.Collections.Generic;
	using System.Web;
	using System.Web.SessionState;
	using EvbeDex.Web.Controls;
    using BridaNix.Data.Caching;
    using BridaNix.Data;
    using System.Web.UI.WebControls;
	using EvbeDex.Web;
	using HyperControls = EvbeDex.HyperControls;
	using BridaNix.MRS.HelperClasses;

	#endregion

	/// <summary>
	/// Lists the translatable strings and their translation status.
	/// </summary>
	public class frmTranslatableStrings : CustomPage 
	{

		#region Protected Variables and Controls

        protected EvbeDex.Web.Controls.ButtonBarIcon NewIcon;
        protected EvbeDex.Web.Controls.ButtonBarEditIcon EditIcon;
        protected EvbeDex.Web.Controls.ButtonBarDeleteIcon DeleteIcon;
        protected EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected EvbeDex.HyperControls.HyperGrid HyperGrid1;
        protected System.Web.UI.WebControls.LinkButton RefreshHiddenField;
        protected System.Web.UI.UpdatePanel UpdatePanel2;
        protected EvbeDex.HyperControls.HyperPager HyperPager1;
		#endregion

		#region Event Handlers

		/// <summary>
		/// Inialize the controls of the page
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
            // This runs on every request, postbacks included, so the context menu is attached to
            // the grid with the edit and delete icons each time.
            HyperContextMenu1.CreateMenu(HyperGrid1, null, EditIcon, DeleteIcon);
            ShowGridFooter = true;

			// On postbacks the grid is rebuilt by whichever handler fired, not here.
			if (!IsPostBack)
			{
			    GenerateGrid();
			}
		}

        /// <summary>
        /// This is the flat row shape handed to QuickBind; the column field names in GenerateGrid
        /// refer to these property names, so renaming one means changing its column string too.
        /// </summary>
        private class GridItem
        {
            public int TranslatableStringID { get; set; }
            public string TranslatableString { get; set; }
            public string Description { get; set; }
            public string Status { get; set; }
        }

        protected void NewIcon_Click(object sender, System.EventArgs e)
        {
            Response.Redirect(WebPath.VirtualAppPath + "UserControls/Popups/frmAddTranslatableString.aspx?notpopup=true");
        }

        protected void DeleteIcon_Click(object sender, System.EventArgs e)
        {
            // Each checked row ID is loaded and deleted one at a time. The cache is cleared
            // afterwards so the rebuilt grid reads current data.
            foreach (int id in HyperGrid1.CheckedRowIntegers)
            {
                TranslatableStringEntity.Delete(TranslatableStringEntity.GetByTranslatableStringID(id));
            }
            TranslatableStringCache.Clear();
            GenerateGrid();
        }

		/// <summary>
		/// Event fired to regenerate the grid
		/// </summary>
		protected void HyperGrid1_RegenerateGrid(object sender, System.EventArgs args)
		{
			GenerateGrid();
		}

		/// <summary>
		/// Handles generating the datagrid on this page
		/// </summary>
		private void GenerateGrid()
		{
			List<HyperControls.HGDataColumn> dataColumns = new List<HyperControls.HGDataColumn>();
			// This URL column must stay first, because the double-click setting below casts
			// Columns[0] to HGUrlColumn.
			dataColumns.Add(new HyperControls.HGUrlColumn("TranslatableStringID", WebPath.VirtualAppPath + "UserControls/Popups/frmAddTranslatableString.aspx?id={0}&notpopup=true"));
			dataColumns.Add(new HyperControls.HGCheckBoxColumn("TranslatableStringID"));
            dataColumns.Add(new HyperControls.HGDataColumn("TranslatableString", Data.GlobalStrings.TokenName) { HorizontalAlign = HorizontalAlign.Left });
            dataColumns.Add(new HyperControls.HGDataColumn("Description", Data.GlobalStrings.Description) { HorizontalAlign = HorizontalAlign.Left });
            dataColumns.Add(new HyperControls.HGDataColumn("Status", Data.GlobalStrings.Status) { HorizontalAlign = HorizontalAlign.Center });
			HyperGrid1.Columns = dataColumns;
			// The cast fails if any other column type is moved to index 0.
			HyperGrid1.DoubleClickUrlColumn = (HyperControls.HGUrlColumn)HyperGrid1.Columns[0];

	        List<GridItem> itemList = new List<GridItem>();
	        foreach (var string_entity in TranslatableStringEntity.GetAll())
	        {
	            // Status stays empty when there are no translations. IsCompletelyTranslated is
	            // checked second, so it overrides: HasTranslations true with
	            // IsCompletelyTranslated false gives PartiallyTranslated, and both true gives
	            // FullyTranslated.
	            string status = string.Empty;
	            if (string_entity.HasTranslations)
	                status = Data.GlobalStrings.PartiallyTranslated;
                if (string_entity.IsCompletelyTranslated)
                    status = Data.GlobalStrings.FullyTranslated;
	            GridItem item = new GridItem
	            {
                    Description = string_entity.TranslatableDescription,
                    TranslatableString = string_entity.TranslatableString,
	                Status = status,
                    TranslatableStringID = string_entity.TranslatableStringID,
	            };
	            itemList.Add(item);
	        }

            // Binds the whole list with 20 rows per page through HyperPager1.
            HyperGrid1.QuickBind<GridItem>(itemList, HyperPager1, 20);
		}

		#endregion

        /// <summary>
        /// A postback from this link button only rebuilds the grid, the same as the regenerate
        /// event.
        /// </summary>
        protected void RefreshHiddenField_Click(object sender, System.EventArgs e)
        {
            GenerateGrid();
        }
	}
}
