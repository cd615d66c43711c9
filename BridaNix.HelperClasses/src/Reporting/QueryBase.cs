/*
 * Helpers that derived report queries use to build histogram rows, one for each date bucket.
 * InitializeHistogram indexes the existing DataTable rows by their bucket date. The select and
 * group-by builders emit matching SQL Server or MySQL expressions that shift the date column into
 * the report's time zone and split it into year, month, day and hour parts. FindHistogramRow then
 * rebuilds a bucket date from those parts in each result row and returns the indexed DataRow, and
 * AddDoubleColumn sums values into that row. The alias names theyear, themonth, theday and thehour
 * tie the SQL builders to FindHistogramRow.
 */
using System.Data;

using System;
using System.Collections.Generic;

using EvbeDex.ReportEngine.Definition;

namespace BridaNix.HelperClasses.Reporting
{
	public class QueryBase
	{
		/// <summary>
		/// RowPtrs is empty until InitializeHistogram has filled it, so that call comes before any
		/// FindHistogramRow call.
		/// </summary>
		protected class HistogramRowData
		{
			public ReportConsoleEventArgs Args = null;
			public ReportDefinition Definition = null;
			public DataTable DT = null;
			public Dictionary<DateTime, DataRow> RowPtrs = null;
		}

		protected static void InitializeHistogram(HistogramRowData rowData)
		{
			rowData.RowPtrs = new Dictionary<DateTime, DataRow>();
			// With no GroupBy the dictionary stays empty, and FindHistogramRow returns null as
			// well.
			if (rowData.Args.GroupBy == null)
				return;

			switch (rowData.Args.GroupBy.ToLowerInvariant())
			{
				case "hourly":
				case "hourday":
				case "daily":
				case "dayweek":
				case "weekly":
				case "monthly":
				case "monthyear":
				case "quarterly":
					// The DataTable must hold a column named exactly like GroupBy whose values
					// convert to DateTime; when two rows share a date, the later row wins.
					foreach (DataRow row in rowData.DT.Rows)
						rowData.RowPtrs[Convert.ToDateTime(row[rowData.Args.GroupBy])] = row;

					break;
				default:
					break;
			}
		}

		protected static DataRow FindHistogramRow(HistogramRowData rowData, IDataReader reader)
		{
			if (rowData.Args.GroupBy == null)
				return null;

			DateTime dt;
			switch (rowData.Args.GroupBy.ToLowerInvariant())
			{
				case "hourly":
					// Hourly keys carry minutes and seconds of zero, so a table row keyed at, say,
					// 14:30 would never be matched.
					dt = new DateTime(Convert.ToInt32(reader["theyear"]), Convert.ToInt32(reader["themonth"]), Convert.ToInt32(reader["theday"]), Convert.ToInt32(reader["thehour"]), 0, 0);
					if (rowData.RowPtrs.ContainsKey(dt))
						return rowData.RowPtrs[dt];
					break;
				case "hourday":
					DateTime now = DateTime.Now;
					// hourday takes its date from today, so a row is found only when the table
					// keys use the current date with the bucket hour.
					dt = new DateTime(now.Year, DateTime.Now.Month, DateTime.Now.Day, Convert.ToInt32(reader["thehour"]), 0, 0);
					if (rowData.RowPtrs.ContainsKey(dt))
						return rowData.RowPtrs[dt];
					break;
				case "daily":
					dt = new DateTime(Convert.ToInt32(reader["theyear"]), Convert.ToInt32(reader["themonth"]), Convert.ToInt32(reader["theday"]));					
					if (rowData.RowPtrs.ContainsKey(dt))
						return rowData.RowPtrs[dt];
					break;
		        case "monthly":
					// Monthly buckets are keyed to day 1 of the month.
					dt = new DateTime(Convert.ToInt32(reader["theyear"]), Convert.ToInt32(reader["themonth"]), 1);
					if (rowData.RowPtrs.ContainsKey(dt))
						return rowData.RowPtrs[dt];
					break;
				case "monthyear":
					// monthyear has no year part, so the current year is used.
					dt = new DateTime(DateTime.Now.Year, Convert.ToInt32(reader["themonth"]), 1);
					if (rowData.RowPtrs.ContainsKey(dt))
						return rowData.RowPtrs[dt];
					break;
		        case "quarterly":
					// The month is rounded down to the first month of its quarter, e.g. month 8
					// gives (7/3)*3+1 = 7.
					dt = new DateTime(Convert.ToInt32(reader["theyear"]), (Convert.ToInt32(reader["themonth"]) - 1) / 3 * 3 + 1, 1);
					if (rowData.RowPtrs.ContainsKey(dt))
						return rowData.RowPtrs[dt];
					break;
				// This also covers dayweek and weekly: InitializeHistogram indexes them, but no
				// row is ever found for them here.
				default:
					break;
			}

			return null;
		}

