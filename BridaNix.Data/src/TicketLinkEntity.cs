/*
 * Manages rows in the ticket link table, where each row ties a primary ticket (TicketID) either to
 * a chat (ChatID) or to a second ticket (TicketID_Secondary). The SQL runs through
 * DataLayerShortcut, or through the inherited Save for new rows. After changing rows, every public
 * method except DeleteAllForChat clears read flags through TicketReadFlagEntity for the tickets
 * involved. Add and AddTicket check first for an existing pair, so a repeated call leaves one row.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters;
using System.ComponentModel.Design.Serialization;
using System.Resources;

using System.Data.SqlClient;
namespace BridaNix.Data
{
    [Serializable()]
    public class TicketLinkEntity : TicketLinkEntityBase
    {
        /// <summary>
        /// Counts rows that match both ids; any count above zero means the chat and ticket are
        /// already linked.
        /// </summary>
        private static bool Exists(int chatId, int ticketId)
        {
            return 0 < DataLayerShortcut.ExecuteScalar("select count(*) from " + TicketLinkEntityBase.TableName + " WHERE ChatID = @chatId and TicketId = @ticketId", new SqlParameter("@chatId", chatId), new SqlParameter("@ticketId", ticketId));
        }
        
        /// <summary>
        /// The pair is directional: a check for (2, 5) does not match a row stored with the two ids
        /// swapped.
        /// </summary>
        private static bool ExistsTicket(int TicketID_Secondary, int ticketId)
        {
            return 0 < DataLayerShortcut.ExecuteScalar("select count(*) from " + TicketLinkEntityBase.TableName + " WHERE TicketID_Secondary = @TicketID_Secondary and TicketId = @ticketId", new SqlParameter("@TicketID_Secondary", TicketID_Secondary), new SqlParameter("@ticketId", ticketId));
        }

        /// <summary>
        /// Removes every link for the chat, and unlike the other deletes clears no ticket read
        /// flags.
        /// </summary>
        public static void DeleteAllForChat(int chatId)
        {
            DataLayerShortcut.ExecuteNonQuery("DELETE FROM " + TicketLinkEntityBase.TableName + " WHERE ChatID = @chatId", new SqlParameter("@chatId", chatId));
        }

        public static void Add(int userIDTakingAction, int chatId, int ticketId)
        {
            // The early return also skips the read-flag clearing, so a repeated Add changes
            // nothing.
            if (Exists(chatId, ticketId)) return;
            TicketLinkEntity tle = new TicketLinkEntity() { ChatID = chatId, TicketID = ticketId };
            tle.Save();            
            TicketReadFlagEntity.ClearForTicket(ticketId);
        }
        
        public static void AddTicket(int userIDTakingAction, int TicketID_Secondary, int ticketIdPrimary)
        {
            if (ExistsTicket(TicketID_Secondary, ticketIdPrimary)) return;
            // Each link returned for the secondary ticket has its TicketID rewritten to the
            // primary and saved, so those links move over before the new row is added.
            List<TicketLinkEntity> existings = TicketLinkEntity.GetByTicketID(TicketID_Secondary);
            foreach (TicketLinkEntity tle in existings)
            {
                tle.TicketID = ticketIdPrimary;
                tle.Save();
            }

            // Then the secondary-to-primary row is added, and the read flags of both tickets are
            // cleared.
            TicketLinkEntity tle2 = new TicketLinkEntity() { TicketID_Secondary = TicketID_Secondary, TicketID = ticketIdPrimary };
            tle2.Save();            
            TicketReadFlagEntity.ClearForTicket(ticketIdPrimary);
            TicketReadFlagEntity.ClearForTicket(TicketID_Secondary);
        }

        /// <summary>
        /// Parameter order here is ticketId then chatId, the reverse of Add.
        /// </summary>
        public static void Delete(int userIdTakingAction, int ticketId, int chatId)
        {
            DataLayerShortcut.ExecuteNonQuery("DELETE FROM " + TicketLinkEntityBase.TableName + " WHERE ChatID = @chatId and TicketId = @ticketId", new SqlParameter("@chatId", chatId), new SqlParameter("@ticketId", ticketId));
            TicketReadFlagEntity.ClearForTicket(ticketId);
        }
        
        public static void DeleteTicket(int userIdTakingAction, int ticketId, int TicketID_Secondary)
        {
            DataLayerShortcut.ExecuteNonQuery("DELETE FROM " + TicketLinkEntityBase.TableName + " WHERE TicketID_Secondary = @TicketID_Secondary and TicketId = @ticketId", new SqlParameter("@TicketID_Secondary", TicketID_Secondary), new SqlParameter("@ticketId", ticketId));
            TicketReadFlagEntity.ClearForTicket(ticketId);
            TicketReadFlagEntity.ClearForTicket(TicketID_Secondary);
        }

        public static void DeleteAllForTicket(int ticketId)
        {
            // Removes links where the ticket sits on either side, as primary or as secondary.
            DataLayerShortcut.ExecuteNonQuery("DELETE FROM " + TicketLinkEntityBase.TableName + " WHERE TicketID_Secondary = @ticketId or TicketId = @ticketId", new SqlParameter("@ticketId", ticketId));
            TicketReadFlagEntity.ClearForTicket(ticketId);
        }

        public static void DeleteAllForTickets(List<int> ticketIds)
        {
            // An empty list returns before any SQL is built, because an empty IN list is not valid
            // SQL.
            if (ticketIds.Count == 0)
                return;
            // For ids 3 and 7 the loop builds "3, 7, ". Trim gives "3, 7," and TrimEnd gives "3,
            // 7".
            string ticketNumbers = string.Empty;
            foreach (int i in ticketIds)
                ticketNumbers = ticketNumbers + i + ", ";
            ticketNumbers = ticketNumbers.Trim().TrimEnd(',');
            // The same list filters both columns, so links on either side of any listed ticket are
            // removed.
            DataLayerShortcut.ExecuteNonQuery("DELETE FROM " + TicketLinkEntityBase.TableName + " WHERE TicketID_Secondary in (" + ticketNumbers + ") or TicketId in (" + ticketNumbers + ")");
            TicketReadFlagEntity.ClearForTickets(ticketIds);
        }
    }
}
