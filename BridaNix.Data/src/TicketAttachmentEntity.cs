using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace BridaNix.Data
{
	/// <summary>
	/// This data class is responsible for loading and saving the data transmitted between the client and the database.
	/// There should be no sensitive data or function calls in here.
	/// </summary>
	[Serializable]
	public class TicketAttachmentEntity : TicketAttachmentEntityBase
	{
		/// <summary>
		/// Returns the number of attachments that are attached to a given reply
		/// </summary>
		public static int GetCountByReply(long TicketMessageID)
		{
			// The count arrives as the scalar result of ExecuteScalar and is returned unchanged; a
			// reply with no attachments gives zero, not an error.
			return DataLayerShortcut.ExecuteScalar("select count(*) from " + TicketAttachmentEntityBase.TableName + " where TicketMessageID = @TicketMessageID", new SqlParameter("@TicketMessageID", TicketMessageID));
		}
		
		/// <summary>
		/// Returns the attachments that are attached to a given reply
		/// </summary>
		public static List<TicketAttachmentEntity> GetByReply(long TicketMessageID)
		{
			// Returns an empty list rather than null when the reply has no attachments.
			return TicketAttachmentEntityBase.GetListFromQuery("select * from " + TicketAttachmentEntityBase.TableName + " where TicketMessageID = @TicketMessageID", new SqlParameter("@TicketMessageID", TicketMessageID));
		}
		
		/// <summary>
		/// Deletes all attachments for a specific ticket ID
		/// </summary>
		public static void DeleteByTicketID(int TicketID)
		{
			// Keyed on TicketID rather than TicketMessageID, so this removes the attachment rows
			// of every reply on the ticket in one statement.
			DataLayerShortcut.ExecuteNonQuery("delete from " + TicketAttachmentEntityBase.TableName + " where TicketID=@TicketID", new SqlParameter("@TicketID", TicketID));
		}
	}
}
