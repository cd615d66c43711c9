using System;
using System.Data.SqlClient;
using BridaNix.Data;

namespace BridaNix.HelperClasses.BusinessLogic
{
    /// <summary>
    /// Soft-deletes, purges and restores chats, by ID or by chat number.
    /// </summary>
    public class ChatHandling
    {
        public static void MarkAsDeleted(int chatID, int userID, Data.HelperClasses.InterfaceUsedTypes intType)
        {
            ChatEntity chat = ChatEntity.Get(chatID);
            // Deleting an already deleted chat does nothing, so the original deletion date is
            // kept.
            if (chat.IsDeleted)
                return;

            chat.IsDeleted = true;
            chat.DateDeletedUTC = DateTime.UtcNow;

            chat.Save(userID, intType);

        }
        /// <summary>
        /// Same as MarkAsDeleted, but looks the chat up by its chat number.
        /// </summary>
        public static void MarkAsDeletedByChatNumber(string chatNum, int userID, Data.HelperClasses.InterfaceUsedTypes intType)
        {
            ChatEntity chat = ChatEntity.GetFromNumber(chatNum);
            if (chat.IsDeleted)
                return;

            chat.IsDeleted = true;
            chat.DateDeletedUTC = DateTime.UtcNow;

            chat.Save(userID, intType);

        }

        /// <summary>
        /// Purges all deleted chats from the database
        /// </summary>
        /// <param name="userID">UserID of the agent purging the chats</param>
        public static void PurgeAllDeletedChats(int userID)
        {
            // Ticket links are removed first, while the deleted chats can still be found to pick
            // out the links that refer to them.
            DataLayerShortcut.ExecuteNonQueryWithWait("delete from " + TicketLinkEntityBase.TableName + " where ChatID in (select ChatID from " + ChatEntityBase.TableName + " where IsDeleted = 1)");
            DataLayerShortcut.ExecuteNonQueryWithWait("delete from " + ChatEntityBase.TableName + " where IsDeleted = 1");
        }

        /// <summary>
        /// Purges a delete chat from the database
        /// </summary>
        /// <param name="chatID">ChatID to purge from the database</param>
        /// <param name="userID">UserID of the agent purging the chat</param>
        public static void PurgeDeletedChat(int chatID, int userID)
        {
            // Links are removed before the chat itself, the same order as the bulk purge.
            TicketLinkEntity.DeleteAllForChat(chatID);
            ChatEntity.PurgeFromDatabase(chatID);
        }

        /// <summary>
        /// Purges a deleted chat from the database
        /// </summary>
        /// <param name="chatNum">ChatNumber to purge from the database</param>
        /// <param name="userID">UserID of the agent purging the chat</param>
        public static void PurgeDeletedChatByChatNumber(string chatNum, int userID)
        {
            ChatEntity chatEntity = ChatEntity.GetFromNumber(chatNum);
            TicketLinkEntity.DeleteAllForChat(chatEntity.ChatID);
            ChatEntity.PurgeFromDatabase(chatEntity.ChatID);
        }

        /// <summary>
        /// Only the deleted flag is cleared; DateDeletedUTC keeps its old value.
        /// </summary>
        public static void UndeleteChatByChatNumber(string chatNum, int userID)
        {
            ChatEntity chatEntity = ChatEntity.GetFromNumber(chatNum);
            chatEntity.IsDeleted = false;
            chatEntity.Save(userID, Data.HelperClasses.InterfaceUsedTypes.AgentWebInterface);
        }
    }
}
