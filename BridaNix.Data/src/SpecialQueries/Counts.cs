using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace BridaNix.Data.SpecialQueries
{
    /// <summary>Special queries describing counts of objects</summary>
    public static class Counts
    {
        /// <summary>Returns a dictionary of user counts by department</summary>
        public static Dictionary<int, int> GetUserCountsByDepartment()
        {
            var counts = new Dictionary<int, int>();
            // A department with no rows in the table does not appear in the result, so a lookup
            // for it must treat a missing key as zero.
            QueryRunner.ExecuteReader(ReadCountHandler, counts, $"select DepartmentID as id, count(distinct UserID) as cnt from {UserInGroupEntityBase.TableName} group by DepartmentID");
            return counts;
        }

        /// <summary>Returns a dictionary of user counts by group</summary>
        public static Dictionary<int, int> GetUserCountsByGroup()
        {
            var counts = new Dictionary<int, int>();
            QueryRunner.ExecuteReader(ReadCountHandler, counts, $"select GroupID as id, count(distinct UserID) as cnt from {UserInGroupEntityBase.TableName} group by GroupID");
            return counts;
        }

        /// <summary>Returns a dictionary of all active tickets counts by department</summary>
        public static Dictionary<int, int> GetAllActiveTicketsByDepartment()
        {
            var counts = new Dictionary<int, int>();
            // A ticket counts only if its status is both open and active and the ticket is not
            // deleted. Because of the inner join, tickets whose status row is missing are not
            // counted.
            QueryRunner.ExecuteReader(ReadCountHandler, counts, $"select T.DepartmentID as id, count(*) as cnt from {TicketEntityBase.TableName} T inner join {TicketStatusEntityBase.TableName} TS on T.TicketStatusID = TS.TicketStatusID where TS.IsOpen = 1 and TS.IsActive = 1 and T.IsDeleted = 0 group by T.DepartmentID");
            return counts;
        }

        /// <summary>Returns a dictionary of all active tickets counts by group</summary>
        public static Dictionary<int, int> GetAllActiveTicketsByGroup()
        {
            var counts = new Dictionary<int, int>();
            // Uses the same rules as the department count, grouped by GroupID instead. Groups with
            // no open tickets are absent from the result.
            QueryRunner.ExecuteReader(ReadCountHandler, counts, $"select T.GroupID as id, count(*) as cnt from {TicketEntityBase.TableName} T inner join {TicketStatusEntityBase.TableName} TS on T.TicketStatusID = TS.TicketStatusID where TS.IsOpen = 1 and TS.IsActive = 1 and T.IsDeleted = 0 group by T.GroupID");
            return counts;
        }

        /// <summary>Returns a dictionary of all active chats by department</summary>
        public static Dictionary<int, int> GetAllActiveChatsByDepartment()
        {
            var counts = new Dictionary<int, int>();
            // A chat counts as live while DateEndedUTC is null and the chat is not deleted.
            QueryRunner.ExecuteReader(ReadCountHandler, counts, $"select C.DepartmentID as id, count(*) as cnt from {ChatEntityBase.TableName} C where C.DateEndedUTC is null and C.IsDeleted = 0 group by C.DepartmentID");
            return counts;
        }

        /// <summary>Returns a dictionary of all active chats by group</summary>
        public static Dictionary<int, int> GetAllActiveChatsByGroup()
        {
            var counts = new Dictionary<int, int>();
            QueryRunner.ExecuteReader(ReadCountHandler, counts, $"select C.GroupID as id, count(*) as cnt from {ChatEntityBase.TableName} C where C.DateEndedUTC is null and C.IsDeleted = 0 group by C.GroupID");
            return counts;
        }

        /// <summary>Handles adding a count to the dictionary listing</summary>
        public static void ReadCountHandler(IDataReader reader, object data)
        {
            var counts = (Dictionary<int, int>)data;
            var id = Convert.ToInt32(reader["id"]);
            var cnt = Convert.ToInt32(reader["cnt"]);
            counts[id] = cnt;
        }
    }
}
