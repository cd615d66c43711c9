/*
 * Lists live chat image configurations in a grid and lets the user open, edit or delete them.
 * GenerateGrid defines the columns and binds every configuration; it runs on first load, when the
 * grid raises RegenerateGrid, and after a delete. The context menu is built on every request and
 * connects the grid to the edit and delete icons.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Web.Controls;
using Telerik.Web.UI;

namespace BridaNix.MRS.Settings
{
	public class frmLiveChatLinks : CustomPage 
	{
		protected ButtonBarIcon NewIcon;
		protected ButtonBarEditIcon EditIcon;
		protected ButtonBarDeleteIcon DeleteIcon;
		protected HyperContextMenu HyperContextMenu1;
		protected UpdatePanel UpdatePanel1;
		protected HyperGrid HyperGrid1;
		protected UpdatePanel UpdatePanel2;
		protected HyperPager HyperPager1;

		#region Event Handlers

		protected void Page_Load(object sender, EventArgs e)
		{
			Title = GlobalStrings.LiveChatLinks;
			HyperContextMenu1.CreateMenu(HyperGrid1, null, EditIcon, DeleteIcon);

			if (!IsPostBack)
				GenerateGrid();
		}


		#endregion

		#region Grid Methods

		public void GenerateGrid()
		{
			ShowGridFooter = true;
			// The URL column must stay first, because DoubleClickUrlColumn casts Columns[0] to
			// HGUrlColumn; e.g. ID 7 links to frmLiveChatLink.aspx?chatimageconfigid=7.
			HyperGrid1.Columns = new List<HGDataColumn>()
			{
				new HGUrlColumn("ChatImageConfigID", "~/Settings/frmLiveChatLink.aspx?chatimageconfigid={0}"),
				new HGCheckBoxColumn("ChatImageConfigID"),
				new HGDataColumn("ChatImageConfigID", GlobalStrings.ID),
				new HGDataColumn("Title", GlobalStrings.Title)
			};
			
			HyperGrid1.DoubleClickUrlColumn = (HGUrlColumn)HyperGrid1.Columns[0];

			HyperGrid1.QuickBind(ChatImageConfigEntity.GetAll("Title"));
		}

		#endregion

		#region Grid Event Handlers

		protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
		{
			GenerateGrid();
		}

		#endregion

		#region Button Handlers
		protected void DeleteIcon_Click(object sender, EventArgs e)
		{
			// Each checked ID is deleted on its own, then the grid is rebuilt so the removed rows
			// disappear.
			foreach (int id in HyperGrid1.CheckedRowIntegers)
			{
				ChatImageConfigEntity.Delete(id);
			}
			GenerateGrid();
		}

		#endregion
	}
}
