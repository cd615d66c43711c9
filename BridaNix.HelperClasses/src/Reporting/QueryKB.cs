using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using EvbeDex.Common;
using EvbeDex.ReportEngine;
using BridaNix.Data;
using BridaNix.Data.SpecialQueries;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses.Reporting
{
    /// <summary>
    /// Builds the knowledge base reports from the article event, view and search logs. The lists
    /// stream rows into row callbacks that convert UTC dates into the report time zone; the trend
    /// reports fill the date rows of the report's own table (see QueryBase).
    /// </summary>
    public class QueryKB : QueryBase
    {
        private class DataTableWithDictionaries
        {
            public DataTable dataTable;
            public Dictionary<int, EventTypeEntity> EventTypes;
            public EvbeDex.Common.TimeZone.TimeZoneInfo TimeZone;
        }

        /// <summary>
        /// Articles created, modified and reviewed by each agent in the range.
        /// </summary>
        public static DataTable KBContribution(ReportConsoleEventArgs e, ReportQueryEventArgs args)
        {
            var dtbl = new DataTable();
            dtbl.Columns.Add("Agent", typeof(string));
            dtbl.Columns.Add("Created", typeof(double));
            dtbl.Columns.Add("Modified", typeof(double));
            dtbl.Columns.Add("Reviewed", typeof(double));

            string query = "select U.Username, sum(case when EL.EventTypeID = 1000 then 1 else 0 end) as created,\r\n" +
                "                sum(case when EL.EventTypeID = 1001 then 1 else 0 end) as modified, sum(case when EL.EventTypeID = 1002 then 1 else 0 end) as reviewed\r\n" +
                "                from " + KbEventLogEntity.TableName + " EL inner join " + UserEntity.TableName + " U on EL.UserIDTakingAction = U.UserID\r\n" +
                "                where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID in (1000,1001,1002)\r\n" +
                "                group by U.Username order by U.Username";
            QueryRunner.ExecuteReader(KBContribution_Row, dtbl, query, new SqlParameter("@dtStart", e.StartDateUTC), new SqlParameter("@dtEnd", e.EndDateUTC));
            return dtbl;
        }

        private static void KBContribution_Row(IDataReader reader, object data)
        {
            DataTable dtbl = (DataTable)data;
            DataRow row = dtbl.NewRow();
            row["Agent"] = reader["Username"].ToString();
            row["Created"] = Convert.ToDouble(reader["created"]);
            row["Modified"] = Convert.ToDouble(reader["modified"]);
            row["Reviewed"] = Convert.ToDouble(reader["reviewed"]);
            dtbl.Rows.Add(row);
        }

        /// <summary>
        /// Views and distinct visitors of each article in the range; deleted articles are left out.
        /// </summary>
        public static DataTable KBPopularity(ReportConsoleEventArgs e, ReportQueryEventArgs args)
        {
            var dtbl = new DataTable();
            dtbl.Columns.Add("Subject", typeof(string));
            dtbl.Columns.Add("Hits", typeof(double));
            dtbl.Columns.Add("Visitors", typeof(double));

            string query = "select KB.KbArticleID, KB.Subject, count(*) as hits, count(distinct VL.UserTrackingCookieID) as visitors\r\n" +
                "                from " + KbViewLogEntity.TableName + " VL inner join " + KbArticleEntity.TableName + " KB on VL.KbArticleID = KB.KbArticleID\r\n" +
                "                where VL.DateClickUTC between @dtStart and @dtEnd and KB.IsDeleted = 0\r\n" +
                "                group by KB.KbArticleID, KB.Subject order by count(*) desc";
            QueryRunner.ExecuteReader(KBPopularity_Row, dtbl, query, new SqlParameter("@dtStart", e.StartDateUTC), new SqlParameter("@dtEnd", e.EndDateUTC));
            return dtbl;
        }

        private static void KBPopularity_Row(IDataReader reader, object data)
        {
            DataTable dtbl = (DataTable)data;
            DataRow row = dtbl.NewRow();
            string subject = reader["Subject"].ToString();
            row["Subject"] = subject == "" ? "-" : subject;
            row["Hits"] = Convert.ToDouble(reader["hits"]);
            row["Visitors"] = Convert.ToDouble(reader["visitors"]);
            dtbl.Rows.Add(row);
        }

        /// <summary>
        /// The search texts of the range with how often each was searched, the most results it gave
        /// and the articles opened from it. KBSearchesNoResults keeps the searches that found
        /// nothing, KBSearchesNoViews those from which no article was opened.
        /// </summary>
        public static DataTable KBSearches(ReportConsoleEventArgs e, ReportQueryEventArgs args)
        {
            var dtbl = new DataTable();
            dtbl.Columns.Add("SearchText", typeof(string));
            dtbl.Columns.Add("Searches", typeof(double));
            dtbl.Columns.Add("Results", typeof(double));
            dtbl.Columns.Add("Views", typeof(double));

            string variant = "";
            switch (args.DataReport.UsedDefinition.ReportFriendlyName)
            {
                case "KBSearchesNoResults":
                    variant = " and ArticleResultCount = 0";
                    break;
                case "KBSearchesNoViews":
                    variant = " and ArticleViewCount = 0";
                    break;
            }

            string query = "select SearchText, count(*) as searches, max(ArticleResultCount) as results, sum(ArticleViewCount) as views\r\n" +
                "                from " + KbSearchLogEntity.TableName + "\r\n" +
                "                where DateSearchUTC between @dtStart and @dtEnd" + variant + "\r\n" +
                "                group by SearchText order by count(*) desc";
            QueryRunner.ExecuteReader(KBSearches_Row, dtbl, query, new SqlParameter("@dtStart", e.StartDateUTC), new SqlParameter("@dtEnd", e.EndDateUTC));
            return dtbl;
        }

        private static void KBSearches_Row(IDataReader reader, object data)
        {
            DataTable dtbl = (DataTable)data;
            DataRow row = dtbl.NewRow();
            row["SearchText"] = reader["SearchText"].ToString();
            row["Searches"] = Convert.ToDouble(reader["searches"]);
            row["Results"] = reader["results"] == DBNull.Value ? 0 : Convert.ToDouble(reader["results"]);
            row["Views"] = reader["views"] == DBNull.Value ? 0 : Convert.ToDouble(reader["views"]);
            dtbl.Rows.Add(row);
        }

        /// <summary>
        /// The article events of the range, newest first. The report's EventTypeIDs variable picks
        /// the events (only numbers are kept); without it every article event is listed.
        /// </summary>
        public static DataTable KBArticleEventList(ReportConsoleEventArgs e, ReportQueryEventArgs args)
        {
            string eventTypeIDs;
            args.DataReport.UsedDefinition.CustomVariables.TryGetValue("EventTypeIDs", out eventTypeIDs);
            var validIDs = new List<int>();
            foreach (string part in (eventTypeIDs ?? "").Split(','))
            {
                int id;
                if (int.TryParse(part.Trim(), out id)) validIDs.Add(id);
            }
            if (validIDs.Count == 0)
                validIDs.AddRange(new[] { 1000, 1001, 1002, 1003, 1004 });
            var parameters = new List<SqlParameter> { new SqlParameter("@dtStart", e.StartDateUTC), new SqlParameter("@dtEnd", e.EndDateUTC) };
            var idNames = new List<string>();
            foreach (int id in validIDs)
            {
                idNames.Add("@et" + idNames.Count);
                parameters.Add(new SqlParameter(idNames[idNames.Count - 1], id));
            }

            var dtbl = new DataTable();
            dtbl.Columns.Add("Date", typeof(DateTime));
            dtbl.Columns.Add("Event", typeof(string));
            dtbl.Columns.Add("Subject", typeof(string));
            dtbl.Columns.Add("Agent", typeof(string));

            string query = "select EL.EventDateUTC, EL.EventTypeID, U.Username, KB.Subject\r\n" +
                "                from " + KbEventLogEntity.TableName + " EL inner join " + UserEntity.TableName + " U on EL.UserIDTakingAction = U.UserID\r\n" +
                "                    inner join " + KbArticleEntity.TableName + " KB on EL.KbArticleID = KB.KbArticleID\r\n" +
                "                where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID in (" + string.Join(",", idNames.ToArray()) + ")\r\n" +
                "                order by EL.EventDateUTC desc";

            var mydata = new DataTableWithDictionaries { dataTable = dtbl, EventTypes = EventTypeEntity.GetDictionary(), TimeZone = e.TimeZone };
            QueryRunner.ExecuteReader(KBArticleEventList_Row, mydata, query, parameters.ToArray());
            return dtbl;
        }

        private static void KBArticleEventList_Row(IDataReader reader, object data)
        {
            var mydata = (DataTableWithDictionaries)data;
            DataRow row = mydata.dataTable.NewRow();
            row["Date"] = mydata.TimeZone.ConvertFromUtc(Convert.ToDateTime(reader["EventDateUTC"]));
            row["Event"] = ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(mydata.EventTypes[Convert.ToInt32(reader["EventTypeID"])].DisplayName);
            string subject = reader["Subject"].ToString();
            row["Subject"] = subject == "" ? "-" : subject;
            row["Agent"] = reader["Username"].ToString();
            mydata.dataTable.Rows.Add(row);
        }

        /// <summary>
        /// KBFlaggedArticles lists the articles flagged for review, dated by their latest event;
        /// KBStaleArticles those neither reviewed nor created within the stale days of the settings
        /// (none when that setting is 0).
        /// </summary>
        public static DataTable KBArticleFlaggedAndStaleList(ReportConsoleEventArgs e, ReportQueryEventArgs args)
        {
            var dtbl = new DataTable();
            dtbl.Columns.Add("Date", typeof(DateTime));
            dtbl.Columns.Add("Subject", typeof(string));

            string query;
            int days = GlobalSettings.Settings.DB_KBStaleDays;
            if (args.DataReport.UsedDefinition.ReportFriendlyName == "KBStaleArticles")
            {
                if (days == 0)
                    return dtbl;
                query = "select DateLastReviewedUTC as dt, Subject from " + KbArticleEntity.TableName + "\r\n" +
                    "                where DateLastReviewedUTC < @dt and DateCreatedUTC < @dt and IsDeleted = 0 order by DateLastReviewedUTC";
            }
            else
            {
                query = "select KB.KbArticleID, KB.Subject, max(EL.EventDateUTC) as dt\r\n" +
                    "                from " + KbArticleEntity.TableName + " KB inner join " + KbEventLogEntity.TableName + " EL on KB.KbArticleID = EL.KbArticleID\r\n" +
                    "                where KB.IsFlaggedForReview != 0 and KB.IsDeleted = 0\r\n" +
                    "                group by KB.KbArticleID, KB.Subject order by max(EL.EventDateUTC)";
            }

            var mydata = new DataTableWithDictionaries { dataTable = dtbl, TimeZone = e.TimeZone };
            QueryRunner.ExecuteReader(KBArticleFlaggedAndStaleList_Row, mydata, query, new SqlParameter("@dt", DateTime.UtcNow.AddDays(-1 * days)));
            return dtbl;
        }

        private static void KBArticleFlaggedAndStaleList_Row(IDataReader reader, object data)
        {
            var mydata = (DataTableWithDictionaries)data;
            DataRow row = mydata.dataTable.NewRow();
            row["Date"] = mydata.TimeZone.ConvertFromUtc(Convert.ToDateTime(reader["dt"]));
            string subject = reader["Subject"].ToString();
            row["Subject"] = subject == "" ? "-" : subject;
            mydata.dataTable.Rows.Add(row);
        }

        /// <summary>
        /// Articles created (column Created) and modified (Modified) in each period of the report.
        /// </summary>
        public static DataTable KBTndContribution(ReportConsoleEventArgs e, ReportQueryEventArgs args)
        {
            return Trend(e, args, "select {0}, sum(case when EventTypeID = 1000 then 1 else 0 end) as Created, sum(case when EventTypeID = 1001 then 1 else 0 end) as Modified\r\n" +
                "                from " + KbEventLogEntity.TableName + " where EventDateUTC between @dtStart and @dtEnd and EventTypeID in (1000,1001) group by {1}", "EventDateUTC");
        }

        /// <summary>
        /// Article views (Hits) and distinct visitors (Visitors) in each period of the report.
        /// </summary>
        public static DataTable KBTndPopularity(ReportConsoleEventArgs e, ReportQueryEventArgs args)
        {
            return Trend(e, args, "select {0}, count(*) as Hits, count(distinct UserTrackingCookieID) as Visitors\r\n" +
                "                from " + KbViewLogEntity.TableName + " where DateClickUTC between @dtStart and @dtEnd group by {1}", "DateClickUTC");
        }

        /// <summary>
        /// Searches (Searches) and searches that found nothing (NoResults) in each period of the report.
        /// </summary>
        public static DataTable KBTndSearches(ReportConsoleEventArgs e, ReportQueryEventArgs args)
        {
            return Trend(e, args, "select {0}, count(*) as Searches, sum(case when ArticleResultCount = 0 then 1 else 0 end) as NoResults\r\n" +
                "                from " + KbSearchLogEntity.TableName + " where DateSearchUTC between @dtStart and @dtEnd group by {1}", "DateSearchUTC");
        }

        private static DataTable Trend(ReportConsoleEventArgs e, ReportQueryEventArgs args, string queryFormat, string dateColumn)
        {
            var rowData = new HistogramRowData
            {
                Args = e,
                Definition = args.DataReport.UsedDefinition,
                DT = ReportingEngine.BuildDataTable(args.DataReport.UsedDefinition, e.StartDate, e.EndDate)
            };
            InitializeHistogram(rowData);

            bool mySql = DataLayerGenerator_Settings.IsMySQLDirect;
            string query = string.Format(queryFormat,
                mySql ? GetDatePartColumnsSelect_MySql(rowData, dateColumn) : GetDatePartColumnsSelect(rowData, dateColumn),
                mySql ? GetDatePartColumnsGroupBy_MySql(rowData, dateColumn) : GetDatePartColumnsGroupBy(rowData, dateColumn));
            QueryRunner.ExecuteReader(Trend_Row, rowData, query, new SqlParameter("@dtStart", e.StartDateUTC), new SqlParameter("@dtEnd", e.EndDateUTC));
            return rowData.DT;
        }

        private static void Trend_Row(IDataReader reader, object data)
        {
            var rowData = (HistogramRowData)data;
            DataRow row = FindHistogramRow(rowData, reader);
            if (row == null)
                return;
            // Every counted column of the query that the report's table holds is added into the period's row.
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string name = reader.GetName(i);
                if (rowData.DT.Columns.Contains(name) && !name.StartsWith("the"))
                    AddDoubleColumn(row, name, reader[i]);
            }
        }
    }
}
