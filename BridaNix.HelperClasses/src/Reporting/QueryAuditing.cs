/*
 * Builds the tables for four audit reports: users' web sessions, abandoned chats, user event
 * activity, and ticket and chat coverage time. Each public method gets an empty table shaped by
 * the report definition from ReportingEngine.BuildDataTable. It then runs one parameterised query
 * through QueryRunner.ExecuteReader, with a row callback that fills the table through a small
 * state object, and most then show blank text cells as "-". Database times are UTC and are
 * converted to the report time zone as rows are built. Coverage takes two passes: the row callback
 * merges each timing into per-key lists of non-overlapping ranges, and CoverageTime then sums
 * those lists into times and percentages of the report span.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;

using BridaNix.Data;
using BridaNix.Data.SpecialQueries;
using BridaNix.HelperClasses.Translation;

using EvbeDex.Common.TimeZone;
using EvbeDex.ReportEngine;

namespace BridaNix.HelperClasses.Reporting
{
    /// <summary>
    /// Contains the methods needed for auditing reports
    /// </summary>
    public class QueryAuditing : QueryBase
    {
        /// <summary>
        /// Carries state between UserWebSessions_Row calls: the table being filled, the report time
        /// zone, and the last row added with its user ID, so that a session can be folded into the
        /// row before it.
        /// </summary>
        private class WebSessionDataObject
        {
            public DataTable DT;
            public DataRow LastRowAdded;
            public int LastUserIDAdded;
            public EvbeDex.Common.TimeZone.TimeZoneInfo TimeZone;
        }

        /// <summary>
        /// Retrieves the activity stats for agents on the web
        /// </summary>
        /// <param name="e">The required report parameters</param>
        /// <param name="args">The report query event arguments</param>
        /// <returns>The database results</returns>
        public static DataTable UserWebSessions(ReportConsoleEventArgs e, ReportQueryEventArgs args)
        {
            string type;
            // Only "agent" adds the agent role filter to the role check; any other value lists sessions
            // for users in any role.
            args.DataReport.UsedDefinition.CustomVariables.TryGetValue("type", out type);
            // A missing or empty variable falls back to the agent filter.
            if (string.IsNullOrEmpty(type)) type = "agent";

            DataTable dt = ReportingEngine.BuildDataTable(args.DataReport.UsedDefinition, e.StartDate, e.EndDate);

            WebSessionDataObject dataObj = new WebSessionDataObject();
            dataObj.DT = dt;
            dataObj.LastRowAdded = null;
            dataObj.TimeZone = e.TimeZone;
            
            // Selects every session overlapping the report range whose user has at least one role
            // (or the agent role), sorted by user and then newest start first. UserWebSessions_Row
            // relies on this order, because it only compares a session with the row added just
            // before it.
            string query = @"select WS.DateStartedUTC, WS.DateLastActionUTC, U.UserName, U.UserID from " + UserWebSessionEntity.TableName +
                @" WS inner join " + UserEntity.TableName + @" U on WS.UserID = U.UserID where exists (select 1 from " + UserInRoleEntity.TableName + @" UIR where UIR.UserID = U.UserID" +
                (type == "agent" ? " and UIR.RoleID = @rid" : "") + @") and DateLastActionUTC >= @dtStart and DateStartedUTC <= @dtEnd
                order by U.UserID, WS.DateStartedUTC desc";
            QueryRunner.ExecuteReader(UserWebSessions_Row, dataObj, query,
                new SqlParameter("@rid", RoleEntity.Role_Agent),
                new SqlParameter("@dtStart", e.StartDateUTC),
                new SqlParameter("@dtEnd", e.EndDateUTC));

            // Rows whose user name came back empty show "-".
            foreach (DataRow dr in dt.Rows) { if (dr["User"].ToString() == "") dr["User"] = "-"; }
            return dt;
        }
        /// <summary>
        /// Adds one table row per session, or folds the session into the previous row when both
        /// belong to the same user and nearly touch.
        /// </summary>
        private static void UserWebSessions_Row(IDataReader reader, object data)
        {
            WebSessionDataObject dataObj = (WebSessionDataObject)data;
            DataTable dt = dataObj.DT;
            DataRow row = dt.NewRow();

            // Both times are converted from UTC to the report time zone before any comparison, so
            // merged rows and elapsed times are in local time.
            DateTime dtStart = dataObj.TimeZone.ConvertFromUtc(Convert.ToDateTime(reader["DateStartedUTC"].ToString()));
            DateTime dtEnd = dataObj.TimeZone.ConvertFromUtc(Convert.ToDateTime(reader["DateLastActionUTC"].ToString()));
            int userID = Convert.ToInt32(reader["UserID"]);

            // LastRowAdded starts null, so the first row never merges, even though LastUserIDAdded
            // starts at 0.
            if (userID == dataObj.LastUserIDAdded && dataObj.LastRowAdded != null)
            {
                DateTime lastEnd = (DateTime)dataObj.LastRowAdded["Date"];
                // Date holds the previous row's start. Because sessions arrive newest first, this
                // session merges when its last action is within 3 minutes of that later session's
                // start. Example: a row 10:00–10:30 followed by a session 09:20–09:58 for the same
                // user gives 2 minutes, so the row becomes 09:20–10:30 with 01:10 elapsed.
                if (Math.Abs(dtEnd.Subtract(lastEnd).TotalMinutes) < 3)
                {
                    // Merge with last row... lStart and lEnd are just used for sanity checking
                    DateTime lStart = (DateTime)dataObj.LastRowAdded["TimeIn"];
                    // The merged start is the earlier of the two starts and is never later than
                    // this session's end. The previous row's TimeOut is kept as the end.
                    if (lStart > dtStart) { lStart = dtStart; }
                    DateTime lEnd = (DateTime)dataObj.LastRowAdded["TimeOut"];
                    if (lStart > dtEnd) lStart = dtEnd;
                    // Date moves to the new start as well, so the next, earlier session is
                    // compared against the merged row, and a chain of close sessions collapses
                    // into one row.
                    dataObj.LastRowAdded["Date"] = lStart;
                    dataObj.LastRowAdded["TimeIn"] = lStart;
                    dataObj.LastRowAdded["TimeOut"] = lEnd;
                    dataObj.LastRowAdded["ElapsedTime"] = (lEnd - lStart);
                    return;
                }
            }
            row["Date"] = dtStart;
            row["User"] = reader["UserName"].ToString();
            row["TimeIn"] = dtStart;
            row["TimeOut"] = dtEnd;
            row["ElapsedTime"] = (dtEnd - dtStart);
            dt.Rows.Add(row);
            // Only rows actually added are remembered, so after a merge LastRowAdded still points
            // at the row the session joined.
            dataObj.LastRowAdded = row;
            dataObj.LastUserIDAdded = userID;
        }

        /// <summary>
        /// Retrieves a list of chats that are abandoned
        /// </summary>
        /// <param name="e">The required report parameters</param>
        /// <param name="args">The report query event arguments</param>
        /// <returns>The list of chats</returns>
        public static DataTable AuditAbandonedChatsList(ReportConsoleEventArgs e, ReportQueryEventArgs args)
        {
            DataTable dt = ReportingEngine.BuildDataTable(args.DataReport.UsedDefinition, e.StartDate, e.EndDate);

            // Abandoned means the customer sent at least one message and got none back. Chats
            // still open (no end) count when they started before the range end, and deleted chats
            // are left out.
            string query = @"select C.DateStartedUTC, C.ChatNumber, C.CustomerIP, C.CustomerDisplayName, C.CustomerEmailAddress, C.CustomerLanguage, C.DateEndedUTC from " + ChatEntity.TableName + @" C where ((C.DateEndedUTC >= @dtStart and C.DateStartedUTC <= @dtEnd) or (C.DateEndedUTC is null and C.DateStartedUTC <= @dtEnd)) 
                    and C.IsDeleted = 0
                    and C.MessageCountIn > 0 
                    and C.MessageCountOut = 0
                order by C.DateStartedUTC";
            // EventTypes is not filled here; this report uses only the table and the time zone.
            DataTableWithDictionaries dtDict = new DataTableWithDictionaries();
             dtDict.dataTable = dt; dtDict.TimeZone = e.TimeZone;
            QueryRunner.ExecuteReader(new QueryRunner.readerLoopDelegate(AuditAbandonedChatsList_Row), dtDict, query,
                new SqlParameter("@dtStart", e.StartDateUTC),
                new SqlParameter("@dtEnd", e.EndDateUTC));
            // Empty names and addresses, including database nulls read as empty strings, show "-".
            foreach (DataRow dr in dt.Rows)
            {
                if (string.IsNullOrEmpty(dr["Name"].ToString())) dr["Name"] = "-";
                if (string.IsNullOrEmpty(dr["EmailAddress"].ToString())) dr["EmailAddress"] = "-";
            }
            return dt;
        }
        private static void AuditAbandonedChatsList_Row(IDataReader reader, object data)
        {
            DataTableWithDictionaries dtDict = (DataTableWithDictionaries)data;
            DataTable dt = dtDict.dataTable;
            DataRow row = dt.NewRow();

            DateTime dtStart = Convert.ToDateTime(reader["DateStartedUTC"]);
            // An open chat has a null end, and converting it throws, so the catch leaves WaitTime
            // unset for such rows. WaitTime is taken between two UTC values, so the time zone does
            // not change it.
            try
            {
                DateTime dtEnd = Convert.ToDateTime(reader["DateEndedUTC"]);
                TimeSpan ts = dtEnd - dtStart;
                row["WaitTime"] = ts;
            }
            catch { }
            row["Date"] = dtDict.TimeZone.ConvertFromUtc(dtStart);
            row["ChatNumber"] = reader["ChatNumber"].ToString();
            row["Name"] = reader["CustomerDisplayName"].ToString();
            row["EmailAddress"] = reader["CustomerEmailAddress"].ToString();

            dt.Rows.Add(row);
        }

        /// <summary>
        /// Retrieves the group activity for agents logged in
        /// </summary>
        /// <param name="e">The required report parameters</param>
        /// <param name="args">The report query event arguments</param>
        /// <returns>The database results</returns>
        public static DataTable AgentGroupActivity(ReportConsoleEventArgs e, ReportQueryEventArgs args)
        {
            DataTable dt = ReportingEngine.BuildDataTable(args.DataReport.UsedDefinition, e.StartDate, e.EndDate);

            // Takes every event in range with its user name, newest first. EL.* supplies the
            // GroupID and EventTypeID the row callback reads.
            string query = @"select EL.*, U.UserName from " + UserEventLogEntity.TableName + @" EL inner join " + UserEntity.TableName + @" U on EL.UserID = U.UserID where EL.EventDateUTC >= @dtStart and EL.EventDateUTC <= @dtEnd
                order by EL.EventDateUTC desc";

            DataTableWithDictionaries dtDict = new DataTableWithDictionaries();
            // Event types are loaded once per report and looked up by ID for each row.
            dtDict.EventTypes = EventTypeEntityBase.GetDictionary();
            dtDict.dataTable = dt;
            dtDict.TimeZone = e.TimeZone;

            QueryRunner.ExecuteReader(new QueryRunner.readerLoopDelegate(AgentGroupActivity_Row), dtDict, query, 
                new SqlParameter("@dtStart", e.StartDateUTC),
                new SqlParameter("@dtEnd", e.EndDateUTC));
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["Group"].ToString() == "") dr["Group"] = "-";
                if (dr["User"].ToString() == "") dr["User"] = "-";
            }
            return dt;
        }
        private static void AgentGroupActivity_Row(IDataReader reader, object data)
        {
            DataTableWithDictionaries dtDict = (DataTableWithDictionaries)data;

            string group = "";
            // The label is "Department / Group" with both names translated, "-" for an internal
            // department, or the group name alone when the group has no department. Any exception
            // while building it, such as converting a null GroupID, leaves the label empty, which
            // AgentGroupActivity then shows as "-".
            try
            {
                int groupID = Convert.ToInt32(reader["GroupID"]);
                GroupEntity g = BridaNix.Data.Caching.GroupCache.Get(groupID);
                DepartmentEntity dept = BridaNix.Data.Caching.DepartmentCache.GetByGroup(g.GroupID);
                if (dept != null)
                    group = dept.IsInternal ? "-" : string.Format("{0} / {1}", TranslationHelper.GetTranslation(dept.DisplayName), TranslationHelper.GetTranslation(g.GroupName));
                else
                    group = string.Format("{0}", TranslationHelper.GetTranslation(g.GroupName));
            }
            catch { } // If group deleted, just leave it blank

            DataTable dt = dtDict.dataTable;
            DataRow row = dt.NewRow();

            DateTime eventDate = Convert.ToDateTime(reader["EventDateUTC"]);
            row["Date"] = dtDict.TimeZone.ConvertFromUtc(eventDate);
            row["Group"] = group;
            row["User"] = reader["UserName"].ToString();
            // An EventTypeID absent from the dictionary throws KeyNotFoundException, which is not
            // caught here.
            row["Event"] = EvbeDex.Common.ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(dtDict.EventTypes[Convert.ToInt32(reader["EventTypeID"])].DisplayName);

            dt.Rows.Add(row);
        }

        /// <summary>
        /// Merges two ranges, where a null end means open-ended. When they do not meet, it returns
        /// false with MinValue and null outputs. Ranges that merely touch still merge: 09:00–10:00
        /// and 10:00–11:00 give 09:00–11:00.
        /// </summary>
        private static bool MergeDateTime(DateTime dt1Start, DateTime? dt1End, DateTime dt2Start, DateTime? dt2End, out DateTime dtOutStart, out DateTime? dtOutEnd)
        {
            dtOutStart = DateTime.MinValue;
            dtOutEnd = null;
            if (dt1End.HasValue && dt2End.HasValue)
            {
                if (dt1Start <= dt2End && dt1End >= dt2Start)
                {
                    dtOutStart = dt1Start < dt2Start ? dt1Start : dt2Start;
                    dtOutEnd = dt1End.Value > dt2End.Value ? dt1End : dt2End;
                    return true;
                }
            }
            else if (!dt1End.HasValue && !dt2End.HasValue)
            {
                // Two open ranges always merge. The result starts at the earlier start and stays
                // open.
                dtOutStart = dt1Start < dt2Start ? dt1Start : dt2Start;
                return true;
            }
            else if (!dt1End.HasValue)
            {
                // An open first range meets a closed second one if the second ends at or after the
                // first starts. The merged range stays open.
                if (dt2End.Value >= dt1Start)
                {
                    dtOutStart = dt1Start < dt2Start ? dt1Start : dt2Start;
                    return true;
                }
            }
            else
            {
                if (dt1End.Value >= dt2Start)
                {
                    dtOutStart = dt1Start < dt2Start ? dt1Start : dt2Start;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Retrieves the coverage time for the given department, group, or agent
        /// </summary>
        /// <param name="e">The required report parameters</param>
        /// <param name="args">The report query event arguments</param>
        /// <returns>The database results</returns> 
        public static DataTable CoverageTime(ReportConsoleEventArgs e, ReportQueryEventArgs args)
        {
            DataTable dt = ReportingEngine.BuildDataTable(args.DataReport.UsedDefinition, e.StartDate, e.EndDate);

            CoverageDataObjectContainer coverageObj = new CoverageDataObjectContainer();
            coverageObj.e = e;

            // GroupBy picks the ID columns that are both selected and sorted by. CoverageTime_Row
            // builds its key from the same columns.
            string groupby = "";
            switch (e.GroupBy.ToLowerInvariant())
            {
                case "department": groupby = "DepartmentID"; break;
                case "group": groupby = "DepartmentID,GroupID"; break;
                case "user": groupby = "UserID"; break;
                // "useringroup" keys rows by department, group and user in CoverageTime_Row.
                case "useringroup": groupby = "DepartmentID,GroupID,UserID"; break;
            }
            // Takes every timing that overlaps the range, or is still open and started before its
            // end, and that was active for tickets or chats.
            string query = @"select " + groupby + @", TimingStartUTC, TimingEndUTC, ActiveForTickets, ActiveForChats, IsAfk from " + UserTimingEntity.TableName + @" where ((TimingEndUTC >= @dtStart and TimingStartUTC <= @dtEnd) or
                    (TimingEndUTC is null and TimingStartUTC <= @dtEnd)) and (ActiveForTickets = 1 or ActiveForChats = 1)
                order by " + groupby;
            QueryRunner.ExecuteReader(CoverageTime_Row, coverageObj, query,
                new SqlParameter("@dtStart", e.StartDateUTC),
                new SqlParameter("@dtEnd", e.EndDateUTC));

            // Now have a filled obj we can use to make the data table
            TimeSpan ts = e.EndDate - e.StartDate;
            // The percentage denominator is the report span in seconds, with zero raised to 1 to
            // avoid dividing by zero. Example: a one-day report has 86400 seconds, so 21600
            // covered seconds give 25.
            int totalScheduledSeconds = (int)ts.TotalSeconds;
            if (totalScheduledSeconds == 0) totalScheduledSeconds = 1;

            // Each key becomes one row. Keys look like "5" for a department or user, "5|12" for
            // department and group, and "5|12|7" for department, group and user, so index 1 is the
            // group ID and index 2 the user ID.
            foreach (KeyValuePair<string, CoverageDataObject> kvp in coverageObj.obj)
            {
                string key = kvp.Key;
                CoverageDataObject obj = kvp.Value;

                DataRow dr = dt.NewRow();
                switch (e.GroupBy.ToLowerInvariant())
                {
                    case "department":
                        int departmentID = Convert.ToInt32(key);
                        dr["Department"] = BridaNix.Data.Caching.DepartmentCache.Get(departmentID).DisplayName;
                        break;
                    case "group":
                        int groupID = Convert.ToInt32(key.Split('|')[1]);
                        DepartmentEntity dept = BridaNix.Data.Caching.DepartmentCache.GetByGroup(groupID);
                        if (dept != null)
                            dr["Group"] = TranslationHelper.GetTranslation(dept.DisplayName) + " / " + TranslationHelper.GetTranslation(BridaNix.Data.Caching.GroupCache.Get(groupID).GroupName);
                        else
                            dr["Group"] = TranslationHelper.GetTranslation(BridaNix.Data.Caching.GroupCache.Get(groupID).GroupName);
                        break;
                    case "user":
                        dr["User"] = BridaNix.Data.Caching.UserCache.GetByUserID(Convert.ToInt32(key)).UserName;
                        break;
                    case "useringroup":
                        string[] parts = key.Split('|');
                        int uigGroupID = Convert.ToInt32(parts[1]);
                        DepartmentEntity uigDept = BridaNix.Data.Caching.DepartmentCache.GetByGroup(uigGroupID);
                        // Group and User are written only if the report table has those columns.
                        if (dt.Columns.Contains("Group"))
                            dr["Group"] = (uigDept != null ? TranslationHelper.GetTranslation(uigDept.DisplayName) + " / " : "") + TranslationHelper.GetTranslation(BridaNix.Data.Caching.GroupCache.Get(uigGroupID).GroupName);
                        if (dt.Columns.Contains("User"))
                            dr["User"] = BridaNix.Data.Caching.UserCache.GetByUserID(Convert.ToInt32(parts[2])).UserName;
                        break;
                    default:
                        break;
                }

                // The ranges in a list never overlap, so summing them counts each covered second
                // once. Every range has an end here, because CoverageTime_Row always sets one.
                int iSeconds = 0;
                foreach (CoverageDateRange range in obj.ticketCoverage)
                {
                    iSeconds += (int)(range.dtEnd.Value - range.dtStart).TotalSeconds;
                }
                dr["TicketCoverageTime"] = new TimeSpan(0, 0, iSeconds);
                // Multiplying in long keeps iSeconds * 100 from overflowing int before the
                // division.
                dr["TicketCoveragePercent"] = (int)(((long)iSeconds * 100) / totalScheduledSeconds);

                iSeconds = 0;
                foreach (CoverageDateRange range in obj.chatCoverage)
                {
                    iSeconds += (int)(range.dtEnd.Value - range.dtStart).TotalSeconds;
                }
                dr["ChatCoverageTime"] = new TimeSpan(0, 0, iSeconds);
                dr["ChatCoveragePercent"] = (int)(((long)iSeconds * 100) / totalScheduledSeconds);

                dt.Rows.Add(dr);
            }

            return dt;
        }
        /// <summary>
        /// Clamps each timing to the report range and to the present, then merges it into the
        /// ranges of its group key. Timings outside the range are skipped.
        /// </summary>
        private static void CoverageTime_Row(IDataReader reader, object data)
        {
            DateTime timingStart = Convert.ToDateTime(reader["TimingStartUTC"]);
            DateTime? timingEnd = null;
            object timingEndobj = reader["TimingEndUTC"];
            if (timingEndobj != DBNull.Value)
                timingEnd = Convert.ToDateTime(timingEndobj);

            CoverageDataObjectContainer coverageObj = (CoverageDataObjectContainer)data;
            if (timingStart > coverageObj.e.EndDateUTC) return; // It's outside the range... don't care about it
            if (timingEnd.HasValue && timingEnd.Value < coverageObj.e.StartDateUTC) return; // It's outside the range... don't care about it
            if (!timingEnd.HasValue) timingEnd = coverageObj.e.EndDateUTC; // Null means timing is still active... set it to the end to find out how much coverage it's giving
            if (timingEnd.Value > coverageObj.e.EndDateUTC) timingEnd = coverageObj.e.EndDateUTC;
            // Time after the current moment is cut off, so a report range that is still running
            // counts only coverage up to now.
            if (timingEnd.Value > DateTime.UtcNow) timingEnd = DateTime.UtcNow;
            if (timingStart < coverageObj.e.StartDateUTC) timingStart = coverageObj.e.StartDateUTC;
            
            TimeSpan ts = timingEnd.Value - timingStart;
            if (Math.Abs(ts.TotalSeconds) < 1) return; // Ignore timings that are less than 1 second, I guess...

            string key = "";
            switch (coverageObj.e.GroupBy.ToLowerInvariant())
            {
                case "department":
                    key = reader["DepartmentID"].ToString();
                    break;
                case "group":
                    key = reader["DepartmentID"] + "|" + reader["GroupID"];
                    break;
                case "user":
                    key = reader["UserID"].ToString();
                    break;
                case "useringroup":
                    key = reader["DepartmentID"] + "|" + reader["GroupID"] + "|" + reader["UserID"];
                    break;
                default:
                    break;
            }
            if (!coverageObj.obj.TryGetValue(key, out CoverageDataObject coverageObject))
            {
                coverageObject = new CoverageDataObject();
                coverageObj.obj[key] = coverageObject;
            }
            
            // Ticket coverage counts whenever the timing is active for tickets. Chat coverage also
            // needs IsAfk to be false, so AFK time adds to tickets only.
            if (Convert.ToBoolean(reader["ActiveForTickets"])) MergeIntoCoverageList(coverageObject.ticketCoverage, timingStart, timingEnd);
            if (Convert.ToBoolean(reader["ActiveForChats"]) && !Convert.ToBoolean(reader["IsAfk"])) MergeIntoCoverageList(coverageObject.chatCoverage, timingStart, timingEnd);
        }

        /// <summary>
        /// Merges into an overlapping range and then merges the result with any other range it now
        /// overlaps, so bridged ranges are joined and counted once.
        /// </summary>
        private static void MergeIntoCoverageList(ICollection<CoverageDateRange> list, DateTime dt1, DateTime? dt2)
        { // Used as part of the Coverage time step...
            // Example: with 09:00–10:00 and 11:00–12:00 in the list, adding 09:30–11:30 first
            // forms 09:00–11:30, and the recursive call joins that with 11:00–12:00 into
            // 09:00–12:00.
            bool mergeOccurred = false;
            foreach (CoverageDateRange range in list)
            {
                DateTime dtStart;
                DateTime? dtEnd;
                if (MergeDateTime(dt1, dt2, range.dtStart, range.dtEnd, out dtStart, out dtEnd))
                {
                    // The break right after Remove is needed, because continuing the foreach over
                    // the changed List that callers pass would throw InvalidOperationException.
                    list.Remove(range);
                    MergeIntoCoverageList(list, dtStart, dtEnd);
                    mergeOccurred = true;
                    break;
                }
            }
            if (mergeOccurred) return;

            // A range that meets none of the existing ones is added as a new entry.
            CoverageDateRange newRange = new CoverageDateRange();
            newRange.dtStart = dt1;
            newRange.dtEnd = dt2;
            list.Add(newRange);
        }
        /// <summary>
        /// Per-key coverage: ticket and chat ranges are kept in separate lists, each free of
        /// overlaps.
        /// </summary>
        private class CoverageDataObject
        { // Used as part of the Coverage time step on the first pass
            public List<CoverageDateRange> chatCoverage = new List<CoverageDateRange>();
            public List<CoverageDateRange> ticketCoverage = new List<CoverageDateRange>();
        }
        /// <summary>
        /// Maps each group key to its coverage and carries the report arguments used for range
        /// clamping and GroupBy.
        /// </summary>
        private class CoverageDataObjectContainer
        { // Used as part of the Coverage time step
            public Dictionary<string, CoverageDataObject> obj = new Dictionary<string, CoverageDataObject>();
            public ReportConsoleEventArgs e;
        }
        /// <summary>
        /// dtEnd is nullable for open ranges, but every range the coverage code stores has an end.
        /// </summary>
        private class CoverageDateRange
        { // Used as part of the Coverage time step (both passes)
            public DateTime? dtEnd;
            public DateTime dtStart;
        }
        /// <summary>
        /// Row-callback state shared by the abandoned-chat and group-activity reports; only
        /// AgentGroupActivity fills EventTypes.
        /// </summary>
        private class DataTableWithDictionaries
        {
            public DataTable dataTable;
            public Dictionary<int, EventTypeEntity> EventTypes;
            public EvbeDex.Common.TimeZone.TimeZoneInfo TimeZone;
        }
    }
}
