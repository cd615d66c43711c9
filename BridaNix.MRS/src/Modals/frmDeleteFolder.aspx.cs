/*
 * Confirmation popup for deleting a file-manager folder. SelectedFolder decodes the base64
 * "folder" query value into a directory, and Page_Load shows that folder's name in the message. OK
 * deletes the folder and everything in it, but only when its full path lies under the user
 * resources directory. It then returns the encoded path of that directory's Common folder to the
 * opener and closes.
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
    public class frmDeleteFolder : CustomPage
    {
        protected ButtonBarIcon btnCancel;
        protected ButtonBarIcon btnOK;
        protected HtmlGenericControl txtNote;

        /// <summary>
        /// Cache behind SelectedFolder; it stays null when no folder is given.
        /// </summary>
        public DirectoryInfo _SelectedFolder;

        public DirectoryInfo SelectedFolder
        {
            get
            {
                if (_SelectedFolder != null)
                    return _SelectedFolder;

                string temp = Request.QueryString["folder"] ?? "";
                if (!string.IsNullOrEmpty(temp))
                    return _SelectedFolder = new DirectoryInfo(CryptographyHelper.DecodeFromBase64(0, "FILE_MANAGER_KEY_PLACEHOLDER", temp));
                else
                    return null;
            }
        }

        #region Form Code
        override protected void OnInit(EventArgs e)
        {
            btnOK.Click += new EventHandler(btnOK_Click);
            base.OnInit(e);
        }
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.Message;
            if (SelectedFolder == null)
                return;

            txtNote.InnerText = String.Format(GlobalStrings.FileManagerDeleteMessage, SelectedFolder.Name);
        }

        protected void btnOK_Click(object sender, EventArgs e)
        {
            // The root is normalised to end in exactly one separator, so a sibling such as
            // Resources2 does not pass the prefix test for a root of Resources.
            string root = Path.GetFullPath(GlobalSettings.DynamicSiteInfo.UserResourcesDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!SelectedFolder.FullName.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                return;
            Directory.Delete(SelectedFolder.FullName, true);
            // The encoded Common path goes through the href sanitizer before it is put into the
            // script string.
            string temp = XSSHelper.SanitizeForAHref(CryptographyHelper.EncodeToBase64(0, "FILE_MANAGER_KEY_PLACEHOLDER", Path.Combine(GlobalSettings.DynamicSiteInfo.UserResourcesDirectory, "Common")));
            ScriptManager.RegisterStartupScript(this, GetType(), "CloseWindow", "ReturnData('" + temp + "');ClosePopup();", true);
        }
    }
}
