/*
 * Loads the event-log history of one chat or one ticket as flat rows ready for display. Each
 * public method builds a joined query and passes QueryRunner.ExecuteReader a loop method together
 * with the results list. The loop casts that list back from its object argument and appends one
 * row converted from the reader's current record. Events come newest first, and events at the same
 * moment are ordered by event type descending. Left joins keep events whose user, department,
 * group or other related row is absent; those texts become empty strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
using System.Data.SqlClient;

namespace BridaNix.Data.SpecialQueries
{
	public class EventLogDetailQueries
	{
		/// <summary>
		/// Ticket-only fields stay at their defaults in chat results, and ChatNumber stays null in
		/// ticket results.
		/// </summary>
		public class EventLogDetailResult
		{
			public string EmailAddress;
			public DateTime EventDateUTC;
			public int EventTypeID;
			public string DepartmentText;
			public string GroupText;
			public string UserTakingActionUsername;
			public string UserTakingActionDisplayName;
			public string UserUsername;
			public string UserDisplayName;
			public string TicketNumber;
			public int TicketStatusID;
			public string TicketStatusText;
			public int TicketPriorityID;
			public string TicketPriorityText;
			public string ChatNumber;

			/// <summary>
			/// Filled only by the ticket query; chat results leave it 0.
			/// </summary>
			public int InterfaceUsed { get; set; }

			/// <summary>
			/// Display name "Desk Agent" and username "agent1" give "Desk Agent (agent1)". If the
			/// user join found no row, both parts are empty and the text is " ()".
			/// </summary>
			public string UserText
			{
				get
				{
					return string.Format("{0} ({1})",UserDisplayName,UserUsername);
				}
			}

			public string UserTakingActionText
			{
				get
				{
					return string.Format("{0} ({1})", UserTakingActionDisplayName, UserTakingActionUsername);
				}
			}
		}

		public static List<EventLogDetailResult> GetDetailsForChat(int ChatID)
		{
			List<EventLogDetailResult> results = new List<EventLogDetailResult>();
			// The chat query also joins the chat table to return ChatNumber on every row.
			QueryRunner.ExecuteReader(GetDetailsForChat_Loop, results,
				@"
                select EL.EventDateUTC, EL.EventTypeID,
	                UTA.DisplayName as UTADisplayName, UTA.UserName as UTAUserName,  
	                U.DisplayName as UDisplayName, U.UserName as UUserName,
	                D.DisplayName as DDisplayName, G.GroupName, C.ChatNumber
                from " + ChatEventLogEntity.TableName + @" EL
	                left join " + UserEntity.TableName + @" UTA on EL.UserIDTakingAction = UTA.UserID
	                left join " + DepartmentEntity.TableName + @" D on EL.DepartmentID = D.DepartmentID
	                left join " + GroupEntity.TableName + @" G on EL.GroupID = G.GroupID
	                left join " + UserEntity.TableName + @" U on EL.UserID = U.UserID
	                left join " + ChatEntity.TableName + @" C on EL.ChatID = C.ChatID
                where EL.ChatID = @tid
                order by EL.EventDateUTC desc, EL.EventTypeID desc"
				, new SqlParameter("@tid", ChatID)
			);
			// An ID with no events returns an empty list rather than null.
			return results;
		}

		public static List<EventLogDetailResult> GetDetailsForTicket(int TicketID)
		{
			List<EventLogDetailResult> results = new List<EventLogDetailResult>();
			// The ticket query also joins status, priority and email address, and returns
			// InterfaceUsed.
			QueryRunner.ExecuteReader(GetDetailsForTicket_Loop, results,
				@"
                select EL.EventDateUTC, EL.EventTypeID, EMAIL.Address as EmailAddress,
	                UTA.DisplayName as UTADisplayName, UTA.UserName as UTAUserName,  
	                U.DisplayName as UDisplayName, U.UserName as UUserName,
	                D.DisplayName as DDisplayName, G.GroupName, 
	                EL.TicketStatusID, EL.TicketPriorityID, TS.DisplayName as TSDisplayName, TP.DisplayName as TPDisplayName,
					EL.InterfaceUsed
                from " + TicketEventLogEntity.TableName + @" EL
	                left join " + UserEntity.TableName + @" UTA on EL.UserIDTakingAction = UTA.UserID
	                left join " + DepartmentEntity.TableName + @" D on EL.DepartmentID = D.DepartmentID
	                left join " + GroupEntity.TableName + @" G on EL.GroupID = G.GroupID
	                left join " + UserEntity.TableName + @" U on EL.UserID = U.UserID
					left join " + TicketStatusEntity.TableName + @" TS on EL.TicketStatusID = TS.TicketStatusID
					left join " + TicketPriorityEntity.TableName + @" TP on EL.TicketPriorityID = TP.TicketPriorityID
					left join " + EmailAddressEntity.TableName + @" EMAIL on EL.EmailAddressID = EMAIL.EmailAddressID
                where EL.TicketID = @tid
                order by EL.EventDateUTC desc, EL.EventTypeID desc"
				, new SqlParameter("@tid", TicketID)
			);
			return results;
		}

		/// <summary>
		/// Text columns use ToString, so a DBNull from a failed join becomes an empty string. The
		/// date, event type and InterfaceUsed columns are converted directly. A DBNull there makes
		/// Convert throw, and the empty catch then drops that row from the results without any
		/// error.
		/// </summary>
		private static void GetDetailsForTicket_Loop(IDataReader reader, object data)
		{
			try
			{
				List<EventLogDetailResult> results = (List<EventLogDetailResult>)data;
				EventLogDetailResult item = new EventLogDetailResult()
				{
					EventDateUTC = Convert.ToDateTime(reader["EventDateUTC"]),
					EventTypeID = Convert.ToInt32(reader["EventTypeID"]),
					EmailAddress = reader["EmailAddress"].ToString(),
					UserTakingActionUsername = reader["UTAUserName"].ToString(),
					UserTakingActionDisplayName = reader["UTADisplayName"].ToString(),
					UserUsername = reader["UUserName"].ToString(),
					UserDisplayName = reader["UDisplayName"].ToString(),
					DepartmentText = reader["DDisplayName"].ToString(),
					GroupText = reader["GroupName"].ToString(),
					TicketStatusText = reader["TSDisplayName"].ToString(),
					TicketPriorityText = reader["TPDisplayName"].ToString(),
					InterfaceUsed = Convert.ToInt32(reader["InterfaceUsed"])
				};

				// When the log row has no status or priority, the ID stays 0 and the matching text
				// is empty.
				if (reader["TicketStatusID"] != DBNull.Value)
				{
					item.TicketStatusID = Convert.ToInt32(reader["TicketStatusID"]);
				}

				if (reader["TicketPriorityID"] != DBNull.Value)
				{
					item.TicketPriorityID = Convert.ToInt32(reader["TicketPriorityID"]);
				}
				results.Add(item);
			}
			catch
			{
			}

		}
		/// <summary>
		/// Builds the chat form of a row with the same conversion and skip-on-error rules as the
		/// ticket loop, minus the ticket-only columns.
		/// </summary>
		private static void GetDetailsForChat_Loop(IDataReader reader, object data)
		{
			try
			{
				List<EventLogDetailResult> results = (List<EventLogDetailResult>)data;
				EventLogDetailResult item = new EventLogDetailResult()
				{
					EventDateUTC = Convert.ToDateTime(reader["EventDateUTC"]),
					EventTypeID = Convert.ToInt32(reader["EventTypeID"]),
					UserTakingActionUsername = reader["UTAUserName"].ToString(),
					UserTakingActionDisplayName = reader["UTADisplayName"].ToString(),
					UserUsername = reader["UUserName"].ToString(),
					UserDisplayName = reader["UDisplayName"].ToString(),
					DepartmentText = reader["DDisplayName"].ToString(),
					GroupText = reader["GroupName"].ToString(),
					ChatNumber = reader["ChatNumber"].ToString()
				};
				results.Add(item);
			}
			catch
			{
			}
		}
	}
}
