/*
 * Popup that lets a local agent send an invitation message to one or more other agents, either
 * into an existing chat channel named in the query string or into a newly created ad hoc channel.
 * Query string values are read lazily into cached properties: Recipients from userIds,
 * PreselectedUserID from puid and CurrentInvite from mode, relatedTicket, relatedChat and
 * channelId. Page_Load uses InitialSetupForm to choose between a fixed-recipient label, an agent
 * dropdown or a read-only message. btnSend_Click validates the form, checks each recipient, saves
 * one invite per recipient and queues it on that agent's tracking item, then closes the popup.
 */
namespace BridaNix.MRS.UserControls.Popups
{
  using System;
  using System.Collections.Generic;
  using System.Web;
  using EvbeDex.HyperControls;
  using EvbeDex.Web;
  using BridaNix.Business;
  using BridaNix.Data;
  using BridaNix.HelperClasses;
  using BridaNix.HelperClasses.ChatChannels;
  using BridaNix.HelperClasses.Tracking;
  using BridaNix.MRS.HelperClasses;

  /// <summary>
  /// Used to invite an agent to a channel.
  /// </summary>
  public partial class frmInviteAgentChat : CustomPage
  {
    /// <summary>
    /// Caches for the CurrentInvite, PreselectedUserID and Recipients properties; null means the
    /// query string has not been read yet.
    /// </summary>
    private InvitationType _CurrentInvite = null;
    private int? _PreselectedUserID = null;
    private List<int> _Recipients = null;

    /// <summary>
    /// Init event handler.  
    /// </summary>
    /// <param name="e">Event args.</param>
    protected override void OnInit(EventArgs e)
    {
      this.btnSend.Click += new EventHandler(this.btnSend_Click);
      this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
      base.OnInit(e);

      // Only registers a client-side close script; the request still runs on the server, which is
      // why btnSend_Click repeats the same check.
      if (!UserHelper.ManagementUser.IsLocalAgent || !Global.Settings.DB_EnableAgentInstantMessenger)
      {
        this.ClientScript.RegisterStartupScript(this.GetType(), "CloseWindow", "ClosePopup();", true);
      }
    }

