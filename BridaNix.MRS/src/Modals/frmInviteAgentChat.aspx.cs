/*
 * Runs a popup page in which the signed-in agent invites one or more other agents into a chat
 * channel, along with a first message. Query string values are parsed on demand into cached
 * properties: recipients, a preselected user, the invitation mode, related ticket and chat
 * numbers, and a channel id. Page_Load uses InitialSetupForm and those properties to show one of
 * three views: a fixed recipient label, a drop-down of online system-role agents, or a read-only
 * "no agents" view. btnSend_Click validates the input and checks each recipient. It creates an ad
 * hoc channel when no channel id was given, then grants permission and saves a pending invite per
 * recipient. It closes the popup with a client script only when every recipient succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Chat;
using BridaNix.HelperClasses.Tracking;
using BridaNix.HelperClasses.WhosOn;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Common;
using EvbeDex.Web;

namespace BridaNix.MRS.Modals
{
    public partial class frmInviteAgentChat : CustomPage
    {
        /// <summary>
        /// Holds the invitation settings parsed from the query string. The constructor's defaults
        /// are a private invitation, empty related numbers and no channel, and they stay in place
        /// for any value the query string leaves out.
        /// </summary>
        [DoNotObfuscateType]
        private class InvitationType
        {
            public InvitationType()
            {
                this.InviteMethod = ChatChannelInviteEntity.InvitationTypes.PrivateInvitation;
                this.RelatedChatNumber = string.Empty;
                this.RelatedTicketNumber = string.Empty;
                this.ChatChannelID = null;
            }

            public ChatChannelInviteEntity.InvitationTypes InviteMethod { get; set; }

            public string RelatedChatNumber { get; set; }

            public string RelatedTicketNumber { get; set; }

            /// <summary>
            /// Null means no existing channel was passed, which makes btnSend_Click create a new ad
            /// hoc channel instead of inviting into one.
            /// </summary>
            public int? ChatChannelID { get; set; }
        }

        /// <summary>
        /// Caches the parsed query string for this page instance. A new page object is built per
        /// request, so the values are read again on every request, including postbacks.
        /// </summary>
        private InvitationType _CurrentInvite;
        /// <summary>
        /// Stays null when puid is missing, non-numeric or not positive. In that case the getter
        /// parses the query string again on each access.
        /// </summary>
        private int? _PreselectedUserID = null;
        /// <summary>
        /// Null until Recipients is first read. After that it holds the parsed list, which may be
        /// empty.
        /// </summary>
        private List<int> _Recipients;

        /// <summary>
        /// Url querystring based userid of invited user
        /// </summary>
        public int? PreselectedUserID
        {
            get
            {
                if (_PreselectedUserID != null)
                    return _PreselectedUserID;

                string preselectedUserIDstring = Request.QueryString["puid"] ?? string.Empty;
                int preselectedUserID = 0;
                // TryParse leaves 0 on failure, and the > 0 test rejects that along with
                // negatives. For example, puid=abc and puid=-3 both give null, while puid=15 gives
                // 15.
                int.TryParse(preselectedUserIDstring, out preselectedUserID);
                if (preselectedUserID > 0)
                    _PreselectedUserID = preselectedUserID;

                return _PreselectedUserID;
            }
        }

        /// <summary>
        /// Setup invitation type object with data from querystring parameters
        /// </summary>
        private InvitationType CurrentInvite
        {
            get
            {
                if (_CurrentInvite != null)
                    return _CurrentInvite;

                // Create new invitation type
                InvitationType inviteType = new InvitationType();

                // Try to find what type of invite it is
                string invitationType = Request.QueryString["mode"] ?? string.Empty;
                if (!string.IsNullOrEmpty(invitationType))
                {
                    // The mode match ignores case, so "public" and "PUBLIC" behave the same. An
                    // unknown mode leaves the default private invitation.
                    switch (invitationType.ToUpperInvariant())
                    {
                        case "PRIVATE":
                            inviteType.InviteMethod = ChatChannelInviteEntity.InvitationTypes.PrivateInvitation;
                            break;
                        case "PUBLIC":
                            inviteType.InviteMethod = ChatChannelInviteEntity.InvitationTypes.PublicInvitation;
                            break;
                        case "TICKETRELATED":
                            inviteType.InviteMethod = ChatChannelInviteEntity.InvitationTypes.TicketInvitation;
                            break;
                        case "CHATRELATED":
                            inviteType.InviteMethod = ChatChannelInviteEntity.InvitationTypes.ChatInvitation;
                            break;
                        default:
                            break;
                    }
                }

                // Check for passed in ticket number
                string ticketNumber = Request.QueryString["relatedTicket"] ?? string.Empty;
                // Empty values are skipped so the related numbers keep their string.Empty
                // defaults, which later hide the related labels.
                if (!string.IsNullOrEmpty(ticketNumber))
                    inviteType.RelatedTicketNumber = ticketNumber;

                // Chck for passed in chat number
                string chatNumber = Request.QueryString["relatedChat"] ?? string.Empty;
                if (!string.IsNullOrEmpty(chatNumber))
                    inviteType.RelatedChatNumber = chatNumber;

                // Check for passed in chat channel line
                int? chatChannelID = Request.QueryInt("channelId");
                // Only zero or positive ids are kept. For example, channelId=-1 leaves
                // ChatChannelID null, and sending then creates a new channel.
                if (chatChannelID != null && chatChannelID.Value > -1)
                    inviteType.ChatChannelID = chatChannelID.Value;

                _CurrentInvite = inviteType;
                return _CurrentInvite;
            }
        }

        /// <summary>
        /// Querystring based selected recipients
        /// </summary>
        public List<int> Recipients
        {
            get
            {
                if (_Recipients != null)
                    return _Recipients;

                List<int> users = new List<int>();
                string userIDs = Request.QueryString["userIds"] ?? string.Empty;
                if (!string.IsNullOrEmpty(userIDs))
                {
                    int userID = -1;
                    // userIds is a pipe-separated list. Empty segments are dropped and unparsable
                    // ones skipped, so "12||abc|7" gives [12, 7]. Duplicate ids are kept.
                    foreach (string u in userIDs.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (int.TryParse(u, out userID))
                            users.Add(userID);
                    }
                }

                // An empty list is cached as well. Throughout the page, Count == 0 means "no
                // predefined recipients; use the drop-down".
                _Recipients = users;
                return users;
            }
        }

        /// <summary>
        /// Outlines buttton click events
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnInit(EventArgs e)
        {
            btnSend.Click += new EventHandler(this.btnSend_Click);
            btnCancel.Click += new EventHandler(this.btnCancel_Click);
            base.OnInit(e);

            // The startup script only closes the popup on the client. The server lifecycle still
            // runs, so btnSend_Click repeats this check before doing any work.
            if (!UserHelper.ManagementUser.IsLocalAgent || !GlobalVariables.EnableAgentInstantMessenger.Value) // should not be able to run this window if this setting is turned off
                ScriptManager.RegisterStartupScript(this, this.GetType(), "CloseWindow", "ClosePopup();", true);
        }

        /// <summary>
        /// Sets up the initial state of the form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with a single argument ends the response, so nothing below runs
            // without enterprise functionality.
            if (!CustomPage.HasEnterpriseFunctionality) // should not be able to run this window if this setting is turned off
                Response.Redirect(EvbeDex.Web.WebPath.VirtualAppPath + "Default.aspx");

            base.Title = GlobalStrings.NewInstantMessage;

            // Setup page defaults, check for available agents
            if (!InitialSetupForm())
                return;

            // Setup webpage client side elements, if not an ajax postback
            if (!IsPostBack)
            {
                // Check if there is channelId passed in as query string
				ChatChannelEntity currentChannel = null;
                // The channel is loaded only on the first load. It decides which agents are listed
                // and fills lblExisting further down.
                if (CurrentInvite.ChatChannelID != null)
                    currentChannel = ChatChannelEntity.Get(CurrentInvite.ChatChannelID.Value);

                // Not sure if we should use predefined recipient setup, if invite sent from somewhere besides like [Chat in Progress] section
                if (Recipients.Count == 0)
                {
                    // The candidate list depends on the channel. For a channel that is not
                    // short-lived, the list holds active agents who are not already in it and have
                    // permission. Otherwise it holds every online agent. Both branches leave out
                    // the current user.
                    List<int> agentIDs;

                    /* If inviting into an existing channel that is not short lived
                     * get active agents where
                     *   - don't already have access to the channel
                     *   - they have enough permissions to join the chat
                    */
                    if (currentChannel != null && !currentChannel.IsShortLivedChannel)
                        agentIDs = OnlineAgentTracker.ActiveAgentsNotInChatChannelWithPermission(currentChannel.ChatChannelID).Where(p => p != UserHelper.ManagementUser.UserData.UserID).ToList();
                    else
                        agentIDs = OnlineAgentTracker.AllOnlineAgents().Where(p => p != UserHelper.ManagementUser.UserData.UserID).ToList();

                    // The loop runs over a copy made by ToList because agents are removed from
                    // agentIDs inside it. Changing the list being enumerated would throw. Only
                    // agents holding the system role id stay: agents [4, 9] where only 9 has the
                    // role leave [9].
                    foreach (int ai in agentIDs.ToList())
                    {
                        // Remove all agents without a system manager role
                        List<UsersInRoleEntity> usersInRole = UsersInRoleEntity.Cache.Get(ai);
                        bool systemRoleFound = false;
                        foreach (UsersInRoleEntity aUserInRole in usersInRole)
                        {
                            if (aUserInRole.RoleID == GlobalRoles.SystemRoleID)
                                systemRoleFound = true;
                        }
                        if (!systemRoleFound)
                            agentIDs.Remove(ai);
                    }

                    // If the role filter leaves nobody, the page switches to the no-agents view
                    // with read-only buttons and stops before the drop-down is built.
                    if (agentIDs.Count == 0)
                    {
                        divNoAgentsArea.Visible = true;
                        divAgentInvitationArea.Visible = false;
                        divSelectedAgentNotAvailable.Visible = false;
                        SetupReadOnlyForm();
                        return;
                    }

                    // Setup available agents
                    ddAgent.Items.Add(new ListItem(GlobalStrings.SelectAnAgent, string.Empty));
                    // The empty-valued first item is the placeholder that btnSend_Click rejects as
                    // "select an agent". Deleted users are left out of the list.
                    foreach (int aID in agentIDs)
                    {
                        UserEntity currentUser = UserEntity.Cache.Get(aID);
                        if (!currentUser.IsDeleted)
                            ddAgent.Items.Add(new ListItem(currentUser.FullName, currentUser.UserID.ToString()));
                    }

                    // Setup preselected agent, if passed in
                    try
                    {
                        // Setting SelectedValue to a value that is not among the items throws. A
                        // preselected agent who was filtered out above therefore falls back to the
                        // placeholder in the catch block.
                        if (PreselectedUserID != null)
                            ddAgent.SelectedValue = PreselectedUserID.Value.ToString();
                    }
                    catch
                    {
                        ddAgent.SelectedIndex = 0;
                    }

                    if (!ddAgent.Visible)
                        ResultFailure = BridaNix.Data.Strings.Modals.frmInviteAgentChat.NoAgentsAvailable;
                }

                // Setup invitation reason areas
                if (divAgentInvitationArea.Visible)
                {
                    // The related numbers are HTML-encoded into the labels. btnSend_Click reads
                    // these label texts back, both to choose the channel association and to store
                    // them on each invite.
                    if (!string.IsNullOrEmpty(CurrentInvite.RelatedTicketNumber))
                    {
                        lblRelatedtTicket.Visible = true;
                        lblRelatedtTicket.Text = HttpUtility.HtmlEncode(CurrentInvite.RelatedTicketNumber);
                    }

                    if (!string.IsNullOrEmpty(CurrentInvite.RelatedChatNumber))
                    {
                        lblRelatedChat.Visible = true;
                        lblRelatedChat.Text = HttpUtility.HtmlEncode(CurrentInvite.RelatedChatNumber);
                    }

                    // lblExisting is shown only when the query channel id resolved to a channel,
                    // and it displays that channel's name.
                    if (currentChannel != null)
                    {
						lblExisting.Visible = true;
						if (currentChannel != null)
							lblExisting.Text = currentChannel.ChatChannelName;
                    }
                }
            }
        }

        /// <summary>
        /// Send message to user
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnSend_Click(object sender, EventArgs e)
        {
            // Repeats the OnInit check because a postback still reaches this handler even after
            // the close script was registered.
            if (!UserHelper.ManagementUser.IsLocalAgent || !GlobalVariables.EnableAgentInstantMessenger.Value) // should not be able to run this window if this setting is turned off
                return;

            // Check for valid conditions
            if (lblNoAgents.Visible)
            {
                ResultFailure = BridaNix.Data.Strings.Modals.frmInviteAgentChat.NoAgentsAvailable;
                return;
            }
            else if (string.IsNullOrEmpty(txtMessage.Text))
            {
                // The checks run in order, and the first failure sets ResultFailure and stops. An
                // empty message is rejected before the agent choice is looked at.
                ResultFailure = BridaNix.Data.Strings.Modals.frmInviteAgentChat.NoMessageError;
                return;
            }
            else if (ddAgent.Visible && ddAgent.SelectedValue.Equals(string.Empty))
            {
                // The placeholder item has an empty value, so this catches a drop-down left on it.
                // With predefined recipients the drop-down is hidden and this check is skipped.
                ResultFailure = BridaNix.Data.Strings.Modals.frmInviteAgentChat.SelectAnAgent;
                return;
            }

            // Get who we are contacting
            List<int> usersToContact = new List<int>();
            // Predefined recipients take precedence. Otherwise the single agent id selected in the
            // drop-down is parsed.
            if (Recipients.Count == 0)
            {
                int userToContact = -1;
                if (int.TryParse(ddAgent.SelectedValue, out userToContact))
                    usersToContact.Add(userToContact);
            }
            else
            {
                // Add all recipients
                usersToContact.AddRange(Recipients);
            }

            // Reached when the selected value does not parse, so there is nobody to invite.
            if (usersToContact.Count == 0)
            {
                ResultFailure = GlobalStrings.NoLongerAvailable;
                return;
            }

            // channelID starts as the query string channel. On the first pass it is replaced by a
            // newly created ad hoc channel, so several recipients share one channel, and later
            // recipients go through the existing-channel branch. A failure on a later recipient
            // returns after invites for earlier recipients have already been saved.
            int? channelID = CurrentInvite.ChatChannelID;
            foreach (int userID in usersToContact)
            {
                // Any recipient who is no longer active ends the whole send with the "no longer
                // available" message.
                if (!OnlineAgentTracker.IsUserActive(userID))
                {
                    ResultFailure = GlobalStrings.NoLongerAvailable;
                    return;
                }

                // Check if agent already in chat session
                if (channelID != null)
                {
                    // An existing participation record for this agent and channel means the agent
                    // is already in the chat.
                    if (WhosOnAgentChatParticipationEntity.Get(userID, channelID.Value) != null)
                    {
                        ResultFailure = GlobalStrings.AgentAlreadyActive;
                        return;
                    }

                    // Last check
                    if (ChatChannelInviteEntity.Cache.GetSentByUserID(userID).Any(i => i.ChatChannelID == channelID.Value))
                    {
                        // A cached invite found for this agent on the same channel stops a second
                        // invite.
                        ResultFailure = GlobalStrings.AlreadyInvited;
                        return;
                    }
                }

                // Act differently depending on if a channel is already known or not
                if (channelID != null)
                {
                    // Check if channel is available
					ChatChannelEntity selectedChatChannel = ChatChannelEntity.Get(channelID.Value);
					// A channel id that no longer resolves to a channel fails the send.
					if (selectedChatChannel == null)
                    {
                        ResultFailure = GlobalStrings.ChannelNotAvailable;
                        return;
                    }

					// Short-Lived types need channel permission added on the fly
					if (selectedChatChannel.IsShortLivedChannel)
					{
						// For short-lived channels the sender must already have access. The
						// recipient is then granted permission on the spot, so the access check
						// below can pass for them.
						if (!ChatChannelHelper.HasAccess(channelID.Value, UserHelper.ManagementUser.UserID))
						{
							ResultFailure = GlobalStrings.InvalidAccess;
							return;
						}
						ChatChannelHelper.CreateChannelPermission(channelID.Value, userID);
					}

					// Check for credentials on channel
					if (!ChatChannelHelper.HasAccess(channelID.Value, userID))
					{
						ResultFailure = GlobalStrings.InvalidAccess;
						return;
					}
				}
                else
                {
                    // Get a related channel item to associate chat session with
                    string channelName = GlobalStrings.InstantMessage;
                    // The chat number wins over the ticket number when both labels are visible. If
                    // neither is visible, the association stays null.
                    AgentRelatedChannelItem chatChannelAssociation = null;

                    // Use chat number if available
                    if (lblRelatedChat.Visible && !string.IsNullOrEmpty(lblRelatedChat.Text.Trim()))
                    {
                        chatChannelAssociation = new AgentRelatedChannelItem()
                        {
                            RelatedContext = lblRelatedChat.Text,
                            Type = ChatChannelInviteEntity.InvitationTypes.ChatInvitation
                        };
                    }
                    else if (lblRelatedtTicket.Visible && !string.IsNullOrEmpty(lblRelatedtTicket.Text.Trim()))
                    {
                        chatChannelAssociation = new AgentRelatedChannelItem()
                        {
                            RelatedContext = lblRelatedtTicket.Text,
                            Type = ChatChannelInviteEntity.InvitationTypes.TicketInvitation
                        };
                    }

                    // Create channel info
					ChatChannelEntity createdChannel = ChatChannelHelper.CreateAdhocChannel(channelName, UserHelper.ManagementUser.UserID, chatChannelAssociation);
                    // The new channel is opened in a client window through a startup script. Its
                    // key differs from the close script's key, so both scripts are emitted.
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "OpenNewWindow", ChatChannelScriptHelper.GetChannelPopupScript(createdChannel.ChatChannelID), true);
					// From here on channelID is set, so any later recipients in the loop reuse
					// this channel.
					channelID = createdChannel.ChatChannelID;

                    // Join this channel and send off first message
                    UserHelper.ManagementUser.UserData.JoinChannel(channelID.Value);
                    ChatChannelMessageEntity newMessage = new ChatChannelMessageEntity();
                    newMessage.ChatChannelID = channelID.Value;
                    newMessage.DateSubmittedUTC = DateTime.UtcNow;
                    // Carriage returns and line feeds are stored as literal backslash sequences. A
                    // typed CR LF line break becomes the four characters \r\n.
                    newMessage.TextSubmitted = txtMessage.Text.Replace("\r", @"\r").Replace("\n", @"\n");
                    newMessage.UserID = UserHelper.ManagementUser.UserID;
                    newMessage.IsHTML = false;
                    newMessage.ViewRestriction = (int)ChatChannelMessageEntity.ViewRestrictionTypes.None;
					newMessage.ChatSenderType = (int)ChatChannelMessageEntity.ChatSenderTypes.Agent;
                    // The sender joins the channel and the first message is saved before any
                    // invite, so invited agents find the message already in the channel.
                    newMessage.Save();
                }

                // Check if channel available
                if (channelID == null)
                    return;
					
                // Create chat invite for this chat session
                ChatChannelHelper.CreateChannelPermission(channelID.Value, userID);
                // Every recipient gets channel permission and an invite that starts Pending, has
                // no response date, and pops up automatically.
                ChatChannelInviteEntity newUserInvite = new ChatChannelInviteEntity();
                newUserInvite.UserID_From = UserHelper.ManagementUser.UserID;
                newUserInvite.UserID_To = userID;
                newUserInvite.DateIssuedUTC = DateTime.UtcNow;
                newUserInvite.DateRespondedUTC = null;
                newUserInvite.InvitationMessage = txtMessage.Text.Replace("\r", @"\r").Replace("\n", @"\n");
                // The related numbers come from the label texts filled on first load. They are
                // empty when the query string passed none.
                newUserInvite.RelatedChatNumber = lblRelatedChat.Text;
                newUserInvite.RelatedTicketNumber = lblRelatedtTicket.Text;
                newUserInvite.ChatChannelID = channelID.Value;
                // The invite type comes from the mode query value. It does not depend on which
                // label was used for the channel association.
                newUserInvite.InviteType = (int)this.CurrentInvite.InviteMethod;
                newUserInvite.InviteStatus = (int)ChatChannelInviteEntity.InvitationInviteStatuses.Pending;
                newUserInvite.IsAutoPopup = true;
                newUserInvite.Save();
            }

            // Reached only when every recipient got an invite. Any earlier return leaves the popup
            // without this close script and with ResultFailure set.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "CloseWindow", "ClosePopup();", true);
        }

        /// <summary>
        /// Close form action
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel does no server work besides asking the client to close the popup.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "CloseWindow", "ClosePopup();", true);
        }

        /// <summary>
        /// Intial setup function
        /// </summary>
        /// <returns>True/False depending on what options were chosen from parameters</returns>
        private bool InitialSetupForm()
        {
            // Setup form first with data from querystring parameters
            if (Recipients.Count > 0)
            {
                // A predefined recipient list replaces the drop-down with a label. One recipient
                // shows that user's name; several show the "multiple" text.
                lblPredefinedRecipient.Visible = true;
                ddAgent.Visible = false;

                if (Recipients.Count == 1)
                {
                    // An id missing from the user cache switches to the "selected agent not
                    // available" view and returns false, which makes Page_Load stop. Only the
                    // single-recipient case is checked this way.
                    UserEntity singleUser = UserEntity.Cache.Get(Recipients[0]);
                    if (singleUser != null)
                    {
                        lblPredefinedRecipient.Text = singleUser.FullName;
                    }
                    else
                    {
                        // if user is not allowed to be sent a message
                        divNoAgentsArea.Visible = false;
                        divAgentInvitationArea.Visible = false;
                        divSelectedAgentNotAvailable.Visible = true;
                        SetupReadOnlyForm();
                        return false;
                    }
                }
                else
                {
                    lblPredefinedRecipient.Text = GlobalStrings.Multiple;
                }

                // Returning true lets Page_Load go on with the normal partial popup style.
                PopupStyle = PopupType.Partial;
                return true;
            }

            // If query did not specify recipient, show agent choices
            IEnumerable<int> agentIDs = OnlineAgentTracker.AllOnlineAgents().Where(p => p != UserHelper.ManagementUser.UserData.UserID);
            if (agentIDs.Any())
            {
                PopupStyle = PopupType.Partial;
                return true;
            }

            divNoAgentsArea.Visible = true;
            divAgentInvitationArea.Visible = false;
            divSelectedAgentNotAvailable.Visible = false;
            SetupReadOnlyForm();
            return false;
        }

        /// <summary>
        /// Setup form as a read only form
        /// </summary>
        private void SetupReadOnlyForm()
        {
            // Read-only mode hides Send, relabels Cancel with the @OK resource id, and sets the
            // popup to close-only style. Cancel still only closes the popup.
            PopupStyle = PopupType.CloseWindowOnly;
            btnCancel.ResourceIDGlobal = "@OK";
            btnSend.Visible = false;
        }
    }
}
