using System;
using System.Collections.Generic;
using System.Web.UI;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.SessionDataClasses;
using BridaNix.HelperClasses.Widgets;
using BridaNix.HelperClasses.Widgets;

using BridaNix.Data;

using BridaNix.MRS.HelperClasses;



namespace BridaNix.MRS.Common.Controls
{
    /// <summary>
    /// Lists time logs for a ticket, chat, call log, or unsaved session data as widgets, with
    /// modify rights worked out per item.
    /// </summary>
    public class TimeLogViewer : UserControl
    {
        private bool canModify;
        private string sessionId = "";
        protected WidgetContainer wigTimeLogs;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

       protected override void OnInit(EventArgs e)
        {
            // Starts as an empty list so that a control which is never initialized still renders
            // with no widgets instead of failing.
            TimeLogs = new List<TimeLogEntity>();
            wigTimeLogs.OnLoadWidgets += new WidgetContainer.LoadEventHandler(wigTimeLogs_OnLoadWidgets);
           
            base.OnInit(e);
        }



        public int Count { get; set; }

        List<TimeLogEntity> TimeLogs { get; set; }

        /// <summary>
        /// Initializes the control with a list of widgets.
        /// </summary>
        /// <param name="ticket">The ticket that the timelogs are for.</param>
        public void Initialize(TicketEntity ticket)
        {
            // A null item leaves the earlier state as it was, and Count stays at its last value.
            if (ticket == null) return;

            // Reset so the widgets are built from the database-backed overload and not from
            // session indexes.
            sessionId = "";

            canModify = CanAgentModify(ticket.UserID, ticket.GroupID);
            TimeLogs = TimeLogEntity.GetByTicketID(ticket.TicketID, false);

            // Save the number that we are displaying
            Count = TimeLogs.Count;
        }
        /// <summary>
        /// Initializes the control with a list of widgets.
        /// </summary>
        /// <param name="chat">The chat that the timelogs are for.</param>
        public void Initialize(ChatEntity chat)
        {
            if (chat == null) return;

            sessionId = "";

            canModify = CanAgentModify(chat.UserID, chat.GroupID);
            TimeLogs = TimeLogEntity.GetByChatID(chat.ChatID, false);

            // Save the number that we are displaying
            Count = TimeLogs.Count;
        }

       /// <summary>
        /// Initializes the control with a list of widgets.
        /// </summary>
        /// <param name="callLog">The callog that the timelogs are for.</param>
        public void Initialize(CallLogEntity callLog)
        {
            if (callLog == null) return;

            sessionId = "";

            canModify = CanAgentModify(callLog.UserID, callLog.GroupID);
            TimeLogs = TimeLogEntity.GetByCallLogID(callLog.CallLogID, false);

            // Save the number that we are displaying
            Count = TimeLogs.Count;
        }

        /// <summary>
        /// This won't allow an agent to modify another agent's time log
        /// </summary>
        /// <param name="itemUserID"></param>
        /// <param name="groupID"></param>
        /// <returns></returns>
        private bool CanAgentModify(int itemUserID, int groupID)
        {
            // Admin groups are fetched before the own-item check, even though that check may
            // return first.
            var groups = UsersInGroupEntity.Cache.GetAdminGroupsByUser(UserHelper.ManagementUser.UserID);

            // own item or system admin
            if ((itemUserID == UserHelper.ManagementUser.UserID) || UserHelper.ManagementUser.IsSysAdmin)
                return true;

            // check agent's admin groups
            foreach (UsersInGroupEntity u in groups)
                // agent can modify timelog because they're an admin for that group
                if (u.GroupID == groupID)
                    return true;

            return false;
        }

        /// <summary>
        /// Initializes the control with a SessionID for access to the time logs
        /// stored in the session
        /// </summary>
        /// <param name="sessionId"></param>
        public void Initialize(string sessionId)
        {
            this.sessionId = sessionId;
            // Session logs belong to an item not yet saved, so there is no owner or group to
            // check.
            canModify = true; //there's no underlying item so we can assume you can add time logs.,
            TimeLogs = GetTimeLogsFromSession(sessionId);

            // Save the number that we are displaying
            Count = TimeLogs.Count;
        }
        
        protected List<Widget> wigTimeLogs_OnLoadWidgets()
        {
            List<Widget> widgets = new List<Widget>();

            // Index i is the position in the full list, deleted entries included, and session
            // widgets are given this index as their reference.
            for (int i = 0; i < TimeLogs.Count; i++)
            {
                // Don't show deleted Time Logs
                if (TimeLogs[i].IsDeleted)
                    continue;

                // A non-empty sessionId selects the session-indexed widget, which the string
                // overload of Initialize sets up.
                if (!sessionId.IsNullOrEmpty())
                    widgets.Add(WidgetHelper.GetWidget(TimeLogs[i], sessionId, i, canModify, "Ticket_RelatedItemsUpdate"));
                else
                    widgets.Add(WidgetHelper.GetWidget(TimeLogs[i], canModify, "Ticket_RelatedItemsUpdate"));

            }

            return widgets;
        }

        public List<TimeLogEntity> GetTimeLogsFromSession(string sessionId)
        {
            // The session slot holds a List of TimeLogEntity; anything else stored under this key
            // throws an InvalidCastException here.
            object o = Session[SessionDataHelper.GetTimeLogSessionId(sessionId)];
            if (o == null) return new List<TimeLogEntity>();

            return (List<TimeLogEntity>)o;
        }

    }

}
