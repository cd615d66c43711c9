/*
 * Links a ticket, call log or live chat, looked up by its number, to the context that opened this
 * popup. The context comes from the query string. A non-empty sessionID keeps the links in session
 * state as string arrays, while CallLogID, TicketID or ChatID create database links through
 * TicketLinkEntity. btnOK_Click finds the item and runs type-specific checks that reject items
 * already attached or links that would run back on themselves. It then calls one Attach method and
 * asks the opener to refresh before closing. The session lists are read by the
 * GetCurrent…FromSession helpers and written by the Attach…ToSession methods, which take their key
 * names from SessionDataHelper.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using BridaNix.Data;
using RelatedItemStrings = BridaNix.Data.Strings.Modals.frmRelatedItem;
using BridaNix.HelperClasses;
using System.Web;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data.Caching.Permissions;
using BridaNix.Data.Enums;
using BridaNix.Data.Permissions;
using BridaNix.HelperClasses.SessionDataClasses;
using System.Web.UI;
using System.Linq;

namespace BridaNix.MRS.Modals
{
    public class frmRelatedItem : HelperClasses.CustomPage
    {
        #region Web Form Designer generated code

        protected EvbeDex.Web.Controls.ButtonBarIcon btnCancel;
        protected EvbeDex.Web.Controls.ButtonBarIcon btnOK;
        protected UpdatePanel UpdatePanel1;
        protected SettingsContainer Container1;
        protected DropDownSetting ddlType;
        protected TextSetting txtRelatedItem;

        protected override
                void OnInit(EventArgs e)
        {
            ddlType.SelectedIndexChanged += ddlType_SelectedIndexChanged;
            btnOK.Click += btnOK_Click;

            base.OnInit(e);
        }

        #endregion

        #region Page setup

        protected void ddlType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlType.SelectedValue.EqualsInvariant("ticket"))
            {
                txtRelatedItem.LabelResourceID = "@TicketNumber";
            }
            else if (ddlType.SelectedValue.EqualsInvariant("call"))
            {
                txtRelatedItem.LabelResourceID = "@CallNumber";
            }
            else
            {
                txtRelatedItem.LabelResourceID = "@ChatNumber";
            }

            txtRelatedItem.Text = "";
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.RelatedItem;

            PopupStyle = PopupType.NoTabStripLeftMargin;

            HideTabStripBreak = true;

            // Items are built only on the first request, so postbacks keep the chosen type.
            if (!IsPostBack)
            {
                ddlType.Focus();
                
                ddlType.Items.Clear();
                ddlType.Items.Add(GlobalStrings.Ticket, "ticket");
                ddlType.Items.Add(GlobalStrings.LiveChat, "livechat");
                ddlType.Items.Add(GlobalStrings.CallLog, "call");
                
                // When opened from a chat or call log, the type is fixed to ticket. For those
                // contexts only the ticket branch of btnOK_Click attaches anything, because the
                // call and live chat branches handle only a session or TicketID context.
                if (ChatID != null || CallLogID != null || IsCallLog)
                {
                    ddlType.SelectedValue = "ticket";
                    ddlType.ReadOnly = true;
                }

                // Called directly with null arguments, which it does not use, so the label matches
                // the initially selected type before the user changes anything.
                ddlType_SelectedIndexChanged(null, null);
            }
        }

        #endregion

        #region Commands

        protected void btnOK_Click(object sender, EventArgs e)
        {
            // If validation fails, the method returns and the popup stays open.
            if (!ValidateSettings()) return;

            // Trimmed so that surrounding spaces do not make the number lookup fail.
            var id = txtRelatedItem.Text.Trim();

            EntityBase relatedItem = null;

            if (ddlType.SelectedValue.EqualsInvariant("livechat"))
            {
                relatedItem = ChatEntity.GetFromNumber(id);
            }
            else if (ddlType.SelectedValue.EqualsInvariant("call"))
            {
                relatedItem = CallLogEntity.GetByCallLogNumber(id);
            }
            else if (ddlType.SelectedValue.EqualsInvariant("ticket"))
            {
                relatedItem = TicketEntity.GetByTicketNumber(id);
            }

            // An unknown number, or a type value that none of the three lookups matches, leaves
            // relatedItem null and shows the not-found message.
            if (relatedItem == null)
            {
                ResultFailure = RelatedItemStrings.ErrorItemNotFound;
                return;
            }

            if (ddlType.SelectedValue.EqualsInvariant("ticket"))
            {
                var chosenTicket = (TicketEntity)relatedItem;

                // A ticket that already has a primary ticket is treated as attached elsewhere and
                // is refused.
                if (TicketEntity.GetPrimaryTicket(chosenTicket.TicketID) != null)
                {
                    ResultFailure = string.Format(RelatedItemStrings.ErrorItemAlreadyAttachedToTicket, id);

                    return;
                }

                // Contexts are tried in a fixed order: session, then CallLogID, TicketID and
                // ChatID. Only the first one present is used. If none is present, nothing is
                // attached, but the popup still closes.
                if (SessionID.Length > 0)
                {
                    // IDs are stored as strings, so ticket 42 is matched as "42". A ticket already
                    // in the session list is refused.
                    if (GetCurrentTicketIdListFromSession().Contains(chosenTicket.TicketID.ToString()))
                    {
                        ResultFailure = RelatedItemStrings.ErrorCannotRecurse;

                        return;
                    }

                    AttachTicketToSession(chosenTicket.TicketID);
                }
                else if (CallLogID != null)
                {
                    var links = TicketLinkEntity.GetByTicketID(chosenTicket.TicketID);

                    // Refused if the chosen ticket already has a link to this call log.
                    if (links.Any(p => p.CallLogID == CallLogID.Value))
                    {
                        ResultFailure = RelatedItemStrings.ErrorCannotRecurse;

                        return;
                    }

                    AttachCallLogToTicket(CallLogID.Value, chosenTicket.TicketID);
                }
                else if (TicketID != null)
                {
                    // A ticket cannot be attached to itself.
                    if (chosenTicket.TicketID == TicketID.Value)
                    {
                        ResultFailure = RelatedItemStrings.ErrorCannotAttachToSelf;
                        return;
                    }

                    var secondaryTickets = TicketEntity.GetSecondaryTickets(chosenTicket.TicketID);

                    // If the current ticket is already among the chosen ticket's secondary
                    // tickets, a new link between them would point back the other way, so it is
                    // refused with the recursion message.
                    if (secondaryTickets.Any(p => p.TicketID == TicketID.Value))
                    {
                        ResultFailure = RelatedItemStrings.ErrorCannotRecurse;

                        return;
                    }

                    AttachTicketToTicket(chosenTicket, TicketID.Value);
                }
                else if (ChatID != null)
                {
                    // Refused if the chosen ticket already has a link to this chat.
                    var links = TicketLinkEntity.GetByTicketID(chosenTicket.TicketID);

                    if (links.Any(p => p.ChatID == ChatID.Value))
                    {
                        ResultFailure = RelatedItemStrings.ErrorCannotRecurse;

                        return;
                    }

                    AttachChatToTicket(ChatID.Value, chosenTicket.TicketID);
                }
            }
            else if (ddlType.SelectedValue.EqualsInvariant("call"))
            {
                var chosenCallLog = (CallLogEntity)relatedItem;
                var relatedTickets = TicketEntity.GetAttachedToCallLog(chosenCallLog.CallLogID);

                // A call log already attached to any ticket cannot be attached again.
                if (relatedTickets.Count > 0)
                {
                    ResultFailure = string.Format(RelatedItemStrings.ErrorItemAlreadyAttachedToTicket, id);

                    return;
                }

                // Call logs link only to a session or a TicketID context; any other context
                // attaches nothing here.
                if (SessionID.Length > 0)
                {
                    if (GetCurrentCallLogIdListFromSession().Contains(chosenCallLog.CallLogID.ToString()))
                    {
                        ResultFailure = RelatedItemStrings.ErrorCannotRecurse;

                        return;
                    }
                    
                    AttachCallLogToSession(chosenCallLog.CallLogID);
                }
                else if (TicketID != null)
                {
                    AttachCallLogToTicket(chosenCallLog.CallLogID, TicketID.Value);
                }
            }
            else if (ddlType.SelectedValue.EqualsInvariant("livechat"))
            {
                var chosenLiveChat = (ChatEntity)relatedItem;
                var relatedTickets = TicketEntity.GetAttachedToChat(chosenLiveChat.ChatID);

                // A chat already attached to any ticket is refused, in the same way as call logs.
                if (relatedTickets.Count > 0)
                {
                    ResultFailure = string.Format(RelatedItemStrings.ErrorItemAlreadyAttachedToTicket, id);

                    return;
                }

                if (SessionID.Length > 0)
                {
                    if (GetCurrentChatIdListFromSession().Contains(chosenLiveChat.ChatID.ToString()))
                    {
                        ResultFailure = RelatedItemStrings.ErrorCannotRecurse;

                        return;
                    }

                    AttachChatToSession(chosenLiveChat.ChatID);
                }
                else if (TicketID != null)
                {
                    AttachChatToTicket(chosenLiveChat.ChatID, TicketID.Value);
                }
            }


            // Reached after every branch that did not return early, including when no context
            // matched. The script refreshes the opener page if it offers FullPageUpdate, then
            // closes the popup.
            ScriptManager.RegisterStartupScript(this,
                                             GetType(),
                                             "CloseWindow",
                                             "if (window.opener && window.opener.FullPageUpdate) { window.opener.FullPageUpdate(); } ClosePopup();",
                                             true);
        }

        /// <summary>
        /// Attach a chat to another object. This is a bit complicated because we must store the session->chat links in the session.
        /// </summary>
        private void AttachChatToSession(int chatID)
        {
            // The key is derived from the sessionID query value, so each session context keeps its
            // own list.
            var sessionId = SessionDataHelper.GetAttachedChatSessionId(SessionID);


            var idList = GetCurrentChatIdListFromSession();

            if (!idList.Contains(chatID.ToString()))
                idList.Add(chatID.ToString());

            // Written back as a string array because the readers cast the stored value to
            // string[]; storing the List itself would break their cast.
            Session[sessionId] = idList.ToArray();
        }

        
        private void AttachChatToTicket(int chatID, int ticketID)
        {
            // User ID 0 is passed when there is no management user data.
            var userId = 0;

            if (UserHelper.ManagementUser.UserData != null)
                userId = UserHelper.ManagementUser.UserID;

            TicketLinkEntity.AddChatLink(userId, chatID, ticketID);
        }

        private void AttachCallLogToTicket(int callLogID, int ticketID)
        {
            var userId = 0;

            if (UserHelper.ManagementUser.UserData != null)
                userId = UserHelper.ManagementUser.UserID;

            TicketLinkEntity.AddCallLogLink(userId, callLogID, ticketID);

            //Reset the ticket idle time if the setting is on.
            if (GlobalVariables.ResetTicketIdleOnCallLogAdd.Value)
            {
                // The ticket is read again and only its idle start time is set to now before
                // saving; if no ticket is found, nothing is saved.
                var ticket = TicketEntity.Get(ticketID);

                if (ticket != null)
                {
                    ticket.IdleStartTimeUTC = DateTime.UtcNow;

                    ticket.Save(UserHelper.ManagementUser.UserID);
                }
            }
        }

        private void AttachTicketToSession(int ticketID)
        {
            var sessionId = SessionDataHelper.GetAttachedTicketSessionId(SessionID);

            var ticketIdList = GetCurrentTicketIdListFromSession();

            // Adding an ID that is already present leaves the list unchanged, so repeated attaches
            // do not create duplicates.
            if (!ticketIdList.Contains(ticketID.ToString()))
                ticketIdList.Add(ticketID.ToString());

            // Stored as string[] so that GetCurrentTicketIdListFromSession can cast it back.
            Session[sessionId] = ticketIdList.ToArray();
        }

        private void AttachCallLogToSession(int callLogID)
        {
            var sessionId = SessionDataHelper.GetAttachedCallLogSessionId(SessionID);

            // The whole list is read, extended and written back under the call log key.
            var ticketIdList = GetCurrentCallLogIdListFromSession();

            if (!ticketIdList.Contains(callLogID.ToString()))
                ticketIdList.Add(callLogID.ToString());

            Session[sessionId] = ticketIdList.ToArray();
        }

        private void AttachTicketToTicket(TicketEntity ticketToAttach, int ticketID)
        {
            var userId = 0;

            if (UserHelper.ManagementUser.UserData != null)
                userId = UserHelper.ManagementUser.UserID;

            // The chosen ticket is passed as the second argument and the current ticket as the
            // third, and the chosen ticket is then saved under the signed-in user's ID.
            TicketLinkEntity.AddTicketLink(userId,
                                 ticketToAttach.TicketID,
                                 ticketID);

            ticketToAttach.Save(UserHelper.ManagementUser.UserID);
        }

        private List<string> GetCurrentChatIdListFromSession()
        {
            // A new list is filled from the stored array, so changes to it reach the session only
            // when an Attach method writes it back.
            var idList = new List<string>();

            var sessionId = SessionDataHelper.GetAttachedChatSessionId(SessionID);

            if (Session[sessionId] != null)
            {
                var ids = (string[])Session[sessionId];

                idList.AddRange(ids);
            }

            return idList;
        }

        private List<string> GetCurrentCallLogIdListFromSession()
        {
            var idList = new List<string>();

            // Uses the call log key, so these IDs are kept apart from the ticket and chat lists.
            var sessionId = SessionDataHelper.GetAttachedCallLogSessionId(SessionID);

            if (Session[sessionId] != null)
            {
                var ids = (string[])Session[sessionId];

                idList.AddRange(ids);
            }

            return idList;
        }

        private List<string> GetCurrentTicketIdListFromSession()
        {
            var idList = new List<string>();

            // Uses the ticket key; an absent entry yields an empty list.
            var sessionId = SessionDataHelper.GetAttachedTicketSessionId(SessionID);

            if (Session[sessionId] != null)
            {
                var ids = (string[])Session[sessionId];

                idList.AddRange(ids);
            }

            return idList;
        }

        #endregion

        #region Properties        
        
        public string SessionID
        {
            get
            {
                var sessionId = Request.QueryString["sessionID"];

                // Gives an empty string when the query value is absent, so callers test Length
                // instead of null.
                return sessionId ?? "";
            }
        }

        public int? TicketID
        {
            get
            {
                // Read from the query string on every access; btnOK_Click treats null as no ticket
                // context.
                return Request.QueryInt("TicketID");
            }
        }
        
        public int? ChatID
        {
            get
            {
                return Request.QueryInt("ChatID");
            }
        }

        public int? CallLogID
        {
            get
            {
                return Request.QueryInt("CallLogID");
            }
        }

        public bool IsCallLog
        {
            get
            {
                // Read from the "IsCall" query value; when true, the type is locked to ticket even
                // without a CallLogID.
                return Request.QueryBool("IsCall");
            }
        }

        #endregion
    }
}
