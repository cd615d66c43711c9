/*
 * Builds the knowledge base navigation tree. It loads the tree from an XML file, adds one node per
 * brand under the by-brand node, translates the text, then sets images and adds the permitted
 * article category tree under the all-articles node. Categories are therefore in place before the
 * current-node search and frame URL setup run over the tree. Add, edit and delete folder buttons
 * are then added to the button bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using BridaNix.HelperClasses;
using Telerik.Web.UI;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using BridaNix.Data.Enums;
using BridaNix.Data.Caching;
using EvbeDex.Web.Controls;
using EvbeDex.Web;
using BridaNix.HelperClasses.Caching;
using BridaNix.HelperClasses.Translation;

namespace BridaNix.MRS.UserControls.PanelBarTemplates
{
	public class KBPanel : SmarterPanelItem
	{
		protected EvbeDex.Web.Controls.ScriptBlock ScriptBlock1;
		protected EvbeDex.Web.Controls.MiniButtonBar MBB;
		protected Telerik.Web.UI.RadTreeView Nav;

		protected void Page_Load(object sender, EventArgs e)
		{
			STRadHelper.Setup(Nav, this.Page as CustomPage);
			Nav.LoadContentFile("~/App_Data/Navigation/UserKBPanel.xml");

			RadTreeNode brand = Nav.FindNodeByValue("ByBrandNode");
			AddBrandNameFilterNodes(brand);
		
			STRadHelper.TranslateTree(Nav, this.Page as CustomPage);
			RecursiveSetImages(Nav.Nodes);

			RadTreeNode node;
			STRadHelper.FindAndExpandCurrentNode(Nav.Nodes, PageURL, out node);
			STRadHelper.SetupURLsForFrame(Nav.Nodes);

			MBB.AddButton("Add", "Add.png", "Add_Disabled.png", Strings.ButtonBar.NewFolder, "OpenAddWindow();");
			MBB.AddButton("Edit", "Edit.png", "Edit_Disabled.png", GlobalStrings.EditFolder, "OpenEditWindow();");
			MBB.AddButton("Delete", "Delete.png", "Delete_Disabled.png", GlobalStrings.DeleteFolder, "OpenDeleteWindow();");
			STRadHelper.PerformTreeToggle(Nav, this.Session, "KB");
		}
		
		/// <summary>
		/// Adds nodes to navigation tree for each brand name
		/// </summary>
		private void AddBrandNameFilterNodes(RadTreeNode nodeToAddTo)
		{
			// One child per cached brand, valued by brand ID and linking to the branded article
			// list; the URL keeps a %VPath% token rather than the app path.
			List<BrandEntity> brands = BrandCache.GetAll();

			foreach (BrandEntity brand in brands)
				nodeToAddTo.Nodes.Add(new RadTreeNode(TranslationHelper.GetTranslation(brand.BrandName), brand.BrandID.ToString(), string.Format("%VPath%/Content/frmKBArticles.aspx?mode=branded&brandid={0}&pagesrc=KBArticles", brand.BrandID)));
		}
		
		/// <summary>
		/// Sets the images of the tree nodes and adds the article categories below the root node
		/// </summary>
		protected void RecursiveSetImages(RadTreeNodeCollection rtnc)
		{
			// The all-articles node becomes the root category, or is hidden when the user may not
			// view it; other nodes get their image file name re-pathed through ImagePath,
			// defaulting to article.gif.
			foreach (RadTreeNode rtn in rtnc)
			{
				if (rtn.Value == "AllArticlesNode")
				{
					var cat = KBCategoryCache.GetRoot();
					if (!UserHelper.ManagementUser.HasPermission(RolePageActionPermissionTypes.KbArticle_View, cat.KbCategoryID))
					{
						rtn.Visible = false;
						continue;
					}
					
					rtn.Text = cat.CategoryName;
					rtn.NavigateUrl = string.Format("{0}Content/frmKBArticles.aspx?categoryid={1}&pagesrc=KBArticles", WebPath.VirtualAppPath, cat.KbCategoryID);
					rtn.ImageUrl = ImagePath(Path.GetFileName(rtn.ImageUrl));

					// Existing children are handled before categories are appended, so the
					// category nodes added next do not pass through this loop.
					RecursiveSetImages(rtn.Nodes);

					var categoryTreeToDisplay = KBCategoryWithChildren.GetHeirarchy();
					AddArticleCategories(rtn, categoryTreeToDisplay, cat.KbCategoryID);
				}
				else
				{
					if (rtn.Nodes.Count > 0)
					{
						rtn.ImageUrl = ImagePath(string.IsNullOrEmpty(rtn.ImageUrl) ? "article.gif" : Path.GetFileName(rtn.ImageUrl));
						RecursiveSetImages(rtn.Nodes);
					}
					else
					{
						rtn.ImageUrl = ImagePath(string.IsNullOrEmpty(rtn.ImageUrl) ? "article.gif" : Path.GetFileName(rtn.ImageUrl));
					}
				}
			}
		}

		/// <summary>
		/// Adds categories sorted by name case-insensitively, skipping any the user may not view
		/// together with their whole subtree. The root category's entry reuses rtn instead of
		/// adding a node, so its children attach directly under the all-articles node. Every node
		/// gets canEdit and cid, but only non-root nodes get canDelete.
		/// </summary>
		private void AddArticleCategories(RadTreeNode rtn, List<KBCategoryWithChildren> cats, int rootCatID)
		{
			RadTreeNode childNode;
			foreach (var child in cats.OrderBy(p => p.CategoryName, StringComparer.CurrentCultureIgnoreCase))
			{
				if (!UserHelper.ManagementUser.HasPermission(RolePageActionPermissionTypes.KbArticle_View, child.KbCategoryID))
					continue;

				if (child.KbCategoryID != rootCatID)
				{
					childNode = new RadTreeNode(child.CategoryName);
					childNode.NavigateUrl = string.Format("{0}Content/frmKBArticles.aspx?categoryid={1}&pagesrc=KBArticles", WebPath.VirtualAppPath, child.KbCategoryID);
					if (string.IsNullOrEmpty(childNode.ImageUrl))
						childNode.ImageUrl = ImagePath(child.IsPrivate ? "private.gif" : "article.gif");
					else
						rtn.ImageUrl = ImagePath(Path.GetFileName(rtn.ImageUrl));

					childNode.Attributes["canDelete"] = "true";
					rtn.Nodes.Add(childNode);
				}
				else
				{
					childNode = rtn;
				}

				childNode.Attributes["canEdit"] = "true";
				childNode.Attributes["cid"] = child.KbCategoryID.ToString();
				AddArticleCategories(childNode, child.Children, rootCatID);
			}
		}
	}
}
