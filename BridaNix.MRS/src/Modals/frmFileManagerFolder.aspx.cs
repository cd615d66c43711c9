/*
 * Popup for creating or renaming a file-manager folder. On first load it fills the parent
 * drop-down with every folder from UserResourcesHelper.LoadDirectories, indented by depth. In edit
 * mode it also preselects the current name and parent. Save decodes the chosen parent, joins it
 * with the typed name and rejects a path that already exists or that isn't a direct child of the
 * parent. It then moves or creates the directory and returns its encoded path to the opener.
 */
using System;
using System.Web;
using System.Web.UI;
using BridaNix.MRS.HelperClasses;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using EvbeDex.Common;
using EvbeDex.Common.XSS;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using EvbeDex.Web.Controls.TextBoxes;
using System.IO;
using BridaNix.Data;
using BridaNix.HelperClasses.Resources;
using EvbeDex.HyperControls;

namespace BridaNix.MRS.Modals
{
    public class frmFileManagerFolder : CustomPage
    {
        protected ButtonBarIcon btnCancel;
        protected ButtonBarIcon btnSave;
        protected EvbeDex.HyperControls.SettingsContainer scMain;
        protected EvbeDex.HyperControls.TextSetting txtFolderName;
        protected EvbeDex.HyperControls.DropDownSetting ddlParentFolder;

        public DirectoryInfo _SelectedFolder;

        public DirectoryInfo SelectedFolder
        {
            get
            {
                if (_SelectedFolder != null)
                    return _SelectedFolder;

                string temp = Request.QueryString["folder"] ?? "";
                // The literal "undefined" is treated the same as an empty value.
                if (!string.IsNullOrEmpty(temp) && temp != "undefined")
                    return _SelectedFolder = new DirectoryInfo(CryptographyHelper.DecodeFromBase64(0, "FILE_MANAGER_KEY_PLACEHOLDER", temp));
                else
                    return null;
            }
        }

        #region Form Code
        override protected void OnInit(EventArgs e)
        {
            btnSave.Click += new EventHandler(btnSave_Click);
            base.OnInit(e);
        }
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.Folder;
            if (!IsPostBack)
            {
                ddlParentFolder.Items.Clear();
                foreach (HyperTreeViewNode rootFolder in UserResourcesHelper.LoadDirectories())
                {
                    LoadFoldersRecursively(rootFolder, 0);
                }

                if (Request.QueryBool("edit") == true)
                {
                    txtFolderName.Text = SelectedFolder.Name;
                    // The parent path is encoded the same way as the drop-down values, so the
                    // selection can match an existing item.
                    ddlParentFolder.SelectedValue = CryptographyHelper.EncodeToBase64(0, "FILE_MANAGER_KEY_PLACEHOLDER", SelectedFolder.Parent.FullName);
                }
                else if(Request.QueryString["folder"] != null)
                {
                    // The raw query value is used as the selection without decoding.
                    ddlParentFolder.SelectedValue = Request.QueryString["folder"];
                }
            }
        }

        public void LoadFoldersRecursively(HyperTreeViewNode parent, int level)
        {
            if (parent != null)
            {
                // Top-level nodes get no prefix. Depth n gets the root marker followed by n level
                // markers; for example, level 2 gives root, two markers, a space and then the
                // name.
                string fillLevel = "";
                if (level > 0)
                {
                    fillLevel = Strings.Special.IndentListLevelRoot;
                    for (int i = 0; i < level; i++)
                    {
                        fillLevel += Strings.Special.IndentListLevelN;
                    }
                }

                ddlParentFolder.Items.Add(String.IsNullOrEmpty(fillLevel) ? parent.Text : fillLevel + " " + parent.Text, parent.Value);
                // Children that are not HyperTreeViewNode become null and are skipped by the null
                // check.
                foreach (object child in parent.Nodes)
                {
                    LoadFoldersRecursively(child as HyperTreeViewNode, level + 1);
                }
            }
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            // With no selected folder and no parent chosen, there is nothing to build a path from.
            if (SelectedFolder == null && ddlParentFolder.SelectedValue.IsNullOrEmpty())
            {
                ResultFailure = GlobalStrings.ErrorSelectFolder;
                return;
            }

            string parentDir = CryptographyHelper.DecodeFromBase64(0, "FILE_MANAGER_KEY_PLACEHOLDER", ddlParentFolder.SelectedValue);
            string curPath = Path.Combine(parentDir, txtFolderName.Text);
            bool editing = Request.QueryBool("edit") == true;

            // This also rejects a rename that keeps the same name and parent, because that path
            // already exists.
            if (Directory.Exists(curPath))
            {
                ResultFailure = GlobalStrings.ErrorDirectoryExists;
                return;
            }

            // Rejects names that resolve outside the parent's direct level. For example, parent
            // C:\R with the name a\b gives C:\R\a as the containing directory, which is not C:\R.
            if (!IsDirectChildOf(parentDir, curPath))
            {
                ResultFailure = GlobalStrings.ErrorSelectFolder;
                return;
            }

            DirectoryInfo newdir = new DirectoryInfo(curPath);
            if (!newdir.Exists)
            {
                // Editing moves the selected folder to the new path, which covers both renaming
                // and moving to another parent.
                if (editing)
                    Directory.Move(SelectedFolder.FullName, curPath);
                else
                    Directory.CreateDirectory(curPath);
            }

            string temp = XSSHelper.SanitizeForAHref(CryptographyHelper.EncodeToBase64(0, "FILE_MANAGER_KEY_PLACEHOLDER", curPath));
            ScriptManager.RegisterStartupScript(this, GetType(), "CloseWindow", "ReturnData('" + temp + "');ClosePopup();", true);
        }

        private static bool IsDirectChildOf(string parentDir, string path)
        {
            char[] separators = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            string parent = Path.GetFullPath(parentDir).TrimEnd(separators);
            // Trailing separators are trimmed first so GetDirectoryName returns the real parent
            // rather than the path itself. A null result, as for a drive root, counts as no match.
            string childParent = Path.GetDirectoryName(Path.GetFullPath(path).TrimEnd(separators));
            return childParent != null && string.Equals(childParent.TrimEnd(separators), parent, StringComparison.OrdinalIgnoreCase);
        }
    }
}
