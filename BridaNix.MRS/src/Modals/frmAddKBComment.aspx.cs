/*
 * Lets a user write a new comment on a knowledge-base article, or edit an existing one, inside a
 * popup. Page_Load picks the mode from the commentID query value and loads any existing text.
 * SaveButton_Click runs after Page_Load on a postback, so it relies on that mode to either update
 * the record or insert a new one. It then closes the popup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using BridaNix.HelperClasses;
using EvbeDex.Encryption;
using EvbeDex.Web;
using EvbeDex.UserInterface;
using BridaNix;
using BridaNix.Data;

namespace BridaNix.MRS.Modals 
{
	public class frmAddKBComment : HelperClasses.CustomPage
	{
		/// <summary>
		/// Page_Load sets both fields again on every request, postbacks included, because each
		/// request gets a new page instance. Edit mode holds only when commentID parses as an
		/// integer and a matching record exists.
		/// </summary>
		private bool editComment; 
		private int commentID;
		protected Label InjectScript;
		protected EvbeDex.Web.Controls.ButtonBarIcon CancelButton;
		protected EvbeDex.Web.Controls.ButtonBarIcon SaveButton;
		protected EvbeDex.HyperControls.MultiLineTextSetting txtComment;

		protected void Page_Load(object sender, System.EventArgs e)
		{
            this.txtComment.TextBox.Width = Unit.Percentage(95);
			PopupStyle = PopupType.JustTheText;
			
			Title = GlobalStrings.Comment;
			AddNoCacheHeadItems();
		
            // check for a commentID being passed.		
            editComment = int.TryParse(Request["commentID"], out commentID);
        
            // Check for database record no longer being there.		
            if (editComment)
            {
                KbAgentCommentEntity commentEntity = KbAgentCommentEntity.Get(commentID);
                
                // If the record no longer exists, the page falls back to add mode, so saving
                // creates a new comment for the article instead.
                if(commentEntity == null)
                    editComment = false;
                else
                {
                    // Only the first load fills the box. On a postback this would overwrite what
                    // the user typed before SaveButton_Click reads it.
                    if (!IsPostBack)
                        txtComment.Text = commentEntity.CommentText;
                }
            }
            txtComment.Focus();
		}

        protected void SaveButton_Click(object sender, EventArgs e)
        {
            if(txtComment.Text.HasValueTrimmed())
            {
                if (editComment)
                {
                    KbAgentCommentEntity commentEntity = KbAgentCommentEntity.Get(commentID);
                    commentEntity.CommentText = txtComment.Text.Trim();
                    commentEntity.Save();
                }
                else
                {
                    // Convert.ToInt32 returns 0 when articleID is absent and throws
                    // FormatException when it is not numeric.
                    int kbArticleId = Convert.ToInt32(Request["articleID"]);
                    KbAgentCommentEntity commentEntity = new KbAgentCommentEntity();
                    commentEntity.CommentText = txtComment.Text.Trim();
                    commentEntity.KbArticleID = kbArticleId;
                    commentEntity.UserID = UserHelper.ManagementUser.UserID;
                    commentEntity.DateEnteredUTC = DateTime.UtcNow;
                    commentEntity.Save();

                }
            }
            // The popup closes after 50 ms whether or not anything was saved, so blank or
            // whitespace-only text simply dismisses it.
            InjectScript.Text = "<script>setTimeout('ClosePopup();',50);</script>";
 	    }
    }
}