    /// <summary>
    /// Event handler for the page load method.
    /// </summary>
    /// <param name="sender">Calling object.</param>
    /// <param name="e">Event arguments.</param>
    protected void Page_Load(object sender, EventArgs e)
    {
      if (!CustomPage.HasEnterpriseFunctionality || !Global.Settings.DB_EnableAgentInstantMessenger)
      {
        // Response.Redirect with one argument ends the response, so nothing below runs for users
        // without enterprise functionality or with the messenger off.
        Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");
      }

      this.Title = GlobalStrings.NewInstantMessage;

      // InitialSetupForm is evaluated first on every request, postbacks included, so its
      // visibility settings are reapplied each time; the dropdown and labels are filled only on
      // the first request.
      if (InitialSetupForm() && !IsPostBack)
      {
        ChatChannelEntity cce = null;
        if (this.CurrentInvite.ChatChannelID != null)
        {
          cce = ChatChannelEntity.Get(this.CurrentInvite.ChatChannelID.Value);
        }

        // The dropdown is only filled when no recipients came in userIds; with predefined
        // recipients InitialSetupForm has already hidden it.
        if (this.Recipients.Count == 0)
        {
          List<AgentTrackingItem> availableAgents = new List<AgentTrackingItem>();

          // For an existing channel that is not short-lived, agents are searched with
          // SearchType.Inner against that channel; otherwise SearchType.All is used with the
          // current user's data.
          if (cce != null && !cce.IsShortLivedChannel)
          {
            availableAgents = BridaNix.HelperClasses.Tracking.AgentTrackingItemList.GetCurrent(BridaNix.HelperClasses.Tracking.AgentTrackingItemList.SearchType.Inner, cce.ChatChannelID);
          }
          else
          {
            availableAgents = BridaNix.HelperClasses.Tracking.AgentTrackingItemList.GetCurrent(BridaNix.HelperClasses.Tracking.AgentTrackingItemList.SearchType.All, null, UserHelper.ManagementUser.UserData);
          }

          if (availableAgents.Count == 0)
          {
            this.ddAgent.Visible = false;
            this.lblNoAgents.Visible = true;
            this.lblNoAgents.Text = GlobalStrings.NA;
          }
          else
          {
            // The placeholder has an empty value, which btnSend_Click rejects with the
            // SelectAnAgent message.
            this.ddAgent.Items.Add(new System.Web.UI.WebControls.ListItem(GlobalStrings.SelectAnAgent, string.Empty));

            foreach (BridaNix.HelperClasses.Tracking.AgentTrackingItem agent in availableAgents)
            {
              UserEntity agentUser = agent.User;
              // Deleted users are skipped, so the list can end up holding only the placeholder
              // even though agents were found.
              if (!agentUser.IsDeleted)
              {
                this.ddAgent.Items.Add(new System.Web.UI.WebControls.ListItem(ChatChannelHelper.GetFormattedDisplayName(agentUser), agentUser.UserID.ToString()));
              }
            }

            // Setting SelectedValue to a value not in the list throws ArgumentOutOfRangeException;
            // e.g. puid=42 for an agent who is absent or deleted falls back to the placeholder at
            // index 0.
            try
            {
              if (this.PreselectedUserID != null)
              {
                this.ddAgent.SelectedValue = this.PreselectedUserID.Value.ToString();
              }
            }
            catch
            {
              this.ddAgent.SelectedIndex = 0;
            }
          }

          if (!this.ddAgent.Visible)
          {
            this.ResultFailure = BridaNix.Data.Strings.UserControls.Popups.frmInviteAgentChat.NoAgentsAvailable;
          }
        }

        // Related numbers come from the query string and are HTML-encoded into the labels;
        // btnSend_Click reads these label texts back to choose the related context and to fill the
        // invite.
        if (this.divAgentInvitationArea.Visible)
        {
          if (!string.IsNullOrEmpty(this.CurrentInvite.RelatedTicketNumber))
          {
            this.lblRelatedtTicket.Visible = true;
            this.lblRelatedtTicket.Text = HttpUtility.HtmlEncode(this.CurrentInvite.RelatedTicketNumber);
          }

          if (!string.IsNullOrEmpty(this.CurrentInvite.RelatedChatNumber))
          {
            this.lblRelatedChat.Visible = true;
            this.lblRelatedChat.Text = HttpUtility.HtmlEncode(this.CurrentInvite.RelatedChatNumber);
          }

          if (cce != null)
          {
            this.lblExisting.Visible = true;

            if (cce != null)
            {
              this.lblExisting.Text = cce.ChatChannelName;
            }
          }
        }
      }
    }

    /// <summary>
    /// Gets a preselected reciepient user id.
    /// </summary>
    public int? PreselectedUserID
    {
      get
      {
        // Once a positive id has been parsed it is returned without rereading the query string.
        if (this._PreselectedUserID != null)
        {
          return this._PreselectedUserID;
        }

        string tmpInput = Request.QueryString["puid"] ?? string.Empty;

        int userId = 0;
        // A missing, non-numeric, zero or negative puid leaves the result null, and since null is
        // not cached the query string is read again on the next access.
        int.TryParse(tmpInput, out userId);
        if (userId > 0)
        {
          this._PreselectedUserID = userId;
        }

        return this._PreselectedUserID;
      }
    }

