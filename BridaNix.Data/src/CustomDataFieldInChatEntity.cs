/*
 * Adds chat-level helpers to the custom-field rows keyed by chat and field: deleting a chat's
 * values, replacing them with a ticket's values in one INSERT...SELECT, and upserting a single
 * value by loading the row and saving it as new or existing.
 */
#region Using statements...
using System;
using System.Xml.Serialization;
using System.Web;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
#endregion

namespace BridaNix.Data
{
    /// <summary>
    /// This object represents an entity of type 'CustomDataFieldInChat'.  
    /// Inherits from the CustomDataFieldInChatEntityBase class.
    /// </summary>
    [Serializable()]
    public class CustomDataFieldInChatEntity : CustomDataFieldInChatEntityBase
    {
        public static void DeleteForChat(int chatId)
        {
            DataLayerShortcut.ExecuteNonQuery(@"DELETE FROM " + TableName + @" WHERE ChatID = @chatId", new SqlParameter("@chatId", chatId));
        }

        public static void CopyFromTicket(int chatId, int ticketId)
        {
            // Deleting first means the chat ends up with exactly the ticket's fields, with no
            // earlier row left behind or duplicated.
            DeleteForChat(chatId);

            string query = @"INSERT INTO " + TableName + @" (CustomFieldID, ChatID, DataContent) " +
                @"(SELECT CustomFieldID, @chatId, DataContent FROM " + CustomDataFieldInTicketEntityBase.TableName + @" WHERE TicketID = @ticketId)";

            DataLayerShortcut.ExecuteNonQuery(query,
                new SqlParameter("@chatId", chatId), new SqlParameter("@ticketId", ticketId));
        }

        public static void Update(int chatID, int customFieldID, string val)
        {
            CustomDataFieldInChatEntity cdfic = CustomDataFieldInChatEntity.Get(chatID, customFieldID);
            // A missing row yields a fresh entity, which Save inserts; a loaded row is updated
            // instead.
            if (cdfic == null)
                cdfic = new CustomDataFieldInChatEntity()
                {
                    ChatID = chatID,
                    CustomFieldID = customFieldID
                };

            cdfic.DataContent = val;
            cdfic.Save();
        }
    }
}
