using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Chat;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Chat
{
    /// <summary>
    /// The visitor's step between the pre-chat form (frmClientPreChat, by its InfoGuid) or an agent's
    /// invitation (fromInvite, with the department, group, agent and tracking ID of the invitation)
    /// and the chat window: it starts the chat session, saves the custom fields, posts the visitor's
    /// question and sends the visitor on to frmClientChat with the session's participant slot.
    /// </summary>
    public class frmClientChatWait : CustomPage
    {
        protected BridaNix.MRS.Main.WebParts.TipTextPanel TipText1;
        protected Label lblMessage;

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.LiveChat;
            lblMessage.Text = Strings.Chat.frmClientChatWait.PleaseWait;
            if (!UserHelper.PortalUser.HasPermissionType(Global.Settings.DB_WebSupportChatSystemRestriction))
                Response.Redirect("~/Default.aspx");

            string chatNumber = Request.QueryString["fromInvite"] == "true" ? StartFromInvite() : StartFromPreChat();
            if (string.IsNullOrEmpty(chatNumber))
                return;

            int slot = ChatManager.GetParticipantSlot(chatNumber, new ChatClientParticipant { ip = Request.UserHostAddress });
            Response.Redirect("frmClientChat.aspx?ChatNumber=" + HttpUtility.UrlEncode(chatNumber) + "&ChatParticipantSlot=" + slot);
        }

        /// <summary>The chat asked for on the pre-chat form; a reload of this page keeps the chat it started.</summary>
        private string StartFromPreChat()
        {
            Guid infoGuid = GetQueryGuid("InfoGuid");
            var info = Session[infoGuid.ToString("n")] as frmClientPreChat.Info;
            if (info == null || info.DepartmentID == 0)
            {
                ResultFailure = Strings.Chat.frmClientChatWait.ChatSessionFailed;
                return null;
            }

            string key = "--ChatWait--" + infoGuid.ToString("n");
            string chatNumber = Session[key] as string;
            if (chatNumber != null && ChatManager.IsActiveSession(chatNumber))
                return chatNumber;

            if (!ChatManager.StartNewSession(Request.UserHostAddress, info.DepartmentID, out chatNumber, TrackingID, Request.UserLanguages))
            {
                ResultFailure = Strings.Chat.frmClientChatWait.ChatSessionFailed;
                return null;
            }
            Session[key] = chatNumber;

            ChatSession session = ChatManager.GetChatSession(chatNumber);
            session.GoogleTranslationLanguage = info.GoogleTranslationLanguage ?? "";
            foreach (KeyValuePair<int, string> field in info.CustomFields)
                if (CustomDataFieldCache.Get(field.Key) != null)
                    session.CustomFields[field.Key] = field.Value ?? "";
            session.SaveCustomFields();

            session.CustomerQuestion = info.InitialQuestion ?? "";
            if (session.CustomerQuestion.Length > 0)
            {
                var question = new ChatEntry(Request.UserHostAddress, session.CustomerQuestion, ChatMessageEntity.ChatSenderTypes.FromUser) { ip = Request.UserHostAddress, userType = ChatEntryUserType.Client };
                ChatManager.SubmitChatEntry(UserHelper.PortalUser.UserID, "", chatNumber, question, ChatParticpantType.Client);
                session.CustomerQuestionSubmitted = true;
            }
            return chatNumber;
        }

        /// <summary>The chat of an accepted (or forced) invitation, opened with the inviting agent's message.</summary>
        private string StartFromInvite()
        {
            int departmentID = GetQueryInt("departmentId"), groupID = GetQueryInt("groupId"), userID = GetQueryInt("userId");
            DepartmentEntity department = DepartmentCache.Get(departmentID);
            if (department == null)
            {
                ResultFailure = Strings.Chat.frmClientChatWait.ChatSessionFailed;
                return null;
            }

            int position, minutes;
            bool active, available;
            ChatManager.GetQueueWaitPositionAndTimeEstimate(department, out position, out minutes, out active, out available);
            if (!active)
            {
                ResultFailure = Strings.Chat.frmClientChatWait.AgentLoggedOut;
                return null;
            }

            string chatNumber;
            if (!ChatManager.StartNewSessionFromInvite(Request.UserHostAddress, Request.QueryString["trackingId"] ?? "", departmentID, groupID, userID,
                Request.QueryString["forcedChat"] == "true", out chatNumber, TrackingID, Request.UserLanguages,
                Request.QueryString["name"] ?? "", Request.QueryString["email"] ?? ""))
            {
                ResultFailure = Strings.Chat.frmClientChatWait.ChatSessionFailed;
                return null;
            }

            string message = (Request.QueryString["message"] ?? "").Replace("%@SQUOTE@%", "'").Replace("%@DQUOTE@%", "\"");
            if (message.Length > 0 && UserCache.GetByUserID(userID) != null)
            {
                var invitation = new ChatEntry("", HttpUtility.HtmlEncode(message), ChatMessageEntity.ChatSenderTypes.FromAgent) { UserID = userID, userType = ChatEntryUserType.Agent };
                ChatManager.SubmitChatEntry(userID, "", chatNumber, invitation, ChatParticpantType.Agent);
            }
            return chatNumber;
        }

        private long TrackingID
        {
            get { return VisitorInfo.GetInstance(Context).TrackingGuid; }
        }
    }
}
