/*
 * Shows one chat channel, chosen by the channelId query string, inside an agent page that wraps a
 * chat interface control and two agent grids. OnInit wires the button and timer handlers and
 * redirects away unless enterprise features are on and IsEnabled passes. Page_Load then picks one
 * mode: read-only for users without access or for an unavailable channel, or a first-request join
 * that loads the chat and grids. The looked-up channel is cached in _ChatChannel for the request.
 * Invite, refresh and timer ticks all end in GenerateGrids, which also writes the agent counts
 * into the tab titles.
 */
using System;
using System.Web;
using System.Web.UI;
using BridaNix.HelperClasses.WhosOn;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using BridaNix.MRS.Chat.Controls;
using EvbeDex.Web;
using BridaNix.HelperClasses.Chat;
using System.Collections.Generic;
using EvbeDex.MasterPages.V5;
using BridaNix.MRS.ChatChannels.Controls;
using EvbeDex.Web.WebControls;

namespace BridaNix.MRS.ChatChannels
{
public class frmChatChannel : CustomPage
{
    /// <summary>
    /// Per-request cache for ChatChannel; a failed lookup leaves it null, so the next access parses
    /// and queries again.
    /// </summary>
    private ChatChannelEntity _ChatChannel;

    protected MenuContext contextMenu;
    protected MenuBar menuBarChatChannel;
    protected MenuItem btnLeave;
    protected MenuItem btnTranscript;
    protected MenuItem btnInvite;
    protected MenuItem btnRefresh;
    protected EvbeDex.HyperControls.HyperTabStrip TabStrip;
    protected EvbeDex.HyperControls.HyperTabItem tabConversation;
    protected EvbeDex.HyperControls.HyperTabItem tabActiveAgents;
    protected EvbeDex.HyperControls.HyperTabItem tabOnlineAgents;
    protected System.Web.UI.Timer tmrChannelRefresher;
    protected EvbeDex.HyperControls.HyperMultiPage MP1;
    protected EvbeDex.HyperControls.HyperPageView PVConversation;
    protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel1;
    protected AgentChatInterface ChatInterface1;
    protected EvbeDex.HyperControls.HyperPageView PVActiveAgents;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected ChatChannelActiveAgentsGrid ActiveAgentsGrid1;
    protected EvbeDex.HyperControls.HyperPageView PVOnlineAgents;
    protected System.Web.UI.UpdatePanel UpdatePanel2;
    protected ChatChannelOnlineAgentsGrid OnlineAgentsGrid1;

    /// <summary>
    /// These pass-through members read from ChatInterface1, not from ChatChannel or the query
    /// string.
    /// </summary>
    public int ChatChannelID
    {
        get
        {
            return ChatInterface1.ChatChannelID;
        }
    }

    public int ParticipantUserID
    {
        get
        {
            return ChatInterface1.ParticipantUserID;
        }
    }

    public string LiveChatInterval
    {
        get
        {
            return ChatInterface1.LiveChatInterval;
        }
    }

    public string APageString(string id)
    {
        return ChatInterface1.PageString(id);
    }

    public string LblChatContent
    {
        get
        {
            return ChatInterface1.LblChatContent;
        }
    }

    public string TxtReply
    {
        get
        {
            return ChatInterface1.TxtReply;
        }
    }

    /// <summary>
    /// Returns the ChatChannel matching the ID in the query string
    /// </summary>
    public ChatChannelEntity ChatChannel
    {
        get
        {
            if (_ChatChannel != null)
                return _ChatChannel;

            ChatChannelEntity val = null;
            int id = -1;
            // A missing parameter becomes empty. For example, "channelId=abc" fails TryParse and
            // yields null, while "channelId=42" calls Get(42).
            string qsId = Request.QueryString["channelId"] ?? string.Empty;

            if (!string.IsNullOrEmpty(qsId)
                && int.TryParse(qsId, out id))
            {
                val = ChatChannelEntityBase.Get(id);
            }

            _ChatChannel = val;

            return _ChatChannel;
        }
    }

    public string SearchRowClientID
    {
        // The cast throws InvalidCastException if the master page is not an Inner.
        get { return ((Inner)Master).SearchRowClientID; }
    }

    public ChatChannelInviteEntity.InvitationTypes InvitationType
    {
        get
        {
            // Returns ChatRoom for every channel, short-lived ones included.
            return ChatChannelInviteEntity.InvitationTypes.ChatRoom;
        }
    }

    public string VPath
    {
        get
        {
            return WebPath.VirtualAppPath;
        }
    }

    /// <summary>
    /// Checks the ChatChannel to see if it should be considered "unavailable"
    /// </summary>
    public bool IsUnavailable
    {
        get
        {
            // Throws if ChatChannel is null; Page_Load redirects before reading it in that case.
            return (ChatChannel.IsDeleted ||
                    ChatChannel.IsInactive ||
                    !ChatChannel.IsEnabled);
        }
    }

