/*
 * Builds the data tables behind three canned-reply reports: use counts per reply, a list of reply
 * events, and a list of flagged or stale replies. Each public method declares the table columns,
 * builds a SQL query over the canned-reply tables, and passes a per-row callback plus a state
 * object to QueryRunner.ExecuteReader. The callback casts that state back and appends one row per
 * record. Report options come from the report definition's custom variables, and the date window
 * and time zone come from the console event args. After each query, empty text cells are replaced
 * with "-".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using EvbeDex.ReportEngine;
using BridaNix.Data;
using EvbeDex.Common;
using BridaNix.Data.SpecialQueries;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses.Reporting
{
    /// <summary>
    /// Report interface for canned replies
    /// </summary>
    public class QueryCannedReplies
    {
        /// <summary>
        /// Query canned replies popularity
        /// </summary>
        /// <param name="e"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static DataTable CRPopularity(ReportConsoleEventArgs e, ReportQueryEventArgs args)
        {
            // add the properties
            DataTable data = new DataTable();
            data.Columns.Add("Subject", typeof(string));
            data.Columns.Add("Uses", typeof(double));
            data.Columns.Add("AgentsUsing", typeof(double));

            // Counts uses and distinct acting users per non-deleted reply, for events of type 1405
            // inside the window; between includes both endpoints. Grouping on the ID as well as
            // the subject keeps two replies with the same subject in separate rows.
            string query =
                "select CR.CannedReplyID, CR.Subject, \r\n\t                count(*) as uses, count(distinct EL.UserIDTakingAction) as agentsusing\r\n                from " +
                    CannedReplyEventLogEntity.TableName + " EL inner join " + CannedReplyEntity.TableName +
                    " CR on EL.CannedReplyID = CR.CannedReplyID\r\n                where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = 1405 and CR.IsDeleted = 0\r\n                group by CR.CannedReplyID, CR.Subject";

            // The table itself is the state object, so its three columns must exist before this
            // call, because CRPopularity_Row writes to them by name.
            QueryRunner.ExecuteReader(CRPopularity_Row, data, query,
                                      new SqlParameter("@dtStart", e.StartDateUTC), new SqlParameter("@dtEnd", e.EndDateUTC));

            //for the N/As
            foreach (DataRow row in data.Rows)
            {
                // A NULL subject arrives as DBNull, whose ToString is an empty string, so this
                // test catches both NULL and empty subjects.
                if (row["Subject"].ToString() == "")
                {
                    row["Subject"] = "-";
                }
            }

            return data;
        }

        /// <summary>
        /// Runs once per record; the counts are stored as doubles to match the column types
        /// declared in CRPopularity.
        /// </summary>
        private static void CRPopularity_Row(IDataReader reader, object data)
        {
            DataTable dt = data as DataTable;

            // Create a new row
            DataRow row = dt.NewRow();

            // Assign all new values

            row["Subject"] = reader["Subject"].ToString();
            row["Uses"] = Convert.ToDouble(reader["Uses"]);
            row["AgentsUsing"] = Convert.ToDouble(reader["AgentsUsing"]);


            // Add the row to the table
            dt.Rows.Add(row);
        }

        /// <summary>
        /// Canned reply event list
        /// </summary>
        /// <param name="e"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static DataTable CREventList(ReportConsoleEventArgs e, ReportQueryEventArgs args)
        {
            string eventIdList;
            // TryGetValue leaves eventIdList null when the definition has no EventTypeIDs
            // variable.
            args.DataReport.UsedDefinition.CustomVariables.TryGetValue("EventTypeIDs", out eventIdList);

            if (!string.IsNullOrEmpty(eventIdList))
            {
                // The list is concatenated into the IN clause rather than bound as a parameter, so
                // it is first cut down to its integer entries.
                eventIdList = SanitizeIdList(eventIdList);
            }

            // This second check covers both a missing variable and a list whose entries were all
            // dropped. For example, "abc" sanitizes to an empty string, and the default list is
            // then used.
            if (string.IsNullOrEmpty(eventIdList))
            {
                eventIdList = "1400,1401,1402,1403,1404";
            }

            // add the properties
            DataTable data = new DataTable();
            data.Columns.Add("Date", typeof(DateTime));
            data.Columns.Add("Event", typeof(string));
            data.Columns.Add("Subject", typeof(string));
            data.Columns.Add("Agent", typeof(string));

            // The inner joins drop events whose user or reply row is missing, and the newest
            // events come first.
            string query =
    "select EL.EventDateUTC, EL.UserIDTakingAction, U.Username, EL.EventTypeID, EL.CannedReplyID, CR.Subject\r\n                from " +
        CannedReplyEventLogEntity.TableName + " EL inner join " + UserEntity.TableName +
        " U on EL.UserIDTakingAction = U.UserID\r\n                    inner join " +
        CannedReplyEntity.TableName + " CR on EL.CannedReplyID = CR.CannedReplyID\r\n                where EL.EventDateUTC between @dtStart and @dtEnd\r\n                and EL.EventTypeID in (" + eventIdList + ")\r\n                and CR.IsDeleted = 0\r\n                order by EL.EventDateUTC desc";

            // Event types are loaded once per report, so each row callback can find its display
            // name without another query.
            DataTableWithDictionaries dtd = new DataTableWithDictionaries();
            dtd.EventTypes = EventTypeEntity.GetDictionary();
            dtd.dataTable = data;
            dtd.TimeZone = e.TimeZone;
            QueryRunner.ExecuteReader(CREventList_Row, dtd, query,
                                      new SqlParameter("@dtStart", e.StartDateUTC), new SqlParameter("@dtEnd", e.EndDateUTC));

            //for the N/As
            foreach (DataRow row in data.Rows)
            {
                if (row["Subject"].ToString() == "")
                {
                    row["Subject"] = "-";
                }

                if (row["Agent"].ToString() == "")
                {
                    row["Agent"] = "-";
                }
            }

            return data;
        }

        /// <summary>
        /// Keeps only the numeric entries of a comma separated id list
        /// </summary>
        /// <param name="idList"></param>
        /// <returns></returns>
        private static string SanitizeIdList(string idList)
        {
            List<string> ids = new List<string>();
            foreach (string part in idList.Split(','))
            {
                int id;
                // Each entry is trimmed and parsed, and the parsed number is written back. For
                // example, " 1400, x ,1402" becomes "1400,1402", and a list with no numbers
                // becomes "".
                if (int.TryParse(part.Trim(), out id))
                {
                    ids.Add(id.ToString());
                }
            }

            return string.Join(",", ids.ToArray());
        }

        /// <summary>
        /// Carries the target table, the event-type lookup and the report time zone to the row
        /// callbacks through their single object argument. CRFlaggedAndStaleList leaves EventTypes
        /// unset because its callback never reads it.
        /// </summary>
        private class DataTableWithDictionaries
        {
            public DataTable dataTable;
            public Dictionary<int, EventTypeEntity> EventTypes;
            public EvbeDex.Common.TimeZone.TimeZoneInfo TimeZone;
        }

        private static void CREventList_Row(IDataReader reader, object data)
        {
            DataTableWithDictionaries dt = data as DataTableWithDictionaries;
            DataTable t = dt.dataTable;

            // Create a new row
            DataRow row = t.NewRow();

            // Assign all new values
            row["Date"] = dt.TimeZone.ConvertFromUtc(Convert.ToDateTime(reader["EventDateUTC"].ToString()));
            // Every EventTypeID the query returns must be a key in EventTypes. The type's display
            // name is then resolved as a global resource string.
            row["Event"] = ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(dt.EventTypes[Convert.ToInt32(reader["EventTypeID"])].DisplayName);
            row["Subject"] = reader["Subject"].ToString();
            row["Agent"] = reader["Username"].ToString();

            // Add the row to the table
            t.Rows.Add(row);
        }

        /// <summary>
        /// Flagged and stale list
        /// </summary>
        /// <param name="e"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static DataTable CRFlaggedAndStaleList(ReportConsoleEventArgs e, ReportQueryEventArgs args)
        {

            string type;
            args.DataReport.UsedDefinition.CustomVariables.TryGetValue("Type", out type);

            // A missing or empty Type variable selects the flagged report.
            if (string.IsNullOrEmpty(type))
            {
                //Let's default to flagged
                type = "Flagged";
            }

            // add the properties
            DataTable data = new DataTable();
            data.Columns.Add("Date", typeof(DateTime));
            data.Columns.Add("Subject", typeof(string));

            string query;

            // Any Type not matched as flagged, including unknown values, falls through to the
            // stale query.
            if (type.EqualsInvariant("flagged"))
            {
                // Lists each flagged, non-deleted reply with its latest event date, oldest first.
                // Because of the inner join, a flagged reply with no event-log rows does not
                // appear.
                query =
                    "select CR.CannedReplyID, CR.Subject, max(EL.EventDateUTC) as dt\r\n                    from " +
                        CannedReplyEntity.TableName + " CR \r\n                    inner join " +
                        CannedReplyEventLogEntity.TableName + " EL on CR.CannedReplyID = EL.CannedReplyID\r\n                    where CR.IsFlaggedForReview != 0\r\n                         and CR.IsDeleted = 0\r\n                    group by CR.CannedReplyID, CR.Subject\r\n                    order by max(EL.EventDateUTC)";
            }
            else
            {
                // Stale means both last reviewed and created before the cutoff, listed by oldest
                // review first.
                query = "select DateLastReviewedUTC as dt, CannedReplyID, Subject \r\n                from " + CannedReplyEntity.TableName + " \r\n                where DateLastReviewedUTC < @dt and DateCreatedUTC < @dt and IsDeleted = 0 \r\n                order by DateLastReviewedUTC";
            }

            int days = GlobalSettings.Settings.DB_KBStaleDays;

            // A stale-days setting of zero turns the stale report off and returns the empty table.
            // The check applies only when Type is stale, so the flagged report still runs.
            if (days == 0 && type.EqualsInvariant("stale"))
            {
                //no days, no more stale
                return data;
            }

            DataTableWithDictionaries dtd = new DataTableWithDictionaries();
            dtd.dataTable = data;
            dtd.TimeZone = e.TimeZone;
            // The cutoff is the current UTC time minus the setting; with 30 days, it is 30 days
            // before now. The flagged query does not reference @dt.
            QueryRunner.ExecuteReader(CRFlaggedAndStaleList_Row, dtd, query,
                                      new SqlParameter("@dt", DateTime.UtcNow.AddDays(-1 * days)));

            //for the N/As
            foreach (DataRow row in data.Rows)
            {
                if (row["Subject"].ToString() == "")
                {
                    row["Subject"] = "-";
                }
            }

            return data;
        }

        /// <summary>
        /// Both queries alias their date column as dt, which is why this single callback serves
        /// either one.
        /// </summary>
        private static void CRFlaggedAndStaleList_Row(IDataReader reader, object data)
        {
            DataTableWithDictionaries dt = data as DataTableWithDictionaries;
            DataTable t = dt.dataTable;

            // Create a new row
            DataRow row = t.NewRow();

            // Assign all new values
            row["Date"] = dt.TimeZone.ConvertFromUtc(Convert.ToDateTime(reader["dt"].ToString()));
            row["Subject"] = reader["Subject"].ToString();


            // Add the row to the table
            t.Rows.Add(row);
        }
    }
}