		/// <summary>
		/// Builds the SQL Server select list whose aliases FindHistogramRow reads; with no GroupBy,
		/// or an unknown one, the plain column is returned.
		/// </summary>
		protected static string GetDatePartColumnsSelect(HistogramRowData rowData, string dateColumn)
		{
			if (rowData.Args.GroupBy == null)
				return dateColumn;

			DateTime utcDt = DateTime.UtcNow;
			DateTime localTime = rowData.Args.TimeZone.ConvertFromUtc(utcDt);
			// For a zone five hours behind UTC the local time is utc minus 5h, the difference is
			// 300 minutes, and the offset is -300. The offset is taken at the current moment, so
			// every row is shifted by today's offset even across a daylight-saving change.
			int offsetMinutes = -1 * (int)((utcDt - localTime).TotalMinutes);

			switch (rowData.Args.GroupBy.ToLowerInvariant())
			{
				case "hourly":
					return string.Format("datepart(year,dateadd(mi, {0}, {1})) as theyear," +
										 "datepart(month,dateadd(mi, {0}, {1})) as themonth, " +
										 "datepart(day,dateadd(mi, {0}, {1})) as theday," +
										 "datepart(hour,dateadd(mi, {0}, {1})) as thehour",
										 offsetMinutes, dateColumn);
				case "hourday":
					return string.Format("datepart(hour,dateadd(mi, {0}, {1})) as thehour",
										 offsetMinutes, dateColumn);
				case "daily":
					return string.Format("datepart(year,dateadd(mi, {0}, {1})) as theyear," +
										 "datepart(month,dateadd(mi, {0}, {1})) as themonth, " +
										 "datepart(day,dateadd(mi, {0}, {1})) as theday",
										 offsetMinutes, dateColumn);
				case "monthly":
					return string.Format("datepart(year,dateadd(mi, {0}, {1})) as theyear," +
										 "datepart(month,dateadd(mi, {0}, {1})) as themonth",
										 offsetMinutes, dateColumn);
				case "monthyear":
					return string.Format("datepart(month,dateadd(mi, {0}, {1})) as themonth",
										 offsetMinutes, dateColumn);
				// Quarterly selects year and month only; FindHistogramRow folds the month into its
				// quarter.
				case "quarterly":
					return string.Format("datepart(year,dateadd(mi, {0}, {1})) as theyear," +
										 "datepart(month,dateadd(mi, {0}, {1})) as themonth",
										 offsetMinutes, dateColumn);
				default:
					break;
			}

			return dateColumn;
		}

		/// <summary>
		/// date_format returns zero-padded text such as '07', which Convert.ToInt32 in
		/// FindHistogramRow turns back into a number.
		/// </summary>
		protected static string GetDatePartColumnsSelect_MySql(HistogramRowData rowData, string dateColumn)
		{
			if (rowData.Args.GroupBy == null)
				return dateColumn;

			DateTime utcDt = DateTime.UtcNow;
			DateTime localTime = rowData.Args.TimeZone.ConvertFromUtc(utcDt);
			int offsetMinutes = -1 * (int)((utcDt - localTime).TotalMinutes);

			switch (rowData.Args.GroupBy.ToLowerInvariant())
			{
				case "hourly":
					return string.Format("date_format(date_add({1}, interval {0} minute),'%Y') as theyear, " +
										 "date_format(date_add({1}, interval {0} minute),'%m') as themonth, " +
										 "date_format(date_add({1}, interval {0} minute),'%d') as theday, " +
										 "date_format(date_add({1}, interval {0} minute),'%H') as thehour",
										 offsetMinutes, dateColumn);
				case "hourday":
					return string.Format("date_format(date_add({1}, interval {0} minute),'%H') as thehour",
										 offsetMinutes, dateColumn);
				case "daily":
					return string.Format("date_format(date_add({1}, interval {0} minute),'%Y') as theyear, " +
										 "date_format(date_add({1}, interval {0} minute),'%m') as themonth, " +
										 "date_format(date_add({1}, interval {0} minute),'%d') as theday",
										 offsetMinutes, dateColumn);
				case "monthly":
					return string.Format("date_format(date_add({1}, interval {0} minute),'%Y') as theyear, " +
										 "date_format(date_add({1}, interval {0} minute),'%m') as themonth",
										 offsetMinutes, dateColumn);
				case "monthyear":
					return string.Format("date_format(date_add({1}, interval {0} minute),'%m') as themonth",
										 offsetMinutes, dateColumn);
				case "quarterly":
					return string.Format("date_format(date_add({1}, interval {0} minute),'%Y') as theyear, " +
										 "date_format(date_add({1}, interval {0} minute),'%m') as themonth",
										 offsetMinutes, dateColumn);
				default:
					break;
			}

			return dateColumn;
		}

