using System;
using System.Web.UI;
using BridaNix.HelperClasses.Chat;
using BridaNix.HelperClasses.ChatChannels;
using Telerik.Web.UI;
using EvbeDex.MasterPages.V5;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.HelperClasses;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.UserControls;
using BridaNix.MRS.UserControls.ChatControls;
using RadTab = Telerik.Web.UI.RadTab;

namespace BridaNix.MRS.Chat
{
	public partial class frmAgentChat : CustomPage
	{
		#region Fields

		private string ChatNumber = string.Empty;
		private bool IsActiveChat;
		private ChatEntity TheChat;

		#endregion

		#region Properties

		/// <summary>
		/// IsActiveChat is formatted as "True" or "False", not lowercased. For example:
		/// chatnum=1001&amp;bulk=false&amp;active=True.
		/// </summary>
		public string TransferQS => string.Format("chatnum={0}&bulk=false&active={1}", ChatNumber, IsActiveChat);

		/// <summary>
		/// Chat ID for current chat - Used for file transfers
		/// </summary>
		public int ChatId => TheChat.ChatID;


		/// <summary>
		/// Gets the current chat number
		/// </summary>
		public string TheChatNumber => ChatNumber;

		public string AgentChatUrl
		{
			get
			{
				// Only the exact, case-sensitive value "true" counts as popup mode. This rule
				// holds for every popup check on this page.
				string popup = Request.QueryString["popup"] == "true" ? "&popup=true" : string.Empty;
				return WebPath.VirtualAppPath + "Chat/frmAgentChat.aspx?chatNumber=" + TheChat.ChatNumber + popup;
			}
		}

		#endregion

		public System.Web.UI.WebControls.TextBox txtReply
		{
			get { return ChatInterface1.TxtReply; }
		}

		/// <summary>
		/// Page initialization
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e)
		{
            FullRefreshLinkButton.Click += FullRefreshLinkButton_Click;
			TabStrip.MultiPageID = MP1.UniqueID;
			EndChatIcon.Click += EndChatIcon_Click;
			TakeOwnershipIcon.Click += TakeOwnershipIcon_Click;
			MapLinkButton.Click += MapLinkButton_Click;
			ChatDetailsLinkButton.Click += ChatDetailsLinkButton_Click;
			ChatCustomDataLinkButton.Click += ChatCustomDataLinkButton_Click;
			ChatSearchKBLinkButton.Click += ChatSearchKBLinkButton_Click;
			NotesLinkButton.Click += NotesLinkButton_Click;
			((Inner)Master).HideTitleBar = Request.QueryString["popup"] == "true"; // hide the title bar if we are in a popup.
			btnGetAssistance.Click += btnGetAssistance_Click;
			TransferIcon.Click += TransferIcon_Click;
			base.OnInit(e);		
		}

		protected void TransferIcon_Click(object sender, EventArgs e)
		{
			// bool.ToString gives "True"/"False", so it is lowercased to match a JavaScript
			// literal. For example, popup=true renders ShowTransferRadWindow('true');.
			string scriptKey = "ShowTransferRadWindow('" + (Request.QueryString["popup"] == "true").ToString().ToLowerInvariant() + "');";
			ScriptManager.RegisterClientScriptBlock(this, GetType(), "Transfer", scriptKey, true);
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			tabMap.Visible = GlobalSettings.Settings.DB_MapsEnabled;
			tabCustomData.Visible = Global.Settings.CustomFieldsExist;
			((Inner)Master).ShouldPadContents = false;//We turn this off because when we don't, there is a race condition and the code in the main version may run twice
			btnGetAssistance.Visible = HasEnterpriseFunctionality;
			BridaNix.HelperClasses.STRadHelper.Setup(RadWindowManager1, Page);

			ChatNumber = Request.QueryString["chatNumber"];
			// This is null when no chat matches the number.
			TheChat = ChatEntity.GetFromNumber(ChatNumber);
			// Activity is taken from the live chat session, not from the stored chat record.
			IsActiveChat = ChatManager.IsActiveSession(ChatNumber);
				
			Title = string.Format(Data.Strings.Chat.frmAgentChat.Title, ChatNumber);
			PushPageIcon.Visible = false;
			if (UserHelper.ManagementUser.UserData != null && IsActiveChat) //If the user is active
			{
				PushPageIcon.Visible = UserSettingsCache.GetBoolSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.EnablePagePushing);
			}
		
