namespace BridaNix.HelperClasses.Chat
{
    /// <summary>
    /// Client-side participant in a Chat
    /// </summary>
    public class ChatClientParticipant : ChatParticipant
    {
        /// <summary>
        /// The IP address used in the last contribution to this participant in the chat
        /// </summary>
        public string ip = "";
    } // ChatClientParticipant
}
