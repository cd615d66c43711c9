/*
 * Provides a popup for creating or editing a knowledge base category. On the first load, the
 * parent dropdown is filled from the category hierarchy, leaving out the category being edited. An
 * existing category's values are loaded, and a root category cannot change its parent or privacy;
 * for a new category, an optional "rootid" preselects the parent. Saving validates the name,
 * creates or updates the entity, copies the parent's role permissions to a new child, clears the
 * cached category list and reloads the left bar.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.Data.Enums;
using BridaNix.Data.HelperClasses;
using BridaNix.HelperClasses.Validation;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.UserControls.Common;
using BridaNix.MRS.UserControls.Popups;

namespace BridaNix.MRS.UserControls.Popups
{
	public class frmKBCategory : CustomPage
	{
		protected System.Web.UI.WebControls.Label InjectScript;
		protected ButtonBarIcon CancelIcon;
		protected ButtonBarIcon SaveIcon;
		protected SettingsContainer SettingsContainer1;
		protected TextSetting txtTitle;
		protected DropDownSetting ddlParentCategory;
		protected CheckBoxSetting chkPrivate;

		protected void Page_Load(object sender, EventArgs e)
		{
			PopupStyle = PopupType.AutoScroll;
            Title = BridaNix.Data.Strings.UserControls.Popups.frmKBCategory.WindowTitle;	
			AddNoCacheHeadItems();

			if (!IsPostBack)
			{
				// A missing or zero "categoryid" means a new category is being created.
				int id = GetQueryInt("categoryid");

				if (id > 0)
				{
					FillParents(id);
					LoadCategory(id);
					// A category whose parent id is 0 is a root, so its parent and private
					// controls are hidden.
					bool isroot = KbCategoryEntity.Get(id).KbCategoryID_Parent == 0;
					if (isroot)
					{
						ddlParentCategory.Visible = false;
						chkPrivate.Visible = false;
					}
				}
				else
				{
					FillParents(0);
					int rootselect = GetQueryInt("rootid");
					
					if (rootselect > 0)
					{
						try
						{
							// Any exception from selecting a value that is not in the list is
							// ignored, which leaves the dropdown's default selection.
							ddlParentCategory.SelectedValue = rootselect.ToString();
						}
						catch
						{
						}
					}
				}
				txtTitle.Focus();
			}
		}

		private void LoadCategory(int PassedID)
		{
			KbCategoryEntity category = KbCategoryEntity.Get(PassedID);
			try
			{
				ddlParentCategory.SelectedValue = category.KbCategoryID_Parent.ToString();
			}
			catch
			{
			}
			chkPrivate.Checked = category.IsPrivate;

			txtTitle.Text = category.CategoryName;
		}

		public void FillParents(int categoryidtoexclude)
		{
			ddlParentCategory.Items.Clear();
			List<KBCategoryWithChildren> cats = KBCategoryWithChildren.GetHeirarchy();
			foreach (KBCategoryWithChildren cat in cats)
			{
				FillParentRecursive(cat, 0, categoryidtoexclude);
			}
		}

		/// <summary>
		/// Adds the category to the dropdown and then recurses into its children with level + 1.
		/// </summary>
		public void FillParentRecursive(KBCategoryWithChildren cat, int level, int categoryidtoexclude)
		{
			// Returning before the recursion drops the excluded category and its whole subtree, so
			// a category can never be offered as the parent of itself or one of its descendants.
			if (cat.KbCategoryID == categoryidtoexclude)
			{
				return;
			}

			// Indentation grows with depth. Level 0 gets no prefix; level 2 gets the root indent
			// string followed by two level-N strings. A space always comes before the name.
			string indents = "";
			if (level > 0)
			{
				indents = GlobalString("Special_IndentListLevelRoot");
				for (int i = 0; i < level; i++)
				{
					indents += GlobalString("Special_IndentListLevelN");
				}
			}
			ddlParentCategory.Items.Add(new ListItem(indents + " " + cat.CategoryName, cat.KbCategoryID.ToString()));

			foreach (KBCategoryWithChildren c in cat.Children)
			{
				FillParentRecursive(c, level + 1, categoryidtoexclude);
			}
		}

		protected void SaveButton_Click(object sender, EventArgs e)
		{
			if (!ValidateInput())
			{
				return;
			}
			int id = GetQueryInt("categoryid");
			KbCategoryEntity cat = null;
			if (id != 0)
			{
				cat = KbCategoryEntity.Get(id);
			}

			if (cat == null)
			{
				cat = new KbCategoryEntity();
			}
			// If no parent is selected, the category is stored with parent 0, which makes it a
			// root.
			if (!ddlParentCategory.SelectedValueInt.HasValue)
			{
				cat.KbCategoryID_Parent = 0;
			}
			else
			{
				cat.KbCategoryID_Parent = int.Parse(ddlParentCategory.SelectedValue);
			}

			cat.IsPrivate = chkPrivate.Checked;
			cat.CategoryName = txtTitle.Text.Trim();
			cat.Save();

			// Permissions are copied only for a newly created category that has a parent. This
			// runs after Save so the new category's id can be written into the copied rows.
			if (id == 0 && ddlParentCategory.SelectedValueInt.HasValue) //Copy permissions from parent
			{
				List<RolePermissionEntity> parentPerms = RolePermissionEntity.GetByKbCategoryID(int.Parse(ddlParentCategory.SelectedValue));

				foreach (RolePermissionEntity p in parentPerms)
				{
					RolePermissionEntity newPerm = new RolePermissionEntity
					{
						IsAllowed = p.IsAllowed,
						KbCategoryID = cat.KbCategoryID,
						RoleAreaPermissionsID = p.RoleAreaPermissionsID,
						RoleID = p.RoleID,
						RolePageActionPermissionTypeID = p.RolePageActionPermissionTypeID
					};
					newPerm.Save();
				}
				// The effective role permissions are cleared so they reflect the copied rows.
				BridaNix.HelperClasses.Security.EffectiveRolePermissions.Clear();
			}

			KBCategoryList.ClearCache(this);
		    InjectScript.Text = "<script>ReloadLeftBar();</script>";
		}

		private bool ValidateInput()
		{
			string whyNot;

			if (!InputValidator.ValidateFolderName(txtTitle.Text, out whyNot))
			{
				ResultFailure = whyNot;
				return false;
			}

			return true;
		}
	}
}
