/*
 * Shows one chat to an agent, found by the chatNumber query value, with tabs for the conversation,
 * notes, details, tickets, custom data, knowledge-base search and map. Page_Load resolves the chat
 * into ChatNumber and TheChat, fills the header labels and calls LoadChat, which loads the
 * conversation and notes and, depending on the queue flag and a user setting, the other panes.
 * Panes not loaded up front fill on demand through link-button postbacks, and each handler
 * registers a startup script that sets a client flag such as LoadedDetails. Button-bar icons end
 * the chat, take ownership or invite help, and ShowOrHideButtons decides their visibility from the
 * chat's state and the current user's groups. The click handlers run after Page_Load on a postback
 * and rely on the ChatNumber and TheChat it sets.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.Services;
using System.Web.Security;
using System.Web.Script.Serialization;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using EvbeDex.MasterPages.V5;
using BridaNix.Data;
using static BridaNix.Data.Strings;
using BridaNix.HelperClasses.Chat;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.UserControls;
using BridaNix.MRS.UserControls.ChatControls;
using BridaNix.HelperClasses.Security;
using BridaNix.Data.HelperClasses;
using BridaNix.HelperClasses.ChatChannels;
using System.Web.UI.WebControls;
using BridaNix.Data.Caching;
using Telerik.Web.UI;

namespace BridaNix.MRS.Chat
{
    public class frmChatPreview : CustomPage
    {
        protected UpdatePanel UpdatePanel1;
        protected ButtonBarIcon EndChatIcon;
        protected ButtonBarIcon TakeOwnershipIcon;
        protected ButtonBarIcon AddNoteIcon;
        protected ButtonBarIcon PushPageIcon;
        protected ButtonBarIcon btnGetAssistance;
        protected ButtonBarIcon PrintIcon;
        protected ButtonBarIcon RefreshIcon;
        protected RadTabStrip TabStrip;
        protected RadTab tabConversation;
        protected RadTab tabCustomData;
        protected RadTab tabNotes;
        protected RadTab tabDetails;
        protected RadTab tabTickets;
        protected RadTab tabSearchKB;
        protected RadTab tabMap;
        protected RadMultiPage MP1;
        protected RadPageView PVConversation;
        protected ChatInterface ChatInterface1;
        protected RadPageView PVDetails;
        protected UpdatePanel UpdatePanel5;
        protected ChatDetailsPanel ChatDetailsPanel1;
        protected LinkButton ChatDetailsLinkButton;
        protected RadPageView PVNotes;
        protected UpdatePanel UpdatePanel4;
        protected ChatViewer ChatViewerNotes1;
        protected LinkButton NotesLinkButton;
        protected RadPageView PVTickets;
        protected ChatRelatedTickets ChatRelatedTickets1;
        protected RadPageView PVCustomData;
        protected UpdatePanel UpdatePanel6;
        protected CustomFields ChatCustomFields1;
        protected LinkButton ChatCustomDataLinkButton;
        protected RadPageView PVSearchKB;
        protected UpdatePanel UpdatePanel7;
        protected KBSearch ChatKBSearch1;
        protected LinkButton ChatSearchKBLinkButton;
        protected RadPageView PVMap;
        protected UpdatePanel UpdatePanel3;
        protected MapControl Map;
        protected LinkButton MapLinkButton;
        protected UpdatePanel UpdatePanel2;
        protected LinkButton FullRefreshLinkButton;

        /// <summary>
        /// Gets whether this is an active chat session
        /// </summary>
        public bool IsActiveSession
        {
            // Asks ChatManager again on every read, and this is read several times per request, by
            // the push-page check, ShowOrHideButtons, CanTakeOwnership and CanAddNote.
            get { return ChatManager.IsActiveSession(ChatNumber); }
        }

		/// <summary>
		/// Caches the parsed queue flag for this page instance: -1 means not yet read, 1 means
		/// true, 0 means false.
		/// </summary>
		private int _isQueue = -1;
		private bool IsQueue
		{
			get
			{
				if (_isQueue == -1)
				{
					string isQueueString = Request.QueryString["queue"];
					bool result = false;
					if (isQueueString != null)
					{
						// Boolean.TryParse accepts only "true" or "false" without regard to case,
						// so a value such as "1" or "yes" leaves result false and the page is not
						// treated as a queue view.
						Boolean.TryParse(isQueueString, out result);
					}
					_isQueue = result ? 1 : 0;
				}
				return _isQueue == 1 ? true : false;
			}
		}

        public string VPath
        {
            get
            {
                return WebPath.VirtualAppPathNS;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            // Handlers are attached during init so they exist when ASP.NET raises postback events,
            // which happens after Page_Load.
            FullRefreshLinkButton.Click += new EventHandler(FullRefreshLinkButton_Click);
            EndChatIcon.Click += new EventHandler(EndChatIcon_Click);
            TakeOwnershipIcon.Click += new EventHandler(TakeOwnershipIcon_Click);
            MapLinkButton.Click += new EventHandler(MapLinkButton_Click);
            ChatDetailsLinkButton.Click += new EventHandler(ChatDetailsLinkButton_Click);
            ChatCustomDataLinkButton.Click += new EventHandler(ChatCustomDataLinkButton_Click);
            ChatSearchKBLinkButton.Click += new EventHandler(ChatSearchKBLinkButton_Click);

            // Links the tab strip to the multipage by its unique ID, so selecting a tab switches
            // the matching page view.
            TabStrip.MultiPageID = MP1.UniqueID;
            btnGetAssistance.Click += new EventHandler(btnGetAssistance_Click);

            base.OnInit(e);
        }

        /// <summary>
        /// Gets or sets the chat number
        /// </summary>
        public string ChatNumber = string.Empty;

        /// <summary>
        /// Loads the chat and history
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // These visibilities are set on every request, before the unknown-chat return, and
            // LoadChat later overrides tab visibility in queue mode.
            tabMap.Visible = BridaNix.MRS.HelperClasses.GlobalSettings.Settings.DB_MapsEnabled;
            tabCustomData.Visible = Global.Settings.CustomFieldsExist;
            btnGetAssistance.Visible = HasEnterpriseFunctionality;

            // A missing query value becomes an empty string, and a number that matches no chat
            // leaves TheChat null, which stops loading below.
            ChatNumber = Request.QueryString["chatNumber"] ?? string.Empty;
            TheChat = ChatEntity.GetFromNumber(ChatNumber);

            ((InnerPreview)Master).ShouldPadContents = false;

            PushPageIcon.Visible = false;
            // The push-page icon needs a signed-in management user, an active session and a
            // non-queue view, and then follows that user's page-pushing setting.
            if (UserHelper.ManagementUser.UserData != null && IsActiveSession && !IsQueue)
            {
                PushPageIcon.Visible = UserSettingsCache.GetBoolSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.EnablePagePushing, true);
            }

            // An unknown chat number leaves every pane empty; the conversation pane takes an empty
            // chat number as no chat.
            if (TheChat == null)
            {
                ChatInterface1.ChatNumber = "";
                return;
            }

            // The numeric ChatID is put straight into the client call that prints the chat in a
            // new window.
            PrintIcon.ClientSideScriptOnClick = @"javascript:PrintInNewWindow(" + TheChat.ChatID + ");";
            // First load only: the map is filled, the first tab is selected and the buttons are
            // set. On postbacks the controls keep these values from view state.
            if (!IsPostBack)
            {
                // Calls the map handler directly, and that handler ignores its arguments, so nulls
                // are fine.
                MapLinkButton_Click(this, null);
                ChatInterface1.OriginalUserID = TheChat.UserID;

                // Exposes the chat's owner to client script. TakeOwnershipIcon_Click registers the
                // same key on a postback, where this branch does not run, so the two never clash.
                Page.ClientScript.RegisterStartupScript(GetType(), "ChatCurrentUserIDUpdate",
                       "currentUserID = " + TheChat.UserID + ";", true);

                TabStrip.SelectedIndex = 0;
                MP1.SelectedIndex = 0;
                ShowOrHideButtons();
            }

            // Header values are HTML-encoded here because the customer name below is built with
            // deliberate italic markup around separately encoded parts.
            HeaderLabels.Add(GlobalStrings.ChatNumber, HttpUtility.HtmlEncode(ChatNumber));

            string customerName = HttpUtility.HtmlEncode(TheChat.CustomerDisplayName);
            var finalUser = UserCache.GetByUserID(TheChat.CustomerUserID);

            // With display name "A" and a matching user "A", the result is "A" plus the italic
            // Authenticated text. With user "B" it uses AuthenticatedAs with "B". With an empty
            // display name it is just the user's encoded name.
            if (string.IsNullOrEmpty(customerName) && finalUser != null)
            {
                customerName = HttpUtility.HtmlEncode(finalUser.DisplayName);
            }
            else if (finalUser != null)
            {
                // Compares the raw stored display name, not the already encoded customerName.
                if(finalUser.DisplayName.EqualsInvariant(TheChat.CustomerDisplayName))
                {
                    customerName += " <i>" + Strings.Chat.frmChatPreview.Authenticated + "</i>";
                }
                else
                {
                    customerName += " <i>" + string.Format(Strings.Chat.frmChatPreview.AuthenticatedAs, HttpUtility.HtmlEncode(finalUser.DisplayName)) + "</i>";
                }
            }

            // Skips whitespace-only names, so the header shows no blank display-name row.
            if (!string.IsNullOrEmpty(customerName) && customerName.Trim().Length > 0)
            {
                HeaderLabels.Add(GlobalStrings.DisplayName, customerName);
            }

            // LoadChat runs inside a DataLayerImpersonate scope, which is disposed as soon as
            // loading ends.
            using (new DataLayerImpersonate())
            {
                LoadChat();
            }

            if (TheChat != null)
            {
                ChatKBSearch1.Initialize(TheChat.DepartmentID);
            }
        }


        void MapLinkButton_Click(object sender, EventArgs e)
        {
            // Loads map data for the customer's IP from TheChat, which Page_Load has already set
            // by the time this handler runs.
            Map.LoadData(TheChat.CustomerIP);

            // LoadedMap tells the client the map pane is filled, and STSetupMap, if the page
            // defines it, runs after one second.
            ScriptManager.RegisterStartupScript(this, GetType(), "LoadedMap", "LoadedMap=true; if (self.STSetupMap) setTimeout('STSetupMap();',1000);", true);
        }

        /// <summary>
        /// Text box control on page
        /// </summary>
        public TextBox txtReply
        {
            get { return ChatInterface1.TxtReply; }
        }

        public string AgentChatUrl
        {
            get
            {
                // Builds the URL from TheChat's own chat number rather than from the raw query
                // value.
                return WebPath.VirtualAppPath + "Chat/frmChatPreview.aspx?chatNumber=" + TheChat.ChatNumber;
            }
        }

		/// <summary>
		/// The chat to view
		/// </summary>
		public ChatEntity TheChat;

		/// <summary>
		/// Loads the chat
		/// </summary>
		private void LoadChat()
        {
            if (TheChat == null)
                return;

            // Queue mode shows only the conversation and notes tabs and forces the note, ownership
            // and end icons on. On first load this runs after ShowOrHideButtons and overrides its
            // choices.
            if (IsQueue)
            {
                ChatInterface1.LoadChat(ChatNumber, IsQueue);
                ChatViewerNotes1.LoadData(TheChat, 0, new[] { default(ChatViewer.VisibilityFlags), ChatViewer.VisibilityFlags.Resolutions });
                tabCustomData.Visible = false;
                tabDetails.Visible = false;
                tabNotes.Visible = true;
                tabSearchKB.Visible = false;
                tabTickets.Visible = false;
                AddNoteIcon.Visible = true;
                TakeOwnershipIcon.Visible = true;
                EndChatIcon.Visible = true;
                return;
            }

            ChatInterface1.LoadChat(ChatNumber, IsQueue);
            ChatViewerNotes1.LoadData(TheChat, 0, new[] { default(ChatViewer.VisibilityFlags), ChatViewer.VisibilityFlags.Resolutions });
            // When the user has turned off ajax tab loading, details, KB search and custom data
            // are all filled on first load by calling their handlers directly. Otherwise each
            // waits for its link-button postback.
            if (!IsPostBack && !UserSettingsCache.GetBoolSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.UseAjaxTabLoading, true))
            {
                ChatDetailsLinkButton_Click(this, null);
                ChatSearchKBLinkButton_Click(this, null);
                ChatCustomDataLinkButton_Click(this, null);                
            }

            // Related tickets reload on every non-queue request, including postbacks.
            ChatRelatedTickets1.LoadData(TheChat);
        }

        protected void btnGetAssistance_Click(object sender, EventArgs e)
        {
            // Needs a chat with a non-empty number, and opens the invite window from the
            // parent.parent frame with a chat-related invitation.
            if (TheChat != null && TheChat.ChatNumber.Length > 0)
            {
                //Open the window to invite an agent to help in this chat
                ScriptManager.RegisterClientScriptBlock(Page, GetType(), "OpenInviteWindow", "parent.parent." + ChatChannelScriptHelper.GetInvitePopupScript(
                 ChatChannelInviteEntity.InvitationTypes.ChatRelated, TheChat.ChatNumber), true);
            }
        }

        /// <summary>
        /// Each of these on-demand handlers fills its pane from TheChat and registers a flag
        /// script, so the client knows the pane is loaded and does not request it again.
        /// </summary>
        void ChatSearchKBLinkButton_Click(object sender, EventArgs e)
        {
            ChatKBSearch1.FillKBSearch(TheChat);
            ScriptManager.RegisterStartupScript(this, GetType(), "LoadedSearchKB", "LoadedSearchKB=true;", true);
        }

        void ChatDetailsLinkButton_Click(object sender, EventArgs e)
        {
            ChatDetailsPanel1.LoadData(TheChat);
            ScriptManager.RegisterStartupScript(this, GetType(), "LoadedDetails", "LoadedDetails=true;", true);
        }

        void ChatCustomDataLinkButton_Click(object sender, EventArgs e)
        {
            ChatCustomFields1.LoadFromChat(TheChat.ChatID);
            ScriptManager.RegisterStartupScript(this, GetType(), "LoadedCustomData", "LoadedCustomData=true;", true);

            // After the custom fields load, focus moves to their first text box, if they have one.
            var databoundControl = ChatCustomFields1.FirstTextBoxObject;
            if (databoundControl != null)
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "LoadedCustomData_Focus", "document.getElementById('" + databoundControl.ClientID + "').focus();", true);
            }
        }

        /// <summary>
        /// Shows and/or hides buttons
        /// </summary>
        private void ShowOrHideButtons()
        {
            // A deleted chat hides all four action icons, including push-page, whatever the user's
            // rights.
            if (TheChat.IsDeleted)
            {
                AddNoteIcon.Visible = false;
                TakeOwnershipIcon.Visible = false;
                EndChatIcon.Visible = false;
                PushPageIcon.Visible = false;
                return;
            }

            AddNoteIcon.Visible = CanAddNote();
            TakeOwnershipIcon.Visible = CanTakeOwnership();
            // Ending is offered only while the chat still has an active session.
            EndChatIcon.Visible = IsActiveSession;
        }

        /// <summary>
        /// Uses the live session's user and group when one exists and falls back to the stored chat
        /// only when both are zero. For example, if the session user is 5, the session group is 3
        /// and the current user 7 belongs to group 3, the result is true. It is false if user 7 is
        /// already the owner or belongs to no matching group.
        /// </summary>
        private bool CanTakeOwnership()
        {
            int currentAssignedUserID = 0;
            int currentAssignedGroupID = 0;
            if (IsActiveSession)
            {
                // The owner of an active chat cannot take it again.
                if (TheChat.UserID == UserHelper.ManagementUser.UserID)
                    return false;
                ChatSession activeSession = ChatManager.GetSessionByNumber(ChatNumber);
                if (activeSession != null)
                {
                    currentAssignedGroupID = activeSession.GroupID;
                    currentAssignedUserID = activeSession.UserID;
                }
            }
            if (currentAssignedUserID == 0 && currentAssignedGroupID == 0 && TheChat != null)
            {
                currentAssignedUserID = TheChat.UserID;
                currentAssignedGroupID = TheChat.GroupID;
            }
            
            //User is already assigned
            if (currentAssignedUserID == UserHelper.ManagementUser.UserID)
                return false;

            //Check if user has group
            foreach (GroupEntity userGroup in GroupCache.GetByUser(UserHelper.ManagementUser.UserID))
            {
                if (currentAssignedGroupID == userGroup.GroupID)
                    return true;
            }
            return false;
        }

        private bool CanAddNote()
        {
            // System administrators can always add notes, and other users need the chat's group
            // among their admin groups or member groups.
            if (UserHelper.ManagementUser.IsSysAdmin)
                return true;

            // -1 marks no group found yet. A session group of 0 counts as found, so it is not
            // replaced by the stored chat's group.
            int currentAssignedGroupID = -1;
            if (IsActiveSession)
            {
               ChatSession activeSession=  ChatManager.GetSessionByNumber(ChatNumber);
               if (activeSession != null)
               {
                   currentAssignedGroupID = activeSession.GroupID;
               }
            }
            if (currentAssignedGroupID == -1 && TheChat != null)
            {
                currentAssignedGroupID = TheChat.GroupID;
            }
            // Stays -1 only when there is no active session and no chat, and then no note can be
            // added.
            if (currentAssignedGroupID == -1)
                return false;

            //Check if user has admin.
            foreach (UserInGroupEntity userGroup in UserInGroupCache.GetAdminGroupsByUser(UserHelper.ManagementUser.UserID))
            {
                if (currentAssignedGroupID == userGroup.GroupID)
                    return true;
            }

            //Check if user has group
            foreach (GroupEntity userGroup in GroupCache.GetByUser(UserHelper.ManagementUser.UserID))
            {
                if (currentAssignedGroupID == userGroup.GroupID)
                    return true;
            }

            return false;
        }

        public string HeaderPanelClientID
        {
            get
            {
                return ((InnerPreview)Master).HeaderPanelClientID;
            }
        }

        void EndChatIcon_Click(object sender, EventArgs e)
        {
            // The close event is logged against a freshly loaded chat before the session is
            // closed.
            var currenChat = ChatEntity.GetFromNumber(ChatNumber);
            ChatEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.Chat_ClosedByAgent, currenChat, UserHelper.ManagementUser.UserID, InterfaceUsedTypes.AgentWebInterface);
            ChatManager.CloseSession(UserHelper.ManagementUser.UserID, ChatNumber);
            EndChatIcon.Visible = false;
            PushPageIcon.Visible = false;
            // Disables the client typing area at once, since the session is now closed.
            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "DisableTyping", "DisableTypingArea();", true);
        }

        /// <summary>
        /// Takes ownership of the given chat.
        /// </summary>
        void TakeOwnershipIcon_Click(object sender, EventArgs e)
        {
            // The previous owner is read before TakeOwnership runs, so the system message can name
            // both the old and the new owner.
            ChatSession activeSession = ChatManager.GetSessionByNumber(ChatNumber);
            int currentAssignedUserID = 0;
            if (activeSession != null)
            {
                currentAssignedUserID = activeSession.UserID;
            }
            else if (TheChat != null)
            {
                currentAssignedUserID = TheChat.UserID;
            }
            ChatHelper.TakeOwnership(ChatNumber, UserHelper.ManagementUser.UserID, InterfaceUsedTypes.AgentWebInterface);
            TakeOwnershipIcon.Visible = false;
            ChatEntry chatEntry = GetTakeOwnerShipChatEntry(currentAssignedUserID, UserHelper.ManagementUser.UserID);
            // Posts the ownership message into the chat as an agent entry, visible only to agents
            // because of the entry's view restriction.
            ChatManager.SubmitChatEntry(UserHelper.ManagementUser.UserID, "", ChatNumber, chatEntry, ChatParticpantType.Agent);

            // TheChat is read again after the ownership change, so the UserID sent to the client
            // is the new owner's.
            TheChat = ChatEntity.GetFromNumber(ChatNumber);
            if (TheChat != null)
            {
                ChatDetailsPanel1.LoadData(TheChat);
                ChatInterface1.OriginalUserID = TheChat.UserID;
                Page.ClientScript.RegisterStartupScript(GetType(), "ChatCurrentUserIDUpdate",
                       "currentUserID = " + TheChat.UserID + ";", true);
            }

            // Asks the opener window's chat grid to refresh, so it shows the new owner.
            string currentsScript = "AgentChat_RefreshOpenerGrid();";
            Page.ClientScript.RegisterStartupScript(GetType(), "OwnershipRefreshOpenerGrid", currentsScript, true);
        }

        /// <summary>
        /// Sends a signal to grab a new chat instance and reload the data
        /// </summary>
        void FullRefreshLinkButton_Click(object sender, EventArgs e)
        {
            // Reloads a fresh chat and refills the custom fields, conversation, details and
            // tickets. TheChat itself is left unchanged, and an unknown chat number makes the
            // refresh do nothing.
            using(new DataLayerImpersonate())
            { 
              ChatEntity refreshedChat = ChatEntity.GetFromNumber(ChatNumber);

              if(refreshedChat == null)
                return;

              ChatCustomFields1.LoadFromChat(refreshedChat.ChatID);
              ChatInterface1.LoadChat(ChatNumber, IsQueue);
              ChatDetailsPanel1.LoadData(refreshedChat);
              ChatRelatedTickets1.LoadData(refreshedChat);
            }
        }

        private ChatEntry GetTakeOwnerShipChatEntry(int oldUserID, int newUserID)
        {
            var oldUser = UserCache.GetByUserID(oldUserID);
            var newUser = UserCache.GetByUserID(newUserID);
            string newUserName = newUser.DisplayNameForChat;
            // An old user id that is not in the user cache, such as 0 for a chat with no owner, is
            // shown as the Queue label.
            string oldUserName = oldUser == null ? GlobalStrings.Queue : oldUser.DisplayNameForChat;
            string message = string.Format(
                Strings.Chat.frmChatPreview.ChatOwnershipTaken,
                newUserName, oldUserName);
			ChatEntry takeOwnerShipChatEntry = new ChatEntry("", message, ChatMessageEntity.ChatSenderTypes.FromSystem);
			takeOwnerShipChatEntry.viewRestriction = ChatViewRestriction.Agent;
            return takeOwnerShipChatEntry;
        }
    }
}
