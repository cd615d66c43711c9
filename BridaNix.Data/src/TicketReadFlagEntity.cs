/*
 * Records which users have read which tickets as rows of the read-flag table, and answers
 * read-state questions by counting those rows. A ticket counts as read for a user when at least
 * one row matches both IDs. Add inserts a row only after IsRead reports none. The Clear methods
 * delete rows by ticket, by a list of tickets, by user, or for a ticket except one user. Every
 * method but IsReadMultiple catches and discards database exceptions, so a failure shows up as
 * false, as no change, or as a missing entry.
 */
namespace BridaNix.Data
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using EvbeDex.Common;
    using BridaNix.Data.SpecialQueries;

    [Serializable]
    public class TicketReadFlagEntity : TicketReadFlagEntityBase
    {
        /// <summary>
        /// Row callback for IsReadMultiple: column 0 is the ticket ID and column 1 the row count. A
        /// row with a null in either column, or one that fails to convert, is skipped. A count
        /// above 0 stores true under that ticket ID in the shared dictionary.
        /// </summary>
        private static void IsReadMultipleRow(IDataReader reader, object otherdata)
        {
            try
            {
                if (reader[0] == DBNull.Value || reader[1] == DBNull.Value)
                    return;
                int tid = Convert.ToInt32(reader[0]);
                int n = Convert.ToInt32(reader[1]);
                ((Dictionary<int, bool>)otherdata)[tid] = (n > 0);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Example: tickets [5, 9] where only ticket 5 has rows for the user give {5: true}. Ticket
        /// 9 is absent rather than false, so a missing key means no rows were found.
        /// </summary>
        public static Dictionary<int, bool> IsReadMultiple(int UserID, List<int> TicketIDs)
        {
            Dictionary<int, bool> ret = new Dictionary<int, bool>();
            // Returning early on an empty list also keeps the in () clause below from being empty.
            if (TicketIDs.Count == 0)
                return ret;

            QueryRunner.readerLoopDelegate f = TicketReadFlagEntity.IsReadMultipleRow;
            Dictionary<int, bool> otherdata = ret;
            // The ticket IDs are joined into the SQL text while the user ID goes in as a
            // parameter; group by gives one count per ticket that has rows.
            string query = "select TicketID, count(*) as n from " + TableName + " where UserID = @uid and TicketID in (" + TextHelper.JoinStrings(TicketIDs, ",") + ") group by TicketID";
            // otherdata is the same dictionary as ret, so each row callback fills ret in place
            // before it is returned.
            QueryRunner.ExecuteReader(f, otherdata, query, new SqlParameter("@uid", UserID));
            return ret;
        }

        public static bool IsRead(int UserID, int TicketID)
        {
            bool b = false;
            try
            {
                // Any count above zero means read. An exception leaves b false, so errors read as
                // unread.
                int n = DataLayerShortcut.ExecuteScalar("select count(*) from " + TableName + " where TicketID = @TicketID and UserID = @UserID", new SqlParameter("@TicketID", TicketID), new SqlParameter("@UserID", UserID));
                b = (n != 0);
            }
            catch
            { }
            return b;
        }

        public static void Add(int UserID, int TicketID)
        {
            // Skipping the insert when a row exists keeps this method from adding a second row for
            // the same pair. If IsRead fails, it reports false and the insert is still tried.
            if (TicketReadFlagEntity.IsRead(UserID, TicketID))
                return;
            try
            {
                DataLayerShortcut.ExecuteNonQuery("insert into " + TableName + " (TicketID, UserID) values (@TicketID, @UserID)", new SqlParameter("@TicketID", TicketID), new SqlParameter("@UserID", UserID));
            }
            catch
            { }
        }

        public static void ClearForTicket(int TicketID)
        {
            try
            {
                DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where TicketID = @TicketID", new SqlParameter("@TicketID", TicketID));
            }
            catch
            { }
        }

        public static void ClearForTickets(List<int> TicketIDs)
        {
            try
            {
                string Ids = string.Empty;

                foreach (int Id in TicketIDs)
                    Ids = Ids + Id + ", ";

                // Example: IDs 3 and 7 build "3, 7, "; Trim drops the trailing space and TrimEnd
                // the comma, leaving "3, 7". An empty list leaves an empty string, so no delete
                // runs.
                Ids = Ids.Trim().TrimEnd(',');

                if (!string.IsNullOrEmpty(Ids))
                    DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where TicketID in (" + Ids + ")");
            }
            catch
            { }
        }

        public static void ClearForTicketExceptFor(int TicketID, int UserID)
        {
            try
            {
                // Removes every other user's flag for the ticket, so only the given user still
                // reads it as read.
                DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where TicketID = @TicketID and UserID != @UserID", new SqlParameter("@TicketID", TicketID), new SqlParameter("@UserID", UserID));
            }
            catch
            { }
        }

        public static void ClearForUser(int UserID)
        {
            try
            {
                DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where UserID = @UserID", new SqlParameter("@UserID", UserID));
            }
            catch
            { }
        }
    }
}