			if (!IsPostBack)
			{
				InitializeControls();

				// this approach allows us to load the default map location (which is specified inside of the update panel inside of the map control)
				MapLinkButton_Click(this, null);

				//Store the original chat owner so we can check if we ever need to change owners
				ChatInterface1.OriginalUserID = TheChat.UserID;
				// Exposes the current owner to client script as currentUserID.
				// TakeOwnershipIcon_Click rewrites it under the same key.
				Page.ClientScript.RegisterStartupScript(GetType(), "ChatCurrentUserIDUpdate", "currentUserID = " + TheChat.UserID + ";", true);	
			}

            // LoadChat runs inside a DataLayerImpersonate scope, which ends when the using block
            // exits.
            using (new DataLayerImpersonate())
			{
				LoadChat();
			}
            if(TheChat!=null)
                ChatKBSearch1.Initialize(TheChat.DepartmentID);

			//set the close window handlers based on the chat status
            SetCloseWindowActions(IsActiveChat);
		}

		/// <summary>
		/// Sets the close button handler based on the page mode
		/// </summary>
		/// <param name="isActive"></param>
        private void SetCloseWindowActions(bool isActive)
		{
			// this is a popup
			if (Request.QueryString["popup"] == "true")
			{
				CloseWindowIcon.ResourceIDGlobal = "ButtonBar_Close";
				if (isActive)
				{
					// While the chat is active, closing first shows the live-chat confirmation.
					// The popup variant passes popup=true on to it.
					CloseWindowIcon.ClientSideScriptOnClick = "ShowGenericRadWindow('" + WebPath.VirtualAppPath + "UserControls/Popups/frmConfirmation.aspx?popup=true&type=livechat', 200, 350, null);";
				}
				else
				{
					CloseWindowIcon.ClientSideScriptOnClick = "window.close();";
				}
				
				// the post chat close button cannot be a confirmation box
				PostChatCloseIcon.ClientSideScriptOnClick = "window.close();";
				
			}
			else // this is not a popup
			{
				CloseWindowIcon.ResourceIDGlobal = "ButtonBar_Cancel";

				if (isActive)
				{
					CloseWindowIcon.ClientSideScriptOnClick = "ShowGenericRadWindow('" + WebPath.VirtualAppPath + "UserControls/Popups/frmConfirmation.aspx?type=livechat', 200, 350, null);";
				}
				else
				{
					// When the chat is not active outside a popup, closing navigates back to the
					// chat list with no confirmation.
					CloseWindowIcon.NavigateURL = "frmChats.aspx?lastview=1";
				}

				// the post chat close button cannot be a confirmation box
				PostChatCloseIcon.ClientSideScriptOnClick = "window.location.href='frmChats.aspx?lastview=1';";
			}

		}

		/// <summary>
		/// Get assistance from any users invited to this particular chat
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btnGetAssistance_Click(object sender, EventArgs e)
		{
			if (TheChat != null)
			{
				// An empty chat number opens no invite window.
				if (TheChat.ChatNumber.Length > 0)
				{
					ScriptManager.RegisterClientScriptBlock(Page, GetType(), "OpenInviteWindow", "parent." + ChatChannelScriptHelper.GetInvitePopupScript(ChatChannelInviteEntity.InvitationTypes.ChatRelated, TheChat.ChatNumber), true);
				}
			}
		}

		private void NotesLinkButton_Click(object sender, EventArgs e)
		{
			// The notes link reuses the details loader, since the notes viewer itself is loaded in
			// LoadChat on every request.
			ChatDetailsLinkButton_Click(sender, e);
		}

		/// <summary>
		/// load the map for this chat
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MapLinkButton_Click(object sender, EventArgs e)
		{
			Map.LoadData(TheChat.CustomerIP);
			// STSetupMap is called only if the client page defines it, and only after a one-second
			// delay.
			ScriptManager.RegisterStartupScript(this, GetType(), "LoadedMap", "LoadedMap=true; if (self.STSetupMap) setTimeout('STSetupMap();',1000);", true);
		}

		private void InitializeControls()
		{
			TabStrip.SelectedIndex = 0;
			MP1.SelectedIndex = 0;
			// These visibilities are set only on first load, in InitializeControls.
			TakeOwnershipIcon.Visible = CanTakeOwnership();
			AddNoteIcon.Visible = CanAddNote();
			EndChatIcon.Visible = IsActiveChat;
		}

		/// <summary>
		/// Lazy load the chat based on the selected tab
		/// </summary>
		private void LoadChat()
		{
			if (!IsPostBack)
			{
				//See if any of the pre-loaded setting are applicable and load from there
				var preLoadAll = UserSettingsCache.GetBoolSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.UseAjaxTabLoading, true);
				// The UseAjaxTabLoading setting defaults to true. When it is false, the details,
				// KB and custom data tabs are filled up front by calling their handlers directly.
				// Otherwise each tab waits for its own link button.
				if (!preLoadAll)
				{
					ChatDetailsLinkButton_Click(this, null);
					ChatSearchKBLinkButton_Click(this, null);
					ChatCustomDataLinkButton_Click(this, null);
				}
			}
			// Notes are reloaded on every request, including postbacks, regardless of which tab is
			// selected.
			ChatViewerNotes1.LoadData(TheChat, 0, new[] { default(ChatViewer.VisibilityFlags), ChatViewer.VisibilityFlags.Resolutions });
			ChatRelatedTickets1.LoadData(TheChat);
			ChatInterface1.LoadChat(ChatNumber, false);
		}

		private void ChatSearchKBLinkButton_Click(object sender, EventArgs e)
		{
			ChatKBSearch1.FillKBSearch(TheChat);
			// Each tab loader registers a client flag like this one so client script can tell the
			// tab has already been filled.
			ScriptManager.RegisterStartupScript(this, GetType(), "LoadedSearchKB", "LoadedSearchKB=true;", true);
		}

		private void ChatDetailsLinkButton_Click(object sender, EventArgs e)
		{
			ChatDetailsPanel1.LoadData(TheChat);
			ScriptManager.RegisterStartupScript(this, GetType(), "LoadedDetails", "LoadedDetails=true;", true);
		}

		private void ChatCustomDataLinkButton_Click(object sender, EventArgs e)
		{
            ChatCustomFields1.LoadFromChat(TheChat.ChatID);
            ScriptManager.RegisterStartupScript(this, GetType(), "LoadedCustomData", "LoadedCustomData=true;", true);
		}

		/// <summary>
		/// Checks to see if the current user can take ownership of the chat
		/// </summary>
		/// <returns></returns>
		private bool CanTakeOwnership()
		{
			// don't try to take ownership of your own chat, you already have (duh).
			if (TheChat.UserID == UserHelper.ManagementUser.UserID)
				return false;

			// Ownership can be taken only by a user in the chat's group who is not already the
			// owner.
			var userGroups = GroupCache.GetByUser(UserHelper.ManagementUser.UserID);
			foreach (GroupEntity groupEntity in userGroups)
			{
				if (TheChat.GroupID == groupEntity.GroupID)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Checks to see if the current user can add a chat note to this entry.
		/// </summary>
		/// <returns></returns>
		private bool CanAddNote()
		{
			// A system admin, an admin of the chat's group, or a member of that group may add a
			// note.
			if (UserHelper.ManagementUser.IsSysAdmin)
				return true;

			// users can add a chat note if:
			// they are an admin of the group that the chat is in.
			var adminGroups = UserInGroupCache.GetAdminGroupsByUser(UserHelper.ManagementUser.UserID);
			foreach (UserInGroupEntity uEntity in adminGroups)
			{
				if (TheChat.GroupID == uEntity.GroupID)
					return true;
			}
			// OR
			// they belong to the group that the chat is in.
			var userGroups = GroupCache.GetByUser(UserHelper.ManagementUser.UserID);
			foreach (GroupEntity groupEntity in userGroups)
			{
				if (TheChat.GroupID == groupEntity.GroupID)
					return true;
			}

			return false;
		}

        private void FullRefreshLinkButton_Click(object sender, EventArgs e)
        {
            ChatEntity chat;
            using (new DataLayerImpersonate())
            {
                chat = ChatEntity.GetFromNumber(ChatNumber);
                // If the chat can no longer be found, nothing is refreshed. TheChat is not updated
                // by this refresh.
                if (chat == null) return;

                ChatCustomFields1.LoadFromChat(chat.ChatID);
                ChatInterface1.LoadChat(ChatNumber, false);
                ChatKBSearch1.Initialize(chat.DepartmentID);
                ChatKBSearch1.FillKBSearch(chat);
                ChatDetailsPanel1.LoadData(chat);
                ChatRelatedTickets1.LoadData(chat);
            }

        }

		private void EndChatIcon_Click(object sender, EventArgs e)
		{
			// The chat is re-read by number rather than taken from TheChat. The end event is
			// logged before the session is closed.
			var chat = ChatEntity.GetFromNumber(ChatNumber);
			ChatEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.Chat_Ended, chat, UserHelper.ManagementUser.UserID, InterfaceUsedTypes.AgentWebInterface);
			ChatManager.CloseSession(UserHelper.ManagementUser.UserID, ChatNumber);
			EndChatIcon.Visible = false;
			PushPageIcon.Visible = false;

			// turn off typing
			ScriptManager.RegisterClientScriptBlock(Page, GetType(), "DisableTyping", "DisableTypingArea();", true);

			// Once the chat has ended, the close buttons switch to their inactive behaviour, so
			// closing no longer asks for confirmation.
			SetCloseWindowActions(false);
		}

		private void TakeOwnershipIcon_Click(object sender, EventArgs e)
		{
			var sessionCheck = ChatManager.GetSessionByNumber(ChatNumber);
			int oldUserID = 0;
			// The live session's owner takes precedence over the stored chat's owner. If there is
			// neither a session nor a chat, oldUserID stays 0.
			if (sessionCheck != null)
			{
				// this is an active chat (Get old user from cache)
				oldUserID = sessionCheck.UserID;
				
			} else if (TheChat != null) 
			{
				// this is not an active chat (Get old user from databse).
				oldUserID = TheChat.UserID;
			}

            // The previous owner must be read before this call, because taking ownership replaces
            // the owner that the session and the stored chat report.
            ChatHelper.TakeOwnership(ChatNumber, UserHelper.ManagementUser.UserID, InterfaceUsedTypes.AgentWebInterface);
			TakeOwnershipIcon.Visible = false;
			var chatEntry = GetTakeOwnerShipChatEntry(oldUserID, UserHelper.ManagementUser.UserID);
			ChatManager.SubmitChatEntry(UserHelper.ManagementUser.UserID, string.Empty, ChatNumber, chatEntry, ChatParticpantType.Agent);

			// its possible that the chat has ended since the ownership
			// was taken. The above line won't receive a session because its
			// not an active session.
			TheChat = ChatEntity.GetFromNumber(ChatNumber);
			// The chat is re-read so that it carries the new owner. OriginalUserID and the
			// client's currentUserID are reset to that owner, just as on first load.
			if (TheChat != null)
			{
				ChatDetailsPanel1.LoadData(TheChat);

				ChatInterface1.OriginalUserID = TheChat.UserID;
				Page.ClientScript.RegisterStartupScript(GetType(), "ChatCurrentUserIDUpdate", "currentUserID = " + TheChat.UserID + ";", true);
			}

			string refreshCallback = "AgentChat_RefreshOpenerGrid();";
			Page.ClientScript.RegisterStartupScript(GetType(), "OwnershipRefreshOpenerGrid", refreshCallback, true);
		}

		private ChatEntry GetTakeOwnerShipChatEntry(int oldUserID, int newUserID)
		{
			// community message body
			var oldUser = UserCache.GetByUserID(oldUserID);
			var newUser = UserCache.GetByUserID(newUserID);
			var msgBody = string.Format(Data.Strings.Chat.frmAgentChat.ChatOwnershipTaken, newUser.DisplayNameForChat, oldUser.DisplayNameForChat);
			// The ownership notice is restricted to agent view. The format arguments are the new
			// owner's name first, then the old owner's name.
			return new ChatEntry(string.Empty, msgBody, ChatMessageEntity.ChatSenderTypes.FromAgent) { viewRestriction = ChatViewRestriction.Agent };
		}
	}
}
