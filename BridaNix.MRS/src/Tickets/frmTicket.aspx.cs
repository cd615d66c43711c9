/*
 * Shows one support ticket to an agent, or composes a new one, and sends replies. Page_Load reads
 * "ticketid" or "ticketnum" from the query string, loads the ticket, prepares the reply panel, and
 * sets which toolbar items show through ShowReplyPane and ShowOrHideButtons. Reply mode lives in
 * ViewState (ShowReply, ShowReplyAll). A per-page key (TicketUniqueID) links notes, custom fields,
 * priority and pin choices, and attached chat and ticket ids to a ticket that is not saved yet.
 * Sending runs through SendFunction, which calls PrepareNewTicket or PrepareExistingTicket, then
 * sends the reply and redirects or closes the popup. Many handlers emit client script that clears
 * the Loaded* flags so lazily loaded tabs fetch again.
 */
using System;
using System.Collections.Generic;
using System.Web;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.UserControls;
using BridaNix.Data;
using EvbeDex.Web.Controls;
using BridaNix.Data.HelperClasses;
using EvbeDex.Common;
using BridaNix.Data.Caching;
using EvbeDex.MasterPages.V5;
using BridaNix.MRS.UserControls.TicketControls;
using BridaNix.HelperClasses.SessionDataClasses;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.Data.Enums;
using BridaNix.HelperClasses;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web;
using BridaNix.HelperClasses.ChatChannels;
using Telerik.Web.UI;

namespace BridaNix.MRS.Tickets
{
    public partial class frmTicket : CustomPage
    {
        /// <summary>
        /// Three-state cache for ShowReply: -1 means not read yet in this request, 0 is false, 1 is
        /// true. The getter fills it once from ViewState or the query string.
        /// </summary>
        private int _showReply = -1;
        /// <summary>
        /// Same three-state cache as _showReply, used by ShowReplyAll.
        /// </summary>
        private int _showReplyAll = -1;

        /// <summary>
        /// Built in OnInit and added to the send menu. Page_Load shows it only when an existing
        /// ticket was loaded, because transferring needs a ticket number.
        /// </summary>
        protected RadMenuItem SendAndTransferMenuOption;
        /// <summary>
        /// Null while composing a new ticket, or when the id or number given matches nothing. Most
        /// visibility and permission checks branch on this null.
        /// </summary>
        protected TicketEntity TheTicket;
        /// <summary>
        /// 0 means "new ticket" throughout the page. Page_Load sets it from the query string, or
        /// from the ticket found by number. SendFunction uses it to choose between the new-ticket
        /// and existing-ticket paths.
        /// </summary>
        public int TicketID;
        protected Control ToFocus;

        /// <summary>
        /// Reply draft fields kept in session state. Marked Serializable because session state
        /// stored out of process must serialize what it holds.
        /// </summary>
        [Serializable]
        public class UniqueReplyInfo
        {
            public string Bcc;
            public string Cc;
            public string Encoding;
            public string NoteComment;
            public string Subject;
            public string To;
            /// <summary>
            /// Created here so a fresh instance never has a null attachment list.
            /// </summary>
            public List<string> Attachments = new List<string>();

            /// <summary>
            /// Get-or-create lookup keyed only by the caller's id. Within one session, every call
            /// with the same id returns the same object, so edits to it persist without being
            /// stored again.
            /// </summary>
            public static UniqueReplyInfo GetInstance(string id)
            {
                // Look for it in the session state
                var ri = HttpContext.Current.Session[id] as UniqueReplyInfo;
                if (ri == null)
                {
                    // Not there, so add it
                    ri = new UniqueReplyInfo();
                    // Stored before returning, so later changes made by the caller land on the
                    // session copy.
                    HttpContext.Current.Session[id] = ri;
                }

                // Return it
                return ri;
            }
        }

        /// <summary>
        /// Per-page-instance key. It is made once as 32 hex digits ("n" format) and kept in
        /// ViewState, so it survives postbacks of this page. Two open copies of the page each get
        /// their own key. Session entries for unsaved notes, custom fields and attachments are
        /// keyed from it.
        /// </summary>
        public string TicketUniqueID
        {
            get
            {
                // The read and the write must use the same literal key. If they differed, each
                // postback would mint a new id and lose track of the session data saved under the
                // old one.
                var toReturn = ViewState["{04279DC5-677C-44c9-A8F6-253D669878C7}"] as string;
                if (toReturn == null)
                {
                    toReturn = Guid.NewGuid().ToString("n");
                    ViewState["{04279DC5-677C-44c9-A8F6-253D669878C7}"] = toReturn;
                }

                return toReturn;
            }
        }

        /// <summary>
        /// Query string for the note editor. With TicketID 0, notes go to session storage under
        /// TicketUniqueID. Otherwise they go to the ticket; for example, TicketID 42 gives
        /// "commentType=ticket&amp;ticketID=42".
        /// </summary>
        public string AddEditNoteQS
        {
            get
            {
                if (TicketID == 0)
                    return String.Format("commentType=session&sessionId={0}", TicketUniqueID);

                return String.Format("commentType=ticket&ticketID={0}", TicketID);
            }
        }
        /// <summary>
        /// Pass-throughs that expose the reply panel's client ids and editor to page markup and
        /// script.
        /// </summary>
        public string RadTextClientID { get { return TicketReplyPanel1.RadTextClientID; } }
        public string EmailAddressClientID { get { return TicketReplyPanel1.EmailAddressClientID; } }
        public string TxtBodyPlainClientID { get { return TicketReplyPanel1.TxtBodyPlainClientID; } }
        public string TxtCCClientID { get { return TicketReplyPanel1.TxtCCClientID; } }
        public string TxtBCCClientID { get { return TicketReplyPanel1.TxtBCCClientID; } }
        public string TxtSubjectClientID { get { return TicketReplyPanel1.TxtSubjectClientID; } }
        public Telerik.Web.UI.RadEditor RadTextEditor { get { return TicketReplyPanel1.RadTextEditor; } }

        /// <summary>
        /// True only for the exact, case-sensitive value "true"; "popup=True" counts as not a
        /// popup.
        /// </summary>
        protected bool IsPopup { get { return Request.QueryString["popup"] == "true"; } }
        /// <summary>
        /// A value already in ViewState wins over the query string. The "reply" and "showreply"
        /// parameters are read only when ViewState has no entry yet. So after the setter stores
        /// false, a "reply=true" still in the URL no longer turns reply mode on.
        /// </summary>
        protected bool ShowReply
        {
            get
            {
                // Resolved at most once per request; later reads use the cached 0 or 1.
                if (_showReply == -1)
                {
                    // Setup the value
                    _showReply = 0;

                    // Check if we should set it to true
                    object val = ViewState["ShowReply"];
                    if (val != null)
                        _showReply = (bool)val ? 1 : 0;
                    else if (Request.QueryString["reply"] == "true" || Request.QueryString["showreply"] == "true")
                    {
                        // For example, a first GET with ?showreply=true gives 1 and saves true to
                        // ViewState for later postbacks.
                        _showReply = 1;
                        ViewState["ShowReply"] = true;
                    }
                }
                return _showReply == 1;
            }
            set
            {
                _showReply = value ? 1 : 0;
                ViewState["ShowReply"] = value;
            }
        }
        /// <summary>
        /// Works like ShowReply but reads only the "replyall" parameter and its own ViewState key.
        /// </summary>
        protected bool ShowReplyAll
        {
            get
            {
                if (_showReplyAll == -1)
                {
                    // Setup the value
                    _showReplyAll = 0;

                    // Check if we should set it to true
                    object val = ViewState["ShowReplyAll"];
                    if (val != null)
                        _showReplyAll = (bool)val ? 1 : 0;
                    else if (Request.QueryString["replyall"] == "true")
                    {
                        _showReplyAll = 1;
                        ViewState["ShowReplyAll"] = true;
                    }
                }
                return _showReplyAll == 1;
            }
            set
            {
                _showReplyAll = value ? 1 : 0;
                ViewState["ShowReplyAll"] = value;
            }
        }

