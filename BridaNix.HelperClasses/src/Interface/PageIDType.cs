namespace BridaNix.HelperClasses.Interface
{
    /// <summary>
    /// Types of BridaNix pages that can be identified by a number
    /// </summary>
    public enum PageIDType
    {
        /// <summary>
        /// Who's On page type
        /// </summary>
        frmWhosOn,
        /// <summary>
        /// Tickets page type
        /// </summary>
        frmTickets,
        /// <summary>
        /// Chats page type
        /// </summary>
        frmChats
    }
}
