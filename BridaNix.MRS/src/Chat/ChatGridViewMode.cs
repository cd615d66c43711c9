namespace BridaNix.MRS.Chat
{
    /// <summary>
    /// This enumeration determines what mode the chat grid is in
    /// </summary>
    public enum ChatGridViewMode
    {
        /// <summary>
        /// Normal is the default mode. AdvancedSearch is used when the chat grid shows advanced
        /// search results.
        /// </summary>
        Normal,
        AdvancedSearch,
    }
}
