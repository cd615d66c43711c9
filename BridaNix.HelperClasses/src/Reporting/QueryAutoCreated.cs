/*
 * Builds a report DataTable from the report definition, then fills its stat columns by querying
 * summary statistics and summing each returned value into a row. AutoCreatedTable turns the
 * GroupBy text into a QueryView and a trend flag, copies the date range and filters into a
 * QueryInput, then queries once per recognised stat column. Each value goes through
 * FindAndInsertRowTrend (one row per date) or FindAndInsertRow (one row per entity or custom-field
 * key), then AddStat or AddTimeSpanStat. GroupRowPointerData keeps the table and its lookup
 * dictionaries together, so a key seen in one column reuses the same row in later columns.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using EvbeDex.ReportEngine;
using BridaNix.Business.Stats;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Reporting
{
	///<summary>
	/// Creates a table from auto defined queries
	///</summary>
	public class QueryAutoCreated : QueryBase
	{
		///<summary>
		/// Query Information for grouped by rows
		///</summary>
		public class GroupRowPointerData
		{
			/// <summary>
			/// Data table for the query
			/// </summary>
			public DataTable DT;
			/// <summary>
			/// Dictionary of stat type to columns
			/// </summary>
			public Dictionary<string, DataRow> RowsByKey = new Dictionary<string, DataRow>();
			/// <summary>
			/// Dictionary of date times to columns
			/// </summary>
			public Dictionary<DateTime, DataRow> RowsTrend = new Dictionary<DateTime, DataRow>();
		}

		/// <summary>
		/// Returns the row for the value's grouping key, creating and registering it on first
		/// sight. For ByGroup with department 3 and group 7 the key is "3|7"; ByUserWithGroup
		/// appends the user, giving "3|7|12". Null IDs become 0, so they share a row with ID 0, and
		/// views not listed here leave the key empty so all their values share one row.
		/// </summary>
		static DataRow FindAndInsertRow(GroupRowPointerData data, StatValue value, QueryInput input)
		{
			DataRow dr;
			string key = "";
			switch (input.View)
			{
				case QueryView.ByDepartment:
					key = value.DepartmentID.GetValueOrDefault().ToString();
					break;
				case QueryView.ByGroup:
					key = value.DepartmentID.GetValueOrDefault() + "|" + value.GroupID.GetValueOrDefault();
					break;
				case QueryView.ByUser:
					key = value.UserID.GetValueOrDefault().ToString();
					break;
				case QueryView.ByUserWithGroup:
					key = value.DepartmentID.GetValueOrDefault() + "|" + value.GroupID.GetValueOrDefault() + "|" + value.UserID.GetValueOrDefault();
					break;
				case QueryView.ByCustomField:
					key = value.CustomFieldValue.Trim();
					break;
				default:
					break;
			}

			if (!data.RowsByKey.TryGetValue(key, out dr))
			{
				dr = data.DT.NewRow();
				// A new row only gets its label column filled; ByUserWithGroup rows get no label
				// here.
				switch (input.View)
				{
					case QueryView.ByDepartment:
						// A null ID is read as zero here, matching the key above.
						DepartmentEntity dept = Data.Caching.DepartmentCache.Get(value.DepartmentID.GetValueOrDefault());
						if (dept != null)
							dr["Department"] = dept.NameForReports;
						break;
					case QueryView.ByGroup:
						GroupEntity group = Data.Caching.GroupCache.Get(value.GroupID.Value);
						if (group != null)
							dr["Group"] = group.NameForReports;
						break;
					case QueryView.ByUser:
						UserEntity user = Data.Caching.UserCache.GetByUserID(value.UserID.Value);
						if (user != null)
							dr["User"] = user.NameForReports;
						break;
					case QueryView.ByCustomField:
						dr["CustomFieldValue"] = value.CustomFieldValue.Trim();
						break;
					case QueryView.ByUserWithGroup:
						break;
					default:
						break;
				}
				// The row is added to the table and the dictionary together so later columns find
				// it again.
				data.DT.Rows.Add(dr);
				data.RowsByKey[key] = dr;
			}
			return dr;
		}

		/// <summary>
		/// Adds the value into the column, replacing DBNull with the first value; the stored value
		/// is read back as a double.
		/// </summary>
		static void AddStat(DataRow dr, StatValue value, string colName)
		{
			if (dr[colName] == DBNull.Value)
				dr[colName] = value.Value;
			else
				dr[colName] = (double)dr[colName] + value.Value;
		}

		/// <summary>
		/// Treats the stat value as seconds, truncated to a whole number, so 90.7 adds 1 minute 30
		/// seconds to the running duration.
		/// </summary>
		static void AddTimeSpanStat(DataRow dr, StatValue value, string colName)
		{
			if (dr[colName] == DBNull.Value)
				dr[colName] = new TimeSpan(0, 0, (int)value.Value);
			else
				dr[colName] = (TimeSpan)dr[colName] + new TimeSpan(0, 0, (int)value.Value);
		}

		/// <summary>
		/// Trend rows are keyed by the value's Date alone, giving one row per date shared across
		/// all columns; the date is written into the column named for the current view.
		/// </summary>
		static DataRow FindAndInsertRowTrend(GroupRowPointerData data, StatValue value, QueryInput input)
		{
			DataRow dr;
			if (data.RowsTrend.TryGetValue(value.Date, out dr))
				return dr;
			dr = data.DT.NewRow();

			switch (input.View)
			{
				case QueryView.ByDay:
					dr["Daily"] = value.Date;
					break;
				case QueryView.ByDayOfWeek:
					dr["DayWeek"] = value.Date;
					break;
				case QueryView.ByHour:
					dr["Hourly"] = value.Date;
					break;
				case QueryView.ByHourOfDay:
					dr["HourDay"] = value.Date;
					break;
				case QueryView.ByMonth:
					dr["Monthly"] = value.Date;
					break;
				case QueryView.ByMonthOfYear:
					dr["MonthYear"] = value.Date;
					break;
				case QueryView.ByQuarter:
					dr["Quarterly"] = value.Date;
					break;
				case QueryView.ByWeek:
					dr["Weekly"] = value.Date;
					break;
				default:
					break;
			}

			data.DT.Rows.Add(dr);
			data.RowsTrend[value.Date] = dr;

			return dr;
		}

		///<summary>
		/// Query Routine to send to Report Engine
		///</summary>
		public static DataTable AutoCreatedTable(ReportConsoleEventArgs e, ReportQueryEventArgs args)
		{
			// This is the routine that gets called by the report engine to create a "AutoCreated" query table
			bool isTrend = false;
			// ByGroup is the view used when GroupBy is null or its first part matches no case;
			// isTrend then stays false.
			QueryInput input = new QueryInput(QueryView.ByGroup);
			input.TZ = e.TimeZone; // Pass TimeZone through from report eventargs
			if (e.GroupBy != null)
			{
				// Only the lowercased text before the first "|" picks the view.
				switch (e.GroupBy.ToLowerInvariant().Split(new char[] { '|' })[0])
				{
					case "daily":
						input.View = QueryView.ByDay;
						isTrend = true;
						break;
					case "dayweek":
						input.View = QueryView.ByDayOfWeek;
						isTrend = true;
						break;
					case "hourly":
						input.View = QueryView.ByHour;
						isTrend = true;
						break;
					case "hourday":
						input.View = QueryView.ByHourOfDay;
						isTrend = true;
						break;
					case "monthly":
						input.View = QueryView.ByMonth;
						isTrend = true;
						break;
					case "monthyear":
						input.View = QueryView.ByMonthOfYear;
						isTrend = true;
						break;
					case "quarterly":
						input.View = QueryView.ByQuarter;
						isTrend = true;
						break;
					case "weekly":
						input.View = QueryView.ByWeek;
						isTrend = true;
						break;
					case "department":
						input.View = QueryView.ByDepartment;
						isTrend = false;
						break;
					case "group":
						input.View = QueryView.ByGroup;
						isTrend = false;
						break;
					case "user":
						input.View = QueryView.ByUser;
						isTrend = false;
						break;
					case "customfieldvalue":
						input.View = QueryView.ByCustomField;
						int customFieldID;
						// A GroupBy such as "customfieldvalue|42" selects field 42; without a
						// parsable second part the event's own CustomFieldID is used.
						if (e.GroupBy.Contains("|") && Int32.TryParse(e.GroupBy.ToLowerInvariant().Split(new char[] { '|' })[1], out customFieldID))
							input.CustomFieldID = customFieldID;
						else
							input.CustomFieldID = e.CustomFieldID;
						isTrend = false;
						break;
				}
			}

			input.StartUtc = e.StartDateUTC;
			input.EndUtc = e.EndDateUTC;
			// A filter ID of 0 leaves that filter unset.
			if (e.FilterDepartmentID != 0)
				input.DepartmentID = e.FilterDepartmentID;
			if (e.FilterGroupID != 0)
				input.GroupID = e.FilterGroupID;
			if (e.FilterUserID != 0)
				input.UserID = e.FilterUserID;

			DataTable dt = ReportingEngine.BuildDataTable(args.DataReport.UsedDefinition, e.StartDate, e.EndDate);

			// The sort is applied to DefaultView only, using the first GroupBy part with its
			// original case; row order in dt is unchanged.
			if (!isTrend && e.GroupBy != null)
				dt.DefaultView.Sort = e.GroupBy.Split(new char[] { '|' })[0];

			// Get our initial data structure
			GroupRowPointerData grd = new QueryAutoCreated.GroupRowPointerData();
			// For trend views, rows the definition already put in the table are indexed by the
			// date in the column named exactly GroupBy, so stats merge into them instead of adding
			// duplicate dates.
			grd.DT = dt;
			// Update it to know what's already in it.
			if (isTrend)
				foreach (DataRow dr in grd.DT.Rows)
					grd.RowsTrend[Convert.ToDateTime(dr[e.GroupBy])] = dr;

			// go thru all the columns and gather up information
			foreach (DataColumn dc in dt.Columns)
			{
				// The input is reset before each column's query.
				input.ResetForQuery();
				try
				{
					var statType = SummaryStatItems.StatTypeFromColumnName(dc.ColumnName);
					if (statType.HasValue)
					{
						var statTypeVal = statType.Value;
						// TotalCost is not queried; it becomes a computed column adding the two
						// cost columns.
						if (statTypeVal == SummaryStatType.TotalCost)
							dc.Expression = "[TicketCost] + [ChatCost]";
						else
						foreach (StatValue sv in SummaryStatItems.QueryStat(statType.Value, input))
						{
							// For these four views, values dated before the start date or after
							// the end date are skipped.
							if (input.View == QueryView.ByDay || input.View == QueryView.ByHour
								|| input.View == QueryView.ByWeek || input.View == QueryView.ByMonth)
							{
								if (sv.Date < e.StartDate.Date)
									continue;
								if (sv.Date.Date > e.EndDate.Date)
									continue;
							}

							if (isTrend)
							{
								DataRow dr = FindAndInsertRowTrend(grd, sv, input);
								// TimeSpan columns accumulate as durations, every other column as
								// doubles.
								if (dc.DataType == typeof(TimeSpan))
									AddTimeSpanStat(dr, sv, dc.ColumnName);
								else
									AddStat(dr, sv, dc.ColumnName);
							}
							else
							{
								DataRow dr = FindAndInsertRow(grd, sv, input);
								if (dc.DataType == typeof(TimeSpan))
									AddTimeSpanStat(dr, sv, dc.ColumnName);
								else
									AddStat(dr, sv, dc.ColumnName);
							}
						}
					}
				}
				catch (Exception eX)
				{
					// A failure in one column is reported and the loop moves on, so that column
					// may be left partly filled or empty.
					ProblemHandler.ReportProblem(eX, "Reporting problem in Column " + dc.ColumnName, true, false);
				}

			}

			// The same table passed to the dictionaries is returned, now filled with the summed
			// values.
			return dt;
		}
	}
}
