/*
 * Serves the agent chat channel page. It resolves a channel from the channelId query value, checks
 * the current agent's access and the channel's state, and then shows either the live conversation
 * with agent grids or a read-only history view. OnInit wires the button and timer handlers and
 * redirects home when the feature is off. Page_Load then takes the first matching branch: missing
 * channel, unauthenticated user, no access, unavailable channel, or first load. The channel is
 * cached in _ChatChannel for the request, while Self is fetched again on every read and saved
 * after each join or leave.
 */
using System;
using System.Web.UI;
using EvbeDex.MasterPages.V5;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.ChatChannels;
using BridaNix.HelperClasses.Tracking;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.UserControls.ChatControls;
using BridaNix.MRS.UserControls.ChatChannelControls;
using Telerik.Web.UI;

namespace BridaNix.MRS.Chat.Channel
{
  public partial class frmChatChannel : CustomPage
  {
    #region Fields
    /// <summary>
    /// Per-request cache behind ChatChannel; a failed lookup leaves it null, so each later read
    /// parses the query string and queries again.
    /// </summary>
    private ChatChannelEntity _ChatChannel;
    #endregion Fields

    #region Properties

    /// <summary>
    /// Looked up again on every read, with no caching; null when the user has no tracking item,
    /// which IsUnavailable counts as unavailable.
    /// </summary>
    public AgentTrackingItem Self
    {
      get
      {
        return AgentTrackingItemList.Get(UserHelper.CurrentUser.UserID);
      }
    }

    public ChatChannelEntity ChatChannel
    {
      get
      {
        if (_ChatChannel != null)
          return _ChatChannel;

        ChatChannelEntity chatChannel = null;
        int channelId = -1;
        string chatChannelIdString = Request.QueryString["channelId"] ?? string.Empty;

        // A missing, empty or non-numeric channelId such as "abc" leaves chatChannel null rather
        // than throwing.
        if (!string.IsNullOrEmpty(chatChannelIdString) && int.TryParse(chatChannelIdString, out channelId))
        {
          chatChannel = ChatChannelEntity.Get(channelId);
        }

        _ChatChannel = chatChannel;
        return _ChatChannel;
      }
    }


    public string SearchRowClientID
    {
      get
      {
        // The cast throws InvalidCastException if the page runs under a different master type.
        return ((EvbeDex.MasterPages.V5.Inner)Master).SearchRowClientID;
      }
    }

    public ChatChannelInviteEntity.InvitationTypes InvitationType
    {
      // Always Public, whatever the channel's kind.
      get { return ChatChannelInviteEntity.InvitationTypes.Public; }
    }

    public string VPath
    {
      get { return EvbeDex.Web.WebPath.VirtualAppPath; }
    }

    public bool IsUnavailable
    {
      // Dereferences ChatChannel, so it may only be read once the channel has resolved; a null
      // Self counts the same as a deleted, inactive or disabled channel.
      get { return ChatChannel.IsDeleted || ChatChannel.IsInactive || !ChatChannel.IsEnabled || Self == null; }
    }

    #endregion Properties

    #region Methods

    #region Public
    #endregion Public

