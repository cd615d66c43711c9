/*
 * Builds SQL aggregate queries about chats for statistics, writing the text into the caller's
 * QueryInput.CurrentQuery and any parameters into CurrentParameters. Most entry points hand off to
 * one of two shared builders: one aggregates a column of the chat table, the other counts
 * event-log rows of one type. The rest write their own query over the event log joined to chats.
 * Each builder sets the field names on inputs (at least DateField), appends select, from, joins
 * and where text in that order, and ends with QueriesBase.AddCommonWhereAndGroupBy. The queries
 * use @dtStart and @dtEnd, which nothing here adds, so those parameters must be present before the
 * query runs.
 */
using System.Data.SqlClient;
using BridaNix.Data;
using BridaNix.Data.HelperClasses;
using EvbeDex.Common;
using EvbeDex.Events.Results;

namespace BridaNix.Business.Stats
{
    /// <summary>
    /// Query routines to build the queries for data on chats
    /// </summary>
    internal static class QueriesForChats
    {
        /// <summary>
        /// Counts each chat once with count(distinct). The null invite filter keeps both invite and
        /// non-invite chats, and the false flag leaves abandoned chats in.
        /// </summary>
        internal static void TotalChatsQuery(QueryInput inputs)
        {
            GenericChatCounterQuery(inputs, "count(distinct C.ChatID)", null, false);
        }

        /// <summary>
        /// Averages over all chats in the window whatever their direction; SQL avg skips null
        /// values and returns null when no row matches.
        /// </summary>
        internal static void AverageSessionLengthSecondsQuery(QueryInput inputs)
        {
            GenericChatCounterQuery(inputs, "avg(C.SessionLengthInSeconds)", null, false);
        }

        internal static void AverageIdleSecondsQuery(QueryInput inputs)
        {
            GenericChatCounterQuery(inputs, "avg(C.AverageIdleSeconds)", null, false);
        }

        /// <summary>
        /// Passing true adds IsFromAgentInvite = 1. The incoming variants pass false, which
        /// requires 0, and null leaves the condition out.
        /// </summary>
        internal static void TotalOutgoingChatsQuery(QueryInput inputs)
        {
            GenericChatCounterQuery(inputs, "count(distinct C.ChatID)", true, false);
        }

        internal static void OutgoingAvgResponseSecondsQuery(QueryInput inputs)
        {
            GenericChatCounterQuery(inputs, "avg(C.InitialResponseSeconds)", true, false);
        }

        internal static void OutgoingAvgLongestIdleSecondsQuery(QueryInput inputs)
        {
            GenericChatCounterQuery(inputs, "avg(C.LongestIdleSeconds)", true, false);
        }

        internal static void TotalIncomingChatsQuery(QueryInput inputs)
        {
            GenericChatCounterQuery(inputs, "count(distinct C.ChatID)", false, false);
        }

        internal static void IncomingAverageSessionLengthSecondsQuery(QueryInput inputs)
        {
            GenericChatCounterQuery(inputs, "avg(C.SessionLengthInSeconds)", false, false);
        }

        internal static void IncomingAverageIdleSecondsQuery(QueryInput inputs)
        {
            GenericChatCounterQuery(inputs, "avg(C.AverageIdleSeconds)", false, false);
        }

        /// <summary>
        /// Passing false limits this average to chats with IsFromAgentInvite = 0.
        /// </summary>
        internal static void AverageLongestIdleSecondsQuery(QueryInput inputs)
        {
            GenericChatCounterQuery(inputs, "avg(C.LongestIdleSeconds)", false, false);
        }

        /// <summary>
        /// Also restricted to non-invite chats by the false flag.
        /// </summary>
        internal static void AverageInitialResponseSecondsQuery(QueryInput inputs)
        {
            GenericChatCounterQuery(inputs, "avg(C.InitialResponseSeconds)", false, false);
        }

