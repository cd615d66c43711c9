namespace BridaNix.Business.Stats
{
    /// <summary>
    /// Defines all stat types that can be used in the reporting generation method
    /// </summary>
    public enum SummaryStatType
    {
        #region Ticket stat types
        /// <summary>
        /// Specifies the stat is the total number of tickets that were open during the selected time period
        /// </summary>
        DistinctTicketsOpen,

        /// <summary>
        /// Specifies the stat is the total number of tickets that were modified during the selected time period
        /// </summary>
        DistinctTicketsModified,

        /// <summary>
        /// Specifies the stat is the total number of tickets that were locked during the selected time period
        /// </summary>
        DistinctTicketsLocked,

        /// <summary>
        /// Specifies the stat is the total number of tickets that were closed during the selected time period
        /// </summary>
        DistinctTicketsClosed,
        
        /// <summary>
        /// Specifies the stat is the total number of tickets that an agent replied to during the selected time period
        /// </summary>
        DistinctTicketsRepliedTo,
        
        /// <summary>
        /// Specifies the stat is the total number of tickets that were automatically closed during the selected time period
        /// </summary>
        DistinctTicketsAutoClosed,

        /// <summary>
        /// Specifies the stat is the total number of tickets that were reopend (regardless of who reopened) during the selected time period
        /// </summary>
        DistinctTicketsReopened,

        /// <summary>
        /// Specifies the stat is the total number of tickets that were reopend by agents during the selected time period
        /// </summary>
        DistinctTicketsReopenedByAgents,

        /// <summary>
        /// Specifies the stat is the total number of tickets that were reopend by users during the selected time period
        /// </summary>
        DistinctTicketsReopenedByUsers,

        /// <summary>
        /// Specifies the stat is the total number of tickets that were deleted during the selected time period
        /// </summary>
        DistinctTicketsDeleted,

        /// <summary>
        /// Specifies the stat is the average time it took agents to respond to tickets for the first time
        /// </summary>
        AverageInitialResponseTimeSeconds,

        /// <summary>
        /// Specifies the stat is the average time it took agents to respond to a user on later responses after the initial response
        /// </summary>
        AverageFollowUpResponseTimeSeconds,

        /// <summary>
        /// Specifies the stat is the average time it took agents to respond to tickets
        /// </summary>
        AverageResponseTimeSeconds,

        /// <summary>
        /// Specifies the stat is the number of new tickets created
        /// </summary>
        NewTickets,

        /// <summary>
        /// Specifies the stat is the number of new tickets created by agents
        /// </summary>
        NewTicketsByAgents,

        /// <summary>
        /// Specifies the stat is the number of new tickets created by the user interface
        /// </summary>
        NewTicketsByUserInterface,

        /// <summary>
        /// Specifies the stat is the number of new tickets created by users through email
        /// </summary>
        NewTicketsByEmail,

        /// <summary>
        /// Specifies the stat is the number of tickets transferred from other groups
        /// </summary>
        TicketsTransferredFromOtherGroups,

        /// <summary>
        /// Specifies the stat is the number of tickets transferred to other groups
        /// </summary>
        TicketsTransferredToOtherGroups,

        /// <summary>
        /// Specifies the stat is the number of tickets assigned from the queue
        /// </summary>
        TicketsAssignedFromQueue,
        #endregion

        #region Ticket message stat types
        /// <summary>
        /// Specifies the stat is the total number of messages sent by agents and users
        /// </summary>
        MessagesSent,

        /// <summary>
        /// Specifies the stat is the total number of messages received by agents and users
        /// </summary>
        MessagesReceived,

        /// <summary>
        /// Specifies the stat is the total number of incoming messages received
        /// </summary>
        IncomingMessagesReceived,

        /// <summary>
        /// Specifies the stat is the total number of incoming messages sent
        /// </summary>
        IncomingMessagesSent,
        #endregion

        #region Incoming chat stat types
        /// <summary>
        /// Specifies the stat is the average number of messages received per chat
        /// </summary>
        AvgChatMessagesReceivedPerChat,

        /// <summary>
        /// Specifies the stat is the average number of messages sent per chat
        /// </summary>
        AvgChatMessagesSentPerChat,

        /// <summary>
        /// Specifies the stat is the average idle time in each chat session
        /// </summary>
        IncomingChatsAverageIdleSeconds,

        /// <summary>
        /// Specifies the stat is the average length of each chat session
        /// </summary>
        IncomingChatsAverageSessionLengthSeconds,

        /// <summary>
        /// Specifies the stat is the average time chat participants spent idle in each session
        /// </summary>
        ChatsAverageLongestIdleSeconds,

        /// <summary>
        /// Specifies the stat is the average amount of time agents responded to chats on the first message
        /// </summary>
        ChatsAverageInitialResponseSeconds,
        #endregion
        #region Outgoing chat stat types
        /// <summary>
        /// Specifies the stat is the total number of messages received in all outgoing chats
        /// </summary>
        OutgoingMessagesReceived,

        /// <summary>
        /// Specifies the stat is the total number of messages sent in all outgoing chats
        /// </summary>
        OutgoingMessagesSent,

        /// <summary>
        /// Specifies the stat is the average number of message received per outgoing chat
        /// </summary>
        OutgoingAvgChatMessagesReceivedPerChat,

        /// <summary>
        /// Specifies the stat is the average number of message sent per outgoing chat
        /// </summary>
        OutgoingAvgChatMessagesSentPerChat,

        /// <summary>
        /// Specifies the stat is the average amount of time agents responded over the duration of all outgoing chats
        /// </summary>
        OutgoingAvgResponseTimeSeconds,

        /// <summary>
        /// Specifies the stat is the average amount of time agents and customers idled in chats, as reported by the longest
        /// constant idle time seen per chat, across all outgoing chats
        /// </summary>
        OutgoingChatsAverageLongestIdleSeconds,

        /// <summary>
        /// Specifies the average length of outgoing chat sessions
        /// </summary>
        OutgoingAvgSessionLengthSeconds,
        #endregion
        #region General time stat types

        /// <summary>
        /// Specifies the stat is the average number of message received per new ticket
        /// </summary>
        AvgMessagesReceivedPerTicket,

        /// <summary>
        /// Specifies the stat is the average number of messages sent per ticket
        /// </summary>
        AvgMessagesSentPerTicket,

        /// <summary>
        /// Specifies the stat is the average amount of time tickets stayed open
        /// </summary>
        AverageTimeOpen,

        /// <summary>
        /// Specifies the stat is the average amount of time tickets were in an active status
        /// </summary>
        AverageTimeActive,

        /// <summary>
        /// Specifies the stat is the total number of chats
        /// </summary>
        ChatsTotalChats,

        /// <summary>
        /// Specifies the stat is the average amount of time chats waited in the queue
        /// </summary>
        ChatsAverageQueueWaitSeconds,

        /// <summary>
        /// Specifies the stat is the average length of chats
        /// </summary>
        ChatsAverageSessionLengthSeconds,

        /// <summary>
        /// Specifies the stat is the average amount of time chat participants spent idle
        /// </summary>
        ChatsAverageIdleSeconds,

        /// <summary>
        /// Specifies the stat is the number of chats deleted
        /// </summary>
        ChatsDeleted,

        /// <summary>
        /// Specifies the stat is the total cost for all tickets
        /// </summary>
        TotalTicketCost,

        /// <summary>
        /// Specifies the stat is the total cost for all tickets based on the TimeWorked element
        /// </summary>
        TotalTicketCostSeconds,

        /// <summary>
        /// Specifies the stat is the total cost for all chats
        /// </summary>
        TotalChatCost,

        /// <summary>
        /// Specifies the stat is the total cost for all chats based on the SessionLength element
        /// </summary>
        TotalChatCostSeconds,

        /// <summary>
        /// Specifies the stat is the total cost for all tickets and all chats
        /// </summary>
        TotalCost,

        /// <summary>
        /// Specifies the stat is the number of messages received during chats
        /// </summary>
        ChatMessagesReceived,

        /// <summary>
        /// Specifies the stat is the number of messages sent during chats
        /// </summary>
        ChatMessagesSent,

        /// <summary>
        /// Specifies the stat is the number of chats transferred from one group to another
        /// </summary>
        ChatsTransferredFromOtherGroups,

        /// <summary>
        /// Specifies the stat is the number of chats transferred to other groups
        /// </summary>
        ChatsTransferredToOtherGroups,
        #endregion

        #region Chat queue stat types
        /// <summary>
        /// Specifies the stat is the total number of chats that ended abandoned
        /// </summary>
        TotalAbandonedChats,

        /// <summary>
        /// Specifies the stat is the total number of chats that ended abandoned, after being assigned to agents
        /// </summary>
        AbandonedChatsAfterAssigned,

        /// <summary>
        /// Specifies the stat is the average session length of chats that ended abandoned
        /// </summary>
        AverageAbandonedSessionLengthSeconds,

        /// <summary>
        /// Specifies the stat is the total number of forced chats
        /// </summary>
        TotalForcedChats,

        /// <summary>
        /// Specifies the stat is the total number of accepted chats
        /// </summary>
        TotalAcceptedChats,

        /// <summary>
        /// Specifies the stat is the total number of incoming chats
        /// </summary>
        TotalIncomingChats,

        /// <summary>
        /// Specifies the stat is the total number of outgoing chats
        /// </summary>
        TotalOutgoingChats,

        /// <summary>
        /// Specifies the stat is the total number of forced chats that ended with no response
        /// </summary>
        ForcedChatsNoResponse,

        /// <summary>
        /// Specifies the stat is the total number of forced chats that ended with a response
        /// </summary>
        ForcedChatsResponse,

        /// <summary>
        /// Specifies the stat is the total number of accepted chats that ended with no response
        /// </summary>
        AcceptedChatsNoResponse,

        /// <summary>
        /// Specifies the stat is the total number of accepted chats that ended with a response
        /// </summary>
        AcceptedChatsResponse,
        #endregion

        #region Canned reply stat types
        /// <summary>
        /// Specifies the stat is the total number of distinct canned replies added during the selected
        /// time period
        /// </summary>
        DistinctCannedRepliesAdded,

        /// <summary>
        /// Specifies the stat is the total number of distinct canned replies edited during the selected
        /// time period
        /// </summary>
        DistinctCannedRepliesEdited,

        /// <summary>
        /// Specifies the stat is the total number of distinct canned replies flagged during the selected
        /// time period
        /// </summary>
        DistinctCannedRepliesFlagged,

        /// <summary>
        /// Specifies the stat is the total number of distinct canned replies reviewed during the selected
        /// time period
        /// </summary>
        DistinctCannedRepliesReviewed,

        /// <summary>
        /// Specifies the stat is the total number of distinct canned replies deleted during the selected
        /// time period
        /// </summary>
        DistinctCannedRepliesDeleted,

        /// <summary>
        /// Specifies the stat is the total number of distinct canned replies inserted into tickets during
        /// the selected time period
        /// </summary>
        DistinctCannedRepliesInsertedIntoTickets,

        /// <summary>
        /// Specifies the stat is the total number of times canned replies were used during the
        /// selected time period
        /// </summary>
        CannedRepliesTimesUsed,

        /// <summary>
        /// Specifies the stat is the total number of distinct agents using canned replies during the
        /// selected time period
        /// </summary>
        CannedRepliesAgentsUsing,
        #endregion
        #region News stat types
        /// <summary>
        /// Specifies the stat is the total number of distinct news items posted during the selected
        /// time period
        /// </summary>
        DistinctNewsItemsAdded,

        /// <summary>
        /// Specifies the stat is the total number of distinct news items edited during the selected
        /// time period
        /// </summary>
        DistinctNewsItemsEdited,

        /// <summary>
        /// Specifies the stat is the total number of distinct news items flagged during the selected
        /// time period
        /// </summary>
        DistinctNewsItemsFlagged,

        /// <summary>
        /// Specifies the stat is the total number of distinct news items reviewed by agents during the selected
        /// time period
        /// </summary>
        DistinctNewsItemsReviewed,

        /// <summary>
        /// Specifies the stat is the total number of distinct news items deleted during the selected
        /// time period
        /// </summary>
        DistinctNewsItemsDeleted,

        /// <summary>
        /// Specifies the stat is the total number of visitors that have viewed news items during the selected
        /// time period
        /// </summary>
        NewsItemVisitors,

        /// <summary>
        /// Specifies the stat is the total number of news item views by visitors during the selected
        /// time period
        /// </summary>
        NewsItemHits,
        #endregion
        #region Invite stat types
        /// <summary>
        /// Specifies the stat is the total number of invited chats
        /// </summary>
        TotalInvitedChats,

        /// <summary>
        /// Specifies the stat is the total number of rejected chat invitations
        /// </summary>
        TotalRejectedChats,

        /// <summary>
        /// Specifies the stat is the total number of chat invitations that received no response
        /// </summary>
        TotalInvitesIgnored,
        #endregion

        #region Survey stat types
        /// <summary>
        /// Specifies the stat is the total number of surveys offered to users
        /// </summary>
        SurveysOffered,

        /// <summary>
        /// Specifies the stat is the total number of surveys the user agreed to take
        /// </summary>
        SurveysAnswered,

        /// <summary>
        /// Specifies the stat is the conversion rate of surveys offered to the amount of surveys answered
        /// </summary>
        SurveyConversionRate,

        /// <summary>
        /// Specifies the stat is the average rating users responding to surveys gave themselves
        /// </summary>
        SurveyAverageRating,
        #endregion
    }
}
