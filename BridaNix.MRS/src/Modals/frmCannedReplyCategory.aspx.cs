/*
 * Shows a popup form for creating or editing a canned-reply category, which has a name and a
 * parent in the category tree. On first load, the parent drop-down is filled from the full
 * hierarchy. When a categoryid is passed, that category's own values are loaded into the form. On
 * save, the same query id decides whether an existing entity is updated or a new one is created.
 * After a save, a script is written into the page to reload the left bar.
 */
using System;
using System.Web.UI.WebControls;

using System.Web.UI;
using System.Web.UI.WebControls.WebParts;

using BridaNix.Data;
using BridaNix.Data.HelperClasses;
using static BridaNix.Data.Strings;   
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Modals
{
public partial class frmCannedReplyCategory :BridaNix.MRS.HelperClasses.CustomPage
{
    #region Events
    protected void Page_Load(object sender, EventArgs e)
    {
        // Base Page Load
        PopupStyle = PopupType.Popup;
        Title = GlobalStrings.Folder;
        AddNoCacheHeadItems();

        // Check if first load of page
        if (!IsPostBack)
        {
            // Check for passed in id 
            int PassedID = GetQueryInt("categoryid");
            // Check if user selected an id to edit
            if (PassedID != 0)
            {
                // Fill the parents list
                FillParents(PassedID);

                // Fill the category info
                LoadCategory(PassedID);

                // A parent id of 0 marks a root category, so the parent chooser is hidden for it.
                bool isRootItem = CannedCategoryEntity.Get(PassedID).CannedCategoryID_Parent == 0;
                if (isRootItem)
                {
                    ddlParentCategory.Visible = false;
                }
            }
            else
            {
                // Fill the parents list
                FillParents(0);
                // New category 
                int tmpint = GetQueryInt("rootid");
                if (tmpint != 0)
                {
                    try
                    {
                        // For a new category, rootid preselects the parent. Any exception from
                        // assigning a value that is not in the list is swallowed, which leaves the
                        // default selection.
                        ddlParentCategory.SelectedValue = tmpint.ToString();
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

    #region Private Methods
    /// <summary>
    /// Must run after FillParents, because selecting the parent needs its item to be in the
    /// drop-down already. A root category (parent 0) keeps the default selection.
    /// </summary>
    private void LoadCategory(int PassedID)
    {
        var category = CannedCategoryEntity.Get(PassedID);
        if (category.CannedCategoryID_Parent != 0)
        {
            ddlParentCategory.SelectedValue = category.CannedCategoryID_Parent.ToString();
        }
        txtTitle.Text = category.CategoryName;
    }
    #endregion
    #region Public Methods
    public void FillParents(int categoryidtoexclude)
    {
        // Clearing first means repeated calls rebuild the list instead of appending to it.
        ddlParentCategory.Items.Clear();
        var fullTree = CannedCategoryEntityWithChildren.GetHierarchy();
        foreach (var treeItem in fullTree)
        {
            FillParentRecursive(treeItem, 0, categoryidtoexclude);
        }
    }
    public void FillParentRecursive(CannedCategoryEntityWithChildren cat, int level, int categoryidtoexclude)
    {
        // Don't add the category itself
        if (cat.CannedCategoryID == categoryidtoexclude)
        {
            // Returning before the recursion also drops the whole subtree under the excluded
            // category. This means none of its descendants can be picked as its new parent.
            return;
        }

        string indent = "";
        // Level 0 gets no indent. Level 2, for example, gets the root marker followed by two
        // copies of the per-level marker.
        if (level > 0)
        {
            indent = Special.IndentListLevelRoot;
            for (int i = 0; i < level; i++)
                indent += Special.IndentListLevelN;
        }
        // The item value is the category id, which SaveButton_Click later reads back as the
        // parent.
        ddlParentCategory.Items.Add(new ListItem(indent + " " + cat.CategoryName, cat.CannedCategoryID.ToString()));

        // Search categories for any submenus that may exist
        foreach (var child in cat.Children)
        {
            FillParentRecursive(child, level + 1, categoryidtoexclude);
        }
        return;
    }
    #endregion

    #region Save
    protected void SaveButton_Click(object sender, EventArgs e)
    {
        // Validate the data entry
        if (!ValidateInput()) return;

        // Check for an existing list or create a new one
        int id = GetQueryInt("categoryid");
        CannedCategoryEntity ce = null;
        if (id != 0)
        {
            ce = CannedCategoryEntity.Get(id);
        }

        // Covers both a new category (id 0) and an id for which Get returned null, so the save
        // always has an entity to write.
        if (ce == null)
        {
            ce = new CannedCategoryEntity();
        }

        // Save the data
        ce.CannedCategoryID_Parent = ddlParentCategory.SelectedValueInt.HasValue ? int.Parse(ddlParentCategory.SelectedValue) : 0;
        ce.CategoryName = txtTitle.Text.Trim();
        ce.Save();

        // Reload the left bar
        InjectScript.Text = "<script>ReloadLeftBar()</script>";
    }
    private bool ValidateInput()
    {
        // Check for invalid characters
        if (txtTitle.Text.IndexOfAny("<>".ToCharArray()) != -1)
        {
            // The refused characters are passed into the message so the user sees which ones they
            // are. Returning false makes SaveButton_Click stop before anything is saved.
            ResultFailure = string.Format(GlobalStrings.SaveFolder_ErrorInvalidCharacters, "<>");
            return false;
        }

        return true;
    }
    #endregion
}
}