    /// <summary>
    /// Event handler for the send button.
    /// </summary>
    /// <param name="sender">Calling object.</param>
    /// <param name="e">Event arguments.</param>
    protected void btnSend_Click(object sender, EventArgs e)
    {
      // Returns with no ResultFailure set.
      if (!UserHelper.ManagementUser.IsLocalAgent || !Global.Settings.DB_EnableAgentInstantMessenger)
      {
        return;
      }

      // lblNoAgents is shown only when Page_Load found no agents for the dropdown.
      if (this.lblNoAgents.Visible)
      {
        this.ResultFailure = BridaNix.Data.Strings.UserControls.Popups.frmInviteAgentChat.NoAgentsAvailable;
        return;
      }

      if (string.IsNullOrEmpty(this.txtMessage.Text))
      {
        this.ResultFailure = BridaNix.Data.Strings.UserControls.Popups.frmInviteAgentChat.NoMessageError;
        return;
      }

      // The selection check applies only in dropdown mode; with predefined recipients ddAgent is
      // hidden.
      if (this.ddAgent.Visible && this.ddAgent.SelectedValue.Equals(string.Empty))
      {
        this.ResultFailure = BridaNix.Data.Strings.UserControls.Popups.frmInviteAgentChat.SelectAnAgent;
        return;
      }

      List<int> recipients = new List<int>();
      if (this.Recipients.Count == 0)
      {
        int selectedUserID = -1;
        if (int.TryParse(ddAgent.SelectedValue, out selectedUserID))
        {
          recipients.Add(selectedUserID);
        }
      }
      else
      {
        recipients.AddRange(this.Recipients);
      }

      // Reached when the dropdown value does not parse as an int.
      if (recipients.Count == 0)
      {
        this.ResultFailure = GlobalStrings.NoLongerAvailable;
        return;
      }

      // Starts as the channel from the query string; when it is null, the first loop pass stores
      // the new ad hoc channel's id here, so for every later recipient the existing-channel branch
      // and its participation, queue and access checks run.
      int? cceId = this.CurrentInvite.ChatChannelID;

      // Any failure returns from inside the loop: recipients handled before it keep their saved
      // invites and the popup stays open with the failure message.
      foreach (int userId in recipients)
      {
        AgentTrackingItem agent = AgentTrackingItemList.Get(userId);
        if (agent == null)
        {
          this.ResultFailure = GlobalStrings.NoLongerAvailable;
          return;
        }

        if (cceId != null)
        {
          AgentChannelParticipation agCCE = new AgentChannelParticipation();
          // A participation already found for this channel means the agent is in it, so no invite
          // is sent.
          if (agent.TryGetParticipation(cceId.Value, out agCCE))
          {
            this.ResultFailure = GlobalStrings.AgentAlreadyActive;
            return;
          }

          if (agent.HasInviteInQueue(cceId.Value))
          {
            this.ResultFailure = GlobalStrings.AlreadyInvited;
            return;
          }

          ChatChannelEntity cce = ChatChannelEntity.Get(cceId.Value);
          if (cce == null)
          {
            this.ResultFailure = GlobalStrings.ChannelNotAvailable;
            return;
          }

          // For a short-lived channel the sender must have access and then grants the recipient a
          // permission, so the following access check passes; for other channels the recipient
          // must already have access.
          if (cce.IsShortLivedChannel)
          {
            if (!ChatChannelHelper.HasAccess(cceId.Value, UserHelper.ManagementUser.UserID))
            {
              this.ResultFailure = GlobalStrings.InvalidAccess;
              return;
            }

            ChatChannelHelper.CreateChannelPermission(cceId.Value, userId);
          }

          if (!ChatChannelHelper.HasAccess(cceId.Value, userId))
          {
            this.ResultFailure = GlobalStrings.InvalidAccess;
            return;
          }
        }
        else
        {
          string tmpSubject = GlobalStrings.InstantMessage;
          AgentRelatedChannelItem relatedChannel = null;
          // When both labels hold text the chat context wins over the ticket context.
          if (this.lblRelatedChat.Visible && !string.IsNullOrEmpty(this.lblRelatedChat.Text.Trim()))
          {
            relatedChannel = new AgentRelatedChannelItem()
            {
              RelatedContext = this.lblRelatedChat.Text,
              Type = ChatChannelInviteEntity.InvitationTypes.ChatRelated
            };
          }
          else if (this.lblRelatedtTicket.Visible && !string.IsNullOrEmpty(this.lblRelatedtTicket.Text.Trim()))
          {
            relatedChannel = new AgentRelatedChannelItem()
            {
              RelatedContext = this.lblRelatedtTicket.Text,
              Type = ChatChannelInviteEntity.InvitationTypes.TicketRelated
            };
          }

          // With no channel given, a new ad hoc channel is created for the first recipient, and
          // the sender is joined to it; the other recipients are invited to that channel.
          ChatChannelEntity cce = ChatChannelHelper.CreateAdhocChannel(tmpSubject, UserHelper.ManagementUser.UserID, relatedChannel);
          // Opens the new channel window for the sender on the client; the script uses a fixed
          // key, and ASP.NET keeps only the first script registered per type and key.
          this.ClientScript.RegisterStartupScript(this.GetType(), "OpenNewWindow", ChatChannelScriptHelper.GetChannelPopupScript(cce.ChatChannelID, true));

          cceId = cce.ChatChannelID;

          // The sender joins the channel only if it has a tracking item; Save persists the join.
          AgentTrackingItem current = AgentTrackingItemList.Get(UserHelper.ManagementUser.UserID);
          if (current != null)
          {
            current.JoinChannel(cceId.Value);
            current.Save();
          }

          ChatChannelMessageEntity cme = new ChatChannelMessageEntity();
          cme.ChatChannelID = cceId.Value;
          cme.DateSubmittedUTC = DateTime.UtcNow;
          // Line breaks are stored as literal backslash-r and backslash-n pairs; e.g. hi, a line
          // break, then there is saved as the text hi\r\nthere with real backslashes. The invite
          // message uses the same encoding.
          cme.TextSubmitted = this.txtMessage.Text.Replace("\r", "\\r").Replace("\n", "\\n");
          cme.UserID = UserHelper.ManagementUser.UserID;
          cme.IsHTML = false;
          cme.ViewRestriction = (int)BridaNix.Data.HelperClasses.ChatViewRestriction.None;
          cme.ChatSenderType = (int)ChatChannelMessageEntity.ChatSenderTypes.FromAgent;
          cme.Save();
        }

        if (cceId == null)
        {
          return;
        }

        // One invite record per recipient, with the invite method taken from the mode query value
        // and auto-popup set.
        ChatChannelInviteEntity cci = new ChatChannelInviteEntity()
        {
          UserID_From = UserHelper.ManagementUser.UserID,
          UserID_To = userId,
          DateIssuedUTC = DateTime.UtcNow,
          DateRespondedUTC = null,
          InvitationMessage = this.txtMessage.Text.Replace("\r", "\\r").Replace("\n", "\\n"),
          RelatedChatNumber = this.lblRelatedChat.Text,
          RelatedTicketNumber = this.lblRelatedtTicket.Text,
          ChatChannelID = cceId.Value,
          InviteType = (int)this.CurrentInvite.InviteMethod,
          InviteStatus = (int)ChatChannelInviteEntity.InviteStatusTypes.Sent,
          IsAutoPopup = true
        };
        // Saved before queuing because the queue item carries this invite's ChatChannelInviteID.
        cci.Save();
        // The queued invite on the recipient's tracking item is what HasInviteInQueue finds on a
        // later send, which then reports AlreadyInvited.
        agent.InviteToChannel(new AgentInvitationQueueItem()
        {
          ChatChannelID = cceId.Value,
          ChatChannelInviteID = cci.ChatChannelInviteID
        });
      }

      // Reached only after every recipient was processed without a failure.
      this.ClientScript.RegisterStartupScript(this.GetType(), "CloseWindow", "ClosePopup();", true);
    }

