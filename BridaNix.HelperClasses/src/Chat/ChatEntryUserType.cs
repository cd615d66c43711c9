namespace BridaNix.HelperClasses.Chat
{
    /// <summary>
    /// Type of user making a Chat ChatEntry
    /// </summary>
    public enum ChatEntryUserType
    {
        /// <summary>
        /// Agent user
        /// </summary>
        Agent = 1,
        /// <summary>
        /// External client user
        /// </summary>
        Client = 2
    } // Enum ChatEntryUserType
}
