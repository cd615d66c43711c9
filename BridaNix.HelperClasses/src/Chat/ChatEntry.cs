using System;
using System.Collections.Generic;
using System.Linq;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Chat
{
    /// <summary>
    ///  A single instance of a chat. If a customer disconnects, this restarts with a new chatGUID.  If the customer doesn't disconnect, this chat may be continued after a reload of the chat box.
    ///  - This is completely separate from BridaNix.DB.Chat, and I can't think of a better way to handle it.
    /// </summary>
    public class ChatEntry
    {
        /// <summary>
        /// The IP of the sender
        /// </summary>
        public string ip = "";
        public DateTime DateMessageUTC;
        public int UserID;
        public Data.HelperClasses.ChatViewRestriction viewRestriction;
        public bool IsHtml;
        /// <summary>
        /// The sender's userID (not neccessarily from the database)
        /// </summary>
        public string sender = "";
        /// <summary>
        /// Which type of person is sending.  Currently unused on the client.
        /// </summary>
        public int SenderType = 1;
        /// <summary>
        /// The text the sender transmitted
        /// </summary>
        public string text = "";
        public ChatEntryUserType userType = ChatEntryUserType.Client;
        /// <summary>
        /// Constructor
        /// </summary>
        public ChatEntry(string sender, string text, ChatMessageEntity.ChatSenderTypes senderType)
        {
            this.sender = sender;
            this.text = text;
            this.SenderType = (int)senderType;
            this.DateMessageUTC = DateTime.UtcNow;
        }
        public ChatEntry(ChatEntity chat, ChatMessageEntity chatEntry)
        {
            switch (chatEntry.ChatSenderType)
            {
                // The cases cover only sender types 0 and 2. Any other type keeps the defaults:
                // Client, an empty sender, and UserID 0.
                case 0: // client
                    userType = ChatEntryUserType.Client;
                    // For client messages the sender is the customer's IP, not a user id.
                    sender = chat.CustomerIP;
                    ip = chat.CustomerIP;
                    break;
                case 2: // agent
                    userType = ChatEntryUserType.Agent;
                    UserID = chatEntry.UserID;
                    break;
            }
            this.SenderType = chatEntry.ChatSenderType;
            this.IsHtml = chatEntry.IsHTML;
            this.text = chatEntry.TextSubmitted;
            this.viewRestriction = chatEntry.ViewRestriction;
            this.DateMessageUTC = chatEntry.DateSubmittedUTC;
        }

        public static List<ChatEntry> GetAllForChat(int idChat)
        {
            var allForChat = ChatMessageEntity.GetAllByChat(idChat);
            var replies = new List<ChatEntry>();
            // The chat is loaded once and shared by every entry. Each entry reads the customer's
            // IP from it.
            var chat = ChatEntity.Get(idChat);
            foreach (var ent in allForChat)
            {
                replies.Add(new ChatEntry(chat, ent));
            }
            return replies; 
        }
    }
}
