namespace BridaNix.HelperClasses.Email
{
    /// <summary>
    /// The specific type of email being sent
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// A message that contains a message entry for a ticket and will display a ticket number
        /// </summary>
        TicketReply = 0,
        /// <summary>
        /// An email message from an agent to a client
        /// </summary>
        Admin = 1,
        /// <summary>
        /// An email alerting a recipient of an event
        /// </summary>
        Alert = 2,
        /// <summary>
        /// An email feedback request
        /// </summary>
        Feedback = 3
    }
}
