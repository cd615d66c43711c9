/*
 * Shows, attaches and detaches the chats and secondary tickets linked to a ticket. It works in one
 * of two modes. With a stored ticket, links are read and written through the data entities. With a
 * non-empty session key kept in a hidden field, the ids sit in ASP.NET session state until a
 * ticket exists. btnAttachChat_Click validates a typed number and sends it to a session or ticket
 * attach helper. Detach links rendered by WriteRelatedChats post back into RaisePostBackEvent.
 * Every change re-renders the list into lblRelatedChats and registers startup scripts that ask the
 * host page to refresh custom fields or the whole page.
 */
using System;
using System.Collections.Generic;

using System.Text;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using EvbeDex.Web;
using EvbeDex.Web.Controls;

using BridaNix.Data;
using BridaNix.Data.Caching;

using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls.TicketControls
{
    public partial class TicketRelatedChats : System.Web.UI.UserControl, IPostBackEventHandler
    {
        #region Attributes

        protected UpdatePanel UpdatePanel2;
        protected Label Result;
        protected Panel RelatedChatsInterface;
        protected System.Web.UI.HtmlControls.HtmlTable tblRelatedItems;
        protected System.Web.UI.HtmlControls.HtmlTableCell tdRelatedItems_Label;

        protected EvbeDex.Web.Controls.HyperTextBox txtChatNumber;
        protected EvbeDex.Web.Controls.ButtonBarIcon btnAttachChat;
        protected Panel RelatedChatsInterfaceNOOWNER;
        protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel1234;
        protected Label lblRelatedChats;
        protected Label lblScript;
        protected LinkButton RelatedChatsLinkButton;
        protected Literal ltrlClientId;
        protected LinkButton FocusButton;
        /// <summary>
        /// Backing field for SessionId. It is empty until the hidden field is read or the property
        /// is set during the current request.
        /// </summary>
        private string sessionId = "";
        /// <summary>
        /// Carries the session key across postbacks, because the private field starts empty on each
        /// new request.
        /// </summary>
        protected System.Web.UI.WebControls.HiddenField hdnSessionId;

        #endregion Attributes

        #region Properties
        /// <summary>
        /// Set by the host before Page_Load, which switches the table and label cell to the preview
        /// CSS classes.
        /// </summary>
        public bool IsPreview;
        /// <summary>
        /// Applied to the chat-number text box in Page_Load.
        /// </summary>
        public bool IsReadOnly;

        /// <summary>
        /// Returns the chat-number text box, not FocusButton.
        /// </summary>
        public EvbeDex.Web.Controls.HyperTextBox FocusButtonObject { get { return txtChatNumber; } }
        /// <summary>
        /// Starts false on each request and is set only by LoadData(TicketEntity). The
        /// attach-to-ticket helpers pass it on as the "show detach buttons" flag when they
        /// re-render.
        /// </summary>
        protected bool canModify = false;
        public string VR { get { return WebPath.VirtualAppPath; } }

        /// <summary>
        /// Set only by LoadData(TicketEntity). In session mode it keeps its default of 0, so
        /// rendered detach links carry "ticketid=0".
        /// </summary>
        public int TicketId { get; protected set; }

        /// <summary>
        /// A non-empty value switches attaching and detaching to session storage instead of ticket
        /// links.
        /// </summary>
        private string SessionId
        {
            get
            {
                // Falls back to the hidden field only while the cached value is empty. If the
                // field is also empty, each access reads it again.
                if (sessionId.Length == 0)
                    sessionId = hdnSessionId.Value;
                return sessionId;
            }
            set
            {
                // Writes both the field and the hidden control so later postbacks can recover the
                // key.
                sessionId = value;
                hdnSessionId.Value = value;
            }
        }

        public int AgentId { get { return UserHelper.ManagementUser.UserID; } }
        /// <summary>
        /// Recorded from the ticket in LoadData(TicketEntity).
        /// </summary>
        public int GroupId { get; private set; }
        #endregion Properties

        #region Events

        /// <summary>
        /// Handles postbacks from the detach links built in GetHtmlForChat and GetHtmlForTicket.
        /// The argument must be "detachchat=&lt;id&gt;,ticketid=&lt;id&gt;" or
        /// "detachticket=&lt;id&gt;,ticketid=&lt;id&gt;"; anything else returns without a change.
        /// For example, "detachchat=15,ticketid=42" gives chatId 15, subTicketId 0 and ticketId 42.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            string[] queryStringParameters = eventArgument.Split(new char[] { ',' });
            // The argument must hold exactly one comma.
            if (queryStringParameters.Length != 2)
                return;
            string[] detachChatParams = queryStringParameters[0].Split("=".ToCharArray());
            string[] ticketIdParams = queryStringParameters[1].Split("=".ToCharArray());
            int ticketId;

            int chatId = 0;
            int subTicketId = 0;
            // Only one of chatId and subTicketId is parsed, so the other stays 0. A failed parse
            // also leaves 0, which skips both detach branches further down.
            if (
            (detachChatParams.Length == 2 && detachChatParams[0] == "detachchat" && int.TryParse(detachChatParams[1], out chatId))
            || (detachChatParams.Length == 2 && detachChatParams[0] == "detachticket" && int.TryParse(detachChatParams[1], out subTicketId)))
            {
                if (ticketIdParams.Length == 2 && ticketIdParams[0] == "ticketid" && int.TryParse(ticketIdParams[1], out ticketId))
                {
                    // A ticket id of 0 comes from links rendered in session mode, where TicketId
                    // was never set, so those go to the session branch instead.
                    if (ticketId > 0)
                    {
                        // The ticket is loaded again and the permission is checked again on the
                        // server. The argument arrives from the client and is not bound to what
                        // was rendered.
                        TicketEntity ticket = TicketEntity.Get(ticketId);
                        if (ticket == null)
                            return;
                        if (!AgentCanModifyTicket(ticket))
                            return;

                        if (chatId != 0)
                        {
                            // Ignores a chat id that is not currently linked to this ticket.
                            if (!ChatEntity.GetAttachedToTicket(ticketId).Exists(c => c.ChatID == chatId))
                                return;
                            // clear out and recreate the custom fields
                            CustomDataFieldInChatEntity.DeleteForChat(chatId);
                            CustomDataFieldInChatEntity.CopyFromTicket(chatId, ticketId);
                            // Falls back to agent id 0 when the management user is not
                            // authenticated.
                            int agentId = 0;
                            if (UserHelper.ManagementUser.IsAuthenticated)
                                agentId = UserHelper.ManagementUser.UserID;
                            TicketLinkEntity.Delete(agentId, ticketId, chatId);
                        }
                        else if (subTicketId != 0)
                        {
                            // Ignores a ticket id that is not a secondary of this ticket.
                            if (!TicketEntity.GetSecondaryTickets(ticketId).Exists(t => t.TicketID == subTicketId))
                                return;
                            // Before it is saved, the detached ticket takes the primary's status,
                            // priority, department, group and owner. For example, if the primary
                            // is in group 7 and owned by user 3, the detached ticket ends up in
                            // group 7 owned by user 3.
                            TicketEntity subTicket = TicketEntity.Get(subTicketId);
                            subTicket.TicketStatusID = ticket.TicketStatusID;
                            subTicket.TicketPriorityID = ticket.TicketPriorityID;
                            subTicket.DepartmentID = ticket.DepartmentID;
                            subTicket.GroupID = ticket.GroupID;
                            subTicket.UserID = ticket.UserID;
                            subTicket.Save(UserHelper.ManagementUser.UserID, BridaNix.Data.HelperClasses.InterfaceUsedTypes.AgentWebInterface);
                            // clear out and recreate the custom fields
                            CustomDataFieldInTicketEntity.DeleteForTicket(subTicketId);
                            CustomDataFieldInTicketEntity.CopyFromTicket(ticketId, subTicketId);

                            int agentId = 0;
                            if (UserHelper.ManagementUser != null)
                                agentId = UserHelper.ManagementUser.UserID;
                            TicketLinkEntity.DeleteTicket(agentId, ticketId, subTicketId);
                        }

                        // Requests a full page refresh, then rebinds from storage so the removed
                        // row no longer appears.
                        RegisterFullPageUpdateScript();
                        LoadData(ticket);
                    }
                    else if (this.SessionId.Length > 0)
                    {
                        // Runs for both kinds of detach. For a ticket detach chatId is 0, so the
                        // chat list is written back unchanged unless it holds the string "0".
                        RemoveChatFromSession(chatId);
                        if (subTicketId != 0)
                            RemoveTicketFromSession(subTicketId);
                        // Re-renders from the session lists. When both the ticket id and SessionId
                        // are empty, nothing happens at all.
                        LoadData(this.SessionId);
                    }
                }
            }
        }

        protected override void OnInit(EventArgs e)
        {
            // The click handler is attached in OnInit so it is in place before postback events are
            // raised.
            this.RelatedChatsLinkButton.Click += new EventHandler(RelatedChatsLinkButton_Click);
            Result.Text = "";
            base.OnInit(e);
        }

        /// <summary>
        /// Rebinds the list for the current TicketId when that ticket exists, then asks the page to
        /// refresh its custom fields.
        /// </summary>
        private void RelatedChatsLinkButton_Click(object sender, EventArgs e)
        {
            TicketEntity ticket = TicketEntity.Get(TicketId);
            if (ticket != null)
                LoadData(ticket);

            // Calls CustomFields_Update 100 ms after the partial update. ScriptManager ignores a
            // second registration with the same type and key "CustomFieldsUpdate" in one request.
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "CustomFieldsUpdate", "if (CustomFields_Update) setTimeout(\"CustomFields_Update();\", 100);", true);
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (IsPreview)
            {
                this.tblRelatedItems.Attributes["class"] = "SettingsContainer";
                this.tdRelatedItems_Label.Attributes["class"] = "Fixed";
            }

            this.txtChatNumber.ReadOnly = IsReadOnly;

            // Emits an empty div whose id is this control's ClientID.
            this.ltrlClientId.Text = "<div id=\"" + this.ClientID + "\"></div>";
        }


        /// <summary>
        /// Binds the control to a stored ticket. It records the id and group, computes the
        /// permission, and renders the links with detach buttons only when the agent may modify the
        /// ticket. Exactly one of the two panels ends up visible.
        /// </summary>
        public void LoadData(TicketEntity ticket)
        {
            this.TicketId = ticket.TicketID;
            this.GroupId = ticket.GroupID;

            this.canModify = AgentCanModifyTicket(ticket);

            WriteRelatedChats(this.TicketId, canModify);

            if (this.canModify)
            {
                this.RelatedChatsInterfaceNOOWNER.Visible = false;
                this.RelatedChatsInterface.Visible = true;
            }
            else
            {
                this.RelatedChatsInterfaceNOOWNER.Visible = true;
                this.RelatedChatsInterface.Visible = false;
            }
        }

        /// <summary>
        /// Binds the control to session mode. The key is stored, also in the hidden field. The list
        /// is rendered from the session ids, always with detach buttons and with no primary ticket.
        /// RelatedChatsInterfaceNOOWNER is left as it is.
        /// </summary>
        public void LoadData(string sessionIdIn)
        {
            this.SessionId = sessionIdIn;
            List<ChatEntity> chats = GetCurrentChatListFromSession();
            List<TicketEntity> tickets = GetCurrentTicketListFromSession();
            WriteRelatedChats(chats, tickets, true, null);
            this.RelatedChatsInterface.Visible = true;
        }

        /// <summary>
        /// Returns true when the current management user owns the ticket, is a system admin, or is
        /// an admin of the ticket's group. For example, an agent who is admin in groups 2 and 5 may
        /// modify a group 5 ticket owned by someone else, but not a group 3 one.
        /// </summary>
        public static bool AgentCanModifyTicket(TicketEntity ticket)
        {
            // The admin groups are fetched before the cheaper owner and sysadmin checks, so this
            // lookup happens on every call.
            List<UserInGroupEntity> adminGroups = UserInGroupCache.GetAdminGroupsByUser(UserHelper.ManagementUser.UserID);

            if (ticket.UserID == UserHelper.ManagementUser.UserID)
                return true;

            if (UserHelper.ManagementUser.IsSysAdmin)
                return true;

            foreach (UserInGroupEntity user in adminGroups)
            {
                if (user.GroupID == ticket.GroupID)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Looks up the typed text both as a chat number and as a ticket number. If it matches
        /// both, both branches run: the chat is attached first, and a later failure in the ticket
        /// branch shows its error while that chat stays attached.
        /// </summary>
        protected void btnAttachChat_Click(object sender, EventArgs e)
        {
            string chatNumber = txtChatNumber.Text.Trim();
            // The encoded copy is the one placed in messages, because Result.Text is rendered as
            // markup.
            string chatNumberHtml = HttpUtility.HtmlEncode(chatNumber);

            // we will either attach a chat or a ticket to the primary ticket.
            ChatEntity chatToAttach = ChatEntity.GetFromNumber(chatNumber);
            TicketEntity subTicket = TicketEntity.GetByTicketNumber(chatNumber);

            if (chatToAttach == null && subTicket == null)
            {
                Result.Text = "<div class='inlineTipTextFailure'>" + string.Format(Strings.UserControls.TicketControls.TicketRelatedChats.ErrorChatNotFound, chatNumberHtml) + "</div>";
                return;
            }
            // now go through looking to see if the chat is already attached to any ticket.
            if (chatToAttach != null)
            {
                // Refuses a chat that is already linked to any ticket, not only this one.
                List<TicketEntity> relatedTickets = TicketEntity.GetAttachedToChat(chatToAttach.ChatID);
                if (relatedTickets.Count > 0)
                {
                    Result.Text = "<div class='inlineTipTextFailure'>" + string.Format(Strings.UserControls.TicketControls.TicketRelatedChats.ErrorChatAlreadyAttachedToTicket, chatNumberHtml) + "</div>";
                    return;
                }

                // The session key decides whether the chat goes into session state or gets a
                // stored link.
                if (SessionId.Length > 0) // we're working offline
                    AttachChatToSession(chatToAttach);
                else // online
                    AttachChatToTicket(chatToAttach);
            }
            // otherwise go through looking to see if the ticket is attached to a different ticket or if the ticket is attached to a parent ticket
            if (subTicket != null)
            {
                // first, do not allow the user to attach the ticket to itself;
                if (subTicket.TicketID == TicketId)
                {
                    // In session mode TicketId is 0, so this self-check never matches there.
                    Result.Text = "<div class='inlineTipTextFailure'>" + string.Format(Strings.UserControls.TicketControls.TicketRelatedChats.ErrorCannotAttachToSelf, chatNumberHtml) + "</div>";
                    return;
                }
                // second, check to see if this ticket is already attached to a parent ticket
                if (TicketEntity.GetPrimaryTicket(subTicket.TicketID) != null)
                {
                    // this ticket is already attached.
                    Result.Text = "<div class='inlineTipTextFailure'>" + string.Format(Strings.UserControls.TicketControls.TicketRelatedChats.ErrorChatAlreadyAttachedToTicket, chatNumberHtml) + "</div>";
                    // Detaching from an earlier primary is required before the ticket can be
                    // attached elsewhere.
                    return;
                }

                // now make sure this isn't a recursive call - we can't allow that.
                foreach (TicketEntity ticket in TicketEntity.GetSecondaryTickets(subTicket.TicketID))
                {
                    // Refuses when the current ticket is already a direct secondary of the
                    // candidate. For example, if ticket 10 has secondary 42 and the agent on
                    // ticket 42 enters 10, this triggers. Only direct secondaries of the candidate
                    // are examined.
                    if (ticket.TicketID == TicketId)
                    {
                        Result.Text = "<div class='inlineTipTextFailure'>" + string.Format(Strings.UserControls.TicketControls.TicketRelatedChats.ErrorCannotRecurse, chatNumberHtml) + "</div>";
                        return;
                    }
                }


                // The same session-or-stored split as for chats.
                if (this.SessionId.Length > 0) // we're working offline
                    AttachTicketToSession(subTicket);
                else // online
                    AttachTicketToTicket(subTicket);
            }
        }

        #region Session chat helper functions
        /// <summary>
        /// Turns the stored id strings into chat entities and keeps their order. Non-numeric
        /// strings and ids that Get no longer finds are skipped.
        /// </summary>
        private List<ChatEntity> GetCurrentChatListFromSession()
        {
            List<string> chatIds = GetCurrentChatIdListFromSession();
            List<ChatEntity> chatList = new List<ChatEntity>();

            int chatId;
            ChatEntity chat;
            foreach (string chatIdString in chatIds)
            {
                if (int.TryParse(chatIdString, out chatId))
                {
                    chat = ChatEntity.Get(chatId);
                    if (chat != null)
                        chatList.Add(chat);
                }
            }
            return chatList;
        }

        /// <summary>
        /// The session key is derived from SessionId by the helper. The stored value must be a
        /// string array, otherwise the cast throws. A missing value gives an empty list.
        /// </summary>
        private List<string> GetCurrentChatIdListFromSession()
        {
            List<string> retList = new List<string>();

            string varname = BridaNix.HelperClasses.SessionDataClasses.SessionDataHelper.GetAttachedChatSessionId(this.SessionId);
            object currentChatListObject = this.Session[varname];
            if (currentChatListObject != null)
            {
                string[] currentChatList = (string[])currentChatListObject;
                retList.AddRange(currentChatList);
            }

            return retList;
        }

        /// <summary>
        /// Read-modify-write of the session array. An id that is already present is not added
        /// twice, and a fresh array is stored each time.
        /// </summary>
        private void AddChatToSession(int chatId)
        {
            string varname = BridaNix.HelperClasses.SessionDataClasses.SessionDataHelper.GetAttachedChatSessionId(this.SessionId);
            List<string> currentChats = GetCurrentChatIdListFromSession();
            if (!currentChats.Contains(chatId.ToString()))
                currentChats.Add(chatId.ToString());
            Session[varname] = currentChats.ToArray();
        }

        /// <summary>
        /// Removes the first matching id string and always writes the array back, even when nothing
        /// changed.
        /// </summary>
        private void RemoveChatFromSession(int chatId)
        {
            string varname = BridaNix.HelperClasses.SessionDataClasses.SessionDataHelper.GetAttachedChatSessionId(this.SessionId);
            List<string> currentChats = GetCurrentChatIdListFromSession();
            if (currentChats.Contains(chatId.ToString()))
                currentChats.Remove(chatId.ToString());
            Session[varname] = currentChats.ToArray();
        }

        #endregion

        #region Attach Chat to Ticket

        /// <summary>
        /// Records the chat only in session state; no link is written. It then re-renders from both
        /// session lists and asks the page to refresh custom fields.
        /// </summary>
        private void AttachChatToSession(ChatEntity chatToAttach)
        {
            AddChatToSession(chatToAttach.ChatID);

            List<ChatEntity> chats = GetCurrentChatListFromSession();
            List<TicketEntity> tickets = GetCurrentTicketListFromSession();
            WriteRelatedChats(chats, tickets, true, null);

            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "CustomFieldsUpdate", "if (CustomFields_Update) setTimeout(\"CustomFields_Update();\", 100);", true);

        }

        /// <summary>
        /// Creates the stored link, merges the chat's custom fields into the ticket and re-renders.
        /// If fields conflict, it opens the resolution window instead of the full page refresh. For
        /// example, chat 88 with two conflicts registers "ShowCustomFieldResolutionRadWindow('C',
        /// '88');".
        /// </summary>
        private void AttachChatToTicket(ChatEntity chatToAttach)
        {
            int userId = 0;
            // The user id stays 0 when there is no user data.
            if (UserHelper.ManagementUser.UserData != null)
                userId = UserHelper.ManagementUser.UserID;
            TicketLinkEntity.Add(userId, chatToAttach.ChatID, this.TicketId);
            //move accidental chat custom fields to the ticket
            CustomDataFieldInTicketEntity.MergeFromChat(this.TicketId, chatToAttach.ChatID);

            WriteRelatedChats(this.TicketId, canModify);

            int numberofconflicts = BridaNix.HelperClasses.Chat.ChatHelper.GetCustomFieldConflictCount(chatToAttach.ChatID, TicketId);
            // The conflict count is taken after the merge, so it reflects what the merge left
            // unresolved.
            if (numberofconflicts > 0)
            {
                string command = string.Format("ShowCustomFieldResolutionRadWindow('C', '{0}');", chatToAttach.ChatID);
                ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "ShowResolveRadWindow", command, true);
            }
            else
            {
                RegisterFullPageUpdateScript();
            }

        }

        #endregion

        #region Subtickets

        /// <summary>
        /// The ticket counterpart of GetCurrentChatListFromSession. Unparsable ids and tickets no
        /// longer found are dropped.
        /// </summary>
        private List<TicketEntity> GetCurrentTicketListFromSession()
        {
            List<string> ticketIds = GetCurrentTicketIdListFromSession();
            List<TicketEntity> ticketList = new List<TicketEntity>();

            int ticketId;
            TicketEntity ticket;
            foreach (string ticketIdString in ticketIds)
            {
                if (int.TryParse(ticketIdString, out ticketId))
                {
                    ticket = TicketEntity.Get(ticketId);
                    if (ticket != null)
                        ticketList.Add(ticket);
                }
            }
            return ticketList;
        }

        /// <summary>
        /// Same storage rules as the chat list, under the key from GetAttachedTicketSessionId.
        /// </summary>
        private List<string> GetCurrentTicketIdListFromSession()
        {
            List<string> retList = new List<string>();
            string varname = BridaNix.HelperClasses.SessionDataClasses.SessionDataHelper.GetAttachedTicketSessionId(this.SessionId);
            object currentTicketListObject = this.Session[varname];
            if (currentTicketListObject != null)
            {
                string[] currentTicketList = (string[])currentTicketListObject;
                retList.AddRange(currentTicketList);
            }

            return retList;
        }

        /// <summary>
        /// Adds the id once and stores a new array.
        /// </summary>
        private void AddTicketToSession(int ticketId)
        {
            string varname = BridaNix.HelperClasses.SessionDataClasses.SessionDataHelper.GetAttachedTicketSessionId(this.SessionId);
            List<string> currentTickets = GetCurrentTicketIdListFromSession();
            if (!currentTickets.Contains(ticketId.ToString()))
                currentTickets.Add(ticketId.ToString());
            Session[varname] = currentTickets.ToArray();
        }

        /// <summary>
        /// Removes the first matching id and writes the array back.
        /// </summary>
        private void RemoveTicketFromSession(int ticketId)
        {
            string varname = BridaNix.HelperClasses.SessionDataClasses.SessionDataHelper.GetAttachedTicketSessionId(this.SessionId);
            List<string> currentTickets = GetCurrentTicketIdListFromSession();
            if (currentTickets.Contains(ticketId.ToString()))
                currentTickets.Remove(ticketId.ToString());
            Session[varname] = currentTickets.ToArray();
        }

        #region Attach Ticket to Ticket

        /// <summary>
        /// Keeps the ticket only in session state, re-renders, and requests a custom field refresh.
        /// </summary>
        private void AttachTicketToSession(TicketEntity ticketToAttach)
        {
            AddTicketToSession(ticketToAttach.TicketID);

            List<ChatEntity> chats = GetCurrentChatListFromSession();
            List<TicketEntity> tickets = GetCurrentTicketListFromSession();
            WriteRelatedChats(chats, tickets, true, null);

            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "CustomFieldsUpdate", "if (CustomFields_Update) setTimeout(\"CustomFields_Update();\", 100);", true);

        }

        /// <summary>
        /// Changes the candidate's status first. If that fails, the page shows a failure and no
        /// link is created. Otherwise it links, merges custom fields, saves the candidate and
        /// re-renders. The conflict window uses type 'T' and the secondary's id.
        /// </summary>
        private void AttachTicketToTicket(TicketEntity ticketToAttach)
        {
            int userId = 0;
            if (UserHelper.ManagementUser.UserData != null)
                userId = UserHelper.ManagementUser.UserID;

            // The host page is cast to CustomPage to report the error, so this branch needs the
            // control to sit on such a page.
            if (!ticketToAttach.ChangeStatus(4, BridaNix.Data.TicketEntity.StatusChangeType.Machine))
            {
                ((CustomPage)this.Page).ResultFailure = GlobalStrings.TicketAttachError;
                return;
            }

            TicketLinkEntity.AddTicket(userId, ticketToAttach.TicketID, this.TicketId);
            //move accidental ticket custom fields to the ticket
            CustomDataFieldInTicketEntity.MergeFromSecondaryTicket(this.TicketId, ticketToAttach.TicketID);
            // Saved after the link and merge have been written.
            ticketToAttach.Save(UserHelper.ManagementUser.UserID, Data.HelperClasses.InterfaceUsedTypes.AgentWebInterface);

            WriteRelatedChats(TicketId, canModify);

            // Do Custom Field conflict resolution
            int numberofconflicts = BridaNix.HelperClasses.BusinessLogic.TicketHandling.GetCustomFieldConflictCount(ticketToAttach.TicketID, TicketId);
            if (numberofconflicts > 0)
            {
                string command = string.Format("ShowCustomFieldResolutionRadWindow('T', '{0}');", ticketToAttach.TicketID);
                ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "ShowResolveRadWindow", command, true);
            }
            else
            {
                RegisterFullPageUpdateScript();
            }
        }
        #endregion Attach Ticket to Ticket

        #endregion Subtickets

        /// <summary>
        /// This function is used to write out the list of chats and sub tickets that are associated with a ticket.
        /// </summary>
        private void WriteRelatedChats(int ticketId, bool showDetachButton)
        {
            // Gathers the linked chats and secondary tickets, plus the primary when the current
            // ticket is itself a secondary.
            List<ChatEntity> chats = ChatEntity.GetAttachedToTicket(ticketId);
            List<TicketEntity> tickets = TicketEntity.GetSecondaryTickets(ticketId);
            TicketEntity primaryTicket = TicketEntity.GetPrimaryTicket(ticketId);
            WriteRelatedChats(chats, tickets, showDetachButton, primaryTicket);
        }

        /// <summary>
        /// Builds the list as raw HTML in this order: a leading break, the primary ticket row, chat
        /// rows, then secondary ticket rows, each followed by CRLF. With empty collections and no
        /// primary, the label holds only "&lt;br /&gt;".
        /// </summary>
        private void WriteRelatedChats(ICollection<ChatEntity> chats, ICollection<TicketEntity> tickets, bool showDetachButton, TicketEntity primaryTicket)
        {
            // write out the number of associated chats
            lblRelatedChats.Text = "";

            StringBuilder relatedChatsHtml = new StringBuilder();
            relatedChatsHtml.Append("<br />");
            
            if (primaryTicket != null)
                relatedChatsHtml.AppendFormat("{0}\r\n",GetHtmlForTicket(primaryTicket,showDetachButton,true));

            if (chats.Count > 0)
            {
                foreach (ChatEntity chat in chats)
                    relatedChatsHtml.AppendFormat("{0}\r\n", GetHtmlForChat(chat, showDetachButton));
            }

            if (tickets.Count > 0)
            {
                foreach (TicketEntity ticket in tickets)
                    relatedChatsHtml.AppendFormat("{0}\r\n", GetHtmlForTicket(ticket, showDetachButton, false));
            }

            lblRelatedChats.Text = relatedChatsHtml.ToString();
        }

        /// <summary>
        /// Each row gets a view button that opens the chat window and, when allowed, a detach
        /// button. The detach button is a postback to this control with
        /// "detachchat=&lt;chatId&gt;,ticketid=&lt;TicketId&gt;", which RaisePostBackEvent handles.
        /// </summary>
        private string GetHtmlForChat(ChatEntity chat, bool showDetachButton)
        {
            StringBuilder sb = new StringBuilder();
            string viewChatLink = string.Format(WebPath.VirtualAppPath + "Chat/frmAgentChat.aspx?chatnumber={0}", chat.ChatNumber);

            sb.Append(TicketRelatedChats.CreateRolloverButtonLink("viewchat" + chat.ChatID,
                string.Format("javascript:PopChatWindow('{0}', '{1}')", viewChatLink, chat.ChatID), Strings.UserControls.TicketControls.TicketRelatedChats.ViewChat,
                UserHelper.SelectedSkinVPath + "Images/Icons/MessageView/quoteReply.gif",
                UserHelper.SelectedSkinVPath + "Images/Icons/MessageView/rollover/quoteReply.gif"));

            if (showDetachButton)
            {
                string detachChatParams = string.Format("detachchat={0},ticketid={1}", chat.ChatID, TicketId);
                sb.Append(TicketRelatedChats.CreateRolloverButtonLink("detachchat" + chat.ChatID,
                    this.Page.ClientScript.GetPostBackClientHyperlink(this, detachChatParams),
                    GlobalString("UserControls.TicketControls.TicketRelatedChats_DetachChat"),
                    UserHelper.SelectedSkinVPath + "Images/Icons/MessageView/unlink.gif",
                    UserHelper.SelectedSkinVPath + "Images/Icons/MessageView/rollover/unlink.gif"));
            }

            UserEntity user = BridaNix.Data.Caching.UserCache.GetByUserID(chat.UserID);
            // Falls back to this fixed text when the chat's user is not in the cache.
            string agentName = "unknown agent";
            if (user != null)
                agentName = string.Format("{0} ({1})", user.DisplayName, user.UserName);

            string imgFile = BridaNix.MRS.HelperClasses.UserHelper.SelectedSkinVPath + "Images/Icons/MessageView/chat.png";

            // {0} and {1} are the start date and time in the agent's time zone, {2} the buttons,
            // {3} the chat number, {4} the agent and {5} the icon. For example, a row reads
            // "<date> <time> - [C123] - Ann (ann)".
            return string.Format("<div class=\"{6}\"><table class=\"header\" cellspacing=0 cellpadding=0 border=0 width='100%'><tr valign=middle><td><span  class='eventicon'><img src='{5}' align=absmiddle /></span> {0} {1} - [{3}] - {4}</td><td class='ar' nowrap>{2}</td></tr></table></div>",
            UserHelper.ManagementUser.TimeZone.ConvertFromUtc(chat.DateStartedUTC).ToShortDateString(), UserHelper.ManagementUser.TimeZone.ConvertFromUtc(chat.DateStartedUTC).ToShortTimeString(), sb, chat.ChatNumber, agentName, imgFile, "replyin");

        }

        /// <summary>
        /// Builds a ticket row. The primary row gets the primary-ticket label prefix as {7}, and
        /// its detach argument has the two ids swapped.
        /// </summary>
        private string GetHtmlForTicket(TicketEntity ticket, bool showDetachButton, bool isPrimary)
        {
            StringBuilder sb = new StringBuilder();
            string viewTicketLink = string.Format(WebPath.VirtualAppPath + "Tickets/frmTicket.aspx?ticketid={0}&showreply=false", ticket.TicketID);

            sb.Append(TicketRelatedChats.CreateRolloverButtonLink("viewticket" + ticket.TicketID,
                            string.Format("javascript:PopTicketWindow('{0}', '{1}')", viewTicketLink, ticket.TicketID), Strings.UserControls.TicketControls.TicketRelatedChats.ViewTicket,
                            UserHelper.SelectedSkinVPath + "Images/Icons/MessageView/quoteReply.gif",
                            UserHelper.SelectedSkinVPath + "Images/Icons/MessageView/rollover/quoteReply.gif"));

            if (showDetachButton)
            {
                string detachTicketParams = string.Format("detachticket={0},ticketid={1}", ticket.TicketID, TicketId);
                // On the primary row, the current ticket is sent as the one to detach and the
                // primary as the owning ticket. For current ticket 42 with primary 10 this gives
                // "detachticket=42,ticketid=10", so RaisePostBackEvent checks the permission on
                // ticket 10.
                if (isPrimary)
                    detachTicketParams = string.Format("detachticket={1},ticketid={0}", ticket.TicketID, TicketId);

                sb.Append(TicketRelatedChats.CreateRolloverButtonLink("detachticket" + ticket.TicketID,
                    this.Page.ClientScript.GetPostBackClientHyperlink(this, detachTicketParams),
                    GlobalString("UserControls.TicketControls.TicketRelatedChats_DetachTicket"),
                    UserHelper.SelectedSkinVPath + "Images/Icons/MessageView/unlink.gif",
                    UserHelper.SelectedSkinVPath + "Images/Icons/MessageView/rollover/unlink.gif"));
            }

            UserEntity user = BridaNix.Data.Caching.UserCache.GetByUserID(ticket.UserID);
            // The same fallback as for chats when the ticket's owner is not cached.
            string agentName = "unknown agent";
            if (user != null)
                agentName = string.Format("{0} ({1})", user.DisplayName, user.UserName);

            string imgFile = BridaNix.MRS.HelperClasses.UserHelper.SelectedSkinVPath + "Images/Icons/MessageView/email.gif";

            return string.Format("<div class=\"{6}\"><table class=\"header\" cellspacing=0 cellpadding=0 border=0 width='100%'><tr valign=middle><td><span  class='eventicon'><img src='{5}' align=absmiddle /></span> {7}{0} {1} - [{3}] - {4}</td><td class='ar' nowrap>{2}</td></tr></table></div>",
            UserHelper.ManagementUser.TimeZone.ConvertFromUtc(ticket.DateOpenedUTC).ToShortDateString(), UserHelper.ManagementUser.TimeZone.ConvertFromUtc(ticket.DateOpenedUTC).ToShortTimeString(), sb, ticket.TicketNumber, agentName, imgFile, "replyin", isPrimary ? Strings.UserControls.TicketControls.TicketRelatedChats.PrimaryTicket + " " : "");

        }

        /// <summary>
        /// This function is used to generate the html for a link showing a rollover image.
        /// </summary>
        public static string CreateRolloverButtonLink(string hrefid, string href, string title, string baseimage, string overimage)
        {
            // Same as the six-argument overload with the link shown.
            return CreateRolloverButtonLink(hrefid, href, title, baseimage, overimage, true);
        }

        public static string CreateRolloverButtonLink(string hrefid, string href, string title, string baseimage, string overimage, bool visible)
        {
            // A hidden link keeps its markup but gets an inline display:none. The image swaps to
            // the rollover source on mouseover and back on mouseout.
            string hiddenClass = visible ? "" : " style=\"display: none;\" ";
            return string.Format("<a id=\"{5}\" href=\"{0}\" title=\"{1}\" {4}><img src='{2}' onmouseover=\"this.src='{3}'\" onmouseout=\"this.src='{2}'\" /></a>", href, title, baseimage, overimage, hiddenClass, hrefid);
        }

        /// <summary>
        /// Asks the page to call TicketRelatedChats_CallFullPageUpdate 100 ms after load. Repeated
        /// registrations with the key "DoFullPageUpdate" in one request are ignored.
        /// </summary>
        private void RegisterFullPageUpdateScript()
        {
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "DoFullPageUpdate", "if (TicketRelatedChats_CallFullPageUpdate) setTimeout(\"TicketRelatedChats_CallFullPageUpdate();\", 100);", true);
        }

        /// <summary>
        /// Looks up a global resource string by its id.
        /// </summary>
        protected static string GlobalString(string id)
        {
            return EvbeDex.Common.ResourceManager.GetGlobalResourceString(id);
        }
        #endregion Events
    }
}