    protected override void OnInit(EventArgs e)
    {
        this.btnInvite.Click += new EventHandler(this.btnInvite_Click);
        this.btnLeave.Click += new EventHandler(this.btnLeave_Click);
        this.tmrChannelRefresher.Tick += new EventHandler<EventArgs>(this.tmrChannelRefresher_Tick);
        this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);

        // IsEnabled reads ChatChannel, so the query string is already parsed here.
        // Response.Redirect(string) ends the response, so base.OnInit does not run for rejected
        // users.
        if (!HasEnterpriseFunctionality || !IsEnabled())
            Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");
        

        base.OnInit(e);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Double-clicking an online agent row posts back as btnInvite, so it runs btnInvite_Click
        // for the checked rows.
        OnlineAgentsGrid1.DoubleClickAction = ClientScript.GetPostBackEventReference(btnInvite, string.Empty);
            
        TabStrip.Options.TabChanged = "TabSelected";

        if (ChatChannel == null)
        {
            Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");
            return;
        }
        // Branches are checked in order: unauthenticated, then no access (which also leaves the
        // channel), then unavailable, and only then a first-request join. Postbacks by users with
        // access skip all of them.
        if (!UserHelper.CurrentUser.IsAuthenticated)
        {
            LoadReadOnlyMode(ChatChannel.IsShortLivedChannel ? GlobalStrings.InstantMessageInsufficientPermissions
                                                                : GlobalStrings.ChatRoomInsufficientPermissions);
        }
        else if (!ChatChannelHelper.HasAccess(ChatChannel.ChatChannelID, UserHelper.CurrentUser.UserID))
        {
            LoadReadOnlyMode(ChatChannel.IsShortLivedChannel ? GlobalStrings.InstantMessageInsufficientPermissions
                                                                : GlobalStrings.ChatRoomInsufficientPermissions);
            UserHelper.ManagementUser.UserData.LeaveChannel(ChatChannel.ChatChannelID);
        }
        else if (IsUnavailable)
        {
            try
            {
                LoadReadOnlyMode(string.Empty);
                // The empty message sets no ResultFailure; this script shows the transcript button
                // and history area on the inactive page. Any exception in this block is swallowed.
                ClientScript.RegisterStartupScript(GetType(), "ShowSearch", "$('#" + btnTranscript.ClientID + "').show();$('#HistoryIconArea').css('display', '');", true);
                
                UserHelper.ManagementUser.UserData.LeaveChannel(ChatChannel.ChatChannelID);
            }
            catch { }
        }
        else if (!IsPostBack)
        {
            UserHelper.ManagementUser.UserData.JoinChannel(ChatChannel.ChatChannelID);
            InitialLoadChat();
        }

        if (ChatChannel != null)
        {
            if (ChatChannel.IsShortLivedChannel)
                Title = GlobalStrings.InstantMessage;
            else
                Title = GlobalStrings.ChatChannel + " - " + ChatChannel.ChatChannelName;
        }
        else
        {
            Title = GlobalStrings.ChatChannel;
        }

        // The portal flag is forwarded to the transcript popup. "portal=true" appends
        // "&portal=true", while a missing or false value appends nothing.
        bool? qstrPortal = Request.QueryBool("portal");
        btnTranscript.ClientSideCommand = string.Format("window.open('{0}ChatChannels/frmChatChannelTranscript.aspx?chatchannelid={1}{2}', 'channeltranscript', 'width=700,height=600,resizable=yes,scrollbars=yes,status=yes');",
                WebPath.VirtualAppPath, ChatChannel.ChatChannelID, (qstrPortal.HasValue && qstrPortal.Value) ? "&portal=true" : "");

        // Attaches the invite item as a context menu on the online agents grid.
        contextMenu.CreateContext(OnlineAgentsGrid1.HG, new object[] {
            btnInvite
        });
    }

    protected void btnInvite_Click(object sender, EventArgs e)
    {
        BridaNix.Data.ChatChannelInviteEntity objInvite;

        if (ChatChannel == null)
            return;

        // The inviter must have access to the channel before any invite is made.
        if (!ChatChannelHelper.HasAccess(ChatChannel.ChatChannelID, UserHelper.CurrentUser.UserID))
            return;

        // An inactive agent sets the failure message and is skipped, while the other checked
        // agents are still processed.
        foreach (int intUserID in OnlineAgentsGrid1.HG.CheckedRowIntegers)
        {
            if (!OnlineAgentTracker.IsUserActive(intUserID))
            {
                ResultFailure = GlobalStrings.NoLongerAvailable;
                continue;
            }

            // Add support to "short-lived" channels to automatically add permissions if inviting a user
            if (ChatChannel.IsShortLivedChannel)
                ChatChannelHelper.CreateChannelPermission(ChatChannel.ChatChannelID, intUserID);

            // Users still without access are skipped silently, with no message.
            if (!ChatChannelHelper.HasAccess(ChatChannel.ChatChannelID, intUserID))
                continue;

            objInvite = new ChatChannelInviteEntity();
            objInvite.UserID_From = UserHelper.CurrentUser.UserID;
            objInvite.UserID_To = intUserID;
            objInvite.DateIssuedUTC = System.DateTime.UtcNow;
            // A null response date together with the Sent status marks the invite as not yet
            // answered.
            objInvite.DateRespondedUTC = null;
            objInvite.InvitationMessage = string.Empty;
            objInvite.RelatedChatNumber = string.Empty;
            objInvite.RelatedTicketNumber = string.Empty;
            objInvite.ChatChannelID = ChatChannel.ChatChannelID;
            objInvite.InviteType = (int)BridaNix.Data.ChatChannelInviteEntity.InvitationTypes.ChatRoom;
            objInvite.InviteStatus = (int)BridaNix.Data.ChatChannelInviteEntity.InviteStatuses.Sent;
            objInvite.IsAutoPopup = true;

            objInvite.Save();
        }

        // Rebuilds the grids so the tab counts reflect the invites.
        GenerateGrids();
    }

