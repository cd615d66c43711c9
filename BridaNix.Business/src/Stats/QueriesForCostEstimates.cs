/*
 * Builds SQL for estimated cost and estimated time totals of ticket and chat events by appending
 * to the StringBuilder held in QueryInput. Each method first points the input's date, department,
 * group and user column names at the event log alias EL, then reads inputs.Select, which is built
 * from those names, so the assignments must come first. Each event is joined to its ticket or
 * chat, to the time estimate for its department, group and event type, and to its user, before
 * QueriesBase adds the shared joins, filters and grouping.
 */
using System.Data.SqlClient;
using BridaNix.Data;

namespace BridaNix.Business.Stats
{
	/// <summary>
	/// Queries that are directly related to the cost/tickets/etc. estimation system
	/// </summary>
	static class QueriesForCostEstimates
	{
		#region Ticket related queries

		/// <summary>
		/// Calculates total ticket cost
		/// </summary>
		/// <param name="inputs">Inputs</param>
		internal static void TotalTicketCostQuery(QueryInput inputs)
		{
			// These names are pasted into the text by Select and GroupBy, so grouped columns come
			// from the event log row rather than from the ticket.
			inputs.DateField = "EL.EventDateUTC";
			inputs.DepartmentIDField = "EL.DepartmentID";
			inputs.GroupIDField = "EL.GroupID";
			inputs.UserIDField = "EL.UserID";

			inputs.CurrentQuery.Append("select ");
			// Select is empty for a view with no case or for an unrecognised database type; then
			// only resultValue is selected.
			if (inputs.Select.Length > 0)
				inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);

			// Each row adds MinuteCost times HourlyPayrate divided by 60, so a MinuteCost of 30
			// and a rate of 20 add 30*20/60.0 = 10; the 60.0 literal keeps the division from being
			// integer division.
			inputs.CurrentQuery.Append("sum(TE.MinuteCost*U.HourlyPayrate/60.0) as resultValue ");
			inputs.CurrentQuery.AppendFormat("from {0} EL ", TicketEventLogEntity.TableName);
			inputs.CurrentQuery.AppendFormat("inner join {0} T on EL.TicketID = T.TicketID ", TicketEntity.TableName);
			// Inner join: an event whose department, group and event type have no time estimate
			// row is left out of the sum rather than counted as zero.
			inputs.CurrentQuery.AppendFormat("inner join {0} TE on EL.DepartmentID = TE.DepartmentID and EL.GroupID = TE.GroupID and EL.EventTypeID = TE.EventTypeID ", TimeEstimateEntity.TableName);
			inputs.CurrentQuery.AppendFormat("inner join {0} U on EL.UserID = U.UserID ", UserEntity.TableName);
			QueriesBase.AddOtherJoinsForTicket(inputs, "EL");
			// BETWEEN includes both ends; this method adds no @dtStart or @dtEnd parameter itself.
			inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd ");
			// A row is dropped only when every comparison fails: a Ticket_Transfer event whose old
			// user is the queue user and whose department and group did not change.
			inputs.CurrentQuery.AppendFormat("and (EL.OldUserID != {0} or EL.OldDepartmentID != EL.DepartmentID or EL.GroupID != EL.OldGroupID or EL.EventTypeID != {1}) ", UserEntity.User_Queue, (int)EventTypeEntity.EventTypes.Ticket_Transfer);
			inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
			QueriesBase.AddCommonWhereAndGroupBy(inputs);
		}

		/// <summary>
		/// Calculates total ticket time
		/// </summary>
		/// <param name="inputs">Inputs</param>
		internal static void TotalTicketSecondsQuery(QueryInput inputs)
		{
			inputs.DateField = "EL.EventDateUTC";
			inputs.DepartmentIDField = "EL.DepartmentID";
			inputs.GroupIDField = "EL.GroupID";
			inputs.UserIDField = "EL.UserID";

			inputs.CurrentQuery.Append("select ");
			if (inputs.Select.Length > 0)
				inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);

