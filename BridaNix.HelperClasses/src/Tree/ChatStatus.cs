namespace BridaNix.HelperClasses.Tree
{
    /// <summary>
    /// Whether a chat is active or inactive
    /// </summary>
    public enum ChatStatus
    {
        /// <summary>
        /// chats that have not been closed
        /// </summary>
        Active,
        /// <summary>
        /// Closed chats, value 1; Active, as 0, is the default.
        /// </summary>
        Inactive
    }
 }
