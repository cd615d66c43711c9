/*
 * Shows a preview of one chat channel, either an instant message or a chat room, picked by the
 * channelId query value. OnInit wires the timer and menu events and sends the user to Default.aspx
 * when enterprise functionality or the channel's feature is off. Page_Load then chooses one mode:
 * a redirect to the full channel page, a read-only view with a permission error, a read-only view
 * of an unavailable channel, or a live chat load on the first request. A session flag records
 * whether the channel was live when it first loaded, so a later postback can reload the page if
 * the channel has become unavailable. The refresh timer, the Refresh button and the Join button
 * all rebuild the agent count shown on the active agents tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using EvbeDex.MasterPages.V5;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using EvbeDex.Web.WebControls;
using BridaNix.Data;
using BridaNix.HelperClasses.Chat;
using BridaNix.HelperClasses.Security;
using BridaNix.HelperClasses.WhosOn;
using BridaNix.MRS.Common.Controls;
using BridaNix.MRS.Chat.Controls;
using BridaNix.MRS.ChatChannels.Controls;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.ChatChannels
{
    public class frmChatChannelPreview : CustomPage
    {
        /// <summary>
        /// Cache for the ChatChannel property; it stays null while no channel could be loaded.
        /// </summary>
        private ChatChannelEntity _chatChannel;

        protected CommonScripts CommonScripts1;
        protected MenuBar menuBarChatChannelPreview;
        protected EvbeDex.Web.WebControls.MenuItem btnJoin;
        protected EvbeDex.Web.WebControls.MenuItem btnTranscript;
        protected EvbeDex.Web.WebControls.MenuItem btnRefresh;
        protected HyperTabStrip TabStrip;
        protected HyperTabItem tabConversation;
        protected HyperTabItem tabActiveAgents;
        protected System.Web.UI.Timer tmrChannelRefresher;
        protected HyperMultiPage MP1;
        protected HyperPageView PVConversation;
        protected GlobalizedLabel GlobalizedLabel1;
        protected AgentChatInterface ChatInterface1;
        protected HyperPageView PVActiveAgents;
        protected UpdatePanel UpdatePanel1;
        protected ChatChannelActiveAgentsGrid ActiveAgentsGrid1;

        /// <summary>
        /// This and the next few members pass values straight through from ChatInterface1, so the
        /// page exposes the same values the chat control holds.
        /// </summary>
        public int ChatChannelID
        {
            get { return ChatInterface1.ChatChannelID; }
        }

        public int ParticipantUserID
        {
            get { return ChatInterface1.ParticipantUserID; }
        }

        public string LiveChatInterval
        {
            get { return ChatInterface1.LiveChatInterval; }
        }

        public string APageString(string id)
        {
            return ChatInterface1.PageString(id);
        }

        public string LblChatContent
        {
            get { return ChatInterface1.LblChatContent; }
        }

        public string TxtReply
        {
            get { return ChatInterface1.TxtReply; }
        }

        /// <summary>
        /// The handlers are attached before the redirect check. IsEnabled reads ChatChannel, so a
        /// missing or unparsable channelId also leads to the redirect.
        /// </summary>
        protected override void OnInit(System.EventArgs e)
        {
            tmrChannelRefresher.Tick += tmrChannelRefresher_Tick;
            btnRefresh.Click += btnRefresh_Click;
            btnJoin.Click += btnJoin_Click;
            if (!HasEnterpriseFunctionality || !IsEnabled())
            {
                Response.Redirect(VPath + "Default.aspx");
            }

            base.OnInit(e);
        }

        /// <summary>
        /// Kept in session under one fixed key, so every preview page in the same session shares
        /// it. The getter returns false when nothing is stored or a null was stored, so it never
        /// yields null.
        /// </summary>
        public bool? IsActiveOnLoad
        {
            get
            {
                var activeOnLoad = Session["ChatChannelPreviewIsActiveOnLoad"];
                if (activeOnLoad != null) return (bool) activeOnLoad;
                return false;
            }
            set { Session["ChatChannelPreviewIsActiveOnLoad"] = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Cleared first and rebuilt with the channel id further down, once the channel checks
            // have run.
            btnTranscript.ClientSideCommand = "";
            ChatInterface1.IsPreview = true;
            TabStrip.Options.TabChanged = "TabSelected_Preview";

            // On the first request only, the flag is reset, and the page checks whether the
            // current user is already among the channel's active agents.
            if (!IsPostBack)
            {
                IsActiveOnLoad = null;
                var channelActive = OnlineAgentTracker.ActiveAgentsInChatChannel(ChatChannel.ChatChannelID);
                if (channelActive.Any(agent => agent == UserHelper.ManagementUser.UserID))
                {
                    // Opened as a popup by an agent who is already active, the page moves to the
                    // full channel page; otherwise the Join button is relabelled to Open.
                    if (Request["popup"] == "true")
                    {
                        Response.Redirect(WebPath.VirtualAppPath + "ChatChannels/frmChatChannel.aspx?channelId=" + ChatChannel.ChatChannelID);
                    }
                    else
                    {
                        btnJoin.ResourceID = "@Open";
                    }
                }
            }

            // The order of these branches matters. Access is checked before availability, so a
            // user without access sees only the permission message, whatever the channel's state.
            if(ChatChannel == null)
            {
                Response.Redirect(String.Concat(VPath, "Default.aspx"));
            }
            else if (!ChatChannelHelper.HasAccess(ChatChannel.ChatChannelID, UserHelper.ManagementUser.UserID))
            {
                LoadReadOnlyMode(ChatChannel.IsShortLivedChannel ? GlobalStrings.InstantMessageInsufficientPermissions : GlobalStrings.ChatRoomInsufficientPermissions);
            }
            else if (IsUnavailable)
            {
                try
                {
                    btnJoin.Visible = false;
                    //Special handling to deal with live channels that become unavailable during load
                    if (IsActiveOnLoad.HasValue && IsActiveOnLoad.Value)
                    {
                        // Example: a first GET finds the channel live and sets the flag to true. A
                        // later timer postback finds it inactive, so the page redirects to itself.
                        // That fresh GET resets the flag, sets it to false in this branch and
                        // shows the read-only view.
                        Response.Redirect(WebPath.VirtualAppPath + "ChatChannels/frmChatChannelPreview.aspx?channelId=" + ChatChannel.ChatChannelID);
                    }
                    else if (!IsPostBack) IsActiveOnLoad = false;

                    LoadReadOnlyMode(String.Empty);
                    // In read-only mode the agents grid is built only for instant-message
                    // channels.
                    if (ChatChannel.IsShortLivedChannel) GenerateGrids();
                    // The transcript button and the history icon area are revealed on the client
                    // for unavailable channels.
                    ClientScript.RegisterStartupScript(GetType(), "ShowSearch", "$('#" + btnTranscript.ClientID + "').show();$('#HistoryIconArea').css('display', '');", true);
                } catch {}
            }
            else if (!IsPostBack)
            {
                // The live chat loads only on the first request; postbacks keep their state and
                // refresh only through the timer and the buttons.
                IsActiveOnLoad = true;
                InitialLoadChat();
                GenerateGrids();
            }
            if (ChatChannel.IsShortLivedChannel)
            {
                HeaderLabels.Add(GlobalStrings.StartedBy, ChatChannel.StartedBy);
            }
            else
            {
                HeaderLabels.Add(GlobalStrings.Name, ChatChannel.ChatChannelName);
            }
            HeaderLabels.Add(GlobalStrings.DateCreated, ChatChannel.DateCreatedUTC.ToShortDateAndTimeString());

            string channelpostfix = string.Empty;
            if (ChatChannel != null)
            {
                channelpostfix = " - " + ChatChannel.ChatChannelName;
            }
            Title = GlobalStrings.ChatChannel + channelpostfix;

            // With a VirtualAppPath of "/mrs/" and channel 42, the popup opens
            // "/mrs/ChatChannels/frmChatChannelTranscript.aspx?chatchannelid=42".
            btnTranscript.ClientSideCommand = String.Format("window.open('{0}ChatChannels/frmChatChannelTranscript.aspx?chatchannelid={1}', 'channeltranscript', 'width=700,height=600,resizable=yes,scrollbars=yes,status=yes');", WebPath.VirtualAppPath, ChatChannel.ChatChannelID);

            GenerateHeaders();
        }

        /// <summary>
        /// Builds two header groups on the InnerPreview master, each joined with an en dash. The
        /// first holds the name, or the unnamed label, plus the active or inactive status. The
        /// second holds the starter for ended channels, the creation time in the user's time zone
        /// and, for instant messages, a duration.
        /// </summary>
        public void GenerateHeaders()
        {
            var ms = Master as InnerPreview;
            if (ms == null || ChatChannel == null) return;
            List<InnerPreview.HeaderItem> hItems = new List<InnerPreview.HeaderItem>();
            ms.HeaderItems.Clear();

            // Existing master header items are cleared so that repeated loads do not duplicate
            // them.
            hItems.Add(new InnerPreview.HeaderItem(ChatChannel.ChatChannelName.HasValueTrimmed() ? ChatChannel.ChatChannelName : GlobalStrings.UnnamedChatRoom, "", true));
            hItems.Add(ChatChannel.DateEndedUTC != null ? new InnerPreview.HeaderItem(GlobalStrings.Inactive, "closed", true) : new InnerPreview.HeaderItem(GlobalStrings.Active, "active", true));
            ms.HeaderItems.Add(new InnerPreview.HeaderItem(hItems, "", " &ndash; "));

            hItems.Clear();
            if (ChatChannel.DateEndedUTC != null)
            {
                hItems.Add(new InnerPreview.HeaderItem(ChatChannel.StartedBy, "", true));
            }

            DateTime endtime;
            if (ChatChannel.IsShortLivedChannel)
            {
                hItems.Add(new InnerPreview.HeaderItem(UserHelper.ManagementUser.TimeZone.ConvertFromUtc(ChatChannel.DateCreatedUTC).ToShortDateAndTimeString(false), "", true));

                // A live channel measures its duration up to now. Example: created at 10:00 UTC
                // and viewed at 10:05 UTC, it shows 5 minutes, and the live timer attached to
                // duration_timer counts on from that offset.
                endtime = ChatChannel.DateEndedUTC ?? DateTime.UtcNow;
                if (ChatChannel.DateEndedUTC != null)
                {
                    hItems.Add(new InnerPreview.HeaderItem(String.Format("{0} {1}", GlobalStrings.Duration, (endtime - ChatChannel.DateCreatedUTC).ToDurationString(true, false, true)), "timer", true));
                }
                else
                {
                    hItems.Add(new InnerPreview.HeaderItem(String.Format("{0} <span id='duration_timer'>{1}</span>{2}", GlobalStrings.Duration, (endtime - ChatChannel.DateCreatedUTC).ToDurationString(true, false, true), LiveTimer.AttachLiveTimer("duration_timer", endtime - ChatChannel.DateCreatedUTC, TimeSpan.Zero, TimeSpan.Zero, false, true)), "timer", false));
                }
            }
            else
            {
                hItems.Add(new InnerPreview.HeaderItem(UserHelper.ManagementUser.TimeZone.ConvertFromUtc(ChatChannel.DateCreatedUTC).ToShortDateAndTimeString(false), "", true));
            }
            ms.HeaderItems.Add(new InnerPreview.HeaderItem(hItems, "", " &ndash; "));
        }

        protected void btnJoin_Click(object sender, EventArgs e)
        {
            // Registered through ScriptManager so that the popup script is also emitted during
            // partial postbacks.
            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "OpenChannel", ChatChannelScriptHelper.GetChannelPopupScript(ChatChannel.ChatChannelID), true);
            GenerateGrids();
        }

        protected void tmrChannelRefresher_Tick(object sender, EventArgs e)
        {
            GenerateGrids();
        }

        /// <summary>
        /// Returns false when no channel loads, or when the feature flag that matches the channel
        /// type is off.
        /// </summary>
        public bool IsEnabled()
        {
            if (ChatChannel == null)
                return false;
            if ((ChatChannel.IsShortLivedChannel && !GlobalVariables.EnableAgentInstantMessenger.Value) ||
                (!ChatChannel.IsShortLivedChannel && !GlobalVariables.EnableAgentChatRooms.Value))
                return false;
            return true;
        }

        protected void btnRefresh_Click(object sender, EventArgs e)
        {
            GenerateGrids();
        }

        /// <summary>
        /// Stops the refresh timer and hides the agents tab. It sets the failure text only for a
        /// non-empty message, and the startup script swaps the chat area for the inactive area.
        /// </summary>
        private void LoadReadOnlyMode(string errorMessage)
        {
            tmrChannelRefresher.Enabled = false;
            if (!string.IsNullOrEmpty(errorMessage)) ResultFailure = errorMessage;
            tabActiveAgents.Visible = false;
            ClientScript.RegisterStartupScript(GetType(), "CloseWindow", "$('#ChatInterfaceArea').css('display', 'none');$('#InactiveChatArea').css('display', '');", true);
        }

        private void InitialLoadChat()
        {
            ChatInterface1.LoadChat(ChatChannel.ChatChannelID);

            GenerateGrids();
        }

        private void GenerateGrids()
        {
            // GenerateGrid returns the count shown in the tab label, for example "Active Agents
            // (3)".
            tabActiveAgents.Text = GlobalStrings.ActiveAgents + " (" + ActiveAgentsGrid1.GenerateGrid(ChatChannel) + ")";
        }

        /// <summary>
        /// Loads the channel lazily and caches it for the page instance. A null result is not
        /// cached, so each access rereads the query string and tries again.
        /// </summary>
        public ChatChannelEntity ChatChannel
        {
            get
            {
                if (_chatChannel != null) return _chatChannel;
                ChatChannelEntity retVal = null;
                int id;
                var channelIdString = Request.QueryString["channelId"] ?? string.Empty;
                if (!string.IsNullOrEmpty(channelIdString) && int.TryParse(channelIdString, out id)) 
                {
                    retVal = ChatChannelEntity.Get(id); 
                }
                _chatChannel = retVal;
                return _chatChannel;
            }
        }

        public ChatChannelInviteEntity.InvitationTypes InvitationType
        {
            // A preview always reports the View invitation type.
            get { return ChatChannelInviteEntity.InvitationTypes.View; }
        }

        public string VPath { get { return WebPath.VirtualAppPath; } }

        public bool IsUnavailable
        {
            // A channel counts as unavailable when it is inactive or disabled; this reads
            // ChatChannel without a null check.
            get { return ChatChannel.IsInactive || !ChatChannel.IsEnabled; }
        }
    }
}
