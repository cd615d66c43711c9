/*
 * Shows a confirmation popup and, when OK is pressed, removes a link between records. A ticket,
 * chat or call log can be removed from a ticket, or from an ID list held in the server session,
 * and a task can be removed from a session list or from its ticket. Every input comes from the
 * query string: "type" picks the branch in btnOK_Click, and the ID parameters name the items.
 * Ticket-based branches load the ticket first and pass its group and user to AgentCanModify.
 * Session-based branches rewrite the list stored under a key that SessionDataHelper derives from
 * SessionID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Web.Controls;

namespace BridaNix.MRS.Modals
{
    /// <summary>
    /// UI code for frmDetachConfirmation page
    /// </summary>
    public partial class frmDetachConfirmation :CustomPage
    {
        #region Page Level Variables
        /// <summary>
        /// None stands for an unrecognised "type" parameter; the click handler runs no detach for
        /// it and only closes the popup.
        /// </summary>
        public enum DetachTypes
        {
            None = 0,
            TicketFromSession,
            ChatFromSession,
            CallFromSession,
            TicketFromTicket,
            ChatFromTicket,
            CallFromTicket,
            Task
        }

        /// <summary>
        /// These values are read from the query string on every access rather than stored, and each
        /// detach method returns early when an ID it needs is null.
        /// </summary>
        public int? TicketID => Request.QueryInt("TicketID");
        public int? DetachTicketID => Request.QueryInt("DetachTicketID");
        public int? CallLogID => Request.QueryInt("CallLogID");
        public int? ChatID => Request.QueryInt("ChatID");
        public int? TaskID => Request.QueryInt("TaskID");
        public string SessionID => Request.QueryString["SessionID"];

        public DetachTypes Type
        {
            get
            {
                // A missing "type" becomes an empty string and matching ignores case, so
                // "TicketFromSession" and "ticketfromsession" both map to the same value; empty or
                // unknown text gives None.
                var typeString = Request.QueryString["type"] ?? "";
                switch (typeString.ToLowerInvariant())
                {
                    case "ticketfromsession":
                        return DetachTypes.TicketFromSession;
                    case "chatfromsession":
                        return DetachTypes.ChatFromSession;
                    case "callfromsession":
                        return DetachTypes.CallFromSession;
                    case "ticketfromticket":
                        return DetachTypes.TicketFromTicket;
                    case "chatfromticket":
                        return DetachTypes.ChatFromTicket;
                    case "callfromticket":
                        return DetachTypes.CallFromTicket;
                    case "task":
                        return DetachTypes.Task;
                    default:
                        return DetachTypes.None;
                }
            }
        }


        #endregion

        #region Event Handling

        /// <summary>
        /// Initialize Event Handlers
        /// </summary>
        /// <param name="e">The EventArgs containing the event data.</param>
        protected override void OnInit(EventArgs e)
        {
            // The handler is attached here, before base initialisation, so the button's click is
            // raised on postback.
            btnOK.Click += btnOK_Click;
            base.OnInit(e);
        }

        /// <summary>
        /// Event called on page load
        /// </summary>
        /// <param name="sender">The object generating the event.</param>
        /// <param name="e">The EventArgs containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // For users who are not local agents the page renders without its title, popup style,
            // no-cache items or confirmation note.
            if (!UserHelper.ManagementUser.IsLocalAgent && !UserHelper.PortalUser.IsLocalAgent)
            {
                return;
            }

            Title = Data.GlobalStrings.Message;
            PopupStyle = PopupType.Medium;
            AddNoCacheHeadItems();
            txtNote.Text = Data.GlobalStrings.DetachConfirmation;
        }

        /// <summary>
        /// Event called on Button click
        /// </summary>
        /// <param name="sender">The object generating the event.</param>
        /// <param name="e">The EventArgs containing the event data.</param>
        protected void btnOK_Click(object sender, EventArgs e)
        {
            // Returning from Page_Load only skips setup and does not stop click events, so the
            // handler repeats the agent check itself.
            if (!UserHelper.ManagementUser.IsLocalAgent && !UserHelper.PortalUser.IsLocalAgent)
            {
                return;
            }

            switch (Type)
            {
                case DetachTypes.TicketFromSession:
                    DetachTicketFromSession();
                    break;
                case DetachTypes.ChatFromSession:
                    DetachChatFromSession();
                    break;
                case DetachTypes.CallFromSession:
                    DetachCallFromSession();
                    break;

                case DetachTypes.TicketFromTicket:
                    DetachTicketFromTicket();
                    break;
                case DetachTypes.ChatFromTicket:
                    DetachChatFromTicket();
                    break;
                case DetachTypes.CallFromTicket:
                    DetachCallFromTicket();
                    break;
                case DetachTypes.Task:
                    DetachTask();
                    break;
            }
            // The close script is registered even when the chosen detach returned early for a
            // missing ID or a failed permission check, so the popup closes either way.
            ScriptManager.RegisterStartupScript(this, GetType(), "CloseWindow", "ClosePopup();", true);
        }

        #endregion

        /// <summary>
        /// Check if agent can modify
        /// </summary>
        /// <param name="assignedGroupID">The Group ID.</param>
        /// <param name="assignedUserID">The User ID.</param>
        /// <returns></returns>
        public bool AgentCanModify(int assignedGroupID, int assignedUserID)
        {
            //Is it assigned against us?
            var groupList = Data.UsersInGroupEntity.Cache.GetAdminGroupsByUser(UserHelper.ManagementUser.UserID);

            // Modification is allowed when the current management user is the assigned user, is a
            // system administrator, or administers the assigned group. For example, with group 5,
            // user 9 and a current user 3 who is not an administrator but has admin groups {2, 5},
            // Any finds group 5 and returns true.
            if (assignedUserID == UserHelper.ManagementUser.UserID)
            {
                return true;
            }
            if (UserHelper.ManagementUser.IsSysAdmin)
            {
                return true;
            }
            return groupList.Any(g => g.GroupID == assignedGroupID);
        }

        /// <summary>
        /// Detach ticket from ticket
        /// </summary>
        public void DetachTicketFromTicket()
        {
            // TicketID is the ticket whose permissions are checked, and DetachTicketID is the
            // linked ticket whose link is deleted.
            if (TicketID == null || DetachTicketID == null) return;

            var ticket = Data.TicketEntity.Get(TicketID.Value);
            if (!AgentCanModify(ticket.GroupID, ticket.UserID))
            {
                return; //No permission
            }

            // The acting user id stays 0 when there is no management user and is passed to
            // DeleteTicketLink as is.
            var userId = 0;
            if (UserHelper.ManagementUser != null)
            {
                userId = UserHelper.ManagementUser.UserID;
            }

            Data.TicketLinkEntity.DeleteTicketLink(userId, TicketID.Value, DetachTicketID.Value);
        }

        /// <summary>
        /// Detach chat from ticket
        /// </summary>
        public void DetachChatFromTicket()
        {
            if (TicketID == null || ChatID == null) return;

            var ticket = Data.TicketEntity.Get(TicketID.Value);
            if (!AgentCanModify(ticket.GroupID, ticket.UserID))
            {
                return; //No permission
            }

            var userId = 0;
            // Here the acting user id is taken only for an authenticated management user;
            // otherwise 0 is passed.
            if (UserHelper.ManagementUser.IsAuthenticated)
            {
                userId = UserHelper.ManagementUser.UserID;
            }

            Data.TicketLinkEntity.DeleteChatLink(userId, TicketID.Value, ChatID.Value);
        }

        /// <summary>
        /// Detach call from ticket
        /// </summary>
        public void DetachCallFromTicket()
        {
            if (TicketID == null || CallLogID == null) return;

            var ticket = Data.TicketEntity.Get(TicketID.Value);
            if (!AgentCanModify(ticket.GroupID, ticket.UserID))
            {
                return; //No permission
            }
            var userId = 0;
            if (UserHelper.ManagementUser.IsAuthenticated)
            {
                userId = UserHelper.ManagementUser.UserID;
            }

            Data.TicketLinkEntity.DeleteCallLogLink(userId, TicketID.Value, CallLogID.Value);
        }

        /// <summary>
        /// Detach ticket from session
        /// </summary>
        public void DetachTicketFromSession()
        {
            // The session-based detaches change only the per-session ID lists and make no ticket
            // permission check.
            if (SessionID.IsNullOrEmpty() || DetachTicketID == null) return;

            // The storage key and the current list are both derived from SessionID; the list holds
            // IDs as strings, so the query ID is converted with ToString before matching.
            var ticketSessionId = BridaNix.HelperClasses.SessionDataClasses.SessionDataHelper.GetAttachedTicketSessionId(SessionID);
            var ticketIdList = BridaNix.HelperClasses.SessionDataClasses.SessionDataHelper.GetCurrentTicketIdListFromSession(SessionID);
            if (ticketIdList.Contains(DetachTicketID.Value.ToString()))
            {
                ticketIdList.Remove(DetachTicketID.Value.ToString());
            }

            // The list is written back as an array under the same key, whether or not the ID was
            // found, replacing the previous value.
            Session[ticketSessionId] = ticketIdList.ToArray();
        }

        /// <summary>
        /// Detach chat from session
        /// </summary>
        public void DetachChatFromSession()
        {
            if (SessionID.IsNullOrEmpty() || ChatID == null) return;

            var chatSessionId = BridaNix.HelperClasses.SessionDataClasses.SessionDataHelper.GetAttachedChatSessionId(SessionID);
            var chatIdList = BridaNix.HelperClasses.SessionDataClasses.SessionDataHelper.GetCurrentChatIdListFromSession(SessionID);
            // Chat IDs are matched as strings, in the same way as ticket IDs.
            if (chatIdList.Contains(ChatID.Value.ToString()))
            {
                chatIdList.Remove(ChatID.Value.ToString());
            }
            Session[chatSessionId] = chatIdList.ToArray();
        }

        /// <summary>
        /// Detach call log from session
        /// </summary>
        public void DetachCallFromSession()
        {
            if (SessionID.IsNullOrEmpty() || CallLogID == null) return;

            var callSessionId = BridaNix.HelperClasses.SessionDataClasses.SessionDataHelper.GetAttachedCallLogSessionId(SessionID);
            // The call log list is read from the same SessionID-based helper and stored back under
            // its own key.
            var callIdLIst = BridaNix.HelperClasses.SessionDataClasses.SessionDataHelper.GetCurrentCallLogIdListFromSession(SessionID);
            if (callIdLIst.Contains(CallLogID.Value.ToString()))
            {
                callIdLIst.Remove(CallLogID.Value.ToString());
            }
            Session[callSessionId] = callIdLIst.ToArray();
        }

        /// <summary>
        /// Detach task from session
        /// </summary>
        public void DetachTask()
        {

            // With a SessionID, TaskID is an index into a list of task entities held in the
            // session; without one, it is the ID of a stored task.
            if (!SessionID.IsNullOrEmpty())
            {
                var taskSessionId = BridaNix.HelperClasses.SessionDataClasses.SessionDataHelper.GetTaskSessionId(SessionID);
                // When the session has no task list, an empty list is used, so the bounds check
                // below returns.
                var taskList = Session[taskSessionId] as List<Data.TaskEntity> ?? new List<Data.TaskEntity>();

                // For a list of 3 tasks, TaskID 3 gives 3 <= 3 and returns; TaskID 1 removes the
                // second task, and later tasks shift down one index.
                if (taskList.Count <= TaskID.Value)
                {
                    return;
                }

                taskList.RemoveAt(TaskID.Value);
                Session[taskSessionId] = taskList;
            }
            else if (TaskID != null)
            {
                var task = Data.TaskEntity.Get(TaskID.Value);
                // The permission check applies only when the task is linked to a ticket; a task
                // with no ticket is detached without one.
                if (task.TicketID != null)
                {
                    var ticket = Data.TicketEntity.Get(task.TicketID.Value);
                    if (!AgentCanModify(ticket.GroupID, ticket.UserID))
                    {
                        return; //No permission
                    }
                }
                // The ticket, chat and call log links are all cleared together before the task is
                // saved.
                task.TicketID = null;
                task.ChatID = null;
                task.CallLogID = null;
                task.Save();
            }
        }

    }
}
