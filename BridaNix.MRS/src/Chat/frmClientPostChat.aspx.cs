using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Surveys;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;
using PostChatStrings = BridaNix.Data.Strings.Chat.frmClientPostChat;

namespace BridaNix.MRS.Chat
{
    /// <summary>
    /// Where the visitor's chat window goes when the chat has ended (frmClientChat's End Chat, or the
    /// window's poll finding the chat closed): the department's closing text, links to read or mail
    /// the transcript (frmChatTranscript) and, where the department offers one, the survey after chat.
    /// </summary>
    public class frmClientPostChat : CustomPage
    {
        protected BridaNix.MRS.Main.WebParts.TipTextPanel TipText1;
        protected Literal PostChatText;
        protected HyperLink lnkViewTranscript;
        protected HyperLink lnkSendTranscript;
        protected HyperLink lnkSurvey;

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = PostChatStrings.Title;
            string chatNumber = Request.QueryString["c"] ?? "";
            var chatNumbers = Session["CurrentChatNumber"] as List<string>;
            ChatEntity chat = chatNumbers != null && chatNumbers.Contains(chatNumber) ? ChatEntity.GetFromNumber(chatNumber) : null;
            lnkViewTranscript.Visible = lnkSendTranscript.Visible = lnkSurvey.Visible = false;
            if (chat == null)
            {
                ResultFailure = Strings.Chat.frmChatTranscript.UnknownChat;
                return;
            }

            ResultSuccess = PostChatStrings.ChatHasEnded;
            DepartmentEntity department = DepartmentCache.Get(chat.DepartmentID);
            if (department != null)
                PostChatText.Text = TranslationHelper.GetTranslation(department.PostChatText);

            string transcript = "frmChatTranscript.aspx?c=" + HttpUtility.UrlEncode(chat.ChatNumber);
            lnkViewTranscript.Visible = true;
            lnkViewTranscript.NavigateUrl = transcript;
            lnkViewTranscript.Text = PostChatStrings.ViewTranscriptBody;
            lnkSendTranscript.Visible = chat.CustomerEmailAddress.Length > 0;
            lnkSendTranscript.NavigateUrl = transcript + "&e=true";
            lnkSendTranscript.Text = PostChatStrings.SendTranscriptBody;

            if (department != null && department.SurveyDefinitionIDAfterChat != 0)
            {
                Guid surveyGuid;
                string survey = SurveyOfferFactory.GetSurveyUrlForChat(chat.ChatID, chat.CustomerEmailAddress, department.SurveyDefinitionIDAfterChat, chat.UserID, out surveyGuid);
                if (department.ForceSurveyAfterChat)
                    Response.Redirect(survey);
                lnkSurvey.Visible = true;
                lnkSurvey.NavigateUrl = survey;
                lnkSurvey.Text = PostChatStrings.SurveyBody;
            }
        }
    }
}
