/*
 * Shows a management preview of one chat channel, either a chat room or a short-lived
 * instant-message channel, with its live conversation, an active-agents grid and a date-filtered
 * transcript history. OnInit sends the user to the site default page when enterprise functionality
 * is missing or the channel's type is switched off in settings. Page_Load then picks one path:
 * redirect, read-only mode for users without access, a history-only view for unavailable channels,
 * or full setup on a first load. The ChatChannel property reads the "channelId" query value and
 * caches the entity for the request. IsActiveOnLoad keeps in session whether the channel was
 * usable on first load, so a later postback can notice the change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using Telerik.Web.UI;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.ChatChannels;
using BridaNix.HelperClasses.Tracking;
using BridaNix.MRS.UserControls.ChatControls;
using static BridaNix.Data.Strings;

namespace BridaNix.MRS.Chat.Channel
{
    public partial class frmChatChannelPreview : CustomPage
    {
        /// <summary>
        /// Cache behind ChatChannel; it stays null when the id is missing or unknown, so those
        /// requests query again on every access.
        /// </summary>
        private ChatChannelEntity _ChatChannel;

        protected override void OnInit(EventArgs e)
        {
            tmrChannelRefresher.Tick += new EventHandler<EventArgs>(tmrChannelRefresher_Tick);
            btnGo.Click += new EventHandler(btnGo_Click);
            btnClear.Click += new EventHandler(btnClear_Click);
            btnRefresh.Click += new EventHandler(btnRefresh_Click);
            // IsEnabled also returns false when no channel is found, so a missing or bad channelId
            // redirects here before Page_Load runs.
            if (!HasEnterpriseFunctionality || !IsEnabled())
            {
                Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");
            }
            base.OnInit(e);
        }

        /// <summary>
        /// Gets or sets whether this page is active when loaded
        /// </summary>
        public bool? IsActiveOnLoad
        {
            get
            {
                object result = Session["ChatChannelPreviewIsActiveOnLoad"];

                // A stored null reads back as false, so the getter never returns null even after
                // the setter is given null.
                return result != null ? (bool)result : new bool?(false);
            }
            set
            {
                Session["ChatChannelPreviewIsActiveOnLoad"] = value;
            }
        }

        /// <summary>
        /// Sets up the control on page load
        /// </summary>
        /// <param name="sender">A reference to the page</param>
        /// <param name="e">A description of the event</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            btnTranscript.ClientSideScriptOnClick = "";
            (Master as EvbeDex.MasterPages.V5.InnerPreview).ShouldPadContents = false;
            TabStrip.MultiPageID = MP1.UniqueID;
            BridaNix.HelperClasses.STRadHelper.Setup(RadStartDateTime, Page);
            BridaNix.HelperClasses.STRadHelper.Setup(RadEndDateTime, Page);
            RadStartDateTime.MinDate = DateTime.MinValue;
            RadEndDateTime.MaxDate = DateTime.MaxValue;
            ChatInterface1.IsPreview = true;
            AgentChatHistoryInterface1.UpdatePanelID = PUP.ClientID;
            if (!IsPostBack)
            {
                // On a fresh GET the flag is cleared, and it reads as false until a branch below
                // sets it.
                IsActiveOnLoad = null;
            }

            if (ChatChannel == null)
            {
                Response.Redirect(EvbeDex.Web.WebPath.VirtualAppPath + "Default.aspx");
            }
            else if (!ChatChannelHelper.HasAccess(ChatChannel.ChatChannelID, UserHelper.ManagementUser.UserID))
            {
                // Users without access get the read-only layout plus a failure message worded for
                // an instant message or for a chat room.
                LoadReadOnlyMode(ChatChannel.IsShortLivedChannel ? GlobalStrings.InstantMessageInsufficientPermissions : GlobalStrings.ChatRoomInsufficientPermissions);
            }
            else if (IsUnavailable)
            {
                try
                {
                    // If the channel was usable when the page first loaded and is now unavailable,
                    // the page reloads as a new GET for the same channel id; that GET clears the
                    // flag and lands in the read-only path.
                    if (IsActiveOnLoad.HasValue && IsActiveOnLoad.Value)
                    {
                        Response.Redirect(WebPath.VirtualAppPath + "Chat/Channel/frmChatChannelPreview.aspx?channelId=" + ChatChannel.ChatChannelID);
                    }
                    else if (!IsPostBack)
                    {
                        IsActiveOnLoad = false;
                    }
                    // An empty message sets no failure text and only switches to the read-only
                    // layout.
                    LoadReadOnlyMode(String.Empty);
                    AgentChatHistoryInterface1.SetView(AgentChatHistoryInterface.ViewType.NoItems);
                    if (ChatChannel.IsShortLivedChannel)
                    {
                        // The arguments are not used; with both pickers empty on an unavailable
                        // instant message, GenerateTranscript requests the range MinValue to
                        // MaxValue, which is the whole transcript.
                        GenerateTranscript(DateTime.MinValue, DateTime.MaxValue);
                        PUP.Update();
                    }
                    // Unhides the transcript and history icon areas on the client.
                    ClientScript.RegisterStartupScript(GetType(), "ShowSearch", "$('#TranscriptIconArea').css('display', '');$('#HistoryIconArea').css('display', '');", true);
                }
                catch
                {
                    //If an invalid value is entered
                }
            }
            else if (!IsPostBack)
            {
                // InitializeControls fills the pickers and runs the Go handler, and the transcript
                // below then reads those same picker values again.
                InitializeControls();
                IsActiveOnLoad = true;
                InitialLoadChat();
                GenerateTranscript(null, null);
            }

            if (ChatChannel.IsShortLivedChannel)
            {
                // Instant messages are labelled by who started them, rooms by channel name.
                HeaderLabels.Add(GlobalStrings.StartedBy, ChatChannel.StartedBy);
            }
            else
            {
                HeaderLabels.Add(GlobalStrings.ChannelName, ChatChannel.ChatChannelName);
            }
            HeaderLabels.Add(GlobalStrings.DateCreated, ChatChannel.DateCreatedUTC.ToShortDateAndTimeString());

            string titleConcat = string.Empty;
            if (ChatChannel != null)
            {
                titleConcat = " - " + ChatChannel.ChatChannelName;
            }
            Title = GlobalStrings.ChatChannel + titleConcat;
            // Transcript button opens a separate popup window for the full transcript of this
            // channel id.
            btnTranscript.ClientSideScriptOnClick = $"window.open('{WebPath.VirtualAppPath}Chat/Channel/frmChatChannelTranscript.aspx?chatchannelid={ChatChannel.ChatChannelID}', 'channeltranscript', 'width=700,height=600,resizable=yes,scrollbars=yes,status=yes');";
        }

        /// <summary>
        /// Hits id('Channel')
        /// </summary>
        /// <param name="sender">A reference to the sender</param>
        /// <param name="e">A description of the event</param>
        protected void btnView_Click(object sender, EventArgs e)
        {
            // Registers client script that opens this channel in a popup; the join handler
            // registers the same script under the same key.
            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "OpenChannel", ChatChannelScriptHelper.GetChannelPopupScript(ChatChannel.ChatChannelID, true), true);
        }

        /// <summary>
        /// Hits id('JoinLink')
        /// </summary>
        /// <param name="sender">A reference to the sender</param>
        /// <param name="e">A description of the event</param>
        protected void btnJoin_Click(object sender, EventArgs e)
        {
            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "OpenChannel", ChatChannelScriptHelper.GetChannelPopupScript(ChatChannel.ChatChannelID, true), true);
        }

        /// <summary>
        /// Refreshes grids
        /// </summary>
        /// <param name="sender">A reference to the page timer was created in</param>
        /// <param name="e">A description of the event</param>
        protected void tmrChannelRefresher_Tick(object sender, EventArgs e)
        {
            GenerateGrids();
        }

        /// <summary>
        /// Clears start and end date controls
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">Event arguemnts</param>
        protected void btnClear_Click(object sender, EventArgs e)
        {
            if (IsPostBack)
            {
                // The resize script is registered before the access check, so it runs even when
                // the user has no access.
                ScriptManager.RegisterClientScriptBlock(Page, GetType(), "ResizeHistory", "document.AdditionalResizeEvent();", true);
            }
            if (!ChatChannelHelper.HasAccess(ChatChannel.ChatChannelID, UserHelper.ManagementUser.UserID))
            {
                return;
            }
            RadStartDateTime.SelectedDate = null;
            RadEndDateTime.SelectedDate = null;
            if (ChatChannel.IsShortLivedChannel)
            {
                GenerateTranscript(RadStartDateTime.SelectedDate, RadEndDateTime.SelectedDate);
            }
            else
            {
                AgentChatHistoryInterface1.SetView(BridaNix.MRS.UserControls.ChatControls.AgentChatHistoryInterface.ViewType.NoItems);
            }
            GenerateGrids();
        }

        /// <summary>
        /// Hits id('GoButton')
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">Event arguments</param>
        protected void btnGo_Click(object sender, EventArgs e)
        {
            if (IsPostBack)
            {
                ScriptManager.RegisterClientScriptBlock(Page, GetType(), "ResizeHistory", "document.AdditionalResizeEvent();", true);
            }
            if (!ChatChannelHelper.HasAccess(ChatChannel.ChatChannelID, UserHelper.ManagementUser.UserID))
            {
                return;
            }
            // For rooms, an empty date range shows no items and runs no query; instant messages
            // carry on, and the empty pickers become the full MinValue to MaxValue range.
            if (!ChatChannel.IsShortLivedChannel && RadStartDateTime.SelectedDate == null && RadEndDateTime.SelectedDate == null)
            {
                AgentChatHistoryInterface1.SetView(AgentChatHistoryInterface.ViewType.NoItems);
                return;
            }
            GenerateTranscript(RadStartDateTime.SelectedDate, RadEndDateTime.SelectedDate);
        }

        public bool IsEnabled()
        {
            if (ChatChannel == null)
            {
                return false;
            }

            // Each channel type is gated by its own setting, one for instant messages and one for
            // chat rooms.
            if ((ChatChannel.IsShortLivedChannel && !Global.Settings.DB_EnableAgentInstantMessenger) ||
                (!ChatChannel.IsShortLivedChannel && !Global.Settings.DB_EnableAgentChatRooms))
            {
                return false;
            }
            return true;
        }

        public void GenerateTranscript(DateTime? dtStart, DateTime? dtEnd)
        {
            // The range comes from the picker values and not from the parameters. An unset picker
            // gives MinValue or MaxValue, and a set one is converted from local time to UTC; for
            // example 10:00 local at UTC+2 becomes 08:00 UTC.
            DateTime start = RadStartDateTime.SelectedDate != null ? RadStartDateTime.SelectedDate.Value : DateTime.MinValue;
            DateTime end = RadEndDateTime.SelectedDate != null ? RadEndDateTime.SelectedDate.Value : DateTime.MaxValue;

            if (RadStartDateTime.SelectedDate != null)
            {
                start = RadStartDateTime.SelectedDate.Value.ToUniversalTime();
            }
            else if(IsUnavailable && ChatChannel.IsShortLivedChannel)
            {
                // The transcript preview should show the full transcript for inactive IM records
                start = DateTime.MinValue;
            }
            if (RadEndDateTime.SelectedDate != null)
            {
                end = RadEndDateTime.SelectedDate.Value.ToUniversalTime();
            }
            else if (IsUnavailable && ChatChannel.IsShortLivedChannel)
            {
                // The transcript preview should show the full transcript for inactive IM records
                end = DateTime.MaxValue;
            }

            // The request asks for at most the last 3000 rows within the UTC range.
            ChatChannelTranscript channelTranscript = new ChatChannelTranscript(ChatChannel.ChatChannelID, false)
            {
                StartUTC = start,
                EndUTC = end,
                LastRowsToRetrieve = 3000
            };
            var historyHtml = channelTranscript.Get();

            // Empty or null HTML switches the history control to its no-items view instead of
            // filling it.
            if (string.IsNullOrEmpty(historyHtml))
            {
                AgentChatHistoryInterface1.SetView(AgentChatHistoryInterface.ViewType.NoItems);
            }
            else
            {
                AgentChatHistoryInterface1.SetView(AgentChatHistoryInterface.ViewType.ShowHistory);
                AgentChatHistoryInterface1.FillChatHistory(historyHtml);
            }

            // Every transcript load also refreshes the active-agents tab count.
            GenerateGrids();
        }

        /// <summary>
        /// Refrehses the grids
        /// </summary>
        /// <param name="sender">A reference to the sender</param>
        /// <param name="e">A description of the event</param>
        protected void btnRefresh_Click(object sender, EventArgs e)
        {
            GenerateGrids();
        }

        /// <summary>
        /// Initializes controls on this preview
        /// </summary>
        private void InitializeControls()
        {
            TabStrip.SelectedIndex = 0;
            MP1.SelectedIndex = 0;

            //Load transcript
            DateTime dtEnd = DateTime.UtcNow.ToLocalTime();
            // The default range starts at the channel's creation time and ends now, both in local
            // time, because GenerateTranscript converts picker values back to UTC.
            LoadDefaultHistory(ChatChannel?.DateCreatedUTC.ToLocalTime(), dtEnd);
        }

        private void LoadDefaultHistory(DateTime? dtStart, DateTime? dtEnd)
        {
            RadStartDateTime.SelectedDate = dtStart;
            RadEndDateTime.SelectedDate = dtEnd;
            // Passing null sender and args is enough for the handler, and on a first load
            // IsPostBack is false, so no resize script is registered.
            btnGo_Click(null, null);
        }

        /// <summary>
        /// Disables all controls, only allowing the front end to view the archive
        /// </summary>
        private void LoadReadOnlyMode(string errorMessage)
        {
            // Stopping the timer ends periodic grid refreshes, because read-only viewers only see
            // the archive.
            tmrChannelRefresher.Enabled = false;
            if (!string.IsNullOrEmpty(errorMessage))
            {
                ResultFailure = errorMessage;
            }
            if (TabStrip.Tabs.Contains(tabConversation))
            {
                TabStrip.Tabs.Remove(tabConversation);
            }
            if (TabStrip.Tabs.Contains(tabActiveAgents))
            {
                TabStrip.Tabs.Remove(tabActiveAgents);
            }
            // With the conversation and active-agents tabs gone, the history tab takes the
            // conversation caption and the first tab slot, while the multipage is set to index 1
            // because removing tabs leaves the page views where they are.
            tabHistory.Text = GlobalStrings.Conversation;
            TabStrip.SelectedIndex = 0;
            MP1.SelectedIndex = 1;

            // These panels are refreshed so an asynchronous postback also shows the changed tabs
            // and views.
            UpdatePanel3.Update();
            UpdatePanel6.Update();
            UpdatePanel7.Update();
        }

        /// <summary>
        /// Loads chat from a channel entity
        /// </summary>
        private void InitialLoadChat()
        {
            ChatInterface1.LoadChat(ChatChannel.ChatChannelID);
            GenerateGrids();
        }

        /// <summary>
        /// Generates grids for data connector progress and active agents
        /// </summary>
        private void GenerateGrids()
        {
            // The grid's return value goes in brackets after the caption, such as "Active Agents
            // (4)" when it returns 4.
            tabActiveAgents.Text = GlobalStrings.ActiveAgents + " (" + ActiveAgentsGrid1.GenerateGrid(ChatChannel) + ")";
        }

        /// <summary>
        /// Null when the current user has no tracking item, which makes IsUnavailable true.
        /// </summary>
        public AgentTrackingItem Self => AgentTrackingItemList.Get(UserHelper.CurrentUser.UserID);

        public ChatChannelEntity ChatChannel
        {
            get
            {
                if (_ChatChannel != null)
                {
                    return _ChatChannel;
                }
                ChatChannelEntity channel = null;
                int chatChannelID = -1;
                // A missing or non-numeric value such as "abc" fails TryParse and leaves the
                // channel null.
                var idString = Request.QueryString["channelId"] ?? string.Empty;
                if (!string.IsNullOrEmpty(idString) && Int32.TryParse(idString, out chatChannelID))
                {
                    channel = ChatChannelEntity.Get(chatChannelID);
                }
                _ChatChannel = channel;
                return _ChatChannel;
            }
        }

        public string SearchRowClientID
        {
            get
            {
                return (Master as EvbeDex.MasterPages.V5.InnerPreview).SearchRowClientID;
            }
        }
        /// <summary>
        /// Always the private invitation type on this page.
        /// </summary>
        public ChatChannelInviteEntity.InvitationTypes InvitationType => ChatChannelInviteEntity.InvitationTypes.Private;

        public string VPath
        {
            get
            {
                return EvbeDex.Web.WebPath.VirtualAppPath;
            }
        }

        /// <summary>
        /// The channel counts as unavailable when it is inactive or disabled, or when the current
        /// user has no tracking item.
        /// </summary>
        public bool IsUnavailable => ChatChannel.IsInactive || !ChatChannel.IsEnabled || Self == null;
    }
}