    /// <summary>
    /// Event handler for the cancel button.
    /// </summary>
    /// <param name="sender">Calling object.</param>
    /// <param name="e">Event arguments.</param>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
      this.ClientScript.RegisterStartupScript(this.GetType(), "CloseWindow", "ClosePopup();", true);
    }

    /// <summary>
    /// Returns false when the popup should show only a read-only message: a single predefined
    /// recipient without a tracking item, or no recipients and no current agents for this user.
    /// With several recipients, availability is not checked here but per recipient in
    /// btnSend_Click.
    /// </summary>
    private bool InitialSetupForm()
    {
      if (this.Recipients.Count > 0)
      {
        this.lblPredefinedRecipient.Visible = true;
        this.ddAgent.Visible = false;

        if (this.Recipients.Count == 1)
        {
          BridaNix.HelperClasses.Tracking.AgentTrackingItem att = AgentTrackingItemList.Get(this.Recipients[0]);
          if (att != null)
          {
            this.lblPredefinedRecipient.Text = ChatChannelHelper.GetFormattedDisplayName(att.User);
          }
          else
          {
            this.divNoAgentsArea.Visible = false;
            this.divAgentInvitationArea.Visible = false;
            this.divSelectedAgentNotAvailable.Visible = true;
            SetupReadOnlyForm();
            return false;
          }
        }
        else
        {
          this.lblPredefinedRecipient.Text = GlobalStrings.Multiple;
        }

        PopupStyle = PopupType.SmallAutoSize;
        return true;
      }

      if (AgentTrackingItemList.GetCurrent(UserHelper.ManagementUser.UserData).Count == 0)
      {
        this.divNoAgentsArea.Visible = true;
        this.divAgentInvitationArea.Visible = false;
        this.divSelectedAgentNotAvailable.Visible = false;
        SetupReadOnlyForm();
        return false;
      }

      PopupStyle = PopupType.SmallAutoSize;
      return true;
    }

