using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using BridaNix.Data;
using EvbeDex.Data;

namespace BridaNix.Data
{
    /// <summary>
	/// A class that allows data to be read, updated, and created for the SearchTokenInTicket table.
	/// </summary>
    [Serializable]
    public class SearchTokenInTicketEntity : SearchTokenInTicketEntityBase
    {
        /// <summary>
        /// Joins the IDs with commas, e.g. [3, 7, 12] gives "3,7,12". Order and duplicates are kept
        /// as given.
        /// </summary>
        private static string GetTicketSet(List<int> TicketIDs)
        {
            StringBuilder sb = new StringBuilder();
            foreach (int ticketID in TicketIDs)
            {
                if (sb.Length > 0)
                    sb.Append(",");
                sb.Append(ticketID.ToString());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Deletes all of the tokens for a given set of TicketIDs
        /// </summary>
        /// <param name="ticketIDs">A collection of ticket integers to remove previous tokens for</param>
        public static void DeleteForTicketIDs(List<int> ticketIDs)
        {
            if (ticketIDs.Count == 0)
                return;
            // The joined IDs are written directly into the IN list, and no parameters are passed.
            DataLayerShortcut.ExecuteNonQuery(string.Format(@"delete from " + SearchTokenInTicketEntity.TableName + " where TicketID in ({0})", GetTicketSet(ticketIDs)), new SqlParameter[0]);
        }

        /// <summary>
        /// Sets the tickets to isindexed = 1
        /// </summary>
        /// <param name="ticketIDs">A collection of ticket integers to update that they are indexed</param>
        public static void SetTicketsToIndexed(List<int> ticketIDs)
        {
            if (ticketIDs.Count == 0)
                return;
            // Updates the table named by TicketEntityBase, not the token table. Only the listed
            // tickets are flagged.
            DataLayerShortcut.ExecuteNonQuery(string.Format(@"update " + TicketEntityBase.TableName + " set IsIndexed = 1 where TicketID in ({0})", GetTicketSet(ticketIDs)), new SqlParameter[0]);
        }
    }
}