    #region Protected
    /// <inheritdoc />
    protected override void OnInit(EventArgs e)
    {
      // Handlers are attached in OnInit, before postback events are raised, so clicks and timer
      // ticks reach them on the same request.
      btnInvite.Click += btnInvite_Click;
      btnLeave.Click += btnLeave_Click;

      tmrChannelRefresher.Tick += tmrChannelRefresher_Tick;
      btnGo.Click += btnGo_Click;
      btnClear.Click += btnClear_Click;
      btnRefresh.Click += btnRefresh_Click;

      // IsEnabled resolves ChatChannel itself, so a bad channelId also redirects here, before
      // Page_Load runs.
      if (!HasEnterpriseFunctionality || !IsEnabled())
      {
        Response.Redirect(EvbeDex.Web.WebPath.VirtualAppPath + "Default.aspx");
      }

      base.OnInit(e);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
      ((EvbeDex.MasterPages.V5.Inner)Master).HideTitleBar = true;
      ((EvbeDex.MasterPages.V5.Inner)Master).ShouldPadContents = false;

      TabStrip.MultiPageID = MP1.UniqueID;
      STRadHelper.Setup(RadWindowManager1, Page);
      STRadHelper.Setup(RadStartDateTime, Page);
      STRadHelper.Setup(RadEndDateTime, Page);

      // Binds the online agents grid's context menu to the invite button.
      HG2ContextMenu.CreateMenu(OnlineAgentsGrid1.HG, null, btnInvite);

      // Lets the pickers accept any date, so history can reach back to the channel's creation
      // time.
      RadStartDateTime.MinDate = DateTime.MinValue;
      RadEndDateTime.MaxDate = DateTime.MaxValue;

      // Double-clicking an online agent row posts back as btnInvite, so btnInvite_Click handles
      // it.
      OnlineAgentsGrid1.DoubleClickAction = Page.ClientScript.GetPostBackEventReference(btnInvite, string.Empty);

      // The branches are tested in order, so each later branch may assume the earlier checks
      // passed; for example, the IsUnavailable branch runs only for an authenticated user who has
      // access.
      if (ChatChannel == null)
      {
        Response.Redirect(EvbeDex.Web.WebPath.VirtualAppPath + "Default.aspx");
      }
      else if (!UserHelper.CurrentUser.IsAuthenticated)
      {
        // Short-lived channels get the instant message wording and other channels the chat room
        // wording.
        LoadReadOnlyMode(ChatChannel.IsShortLivedChannel ? GlobalStrings.InstantMessageInsufficientPermissions : GlobalStrings.ChatRoomInsufficientPermissions);
      }
      else if (!ChatChannelHelper.HasAccess(ChatChannel.ChatChannelID, UserHelper.CurrentUser.UserID))
      {
        LoadReadOnlyMode(ChatChannel.IsShortLivedChannel ? GlobalStrings.InstantMessageInsufficientPermissions : GlobalStrings.ChatRoomInsufficientPermissions);

        AgentChannelParticipation participation = new AgentChannelParticipation();

        // An agent who has lost access but is still recorded as a participant is removed, and the
        // change is saved.
        if (Self != null && Self.TryGetParticipation(ChatChannel.ChatChannelID, out participation))
        {
          Self.LeaveChannel(ChatChannel.ChatChannelID);
          Self.Save();
        }
      }
      else if (IsUnavailable)
      {
        try
        {
          // An empty message gives the read-only layout without a failure banner.
          LoadReadOnlyMode(string.Empty);

          AgentChatHistoryInterface1.SetView(AgentChatHistoryInterface.ViewType.NoItems);

          if (ChatChannel.IsShortLivedChannel)
          {
            // The pickers are empty here, so GenerateTranscript falls back to MinValue and
            // MaxValue and shows the whole conversation; PUP.Update pushes the history panel out
            // on a partial postback.
            GenerateTranscript(DateTime.MinValue, DateTime.MaxValue);
            PUP.Update();
          }
          // Makes the transcript and history icon areas visible on the client.
          ClientScript.RegisterStartupScript(GetType(), "ShowSearch",
            "$('#TranscriptIconArea').css('display', '');$('#HistoryIconArea').css('display', '');",
            true);

          AgentChannelParticipation participation = new AgentChannelParticipation();
          if (Self.TryGetParticipation(ChatChannel.ChatChannelID, out participation))
          {
            Self.LeaveChannel(ChatChannel.ChatChannelID);
            Self.Save();
          }
        }
        catch
        {
        }
      }
      else if (!IsPostBack)
      {
        // Runs only on the first request; InitializeControls loads the default history before the
        // agent joins.
        InitializeControls();

        AgentChannelParticipation participation = new AgentChannelParticipation();
        // Joins only when no participation exists yet, so reloading the page does not join twice.
        if (!Self.TryGetParticipation(ChatChannel.ChatChannelID, out participation))
        {
          Self.JoinChannel(ChatChannel.ChatChannelID);
          Self.Save();
        }

        InitialLoadChat();
      }

      if (ChatChannel != null)
      {
        if (ChatChannel.IsShortLivedChannel)
        {
          Title = GlobalStrings.InstantMessage;
        }
        else
        {
          Title = GlobalStrings.ChatChannel + " - " + ChatChannel.ChatChannelName;
        }
      }
      else
      {
        Title = GlobalStrings.ChatChannel;
      }

      // Null when the portal query value is absent.
      bool? portal = Request.QueryBool("portal");

      // The popup URL carries the channel id and adds portal=true only when the query had portal
      // set true, for example "...?chatchannelid=42&portal=true".
      btnTranscript.ClientSideScriptOnClick = string.Format("window.open('{0}Chat/Channel/frmChatChannelTranscript.aspx?chatchannelid={1}{2}', " +
        "'channeltranscript', 'width=700,height=600,resizable=yes,scrollbars=yes,status=yes');", EvbeDex.Web.WebPath.VirtualAppPath, ChatChannel.ChatChannelID, portal.HasValue && portal.Value ? "&portal=true" : "");
    }

