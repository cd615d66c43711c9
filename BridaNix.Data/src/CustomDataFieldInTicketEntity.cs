/*
 * Adds ticket-level custom field helpers to the generated base entity: an in-memory lookup by
 * field ID, and set-based statements that delete, copy or merge a ticket's custom field rows. The
 * copy and merge methods build INSERT ... SELECT statements against TableName, so rows move
 * entirely inside the database and only IDs are passed as parameters. A copy replaces the
 * destination ticket's whole set. Both merges only add fields that the target ticket does not
 * already have.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;


namespace BridaNix.Data
{
	/// <summary>
	/// This object represents the properties and methods of a CustomDataFieldInTicket.
	/// </summary>
    [Serializable]
    public class CustomDataFieldInTicketEntity : CustomDataFieldInTicketEntityBase 
    {
         #region Extra methods

        public static CustomDataFieldInTicketEntity GetFieldInList(List<CustomDataFieldInTicketEntity> fields, int ID)
        {
            // Because this starts as a new empty entity, a miss returns an object with
            // CustomFieldID 0 and empty DataContent rather than null, so callers can read
            // DataContent without a null check.
            CustomDataFieldInTicketEntity toReturn = new CustomDataFieldInTicketEntity();
            foreach (CustomDataFieldInTicketEntity field in fields)
            {
                if (field.CustomFieldID == ID)
                {
                    toReturn = field;
                    // The first match wins if the list holds the same field ID more than once.
                    break;
                }
            }
            return toReturn;
        }

        public static void DeleteForTicket(int TicketID)
        {
            DataLayerShortcut.ExecuteNonQuery("DELETE FROM " + CustomDataFieldInTicketEntity.TableName + " WHERE TicketID = @TicketID",
                new SqlParameter("@TicketID", TicketID));
        }

        public static void CopyFromTicket(int sourceTicketId, int destTicketId)
        {
            // Clearing the destination first makes this a replace rather than a merge; otherwise
            // rows for fields already on the destination would be inserted a second time.
            DeleteForTicket(destTicketId);
            string query = @"INSERT INTO " + CustomDataFieldInTicketEntity.TableName + @" (CustomFieldID, TicketID, DataContent) (SELECT CustomFieldID, @TicketIDDest, DataContent FROM " + CustomDataFieldInTicketEntity.TableName + @" WHERE TicketID = @ticketId)";
            DataLayerShortcut.ExecuteNonQuery(query,
                new SqlParameter("@TicketIDDest", destTicketId),
                new SqlParameter("@ticketId", sourceTicketId));
        }

        public static void MergeFromChat(int ticketId, int chatId)
        {
            // The NOT IN subquery skips fields the ticket already holds, so ticket values win over
            // chat values; e.g. ticket has field 3, chat has 3 and 5, and only field 5 is
            // inserted.
            string query = @"INSERT INTO " + CustomDataFieldInTicketEntity.TableName + @" (CustomFieldID, TicketID, DataContent) (SELECT C.CustomFieldID, @ticketId, C.DataContent FROM " + CustomDataFieldInChatEntity.TableName + @" C 
 WHERE C.ChatID = @chatId AND C.CustomFieldID NOT IN 
  (SELECT T.CustomFieldID FROM " + CustomDataFieldInTicketEntity.TableName + @" T WHERE T.TicketID = @ticketId))";
            DataLayerShortcut.ExecuteNonQuery(query,
                new SqlParameter("@ticketId", ticketId),
                new SqlParameter("@chatId", chatId));
        }

        public static void MergeFromSecondaryTicket(int ticketId, int TicketID_Secondary)
        {
            // Applies the same rule as the chat merge, but takes the rows from a secondary ticket,
            // so the primary ticket's existing values are kept.
            string query = @"INSERT INTO " + CustomDataFieldInTicketEntity.TableName + @" (CustomFieldID, TicketID, DataContent) (SELECT C.CustomFieldID, @ticketId, C.DataContent FROM " + CustomDataFieldInTicketEntity.TableName + @" C 
 WHERE C.TicketID = @TicketID_Secondary AND C.CustomFieldID NOT IN 
  (SELECT T.CustomFieldID FROM " + CustomDataFieldInTicketEntity.TableName + @" T WHERE T.TicketID = @ticketId))";
            DataLayerShortcut.ExecuteNonQuery(query,
                new SqlParameter("@ticketId", ticketId),
                new SqlParameter("@TicketID_Secondary", TicketID_Secondary));

        }

        #endregion
    }
}
