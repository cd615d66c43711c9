/*
 * Holds the filters, time zone, grouping view and column names for one stats query, plus the
 * StringBuilder and parameter list that query methods append to. Query methods set the column name
 * properties, after which Select and GroupBy pick SQL Server or MySQL syntax from
 * DataLayerGenerator_Settings.type and build the column list for View from those names. Date views
 * shift the stored UTC column by MinuteOffsetFromUtc so buckets follow TZ. ResetForQuery must run
 * between queries on the same instance, since the builder and list only grow.
 */
using System;
using System.Text;
using BridaNix.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using EvbeDex.Common.TimeZone;
using System.Globalization;

namespace BridaNix.Business.Stats
{
	/// <summary>
	/// Input structure for runtime query creation
	/// </summary>
	public class QueryInput
	{
		/// <summary>
		/// Sets up inputs to a default of no filtering
		/// </summary>
		/// <param name="view">Query view for the input</param>
		public QueryInput(QueryView view)
		{
			// View is set before ResetForQuery, and the reset leaves View alone, so one instance
			// keeps its view across queries.
			View = view;
			ResetForQuery();
		}
		/// <summary>
		/// Leaves CurrentQuery and CurrentParameters null, unlike the public constructor.
		/// </summary>
		private QueryInput() { }

		/// <summary>
		/// Query view
		/// </summary>
		public QueryView View { get; set; }

		/// <summary>
		/// Start date in utc time
		/// </summary>
		public DateTime? StartUtc { get; set; }

		/// <summary>
		/// End date in utc time
		/// </summary>
		public DateTime? EndUtc { get; set; }

		/// <summary>
		/// Department id for filtering
		/// </summary>
		public int? DepartmentID { get; set; }

		/// <summary>
		/// Group id for filtering
		/// </summary>
		public int? GroupID { get; set; }

		/// <summary>
		/// User id for filtering
		/// </summary>
		public int? UserID { get; set; }

		/// <summary>
		/// Custom field definition id for filtering
		/// </summary>
		public int? CustomFieldID { get; set; }

		/// <summary>
		/// Survey id for filtering
		/// </summary>
		public int? SurveyID { get; set; }

		/// <summary>
		/// Department id field
		/// </summary>
		public string DepartmentIDField { get; set; }

		/// <summary>
		/// Survey id field
		/// </summary>
		public string SurveyIDField { get; set; }

		/// <summary>
		/// Group id field
		/// </summary>
		public string GroupIDField { get; set; }

		/// <summary>
		/// User id field
		/// </summary>
		public string UserIDField { get; set; }

		/// <summary>
		/// Custom field value field
		/// </summary>
		public string CustomFieldValueField { get; set; }

		/// <summary>
		/// Date field
		/// </summary>
		public string DateField { get; set; }

		/// <summary>
		/// Offset in minutes from utc
		/// </summary>
		public int MinuteOffsetFromUtc
		{
			// Recomputed on every read from the current time, so one offset applies to every row
			// in the range, whatever the offset was when each event happened.
			get
			{
				var utcNow = DateTime.UtcNow;
				var localNow = TZ.ConvertFromUtc(utcNow);
				// The cast applies to TotalMinutes before the sign flip; for a zone two hours
				// ahead, utcNow - localNow is -120 minutes and the result is 120, while a zone
				// five hours behind gives -300.
				return (int)(utcNow - localNow).TotalMinutes * -1;
			}
		}

		/// <summary>
		/// Timezone to use with query
		/// </summary>
		public EvbeDex.Common.TimeZone.TimeZoneInfo TZ { get; set; }

		/// <summary>
		/// Group by portion of the query
		/// </summary>
		public string GroupBy
		{
			get
			{
				// The dialect comes from the global setting, not from this instance; any other
				// database type yields an empty GroupBy.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					return GetMySQLGroupBy();
				else
					if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
						return GetMSSQLGroupBy();
				return string.Empty;
			}
		}

		/// <summary>
		/// Select portion of the query
		/// </summary>
		public string Select
		{
			get
			{
				// Mirrors GroupBy; an empty result makes the query methods select only
				// resultValue.
				if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect)
					return GetMySQLSelect();
				else
					if (DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.SqlServer)
						return GetMSSQLSelect();
				return string.Empty;
			}
		}

		#region Sql generator

