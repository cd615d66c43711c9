using System;
using System.Data.SqlClient;

namespace BridaNix.Data
{
    /// <summary>
    /// This object represents the properties and methods of a SearchTokenInTicketComment.
    /// </summary>
    [Serializable()]
    public class SearchTokenInTicketCommentEntity : SearchTokenInTicketCommentEntityBase
    {
        /// <summary>
        /// Deletes every token row for the ticket, across all its comments and fields, unlike the
        /// base four-key delete.
        /// </summary>
        public static void Delete(int ticketID)
        {
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where TicketID = @ticketid", new SqlParameter("@ticketid", ticketID));
        }
    }
}
