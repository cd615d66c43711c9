/*
 * Builds SQL text for ticket statistics. Each builder appends to inputs.CurrentQuery and adds any
 * SqlParameter it needs to inputs.CurrentParameters; nothing is run here. Every builder follows
 * the same order: it points the date, department, group and user field settings at the alias of
 * its driving table, writes a select with the caller's optional Select prefix and one aggregate
 * named resultValue, adds joins, calls AddOtherJoinsForTicket with that alias, writes its where
 * clause, and calls AddCommonWhereAndGroupBy last. Timing builders use alias TT and an
 * interval-overlap test, while event-log builders use alias EL and a between test on the event
 * date plus an event type.
 */
using System;
using System.Linq;

using System.Data.SqlClient;

using BridaNix.Data;
using BridaNix.Data.HelperClasses;

namespace BridaNix.Business.Stats
{
    /// <summary>
    /// Operations to aid in building statistics queries.
    /// </summary>
    internal static class QueriesForTickets
    {
        /// <summary>
        /// Counts distinct tickets that have a timing row overlapping the date range while in a
        /// status flagged both open and active, skipping tickets flagged deleted.
        /// </summary>
        internal static void DistinctTicketsOpenQuery(QueryInput inputs)
        {
            // These four settings name columns through the TT alias joined below. They are stored
            // on inputs before any helper is called, so they must name columns reachable through
            // this method's own aliases.
            inputs.DateField = "TT.TimingStartUTC";
            inputs.DepartmentIDField = "TT.DepartmentID";
            inputs.GroupIDField = "TT.GroupID";
            inputs.UserIDField = "TT.UserID";
            inputs.CurrentQuery.Append("select ");
            // Select is read through .Length, so it must not be null. When it is not empty it is
            // emitted before the aggregate with a comma, so Select "D.Name" yields "select D.Name,
            // count(distinct TT.TicketID) as resultValue ".
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            // A ticket can have several timing rows that match, so the count is distinct, and each
            // ticket counts once per result row.
            inputs.CurrentQuery.Append("count(distinct TT.TicketID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} TT ", TicketTimingEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on TT.TicketID = T.TicketID ", TicketEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} TS on TT.TicketStatusID = TS.TicketStatusID ", TicketStatusEntity.TableName);
            // The alias passed here must match the one used in the from clause ("TT"), or any join
            // condition built from it would refer to an undefined alias.
            QueriesBase.AddOtherJoinsForTicket(inputs, "TT");
            // Overlap test: a closed timing row counts when it ends at or after the range start
            // and starts at or before the range end, and a row with a null end counts when it
            // started by the range end. For example, a row running from day 1 to day 3 matches a
            // day 2 to day 5 range because 3 >= 2 and 1 <= 5.
            inputs.CurrentQuery.Append("where ((TT.TimingEndUTC >= @dtStart and TT.TimingStartUTC <= @dtEnd) or (TT.TimingEndUTC is null and TT.TimingStartUTC <= @dtEnd)) ");
            inputs.CurrentQuery.Append("and TS.IsOpen = 1 and TS.IsActive = 1 and T.IsDeleted = 0 ");
            // Called after the where clause has begun. Each fragment above ends with a space, so
            // whatever this call appends joins on cleanly.
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Counts distinct non-deleted tickets with a timing row that overlaps the range, in any
        /// status, since there is no status join here.
        /// </summary>
        internal static void DistinctTicketsModifiedQuery(QueryInput inputs)
        {
            inputs.DateField = "TT.TimingStartUTC";
            inputs.DepartmentIDField = "TT.DepartmentID";
            inputs.GroupIDField = "TT.GroupID";
            inputs.UserIDField = "TT.UserID";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            inputs.CurrentQuery.Append("count(distinct TT.TicketID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} TT ", TicketTimingEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on TT.TicketID = T.TicketID ", TicketEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "TT");
            // Unlike the open-ticket test, the null-end branch also requires TimingStartUTC >=
            // @dtStart. A still-running row that began before the range counts only when another
            // of the ticket's rows ends inside or after the range start.
            inputs.CurrentQuery.Append("where ((TT.TimingEndUTC >= @dtStart and TT.TimingStartUTC <= @dtEnd) or (TT.TimingEndUTC is null and TT.TimingStartUTC <= @dtEnd and TT.TimingStartUTC >= @dtStart)) ");
            inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Counts distinct non-deleted tickets whose status-change events in the range moved them
        /// into a locked status.
        /// </summary>
        internal static void DistinctTicketsLockedQuery(QueryInput inputs)
        {
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            inputs.CurrentQuery.Append("count(distinct EL.TicketID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", TicketEventLogEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on EL.TicketID = T.TicketID ", TicketEntity.TableName);
            // TS1 joins the new status (EL.TicketStatusID) and TS2 joins the previous one
            // (EL.OldTicketStatusID). As inner joins, they drop events whose status IDs have no
            // row in the status table.
            inputs.CurrentQuery.AppendFormat("inner join {0} TS1 on EL.TicketStatusID = TS1.TicketStatusID ", TicketStatusEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} TS2 on EL.OldTicketStatusID = TS2.TicketStatusID ", TicketStatusEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "EL");
            inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");
            // Only @ET is added here. The SQL also refers to @dtStart and @dtEnd, so those must be
            // in CurrentParameters by the time the command runs.
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Ticket_StatusChanged));
            // A change from an unlocked status to one that is both not open and locked matches. A
            // change between two locked statuses does not, because TS2.IsLocked must be 0.
            inputs.CurrentQuery.Append("and TS1.IsOpen = 0 and TS1.IsLocked = 1 and TS2.IsLocked = 0 ");
            inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Counts distinct non-deleted tickets with at least one outgoing-message event in the
        /// range that was not logged by the background process.
        /// </summary>
        internal static void DistinctTicketsRepliedToQuery(QueryInput inputs)
        {
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            inputs.CurrentQuery.Append("count(distinct EL.TicketID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", TicketEventLogEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on EL.TicketID = T.TicketID ", TicketEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "EL");
            inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Ticket_OutgoingMessage));
            // The interface value is written into the SQL as a number literal rather than bound as
            // a parameter, so it needs no entry in CurrentParameters.
            inputs.CurrentQuery.AppendFormat("and EL.InterfaceUsed != {0} ", (int)InterfaceUsedTypes.BackgroundProcess);
            inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Counts distinct non-deleted tickets whose status-change events in the range took them
        /// from an open status to a not-open one, excluding background-process events.
        /// </summary>
        internal static void DistinctTicketsClosedQuery(QueryInput inputs)
        {
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            inputs.CurrentQuery.Append("count(distinct EL.TicketID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", TicketEventLogEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on EL.TicketID = T.TicketID ", TicketEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} TS1 on EL.TicketStatusID = TS1.TicketStatusID ", TicketStatusEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} TS2 on EL.OldTicketStatusID = TS2.TicketStatusID ", TicketStatusEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "EL");
            inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Ticket_StatusChanged));
            // Open-to-not-open is the closing transition. Here TS2 is the old status and TS1 the
            // new one.
            inputs.CurrentQuery.Append("and TS1.IsOpen = 0 and TS2.IsOpen = 1 ");
            // This condition is the exact complement of the one in DistinctTicketsAutoClosedQuery,
            // so every qualifying closing event falls into one of the two. A ticket closed both
            // ways within the range is counted by both.
            inputs.CurrentQuery.AppendFormat("and EL.InterfaceUsed != {0} ", (int)InterfaceUsedTypes.BackgroundProcess);
            inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Counts the same open-to-not-open transitions as DistinctTicketsClosedQuery, limited to
        /// events logged with the BackgroundProcess interface value.
        /// </summary>
        internal static void DistinctTicketsAutoClosedQuery(QueryInput inputs)
        {
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            inputs.CurrentQuery.Append("count(distinct EL.TicketID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", TicketEventLogEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on EL.TicketID = T.TicketID ", TicketEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} TS1 on EL.TicketStatusID = TS1.TicketStatusID ", TicketStatusEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} TS2 on EL.OldTicketStatusID = TS2.TicketStatusID ", TicketStatusEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "EL");
            inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Ticket_StatusChanged));
            inputs.CurrentQuery.Append("and TS1.IsOpen = 0 and TS2.IsOpen = 1 ");
            inputs.CurrentQuery.AppendFormat("and EL.InterfaceUsed = {0} ", (int)InterfaceUsedTypes.BackgroundProcess);
            inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Counts distinct tickets with a deletion event in the range. There is no join to the
        /// ticket table, so no IsDeleted filter applies. The department, group and user field
        /// settings are left as they were on inputs.
        /// </summary>
        internal static void DistinctTicketsDeletedQuery(QueryInput inputs)
        {
            inputs.DateField = "EL.EventDateUTC";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            inputs.CurrentQuery.Append("count(distinct EL.TicketID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", TicketEventLogEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "EL");
            inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Ticket_Deleted));
            // Only deletions logged with the AgentWebInterface interface value are counted.
            inputs.CurrentQuery.AppendFormat("and EL.InterfaceUsed = {0} ", (int)InterfaceUsedTypes.AgentWebInterface);
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Counts distinct non-deleted tickets whose status-change events in the range moved them
        /// from a not-open status to an open one, from any interface.
        /// </summary>
        internal static void DistinctTicketsReopenedQuery(QueryInput inputs)
        {
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            inputs.CurrentQuery.Append("count(distinct EL.TicketID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", TicketEventLogEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on EL.TicketID = T.TicketID ", TicketEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} TS1 on EL.TicketStatusID = TS1.TicketStatusID ", TicketStatusEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} TS2 on EL.OldTicketStatusID = TS2.TicketStatusID ", TicketStatusEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "EL");
            inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Ticket_StatusChanged));
            // This is the reverse of the closing test: the new status TS1 is open and the old
            // status TS2 is not.
            inputs.CurrentQuery.Append("and TS1.IsOpen = 1 and TS2.IsOpen = 0 ");
            inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// This is the reopened count limited to the AgentWebInterface and WebService interface values.
        /// </summary>
        internal static void DistinctTicketsReopenedByAgentsQuery(QueryInput inputs)
        {
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            inputs.CurrentQuery.Append("count(distinct EL.TicketID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", TicketEventLogEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on EL.TicketID = T.TicketID ", TicketEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} TS1 on EL.TicketStatusID = TS1.TicketStatusID ", TicketStatusEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} TS2 on EL.OldTicketStatusID = TS2.TicketStatusID ", TicketStatusEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "EL");
            inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Ticket_StatusChanged));
            // Each interface value is bound as its own parameter. @I1 and @I2 are added to this
            // query's parameter list right after this text.
            inputs.CurrentQuery.Append("and TS1.IsOpen = 1 and TS2.IsOpen = 0 and (EL.InterfaceUsed=@I1 or EL.InterfaceUsed=@I2) ");
            // The object cast makes the call bind to the SqlParameter(string, object) constructor
            // whatever the constant's value.
            inputs.CurrentParameters.Add(new SqlParameter("@I1", (object)(int)InterfaceUsedTypes.AgentWebInterface));
            inputs.CurrentParameters.Add(new SqlParameter("@I2", (int)InterfaceUsedTypes.WebService));
            inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// This is the reopened count limited to the BackgroundProcess, Email
        /// and UserWebInterface interface values. These are disjoint from the two used in the by-agents
        /// query.
        /// </summary>
        internal static void DistinctTicketsReopenedByUsersQuery(QueryInput inputs)
        {
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            inputs.CurrentQuery.Append("count(distinct EL.TicketID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", TicketEventLogEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on EL.TicketID = T.TicketID ", TicketEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} TS1 on EL.TicketStatusID = TS1.TicketStatusID ", TicketStatusEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} TS2 on EL.OldTicketStatusID = TS2.TicketStatusID ", TicketStatusEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "EL");
            inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Ticket_StatusChanged));
            // The parameter names @I1 to @I3 are reused by other builders with different values.
            // Each built query therefore needs its own QueryInput, or the same name would be added
            // twice.
            inputs.CurrentQuery.Append("and TS1.IsOpen = 1 and TS2.IsOpen = 0 and (EL.InterfaceUsed=@I1 or EL.InterfaceUsed=@I2 or EL.InterfaceUsed=@I3) ");
            inputs.CurrentParameters.Add(new SqlParameter("@I1", (int)InterfaceUsedTypes.BackgroundProcess));
            inputs.CurrentParameters.Add(new SqlParameter("@I2", (int)InterfaceUsedTypes.Email));
            inputs.CurrentParameters.Add(new SqlParameter("@I3", (int)InterfaceUsedTypes.UserWebInterface));
            inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Averages ElapsedSeconds over timing rows that overlap the range and are flagged
        /// CountInResponseTime, for non-deleted tickets.
        /// </summary>
        internal static void AverageResponseTimeSecondsQuery(QueryInput inputs)
        {
            inputs.DateField = "TT.TimingStartUTC";
            inputs.DepartmentIDField = "TT.DepartmentID";
            inputs.GroupIDField = "TT.GroupID";
            inputs.UserIDField = "TT.UserID";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            // This averages per timing row, not per ticket. Rows of 60 and 180 seconds give 120
            // even if both belong to one ticket.
            inputs.CurrentQuery.Append("avg(TT.ElapsedSeconds) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} TT ", TicketTimingEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on TT.TicketID = T.TicketID ", TicketEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "TT");
            inputs.CurrentQuery.Append("where ((TT.TimingEndUTC >= @dtStart and TT.TimingStartUTC <= @dtEnd) or (TT.TimingEndUTC is null and TT.TimingStartUTC <= @dtEnd)) ");
            inputs.CurrentQuery.Append("and TT.CountInResponseTime = 1 ");
            inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Same overlap and averaging as AverageResponseTimeSecondsQuery, but over rows flagged
        /// CountInInitialResponseTime.
        /// </summary>
        internal static void AverageInitialResponseTimeSecondsQuery(QueryInput inputs)
        {
            inputs.DateField = "TT.TimingStartUTC";
            inputs.DepartmentIDField = "TT.DepartmentID";
            inputs.GroupIDField = "TT.GroupID";
            inputs.UserIDField = "TT.UserID";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            inputs.CurrentQuery.Append("avg(TT.ElapsedSeconds) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} TT ", TicketTimingEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on TT.TicketID = T.TicketID ", TicketEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "TT");
            inputs.CurrentQuery.Append("where ((TT.TimingEndUTC >= @dtStart and TT.TimingStartUTC <= @dtEnd) or (TT.TimingEndUTC is null and TT.TimingStartUTC <= @dtEnd)) ");
            inputs.CurrentQuery.Append("and TT.CountInInitialResponseTime = 1 ");
            inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Averages the response rows that are not initial ones, so rows counted by the
        /// initial-response average are left out.
        /// </summary>
        internal static void AverageFollowupResponseTimeSecondsQuery(QueryInput inputs)
        {
            inputs.DateField = "TT.TimingStartUTC";
            inputs.DepartmentIDField = "TT.DepartmentID";
            inputs.GroupIDField = "TT.GroupID";
            inputs.UserIDField = "TT.UserID";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            inputs.CurrentQuery.Append("avg(TT.ElapsedSeconds) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} TT ", TicketTimingEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on TT.TicketID = T.TicketID ", TicketEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "TT");
            inputs.CurrentQuery.Append("where ((TT.TimingEndUTC >= @dtStart and TT.TimingStartUTC <= @dtEnd) or (TT.TimingEndUTC is null and TT.TimingStartUTC <= @dtEnd)) ");
            // A row flagged for both response measures is excluded here. A row flagged for neither
            // is excluded from all three averages.
            inputs.CurrentQuery.Append("and TT.CountInResponseTime = 1 and TT.CountInInitialResponseTime = 0 ");
            inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Counts distinct non-deleted tickets with a creation event in the range, whatever
        /// interface logged it.
        /// </summary>
        internal static void NewTicketsQuery(QueryInput inputs)
        {
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            inputs.CurrentQuery.Append("count(distinct EL.TicketID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", TicketEventLogEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on EL.TicketID = T.TicketID ", TicketEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "EL");
            inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Ticket_Created));
            inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// This is the creation count limited to the AgentWebInterface interface value.
        /// </summary>
        internal static void NewTicketsByAgentsQuery(QueryInput inputs)
        {
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            inputs.CurrentQuery.Append("count(distinct EL.TicketID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", TicketEventLogEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on EL.TicketID = T.TicketID ", TicketEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "EL");
            inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Ticket_Created));
            // Only creation events logged through AgentWebInterface pass, bound as @I1 with the
            // object cast used elsewhere.
            inputs.CurrentQuery.Append("and EL.InterfaceUsed = @I1 ");
            inputs.CurrentParameters.Add(new SqlParameter("@I1", (object)(int)InterfaceUsedTypes.AgentWebInterface));
            inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// This is the creation count limited to the BackgroundProcess, UserWebInterface
        /// and WebService interface values.
        /// </summary>
        internal static void NewTicketsByUserInterfaceQuery(QueryInput inputs)
        {
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            inputs.CurrentQuery.Append("count(distinct EL.TicketID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", TicketEventLogEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on EL.TicketID = T.TicketID ", TicketEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "EL");
            inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Ticket_Created));
            // Together with the agent and email variants, this covers five interface values. A
            // creation event logged with any other value is counted only by NewTicketsQuery.
            // WebService falls on this side here but on the agent side in the reopened split.
            inputs.CurrentQuery.Append("and (EL.InterfaceUsed = @I1 or EL.InterfaceUsed = @I2 or EL.InterfaceUsed = @I3) ");
            inputs.CurrentParameters.Add(new SqlParameter("@I1", (int)InterfaceUsedTypes.BackgroundProcess));
            inputs.CurrentParameters.Add(new SqlParameter("@I2", (int)InterfaceUsedTypes.UserWebInterface));
            inputs.CurrentParameters.Add(new SqlParameter("@I3", (int)InterfaceUsedTypes.WebService));
            inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// This is the creation count limited to the Email interface value.
        /// </summary>
        internal static void NewTicketsByEmailQuery(QueryInput inputs)
        {
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            inputs.CurrentQuery.Append("count(distinct EL.TicketID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", TicketEventLogEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on EL.TicketID = T.TicketID ", TicketEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "EL");
            inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Ticket_Created));
            inputs.CurrentQuery.Append("and EL.InterfaceUsed = @I1 ");
            // A single interface value is needed here, so one parameter is bound.
            inputs.CurrentParameters.Add(new SqlParameter("@I1", (int)InterfaceUsedTypes.Email));
            inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Counts transfers grouped by the department, group and user the ticket moved to. Only
        /// events logged with the AgentWebInterface interface value count.
        /// </summary>
        internal static void TicketsTransferredFromOtherGroupsQuery(QueryInput inputs)
        {
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            inputs.CurrentQuery.Append("count(distinct EL.TicketID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", TicketEventLogEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on EL.TicketID = T.TicketID ", TicketEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "EL");
            inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Ticket_Transfer));
            inputs.CurrentQuery.Append("and EL.InterfaceUsed = @I1 ");
            inputs.CurrentParameters.Add(new SqlParameter("@I1", (object)(int)InterfaceUsedTypes.AgentWebInterface));
            // The filter depends on the view. A transfer moving a ticket from one user to another
            // inside the same group counts in the ByUser view but not the ByGroup view. Any view
            // not listed adds no change test, so every transfer event passes.
            switch (inputs.View)
            {
                case QueryView.ByDepartment:
                    inputs.CurrentQuery.Append("and EL.OldDepartmentID != EL.DepartmentID ");
                    break;
                case QueryView.ByGroup:
                    inputs.CurrentQuery.Append("and EL.OldGroupID != EL.GroupID ");
                    break;
                case QueryView.ByUser:
                    inputs.CurrentQuery.Append("and EL.OldUserID != EL.UserID ");
                    break;
                case QueryView.ByUserWithGroup:
                    // For ByUserWithGroup, both the group and the user must differ. A user change
                    // within the same group is excluded.
                    inputs.CurrentQuery.Append("and EL.OldGroupID != EL.GroupID and EL.OldUserID != EL.UserID ");
                    break;
            }
            inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Applies the same transfer filters as TicketsTransferredFromOtherGroupsQuery, but the
        /// results are attributed to where tickets came from rather than where they went.
        /// </summary>
        internal static void TicketsTransferredToOtherGroupsQuery(QueryInput inputs)
        {
            // Pointing these settings at the Old* columns makes the grouping and filtering follow
            // the ticket's previous department, group and user.
            inputs.DepartmentIDField = "EL.OldDepartmentID";
            inputs.GroupIDField = "EL.OldGroupID";
            inputs.UserIDField = "EL.OldUserID";
            inputs.DateField = "EL.EventDateUTC";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            inputs.CurrentQuery.Append("count(distinct EL.TicketID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", TicketEventLogEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on EL.TicketID = T.TicketID ", TicketEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "EL");
            inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Ticket_Transfer));
            inputs.CurrentQuery.Append("and EL.InterfaceUsed = @I1 ");
            inputs.CurrentParameters.Add(new SqlParameter("@I1", (object)(int)InterfaceUsedTypes.AgentWebInterface));
            switch (inputs.View)
            {
                case QueryView.ByDepartment:
                    inputs.CurrentQuery.Append("and EL.OldDepartmentID != EL.DepartmentID ");
                    break;
                case QueryView.ByGroup:
                    inputs.CurrentQuery.Append("and EL.OldGroupID != EL.GroupID ");
                    break;
                case QueryView.ByUser:
                    inputs.CurrentQuery.Append("and EL.OldUserID != EL.UserID ");
                    break;
                case QueryView.ByUserWithGroup:
                    inputs.CurrentQuery.Append("and EL.OldGroupID != EL.GroupID and EL.OldUserID != EL.UserID ");
                    break;
            }
            inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Counts distinct non-deleted tickets that were transferred from the queue user to another
        /// user, within the same department and group, during the range.
        /// </summary>
        internal static void TicketsAssignedFromQueueQuery(QueryInput inputs)
        {
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            inputs.CurrentQuery.Append("count(distinct EL.TicketID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", TicketEventLogEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on EL.TicketID = T.TicketID ", TicketEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "EL");
            inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Ticket_Transfer));
            // All four tests must hold. A transfer that also changes group is excluded, as is a
            // queue-to-queue event, because UserID must differ from OldUserID.
            inputs.CurrentQuery.Append("and EL.OldDepartmentID = EL.DepartmentID and EL.OldGroupID = EL.GroupID and EL.OldUserID = @uidqueue and EL.UserID != EL.OldUserID ");
            // The queue user's ID is bound as @uidqueue rather than written into the SQL text.
            inputs.CurrentParameters.Add(new SqlParameter("@uidqueue", UserEntity.User_Queue));
            inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Shared builder for event-log counts of one event type in the range on non-deleted
        /// tickets. It adds no interface or status filter.
        /// </summary>
        private static void QueryEventLogCount(QueryInput inputs, EventTypeEntity.EventTypes eventType, string distinctID)
        {
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            // With a null or empty distinctID, every matching event row is counted, so three
            // messages on one ticket count as 3. Otherwise distinctID is inserted as raw text
            // after "EL.", so it must be a column name of the event log.
            if (string.IsNullOrEmpty(distinctID))
                inputs.CurrentQuery.Append("count(*) as resultValue ");
            else
                inputs.CurrentQuery.AppendFormat("count(distinct EL.{0}) as resultValue ", distinctID);
            inputs.CurrentQuery.AppendFormat("from {0} EL ", TicketEventLogEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on EL.TicketID = T.TicketID ", TicketEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "EL");
            inputs.CurrentQuery.Append("where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET ");
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)eventType));
            inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        internal static void MessagesReceivedQuery(QueryInput inputs)
        {
            // Passes null, so this counts every incoming-message event rather than distinct
            // tickets.
            QueryEventLogCount(inputs, EventTypeEntity.EventTypes.Ticket_IncomingMessage, null);
        }

        internal static void MessagesSentQuery(QueryInput inputs)
        {
            // Passes null, so this counts every outgoing-message event, including several on one
            // ticket.
            QueryEventLogCount(inputs, EventTypeEntity.EventTypes.Ticket_OutgoingMessage, null);
        }

        /// <summary>
        /// Computes incoming-message events per ticket: the number of events divided by the number
        /// of distinct tickets that had them.
        /// </summary>
        internal static void AvgMessagesReceivedPerTicketQuery(QueryInput inputs)
        {
            // The count is cast before dividing so the result keeps its fraction. Seven events
            // over two tickets gives 3.5, where plain integer division would give 3.
            string valueFieldType = "float";
            string WhereClause = "where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET and T.IsDeleted = 0 ";
            // On the MySQL direct path, the cast type becomes DECIMAL and the two date
            // placeholders are replaced with quoted literals. StartUtc and EndUtc are read through
            // .Value, so both must have a value on this path or the call throws.
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                valueFieldType = "DECIMAL";
                // Only the text of WhereClause is rewritten here. @ET is still bound as a
                // parameter on both paths.
                WhereClause = WhereClause.Replace("@dtStart", string.Format("'{0}'", inputs.StartUtc.Value.ToString("yyyy-M-dd HH:mm:ss")));
                WhereClause = WhereClause.Replace("@dtEnd", string.Format("'{0}'", inputs.EndUtc.Value.ToString("yyyy-M-dd HH:mm:ss")));
            }
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            // The deleted-ticket test is part of WhereClause in this method, not a separate
            // append.
            inputs.CurrentQuery.Append("cast(count(*) as " + valueFieldType + ")/count(distinct EL.TicketID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", TicketEventLogEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on EL.TicketID = T.TicketID ", TicketEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "EL");
            inputs.CurrentQuery.Append(WhereClause);
            // The parameter is added after the where clause that uses it. This order is allowed
            // because the parameters are bound only when the command runs, not as the text is
            // built.
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Ticket_IncomingMessage));
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Same build as AvgMessagesReceivedPerTicketQuery, including the MySQL direct handling,
        /// but over outgoing-message events.
        /// </summary>
        internal static void AvgMessagesSentPerTicketQuery(QueryInput inputs)
        {
            string valueFieldType = "float";
            string WhereClause = "where EL.EventDateUTC between @dtStart and @dtEnd and EL.EventTypeID = @ET and T.IsDeleted = 0 ";
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                valueFieldType = "DECIMAL";
                WhereClause = WhereClause.Replace("@dtStart", string.Format("'{0}'", inputs.StartUtc.Value.ToString("yyyy-M-dd HH:mm:ss")));
                WhereClause = WhereClause.Replace("@dtEnd", string.Format("'{0}'", inputs.EndUtc.Value.ToString("yyyy-M-dd HH:mm:ss")));
            }
            inputs.DepartmentIDField = "EL.DepartmentID";
            inputs.GroupIDField = "EL.GroupID";
            inputs.UserIDField = "EL.UserID";
            inputs.DateField = "EL.EventDateUTC";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            inputs.CurrentQuery.Append("cast(count(*) as " + valueFieldType + ")/count(distinct EL.TicketID) as resultValue ");
            inputs.CurrentQuery.AppendFormat("from {0} EL ", TicketEventLogEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on EL.TicketID = T.TicketID ", TicketEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "EL");
            inputs.CurrentQuery.Append(WhereClause);
            inputs.CurrentParameters.Add(new SqlParameter("@ET", (int)EventTypeEntity.EventTypes.Ticket_OutgoingMessage));
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Computes average open time per ticket: the total ElapsedSeconds of timing rows in open
        /// statuses, divided by the number of distinct tickets among those rows.
        /// </summary>
        internal static void AverageTimeOpenQuery(QueryInput inputs)
        {
            inputs.DateField = "TT.TimingStartUTC";
            inputs.DepartmentIDField = "TT.DepartmentID";
            inputs.GroupIDField = "TT.GroupID";
            inputs.UserIDField = "TT.UserID";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0) 
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            // Rows are summed across tickets before dividing. Open rows of 100 and 300 seconds on
            // one ticket and 200 on another give 600 / 2 = 300.
            inputs.CurrentQuery.Append("sum(TT.ElapsedSeconds) / count(distinct TT.ticketID) as resultValue  ");
            inputs.CurrentQuery.AppendFormat("from {0} TT ", TicketTimingEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on TT.TicketID = T.TicketID ", TicketEntity.TableName); 
            inputs.CurrentQuery.AppendFormat("inner join {0} TS on TT.TicketStatusID = TS.TicketStatusID ", TicketStatusEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "TT");
            // A ticket qualifies when any of its timing rows overlaps the range. Once it
            // qualifies, all of its open-status rows are summed, including rows that lie outside
            // the range.
            inputs.CurrentQuery.AppendFormat("where TT.ticketID in (select TT2.ticketID from {0} TT2 ", TicketTimingEntity.TableName);
            inputs.CurrentQuery.Append("where ((TT2.TimingEndUTC >= @dtStart and TT2.TimingStartUTC <= @dtEnd) or (TT2.TimingEndUTC is null and TT2.TimingStartUTC <= @dtEnd)) ");
            inputs.CurrentQuery.Append(") and TS.IsOpen = 1 ");
            inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }

        /// <summary>
        /// Same as AverageTimeOpenQuery, but only timing rows in statuses flagged both open and
        /// active are summed.
        /// </summary>
        internal static void AverageTimeActiveQuery(QueryInput inputs)
        {
            inputs.DateField = "TT.TimingStartUTC";
            inputs.DepartmentIDField = "TT.DepartmentID";
            inputs.GroupIDField = "TT.GroupID";
            inputs.UserIDField = "TT.UserID";
            inputs.CurrentQuery.Append("select ");
            if (inputs.Select.Length > 0)
                inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
            inputs.CurrentQuery.Append("sum(TT.ElapsedSeconds) / count(distinct TT.ticketID) as resultValue  ");
            inputs.CurrentQuery.AppendFormat("from {0} TT ", TicketTimingEntity.TableName);
            inputs.CurrentQuery.AppendFormat("inner join {0} T on TT.TicketID = T.TicketID ", TicketEntity.TableName); 
            inputs.CurrentQuery.AppendFormat("inner join {0} TS on TT.TicketStatusID = TS.TicketStatusID ", TicketStatusEntity.TableName);
            QueriesBase.AddOtherJoinsForTicket(inputs, "TT");
            inputs.CurrentQuery.AppendFormat("where TT.ticketID in (select TT2.ticketID from {0} TT2 ", TicketTimingEntity.TableName);
            inputs.CurrentQuery.Append("where ((TT2.TimingEndUTC >= @dtStart and TT2.TimingStartUTC <= @dtEnd) or (TT2.TimingEndUTC is null and TT2.TimingStartUTC <= @dtEnd)) ");
            // The extra IsActive test applies only to the summed rows. Whether a ticket qualifies
            // is still decided by the unfiltered subquery.
            inputs.CurrentQuery.Append(") and TS.IsOpen = 1 and TS.IsActive = 1 ");
            inputs.CurrentQuery.Append("and T.IsDeleted = 0 ");
            QueriesBase.AddCommonWhereAndGroupBy(inputs);
        }
    }
}
