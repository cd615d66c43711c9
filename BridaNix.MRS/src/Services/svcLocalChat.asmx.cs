using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Services;
using System.Web.Services;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.HelperClasses;
using BridaNix.HelperClasses.Chat;
using BridaNix.HelperClasses.Tracking;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Services
{
    /// <summary>
    /// Script service that the chat windows poll (UpdateChat in the site's script): the visitor's
    /// window (Chat/frmClientChat) and the agent's (ChatInterface in frmAgentChat and frmChatPreview)
    /// each ping their participant slot, read the conversation and send their lines through it.
    /// A visitor reaches only the chats of his own session (the list frmClientChat keeps), an agent
    /// only when signed in to the management interface.
    /// </summary>
    [WebService(Namespace = "http://services.example/Products/BridaNix/Services/svcLocalChat")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [ScriptService]
    public class svcLocalChat : WebService
    {
        /// <summary>What a chat window shows after a poll.</summary>
        public class ChatUpdate
        {
            public bool IsActive;
            /// <summary>Entries of the conversation so far; the window sends it back with its next poll.</summary>
            public int EntryCount;
            /// <summary>The conversation, given only when it has changed since the count the window sent.</summary>
            public string ChatHtml;
            public string CoChatHtml;
            /// <summary>Who is typing, or the visitor's place in the queue.</summary>
            public string Status;
            public string AgentName;
            /// <summary>For the visitor: the pushed web page window to open.</summary>
            public string PushedPageUrl;
        }

        private List<string> VisitorChatNumbers
        {
            get { return Session["CurrentChatNumber"] as List<string> ?? new List<string>(); }
        }

        private bool IsVisitorChat(string chatNumber)
        {
            return !string.IsNullOrEmpty(chatNumber) && VisitorChatNumbers.Contains(chatNumber);
        }

        [WebMethod(EnableSession = true), ScriptMethod]
        public ChatUpdate UpdateClientChat(string chatNumber, int participantSlot, bool isTyping, string typingText, int entryCount)
        {
            if (!IsVisitorChat(chatNumber))
                return new ChatUpdate();

            ChatSession session = ChatManager.GetChatSession(chatNumber);
            if (session != null && session.IsActive)
            {
                string ip = HttpContext.Current.Request.UserHostAddress;
                ChatManager.PingChatSession(chatNumber, participantSlot, new ChatClientParticipant { ip = ip, isTyping = isTyping, displayName = session.CustomerDisplayName });
                ChatManager.SetChatClientCurrentlyTypingMessage(chatNumber, isTyping ? typingText ?? "" : "");
            }

            ChatUpdate update = Read(chatNumber, session, new ChatEntryRequester(HttpContext.Current.Request.UserHostAddress), entryCount);
            if (session == null || !session.IsActive)
                return update;

            UserEntity agent = session.UserID == 0 ? null : UserCache.GetByUserID(session.UserID);
            if (agent == null)
            {
                int position, minutes;
                bool active, available;
                ChatManager.GetQueueWaitPositionAndTimeEstimate(chatNumber, DepartmentCache.Get(session.DepartmentID), out position, out minutes, out active, out available);
                update.Status = Strings.Chat.frmClientChat.ChatQueueWaitMessage + " (" + position + ")";
            }
            else
            {
                update.AgentName = agent.DisplayNameForChat;
                if (session.IsAgentTyping)
                    update.Status = agent.DisplayNameForChat + " " + Strings.Chat.frmClientChat.IsTyping;
            }

            // Pages an agent has pushed since the last poll become tabs of the visitor's pushed page window.
            List<string> pushed = PushedWebPageTracking.GetPushedWebPages(chatNumber);
            if (pushed != null && pushed.Count > 0)
            {
                PushedWebPageTracking.LoadPushedPages(chatNumber);
                update.PushedPageUrl = EvbeDex.Web.WebPath.VirtualAppPath + "Chat/frmPushedWebPage.aspx?chatNumber=" + HttpUtility.UrlEncode(chatNumber);
            }
            return update;
        }

        [WebMethod(EnableSession = true), ScriptMethod]
        public void SubmitClientEntry(string chatNumber, string msgID, string text)
        {
            if (!IsVisitorChat(chatNumber) || string.IsNullOrEmpty(text) || text.Trim().Length == 0)
                return;

            string ip = HttpContext.Current.Request.UserHostAddress;
            var entry = new ChatEntry(ip, text.Trim(), ChatMessageEntity.ChatSenderTypes.FromUser) { ip = ip, userType = ChatEntryUserType.Client };
            ChatManager.SubmitChatEntry(UserHelper.PortalUser.UserID, msgID, chatNumber, entry, ChatParticpantType.Client);
            ChatManager.SetChatClientCurrentlyTypingMessage(chatNumber, "");
        }

        [WebMethod(EnableSession = true), ScriptMethod]
        public ChatUpdate UpdateAgentChat(string chatNumber, int participantSlot, bool isTyping, int entryCount)
        {
            if (!UserHelper.ManagementUser.IsLocalAgent || string.IsNullOrEmpty(chatNumber))
                return new ChatUpdate();

            int userID = UserHelper.ManagementUser.UserID;
            ChatSession session = ChatManager.GetChatSession(chatNumber);
            if (session != null && session.IsActive)
            {
                ChatManager.PingChatSession(chatNumber, participantSlot, new ChatAgentParticipant { agentId = userID, isTyping = isTyping, displayName = UserHelper.ManagementUser.UserData.DisplayNameForChat });
                if (isTyping && userID == session.UserID)
                    session.DTAgentLastTypedUTC = DateTime.UtcNow;
            }

            ChatUpdate update = Read(chatNumber, session, new ChatEntryRequester(userID), entryCount);
            if (session != null && session.IsActive && session.IsClientTyping)
            {
                string customer = session.CustomerDisplayName.Length > 0 ? session.CustomerDisplayName : session.ClientIP;
                update.Status = customer + " " + Strings.Chat.frmAgentChat.IsTyping + ": " + session.ClientCurrentlyTyping;
            }
            return update;
        }

        /// <summary>
        /// An agent's line; a co-chat line is seen by agents only. Text that is not HTML is encoded.
        /// </summary>
        [WebMethod(EnableSession = true), ScriptMethod]
        public void SubmitAgentEntry(string chatNumber, string msgID, string text, bool isCoChat, bool isHtml)
        {
            if (!UserHelper.ManagementUser.IsLocalAgent || string.IsNullOrEmpty(text) || text.Trim().Length == 0)
                return;

            int userID = UserHelper.ManagementUser.UserID;
            if (!isHtml)
                text = HttpUtility.HtmlEncode(text.Trim()).Replace("\n", "<br />");
            var entry = new ChatEntry("", text, ChatMessageEntity.ChatSenderTypes.FromAgent)
            {
                UserID = userID,
                userType = ChatEntryUserType.Agent,
                IsHtml = isHtml,
                viewRestriction = isCoChat ? ChatViewRestriction.Agent : ChatViewRestriction.None
            };
            ChatManager.SubmitChatEntry(userID, msgID, chatNumber, entry, ChatParticpantType.Agent);
        }

        /// <summary>The conversation as the requester may see it, when its entry count differs from the one given.</summary>
        private static ChatUpdate Read(string chatNumber, ChatSession session, ChatEntryRequester requester, int entryCount)
        {
            var update = new ChatUpdate { IsActive = session != null && session.IsActive };
            ChatEntry[] entries = session != null ? session.ChatEntries : ChatHelper.GetAllChatEntriesForChat(chatNumber).ToArray();
            update.EntryCount = entries.Length;
            if (entries.Length == entryCount)
                return update;

            ChatEntity chat = ChatEntity.GetFromNumber(chatNumber);
            if (chat == null)
                return update;
            ChatHtmlResults html = ChatHelper.GetHtmlFormattedChatText(chat.ChatID, entries, requester);
            update.ChatHtml = html.MainChatHtml.ToString();
            update.CoChatHtml = html.CoChatHtml.ToString();
            return update;
        }
    }
}
