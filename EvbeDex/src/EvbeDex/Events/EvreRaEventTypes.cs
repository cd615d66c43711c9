namespace EvbeDex.Events
{
    /// <summary>
    /// The events the help desk raises. Each value is the number the event is registered under
    /// with EventManager.RegisterEvent, so a hook saved for that number runs when the event is
    /// fired. Blocks: 501000 knowledge base, 502000 tickets, 503000 visitors, 504000 sign-ins,
    /// 505000 chat channels, 506000 surveys.
    /// </summary>
    public enum EvreRaEventTypes
    {
        KbArticle_Created = 501000,
        KbArticle_Modified = 501001,
        KbArticle_FlaggedForReview = 501002,
        KnowledgebaseArticleSetStale = 501003,
        KbArticle_MarkedAsReviewed = 501004,
        KbArticle_Deleted = 501005,

        Ticket_Created = 502000,
        /// <summary>Registered as the ticket transfer event.</summary>
        TicketAssigned = 502001,
        Ticket_StatusChanged = 502002,
        Ticket_PriorityChanged = 502003,
        Ticket_Deleted = 502004,
        TicketCommentAdded = 502005,
        ticketReplySent = 502006,
        messageReceivedOnTicket = 502007,
        TicketIdle = 502008,
        /// <summary>The idle check of waiting tickets raises the same ticket idle event.</summary>
        WaitingTicketIdleCheck = TicketIdle,
        DepartmentTicketCountLizterChanged = 502009,
        GroupTicketCountLizterChanged = 502010,
        AgentAssignmentTicketCountLizterChanged = 502011,

        WhosOnChatForced = 503000,
        WhosOnChatAccepted = 503001,
        WhosOnInviteSent = 503002,
        WhosOnInviteRejected = 503003,
        WhosOnInviteIgnored = 503004,
        WhosOnVisitorRemoved = 503005,
        WhosOnVisitorPurged = 503006,
        WhosOnOnline = 503007,

        /// <summary>No event is registered for the sign-ins, so firing them runs no hook.</summary>
        LoginUser = 504000,
        SignedIn = 504001,

        ChatAgentJoinedChannel = 505000,
        ChatAgentLeftChannel = 505001,
        ChatAgentInvited = 505002,

        SurveyAnswered = 506000,
    }
}
