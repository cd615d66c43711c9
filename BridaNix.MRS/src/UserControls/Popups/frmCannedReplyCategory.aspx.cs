/*
 * Popup page for creating or editing a canned-reply folder. On first load it fills the parent
 * drop-down from the category hierarchy and either loads the category named by categoryid or
 * preselects rootid for a new folder. Saving validates the name, writes the parent and trimmed
 * name to an existing or new category, then asks the browser to reload the left bar.
 */
namespace BridaNix.MRS.UserControls.Popups {
	using System;
	using System.Web;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;
	using System.Web.UI.HtmlControls;
	using EvbeDex.Web.Controls;
	using BridaNix.Data;
	using EvbeDex.HyperControls;
	using BridaNix.HelperClasses.Validation;

	/// <summary>
	/// Creates or edits a canned reply folder
	/// </summary>
	public partial class frmCannedReplyCategory : MRS.HelperClasses.CustomPage {
		//- Public Functions ---------------------------------------

		protected void Page_Load(object sender, System.EventArgs e) {
			this.PopupStyle = PopupType.DiscludeButtons;
			this.Title = GlobalStrings.Folder;
			this.AddNoCacheHeadItems();
			if (!this.IsPostBack) {
				int cid = this.GetQueryInt("categoryid");
				if (cid != 0) {
					FillParents(cid);
					LoadCategory(cid);
					// A parent ID of 0 marks a top-level category, and for those the parent choice
					// is hidden.
					if (CannedCategoryEntityBase.Get(cid).CannedCategoryID_Parent == 0) {
						this.ddlParentCategory.Visible = false;
					}
				} else {
					FillParents(0);
					int rootID = this.GetQueryInt("rootid");
					if (rootID != 0) {
						// If rootid is not in the list, the failure is ignored and the default
						// selection stays.
						try {
							this.ddlParentCategory.SelectedValue = rootID.ToString();
						}
						catch {
						}
					}
				}
				this.txtTitle.Focus();
			}
		}
		private void LoadCategory(int PassedID) {
			var cat = CannedCategoryEntityBase.Get(PassedID);
			ddlParentCategory.SelectedValue = cat.CannedCategoryID_Parent.ToString();
			txtTitle.Text = cat.CategoryName;
		}
		public void FillParents(int categoryidtoexclude) {
			ddlParentCategory.Items.Clear();
			var allents = CannedCategoryEntityWithChildren.GetHierarchy();
			foreach (CannedCategoryEntityWithChildren usec in allents) {
				FillParentRecursive(usec, 0, categoryidtoexclude);
			}
		}
		public void FillParentRecursive(CannedCategoryEntityWithChildren cat, int level, int categoryidtoexclude) {
			// Returning here skips the excluded category and its whole subtree, so a folder can
			// never be offered as its own parent or placed under its own descendants.
			if (cat.CannedCategoryID == categoryidtoexclude) {
				return;
			}
			string spaces = "";
			// Top-level entries get no indent. At level 2, for example, the prefix is the root
			// indent plus two level indents.
			if (level > 0) {
				spaces = GlobalString("Special_IndentListLevelRoot");
				for (int n = 0; n < level; n++) {
					spaces += GlobalString("Special_IndentListLevelN");
				}
			}
			this.ddlParentCategory.Items.Add(new ListItem(spaces + " " + cat.CategoryName, cat.CannedCategoryID.ToString()));
			foreach (CannedCategoryEntityWithChildren child in cat.Children) {
				FillParentRecursive(child, level + 1, categoryidtoexclude);
			}
		}

		//- Protected Functions ------------------------------------
		protected void SaveButton_Click(object sender, System.EventArgs e) {
			if (!ValidateInput()) {
				return;
			}

			int cid = this.GetQueryInt("categoryid");
			CannedCategoryEntity cat = null;
			if (cid != 0) {
				cat = CannedCategoryEntityBase.Get(cid);
			}
			// A categoryid of 0, or a null returned by Get, produces a new category.
			if (cat == null) {
				cat = new CannedCategoryEntity();
			}
			if (this.ddlParentCategory.SelectedValueInt != null) {
				cat.CannedCategoryID_Parent = int.Parse(this.ddlParentCategory.SelectedValue);
			} else {
				cat.CannedCategoryID_Parent = 0;
			}
			cat.CategoryName = this.txtTitle.Text.Trim();
			cat.Save();

			// This only runs after a successful save, and the script runs when the response
			// reaches the browser.
			this.InjectScript.Text = "<script>ReloadLeftBar()</script>";
		}
		private bool ValidateInput() {
			string strResult;
			if(!InputValidator.ValidateFolderName(txtTitle.Text, out strResult)) {
				// The message goes to ResultFailure, and returning false stops SaveButton_Click
				// before anything is saved.
				this.ResultFailure = strResult;
				return false;
			}
			return true;
		}
	}
}