        internal static void AverageQueueWaitSecondsQuery(QueryInput inputs)
        {
            GenericChatCounterQuery(inputs, "avg(C.QueueWaitSeconds)", null, false);
        }

        /// <summary>
        /// Counts forced-chat event rows rather than distinct chats, so a chat with two such events
        /// adds 2.
        /// </summary>
        internal static void TotalForcedChatsQuery(QueryInput inputs)
        {
            GenericEventCounterQuery(inputs, EventTypeEntity.EventTypes.Chat_ForcedChat, null, false);
        }

        internal static void TotalAcceptedChatsQuery(QueryInput inputs)
        {
            GenericEventCounterQuery(inputs, EventTypeEntity.EventTypes.Chat_AcceptedChat, null, false);
        }

        internal static void ChatMessagesReceivedQuery(QueryInput inputs)
        {
            GenericEventCounterQuery(inputs, EventTypeEntity.EventTypes.Chat_IncomingMessage, null, false);
        }

        internal static void ChatMessagesSentQuery(QueryInput inputs)
        {
            GenericEventCounterQuery(inputs, EventTypeEntity.EventTypes.Chat_OutgoingMessage, null, false);
        }

        /// <summary>
        /// With calculateAverage, 12 incoming-message events spread over 4 invite chats give 12.0/4
        /// = 3.0. A chat with no such event never reaches the divisor, so it does not lower the
        /// average.
        /// </summary>
        internal static void OutgoingAvgChatMessagesReceivedPerChatQuery(QueryInput inputs)
        {
            GenericEventCounterQuery(inputs, EventTypeEntity.EventTypes.Chat_IncomingMessage, true, true);
        }

        internal static void OutgoingAvgChatMessagesSentPerChatQuery(QueryInput inputs)
        {
            GenericEventCounterQuery(inputs, EventTypeEntity.EventTypes.Chat_OutgoingMessage, true, true);
        }

        internal static void OutgoingChatMessagesReceivedQuery(QueryInput inputs)
        {
            GenericEventCounterQuery(inputs, EventTypeEntity.EventTypes.Chat_IncomingMessage, true, false);
        }

        internal static void OutgoingChatMessagesSentQuery(QueryInput inputs)
        {
            GenericEventCounterQuery(inputs, EventTypeEntity.EventTypes.Chat_OutgoingMessage, true, false);
        }

        internal static void IncomingChatMessagesReceivedQuery(QueryInput inputs)
        {
            GenericEventCounterQuery(inputs, EventTypeEntity.EventTypes.Chat_IncomingMessage, false, false);
        }

        internal static void IncomingChatMessagesSentQuery(QueryInput inputs)
        {
            GenericEventCounterQuery(inputs, EventTypeEntity.EventTypes.Chat_OutgoingMessage, false, false);
        }

        internal static void AvgChatMessagesReceivedPerChatQuery(QueryInput inputs)
        {
            GenericEventCounterQuery(inputs, EventTypeEntity.EventTypes.Chat_IncomingMessage, false, true);
        }

        internal static void AvgChatMessagesSentPerChatQuery(QueryInput inputs)
        {
            GenericEventCounterQuery(inputs, EventTypeEntity.EventTypes.Chat_OutgoingMessage, false, true);
        }

        /// <summary>
        /// Counts distinct chats that have a forced-chat event and no message whose sender type is
        /// Agent. The chat must overlap the window by its start and end dates. The grouping fields
        /// and DateField point to the event row's department, group, user and event date.
        /// </summary>
        internal static void ForcedChatsNoResponseQuery(QueryInput inputs)
        {
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";

            inputs.CurrentQuery.Append("select ");

            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);

