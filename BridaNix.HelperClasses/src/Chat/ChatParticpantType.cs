namespace BridaNix.HelperClasses.Chat
{
    /// <summary>
    /// Type of chat participant
    /// </summary>
    public enum ChatParticpantType
    {
        /// <summary>
        /// Used when a participant is needed, but one wasn't specified.  Used to prevent null entries.
        /// </summary>
        Automatic,
        /// <summary>
        /// Chat channel external client participant
        /// </summary>
        Client,
        /// <summary>
        /// Chat channel agent participant
        /// </summary>
        Agent
    } // ChatParticpantType
}
