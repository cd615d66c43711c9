using System.Text;

namespace BridaNix.HelperClasses.Chat
{
    /// <summary>
    /// Information object that stores newly added chat HTML
    /// </summary>
    public class ChatHtmlResults
    {
        /// <summary>
        /// Chat message html that has been added, which should be sent to all users
        /// </summary>
        public StringBuilder AllChatHtml { get; set; }
        /// <summary>
        /// Raw new chat messages being sent to the main chat
        /// </summary>
        public StringBuilder MainChatHtml { get; set; }
        /// <summary>
        /// Raw new chat messages being sent to the co-browsing chat
        /// </summary>
        public StringBuilder CoChatHtml { get; set; }
        /// <summary>
        /// Constructor
        /// </summary>
        public ChatHtmlResults()
        {
            // All three builders start out empty and never null, so callers can append to them
            // straight away.
            AllChatHtml = new StringBuilder();
            MainChatHtml = new StringBuilder();
            CoChatHtml = new StringBuilder();
        }
    }
}
