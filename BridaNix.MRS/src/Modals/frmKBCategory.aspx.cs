using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.HelperClasses.DataManipulation;
using BridaNix.HelperClasses.Miscellaneous;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.Common.Controls;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Common.Web;
using EvbeDex.Web.Controls;
using EvbeDex.Web.UI;
using EvbeDex.Web.Controls.TreeView;
using EvbeDex.LicensingEx;
using Validators = EvbeDex.Common.Web.Validators;
using BridaNix.Data.Attributes;

namespace BridaNix.MRS.Modals
{
    /// <summary>
    /// Pop-up that creates a knowledge base folder or edits an existing one.
    /// </summary>
    public class frmKBCategory : CustomPage
    {
        protected System.Web.UI.WebControls.Label InjectScript;
        protected EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
        protected EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        protected EvbeDex.HyperControls.TextSetting txtTitle;
        protected EvbeDex.HyperControls.DropDownSetting ddlParentCategory;
        protected EvbeDex.HyperControls.CheckBoxSetting chkPrivate;
        protected EvbeDex.HyperControls.CheckBoxSetting chkSearchableField;
        protected EvbeDex.HyperControls.CheckBoxSetting chkIncludeInAutoSearches;

        #region Methods - Private

        /// <summary>
        /// Populates the related controls with the information from the specified selection item
        /// </summary>
        /// <param name="PassedID">The ID of the selection item to load</param>
        private void LoadCategory(int PassedID)
        {
            // The categoryid query value is loaded without a null check, so a missing category
            // throws here.
            KbCategoryEntity loadedEnt = KbCategoryEntity.Get(PassedID);

            ddlParentCategory.SelectedValue = loadedEnt.KbCategoryID_Parent.ToString();
            chkPrivate.Checked = loadedEnt.IsPrivate;
            chkSearchableField.Checked = loadedEnt.IsVisible;
            txtTitle.Text = loadedEnt.CategoryName;
            // The checkbox shows inclusion, while the entity stores exclusion, so the value is
            // inverted.
            chkIncludeInAutoSearches.Checked = !loadedEnt.ExcludedFromAutoSearches;
        }

        #endregion

        #region Events - Page

        protected void Page_Load(object sender, System.EventArgs e)
        {
            PopupStyle = PopupType.Wizard;
            Title = GlobalStrings.Folder;
            AddNoCacheHeadItems();

            if (!IsPostBack)
            {
                // categoryid 0 or absent means a new folder; rootid then preselects its parent.
                int id = GetQueryInt("categoryid");
                if (id != 0)
                {
                    // When editing, the folder's own id is passed to the parent list fill.
                    DropDownHelper.FillKbCategories(ref ddlParentCategory.DropDownList, true, id);
                    LoadCategory(id);
                }
                else
                {
                    DropDownHelper.FillKbCategories(ref ddlParentCategory.DropDownList, true);

                    int eRootID = GetQueryInt("rootid");
                    if (eRootID != 0)
                    {
                        try
                        {
                            // A rootid not in the list is ignored, so the default parent stays
                            // selected.
                            ddlParentCategory.SelectedValue = eRootID.ToString();
                        }
                        catch
                        {
                        }
                    }
                }
                txtTitle.Focus();
            }
        }

        #endregion

        #region Events - Buttons

        protected void SaveButton_Click(object sender, EventArgs e)
        {
            if (!ValidateInput())
            {
                return;
            }

            /// Setup the data
            int id = GetQueryInt("categoryid");
            KbCategoryEntity ent = null;
            // An id whose folder no longer exists is saved as a new folder.
            if (id != 0)
            {
                ent = KbCategoryEntity.Get(id);
            }
            if (ent == null)
            {
                ent = new KbCategoryEntity();
            }

            // With no numeric parent selected the folder is stored with parent 0.
            if (ddlParentCategory.SelectedValueInt == null)
            {
                ent.KbCategoryID_Parent = 0;
            }
            else
            {
                ent.KbCategoryID_Parent = int.Parse(ddlParentCategory.SelectedValue);
            }

            ent.IsPrivate = chkPrivate.Checked;
            ent.IsVisible = chkSearchableField.Checked;
            ent.ExcludedFromAutoSearches = !chkIncludeInAutoSearches.Checked;
            // The title is stored trimmed, matching the check in ValidateInput.
            ent.CategoryName = txtTitle.Text.Trim();
            ent.Save();

            // If it was a new entity, add the category to all roles, because the role permissions page creates the page
            // for all roles, and we don't want the folder to be added if you go to the role permissions page
            if (id == 0)
            {
                // For a new folder, copies each permission returned for its parent's id into a new row with
                // the same role and permission settings, so the role permissions page need not
                // create them.
                foreach (RolePermissionEntity rp in RolePermissionEntity.GetByKbCategoryID(ent.KbCategoryID_Parent))
                {
                    new RolePermissionEntity()
                    {
                        IsAllowed = rp.IsAllowed,
                        KbCategoryID = ent.KbCategoryID,
                        RoleAreaPermissionsID = rp.RoleAreaPermissionsID,
                        RoleID = rp.RoleID,
                        RolePageActionPermissionTypeID = rp.RolePageActionPermissionTypeID
                    }.Save();
                }
                //The Role Permission settings have changed: so clear the cached role permissions
                EffectiveRolePermissions.Clear();
            }

            //The Kb Categories list has changed: so clear the kb category cache
            BridaNix.MRS.Common.Controls.KBCategoryList.ClearCache(this);

            // The left bar is reloaded so the new or renamed folder appears.
            InjectScript.Text = @"<script>ReloadLeftBar();</script>";
        }

        /// <summary>
        /// Ensures the user input is in the correct format before doing anything with it
        /// </summary>
        /// <returns>True if the input is in the correct format, false otherwise</returns>
        private bool ValidateInput()
        {
            // A title that is empty or only spaces is rejected.
            if (txtTitle.Text.Trim() == String.Empty)
            {
                ResultFailure = String.Format(GlobalStrings.ResultFailure_CannotBeEmpty, GlobalStrings.Folder);
                return false;
            }
            // Titles may not contain '<' or '>'.
            if (txtTitle.Text.IndexOfAny(new char[] { '<', '>' })!=-1)
            {
                ResultFailure = String.Format(GlobalStrings.SaveFolder_ErrorInvalidCharacters, "<>");
                return false;
            }
            return true;
        }

        #endregion

    }
}
