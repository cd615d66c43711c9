/*
 * Shows a ticket in a preview pane. OnInit wires the tab link buttons, and Page_Load loads
 * TheTicket, marks it read, fills the header, conversation and chats, and sets which buttons show.
 * Each tab handler fills its control and sets a client flag such as LoadedDetails, so that the
 * client does not load that tab again; a full refresh resets the flags. Every handler reads
 * TheTicket, which Page_Load sets before postback events run.
 */
using System;
using System.Web;
using System.Web.UI;
using EvbeDex.MasterPages;
using EvbeDex.MasterPages.V5;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.Data.Caching;
using static BridaNix.Data.Strings.Tickets;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.HelperClasses.ChatChannels;
using BridaNix.HelperClasses.Email;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.UserControls.TicketControls;


namespace BridaNix.MRS.Tickets
{
    public partial class frmTicketPreview : CustomPage
    {
        int ticketID;

        /// <summary>
        /// Reloaded on every request, including postbacks; it stays null when the ticketid query
        /// value is 0.
        /// </summary>
        protected TicketEntity TheTicket;

        public int TicketID
        {
			get
			{
				return ticketID;
			}
			set
			{
				ticketID = value;
			}
		}

        public string VPath
        {
            get { return EvbeDex.Web.WebPath.VirtualAppPathNS; }
        }

        /// <summary>
        /// Handlers are attached here, before load, so that postback events raised later in the
        /// lifecycle reach them; MultiPageID links the tab strip to MP1.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            FullRefreshLinkButton.Click += new EventHandler(FullRefreshLinkButton_Click);
            TicketDetailsLinkButton.Click += new EventHandler(TicketDetailsLinkButton_Click);
            TicketCustomDataLinkButton.Click += new EventHandler(TicketCustomDataLinkButton_Click);
            TicketSearchKBLinkButton.Click += new EventHandler(TicketSearchKBLinkButton_Click);
            TicketSearchResolutionsLinkButton.Click += new EventHandler(TicketSearchResolutionsLinkButton_Click);
            TabStrip.MultiPageID = MP1.UniqueID;
            TicketCustomFields1.UseIndentedLabels = false;
            btnGetAssistance.Click += new EventHandler(btnGetAssistance_Click);
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
			tabCustomData.Visible = Global.Settings.CustomFieldsExist;

            TicketID = GetQueryInt("ticketid");
            ((InnerPreview)Master).ShouldPadContents = false;

            btnGetAssistance.Visible = HasEnterpriseFunctionality;
            TicketRelatedChats1.IsPreview = true;
            PrintIcon.ClientSideScriptOnClick = "javascript:PrintInNewWindow(" + TicketID + ");";

            // With no ticket id, only the controls above are set; everything below needs a loaded
            // ticket.
            if (TicketID == 0)
                return;

            // Only the first request resets to the first tab, so postbacks keep the tab the user
            // chose.
            if (!IsPostBack)
            {
                TabStrip.SelectedIndex = 0;
                MP1.SelectedIndex = 0;
            }

            // Loading, the read flag and the save run inside this scope;
            // TicketKBSearch1.Initialize below runs after it is disposed.
            using (new global::BridaNix.Data.DataLayerImpersonate())
            {
                TheTicket = TicketEntity.Get(TicketID);
                TicketReadFlagEntity.Add(UserHelper.ManagementUser.UserID, TicketID);
                // Only the ticket's assigned user stamps HoldStartReadUTC and saves, and this
                // repeats on every postback.
                if (TheTicket.UserID == UserHelper.ManagementUser.UserID)
                {
                    TheTicket.HoldStartReadUTC = DateTime.UtcNow;
                    TheTicket.Save(UserHelper.ManagementUser.UserID, BridaNix.Data.HelperClasses.InterfaceUsedTypes.AgentWebInterface);
                }

                HeaderLabels.Add(BridaNix.Data.GlobalStrings.TicketNumber, TheTicket.TicketNumber);
                var ticketStats = TheTicket.GetTicketStats();
                string otherTicketsString = "";
                // The stat row appears only when the stats report more than one open ticket; for
                // example, 3 open tickets in 2 departments format 3 and 2 into TicketStatRow.
                if (ticketStats.OpenTickets > 1)
                {
                    otherTicketsString = string.Format(BridaNix.Data.Strings.Tickets.frmTicketPreview.TicketStatRow, ticketStats.OpenTickets, ticketStats.DepartmentsWithOpenTickets);
                }
                // Only the address is HTML-encoded; the stat row is appended as formatted.
                HeaderLabels.Add(BridaNix.Data.GlobalStrings.Email, HttpUtility.HtmlEncode(MailHelper.FormatEmailAddresses(TheTicket.CustomerEmailAddress)) + otherTicketsString);

                // FullRefreshLinkButton_Click passes the same flags, so a refresh rebuilds the
                // same conversation view.
                TicketViewer1.LoadData(TheTicket, 0, new TicketViewer.VisibilityFlags[] { TicketViewer.VisibilityFlags.Emails, default(TicketViewer.VisibilityFlags), TicketViewer.VisibilityFlags.Resolutions });
                TicketRelatedChats1.LoadData(TheTicket);

                // UseAjaxTabLoading defaults to true. When it is off, the first load fills every
                // lazy tab up front by calling the handlers directly, which ignore their
                // arguments.
                if (!IsPostBack && !UserSettingsCache.GetBoolSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.UseAjaxTabLoading, true))
                {
                    TicketDetailsLinkButton_Click(this, null);
                    TicketSearchResolutionsLinkButton_Click(this, null);
                    TicketSearchKBLinkButton_Click(this, null);
                    TicketCustomDataLinkButton_Click(this, null);
                }