    protected void btnInvite_Click(object sender, EventArgs e)
    {
      if (ChatChannel == null)
        return;

      // Access is checked again on each click, because the earlier check ran on an earlier
      // request.
      if (!ChatChannelHelper.HasAccess(ChatChannel.ChatChannelID, UserHelper.CurrentUser.UserID))
      {
        return;
      }

      foreach (int agentId in OnlineAgentsGrid1.HG.CheckedRowIntegers)
      {
        AgentTrackingItem agent = AgentTrackingItemList.Get(agentId);

        // The agent has gone offline; a failure message is set, but the remaining checked agents
        // are still processed.
        if (agent == null)
        {
          ResultFailure = GlobalStrings.NoLongerAvailable;
          continue;
        }

        // Short-lived channels first grant the invitee permission, so the HasAccess test below
        // passes for them; other channels invite only agents who already have access.
        if (ChatChannel.IsShortLivedChannel)
        {
          ChatChannelHelper.CreateChannelPermission(ChatChannel.ChatChannelID, agentId);
        }

        if (ChatChannelHelper.HasAccess(ChatChannel.ChatChannelID, agentId))
        {
          ChatChannelInviteEntity invite = new ChatChannelInviteEntity
            {
              UserID_From = UserHelper.CurrentUser.UserID,
              UserID_To = agentId,
              DateIssuedUTC = DateTime.UtcNow,
              DateRespondedUTC = null,
              InvitationMessage = string.Empty,
              RelatedChatNumber = string.Empty,
              RelatedTicketNumber = string.Empty,
              ChatChannelID = ChatChannel.ChatChannelID,
              InviteType = (int)ChatChannelInviteEntity.InvitationTypes.Public,
              InviteStatus = (int)ChatChannelInviteEntity.InviteStatusTypes.Sent,
              IsAutoPopup = true
            };

          // Saved before queuing, so ChatChannelInviteID holds the stored id handed to the agent's
          // queue.
          invite.Save();

          agent.InviteToChannel(new AgentInvitationQueueItem
          {
            ChatChannelID = ChatChannel.ChatChannelID,
            ChatChannelInviteID = invite.ChatChannelInviteID
          });
        }
      }

      // Refreshes the grids and the counts in the tab captions after the invites.
      GenerateGrids();
    }

    protected void btnLeave_Click(object sender, EventArgs e)
    {
      try
      {
        // A previewing agent is not a participant, so nothing is removed for them.
        if (!Self.IsPreview(ChatChannel.ChatChannelID))
        {
          Self.LeaveChannel(ChatChannel.ChatChannelID);
          Self.Save();

          // When the last agent leaves a short-lived channel that is still active, the channel is
          // closed; persistent rooms stay open even when empty.
          if (AgentTrackingItemList.GetCurrent(AgentTrackingItemList.SearchType.Inner, ChatChannel.ChatChannelID).Count == 0 &&
            ChatChannel.IsShortLivedChannel && !ChatChannel.IsInactive)
          {
            ChatChannelEntity.CloseChatChannel(ChatChannel.ChatChannelID);
          }
        }
      }
      catch
      {
      }

      // Registered even when leaving throws, so the window closes either way.
      ClientScript.RegisterStartupScript(GetType(), "CloseWindow", "$('#ChatInterfaceArea').css('display', 'none');ClosePopup();window.close();", true);
    }

