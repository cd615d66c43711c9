/*
 * Gives an enum view of the stored view restriction and adds chat-scoped queries: a chat's full
 * message list in submission order, and message counts found by chat ID or by chat number through
 * a join with the chat table.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using BridaNix.Data;
using BridaNix.Data.HelperClasses;

namespace BridaNix.Data
{
	[System.Serializable]
    public class ChatMessageEntity : ChatMessageEntityBase
    {
        #region Properties

        public ChatViewRestriction ViewRestriction
        {
            get
            {
                // The cast does not check the value, so an integer with no matching
                // ChatViewRestriction member passes through unchanged.
                return (ChatViewRestriction)base.ViewRestriction;
            }
            set
            {
                base.ViewRestriction = (int)value;
            }
        }

		#endregion

        #region Static Methods

        public static List<ChatMessageEntity> GetAllByChat(int chatId)
        {
            // The chat ID is sent as a parameter, and rows come back oldest first by
            // DateSubmittedUTC.
            string query = "SELECT * FROM " + ChatMessageEntity.TableName + " WHERE ChatID = @chatID ORDER BY DateSubmittedUTC";
            return GetListFromQuery(query, new SqlParameter[] {
					new SqlParameter("@chatID", chatId)
			});
        }

        public static int GetLastChatMessageIdForChat(int chatId)
        {
            // Returns the number of message rows for the chat through COUNT, which is 0 when the
            // chat has none.
            string query = string.Format("SELECT COUNT(ChatMessageID) FROM {0} WHERE ChatID = @chatId", TableName);
            return (int)DataLayerShortcut.ExecuteScalar(query, new SqlParameter[] { new SqlParameter("@chatId", chatId) });
        }

        public static int GetLastChatMessageIdForChat(string chatNumber)
        {
	        // Gives the same count, keyed by ChatNumber through the join, and an unknown number
	        // also yields 0.
	        string query = string.Format("SELECT COUNT(M.ChatMessageID) FROM {0} M JOIN {1} C ON M.ChatID = C.ChatID WHERE C.ChatNumber = @chatNumber", TableName, ChatEntity.TableName);
	        return (int) DataLayerShortcut.ExecuteScalar(query, new SqlParameter[] {new SqlParameter("@chatNumber", chatNumber)});
        }

		#endregion

        #region Enums and Classes

        public enum ChatSenderTypes
        {
            FromUser = 0,
            FromSystem = 1,
            FromAgent = 2
        }

        #endregion
    }
}