            inputs.CurrentQuery.Append("count(distinct C.ChatID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", ChatEventLogEntityBase.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} C on EL.ChatID = C.ChatID ", ChatEntityBase.TableName);
            QueriesBase.AddOtherJoinsForChats(inputs, "EL");
            // A chat qualifies if it ended at or after @dtStart and started at or before @dtEnd,
            // or if it has no end yet and started by @dtEnd. So a chat that began before the
            // window and ended inside it is counted.
            inputs.CurrentQuery.Append("where ((C.DateEndedUTC >= @dtStart and C.DateStartedUTC <= @dtEnd) or (C.DateEndedUTC is null and C.DateStartedUTC <= @dtEnd)) ");
            inputs.CurrentQuery.Append("and C.IsDeleted = 0 and EL.EventTypeID = @ET ");
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Chat_ForcedChat));
            // The correlated subquery counts the chat's agent-sent messages. Here = 0 keeps
            // unanswered chats, while the response variant uses > 0, so the two results split the
            // same set of chats between them.
            inputs.CurrentQuery.Append("and (select count(*) from " + ChatMessageEntityBase.TableName + " CM where CM.ChatID = C.ChatID and CM.ChatSenderType=@CST)=0 ");
            inputs.CurrentParameters.Add(new SqlParameter("@CST", (int)EventSenderType.Agent));

            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Identical to the no-response variant except that the agent message count must be above
        /// zero.
        /// </summary>
        internal static void ForcedChatResponseQuery(QueryInput inputs)
        {
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";

            inputs.CurrentQuery.Append("select ");

            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);

            inputs.CurrentQuery.Append("count(distinct C.ChatID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", ChatEventLogEntityBase.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} C on EL.ChatID = C.ChatID ", ChatEntityBase.TableName);
            QueriesBase.AddOtherJoinsForChats(inputs, "EL");
            inputs.CurrentQuery.Append("where ((C.DateEndedUTC >= @dtStart and C.DateStartedUTC <= @dtEnd) or (C.DateEndedUTC is null and C.DateStartedUTC <= @dtEnd)) ");
            inputs.CurrentQuery.Append("and C.IsDeleted = 0 and EL.EventTypeID = @ET ");
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)BridaNix.Data.EventTypeEntity.EventTypes.Chat_ForcedChat));
            inputs.CurrentQuery.Append("and (select count(*) from " + ChatMessageEntityBase.TableName + " CM where CM.ChatID = C.ChatID and CM.ChatSenderType=@CST)>0 ");
            inputs.CurrentParameters.Add(new SqlParameter("@CST", (int)EventSenderType.Agent));

            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Mirrors the forced-chat pair for accepted-chat events: = 0 here and &gt; 0 in
        /// AcceptedChatsResponseQuery.
        /// </summary>
        internal static void AcceptedChatsNoResponseQuery(QueryInput inputs)
        {
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";

            inputs.CurrentQuery.Append("select ");

            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);

            inputs.CurrentQuery.Append("count(distinct C.ChatID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", ChatEventLogEntityBase.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} C on EL.ChatID = C.ChatID ", ChatEntityBase.TableName);
            QueriesBase.AddOtherJoinsForChats(inputs, "EL");
            inputs.CurrentQuery.Append("where ((C.DateEndedUTC >= @dtStart and C.DateStartedUTC <= @dtEnd) or (C.DateEndedUTC is null and C.DateStartedUTC <= @dtEnd)) ");
            inputs.CurrentQuery.Append("and C.IsDeleted = 0 and EL.EventTypeID = @ET ");
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Chat_AcceptedChat));
            inputs.CurrentQuery.Append("and (select count(*) from " + ChatMessageEntityBase.TableName + " CM where CM.ChatID = C.ChatID and CM.ChatSenderType=@CST)=0 ");
            inputs.CurrentParameters.Add(new SqlParameter("@CST", (int)EventSenderType.Agent));

            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        internal static void AcceptedChatsResponseQuery(QueryInput inputs)
        {
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";

            inputs.CurrentQuery.Append("select ");

            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);

            inputs.CurrentQuery.Append("count(distinct C.ChatID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", ChatEventLogEntityBase.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} C on EL.ChatID = C.ChatID ", ChatEntityBase.TableName);
            QueriesBase.AddOtherJoinsForChats(inputs, "EL");
            inputs.CurrentQuery.Append("where ((C.DateEndedUTC >= @dtStart and C.DateStartedUTC <= @dtEnd) or (C.DateEndedUTC is null and C.DateStartedUTC <= @dtEnd)) ");
            inputs.CurrentQuery.Append("and C.IsDeleted = 0 and EL.EventTypeID = @ET ");
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Chat_AcceptedChat));
            inputs.CurrentQuery.Append("and (select count(*) from " + ChatMessageEntityBase.TableName + " CM where CM.ChatID = C.ChatID and CM.ChatSenderType=@CST)>0 ");
            inputs.CurrentParameters.Add(new SqlParameter("@CST", (int)EventSenderType.Agent));

            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        internal static void OutgoingAvgSessionLengthSecondsQuery(QueryInput inputs)
        {
            GenericChatCounterQuery(inputs, "avg(C.SessionLengthInSeconds)", true, false);
        }

        /// <summary>
        /// Abandoned means at least one incoming message and no outgoing ones. The false invite
        /// flag also limits this to chats not started by an agent invite.
        /// </summary>
        internal static void TotalAbandonedChatsQuery(QueryInput inputs)
        {
            GenericChatCounterQuery(inputs, "count(distinct C.ChatID)", false, true);
        }

        /// <summary>
        /// Counts abandoned non-invite chats that also have a transfer event with a user set. Here
        /// the chat table drives the joins, and the department, group, user and date fields all
        /// come from C.
        /// </summary>
        internal static void AbandonedChatsAfterAssignedQuery(QueryInput inputs)
        {
            inputs.DateField = "C.DateStartedUTC";
            inputs.DepartmentIDField = "C.DepartmentID";
            inputs.GroupIDField = "C.GroupID";
            inputs.UserIDField = "C.UserID";

            inputs.CurrentQuery.Append("select ");

            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);

            inputs.CurrentQuery.Append("count(distinct C.ChatID) as resultValue ");
            // One chat can match several transfer rows through the inner join; count(distinct
            // C.ChatID) collapses them to one.
            inputs.CurrentQuery.AppendFormat("from {0} C inner join {1} EL on C.ChatID = EL.ChatID ", ChatEntityBase.TableName, ChatEventLogEntityBase.TableName);
            QueriesBase.AddOtherJoinsForChats(inputs, "C");
            inputs.CurrentQuery.Append("where ((C.DateEndedUTC >= @dtStart and C.DateStartedUTC <= @dtEnd) or (C.DateEndedUTC is null and C.DateStartedUTC <= @dtEnd)) ");
            // The same abandoned test the generic builder applies when abandonedSessions is true.
            inputs.CurrentQuery.Append("and C.MessageCountIn > 0 and C.MessageCountOut = 0 ");
            // The event type is written into the text as a number, so this query adds no @ET
            // parameter.
            inputs.CurrentQuery.AppendFormat("and EL.EventTypeID = {0} and EL.UserID is not null ", (int)EventTypeEntity.EventTypes.Chat_Transfer);
            inputs.CurrentQuery.Append("and C.IsDeleted = 0 and C.IsFromAgentInvite = 0 ");

            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        internal static void AverageAbandonedSessionLengthSecondsQuery(QueryInput inputs)
        {
            GenericChatCounterQuery(inputs, "avg(C.SessionLengthInSeconds)", false, true);
        }

        /// <summary>
        /// Counts distinct chats transferred in the window through the agent web interface. Each
        /// transfer is credited to the new department, group or user, and the chat itself must not
        /// be flagged deleted.
        /// </summary>
        internal static void ChatsTransferredFromOtherGroupsQuery(QueryInput inputs)
        {
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";

            inputs.CurrentQuery.Append("select ");

            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);

            inputs.CurrentQuery.Append("count(distinct EL.ChatID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", ChatEventLogEntityBase.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} C on EL.ChatID = C.ChatID ", ChatEntityBase.TableName);
            QueriesBase.AddOtherJoinsForChats(inputs, "EL");
            // Unlike the chat-table queries, the window applies to the transfer event's date.
            // between includes both endpoints.
            inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");
            inputs.CurrentQuery.Append("and EL.InterfaceUsed = @I1 ");

            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Chat_Transfer));
            inputs.CurrentParameters.Add(new SqlParameter("@I1", (object)(int)InterfaceUsedTypes.AgentWebInterface));
            
            inputs.CurrentQuery.Append("and C.IsDeleted = 0 ");

            // Which change counts depends on the view. A transfer between users inside one
            // department is ignored in ByDepartment. ByUserWithGroup needs both group and user to
            // differ. Any other view adds no condition, so every web-interface transfer counts.
            switch (inputs.View)
            {
                case QueryView.ByDepartment:
                    inputs.CurrentQuery.Append("and EL.OldDepartmentID != EL.DepartmentID ");
                    break;
                case QueryView.ByGroup:
                    inputs.CurrentQuery.Append("and EL.OldGroupID != EL.GroupID ");
                    break;
                case QueryView.ByUser:
                    inputs.CurrentQuery.Append("and EL.OldUserID != EL.UserID ");
                    break;
                case QueryView.ByUserWithGroup:
                    inputs.CurrentQuery.Append("and EL.OldGroupID != EL.GroupID and EL.OldUserID != EL.UserID ");
                    break;
            }

            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Uses the same filters as the transferred-from query, but the department, group and user
        /// fields point at the Old* columns. Each transfer is therefore credited to where the chat
        /// came from rather than where it went.
        /// </summary>
        internal static void ChatsTransferredToOtherGroupsQuery(QueryInput inputs)
        {
            inputs.DepartmentIDField = "EL.OldDepartmentID";
            inputs.GroupIDField = "EL.OldGroupID";
            inputs.UserIDField = "EL.OldUserID";
            inputs.DateField = "EL.EventDateUTC";

            inputs.CurrentQuery.Append("select ");

            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);

            inputs.CurrentQuery.Append("count(distinct EL.ChatID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", ChatEventLogEntityBase.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} C on EL.ChatID = C.ChatID ", ChatEntityBase.TableName);
            QueriesBase.AddOtherJoinsForChats(inputs, "EL");
            inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");
            inputs.CurrentQuery.Append("and EL.InterfaceUsed = @I1 ");

            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Chat_Transfer));
            inputs.CurrentParameters.Add(new SqlParameter("@I1", (object)(int)InterfaceUsedTypes.AgentWebInterface));
            
            inputs.CurrentQuery.Append("and C.IsDeleted = 0 ");

            switch (inputs.View)
            {
                case QueryView.ByDepartment:
                    inputs.CurrentQuery.Append("and EL.OldDepartmentID != EL.DepartmentID ");
                    break;
                case QueryView.ByGroup:
                    inputs.CurrentQuery.Append("and EL.OldGroupID != EL.GroupID ");
                    break;
                case QueryView.ByUser:
                    inputs.CurrentQuery.Append("and EL.OldUserID != EL.UserID ");
                    break;
                case QueryView.ByUserWithGroup:
                    inputs.CurrentQuery.Append("and EL.OldGroupID != EL.GroupID and EL.OldUserID != EL.UserID ");
                    break;
            }

            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Counts distinct chats with a delete event logged through the agent web interface in the
        /// window; the event row supplies the grouping fields.
        /// </summary>
        internal static void ChatsDeletedQuery(QueryInput inputs)
        {
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";

            inputs.CurrentQuery.Append("select ");

            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);

            inputs.CurrentQuery.Append("count(distinct EL.ChatID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", ChatEventLogEntityBase.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} C on EL.ChatID = C.ChatID ", ChatEntityBase.TableName);
            QueriesBase.AddOtherJoinsForChats(inputs, "EL");
            inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");
            inputs.CurrentQuery.Append("and EL.InterfaceUsed = @I1 ");

            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Chat_Deleted));
            inputs.CurrentParameters.Add(new SqlParameter("@I1", (object)(int)InterfaceUsedTypes.AgentWebInterface));
            
            inputs.CurrentQuery.Append("and C.IsDeleted = 0 ");

            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Builds a query over the chat table alone. fieldName is an aggregate expression inserted
        /// verbatim and aliased resultValue. whereAgentInvite adds IsFromAgentInvite = 1, = 0, or
        /// nothing when null. abandonedSessions keeps only chats with incoming but no outgoing
        /// messages. Only DateField is set, so the department, group and user field names stay as
        /// inputs already holds them.
        /// </summary>
        private static void GenericChatCounterQuery(QueryInput inputs, string fieldName, bool? whereAgentInvite, bool abandonedSessions)
        {
            // DateField points to the chat's start time, while the where clause below selects
            // chats by the overlap of their start and end.
            inputs.DateField = "C.DateStartedUTC";

            inputs.CurrentQuery.Append("select ");

            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);

            inputs.CurrentQuery.AppendFormat("{0} as resultValue ", fieldName);
            inputs.CurrentQuery.AppendFormat("from {0} C ", ChatEntityBase.TableName);
            QueriesBase.AddOtherJoinsForChats(inputs, "C");
            // Uses the same overlap window as the hand-written chat queries; C.IsDeleted = 0 then
            // drops flagged chats.
            inputs.CurrentQuery.Append("where ((C.DateEndedUTC >= @dtStart and C.DateStartedUTC <= @dtEnd) or (C.DateEndedUTC is null and C.DateStartedUTC <= @dtEnd)) ");
            inputs.CurrentQuery.Append("and C.IsDeleted = 0 ");

            if (abandonedSessions)
                inputs.CurrentQuery.Append("and C.MessageCountIn > 0 and C.MessageCountOut = 0 ");

            // The boolean is written as a literal 1 or 0, so no parameter is added.
            if (whereAgentInvite.HasValue)
                inputs.CurrentQuery.AppendFormat("and C.IsFromAgentInvite = {0} ", (whereAgentInvite.Value ? 1 : 0));

            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Builds a query over the event log joined to chats that counts rows of one event type in
        /// the window. With calculateAverage the count is divided by the number of distinct chats
        /// that had such an event, so chats without one stay out of the divisor. The grouping
        /// fields come from the event row.
        /// </summary>
        private static void GenericEventCounterQuery(QueryInput inputs, EventTypeEntity.EventTypes eventType, bool? whereAgentInvite, bool calculateAverage)
        {
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";

            inputs.CurrentQuery.Append("select ");

            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);

            // nullif turns a zero chat count (no matching event without a group by) into null, so
            // the average is null, which the reader skips, instead of a divide-by-zero error.
            if (calculateAverage)
                inputs.CurrentQuery.Append("cast(count(*) as float)/nullif(count(distinct EL.ChatID), 0) as resultValue ");
            else
                inputs.CurrentQuery.Append("count(*) as resultValue ");
            // Starting from the event log makes each matching event one row; the chat join
            // supplies the deleted and invite flags used below.
            inputs.CurrentQuery.AppendFormat("from {0} EL ", ChatEventLogEntityBase.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} C on EL.ChatID = C.ChatID ", ChatEntityBase.TableName);
            QueriesBase.AddOtherJoinsForChats(inputs, "EL");
            inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");

            // The event type goes in as the @ET parameter, so the query text is the same for every
            // type.
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)eventType));

            inputs.CurrentQuery.Append("and C.IsDeleted = 0 ");

            // Filtering on the chat's invite flag after the join splits an event-level count into
            // invite and non-invite chats.
            if (whereAgentInvite.HasValue)
                inputs.CurrentQuery.AppendFormat("and C.IsFromAgentInvite = {0} ", (whereAgentInvite.Value ? 1 : 0));
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }
    }
}