    /// <summary>
    /// Timer postbacks refresh only the agent grids and their counts.
    /// </summary>
    protected void tmrChannelRefresher_Tick(object sender, EventArgs e)
    {
      GenerateGrids();
    }

    protected void btnClear_Click(object sender, EventArgs e)
    {
      // Resizes the history and scrolls it to the bottom after the partial update; on a first load
      // reached through LoadDefaultHistory, IsPostBack is false and no script is added.
      if (IsPostBack)
      {
        ScriptManager.RegisterClientScriptBlock(Page, GetType(), "ResizeHistory",
                "document.AdditionalResizeEvent(); if (ScrollHistoryToBottom) { ScrollHistoryToBottom(); }", true);
      }

      if (!ChatChannelHelper.HasAccess(ChatChannel.ChatChannelID, UserHelper.CurrentUser.UserID))
      {
        return;
      }

      // With both dates cleared, short-lived channels show their full transcript and rooms show an
      // empty view.
      RadStartDateTime.SelectedDate = null;
      RadEndDateTime.SelectedDate = null;

      if (ChatChannel.IsShortLivedChannel)
      {
        GenerateTranscript(RadStartDateTime.SelectedDate, RadEndDateTime.SelectedDate);
      }
      else
      {
        AgentChatHistoryInterface1.SetView(AgentChatHistoryInterface.ViewType.NoItems);
      }

      GenerateGrids();
    }

    protected void btnGo_Click(object sender, EventArgs e)
    {
      if (IsPostBack)
      {
        ScriptManager.RegisterClientScriptBlock(Page, GetType(), "ResizeHistory",
                "document.AdditionalResizeEvent(); if (ScrollHistoryToBottom) { ScrollHistoryToBottom(); }", true);
      }

      if (!ChatChannelHelper.HasAccess(ChatChannel.ChatChannelID, UserHelper.CurrentUser.UserID))
      {
        return;
      }

      // Persistent rooms need at least one date; a short-lived channel with both pickers empty
      // gets its whole conversation.
      if (!ChatChannel.IsShortLivedChannel)
      {
        if (RadStartDateTime.SelectedDate == null && RadEndDateTime.SelectedDate == null)
        {
          AgentChatHistoryInterface1.SetView(AgentChatHistoryInterface.ViewType.NoItems);
          return;
        }
      }

      GenerateTranscript(RadStartDateTime.SelectedDate, RadEndDateTime.SelectedDate);
    }

    public void GenerateTranscript(DateTime? dtStart, DateTime? dtEnd)
    {
      // The range is taken from the pickers rather than from the parameters; an empty picker
      // leaves an open MinValue or MaxValue bound.
      DateTime start = RadStartDateTime.SelectedDate != null ? RadStartDateTime.SelectedDate.Value : DateTime.MinValue;
      DateTime end = RadEndDateTime.SelectedDate != null ? RadEndDateTime.SelectedDate.Value : DateTime.MaxValue;

      if (RadStartDateTime.SelectedDate != null)
      {
        // Picker values are local time; for example, 10:00 at UTC+2 becomes 08:00 UTC.
        start = RadStartDateTime.SelectedDate.Value.ToUniversalTime();
      }
      else if(IsUnavailable && ChatChannel.IsShortLivedChannel) // If it's unavailable, it should show the entire conversation unless specified otherwise.
      {
        start = DateTime.MinValue;
      }

      if (RadEndDateTime.SelectedDate != null)
      {
        end = RadEndDateTime.SelectedDate.Value.ToUniversalTime();
      }
      else if (IsUnavailable && ChatChannel.IsShortLivedChannel)
      {
        end = DateTime.MaxValue;
      }

      // Only the last 3000 rows in the range are fetched.
      ChatChannelTranscript transcript = new ChatChannelTranscript(ChatChannel.ChatChannelID, false) {StartUTC = start, EndUTC = end, LastRowsToRetrieve = 3000};

      string transcriptData = transcript.Get();

      // A null or empty transcript shows the no-items view instead of an empty history.
      if (string.IsNullOrEmpty(transcriptData))
      {
        AgentChatHistoryInterface1.SetView(AgentChatHistoryInterface.ViewType.NoItems);
      }
      else
      {
        AgentChatHistoryInterface1.SetView(AgentChatHistoryInterface.ViewType.ShowHistory);
        AgentChatHistoryInterface1.FillChatHistory(transcriptData);
      }

      GenerateGrids();
    }

