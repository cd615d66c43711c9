/*
 * Builds three news report tables from SQL queries. Each public method defines the output columns,
 * assembles the query text and passes a matching static row callback to QueryRunner.ExecuteReader,
 * along with a DataTableWithDictionaries holder. The callback casts the holder back, converts UTC
 * dates to the report's time zone and appends one row per record. After reading, each method
 * replaces empty subjects, and in the event list empty agents too, with "-".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EvbeDex.Common.TimeZone;
using EvbeDex.Common;
using EvbeDex.ReportEngine;
using BridaNix.Data;
using BridaNix.Data.SpecialQueries;

namespace BridaNix.HelperClasses.Reporting
{
    public class QueryNews
    {
        #region Nested type: DataTableWithDictionaries

        /// <summary>
        /// Carries state into the static row callbacks through their untyped data argument. Only
        /// NewsEventList fills EventTypes, so only its callback may read it.
        /// </summary>
        private class DataTableWithDictionaries
        {
            public DataTable dataTable;
            public Dictionary<int, EventTypeEntity> EventTypes;
            public EvbeDex.Common.TimeZone.TimeZoneInfo TimeZone;
        }

        #endregion

        public static DataTable NewsPopularity(ReportConsoleEventArgs e, ReportQueryEventArgs args)
        {
            var dtbl = new DataTable();
            dtbl.Columns.Add("Subject", typeof (string));
            dtbl.Columns.Add("NewsItemDate", typeof (DateTime));
            dtbl.Columns.Add("Hits", typeof (double));
            dtbl.Columns.Add("Visitors", typeof (double));

            var sb = new System.Text.StringBuilder();
            // For each news item viewed in the range, hits counts every view row and visitors
            // counts distinct tracking cookies. Deleted items are left out.
            sb.Append("select NI.NewsItemID, NI.Subject, NI.EventDateUTC as NewsItemDateUTC,\r\n\t");
            sb.Append("                count(*) as hits, count(distinct UserTrackingCookieID) as visitors\r\n");
            sb.Append("                from " + NewsViewLogEntity.TableName + " VL inner join " + NewsItemEntity.TableName + " NI on VL.NewsItemID = NI.NewsItemID\r\n");
            sb.Append("                where VL.DateClickUTC between @dtStart and @dtEnd and NI.IsDeleted = 0\r\n");
            sb.Append("                group by NI.NewsItemID, NI.Subject, NI.EventDateUTC");

            var mydata = new DataTableWithDictionaries();
            mydata.dataTable = dtbl;
            mydata.TimeZone = e.TimeZone;

            // The range bounds come from the args' UTC properties and are passed as parameters,
            // not pasted into the text.
            QueryRunner.ExecuteReader(NewsPopularity_Row, mydata, sb.ToString(), new SqlParameter("@dtStart", e.StartDateUTC), new SqlParameter("@dtEnd", e.EndDateUTC));

            foreach (DataRow viewLog in dtbl.Rows)
            {
                if (viewLog["Subject"].ToString() == "") viewLog["Subject"] = "-";
            }
            return dtbl;
        }

        private static void NewsPopularity_Row(IDataReader reader, object data)
        {
            var mydata = data as DataTableWithDictionaries;
            var dtbl = mydata.dataTable;
            var row = dtbl.NewRow();

            row["Subject"] = reader["Subject"].ToString();
            row["NewsItemDate"] = mydata.TimeZone.ConvertFromUtc(Convert.ToDateTime(reader["NewsItemDateUTC"].ToString()));
            row["Hits"] = Convert.ToDouble(reader["hits"]);
            row["Visitors"] = Convert.ToDouble(reader["visitors"]);
            dtbl.Rows.Add(row);
        }

        public static DataTable NewsEventList(ReportConsoleEventArgs e, ReportQueryEventArgs args)
        {
            string EventTypeIDs;
            // If the variable is absent, TryGetValue leaves the string null, which the empty
            // checks below handle.
            args.DataReport.UsedDefinition.CustomVariables.TryGetValue("EventTypeIDs", out EventTypeIDs);
            var validIDs = new List<string>();
            if (!string.IsNullOrEmpty(EventTypeIDs))
            {
                // Only parts that parse as integers are kept and rejoined, so the list pasted into
                // the IN clause holds only integer text: " 7, x ,9" becomes "7,9".
                foreach (string part in EventTypeIDs.Split(','))
                {
                    int id;
                    if (int.TryParse(part.Trim(), out id)) validIDs.Add(id.ToString());
                }
            }
            EventTypeIDs = string.Join(",", validIDs.ToArray());
            // When no valid ID remains, the fixed default list is used instead.
            if (string.IsNullOrEmpty(EventTypeIDs))
            {
                EventTypeIDs = "1500,1501,1502,1503,1504";
            }

            var dtbl = new DataTable();
            dtbl.Columns.Add("Date", typeof (DateTime));
            dtbl.Columns.Add("Event", typeof (string));
            dtbl.Columns.Add("Subject", typeof (string));
            dtbl.Columns.Add("NewsItemDate", typeof (DateTime));
            dtbl.Columns.Add("Agent", typeof (string));

            var sb = new System.Text.StringBuilder();
            // The inner joins drop events whose acting user or news item has no matching row, and
            // the results come newest first.
            sb.Append("select EL.EventDateUTC, EL.UserIDTakingAction, U.Username, EL.EventTypeID, EL.NewsItemID, \r\n");
            sb.Append("                    NI.Subject, NI.EventDateUTC as NewsItemEventDateUTC\r\n");
            sb.Append("                from " + NewsEventLogEntity.TableName + " EL inner join " + UserEntity.TableName + " U on EL.UserIDTakingAction = U.UserID\r\n");
            sb.Append("                    inner join " + NewsItemEntity.TableName + " NI on EL.NewsItemID = NI.NewsItemID\r\n");
            sb.Append("                where EL.EventDateUTC between @dtStart and @dtEnd \r\n");
            sb.Append("                and EL.EventTypeID in (" + EventTypeIDs + ")\r\n");
            sb.Append("                order by EL.EventDateUTC desc");

            var mydata = new DataTableWithDictionaries();
            mydata.EventTypes = EventTypeEntity.GetDictionary();
            mydata.dataTable = dtbl;
            mydata.TimeZone = e.TimeZone;

            QueryRunner.ExecuteReader(NewsEventList_Row, mydata, sb.ToString(), new SqlParameter("@dtStart", e.StartDateUTC), new SqlParameter("@dtEnd", e.EndDateUTC));

            foreach (DataRow viewLog in dtbl.Rows)
            {
                if (viewLog["Subject"].ToString() == "") viewLog["Subject"] = "-";
                if (viewLog["Agent"].ToString() == "") viewLog["Agent"] = "-";
            }
            return dtbl;
        }

        private static void NewsEventList_Row(IDataReader reader, object data)
        {
            var mydata = data as DataTableWithDictionaries;
            var dtbl = mydata.dataTable;
            var row = dtbl.NewRow();

            row["Date"] = mydata.TimeZone.ConvertFromUtc(Convert.ToDateTime(reader["EventDateUTC"].ToString()));
            // The event type ID must be present in the dictionary loaded by NewsEventList. Its
            // display name serves as the resource key for the label shown.
            row["Event"] = ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(mydata.EventTypes[Convert.ToInt32(reader["EventTypeID"])].DisplayName);
            row["Subject"] = reader["Subject"].ToString();
            row["NewsItemDate"] = mydata.TimeZone.ConvertFromUtc(Convert.ToDateTime(reader["NewsItemEventDateUTC"].ToString()));
            row["Agent"] = reader["Username"].ToString();
            dtbl.Rows.Add(row);
        }

        public static DataTable NewsFlagged(ReportConsoleEventArgs e, ReportQueryEventArgs args)
        {
            var dtbl = new DataTable();
            dtbl.Columns.Add("Date", typeof (DateTime));
            dtbl.Columns.Add("Subject", typeof (string));
            dtbl.Columns.Add("NewsItemDate", typeof (DateTime));

            var sb = new System.Text.StringBuilder();
            // Lists flagged, undeleted items that have at least one event log row, each with its
            // latest event date. Unlike the other reports it ignores the date range, and it sorts
            // by latest event, oldest first.
            sb.Append("select NI.NewsItemID, NI.Subject, max(EL.EventDateUTC) as dt, NI.EventDateUTC as NewsItemDateUTC\r\n");
            sb.Append("                from " + NewsItemEntity.TableName + " NI \r\n");
            sb.Append("                inner join " + NewsEventLogEntity.TableName + " EL on NI.NewsItemID = EL.NewsItemID\r\n");
            sb.Append("                where NI.IsFlaggedForReview != 0 and NI.IsDeleted = 0\r\n");
            sb.Append("                group by NI.NewsItemID, NI.Subject, NI.EventDateUTC\r\n");
            sb.Append("                order by max(EL.EventDateUTC)");

            var mydata = new DataTableWithDictionaries();
            mydata.dataTable = dtbl;
            mydata.TimeZone = e.TimeZone;

            // No parameters are needed, since this query has no date filter.
            QueryRunner.ExecuteReader(NewsFlagged_Row, mydata, sb.ToString());

            foreach (DataRow viewLog in dtbl.Rows)
            {
                if (viewLog["Subject"].ToString() == "") viewLog["Subject"] = "-";
            }
            return dtbl;
        }

        private static void NewsFlagged_Row(IDataReader reader, object data)
        {
            var mydata = data as DataTableWithDictionaries;
            var dtbl = mydata.dataTable;
            var row = dtbl.NewRow();

            // dt holds the item's latest event time, converted to the report's time zone like the
            // item's own date.
            row["Date"] = mydata.TimeZone.ConvertFromUtc(Convert.ToDateTime(reader["dt"].ToString()));
            row["Subject"] = reader["Subject"].ToString();
            row["NewsItemDate"] = mydata.TimeZone.ConvertFromUtc(Convert.ToDateTime(reader["NewsItemDateUTC"].ToString()));
            dtbl.Rows.Add(row);
        }
    }
}