    protected void btnLeave_Click(object sender, EventArgs e)
    {
        try
        {
            // Leaves the channel first, so the active-agent count below excludes the current user.
            UserHelper.ManagementUser.UserData.LeaveChannel(ChatChannel.ChatChannelID);

            // If this is a "short-lived channel", check to see if it needs to be closed
            List<int> activeAgents = OnlineAgentTracker.ActiveAgentsInChatChannel(ChatChannel.ChatChannelID);
            // A short-lived channel is closed only when nobody remains and it is not already
            // inactive. Exceptions are swallowed so that the close script below is always
            // registered.
            if (activeAgents.Count == 0 && ChatChannel.IsShortLivedChannel && !ChatChannel.IsInactive)
                ChatChannelEntity.CloseChatChannel(ChatChannel.ChatChannelID);
        }
        catch { }

        // ScriptManager registration also works during partial postbacks, where ClientScript
        // startup scripts are not emitted.
        ScriptManager.RegisterStartupScript(this, GetType(), "CloseWindow", "window.close();", true);
    }

    protected void tmrChannelRefresher_Tick(object sender, EventArgs e)
    {
        GenerateGrids();
    }

    protected void btnClear_Click(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            // The resize and scroll script is registered only on postback, before the access
            // check, so it runs even when the grids are not rebuilt.
            ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "ResizeHistory", "document.AdditionalResizeEvent(); if (ScrollHistoryToBottom) { ScrollHistoryToBottom(); }", true);
        }

        if (!ChatChannelHelper.HasAccess(ChatChannel.ChatChannelID, UserHelper.CurrentUser.UserID))
            return;

        GenerateGrids();
    }

    protected void btnGo_Click(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            // Same resize script as btnClear_Click, followed by the same access check.
            ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "ResizeHistory", "document.AdditionalResizeEvent(); if (ScrollHistoryToBottom) { ScrollHistoryToBottom(); }", true);
        }

        if (!ChatChannelHelper.HasAccess(ChatChannel.ChatChannelID, UserHelper.CurrentUser.UserID))
            return;
    }

    /// <summary>
    /// Requires an authenticated local agent and an existing channel. It also requires the global
    /// switch for the channel's kind: EnableAgentInstantMessenger for short-lived channels and
    /// EnableAgentChatRooms for all others.
    /// </summary>
    public bool IsEnabled()
    {
        if (!UserHelper.CurrentUser.IsAuthenticated)
            return false;
        if (!UserHelper.CurrentUser.IsLocalAgent)
            return false;
        if (ChatChannel == null)
            return false;
        if ((ChatChannel.IsShortLivedChannel && !GlobalVariables.EnableAgentInstantMessenger.Value)
                || (!ChatChannel.IsShortLivedChannel && !GlobalVariables.EnableAgentChatRooms.Value))
            return false;

        return true;
    }

    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        GenerateGrids();
    }

    /// <summary>
    /// Loads the page into a "read only" mode - stops any updates
    /// </summary>
    private void LoadReadOnlyMode(string errorMessage)
    {
        // Disabling the timer stops the periodic grid refresh postbacks.
        tmrChannelRefresher.Enabled = false;

        if (!string.IsNullOrEmpty(errorMessage))
        {
            ResultFailure = errorMessage;
        }

        // The client script hides the live chat area and shows the inactive area in its place.
        tabActiveAgents.Visible = false;
        tabOnlineAgents.Visible = false;
        ClientScript.RegisterStartupScript(GetType(), "CloseWindow", "$('#ChatInterfaceArea').css('display', 'none');$('#InactiveChatArea').css('display', '');", true);
    }

    private void InitialLoadChat()
    {
        // The chat is loaded before the grids are built.
        ChatInterface1.LoadChat(ChatChannel.ChatChannelID);
        GenerateGrids();
    }

    private void GenerateGrids()
    {
        // GenerateGrid returns the row count shown in the tab title. For example, a count of 3
        // gives the ActiveAgents text followed by " (3)".
        tabActiveAgents.Text = string.Format("{0} ({1})", GlobalStrings.ActiveAgents, ActiveAgentsGrid1.GenerateGrid(ChatChannel));
        tabOnlineAgents.Text = string.Format("{0} ({1})", GlobalStrings.OnlineAgents, OnlineAgentsGrid1.GenerateGrid(ChatChannel));
    }
}
}