		/// <summary>
		/// Get MSSQL group by portion of the query
		/// </summary>
		/// <returns>Group by portion</returns>
		private string GetMSSQLGroupBy()
		{
			// Each case returns the expressions GetMSSQLSelect selects for the same view, without
			// aliases; SQL Server requires each non-aggregated select expression to appear in
			// GROUP BY, so a change to one must be matched in the other.
			switch (View)
			{
				case QueryView.ByDepartment: return DepartmentIDField;
				case QueryView.ByGroup: return DepartmentIDField + ", " + GroupIDField;
				case QueryView.ByUser: return UserIDField;
				case QueryView.ByUserWithGroup: return DepartmentIDField + ", " + GroupIDField + ", " + UserIDField;
				// dateadd moves the UTC value by the offset before datepart, so an event at 23:30
				// UTC with offset 120 becomes 01:30 and lands in the next day, hour 1.
				// InvariantCulture writes a negative offset with a plain minus sign whatever the
				// thread culture.
				case QueryView.ByHour: return string.Format(CultureInfo.InvariantCulture, "datepart(year,dateadd(mi, {0}, {1})),datepart(month,dateadd(mi, {0}, {1})), datepart(day,dateadd(mi, {0}, {1})),datepart(hour,dateadd(mi, {0}, {1}))", MinuteOffsetFromUtc, DateField);
				case QueryView.ByHourOfDay: return string.Format(CultureInfo.InvariantCulture, "datepart(hour,dateadd(mi, {0}, {1}))", MinuteOffsetFromUtc, DateField);
				case QueryView.ByDay:
				// ByDay and ByWeek share day-level buckets; no week number is produced here.
				case QueryView.ByWeek: return string.Format(CultureInfo.InvariantCulture, "datepart(year,dateadd(mi, {0}, {1})),datepart(month,dateadd(mi, {0}, {1})), datepart(day,dateadd(mi, {0}, {1}))", MinuteOffsetFromUtc, DateField);
				// weekday numbering depends on the server's DATEFIRST setting.
				case QueryView.ByDayOfWeek: return string.Format(CultureInfo.InvariantCulture, "datepart(weekday,dateadd(mi, {0}, {1}))", MinuteOffsetFromUtc, DateField);
				case QueryView.ByMonth: return string.Format(CultureInfo.InvariantCulture, "datepart(year,dateadd(mi, {0}, {1})),datepart(month,dateadd(mi, {0}, {1}))", MinuteOffsetFromUtc, DateField);
				case QueryView.ByMonthOfYear: return string.Format(CultureInfo.InvariantCulture, "datepart(month,dateadd(mi, {0}, {1}))", MinuteOffsetFromUtc, DateField);
				// ByQuarter groups by year and month, the same as ByMonth.
				case QueryView.ByQuarter: return string.Format(CultureInfo.InvariantCulture, "datepart(year,dateadd(mi, {0}, {1})),datepart(month,dateadd(mi, {0}, {1}))", MinuteOffsetFromUtc, DateField);
				// Groups by the custom field value column, DataContent unless a query method
				// changes it.
				case QueryView.ByCustomField: return CustomFieldValueField;
				// Views not listed get no grouping.
				default: return string.Empty; ;
			}
		}

