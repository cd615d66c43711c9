/*
 * Builds the canned-reply folder tree in a side panel. Page_Load loads a fixed navigation XML into
 * Nav2 and translates it. RecursiveSetImages then fixes node images and, at the node whose value
 * is AllArticlesNode, renames it after the root canned category and adds the category hierarchy
 * beneath it through AddArticleCategories. This runs before the current-node expansion and the
 * frame URL setup, so those later steps also see the category nodes. Three MBB2 buttons call
 * client-side functions to add, edit or delete a folder.
 */
namespace BridaNix.MRS.UserControls.PanelBarTemplates {
	using System;
	using System.Data;
	using System.Linq;
	using System.Web;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;
	using System.Xml.Linq;
	using EvbeDex.Web;
	using System.IO;
	using Telerik.Web.UI;
	using System.Collections.Generic;
	using BridaNix.Data;
	using BridaNix.HelperClasses;
	using BridaNix.HelperClasses.Security;

	public partial class CannedReplyPanel : EvbeDex.Web.SmarterPanelItem {
		protected void Page_Load(object sender, System.EventArgs e) {
			STRadHelper.Setup(this.Nav2, this.Page as MRS.HelperClasses.CustomPage);

			//Load and parse navigation data file
			this.Nav2.LoadContentFile(string.Format("~/App_Data/Navigation/UserCannedReplyPanel.xml"));
			STRadHelper.TranslateTree(this.Nav2, this.Page as MRS.HelperClasses.CustomPage);
			this.RecursiveSetImages(this.Nav2.Nodes);

			//Expand treeview to currently selected Item (if necessary)
			RadTreeNode rtnCurrent;
			STRadHelper.FindAndExpandCurrentNode(this.Nav2.Nodes, this.PageURL, out rtnCurrent);

			//Set up URLs to target current frame (reload vs redirect)
			STRadHelper.SetupURLsForFrame(this.Nav2.Nodes);

			// setup minibuttonbar2
			MBB2.AddButton("Add", "Add.png", "Add_Disabled.png", Strings.ButtonBar.NewFolder, "OpenAddWindow2();");
			MBB2.AddButton("Edit", "Edit.png", "Edit_Disabled.png", GlobalStrings.EditFolder, "OpenEditWindow2();");
			MBB2.AddButton("Delete", "Delete.png", "Delete_Disabled.png", GlobalStrings.DeleteFolder, "OpenDeleteWindow2();");
		}

		protected void RecursiveSetImages(RadTreeNodeCollection rtnc) {
			foreach (RadTreeNode rtn in rtnc) {
				// The node's static children are handled before the categories are added, so
				// category nodes never pass through this method and take their images from
				// AddArticleCategories instead.
				if (rtn.Value == "AllArticlesNode") {
					var cc = CannedCategoryEntity.GetRoot();
					rtn.Text = cc.CategoryName;
					rtn.NavigateUrl = string.Format("{0}Content/frmCannedReplies.aspx?categoryid={1}&pagesrc=CannedReplies", WebPath.VirtualAppPath, cc.CannedCategoryID);
					// Only the file name of the configured image is kept and passed to ImagePath,
					// so a URL ending in /misc/folder.gif becomes ImagePath("folder.gif").
					rtn.ImageUrl = ImagePath(System.IO.Path.GetFileName(rtn.ImageUrl));
					RecursiveSetImages(rtn.Nodes);
					var hierarchy = CannedCategoryEntityWithChildren.GetHierarchy();
					AddArticleCategories(rtn, hierarchy, cc.CannedCategoryID);
				} else {
					if (rtn.Nodes.Count > 0) {
						rtn.ImageUrl = ImagePath(string.IsNullOrEmpty(rtn.ImageUrl) ? "article.gif" : System.IO.Path.GetFileName(rtn.ImageUrl));
						RecursiveSetImages(rtn.Nodes);
					} else {
						rtn.ImageUrl = ImagePath(string.IsNullOrEmpty(rtn.ImageUrl) ? "article.gif" : System.IO.Path.GetFileName(rtn.ImageUrl));
					}
				}
			}
		}
		private void AddArticleCategories(RadTreeNode rtn, List<CannedCategoryEntityWithChildren> cats, int rootCatID){
			// use categoryname positions on this
			RadTreeNode rtnNEW = null;
			// Siblings are added in case-insensitive, current-culture name order, so "apple" comes
			// before "Banana".
			foreach (var cat in cats.OrderBy(p => p.CategoryName, StringComparer.CurrentCultureIgnoreCase)) {
				// The root category gets no node of its own. It maps onto rtn, so its children
				// hang directly under rtn, and rtn gets cid and canEdit but not canDelete.
				if (cat.CannedCategoryID != rootCatID) {
					rtnNEW = new RadTreeNode(cat.CategoryName);
					rtnNEW.NavigateUrl = string.Format("{0}Content/frmCannedReplies.aspx?categoryid={1}&pagesrc=CannedReplies", WebPath.VirtualAppPath, cat.CannedCategoryID);
				
					if (string.IsNullOrEmpty(rtnNEW.ImageUrl)) {
						rtnNEW.ImageUrl = ImagePath("article.gif");
					} else {
						rtn.ImageUrl = ImagePath(System.IO.Path.GetFileName(rtn.ImageUrl));
					}
					// Only added category nodes are marked deletable, and every category node,
					// root included, is marked editable with its ID in cid.
					rtnNEW.Attributes["canDelete"] = "true";
					rtn.Nodes.Add(rtnNEW);
				} else {
					rtnNEW = rtn;
				}
				rtnNEW.Attributes["cid"] = cat.CannedCategoryID.ToString();
				rtnNEW.Attributes["canEdit"] = "true";
                
				// The recursion passes the same rootCatID down, so each child is nested under the
				// node just created for its parent.
				AddArticleCategories(rtnNEW, cat.Children, rootCatID);
			}
		}
	}
}
