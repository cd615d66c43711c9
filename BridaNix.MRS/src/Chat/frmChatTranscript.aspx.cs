/*
 * Renders a chat transcript as HTML for the chat number in the "c" query value, but only when that
 * number is in the session's CurrentChatNumber list. With e=true it also spools an email copy to
 * the chat's customer address, sent from the department's SMTP account. Page_Load validates the
 * request and renders the transcript; SendEmail fetches the transcript again and sets a success or
 * failure message.
 */
using System;
using System.Collections.Generic;
using System.Web;
using BridaNix.Data;
using BridaNix.Data.Caching;
using static BridaNix.Data.Strings.Chat;
using BridaNix.Data.Utilities;
using BridaNix.HelperClasses.Chat;
using BridaNix.HelperClasses.Email;
using EvbeDex.Web.Controls;
using TranscriptStrings = BridaNix.Data.Strings.Chat.frmChatTranscript;

namespace BridaNix.MRS.Chat
{
  public partial class frmChatTranscript : HelperClasses.CustomPage
  {
    /// <summary>
    /// Set in Page_Load and read by SendEmail.
    /// </summary>
    private string chatNumber;
    private bool offerEmail;
    private bool? email;

    public List<string> CurrentChatNumbers
    {
      // Null when the session entry was never set; the cast throws if a different type is stored
      // under that key.
      get { return (List<string>)Session["CurrentChatNumber"]; }
      set { Session["CurrentChatNumber"] = value; }
    }

    protected override void OnInit(EventArgs e)
    {
      base.OnInit(e);
      PrintLiteral.Text = BridaNix.Data.GlobalStrings.Print;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
      chatNumber = Request["c"];
      email = Request.QueryBool("e");

      if (string.IsNullOrEmpty(chatNumber))
      {
        ResultFailure = TranscriptStrings.InvalidChatNumber;
        return;
      }

      // Only chats recorded in this session can be viewed; any other number gets UnknownChat.
      if (CurrentChatNumbers == null || !CurrentChatNumbers.Contains(chatNumber))
      {
        ResultFailure = TranscriptStrings.UnknownChat;
        return;
      }

      if (CurrentChatNumbers != null && !CurrentChatNumbers.Contains(chatNumber))
        offerEmail = true;

      // The requester is built from the client's IP address.
      ChatEntryRequester requester = new ChatEntryRequester(Request.UserHostAddress);
      ChatHtmlResults results = ChatHelper.GetHtmlFormattedChatText(chatNumber, requester);
      ChatTextLabel.Text = results.MainChatHtml.ToString();

      if (offerEmail || (email != null && email.Value))
        SendEmail();
    }

    private void SendEmail()
    {
      try
      {
        ChatEntity chat = ChatEntity.GetFromNumber(chatNumber);

        DepartmentEntity dept = DepartmentCache.Get(chat.DepartmentID);
        SmtpAccountEntity smtpAccount = SmtpAccountEntity.Get(dept.SmtpAccountID);
        // This local holds the friendly sender address and hides the email field inside this
        // method.
        string email = StringUtilities.ToFriendlyEmail(smtpAccount.FromAddress, smtpAccount.FromFriendlyName);
        ChatEntryRequester requester = new ChatEntryRequester(Request.UserHostAddress);
        ChatHtmlResults results = ChatHelper.GetHtmlFormattedChatText(chatNumber, requester);

        // Mail is spooled only when the sender text is non-empty.
        if (email != string.Empty)
          MailHelper.AddMessageToSpool(chatNumber, string.Empty, null, dept, chat.CustomerEmailAddress, email, string.Format(TranscriptStrings.SubjectFormat, chat.ChatNumber), null, null, results.MainChatHtml.ToString(), true, new System.IO.FileInfo[0], MessageType.Admin);

        ResultSuccess = string.Format(TranscriptStrings.EmailSent, chat.CustomerEmailAddress);
      }
      catch (Exception)
      {
        // Any failure, such as a missing chat, department or SMTP account, ends here with
        // EmailFailed.
        ResultFailure = TranscriptStrings.EmailFailed;
      }
    }
  }
}