    private void SetupReadOnlyForm()
    {
      PopupStyle = PopupType.SmallMessage;
      this.btnCancel.ResourceIDGlobal = "@OK";
      this.btnSend.Visible = false;
    }

    /// <summary>
    /// Parses the query string once per request and caches the result. mode is matched
    /// case-insensitively, and a missing or unknown value keeps the Private default; e.g.
    /// mode=public&amp;relatedChat=abc&amp;channelId=12 gives Public, chat abc and channel 12,
    /// while channelId=-1 leaves no channel.
    /// </summary>
    private InvitationType CurrentInvite
    {
      get
      {
        if (this._CurrentInvite != null)
        {
          return this._CurrentInvite;
        }

        InvitationType tmpInvite = new InvitationType();
        string tmpString = Request.QueryString["mode"] ?? string.Empty;

        if (!string.IsNullOrEmpty(tmpString))
        {
          switch (tmpString.ToUpperInvariant())
          {
            case "PRIVATE":
              tmpInvite.InviteMethod = ChatChannelInviteEntity.InvitationTypes.Private;
              break;
            case "PUBLIC":
              tmpInvite.InviteMethod = ChatChannelInviteEntity.InvitationTypes.Public;
              break;
            case "TICKETRELATED":
              tmpInvite.InviteMethod = ChatChannelInviteEntity.InvitationTypes.TicketRelated;
              break;
            case "CHATRELATED":
              tmpInvite.InviteMethod = ChatChannelInviteEntity.InvitationTypes.ChatRelated;
              break;
            default:
              break;
          }
        }

        tmpString = Request.QueryString["relatedTicket"] ?? string.Empty;
        if (!string.IsNullOrEmpty(tmpString))
        {
          tmpInvite.RelatedTicketNumber = tmpString;
        }

        tmpString = Request.QueryString["relatedChat"] ?? string.Empty;
        if (!string.IsNullOrEmpty(tmpString))
        {
          tmpInvite.RelatedChatNumber = tmpString;
        }

        int? tmpInt = Request.QueryInt("channelId");
        if (tmpInt != null && tmpInt.Value > -1)
        {
          tmpInvite.ChatChannelID = tmpInt.Value;
        }

        this._CurrentInvite = tmpInvite;
        return this._CurrentInvite;
      }
    }

    /// <summary>
    /// Gets the predefined recipient user ids.
    /// </summary>
    public List<int> Recipients
    {
      get
      {
        if (this._Recipients != null)
        {
          return this._Recipients;
        }

        List<int> tmpList = new List<int>();
        // userIds holds pipe-separated ids; empty entries are dropped, non-numeric ones skipped
        // and duplicates kept, e.g. 5|x|7||5 gives 5, 7, 5. The list is cached even when empty.
        string tmpString = Request.QueryString["userIds"] ?? string.Empty;
        if (!string.IsNullOrEmpty(tmpString))
        {
          int tmpInt = -1;
          foreach (string split in tmpString.Split(new char[1] { '|' }, StringSplitOptions.RemoveEmptyEntries))
          {
            if (int.TryParse(split, out tmpInt))
            {
              tmpList.Add(tmpInt);
            }
          }
        }

        this._Recipients = tmpList;
        return tmpList;
      }
    }

    /// <summary>
    /// Invite settings parsed from the query string; the constructor sets the defaults of Private,
    /// empty related numbers and no channel.
    /// </summary>
    private class InvitationType
    {
      public InvitationType()
      {
        this.InviteMethod = ChatChannelInviteEntity.InvitationTypes.Private;
        this.RelatedChatNumber = string.Empty;
        this.RelatedTicketNumber = string.Empty;
        this.ChatChannelID = null;
      }

      public ChatChannelInviteEntity.InvitationTypes InviteMethod { get; set; }

      public string RelatedChatNumber { get; set; }

      public string RelatedTicketNumber { get; set; }

      public int? ChatChannelID { get; set; }
    }
  }
}