                ShowOrHideButtons();
                SetReplyButtonFunctionality();
            }

            TicketKBSearch1.Initialize(TheTicket.DepartmentID);
            Title = string.Format("{0} - {1}", TheTicket.TicketNumber, TheTicket.Subject);
        }

        protected void btnGetAssistance_Click(object sender, EventArgs e)
        {
            // TheTicket is null when the page was opened with ticket id 0.
            if (TheTicket != null)
            {
                // The parent.parent prefix runs the invite popup script in the window two frames
                // above this preview.
                ScriptManager.RegisterClientScriptBlock(Page,
                    GetType(),
                    "OpenChatInvite",
                    "parent.parent." +
                    ChatChannelScriptHelper.GetInvitePopupScript(
                        ChatChannelInviteEntity.InvitationTypes.TicketRelated,
                        TheTicket.TicketNumber),
                    true);
            }
        }

        private void TicketCustomDataLinkButton_Click(object sender, EventArgs e)
        {
            // The focus script is registered only when the custom fields contain a text box.
            TicketCustomFields1.LoadFromTicket(TheTicket.TicketID);
            ScriptManager.RegisterStartupScript(this, GetType(), "LoadedCustomData", "LoadedCustomData=true;", true);
            Control c = TicketCustomFields1.FirstTextBoxObject;
            if (c != null)
            {
                ScriptManager.RegisterStartupScript(this, GetType(), "LoadedCustomData_Focus", "document.getElementById('" + c.ClientID + "').focus();", true);
            }
        }

        private void TicketDetailsLinkButton_Click(object sender, EventArgs e)
        {
            TicketDetailsPanel1.LoadData(TheTicket);
            ScriptManager.RegisterStartupScript(this, GetType(), "LoadedDetails", "LoadedDetails=true;", true);
        }

        private void TicketSearchResolutionsLinkButton_Click(object sender, EventArgs e)
        {
            TicketSearch1.FillKBSearch(TheTicket);
            ScriptManager.RegisterStartupScript(this, GetType(), "LoadedSearchResolutions", "LoadedSearchResolutions=true;", true);
        }

        private void TicketSearchKBLinkButton_Click(object sender, EventArgs e)
        {
            TicketKBSearch1.FillKBSearch(TheTicket);
            ScriptManager.RegisterStartupScript(this, GetType(), "LoadedSearchKB", "LoadedSearchKB=true;", true);
        }

        private void SetReplyButtonFunctionality()
        {
            // False opens the reply editor in the parent frame; true, or an unset value, opens a
            // popup window keyed by ticket id, so repeated replies to the same ticket reuse one
            // window.
            if (!UserSettingsCache.GetBoolSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.ReplyModePopup, true))
            {
                ReplyIcon.ClientSideScriptOnClick = string.Format("parent.location.href='frmTicket.aspx?ticketid={0}&reply=true'", TicketID);
                ReplyAllIcon.ClientSideScriptOnClick = string.Format("parent.location.href='frmTicket.aspx?ticketid={0}&replyall=true'", TicketID);
            }
            else
            {
                ReplyIcon.ClientSideScriptOnClick = string.Format("GenericPopup('frmTicket.aspx?ticketid={0}&popup=true&reply=true', 'replyTicket{0}', 'width=850,height=500,resizable=yes')", TicketID);
                ReplyAllIcon.ClientSideScriptOnClick = string.Format("GenericPopup('frmTicket.aspx?ticketid={0}&popup=true&replyall=true', 'replyTicket{0}', 'width=850,height=500,resizable=yes')", TicketID);
            }
        }

        /// <summary>
        /// A deleted ticket hides every action icon and makes chats read-only. Otherwise Reply
        /// shows only to the assigned user, and only while the status is open or unlocked: a closed
        /// unlocked status keeps Reply visible, and a closed locked one hides it.
        /// </summary>
        private void ShowOrHideButtons()
        {
            if (TheTicket.IsDeleted)
            {
                TakeOwnershipIcon.Visible = false;
                ReplyIcon.Visible = false;
                ReplyAllIcon.Visible = false;
                AddNoteIcon.Visible = false;
                TicketRelatedChats1.IsReadOnly = true;
            }
            else
            {
                TakeOwnershipIcon.Visible = CanTakeOwnership();
                TicketStatusEntity ticketStatus = TicketStatusCache.Get(TheTicket.TicketStatusID);
                ReplyIcon.Visible = TheTicket.UserID == UserHelper.ManagementUser.UserID && (ticketStatus.IsOpen || !ticketStatus.IsLocked);
                ReplyAllIcon.Visible = TheTicket.UserID == UserHelper.ManagementUser.UserID && (ticketStatus.IsOpen || !ticketStatus.IsLocked);
                AddNoteIcon.Visible = CanAddNote();
            }
        }

        private void FullRefreshLinkButton_Click(object sender, EventArgs e)
        {
            TicketEntity t;
            using (new DataLayerImpersonate())
            {
                // Fetches the ticket again rather than using TheTicket, and stops silently if it
                // no longer exists.
                t = TicketEntity.Get(TicketID);

                if (t == null)
                    return;

                TicketViewer1.LoadData(t, 0, new TicketViewer.VisibilityFlags[] { TicketViewer.VisibilityFlags.Emails, default(TicketViewer.VisibilityFlags), TicketViewer.VisibilityFlags.Resolutions });
                TicketRelatedChats1.LoadData(t);

                // Clearing every Loaded flag and then calling ReselectTab makes each lazy tab
                // fetch its data again when it is next shown.
                ScriptManager.RegisterStartupScript(this, GetType(), "fullrefresh", "LoadedSearchKB = false;LoadedSearchResolutions = false;LoadedCustomData = false;LoadedChats = false;LoadedDetails = false;ReselectTab();", true);
            }
        }

        /// <summary>
        /// True only when the viewer is not the assigned user and belongs to the ticket's group.
        /// </summary>
        private bool CanTakeOwnership()
        {
            if (TheTicket.UserID == UserHelper.ManagementUser.UserID)
                return false;

            System.Collections.Generic.List<GroupEntity> groups = GroupCache.GetByUser(UserHelper.ManagementUser.UserID);
            foreach (GroupEntity g in groups)
            {
                if (TheTicket.GroupID == g.GroupID)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Checks run from broadest to narrowest: system administrator, then administrator of the
        /// ticket's group, then plain member of that group.
        /// </summary>
        private bool CanAddNote()
        {
            if (UserHelper.ManagementUser.IsSysAdmin)
                return true;

            foreach (UserInGroupEntity uig in UserInGroupCache.GetAdminGroupsByUser(UserHelper.ManagementUser.UserID))
            {
                if (uig.GroupID == TheTicket.GroupID)
                    return true;
            }

            System.Collections.Generic.List<GroupEntity> groups = GroupCache.GetByUser(UserHelper.ManagementUser.UserID);
            foreach (GroupEntity g in groups)
            {
                if (TheTicket.GroupID == g.GroupID)
                    return true;
            }

            return false;
        }

        protected void TakeOwnershipIcon_Click(object sender, EventArgs e)
        {
            // Permission is checked again here because the postback can run whatever the icon's
            // visibility was.
            if (!CanTakeOwnership())
                return;

            TicketHandling.TakeOwnership(TheTicket, UserHelper.ManagementUser.UserID);
            // The ticket is reloaded so that forwarding and the button visibility use the new
            // owner; the icon then hides, because the viewer is now the assigned user.
            TheTicket = TicketEntity.Get(TheTicket.TicketID);
            TicketHandling.SendForwardToAgent(TheTicket);

            ShowOrHideButtons();
            // The parent grid is refreshed only if the parent frame defines refreshGrid.
            Page.ClientScript.RegisterStartupScript(GetType(), "sdgkjhsdgkjhgs", "if (parent.refreshGrid) parent.refreshGrid(true,'');", true);
        }
    }
}