		/// <summary>
		/// These are the select expressions without aliases, so the query returns exactly one row
		/// for each combination of parts that the select list exposes.
		/// </summary>
		protected static string GetDatePartColumnsGroupBy(HistogramRowData rowData, string dateColumn)
		{
			if (rowData.Args.GroupBy == null)
				return dateColumn;

			DateTime utcDt = DateTime.UtcNow;
			DateTime localTime = rowData.Args.TimeZone.ConvertFromUtc(utcDt);
			int offsetMinutes = -1 * (int)((utcDt - localTime).TotalMinutes);

			switch (rowData.Args.GroupBy.ToLowerInvariant())
			{
				case "hourly":
					return string.Format("datepart(year,dateadd(mi, {0}, {1})),datepart(month,dateadd(mi, {0}, {1})), " +
										 "datepart(day,dateadd(mi, {0}, {1})),datepart(hour,dateadd(mi, {0}, {1}))",
										 offsetMinutes, dateColumn);
				case "hourday":
					return string.Format("datepart(hour,dateadd(mi, {0}, {1}))",
										 offsetMinutes, dateColumn);
				case "daily":
					return string.Format("datepart(year,dateadd(mi, {0}, {1})),datepart(month,dateadd(mi, {0}, {1})), " +
										 "datepart(day,dateadd(mi, {0}, {1}))",
										 offsetMinutes, dateColumn);
				case "monthly":
					return string.Format("datepart(year,dateadd(mi, {0}, {1})),datepart(month,dateadd(mi, {0}, {1}))",
										 offsetMinutes, dateColumn);
				case "monthyear":
					return string.Format("datepart(month,dateadd(mi, {0}, {1}))",
										 offsetMinutes, dateColumn);
				case "quarterly":
					// Grouping is by month, so up to three result rows map to the same quarterly
					// DataRow; AddDoubleColumn sums them there.
					return string.Format("datepart(year,dateadd(mi, {0}, {1})),datepart(month,dateadd(mi, {0}, {1}))",
										 offsetMinutes, dateColumn);
				default:
					break;
			}

			return dateColumn;
		}

		/// <summary>
		/// This is the MySQL counterpart, which must use the same date_format expressions as the
		/// MySQL select list for the grouping to line up.
		/// </summary>
		protected static string GetDatePartColumnsGroupBy_MySql(HistogramRowData rowData, string dateColumn)
		{
			if (rowData.Args.GroupBy == null)
				return dateColumn;

			DateTime utcDt = DateTime.UtcNow;
			DateTime localTime = rowData.Args.TimeZone.ConvertFromUtc(utcDt);
			int offsetMinutes = -1 * (int)((utcDt - localTime).TotalMinutes);

			switch (rowData.Args.GroupBy.ToLowerInvariant())
			{
				case "hourly":
					return string.Format("date_format(date_add({1}, interval {0} minute),'%Y'), date_format(date_add({1}, interval {0} minute),'%m'), " +
										 "date_format(date_add({1}, interval {0} minute),'%d'), date_format(date_add({1}, interval {0} minute),'%H')",
										 offsetMinutes, dateColumn);
				case "hourday":
					return string.Format("date_format(date_add({1}, interval {0} minute),'%H')",
										 offsetMinutes, dateColumn);
				case "daily":
					return string.Format("date_format(date_add({1}, interval {0} minute),'%Y'), date_format(date_add({1}, interval {0} minute),'%m'), " +
										 "date_format(date_add({1}, interval {0} minute),'%d')",
										 offsetMinutes, dateColumn);
				case "monthly":
					return string.Format("date_format(date_add({1}, interval {0} minute),'%Y'), date_format(date_add({1}, interval {0} minute),'%m')",
										 offsetMinutes, dateColumn);
				case "monthyear":
					return string.Format("date_format(date_add({1}, interval {0} minute),'%m')",
										 offsetMinutes, dateColumn);
				case "quarterly":
					return string.Format("date_format(date_add({1}, interval {0} minute),'%Y'), date_format(date_add({1}, interval {0} minute),'%m')",
										 offsetMinutes, dateColumn);
				default:
					break;
			}

			return dateColumn;
		}

		/// <summary>
		/// Accumulates instead of overwriting, so several reader rows that fall in one bucket add
		/// up, e.g. 2.5 then 1.5 leaves 4.
		/// </summary>
		protected static void AddDoubleColumn(DataRow row, string colName, object readerInput)
		{
			// A null or DBNull input leaves the cell as it was, so an empty cell stays DBNull.
			if (readerInput == DBNull.Value || readerInput == null)
				return;

			// The first value fills an empty cell, and later values are added to it.
			if (row[colName] == DBNull.Value || row[colName] == null)
				row[colName] = Convert.ToDouble(readerInput);
			else
				row[colName] = Convert.ToDouble(row[colName]) + Convert.ToDouble(readerInput);
		}
	}
}
