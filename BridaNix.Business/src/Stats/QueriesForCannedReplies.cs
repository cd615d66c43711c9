/*
 * Builds SQL count statements over the canned reply event log for stats reporting. Each public
 * method picks one event type and a column to count distinctly, or none, and QueryEventLogCount
 * appends the statement to inputs.CurrentQuery, adds @ET and passes inputs on to
 * QueriesBase.AddCommonWhereAndGroupBy.
 */
namespace BridaNix.Business.Stats
{
	using System.Data.SqlClient;
	using BridaNix.Data;
	using BridaNix.Data.HelperClasses;
	using BridaNix.MRS.HelperClasses;
	using System.Web;
	using BridaNix.Data.Enums;
	using EvbeDex.Common.Text;
	using EvbeDex.Common;

static class QueriesForCannedReplies
	{
		#region Query Methods

		internal static void DistinctCannedRepliesAddedQuery( QueryInput inputs )
		{
			QueryEventLogCount( inputs, EventTypeEntity.EventTypes.CannedReply_Created, "EL.CannedReplyID" );
		}

		internal static void DistinctCannedRepliesEditedQuery( QueryInput inputs )
		{
			QueryEventLogCount( inputs, EventTypeEntity.EventTypes.CannedReply_Modified, "EL.CannedReplyID" );
		}

		internal static void DistinctCannedRepliesFlaggedQuery( QueryInput inputs )
		{
			QueryEventLogCount( inputs, EventTypeEntity.EventTypes.CannedReply_FlaggedForReview, "EL.CannedReplyID" );
		}

		internal static void DistinctCannedRepliesReviewedQuery( QueryInput inputs )
		{
			QueryEventLogCount( inputs, EventTypeEntity.EventTypes.CannedReply_Reviewed, "EL.CannedReplyID" );
		}

		internal static void DistinctCannedRepliesDeletedQuery( QueryInput inputs )
		{
			QueryEventLogCount( inputs, EventTypeEntity.EventTypes.CannedReply_Deleted, "EL.CannedReplyID" );
		}

		internal static void DistinctCannedRepliesInsertedIntoTicketsQuery( QueryInput inputs )
		{
			QueryEventLogCount( inputs, EventTypeEntity.EventTypes.CannedReply_InsertedIntoTicket, "EL.CannedReplyID" );
		}

		/// <summary>
		/// Same event as the previous query, but with no distinct column every log row counts: one
		/// reply inserted into three tickets gives 3 here and 1 there.
		/// </summary>
		internal static void CannedRepliesTimesUsedQuery( QueryInput inputs )
		{
			QueryEventLogCount( inputs, EventTypeEntity.EventTypes.CannedReply_InsertedIntoTicket, null );
		}

		/// <summary>
		/// Counting distinct EL.UserIDTakingAction gives the number of agents who inserted any
		/// reply, not the number of insertions.
		/// </summary>
		internal static void CannedRepliesAgentsUsingQuery( QueryInput inputs )
		{
			QueryEventLogCount( inputs, EventTypeEntity.EventTypes.CannedReply_InsertedIntoTicket, "EL.UserIDTakingAction" );
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// A null or empty distinctId gives count(*); otherwise distinctId is written into the SQL
		/// as is, and each caller here passes a literal column name.
		/// </summary>
		private static void QueryEventLogCount( QueryInput inputs, EventTypeEntity.EventTypes eventType, string distinctId )
		{
			// These column names are set on inputs before AddCommonWhereAndGroupBy, which receives
			// the same inputs.
			inputs.DepartmentIDField = "EL.DepartmentID";
			inputs.GroupIDField = "EL.GroupID";
			inputs.UserIDField = "EL.UserIDTakingAction";
			inputs.DateField = "EL.EventDateUTC";

			inputs.CurrentQuery.Append( "select " );

			if ( inputs.Select.Length > 0 )
				inputs.CurrentQuery.AppendFormat( "{0}, ", inputs.Select );

			if ( string.IsNullOrEmpty( distinctId ) )
				inputs.CurrentQuery.Append( "count(*) as resultValue " );
			else
				inputs.CurrentQuery.AppendFormat( "count(distinct {0}) as resultValue ", distinctId );

			inputs.CurrentQuery.AppendFormat( "from {0} EL ", CannedReplyEventLogEntityBase.TableName );

			// Deleted events skip the join and the IsDeleted filter, so their rows count even
			// without a live reply; for other events the inner join drops log rows with no
			// matching reply.
			if ( eventType != EventTypeEntity.EventTypes.CannedReply_Deleted )
				inputs.CurrentQuery.AppendFormat( "inner join {0} CR on EL.CannedReplyID = CR.CannedReplyID ", CannedReplyEntityBase.TableName );

			// Only @ET is added here, so @dtStart and @dtEnd must reach CurrentParameters
			// elsewhere.
			inputs.CurrentQuery.Append( "where EL.EventDateUTC between @dtStart and @dtEnd and EventTypeID = @ET " );
			inputs.CurrentParameters.Add( new SqlParameter( "@ET", (int)eventType ) );

			if ( eventType != EventTypeEntity.EventTypes.CannedReply_Deleted )
				inputs.CurrentQuery.Append( "and CR.IsDeleted = 0 " );

			QueriesBase.AddCommonWhereAndGroupBy( inputs );
		}

		#endregion
	}
}
