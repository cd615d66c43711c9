namespace EvbeDex.Events.Results
{
    /// <summary>
    /// Who sent a chat message, as the chat message table stores it in ChatSenderType.
    /// </summary>
    public enum EventSenderType
    {
        /// <summary>The same value as ChatMessageEntity.ChatSenderTypes.FromAgent.</summary>
        Agent = 2,
    }
}