			// Turns estimated minutes into seconds, so a MinuteCost of 30 adds 1800; the pay rate
			// plays no part.
			inputs.CurrentQuery.Append("sum(TE.MinuteCost*60.0) as resultValue ");
			inputs.CurrentQuery.AppendFormat("from {0} EL ", TicketEventLogEntity.TableName);
			inputs.CurrentQuery.AppendFormat("inner join {0} T on EL.TicketID = T.TicketID ", TicketEntity.TableName);
			inputs.CurrentQuery.AppendFormat("inner join {0} TE on EL.DepartmentID = TE.DepartmentID and EL.GroupID = TE.GroupID and EL.EventTypeID = TE.EventTypeID ", TimeEstimateEntity.TableName);
			// U is unused in the sum, but the inner join still drops events with no matching user
			// row, so this covers the same rows as TotalTicketCostQuery.
			inputs.CurrentQuery.AppendFormat("inner join {0} U on EL.UserID = U.UserID ", UserEntity.TableName);
			QueriesBase.AddOtherJoinsForTicket(inputs, "EL");
			inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd ");
			inputs.CurrentQuery.AppendFormat("and (EL.OldUserID != {0} or EL.OldDepartmentID != EL.DepartmentID or EL.GroupID != EL.OldGroupID or EL.EventTypeID != {1}) ", UserEntity.User_Queue, (int)EventTypeEntity.EventTypes.Ticket_Transfer);
			inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
			QueriesBase.AddCommonWhereAndGroupBy(inputs);
		}

		#endregion

		#region Chat related queries

		/// <summary>
		/// Calculates total chat cost
		/// </summary>
		/// <param name="inputs">Inputs</param>
		internal static void TotalChatCostQuery(QueryInput inputs)
		{
			inputs.DateField = "EL.EventDateUTC";
			inputs.DepartmentIDField = "EL.DepartmentID";
			inputs.GroupIDField = "EL.GroupID";
			inputs.UserIDField = "EL.UserID";

			inputs.CurrentQuery.Append("select ");
			if (inputs.Select.Length > 0)
				inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);

			inputs.CurrentQuery.Append("sum(TE.MinuteCost*U.HourlyPayrate/60.0) as resultValue ");
			// Same shape as TotalTicketCostQuery, but over the chat event log joined to chats.
			inputs.CurrentQuery.AppendFormat("from {0} EL ", ChatEventLogEntity.TableName);
			inputs.CurrentQuery.AppendFormat("inner join {0} C on EL.ChatID = C.ChatID ", ChatEntity.TableName);
			inputs.CurrentQuery.AppendFormat("inner join {0} TE on EL.DepartmentID = TE.DepartmentID and EL.GroupID = TE.GroupID and EL.EventTypeID = TE.EventTypeID ", TimeEstimateEntity.TableName);
			inputs.CurrentQuery.AppendFormat("inner join {0} U on EL.UserID = U.UserID ", UserEntity.TableName);
			QueriesBase.AddOtherJoinsForChats(inputs, "EL");
			inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd ");
			// Uses Chat_Transfer, so transfers from the queue user that keep department and group
			// are dropped.
			inputs.CurrentQuery.AppendFormat("and (EL.OldUserID != {0} or EL.OldDepartmentID != EL.DepartmentID or EL.GroupID != EL.OldGroupID or EL.EventTypeID != {1}) ", UserEntity.User_Queue, (int)EventTypeEntity.EventTypes.Chat_Transfer);
			inputs.CurrentQuery.Append("and C.IsDeleted = 0 ");
			QueriesBase.AddCommonWhereAndGroupBy(inputs);
		}

		/// <summary>
		/// Calculates total chat time
		/// </summary>
		/// <param name="inputs">Inputs</param>
		internal static void TotalChatSecondsQuery(QueryInput inputs)
		{
			inputs.DateField = "EL.EventDateUTC";
			inputs.DepartmentIDField = "EL.DepartmentID";
			inputs.GroupIDField = "EL.GroupID";
			inputs.UserIDField = "EL.UserID";

			inputs.CurrentQuery.Append("select ");
			if (inputs.Select.Length > 0)
				inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);

			inputs.CurrentQuery.Append("sum(TE.MinuteCost*60.0) as resultValue ");
			inputs.CurrentQuery.AppendFormat("from {0} EL ", ChatEventLogEntity.TableName);
			inputs.CurrentQuery.AppendFormat("inner join {0} C on EL.ChatID = C.ChatID ", ChatEntity.TableName);
			inputs.CurrentQuery.AppendFormat("inner join {0} TE on EL.DepartmentID = TE.DepartmentID and EL.GroupID = TE.GroupID and EL.EventTypeID = TE.EventTypeID ", TimeEstimateEntity.TableName);
			inputs.CurrentQuery.AppendFormat("inner join {0} U on EL.UserID = U.UserID ", UserEntity.TableName);
			QueriesBase.AddOtherJoinsForChats(inputs, "EL");
			inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd ");
			inputs.CurrentQuery.AppendFormat("and (EL.OldUserID != {0} or EL.OldDepartmentID != EL.DepartmentID or EL.GroupID != EL.OldGroupID or EL.EventTypeID != {1}) ", UserEntity.User_Queue, (int)EventTypeEntity.EventTypes.Chat_Transfer);
			inputs.CurrentQuery.Append("and C.IsDeleted = 0 ");
			QueriesBase.AddCommonWhereAndGroupBy(inputs);
		}
		#endregion
	}
}
