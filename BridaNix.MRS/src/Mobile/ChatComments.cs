/*
 * Shows every comment of one chat as HTML and offers a button to add another. On the first request
 * Page_Load sets the title and a back link, to the active-chat page when the chat is active or the
 * view page otherwise. It then fills the customer and chat-number header and calls WriteComments.
 * WriteComments fetches the notes with GetChatNotes and has WriteComment append header and body
 * markup for each one to a shared StringBuilder. The result is assigned to a literal in one step.
 * The add button opens ChatComment.aspx with only the chat id, which that page treats as add mode.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.MRS.Mobile.HelperClasses;
using BridaNix.MRS.Services2.svcChats;

namespace BridaNix.MRS.Mobile
{
	public class ChatComments : MobilePage
	{
		protected Button btnAddComment;
		protected Label lblCustomerName;
		protected Label lblChatNumber;
		protected Literal ltrlComments;

        #region Initialization

        /// <summary>
        /// Page initialization event
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            this.btnAddComment.Click += new EventHandler(btnAddComment_Click);
            this.Load += new EventHandler(Page_Load);
			base.OnInit(e);
		}

        /// <summary>
        /// Page load event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		protected void Page_Load(object sender, EventArgs e)
		{
			// The markup is built only on the first request; on a postback the literal and labels
			// keep what they were given then.
			if (!this.IsPostBack)
			{
				this.SetPageTitle(GlobalStrings.Comments);
				this.SetBackButtonUrl();
				this.SetChatHeader();
				this.SetControlText();
				this.WriteComments();
			}
		}
		#endregion

		#region Private Methods

        /// <summary>
        /// Sets the back button url
        /// </summary>
        private void SetBackButtonUrl()
        {
            // Chat.IsActive decides which page the user returns to, e.g. an active chat goes back
            // to ActiveChat.aspx?ChatId=....
            string page = (this.Chat.IsActive) ? "ActiveChat" : "ViewChat";
            this.SetBackButtonUrl(String.Format("{0}.aspx?ChatId={1}", page, ChatId));
        }

        /// <summary>
        /// Sets the customer/chat details
        /// </summary>
        private void SetChatHeader()
        {
            // The customer name is HTML-encoded because the label renders its text as markup; the
            // chat number is inserted as it is.
            this.lblCustomerName.Text = string.Format(GlobalStrings.PrefixFormatter, GlobalStrings.CustomerName, HttpUtility.HtmlEncode(this.Chat.CustomerDisplayName));
            this.lblChatNumber.Text = string.Format(GlobalStrings.PrefixFormatter, GlobalStrings.ChatNumber, this.Chat.ChatNumber);
        }

        /// <summary>
        /// Sets the control text
        /// </summary>
        private void SetControlText()
        {
            this.btnAddComment.Text = GlobalStrings.Add;
        }

        /// <summary>
        /// Writes out the visitor comments
        /// </summary>
        private void WriteComments()
        {
            // Get chat comments from serivce           
            StringBuilder sbComments = new StringBuilder();
            ChatCommentInfoArrayResult r = ChatsService.GetChatNotes(CurrentUser.UserName, CurrentUser.Password, this.ChatId);
            // On a failed call the literal is left unchanged and the code and message go to
            // HandleWebServiceFailure. An empty list still succeeds and assigns an empty string.
            if(r.Result)
            {
                // Comments are written in the order the service returns them; no sorting is done
                // here.
                foreach (ChatCommentInfo chatInfo in r.Comments)
                {
                    WriteComment(sbComments, chatInfo);
                }
                this.ltrlComments.Text = sbComments.ToString();
            }
            else
                this.HandleWebServiceFailure(r.ResultCode, r.Message);
        }

        /// <summary>
        /// Writes out a comment
        /// </summary>
        /// <param name="sbComments"></param>
        /// <param name="chatInfo"></param>
        private void WriteComment(StringBuilder sbComments, ChatCommentInfo chatInfo)
        {
            sbComments.Append("<div class=\"ticketHeaderDiv\">");
            // The literal emits its text without encoding, so the sender and description are
            // HTML-encoded before being appended.
            string sText = string.Format(GlobalStrings.PrefixFormatter, GlobalStrings.From, HttpUtility.HtmlEncode(chatInfo.Sender));
            sbComments.AppendFormat("<span>{0}</span><br />", sText);
            // The service gives the creation time in UTC; it is converted with the inherited
            // ToLocalTime before being formatted for display.
            DateTime localTime = ToLocalTime(chatInfo.CreationDateUtc);
            sText = string.Format(GlobalStrings.PrefixFormatter, GlobalStrings.Date, localTime.ToShortDateAndTimeString());
            sbComments.AppendFormat("<span>{0}</span><br />", sText);
            
            sbComments.Append("</div>");
            sbComments.Append("<div class=\"chatDiv\">");
            sbComments.AppendFormat("<span>{0}</span>", HttpUtility.HtmlEncode(chatInfo.Description));
            // The trailing line break separates one comment's block from the next.
            sbComments.Append("</div><br />");
        }

        #endregion

        #region Private Events

        /// <summary>
        /// Event handler for the add button
        /// </summary>
        private void btnAddComment_Click(object sender, EventArgs e)
        {
            // No commentId is passed, so ChatComment reads -1 and opens in add mode for this chat.
            Response.Redirect(string.Format("ChatComment.aspx?chatId={0}", ChatId));
        }

        #endregion
	}
}
