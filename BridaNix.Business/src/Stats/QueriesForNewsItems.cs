/*
 * Builds SQL count statements for news item stats, each appended to inputs.CurrentQuery. Event
 * counts go through QueryEventLogCount, which reads the news event log for one event type, while
 * the visitor and hit queries read the news view log and filter on click date. Every method ends
 * by passing inputs on to QueriesBase.AddCommonWhereAndGroupBy, so any field names it needs are
 * set on inputs beforehand.
 */
namespace BridaNix.Business.Stats
{
	using System.Data.SqlClient;

	using BridaNix.Data;
	using BridaNix.Data.HelperClasses;
	using BridaNix.Data.Enums;
	using BridaNix.Data.Caching;

	static class QueriesForNewsItems
	{
		#region Query Methods

		internal static void DistinctNewsItemsAddedQuery( QueryInput inputs )
		{
			QueryEventLogCount( inputs, EventTypeEntity.EventTypes.News_Created, "EL.NewsItemID" );
		}

		internal static void DistinctNewsItemsEditedQuery( QueryInput inputs )
		{
			QueryEventLogCount( inputs, EventTypeEntity.EventTypes.News_Modified, "EL.NewsItemID" );
		}

		internal static void DistinctNewsItemsFlaggedQuery( QueryInput inputs )
		{
			QueryEventLogCount( inputs, EventTypeEntity.EventTypes.News_FlaggedForReview, "EL.NewsItemID" );
		}

		internal static void DistinctNewsItemsReviewedQuery( QueryInput inputs )
		{
			QueryEventLogCount( inputs, EventTypeEntity.EventTypes.News_Reviewed, "EL.NewsItemID" );
		}

		internal static void DistinctNewsItemsDeletedQuery( QueryInput inputs )
		{
			QueryEventLogCount( inputs, EventTypeEntity.EventTypes.News_Deleted, "EL.NewsItemID" );
		}

		/// <summary>
		/// Counts distinct tracking cookies, so repeat clicks from one cookie count once: a cookie
		/// clicking twice gives 1 here and 2 in NewsItemHitsQuery.
		/// </summary>
		internal static void NewsItemVisitorsQuery( QueryInput inputs )
		{
			// Only DateField is set; the department, group and user field names keep whatever
			// inputs already held.
			inputs.DateField = "EL.DateClickUTC";

			inputs.CurrentQuery.Append( "select " );

			if ( inputs.Select.Length > 0 )
				inputs.CurrentQuery.AppendFormat( "{0}, ", inputs.Select );

			inputs.CurrentQuery.Append( "count(distinct EL.UserTrackingCookieID) as resultValue " );

			inputs.CurrentQuery.AppendFormat( "from {0} EL ", NewsViewLogEntityBase.TableName );
			inputs.CurrentQuery.AppendFormat( "inner join {0} NI on EL.NewsItemID = NI.NewsItemID ", NewsItemEntityBase.TableName );

			// No @ET parameter is added, since the view log is not filtered by event type; the
			// inner join with NI.IsDeleted = 0 leaves out clicks on deleted or missing items.
			inputs.CurrentQuery.Append( "where EL.DateClickUTC between @dtStart and @dtEnd and NI.IsDeleted = 0 " );

			QueriesBase.AddCommonWhereAndGroupBy( inputs );
		}

		internal static void NewsItemHitsQuery( QueryInput inputs )
		{
			inputs.DateField = "EL.DateClickUTC";

			inputs.CurrentQuery.Append( "select " );

			if ( inputs.Select.Length > 0 )
				inputs.CurrentQuery.AppendFormat( "{0}, ", inputs.Select );

			// count(*) counts every click row, including repeats from the same visitor.
			inputs.CurrentQuery.Append( "count(*) as resultValue " );

			inputs.CurrentQuery.AppendFormat( "from {0} EL ", NewsViewLogEntityBase.TableName );
			inputs.CurrentQuery.AppendFormat( "inner join {0} NI on EL.NewsItemID = NI.NewsItemID ", NewsItemEntityBase.TableName );

			inputs.CurrentQuery.Append( "where EL.DateClickUTC between @dtStart and @dtEnd and NI.IsDeleted = 0 " );

			QueriesBase.AddCommonWhereAndGroupBy( inputs );
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// A null or empty distinctID gives count(*); otherwise distinctID is written into the SQL
		/// as is, and each caller here passes a literal column name.
		/// </summary>
		private static void QueryEventLogCount( QueryInput inputs, EventTypeEntity.EventTypes eventType, string distinctID )
		{
			inputs.DepartmentIDField = "EL.DepartmentID";
			inputs.GroupIDField = "EL.GroupID";
			inputs.UserIDField = "EL.UserIDTakingAction";
			inputs.DateField = "EL.EventDateUTC";

			inputs.CurrentQuery.Append( "select " );

			if ( inputs.Select.Length > 0 )
				inputs.CurrentQuery.AppendFormat( "{0}, ", inputs.Select );

			if ( string.IsNullOrEmpty( distinctID ) )
				inputs.CurrentQuery.Append( "count(*) as resultValue " );
			else
				inputs.CurrentQuery.AppendFormat( "count(distinct {0}) as resultValue ", distinctID );

			inputs.CurrentQuery.AppendFormat( "from {0} EL ", NewsEventLogEntityBase.TableName );

			// News_Deleted skips the join and the IsDeleted filter so those events still count;
			// for other events the inner join drops log rows whose item row is missing.
			if ( eventType != EventTypeEntity.EventTypes.News_Deleted )
				inputs.CurrentQuery.AppendFormat( "inner join {0} NI on EL.NewsItemID = NI.NewsItemID ", NewsItemEntityBase.TableName );

			// Only @ET is added here; @dtStart and @dtEnd must reach CurrentParameters elsewhere.
			inputs.CurrentQuery.Append( "where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET " );
			inputs.CurrentParameters.Add( new SqlParameter( "@ET", (int)eventType ) );

			if ( eventType != EventTypeEntity.EventTypes.News_Deleted )
				inputs.CurrentQuery.Append( "and NI.IsDeleted = 0 " );

			
			QueriesBase.AddCommonWhereAndGroupBy( inputs );
		}

		#endregion
	}
}
