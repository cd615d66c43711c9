/*
 * Popup for editing the text of a knowledge-base article comment. TheComment loads the comment
 * named by the commentid query value and keeps it in view state across postbacks. Page_Load fills
 * the text box only on the first request, and Save writes the trimmed text under the management
 * user before closing the popup.
 */
using System;
using System.Web;
using System.Web.UI;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Web.Controls;

namespace BridaNix.MRS.Modals
{
    public class frmEditKBComment : CustomPage
    {
        protected ButtonBarIcon CancelIcon;
        protected ButtonBarIcon SaveIcon;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer2;
        protected EvbeDex.HyperControls.MultiLineTextSetting txtNote;

        public KbArticleCommentEntity TheComment
        {
            get
            {
                // View state holds the entity between postbacks, so it is fetched from the data
                // layer only once. A missing or non-positive id gives null.
                KbArticleCommentEntity temp = this.ViewState["TheComment"] as KbArticleCommentEntity;
                if (temp == null)
                {
                    int? q = Request.QueryInt("commentid");
                    if (q.HasValue && q.Value > 0)
                    {
                        KbArticleCommentEntity ace = KbArticleCommentEntity.Get(q.Value);
                        temp = (this.ViewState["TheComment"] = ace) as KbArticleCommentEntity;
                    }
                }

                return temp;
            }
        }
        
        #region Form Code
        override protected void OnInit(EventArgs e)
        {
            SaveIcon.Click += new EventHandler(SaveIcon_Click);
            base.OnInit(e);
        }
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.Feedback;
            PopupStyle = PopupType.Popup;
            AddNoCacheHeadItems();

            // The box is filled only on the first load, so the user's edits are not overwritten on
            // postback.
            if (TheComment != null && !IsPostBack)
            {
                txtNote.Text = TheComment.BodyText;
            }
            txtNote.Width = System.Web.UI.WebControls.Unit.Percentage(99);
            txtNote.Focus();
        }
        protected void SaveIcon_Click(object sender, EventArgs e)
        {
            if (TheComment != null)
            {
                TheComment.BodyText = txtNote.Text.Trim();
                TheComment.Save(UserHelper.ManagementUser.UserID);
            }

            // The popup closes even when no comment was loaded.
            ScriptManager.RegisterStartupScript(this, GetType(), "CloseWindow", "ClosePopup();", true);
        }
    }
}
