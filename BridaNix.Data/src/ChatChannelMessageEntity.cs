using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.OleDb;
using BridaNix.Data.Utilities;
using BridaNix.Data.Caching;
using System.Web;


namespace BridaNix.Data
{
	[Serializable]
	public class ChatChannelMessageEntity : ChatChannelMessageEntityBase
	{
		/// <summary>
		/// Resolved through UserCache on each read rather than stored, so it reflects the cached
		/// user; null when UserID is null.
		/// </summary>
		public UserEntity User
		{
			get
			{
				return UserID != null ? UserCache.GetByUserID((int)UserID) : null;
			}
		}

		/// <summary>
		/// Enum to keep track of who is sender for chat messages in channel
		/// </summary>
		public enum ChatSenderTypes
		{
			FromSystem = 0,
			FromAgent = 1
		}

		/// <summary>
		/// Get all messages for this channel
		/// </summary>
		/// <param name="ChatChannelID_In">Primary Key</param>
		/// <param name="topRowsToGet">Integer specifying how many rows to get.  Still returns in ascending order based on ID</param>
		/// <returns></returns>
		public static new List<ChatChannelMessageEntity> GetByChatChannelID(Int32 ChatChannelID_In, int topRowsToGet)
		{
			// Ordering descending before the limit keeps the newest messages, not the oldest, when
			// the channel has more than topRowsToGet rows.
			var channelMessages = GetListFromQuery(
				QueryTools.Limit("select * from " + TableName + " where ChatChannelID = @id order by ChatChannelMessageID desc", topRowsToGet),
				new SqlParameter("@id", ChatChannelID_In));

			// Flips the newest-first result back to ascending ID order, so with IDs 1..10 and a
			// limit of 3 the caller gets 8, 9, 10.
			channelMessages.Reverse();

			return channelMessages;
		}

		/// <summary>
		/// Get all messages in the last X minutes
		/// </summary>
		/// <param name="ChatChannelID_In">Primary Key</param>
		/// <param name="x">Integer of last X minutes to grab chat messages for</param>
		/// <returns></returns>
		public static List<ChatChannelMessageEntity> GetByLastXMinutes(Int32 ChatChannelID_In, int x)
		{
			// The cutoff is in UTC to match DateSubmittedUTC; with x = 5 at 12:00 UTC, messages
			// from 11:55 onward are returned.
			var nowMinus = DateTime.UtcNow.Subtract(new TimeSpan(0, x, 0));

			// No order by clause, so the row order is whatever the database returns.
			string query = "select * from " + TableName + " where ChatChannelID = @id and DateSubmittedUTC >= @dateSubmittedUTC";

			var channelMessages = GetListFromQuery(
				query,
				new SqlParameter("@id", ChatChannelID_In),
				new SqlParameter("@dateSubmittedUTC", nowMinus));

			return channelMessages;
		}

		/// <summary>
		/// Get all messages in the last X messages
		/// </summary>
		/// <param name="ChatChannelID_In">Primary Key</param>
		/// <param name="x">Integer of last X messages to grab chat messages for</param>
		/// <returns></returns>
		public static List<ChatChannelMessageEntity> GetByLastXMessages(Int32 ChatChannelID_In, int x)
		{
			//should retain order of messages
			string sql = string.Empty;

			// The row limit syntax differs by database, so each supported type gets its own query;
			// the inner query keeps the newest x and the outer one restores ascending order.
			if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
			{
				sql = string.Format(
					@"select x.* from (select * from {0} 
                    where ChatChannelID = @id order by ChatChannelMessageID desc limit {1}) as x 
                    order by ChatChannelMessageID asc"
					, TableName, x);
			}
			else if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
			{
				sql = string.Format(
					@"select x.* from (select top {1} * from {0} 
                    where ChatChannelID = @id order by ChatChannelMessageID desc) as x
                    order by ChatChannelMessageID asc"
				, TableName, x);
			}

            // Any other database type leaves sql empty and yields an empty list instead of running
            // a query.
            if(string.IsNullOrEmpty(sql))
                return new List<ChatChannelMessageEntity>();

			var channelMessages =
				GetListFromQuery(
					sql,
					new SqlParameter("@id", ChatChannelID_In));

			return channelMessages;
		}
	}
}