        /// <summary>
        /// One-based position of the selected tab. For example, SelectedIndex 1 (the reading tab
        /// chosen by ShowReplyPane) gives 2.
        /// </summary>
        public int PageToLoad { get { return TabStrip.SelectedIndex + 1; } }

        #region Properties ------------------------------------------------------------------------
        public string VPath { get { return EvbeDex.Web.WebPath.VirtualAppPathNS; } }
        /// <summary>
        /// Casts the master page to Inner, which throws if the page runs under a different master.
        /// </summary>
        public string TipTextID { get { return ((Inner)Master).TipTextDivClientID; } }
        #endregion

        #region Events -----------------------------------------------------------------------------
        /// <summary>
        /// Wires the button and panel handlers before base.OnInit, then builds the status, priority
        /// and send menus in code. These menus are therefore rebuilt on every request, postbacks
        /// included. Their Value strings are the contract with the click handlers: a status id of 3
        /// gives "markasstatus3" in the status menu and plain "3" in the send menu.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            SendAfterTransferButton.Click += SendAfterTransferButton_Click;
            FullRefreshLinkButton.Click += FullRefreshLinkButton_Click;
            TicketDetailsLinkButton.Click += TicketDetailsLinkButton_Click;
            TicketCustomDataLinkButton.Click += TicketCustomDataLinkButton_Click;
            TicketSearchKBLinkButton.Click += TicketSearchKBLinkButton_Click;
            TicketSearchResolutionsLinkButton.Click += TicketSearchResolutionsLinkButton_Click;
            btnGetAssistance.Click += btnGetAssistance_Click;
            TicketReplyPanel1.DepartmentSelected += TicketReplyPanel1_DepartmentSelected;
            ((Inner)Master).HideTitleBar = Request.QueryBool("popup", false);
            // Links the tab strip to the multipage by UniqueID, so tab clicks switch MP1's views.
            TabStrip.MultiPageID = MP1.UniqueID;
            NotesLinkButton.Click += NotesLinkButton_Click;
            ReplyAllIcon.Click += ReplyAllIcon_Click;
            UndeleteIcon.Click += UndeleteIcon_Click;
            base.OnInit(e);

            // Adds one "mark as" entry and one "send and mark" entry for each cached ticket
            // status.
            foreach (TicketStatusEntity tse in TicketStatusCache.GetAll())
            {
                RadMenuItem mainmenu = new RadMenuItem();
                mainmenu.Text = String.Format(Strings.Menu.MarkAsStatus, GlobalString(tse.DisplayName));
                mainmenu.Value = "markasstatus" + tse.TicketStatusID;
                StatusMenuItem.Items.Add(mainmenu);
                var sendStatusMenu = new RadMenuItem();
                sendStatusMenu.Text = String.Format(Strings.Menu.SendAndMark, GlobalString(tse.DisplayName));
                // A bare number here means SendMenu_ItemClick treats it as "send with this
                // status".
                sendStatusMenu.Value = tse.TicketStatusID.ToString();
                RadMenuItem1.Items.Add(sendStatusMenu);
            }
            // The values "pinticket" and "unpinticket" are matched literally in HandleTicketEvent.
            StatusMenuItem.Items.Add(new RadMenuItem { Text = Strings.Menu.Ticket_PinTicket, Value = "pinticket" });
            StatusMenuItem.Items.Add(new RadMenuItem { Text = Strings.Menu.Ticket_UnPinTicket, Value = "unpinticket" });
            foreach (TicketPriorityEntity tpe in TicketPriorityCache.GetAll())
            {
                RadMenuItem mainmenu = new RadMenuItem();
                mainmenu.Text = String.Format(Strings.Menu.MarkAsPriority, GlobalString(tpe.DisplayName));
                mainmenu.Value = "markaspriority" + tpe.TicketPriorityID;
                PriorityMenuMainItem.Items.Add(mainmenu);
            }
            // Kept in a field so Page_Load can hide it for new tickets.
            SendAndTransferMenuOption = new RadMenuItem { Text = Strings.Menu.SendAndTransfer, Value = "sendandtransfer" };
            RadMenuItem1.Items.Add(SendAndTransferMenuOption);
        }

