/*
 * Edits or creates a single tag in a popup, chosen by the TagID query value. The tag is loaded in
 * OnInit so that Page_Load and the save handler share it, and a deleted tag closes the popup at
 * once. Saving writes the trimmed name, reloads the tag cache and closes the popup.
 */
using System;
using BridaNix.Business;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;
using EvbeDex.HyperControls;
using EvbeDex.Web;

namespace BridaNix.MRS.Settings
{
    public partial class frmTag : CustomPage
    {
        TagEntity theTag;
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            theTag = TagEntity.Get(GetQueryInt("TagID"));
            //If it's been deleted, close the window
            if (theTag != null && theTag.IsDeleted)
            {
                string script = string.Format("ClosePopup();", "");
                Page.ClientScript.RegisterStartupScript(GetType(), "closethewindow", script, true);
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.Category;
            if (!IsPostBack && theTag != null)
            {
                txtTagName.Text = theTag.Name;
            }
        }

        /// <summary>
        /// Does nothing when validation fails or the trimmed name is blank. When no tag was loaded,
        /// a new one is created. DateCreatedUTC is set to the current time on every save, for
        /// existing tags too.
        /// </summary>
        protected void SaveTextImageButton_Click(object sender, EventArgs e)
        {
            if(!ValidateSettings()) return;
            if (txtTagName.Text.Trim() == "")
            {
                return;
            }
            if (theTag == null) theTag = new TagEntity();
            theTag.Name = txtTagName.Text.Trim();
            theTag.IsDeleted = false;
            theTag.DateCreatedUTC = DateTime.UtcNow;
            theTag.Save();
            string script = string.Format("ClosePopup();","");
            TagEntity.Cache.ReloadCache();
            Page.ClientScript.RegisterStartupScript(GetType(), "saveUrl", script, true);
        }
    }
}
