using System;

namespace BridaNix.HelperClasses.Chat
{
    /// <summary>
    /// Represents a chat participant.
    /// </summary>
    public class ChatParticipant
    {
        /// <summary>
        /// Whether this chat participant is currently typing a message
        /// </summary>
        public bool isTyping = false;
        /// <summary>
        /// Participant display name on the client
        /// </summary>
        public string displayName = "";
        /// <summary>
        /// Last time the participant made a request to the client
        /// </summary>
        public DateTime lastPingTime = DateTime.UtcNow;
    }

    /// <summary>
    /// Chat agent participant
    /// </summary>
    public class ChatAgentParticipant : ChatParticipant
    {
        /// <summary>
        /// The user's primary key in the database
        /// </summary>
        public int agentId = 0;
    }

}
