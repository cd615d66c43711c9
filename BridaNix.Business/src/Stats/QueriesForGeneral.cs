/*
 * Builds SQL that counts general event log rows in a date range whose event type equals one fixed
 * number per method, passed as the @ET parameter. Each method sets the column names to the EL
 * alias before reading inputs.Select, appends the query to inputs.CurrentQuery and its parameter
 * to inputs.CurrentParameters, then lets QueriesBase add the shared filters and grouping.
 */
using System.Data.SqlClient;
using BridaNix.Data;

namespace BridaNix.Business.Stats
{
	/// <summary>
	/// Queries that are directly related to the stats system
	/// </summary>
	static class QueriesForGeneral
	{
		#region General related queries

		/// <summary>
		/// Calculates total invited chats
		/// </summary>
		/// <param name="inputs">Inputs</param>
		internal static void TotalInvitedChatsQuery(QueryInput inputs)
		{
			inputs.DepartmentIDField = "EL.DepartmentID";
			inputs.GroupIDField = "EL.GroupID";
			inputs.UserIDField = "EL.UserID";
			inputs.DateField = "EL.EventDateUTC";

			inputs.CurrentQuery.Append("select ");
			if (inputs.Select.Length > 0)
				inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);

			inputs.CurrentQuery.Append("count(*) as resultValue ");
			inputs.CurrentQuery.AppendFormat("from {0} EL ", GeneralEventLogEntity.TableName);
			inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");

			// The event type goes in as a parameter rather than into the text, so @ET must not
			// already be in CurrentParameters; call ResetForQuery before reusing the input.
			inputs.CurrentParameters.Add(new SqlParameter("@ET", 1600));

			QueriesBase.AddCommonWhereAndGroupBy(inputs);
		}

		/// <summary>
		/// Same as TotalInvitedChatsQuery but counts rows of event type 1601.
		/// </summary>
		internal static void TotalRejectedChatsQuery(QueryInput inputs)
		{
			inputs.DepartmentIDField = "EL.DepartmentID";
			inputs.GroupIDField = "EL.GroupID";
			inputs.UserIDField = "EL.UserID";
			inputs.DateField = "EL.EventDateUTC";

			inputs.CurrentQuery.Append("select ");
			if (inputs.Select.Length > 0)
				inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);

			inputs.CurrentQuery.Append("count(*) as resultValue ");
			inputs.CurrentQuery.AppendFormat("from {0} EL ", GeneralEventLogEntity.TableName);
			inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");

			inputs.CurrentParameters.Add(new SqlParameter("@ET", 1601));

			QueriesBase.AddCommonWhereAndGroupBy(inputs);
		}

		internal static void TotalInviteIgnoredChatsQuery(QueryInput inputs)
		{
			inputs.DepartmentIDField = "EL.DepartmentID";
			inputs.GroupIDField = "EL.GroupID";
			inputs.UserIDField = "EL.UserID";
			inputs.DateField = "EL.EventDateUTC";

			inputs.CurrentQuery.Append("select ");
			if (inputs.Select.Length > 0)
				inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);

			inputs.CurrentQuery.Append("count(*) as resultValue ");
			inputs.CurrentQuery.AppendFormat("from {0} EL ", GeneralEventLogEntity.TableName);
			inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");

			inputs.CurrentParameters.Add(new SqlParameter("@ET", 1602));

			QueriesBase.AddCommonWhereAndGroupBy(inputs);
		}
		#endregion
	}
}
