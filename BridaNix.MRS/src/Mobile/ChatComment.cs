/*
 * Adds a new chat comment or edits an existing one, choosing the mode from the commentId query
 * value: a missing, unparsable or non-positive value means add, and anything else means edit. On
 * the first request, Page_Load fills the chat header and the type list. In edit mode it then
 * pre-selects the type and text from the comment fetched by EditChatComment. On save,
 * btnSave_Click sends the chosen type and the trimmed text to AddChatNote or EditChatNote and
 * redirects to the chat's comment list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.MRS.Mobile.HelperClasses;
using BridaNix.MRS.Services2.svcChats;

namespace BridaNix.MRS.Mobile
{
	public class ChatComment : MobilePage
	{
		/// <summary>
		/// Set only after a successful fetch, so the service is called at most once per request
		/// once it succeeds.
		/// </summary>
		private bool _editChatCommentRetrieved = false;
		private ChatCommentInfo _editChatComment = null;

		protected Button btnSave;
		protected Label lblCustomerName;
		protected Label lblChatNumber;
		protected DropDownList lstCommentTypes;
		protected Label lblMessageLabel;
		protected TextBox txtComment;

		/// <summary>
		/// True when CommentId is -1 (absent or unparsable) or any value of zero or below, e.g.
		/// commentId=0.
		/// </summary>
		private bool IsAddMode
		{
			get
			{
				return this.CommentId <= 0;
			}
		}

		private bool IsEditMode
		{
			get
			{
				return !this.IsAddMode;
			}
		}
        #region Intialization

        /// <summary>
        /// Page initialization event
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            this.btnSave.Click += new EventHandler(btnSave_Click);
            this.Load += new EventHandler(Page_Load);
            base.OnInit(e);
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request; on a postback the controls keep their posted values,
            // so refilling them would undo the user's edits and duplicate the list items.
            if (!IsPostBack)
            {
                SetPageTitle(GlobalStrings.Comment);
                SetBackButtonUrl(string.Format("ChatComments.aspx?chatId={0}", ChatId));
                SetChatHeader();
                SetControlText();
                // Must run before SetControlValues, because SelectedValue can only pick a value
                // that is already in the list.
                FillCommentTypeList();
                SetControlValues();
            }
        }
        

        private void SetChatHeader()
        {
            this.lblCustomerName.Text = string.Format(GlobalStrings.PrefixFormatter, GlobalStrings.CustomerName, HttpUtility.HtmlEncode(this.Chat.CustomerDisplayName));
            this.lblChatNumber.Text = string.Format(GlobalStrings.PrefixFormatter, GlobalStrings.ChatNumber, this.Chat.ChatNumber);
        }

        private void SetControlText()
        {
            this.btnSave.Text = GlobalStrings.Save;
            this.lblMessageLabel.Text = GlobalStrings.Message;
        }

        private void SetControlValues()
        {
            // Add mode starts with the list's first item selected and an empty text box.
            if (this.IsAddMode)
            {
                return;
            }

            // A stored type that matches none of the list values makes the assignment throw;
            // ignoring that leaves the default selection while the text is still filled in.
            try
            {
                this.lstCommentTypes.SelectedValue = this.EditChatComment.Type.ToString();
            }
            catch { }
            // Outside the try, so the description is shown even when the type could not be
            // matched.
            this.txtComment.Text = this.EditChatComment.Description;
        }

        /// <summary>
        /// Fills the comment type list. Used for both add and edit.
        /// </summary>
        private void FillCommentTypeList()
        {
            // General
            this.lstCommentTypes.Items.Add(GlobalStrings.GeneralComment, "note");
            // Resolution
            this.lstCommentTypes.Items.Add(GlobalStrings.ResolutionComment, "resolution");
            // Transfer
            this.lstCommentTypes.Items.Add(GlobalStrings.TransferComment, "transfernote");
            // Follow Up
            this.lstCommentTypes.Items.Add(GlobalStrings.FollowUpComment, "followup");
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Gets the id value for the edit comment OR if it's -1 then it is a new comment.
        /// </summary>
        private int _commentId = -2;


        private int CommentId
        {
            get
            {
                // -2 marks the value as not yet read, so the query string is parsed once per
                // request. For example, commentId=15 gives 15, no commentId gives -1, and
                // commentId=abc fails to parse and is set to -1.
                if (this._commentId == -2)
                {
                    if (!Int32.TryParse(Request.QueryString["commentId"] ?? "-1", out this._commentId))
                        this._commentId = -1;
                }

                return this._commentId;
            }
        }

        /// <summary>
        /// Gets the comment information for the edit comment. This will be null if it's an add comment session
        /// </summary>
        private ChatCommentInfo EditChatComment
        {
            // In add mode this returns null without calling the service. If the service call
            // fails, the result code and message go to HandleWebServiceFailure and the flag stays
            // false, so a later access calls the service again.
            get
            {
                if (!this._editChatCommentRetrieved)
                {
                    if (this.IsAddMode)
                    {
                        return null;
                    }
                    else
                    {
                        ChatCommentInfoResult r = ChatsService.GetChatNote(CurrentUser.UserName, CurrentUser.Password, this.CommentId);
                        if (r.Result)
                        {
                            this._editChatComment = r.Comment;
                            this._editChatCommentRetrieved = true;
                        }
                        else
                            this.HandleWebServiceFailure(r.ResultCode, r.Message);
                    }
                }
                
                return this._editChatComment;
            }
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Event handler for the save button
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Any exception from either service call is passed on, so the user is redirected to
            // the list only when the call returned.
            try
            {
                // The mode is worked out again from the query string on the postback. The type
                // value comes from the list filled on the first request and kept across the
                // postback.
                if (this.IsAddMode)
                {
                    ChatsService.AddChatNote(CurrentUser.UserName, CurrentUser.Password, this.Chat.ID, this.lstCommentTypes.SelectedValue, this.txtComment.Text.Trim());
                }
                else
                {
                    ChatsService.EditChatNote(CurrentUser.UserName, CurrentUser.Password, this.CommentId, this.Chat.ID, this.lstCommentTypes.SelectedValue, this.txtComment.Text.Trim());
                }
            }
            catch (Exception)
            {
                throw;
            }

            Response.Redirect(string.Format("ChatComments.aspx?ChatId={0}", ChatId));
        }

        #endregion
    }
}