        /// <summary>
        /// Clears the deleted and spam flags, sets the status back to Open, saves, and makes sure
        /// the ticket is assigned. The window-close script is registered even when no ticket was
        /// loaded.
        /// </summary>
        protected void UndeleteIcon_Click(object sender, EventArgs e)
        {
            if(TheTicket != null)
            {
                TheTicket.IsDeleted = false;
                TheTicket.IsSpam = false;
                
                // Resetting to Open puts the restored ticket back in the active workflow instead
                // of leaving it in its old status.
                TheTicket.TicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.Open;
                TheTicket.Save(UserHelper.ManagementUser.UserID, InterfaceUsedTypes.AgentWebInterface);
                // Runs after the save, so assignment works on the restored record.
                TicketHandling.EnsureTicketAssigned(TheTicket, null);
            }
            //Added to destroy this window...
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "CloseWindow", "window.close();", true);
         
        }


        /// <summary>
        /// Reloads the session-held notes for the unsaved ticket from the page's unique key.
        /// </summary>
        protected void NotesLinkButton_Click(object sender, EventArgs e)
        {
            CommentViewerNotes1.LoadSession(TicketUniqueID);
        }
        /// <summary>
        /// Changing department changes which custom-field template applies. With no department the
        /// fields are reset. With a department, its ticket template is loaded, and script resizes
        /// the editor and clears LoadedSearchKB so the KB tab searches again in the new department.
        /// </summary>
        protected void TicketReplyPanel1_DepartmentSelected()
        {
            var selectedDepartment = TicketReplyPanel1.SelectedDepartment;
            if (selectedDepartment == null)
            {
                TicketCustomFields1.ResetCustomFields();
            }
            else
            {
                TicketCustomFields1.SetupCustomFields(selectedDepartment.CustomTemplateID_Ticket);
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "RedrawCompose", "ResizeEditorDelayed();" + "LoadedSearchKB = false;", true);
            }
        }

        #endregion
        #region Page Load --------------------------------------------------------------------------
        /// <summary>
        /// Runs in this order: disable caching, read the id or number, load TheTicket, initialize
        /// the reply panel, set reply mode on first load, register transfer script, load the ticket
        /// view, and scope the KB search. Later steps rely on TicketID and TheTicket being set by
        /// the earlier ones.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Cache.SetCacheability(HttpCacheability.NoCache); // Require post back to allow logging ticket read - don't allow cache

            tabCustomData.Visible = Global.Settings.CustomFieldsExist;

            // Setup the inner window.
            ((Inner)Master).ShouldPadContents = false;
            btnGetAssistance.Visible = HasEnterpriseFunctionality;

            // Hides the tab strip break, then sets up the window manager and the tab strip with
            // its multipage through STRadHelper.
            HideTabStripBreak = true;
            STRadHelper.Setup(RadWindowManager1, Page);
            STRadHelper.Setup(TabStrip, MP1, Page);
            // A value of 0 is treated as "no ticket id given", which leads to the ticket-number
            // lookup below.
            TicketID = GetQueryInt("ticketid");

            // Existing-ticket branch. The ticket id is embedded in each icon's client-side
            // handler, and Delete and Spam visibility follow role permissions. ShowReplyPane,
            // which LoadTicket always calls later in this request, reassigns the Delete, Spam and
            // Purge visibility.
            if (TicketID != 0)
            {
                DeleteIcon.Visible = UserHelper.ManagementUser.HasPermission(RolePermissionsArea.Tickets, RolePageActionPermissionTypes.Ticket_MarkAsDeleted);
                SpamIcon.Visible = UserHelper.ManagementUser.HasPermission(RolePermissionsArea.Tickets, RolePageActionPermissionTypes.Ticket_MarkAsSpam);
                DeleteIcon.ClientSideScriptOnClick = "javascript:DeleteFunc('" + TicketID + "');";
                SpamIcon.ClientSideScriptOnClick = "javascript:SpamFunc('" + TicketID + "');";
                PrintIcon.Visible = true;
                PrintIcon.ClientSideScriptOnClick = "javascript:PrintInNewWindow(" + TicketID + ");";
                PurgeIcon.ClientSideScriptOnClick = "javascript:PurgeFunc('" + TicketID + "');";
                // Can still be null if no ticket has this id; later code then treats the page as a
                // new ticket.
                TheTicket = TicketEntity.Get(TicketID);
            }
            else
            {
                DeleteIcon.Visible = false;
                SpamIcon.Visible = false;
                PrintIcon.Visible = false;

                // Fallback lookup by ticket number. On a match, TicketID is copied so every later
                // TicketID check sees an existing ticket.
                string ticketNumber = Request.QueryString["ticketnum"];
                if (!string.IsNullOrEmpty(ticketNumber))
                {
                    TheTicket = TicketEntity.GetByTicketNumber(ticketNumber);
                    if (TheTicket != null)
                        TicketID = TheTicket.TicketID;
                }
            }

            // The separate Notes tab is shown only for new tickets. Existing tickets show notes
            // through the ticket viewers instead.
            tabNotes.Visible = TicketID == 0;
            
            // Runs on every request, before reply-mode decisions. ShowReplyAll chooses between
            // ReplyAll and Reply mode.
            TicketReplyPanel1.Initialize(TheTicket, TicketUniqueID, ShowReplyAll ? TicketReplyPanel.ReplyMode.ReplyAll : TicketReplyPanel.ReplyMode.Reply);
            SendAndTransferMenuOption.Visible = TheTicket != null;

            // First GET only. A new ticket, or a request that names RespondToReplyID, always opens
            // in compose mode. The reply body is seeded from GetMessages once, not on postbacks.
            if (!IsPostBack)
            {
                if (TheTicket == null || GetQueryInt("RespondToReplyID") != 0)
                    ShowReply = true;
                ShowReplyPane();
                TicketReplyPanel1.SetReplyContent(GetMessages());
            }

            // Hide chat button for non-existing tickets
            if (TheTicket == null)
                btnGetAssistance.Visible = false;
            else
            {
                // The transfer script embeds TheTicket.TicketNumber, so it is registered only when
                // a ticket exists.
                RegisterTicketTransferScript();
            }
            // Load the ticket
            using (DataLayerImpersonate di = new DataLayerImpersonate())
            {
                LoadTicket();
                // An existing ticket gets a title formatted with its number; otherwise the generic
                // "new ticket" string is used.
                Title = TheTicket != null ? String.Format(Strings.Tickets.frmTicket.TitleExisting, TheTicket.TicketNumber) : GlobalStrings.NewTicket;
                ShowOrHideButtons();
            }

            // KB search is scoped to a department: the ticket's own, or, for a new ticket, the
            // department picked in the reply panel. With neither, it is not initialized.
            if (TheTicket != null)
            {
                TicketKBSearch1.Initialize(TheTicket.DepartmentID);
            }
            else
            {
                var selectedDepartment = TicketReplyPanel1.SelectedDepartment;
                if (selectedDepartment != null)
                {
                    TicketKBSearch1.Initialize(selectedDepartment.DepartmentID);
                }
            }
        }

        /// <summary>
        /// Defines client function PopupTransfer, which opens the transfer dialog two frames up and
        /// calls Ticket_TransferUpdate when done. In a popup, that callback updates the opener and
        /// closes only if hidLastTransfer holds this ticket's number. Otherwise it navigates back
        /// to the ticket list. Any exception is swallowed, so the page still renders, just without
        /// this script.
        /// </summary>
        private void RegisterTicketTransferScript()
        {
            try
            {
                // Braces are doubled because String.Format treats single braces as placeholders.
                // The appended parts below are plain concatenation, so they use single braces.
                var transferScript = String.Format("function PopupTransfer() {{ parent.parent.ShowGenericRadWindow('{0}', 290, 500, Ticket_TransferUpdate); }}", WebPath.VirtualAppPath + "UserControls/Popups/frmTransferTicket.aspx?ticketnum=" + TheTicket.TicketNumber + "&frompage=mytickets");
                if (IsPopup)
                {
                    transferScript += "function Ticket_TransferUpdate() { if ($('#" + hidLastTransfer.ClientID + "').val() == '" + TheTicket.TicketNumber + "') {" + GetUpdateParentWindowScript() + " window.close(); } }";
                }
                else
                {
                    transferScript += "function Ticket_TransferUpdate() { window.location.href = '" + WebPath.VirtualAppPath + "Tickets/frmTickets.aspx?lastview=1'; }";
                }
                ScriptManager.RegisterClientScriptBlock(Page, GetType(), "TransferWindow", transferScript, true);

            }
            catch
            {

            }
        }

        /// <summary>
        /// Registers the chat-invite script prefixed with "parent." so it runs in the parent frame.
        /// Nothing is registered without a ticket.
        /// </summary>
        protected void btnGetAssistance_Click(object sender, EventArgs e)
        {
            if (TheTicket != null)
            {
                ScriptManager.RegisterClientScriptBlock(Page, GetType(), "OpenChatInvite", "parent." + ChatChannelScriptHelper.GetInvitePopupScript(ChatChannelInviteEntity.InvitationTypes.TicketRelated, TheTicket.TicketNumber), true);
            }
        }


        /// <summary>
        /// Switches the toolbar and tabs between compose mode (ShowReply or ShowReplyAll) and
        /// reading mode. Compose mode shows send, replies, priority and mark menus and the compose
        /// tab. Reading mode shows reply, transfer, ownership and status tools, each gated by its
        /// permission check. Each call in compose mode with a ticket stamps HoldStartComposeUTC and
        /// saves the ticket.
        /// </summary>
        private void ShowReplyPane()
        {
            bool showReply = ShowReply || ShowReplyAll;
            if (StatusMenuItem.Visible)
                StatusMenuItem.Visible = !showReply;
            SendMenu1.Visible = showReply;
            RepliesIcon.Visible = showReply;
            ReplyIcon.Visible = !showReply && CanReply();
            ReplyAllIcon.Visible = !showReply && CanReply();
            TransferIcon.Visible = !showReply && CanAddNote();
            TakeOwnershipIcon.Visible = !showReply && CanTakeOwnership();
            // Status, Delete and Spam appear only for an existing, not-deleted ticket in reading
            // mode.
            StatusMenuItem.Visible = !showReply && TheTicket != null && !TheTicket.IsDeleted;
            DeleteIcon.Visible = !showReply && TheTicket != null && !TheTicket.IsDeleted;
            PriorityMenuMainItem.Visible = showReply;
            MarkMenuMainItem.Visible = showReply;
            SpamIcon.Visible = !showReply && TheTicket != null && !TheTicket.IsDeleted;
            // Purge and Undelete appear only for a deleted ticket, so they never show together
            // with Delete or Spam.
            PurgeIcon.Visible = !showReply && TheTicket != null && TheTicket.IsDeleted;
            UndeleteIcon.Visible = !showReply && TheTicket != null && TheTicket.IsDeleted;
            tabCompose.Visible = showReply;

            // Chats attached to a deleted ticket can be viewed but not changed.
            TicketRelatedChats1.IsReadOnly = TheTicket != null && TheTicket.IsDeleted;

            // Register timing info
            if (showReply && TheTicket != null)
            {
                TheTicket.HoldStartComposeUTC = DateTime.UtcNow;
                TheTicket.Save(UserHelper.ManagementUser.UserID, InterfaceUsedTypes.AgentWebInterface);
            }

            // Tab 0 is compose and tab 1 is reading. For example, showReply false selects index 1
            // on both the strip and MP1, and PageToLoad then returns 2.
            TabStrip.CssClass = showReply ? "FirstTabColored" : "";
            TabStrip.SelectedIndex = showReply ? 0 : 1;
            MP1.SelectedIndex = showReply ? 0 : 1;
        }
        /// <summary>
        /// Returns one message when RespondToReplyID names a message that belongs to this ticket.
        /// An id from another ticket, or an unknown id, falls back to all of the ticket's messages.
        /// Returns null for a new ticket when no RespondToReplyID is given.
        /// </summary>
        private List<TicketMessageEntity> GetMessages()
        {
            List<TicketMessageEntity> toReturn = null;
            if (GetQueryInt("RespondToReplyID") != 0)
            {
                var tm = TicketMessageEntity.GetByTicketMessageID(GetQueryInt("RespondToReplyID"));
                if (tm != null && tm.TicketID == TheTicket.TicketID)
                    toReturn = new List<TicketMessageEntity> { tm };
            }
            if (toReturn == null && TheTicket != null)
                toReturn = TicketMessageEntity.GetByTicket(TheTicket.TicketID, true);
            return toReturn;
        }

        /// <summary>
        /// For an existing ticket: marks it read for the current user, stamps HoldStartReadUTC when
        /// the user owns it, loads the tabs eagerly if needed, then fills the viewers and shows
        /// ticket notes. For a new ticket: loads session notes and chats by TicketUniqueID and
        /// hides the detail and conversation tabs. Both paths end in ShowReplyPane.
        /// </summary>
        private void LoadTicket()
        {
            if (TheTicket != null)
            {
                // Runs on every request, postbacks included, not only on first view.
                TicketReadFlagEntity.Add(UserHelper.ManagementUser.UserID, TicketID);
                if (TheTicket.UserID == UserHelper.ManagementUser.UserID)
                {
                    TheTicket.HoldStartReadUTC = DateTime.UtcNow;
                    TheTicket.Save(UserHelper.ManagementUser.UserID, InterfaceUsedTypes.AgentWebInterface);
                }

                if (!this.IsPostBack)
                {
                    // The setting defaults to true, so tabs normally load on demand when the
                    // client clicks the hidden link buttons. When it is turned off, the same
                    // handlers are called directly here with null EventArgs.
                    if (!UserSettingsCache.GetBoolSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.UseAjaxTabLoading, true))
                    {
                        this.TicketDetailsLinkButton_Click(this, null);
                        this.TicketSearchResolutionsLinkButton_Click(this, null);
                        this.TicketSearchKBLinkButton_Click(this, null);
                        this.TicketCustomDataLinkButton_Click(this, null);
                    }
                }

                TicketViewer1.LoadData(TheTicket, 0, TicketViewer.VisibilityFlags.Emails, TicketViewer.VisibilityFlags.Notes, TicketViewer.VisibilityFlags.Resolutions);
                TicketViewerNotes1.LoadData(TheTicket, 0, TicketViewer.VisibilityFlags.Notes, TicketViewer.VisibilityFlags.Resolutions);
                TicketRelatedChats1.LoadData(TheTicket);

                divSessionNotes.Visible = false;
                divTicketNotes.Visible = true;
                StatusMenuItem.Visible = !ShowReply && !ShowReplyAll;
            }
            else
            {
                
                CommentViewerNotes1.LoadSession(TicketUniqueID);
                TicketRelatedChats1.LoadData(TicketUniqueID);
                tabDetails.Visible = false;
                tabConversation.Visible = false;
                divSessionNotes.Visible = true;
                divTicketNotes.Visible = false;
            }
            ShowReplyPane();
        }

        /// <summary>
        /// An existing ticket loads its stored field values. A new ticket loads template fields
        /// under TicketUniqueID. When attachChat is a positive id, that chat is also recorded in
        /// session as a one-element string array, replacing any earlier list. For example,
        /// attachChat=17 stores {"17"}, which SaveAttachedItems links when the ticket is saved.
        /// </summary>
        private void TicketCustomDataLinkButton_Click(object sender, EventArgs e)
        {
            if (TheTicket != null)
            {
                TicketCustomFields1.LoadFromTicket(TheTicket.TicketID);
            }
            else
            {
                var attachedChatId = Request.QueryInt("attachChat", 0);
                if (attachedChatId > 0)
                {
                    TicketCustomFields1.LoadForNewTicket(TicketUniqueID, attachedChatId);
                    string attachedChatSessionId = SessionDataHelper.GetAttachedChatSessionId(TicketUniqueID);
                    Session[attachedChatSessionId] = new string[] { attachedChatId.ToString() };
                }
                else
                {
                    TicketCustomFields1.LoadForNewTicket(TicketUniqueID);
                }
            }

            // Sets the client flag so the Custom Data tab is not fetched again until a refresh
            // clears it.
            ScriptManager.RegisterStartupScript(this, GetType(), "LoadedCustomData", "LoadedCustomData=true;", true);
        }

        /// <summary>
        /// Loads the details panel, which may receive a null ticket, and sets the client flag that
        /// marks the tab as loaded.
        /// </summary>
        private void TicketDetailsLinkButton_Click(object sender, EventArgs e)
        {
            TicketDetailsPanel1.LoadData(TheTicket);
            ScriptManager.RegisterStartupScript(this, GetType(), "LoadedDetails", "LoadedDetails=true;", true);
        }

        /// <summary>
        /// Fills the resolutions search from the ticket and flags that tab as loaded.
        /// </summary>
        private void TicketSearchResolutionsLinkButton_Click(object sender, EventArgs e)
        {
            TicketSearch1.FillKBSearch(TheTicket);
            ScriptManager.RegisterStartupScript(this, GetType(), "LoadedSearchResolutions", "LoadedSearchResolutions=true;", true);
        }

        /// <summary>
        /// Fills the KB search from the ticket and flags that tab as loaded.
        /// TicketReplyPanel1_DepartmentSelected clears this flag.
        /// </summary>
        private void TicketSearchKBLinkButton_Click(object sender, EventArgs e)
        {
            TicketKBSearch1.FillKBSearch(TheTicket);
            ScriptManager.RegisterStartupScript(this, GetType(), "LoadedSearchKB", "LoadedSearchKB=true;", true);
        }

        #endregion
        #region Save -------------------------------------------------------------------------------

        /// <summary>
        /// Saves a comment against an already saved ticket as the current user, marked not indexed.
        /// It then clears all five Loaded flags and reselects the active tab so the views pick up
        /// the change.
        /// </summary>
        private void AddComment(TicketEntity ticket, Comment commentToAdd)
        {
            var newComment = new TicketCommentEntity();
            newComment.UserID = UserHelper.ManagementUser.UserID;
            newComment.TicketID = ticket.TicketID;
            newComment.DateEnteredUTC = DateTime.UtcNow;
            newComment.CommentText = commentToAdd.text;
            newComment.CommentTypeID = commentToAdd.type;
            newComment.IsIndexed = false;
            newComment.Save(UserHelper.ManagementUser.UserID);
            ScriptManager.RegisterStartupScript(this, GetType(), "fullrefresh3", "LoadedSearchKB = false;" + "LoadedSearchResolutions = false;" + "LoadedCustomData = false;" + "LoadedChats = false;" + "LoadedDetails = false;", true);
            RefreshActiveTab();
        }

        /// <summary>
        /// Passes the session custom-field dictionary (created empty if absent) to
        /// CustomFields.SaveToTicket.
        /// </summary>
        private void SaveCustomFields(TicketEntity ticket)
        {
            SerializableDictionary<int, FieldControl> customFields = GetCustomFieldsFromSessionId(TicketUniqueID);

            CustomFields.SaveToTicket(ticket.TicketID, customFields);
        }

        /// <summary>
        /// Get-or-create for the session comment list. The returned list is the session instance
        /// itself, so additions stay visible to later calls in the same session. The cast throws if
        /// some other type sits under that key.
        /// </summary>
        private List<TicketCommentEntity> GetCommentCollectionFromSessionId(string sessionId)
        {
            List<TicketCommentEntity> comments = new List<TicketCommentEntity>();
            string commentSessionId = SessionDataHelper.GetCommentSessionId(sessionId);
            var commentCollection = Session[commentSessionId];
            if (commentCollection == null)
            {
                comments = new List<TicketCommentEntity>();
                Session[commentSessionId] = comments;
            }
            else
            {
                comments = (List<TicketCommentEntity>)commentCollection;
            }

            return comments;
        }

        /// <summary>
        /// Get-or-create for the session TicketData, which holds the priority and pin choices made
        /// before a new ticket exists.
        /// </summary>
        private SessionDataHelper.TicketData GetTicketDataFromSessionId(string sessionId)
        {
            var toReturn = Session[SessionDataHelper.GetTicketDataSessionId(sessionId)] as SessionDataHelper.TicketData;
            if (toReturn == null)
            {
                toReturn = new SessionDataHelper.TicketData();
                Session[SessionDataHelper.GetTicketDataSessionId(sessionId)] = toReturn;
            }

            return toReturn;
        }

        /// <summary>
        /// Links every chat and ticket id stored in session for this page to the saved ticket. Each
        /// linked ticket is then set to PermanentlyClosed and saved. The acting user id is 0 when
        /// ManagementUser has no UserData.
        /// </summary>
        private void SaveAttachedItems(TicketEntity ticket)
        {
            List<string> chatIdList = GetCurrentChatIdListFromSession();
            foreach (string chatId in chatIdList)
            {
                int currentChatId;
                // If TryParse fails, the id becomes 0 and the positive-id check skips it. For
                // example, "abc" is ignored and "12" is linked.
                int.TryParse(chatId, out currentChatId);

                if (currentChatId > 0)
                {
                    int managementUserId = 0;
                    if (UserHelper.ManagementUser.UserData != null)
                    {
                        managementUserId = UserHelper.ManagementUser.UserID;
                    }

                    TicketLinkEntity.Add(managementUserId, currentChatId, ticket.TicketID);
                }
            }

            var ticketIdList = GetCurrentTicketIdListFromSession();
            foreach (var ticketId in ticketIdList)
            {
                int currentTicketId;
                int.TryParse(ticketId, out currentTicketId);

                if (currentTicketId > 0)
                {
                    int managementUserId = 0;
                    if (UserHelper.ManagementUser.UserData != null)
                    {
                        managementUserId = UserHelper.ManagementUser.UserID;
                    }

                    TicketLinkEntity.AddTicket(managementUserId, currentTicketId, ticket.TicketID);
                    // Ids with no matching ticket are linked but not closed, since there is
                    // nothing to save.
                    var theTicket = TicketEntity.Get(currentTicketId);
                    if (theTicket != null)
                    {
                        theTicket.TicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.PermanentlyClosed;
                        theTicket.Save(UserHelper.ManagementUser.UserID, InterfaceUsedTypes.AgentWebInterface);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the session string array into a new list, which is empty when nothing was stored.
        /// The stored value must be a string[], or the cast throws.
        /// </summary>
        private List<string> GetCurrentChatIdListFromSession()
        {
            List<string> currentChatIdList = new List<string>();
            string attachedChatSessionId = SessionDataHelper.GetAttachedChatSessionId(TicketUniqueID);
            var attachedChatIds = Session[attachedChatSessionId];
            if (attachedChatIds != null)
            {
                string[] attachedChatIdArray = (string[])attachedChatIds;
                currentChatIdList.AddRange(attachedChatIdArray);
            }
            return currentChatIdList;
        }

        /// <summary>
        /// Same as the chat list, but reads the attached-ticket session key.
        /// </summary>
        private List<string> GetCurrentTicketIdListFromSession()
        {
            List<string> currentTicketIdList = new List<string>();
            string attachedTicketSessionId = SessionDataHelper.GetAttachedTicketSessionId(TicketUniqueID);
            var attachedTicketIds = Session[attachedTicketSessionId];
            if (attachedTicketIds != null)
            {
                string[] attachedTicketIdArray = (string[])attachedTicketIds;
                currentTicketIdList.AddRange(attachedTicketIdArray);
            }
            return currentTicketIdList;
        }

        /// <summary>
        /// Get-or-create for the custom-field dictionary. The returned object is the session
        /// instance, so changes made through it persist.
        /// </summary>
        private SerializableDictionary<int, FieldControl> GetCustomFieldsFromSessionId(string sessionId)
        {
            SerializableDictionary<int, FieldControl> customFields;
            string customFieldSessionId = SessionDataHelper.GetCustomFieldsSessionId(sessionId);
            var customFieldFromSession = Session[customFieldSessionId];
            if (customFieldFromSession == null)
            {
                customFields = new SerializableDictionary<int, FieldControl>();
                Session[customFieldSessionId] = customFields;
            }
            else
            {
                customFields = (SerializableDictionary<int, FieldControl>)customFieldFromSession;
            }
            return customFields;
        }


        #endregion
        #region Buttons ----------------------------------------------------------------------------
        /// <summary>
        /// In a popup, Close posts back and closes the window by script, and the Click handler is
        /// attached on each call. Otherwise Close is a plain link back to the ticket list. The mark
        /// menu follows the same rule as adding notes.
        /// </summary>
        private void ShowOrHideButtons()
        {
            AddNoteIcon.Visible = CanAddNote();
            if (Request.QueryString["popup"] == "true")
            {
                CloseIcon.ResourceIDGlobal = "ButtonBar_Close";
                CloseIcon.Click += CloseIcon_Click;
            }
            else
            {
                CloseIcon.ResourceIDGlobal = "ButtonBar_Cancel";
                CloseIcon.NavigateURL = "frmTickets.aspx?lastview=1";
            }
            MarkMenu.Visible = CanAddNote();
            SendMenu1.Visible = ShowReply || ShowReplyAll;
        }

        private void CloseIcon_Click(object sender, EventArgs e)
        {
            RegisterCloseWindow();
        }

        /// <summary>
        /// Calls the opener's UpdateGrid if it exists and ignores any script error there, so
        /// window.close() still runs.
        /// </summary>
        public void RegisterCloseWindow()
        {
            // If needed, update the parent page via JS.
            string script = "try { if (window.opener && window.opener.UpdateGrid) window.opener.UpdateGrid(); " +
                " } catch(err) {} " +
                "window.close();";

            ClientScript.RegisterClientScriptBlock(GetType(), "CloseWindow", script, true);
        }

        /// <summary>
        /// False for a new ticket or one the user already owns. Otherwise true only when the
        /// ticket's group is among the user's groups. For example, ticket group 5 and user groups
        /// {2, 5} give true.
        /// </summary>
        private bool CanTakeOwnership()
        {
            if (TheTicket == null)
                return false;

            if (TheTicket.UserID == UserHelper.ManagementUser.UserID)
                return false;

            // Not assigned to me, so check if it's assigned to any
            // department I am in.
            var ugs = GroupCache.GetByUser(UserHelper.ManagementUser.UserID);
            foreach (GroupEntity ug in ugs)
                if (TheTicket.GroupID == ug.GroupID)
                    return true;

            return false;
        }
        /// <summary>
        /// A new ticket always allows notes and a deleted one never does. A sysadmin always may.
        /// Otherwise the ticket's group must be one the user administers or belongs to; admin
        /// groups are checked first, then member groups.
        /// </summary>
        private bool CanAddNote()
        {
            if (TheTicket == null)
                return true;

            if (TheTicket.IsDeleted)
                return false;

            if (UserHelper.ManagementUser.IsSysAdmin)
                return true;

            // Not assigned to me, so check if it's assigned to any
            // group I am in.
            {
                var asList = UserInGroupCache.GetAdminGroupsByUser(UserHelper.ManagementUser.UserID);
                foreach (var ig in asList)
                    if (TheTicket.GroupID == ig.GroupID)
                        return true;
            }
            {
                var sList = GroupCache.GetByUser(UserHelper.ManagementUser.UserID);
                foreach (var g in sList)
                    if (TheTicket.GroupID == g.GroupID)
                        return true;
            }

            return false;
        }
        /// <summary>
        /// Only the owner of an existing, not-deleted ticket may reply, and not when its status is
        /// both closed and locked.
        /// </summary>
        private bool CanReply()
        {
            if (TheTicket == null)
                return false;

            if (TheTicket.IsDeleted)
                return false;

            var statusEntity = TicketStatusCache.Get(TheTicket.TicketStatusID);
            // Blocks only the closed-and-locked combination. A locked status that is still open
            // allows replies, and so does a closed one that is not locked.
            if (!statusEntity.IsOpen && statusEntity.IsLocked)
                return false;

            // Owned by me
            if (TheTicket.UserID == UserHelper.ManagementUser.UserID)
                return true;

            return false;
        }

        /// <summary>
        /// Rechecks the permission on the server before acting. Then it takes ownership and reloads
        /// the ticket, so UserID shows the new owner when CanReply and the other checks run during
        /// the redraw. It forwards the ticket, redraws the toolbar, refreshes the opener and clears
        /// all Loaded flags.
        /// </summary>
        protected void TakeOwnershipIcon_Click(object sender, EventArgs e)
        {
            if (!CanTakeOwnership())
                return;
            TicketHandling.TakeOwnership(TheTicket, UserHelper.ManagementUser.UserID);

            // Reload the ticket, make sure ownership is set.
            TheTicket = TicketEntity.Get(TheTicket.TicketID);

            TicketHandling.SendForwardToAgent(TheTicket);

            // Redo UI
            ShowReplyPane();
            ShowOrHideButtons();
            ScriptManager.RegisterStartupScript(this, GetType(), "UpdateParentWindow", GetUpdateParentWindowScript() + " FullPageUpdate();", true);
            ScriptManager.RegisterStartupScript(this, GetType(), "fullrefresh4", "LoadedSearchKB = false;" + "LoadedSearchResolutions = false;" + "LoadedCustomData = false;" + "LoadedChats = false;" + "LoadedDetails = false;", true);
        }

        /// <summary>
        /// Values are lowercased before matching. "sendandtransfer" only opens the transfer dialog;
        /// the actual send comes later through SendAfterTransferButton. A numeric value sends with
        /// that status and closes on success. Any failure, or an unknown value, falls through and
        /// keeps the send menu visible.
        /// </summary>
        protected void SendMenu_ItemClick(object sender, RadMenuEventArgs e)
        {
            string value = e.Item.Value.ToLowerInvariant();
            if (value == "sendandtransfer")
                HandleTicketEvent(value);
            else
            {
                int statusId;
                if (int.TryParse(value, out statusId))
                {
                    // The attachment is uploaded before SendFunction builds and sends the reply.
                    TicketReplyPanel1.UploadAttachment();
                    int newTicketId = SendFunction((TicketStatusEntity.TicketStatusTypes)statusId);
                    if (newTicketId != 0)
                    {
                        HandleWindowClose(newTicketId);
                        return;
                    }
                }
            }

            // Should it go back to reply window?
            SendMenu1.Visible = true;
        }

        /// <summary>
        /// Posted back by the client callback once the transfer dialog reports this ticket's
        /// number. The send keeps the ticket's current status, and pending notes are committed
        /// after the send, whether or not it succeeded.
        /// </summary>
        protected void SendAfterTransferButton_Click(object sender, EventArgs e)
        {
            int ticketStatus = TheTicket.TicketStatusID;
            int newTicketId = SendFunction((TicketStatusEntity.TicketStatusTypes)ticketStatus);
            TicketNoteCollection.Commit();
            if (newTicketId != 0)
                HandleWindowClose(newTicketId);
        }
        /// <summary>
        /// Reads a fresh copy of the ticket by TicketID, not the TheTicket loaded earlier, so the
        /// conversation and chats show the latest data. Returns early if the ticket no longer
        /// exists.
        /// </summary>
        private void FullRefreshLinkButton_Click(object sender, EventArgs e)
        {
            using (var d = new DataLayerImpersonate())
            {
                var ticket = TicketEntity.Get(TicketID);
                if (ticket == null)
                    return;

                TicketViewer1.LoadData(ticket, 0, TicketViewer.VisibilityFlags.Emails, TicketViewer.VisibilityFlags.Notes, TicketViewer.VisibilityFlags.Resolutions);
                TicketRelatedChats1.LoadData(ticket);
                TriggerFullRefresh();

                ShowReplyPane();
                ShowOrHideButtons();
            }
        }

        /// <summary>
        /// Clears all five Loaded flags so each lazy tab fetches again on next view, then reselects
        /// the active tab to trigger that fetch.
        /// </summary>
        private void TriggerFullRefresh()
        {
            ScriptManager.RegisterStartupScript(this, GetType(), "fullrefresh", "LoadedSearchKB = false;" + "LoadedSearchResolutions = false;" + "LoadedCustomData = false;" + "LoadedChats = false;" + "LoadedDetails = false;", true);
            RefreshActiveTab();
        }
        /// <summary>
        /// The flag is set before ShowReplyPane and the mode before SetReplyContent, because both
        /// read the chosen mode.
        /// </summary>
        protected void ReplyIcon_Click(object sender, EventArgs e)
        {
            ShowReply = true;
            TicketReplyPanel1.SetMode(TicketReplyPanel.ReplyMode.Reply);
            StatusMenuItem.Visible = false;
            ShowReplyPane();
            TicketReplyPanel1.SetReplyContent(GetMessages());
            ScriptManager.RegisterStartupScript(this, GetType(), "fullrefresh5", "LoadedSearchKB = false;" + "LoadedSearchResolutions = false;" + "LoadedCustomData = false;" + "LoadedChats = false;" + "LoadedDetails = false;", true);
        }
        /// <summary>
        /// Shares the script key "fullrefresh5" with ReplyIcon_Click. ScriptManager keeps one
        /// script per type and key in a response, and these two handlers never run in the same
        /// request.
        /// </summary>
        protected void ReplyAllIcon_Click(object sender, EventArgs e)
        {
            ShowReplyAll = true;
            TicketReplyPanel1.SetMode(TicketReplyPanel.ReplyMode.ReplyAll);
            StatusMenuItem.Visible = false;
            ShowReplyPane();
            TicketReplyPanel1.SetReplyContent(GetMessages());
            ScriptManager.RegisterStartupScript(this, GetType(), "fullrefresh5", "LoadedSearchKB = false;" + "LoadedSearchResolutions = false;" + "LoadedCustomData = false;" + "LoadedChats = false;" + "LoadedDetails = false;", true);
        }

        /// <summary>
        /// The plain Send button always sends with status WaitingForCustomer.
        /// </summary>
        protected void SendIcon_Click(object sender, EventArgs e)
        {
            int newTicketId = SendFunction(TicketStatusEntity.TicketStatusTypes.WaitingForCustomer);
            if (newTicketId != 0)
            {
                HandleWindowClose(newTicketId);
            }
        }

        /// <summary>
        /// Returns the saved ticket's id, or 0 on any failure. ResultFailure is set for recipient
        /// and preparation errors. A null ticket, department or group from Create returns 0 without
        /// a message. Only after preparation succeeds does it send the reply and log canned-reply
        /// use.
        /// </summary>
        private int SendFunction(TicketStatusEntity.TicketStatusTypes TicketStatusID)
        {
            DepartmentEntity department = null;
            GroupEntity group = null;
            TicketEntity ticket = TicketReplyPanel1.Create(out department, out group);
            if (ticket == null || department == null || group == null)
                return 0;

            if (!TicketReplyPanel1.ValidateRecipients())
            {
                ResultFailure = GlobalStrings.ErrorTicketAddressInvalid;
                return 0;
            }
            // With no To address, the error depends on direction: an incoming ticket lacks a From
            // recipient, an outgoing one lacks recipients.
            if (string.IsNullOrEmpty(TicketReplyPanel1.ToAddresses))
            {
                if (TicketReplyPanel1.IsIncoming)
                {
                    ResultFailure = GlobalStrings.ErrorNoFromRecipient;
                }
                else
                {
                    ResultFailure = GlobalStrings.ErrorNoRecipients;
                }
                return 0;
            }

            PrepResult itemResult = new PrepResult();
            if (TicketID == 0)
            {
                itemResult = PrepareNewTicket((int)TicketStatusID, ref ticket, department, group);
            }
            else
            {
                itemResult = PrepareExistingTicket((int)TicketStatusID, ref ticket, department);
            }

            // A success flag with a non-positive id is still treated as failure. For example,
            // {Success=true, TicketID=0} returns 0.
            if (!itemResult.Success || itemResult.TicketID <= 0)
            {
                ResultFailure = itemResult.ErrorMessage;
                return 0;
            }


            // Send the reply
            TicketReplyPanel1.Send(department);

            // Log canned replies used
            var cannedReplies = CannedRepliesUsed.Text;
            foreach (var cannedReply in cannedReplies.Split(new [] {','}, StringSplitOptions.RemoveEmptyEntries))
            {
                int cannedReplyId;
                if (int.TryParse(cannedReply, out cannedReplyId))
                {
                    CannedReplyEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.CannedReply_InsertedIntoTicket, cannedReplyId, UserHelper.ManagementUser.UserID, ticket.DepartmentID, ticket.GroupID);
                }
            }

            return itemResult.TicketID;
        }

        /// <summary>
        /// Builds new-ticket state from session: comments copied into fresh entities, priority and
        /// pin from TicketData, and visible custom fields. These go to ChangeStatus. Then it saves
        /// the ticket first, updates the group's assigned count, saves the child rows under the new
        /// id, and links attached chats and tickets.
        /// </summary>
        private PrepResult PrepareNewTicket(int ticketStatusID, ref TicketEntity ticket, DepartmentEntity department, GroupEntity group)
        {
            PrepResult itemResult = new PrepResult();
            string message = string.Empty;
            List<TicketCommentEntity> comments = GetCommentCollectionFromSessionId(TicketUniqueID);
            SerializableDictionary<int, FieldControl> customFields = GetCustomFieldsFromSessionId(TicketUniqueID);
            List<TicketCommentEntity> comments_toCommit = new List<TicketCommentEntity>();
            List<CustomDataFieldInTicketEntity> fields_toCommit = new List<CustomDataFieldInTicketEntity>();

            // Prep comments
            foreach (var cref in comments)
            {
                // The TicketID copied here may not be final yet; it is set again after the ticket
                // is saved.
                comments_toCommit.Add(new TicketCommentEntity()
                    {
                        UserID = UserHelper.ManagementUser.UserID,
                        TicketID = ticket.TicketID,
                        DateEnteredUTC = DateTime.UtcNow,
                        CommentText = cref.CommentText,
                        CommentTypeID = cref.CommentTypeID,
                        IsIndexed = false,
                    });
            }

            // Prep fields
            SessionDataHelper.TicketData data = GetTicketDataFromSessionId(TicketUniqueID);
            // Priority and pin come from choices stored by HandleTicketEvent while the ticket had
            // no id.
            ticket.TicketPriorityID = data.TicketPriority;
            ticket.IsPinnedToAgent = data.TicketPinned;
            List<int> savedCustomFields = new List<int>();
            foreach (KeyValuePair<int, FieldControl> custField in customFields)
            {
                int customFieldId = custField.Key;
                FieldControl fc = custField.Value;
                // Hidden fields are left out, and each field id is added at most once.
                if (fc.Visible && !savedCustomFields.Contains(customFieldId))
                {
                    fields_toCommit.Add(new CustomDataFieldInTicketEntity()
                        {
                            CustomFieldID = customFieldId,
                            DataContent = fc.GetValue(),
                            TicketID = ticket.TicketID
                        });
                    savedCustomFields.Add(customFieldId);
                }
            }

            TicketStatusParameters status_param = new TicketStatusParameters()
            {
                Department = department,
                Comments = comments_toCommit,
                Fields = fields_toCommit
            };

            // Perform the change
            if (!ticket.ChangeStatus(ticketStatusID, TicketEntity.StatusChangeType.Agent, out message, status_param))
            {
                return new PrepResult()
                {
                    ErrorMessage = message,
                    Success = false,
                    TicketID = 0,
                };
            }

            // Saving - important to save ticket before others due to assigning ticket IDs to child items.
            ticket.Save(UserHelper.ManagementUser.UserID, InterfaceUsedTypes.AgentWebInterface);

            // Update assigned ticket count on group ==> user
            UserInGroupEntity.CountTicketAssigned(group.GroupID, ticket.UserID);

            // Save the comments
            foreach (var nc in comments_toCommit)
            {
                nc.TicketID = ticket.TicketID;
                nc.Save(UserHelper.ManagementUser.UserID);
            }

            // Save the custom fields
            foreach (CustomDataFieldInTicketEntity field in fields_toCommit)
            {
                field.TicketID = ticket.TicketID;
                field.Save();
            }

            // Save off custom fields in 
            SaveCustomFields(ticket);

            //Link these guys in, baby
            SaveAttachedItems(ticket);

            itemResult.TicketID = ticket.TicketID;
            itemResult.ErrorMessage = message;
            itemResult.Success = true;
            return itemResult;
        }

        /// <summary>
        /// Checks the department's ticket template against the ticket's stored field values. A
        /// field that agents can see, that is required before responding, and that has empty
        /// content stops the send. It then changes status, with the ticket's resolution comments
        /// and fields as parameters, and saves.
        /// </summary>
        private PrepResult PrepareExistingTicket(int ticketStatusID, ref TicketEntity ticket, DepartmentEntity department)
        {
            PrepResult itemResult = new PrepResult();
            //Handle TicketSpecifics:
            string message = string.Empty;

            TicketStatusParameters status_param = new TicketStatusParameters()
            {
                Department = department,
                Comments = new List<TicketCommentEntity>(TicketCommentEntityBase.GetByTicketID(TicketID).Where(p => p.CommentTypeID == (int)CommentTypeEntity.CommentTypes.Resolution)),
                Fields = CustomDataFieldInTicketEntityBase.GetByTicketID(TicketID)
            };

            // For example, a template field that agents see and must fill before responding, whose
            // ticket value is "", returns SendingResponseError.
            foreach ( CustomDataFieldInCustomTemplateEntity templateField in CustomDataFieldInCustomTemplateEntityBase.GetByCustomTemplateID(department.CustomTemplateID_Ticket))
            {
                CustomDataFieldInTicketEntity field = CustomDataFieldInTicketEntity.GetFieldInList(status_param.Fields, templateField.CustomFieldID);
                if (templateField.IsVisibleToAgents && templateField.IsRequiredToAgentRespondTicket && string.IsNullOrEmpty(field.DataContent))
                {
                    return new PrepResult()
                    {
                        ErrorMessage = Strings.Tickets.frmTicket.SendingResponseError,
                        Success = false,
                        TicketID = 0,
                    };
                }
            }

            // Perform the change
            if (!ticket.ChangeStatus(ticketStatusID, TicketEntity.StatusChangeType.Agent, out message, status_param))
            {
                return new PrepResult()
                {
                    ErrorMessage = message,
                    Success = false,
                    TicketID = 0,
                };
            }

            // Saving
            ticket.Save(UserHelper.ManagementUser.UserID, InterfaceUsedTypes.AgentWebInterface);

            itemResult.Success = true;
            itemResult.ErrorMessage = message;
            itemResult.TicketID = ticket.TicketID;

            return itemResult;
        }

        #region Support Functions


        /// <summary>
        /// Returns an empty string outside popups, so callers can always append it. In a popup it
        /// calls the opener's UpdateGrid and FullPageUpdate when they exist and ignores their
        /// errors.
        /// </summary>
        private string GetUpdateParentWindowScript()
        {
            return IsPopup ? " try { if (window.opener && window.opener.UpdateGrid) { window.opener.UpdateGrid(); } if (window.opener && window.opener.FullPageUpdate) { window.opener.FullPageUpdate(); } } catch(err) { }  " : "";
        }

        /// <summary>
        /// Outside a popup, redirects to the ticket list. In a popup, registers script that
        /// refreshes the opener and closes the window. When an AttachChat parameter is present, a
        /// non-zero chat id is first linked to the ticket and ChatRelatedTickets_Update is also
        /// called on the opener.
        /// </summary>
        private void HandleWindowClose(int ticketId)
        {
            // Handle reloading/closing window as needed.
            if (!IsPopup)
            {
                // Response.Redirect(url) ends the response by default, so the return below it is
                // normally not reached.
                Response.Redirect("frmTickets.aspx?lastview=1");
                return;
            }

            string additionalScript = GetUpdateParentWindowScript() + "window.close();";
            string attachChatParam = Request.QueryString["AttachChat"];
            if (attachChatParam != null)
            {
                int chatSessionId;
                int.TryParse(attachChatParam, out chatSessionId);
                // If the parameter does not parse, the id is 0 and no link is made, but the
                // chat-update script is still used.
                if (chatSessionId != 0)
                {
                    int managementUserId = 0;
                    if (UserHelper.ManagementUser.UserData != null)
                    {
                        managementUserId = UserHelper.ManagementUser.UserID;
                    }

                    TicketLinkEntity.Add(managementUserId, chatSessionId, ticketId);
                }
                additionalScript = "try { if (window.opener && window.opener.ChatRelatedTickets_Update)\r\n    window.opener.ChatRelatedTickets_Update();  } catch(err) {} \r\n" + GetUpdateParentWindowScript() + "window.close();";
            }
            ScriptManager.RegisterStartupScript(this, GetType(), "CloseWindow", additionalScript, true);
        }
        #endregion

        #endregion

        #region Dropdown Menu Actions (plus support functions) -------------------------------------

        /// <summary>
        /// Result of the two Prepare methods. As a struct its default is Success false, TicketID 0
        /// and a null message, which SendFunction treats as failure.
        /// </summary>
        private struct PrepResult
        {
            public bool Success { get; set; }
            public int TicketID { get; set; }
            public string ErrorMessage { get; set; }
        }

        /// <summary>
        /// Applies the menu action, then runs LoadTicket again so the viewers and toolbar reflect
        /// it. That also records another read flag. Finally it refreshes the opener in a popup and
        /// reselects the active tab.
        /// </summary>
        protected void MarkMenu_ItemClick(object sender, RadMenuEventArgs e)
        {
            string value = e.Item.Value.ToLowerInvariant();
            HandleTicketEvent(value);

            // Note: We should load them all again ...
            LoadTicket();
            ScriptManager.RegisterStartupScript(this, GetType(), "UpdateParentWindow", GetUpdateParentWindowScript(), true);
            RefreshActiveTab();
            return;
        }

        public void RefreshActiveTab()
        {
            ScriptManager.RegisterStartupScript(this, GetType(), "refreshtab", "ReselectTab();", true);
        }

        /// <summary>
        /// Stored in ViewState and false when never set. HandleTicketEvent sets it for any
        /// non-empty action.
        /// </summary>
        public bool PreviewRefresh
        {
            get
            {
                object result = ViewState["PreviewRefresh"];
                return result != null && (bool)result;
            }
            set { ViewState["PreviewRefresh"] = value; }
        }

        /// <summary>
        /// For an existing ticket, handles "markasstatus" and "markaspriority" prefixes with a
        /// numeric suffix, pin and unpin, and send-and-transfer. "transfer" needs nothing here. For
        /// a new ticket, only priority and pin are kept, in session TicketData, for
        /// PrepareNewTicket; status actions are ignored. int.Parse throws on a non-numeric suffix.
        /// </summary>
        private void HandleTicketEvent(string actionName)
        {
            if (!String.IsNullOrEmpty(actionName))
                PreviewRefresh = true;

            if (TheTicket != null)
            {
                string errorMessage;
                if (actionName.StartsWith("markasstatus"))
                {
                    errorMessage = string.Empty;
                    // The suffix follows the prefix, which is 12 characters long. For example,
                    // "markasstatus7" gives status 7.
                    bool succeeded = TheTicket.ChangeStatus(int.Parse(actionName.Substring("markasstatus".Length)), TicketEntity.StatusChangeType.Agent, out errorMessage);
                    if (!succeeded)
                    {
                        ResultFailure = errorMessage;
                        return;
                    }
                    TheTicket.Save(UserHelper.ManagementUser.UserID, InterfaceUsedTypes.AgentWebInterface);
                    // Logged after the save, with the display name of the status now on the
                    // ticket.
                    BridaNix.Business.Tickets.TicketDebugLog.Append("Ticket status changed by agent - ticket number {0} - new status {1}", TheTicket.TicketNumber, TicketStatusCache.Get(TheTicket.TicketStatusID).DisplayName);
                    return;
                }
                if (actionName.StartsWith("markaspriority"))
                {
                    // The 14-character prefix is removed. For example, "markaspriority2" sets
                    // priority 2.
                    TheTicket.TicketPriorityID = int.Parse(actionName.Substring("markaspriority".Length));
                    TheTicket.Save(UserHelper.ManagementUser.UserID, InterfaceUsedTypes.AgentWebInterface);
                    return;
                }
                switch (actionName)
                {
                    case "pinticket":
                        TheTicket.IsPinnedToAgent = true;
                        TheTicket.Save(UserHelper.ManagementUser.UserID, InterfaceUsedTypes.AgentWebInterface);
                        return;
                    case "unpinticket":
                        TheTicket.IsPinnedToAgent = false;
                        TheTicket.Save(UserHelper.ManagementUser.UserID, InterfaceUsedTypes.AgentWebInterface);
                        return;
                    case "sendandtransfer":
                        // The attachment is uploaded first. The transfer dialog opens after a 100
                        // ms setTimeout, anchored on hidLastTransfer. Its callback posts back
                        // SendAfterTransferButton only when the hidden field holds this ticket's
                        // number, so a cancelled or different transfer sends nothing.
                        TicketReplyPanel1.UploadAttachment();
                        string transferScript = String.Format("setTimeout(\"parent.ShowGenericRadWindowByElement('{0}', 290, 500, $get('{1}'), Ticket_TransferUpdateAndSend);\", 100);", WebPath.VirtualAppPath + "UserControls/Popups/frmTransferTicket.aspx?ticketnum=" + TheTicket.TicketNumber + "&frompage=mytickets&storeInSess=true",hidLastTransfer.ClientID);
                        ScriptManager.RegisterStartupScript(Page, GetType(), "TransferAndSendWindow", transferScript, true);
                        // Note - Wasn't working properly when we were just sending the script up and having the client handle it, changed back to straight opening the window
                        ScriptManager.RegisterClientScriptBlock(Page, GetType(), "TransferAndSendWindowCallback", @"
                                    function Ticket_TransferUpdateAndSend() { 
                                    if ($('#" + hidLastTransfer.ClientID + "').val() == '" + TheTicket.TicketNumber + @"') {
                                            " + Page.ClientScript.GetPostBackEventReference(SendAfterTransferButton, "") + @"
                                        } }", true);
                        return;
                        
                    // No server work; the transfer popup does its own handling.
                    case "transfer":
                        // The control does it for us
                        return;
                }
            }
            else
            {
                // New tickets have no record to update yet, so the choice waits in session until
                // PrepareNewTicket applies it.
                if (actionName.StartsWith("markaspriority"))
                {
                    GetTicketDataFromSessionId(TicketUniqueID).TicketPriority = int.Parse(actionName.Substring("markaspriority".Length));
                    return;
                }

                switch (actionName)
                {
                    case "pinticket":
                        GetTicketDataFromSessionId(TicketUniqueID).TicketPinned = true;
                        return;
                    case "unpinticket":
                        GetTicketDataFromSessionId(TicketUniqueID).TicketPinned = false;
                        return;
                }
            }
        }
        #endregion
    }
}