		/// <summary>
		/// Get MSSQL select portion of the query
		/// </summary>
		/// <returns>Select portion</returns>
		private string GetMSSQLSelect()
		{
			switch (View)
			{
				// Aliases give fixed result column names whatever expression the field properties
				// hold, so EL.DepartmentID comes back as DepartmentID.
				case QueryView.ByDepartment: return DepartmentIDField + " as DepartmentID";
				case QueryView.ByGroup: return DepartmentIDField + " as DepartmentID, " + GroupIDField + " as GroupID";
				case QueryView.ByUser: return UserIDField + " as UserID";
				case QueryView.ByUserWithGroup: return DepartmentIDField + " as DepartmentID, " + GroupIDField + " as GroupID, " + UserIDField + " as UserID";
				// Same expressions as the ByHour grouping, aliased TheYear, TheMonth, TheDay and
				// TheHour.
				case QueryView.ByHour: return string.Format(CultureInfo.InvariantCulture, "datepart(year,dateadd(mi, {0}, {1})) as TheYear,datepart(month,dateadd(mi, {0}, {1})) as TheMonth, datepart(day,dateadd(mi, {0}, {1})) as TheDay,datepart(hour,dateadd(mi, {0}, {1})) as TheHour", MinuteOffsetFromUtc, DateField);
				case QueryView.ByHourOfDay: return string.Format(CultureInfo.InvariantCulture, "datepart(hour,dateadd(mi, {0}, {1})) as TheHour", MinuteOffsetFromUtc, DateField);
				case QueryView.ByDay:
				case QueryView.ByWeek: return string.Format(CultureInfo.InvariantCulture, "datepart(year,dateadd(mi, {0}, {1})) as TheYear,datepart(month,dateadd(mi, {0}, {1})) as TheMonth, datepart(day,dateadd(mi, {0}, {1})) as TheDay", MinuteOffsetFromUtc, DateField);
				case QueryView.ByDayOfWeek: return string.Format(CultureInfo.InvariantCulture, "datepart(weekday,dateadd(mi, {0}, {1})) as TheDayOfWeek", MinuteOffsetFromUtc, DateField);
				case QueryView.ByMonth: return string.Format(CultureInfo.InvariantCulture, "datepart(year,dateadd(mi, {0}, {1})) as TheYear,datepart(month,dateadd(mi, {0}, {1})) as TheMonth", MinuteOffsetFromUtc, DateField);
				case QueryView.ByMonthOfYear: return string.Format(CultureInfo.InvariantCulture, "datepart(month,dateadd(mi, {0}, {1})) as TheMonth", MinuteOffsetFromUtc, DateField);
				case QueryView.ByQuarter: return string.Format(CultureInfo.InvariantCulture, "datepart(year,dateadd(mi, {0}, {1})) as TheYear,datepart(month,dateadd(mi, {0}, {1})) as TheMonth", MinuteOffsetFromUtc, DateField);
				case QueryView.ByCustomField: return CustomFieldValueField + " as DataContent";
				default: return string.Empty;
			}
		}

		/// <summary>
		/// Get mysql group by part of query
		/// </summary>
		/// <returns>Group by portion</returns>
		private string GetMySQLGroupBy()
		{
			// MySQL counterpart of GetMSSQLGroupBy; it must stay in step with GetMySQLSelect in
			// the same way.
			switch (View)
			{
				case QueryView.ByDepartment: return DepartmentIDField;
				case QueryView.ByGroup: return DepartmentIDField + ", " + GroupIDField;
				case QueryView.ByUser: return UserIDField;
				case QueryView.ByUserWithGroup: return DepartmentIDField + ", " + GroupIDField + ", " + UserIDField;
				// date_add shifts by the offset first; date_format returns zero-padded strings
				// such as '09' rather than numbers.
				case QueryView.ByHour: return string.Format(CultureInfo.InvariantCulture, "date_format(date_add({1}, interval {0} minute),'%Y'), date_format(date_add({1}, interval {0} minute),'%m'), date_format(date_add({1}, interval {0} minute),'%d'), date_format(date_add({1}, interval {0} minute),'%H')", MinuteOffsetFromUtc, DateField);
				case QueryView.ByHourOfDay: return string.Format(CultureInfo.InvariantCulture, "date_format(date_add({1}, interval {0} minute),'%H')", MinuteOffsetFromUtc, DateField);
				case QueryView.ByDay:
				case QueryView.ByWeek: return string.Format(CultureInfo.InvariantCulture, "date_format(date_add({1}, interval {0} minute),'%Y'), date_format(date_add({1}, interval {0} minute),'%m'), date_format(date_add({1}, interval {0} minute),'%d')", MinuteOffsetFromUtc, DateField);
				// dayofweek numbers Sunday as 1, as SQL Server weekday does with the default
				// DATEFIRST.
				case QueryView.ByDayOfWeek: return string.Format(CultureInfo.InvariantCulture, "dayofweek(date_add({1}, interval {0} minute))", MinuteOffsetFromUtc, DateField);
				case QueryView.ByMonth: return string.Format(CultureInfo.InvariantCulture, "date_format(date_add({1}, interval {0} minute),'%Y'), date_format(date_add({1}, interval {0} minute),'%m')", MinuteOffsetFromUtc, DateField);
				case QueryView.ByMonthOfYear: return string.Format(CultureInfo.InvariantCulture, "date_format(date_add({1}, interval {0} minute),'%m')", MinuteOffsetFromUtc, DateField);
				case QueryView.ByQuarter: return string.Format(CultureInfo.InvariantCulture, "date_format(date_add({1}, interval {0} minute),'%Y'), date_format(date_add({1}, interval {0} minute),'%m')", MinuteOffsetFromUtc, DateField);
				case QueryView.ByCustomField: return CustomFieldValueField;
				default: return string.Empty; ;
			}
		}