    /// <summary>
    /// False for unauthenticated or non-local users, for a missing channel, or when the setting for
    /// the channel's kind is off: the instant messenger setting for short-lived channels, the chat
    /// rooms setting otherwise.
    /// </summary>
    public bool IsEnabled()
    {
      if (!UserHelper.CurrentUser.IsAuthenticated || !UserHelper.CurrentUser.IsLocalAgent)
      {
        return false;
      }

      if (ChatChannel == null)
      {
        return false;
      }

      if ((ChatChannel.IsShortLivedChannel && !Global.Settings.DB_EnableAgentInstantMessenger) ||
        (!ChatChannel.IsShortLivedChannel && !Global.Settings.DB_EnableAgentChatRooms))
      {
        return false;
      }
      return true;
    }

    protected void btnRefresh_Click(object sender, EventArgs e)
    {
      GenerateGrids();
    }
    #endregion Protected

    #region Internal
    #endregion Internal

    #region Private
    private void InitializeControls()
    {
      TabStrip.SelectedIndex = 0;
      MP1.SelectedIndex = 0;

      // Set up the default history times
      DateTime dtNow = DateTime.UtcNow.ToLocalTime();

      // The default history runs from the channel's creation to now, both in local time, because
      // GenerateTranscript converts picker values to UTC.
      LoadDefaultHistory(ChatChannel != null ? ChatChannel.DateCreatedUTC.ToLocalTime() as DateTime? : null , dtNow as DateTime?);
    }

    private void LoadDefaultHistory(DateTime? dtStart, DateTime? dtEnd)
    {
      RadStartDateTime.SelectedDate = dtStart;
      RadEndDateTime.SelectedDate = dtEnd;

      // Calls the Go handler directly with null arguments to load that history.
      btnGo_Click(null, null);
    }

    private void LoadReadOnlyMode(string errorMessage)
    {
      // Stops the refresh timer, so read-only mode gets no grid postbacks.
      tmrChannelRefresher.Enabled = false;

      if (!string.IsNullOrEmpty(errorMessage))
      {
        ResultFailure = errorMessage;
      }

      // Only the history tab remains, relabelled Conversation, with the multipage set to index 1
      // to match.
      if (TabStrip.Tabs.Contains(tabConversation))
        TabStrip.Tabs.Remove(tabConversation);
      if (TabStrip.Tabs.Contains(tabActiveAgents))
        TabStrip.Tabs.Remove(tabActiveAgents);
      if (TabStrip.Tabs.Contains(tabOnlineAgents))
        TabStrip.Tabs.Remove(tabOnlineAgents);

      tabHistory.Text = GlobalStrings.Conversation;  

      TabStrip.SelectedIndex = 0;
      MP1.SelectedIndex = 1;

      // Pushes the reduced layout out to the client during partial postbacks.
      UpdatePanel3.Update();
      UpdatePanel6.Update();
      UpdatePanel7.Update();
    }

    private void InitialLoadChat()
    {
      ChatInterface1.LoadChat(ChatChannel.ChatChannelID);

      GenerateGrids();
    }

    private void GenerateGrids()
    {
      // The value returned by each grid is shown in parentheses in the tab caption, for example
      // "(3)".
      tabActiveAgents.Text = GlobalStrings.ActiveAgents + " (" + ActiveAgentsGrid1.GenerateGrid(ChatChannel) + ")";
      tabOnlineAgents.Text = GlobalStrings.OnlineAgents + " (" + OnlineAgentsGrid1.GenerateGrid(ChatChannel) + ")";
    }
    #endregion Private

    #endregion Methods
  }
}