		/// <summary>
		/// Get mysql select portion of the query
		/// </summary>
		/// <returns>Select portion</returns>
		private string GetMySQLSelect()
		{
			// Expressions match GetMySQLGroupBy case for case and use the same aliases as
			// GetMSSQLSelect.
			switch (View)
			{
				case QueryView.ByDepartment: return DepartmentIDField + " as DepartmentID";
				case QueryView.ByGroup: return DepartmentIDField + " as DepartmentID, " + GroupIDField + " as GroupID";
				case QueryView.ByUser: return UserIDField + " as UserID";
				case QueryView.ByUserWithGroup: return DepartmentIDField + " as DepartmentID, " + GroupIDField + " as GroupID, " + UserIDField + " as UserID";
				case QueryView.ByHour: return string.Format(CultureInfo.InvariantCulture, "date_format(date_add({1}, interval {0} minute),'%Y') as TheYear, date_format(date_add({1}, interval {0} minute),'%m') as TheMonth, date_format(date_add({1}, interval {0} minute),'%d') as TheDay, date_format(date_add({1}, interval {0} minute),'%H') as TheHour", MinuteOffsetFromUtc, DateField);
				case QueryView.ByHourOfDay: return string.Format(CultureInfo.InvariantCulture, "date_format(date_add({1}, interval {0} minute),'%H') as TheHour", MinuteOffsetFromUtc, DateField);
				case QueryView.ByDay:
				case QueryView.ByWeek: return string.Format(CultureInfo.InvariantCulture, "date_format(date_add({1}, interval {0} minute),'%Y') as TheYear, date_format(date_add({1}, interval {0} minute),'%m') as TheMonth, date_format(date_add({1}, interval {0} minute),'%d') as TheDay", MinuteOffsetFromUtc, DateField);
				// dayofweek returns a number, unlike the date_format columns, which are strings.
				case QueryView.ByDayOfWeek: return string.Format(CultureInfo.InvariantCulture, "dayofweek(date_add({1}, interval {0} minute)) as TheDayOfWeek", MinuteOffsetFromUtc, DateField);
				case QueryView.ByMonth: return string.Format(CultureInfo.InvariantCulture, "date_format(date_add({1}, interval {0} minute),'%Y') as TheYear, date_format(date_add({1}, interval {0} minute),'%m') as TheMonth", MinuteOffsetFromUtc, DateField);
				case QueryView.ByMonthOfYear: return string.Format(CultureInfo.InvariantCulture, "date_format(date_add({1}, interval {0} minute),'%m') as TheMonth", MinuteOffsetFromUtc, DateField);
				case QueryView.ByQuarter: return string.Format(CultureInfo.InvariantCulture, "date_format(date_add({1}, interval {0} minute),'%Y') as TheYear, date_format(date_add({1}, interval {0} minute),'%m') as TheMonth", MinuteOffsetFromUtc, DateField);
				case QueryView.ByCustomField: return CustomFieldValueField + " as DataContent";
				default: return string.Empty; ;
			}
		}
		#endregion

		#region Internal members

		/// <summary>
		/// Query to use
		/// </summary>
		public StringBuilder CurrentQuery { get; set; }

		/// <summary>
		/// Parameters to use
		/// </summary>
		public List<SqlParameter> CurrentParameters { get; set; }

		#endregion

		#region Reset
		/// <summary>
		/// Resets members for reuse
		/// </summary>
		public void ResetForQuery()
		{
			// A new builder and list are created, so the previous query's text and parameters are
			// not carried over; without a reset, a second query method would append after the
			// first and add @ET twice.
			CurrentQuery = new StringBuilder();
			CurrentParameters = new List<SqlParameter>();
			DepartmentIDField = "DepartmentID";
			GroupIDField = "GroupID";
			UserIDField = "UserID";
			// DateField stays empty until a query method sets it, so date views need a query
			// method to set it before Select or GroupBy is read.
			DateField = string.Empty;
			// DataContent is also the alias that GetMSSQLSelect and GetMySQLSelect give the custom
			// field column.
			CustomFieldValueField = "DataContent";
		}
		#endregion
	}
}
