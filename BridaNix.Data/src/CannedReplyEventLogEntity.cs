/*
 * Writes and reads event-log rows for canned replies. StoreEvent fills a new row with the reply,
 * department, group, acting user, event type and current UTC time, then saves it; Save gives new
 * rows a uniquifier from a shared counter before handing off to the base save. The two readers
 * build the same parameterized filter by canned reply and optional event type, sorted by event
 * date.
 */
using System;
using BridaNix.Data;
using BridaNix.Data.HelperClasses;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;

using BridaNix.Data.Utilities;

namespace BridaNix.Data
{
	[Serializable]
	public class CannedReplyEventLogEntity : CannedReplyEventLogEntityBase
	{
        /// <summary>
        /// Counter shared by all instances and threads; only changed through Interlocked so
        /// concurrent saves each get a distinct increment.
        /// </summary>
        private static int _NewUniquifier = 0;
        protected static short NewUniquifier
        {
            get
            {
                // The incremented value is reduced modulo 10000 before the cast to short, e.g. the
                // 10003rd call yields 3.
                return (short)(System.Threading.Interlocked.Increment(ref _NewUniquifier) % 10000);
            }
        }
        public override void Save()
        {
            // Only new rows whose Uniquifier is still 0 get one, so a value set by the caller is
            // kept.
            if (IsNewRow && Uniquifier == 0)
            {
                Uniquifier = NewUniquifier;
            }
            base.Save();
        }

        public static void StoreEvent(EventTypeEntity.EventTypes eventType, int cannedReplyId, int actingUserId)
        {
            // Events with no department or group context are logged against the internal
            // unassigned department and group.
            StoreEvent(eventType, cannedReplyId, actingUserId, DepartmentEntity.Department_InternalUnassigned, GroupEntity.Group_InternalUnassigned);
        }

        public static void StoreEvent(EventTypeEntity.EventTypes eventType, int cannedReplyId, int actingUserId, int departmentId, int groupId)
        {
            CannedReplyEventLogEntity e = new CannedReplyEventLogEntity();
            e.CannedReplyID = cannedReplyId;
            e.DepartmentID = departmentId;
            e.EventDateUTC = DateTimeProxy.UtcNow;
            e.EventTypeID = (int)eventType;
            e.GroupID = groupId;
            e.UserIDTakingAction = actingUserId;
            // Any exception from Save is swallowed, so a failed log write never reaches the
            // caller.
            try
            {
                e.Save();
            }
            catch
            { }
        }

        /// <summary>
        /// Gets all logs for the specified cannedreply and matches eventtype if supplied
        /// </summary>
        /// <param name="cannedReplyId">internalkeyid of the cannedreply</param>
        /// <returns></returns>
        public static List<CannedReplyEventLogEntity> GetByCannedReplyId(int cannedReplyId, EventTypeEntity.EventTypes? eventType, bool descendingOrder)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            StringBuilder query = new StringBuilder();
            query.Append("select * from " + CannedReplyEventLogEntity.TableName + " where CannedReplyID = @cannedReplyID");
            parameters.Add(new SqlParameter("@cannedReplyID", cannedReplyId));
            // The event type clause and its parameter are added together only when a type is
            // supplied; otherwise all types are returned.
            if (eventType != null)
            {
                query.Append(" and EventTypeID = @et");
                parameters.Add(new SqlParameter("@et", (int)eventType.Value));
            }
            query.AppendFormat(" order by EventDateUTC {0}", descendingOrder ? "desc" : "asc");
            return new List<CannedReplyEventLogEntity>(CannedReplyEventLogEntity.GetListFromQuery(query.ToString(), parameters.ToArray()));
        }

        public static CannedReplyEventLogEntity GetMostRecentEventByCannedReplyID(int cannedReplyId, EventTypeEntity.EventTypes? eventType)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            StringBuilder query = new StringBuilder();
            query.Append("select * from " + CannedReplyEventLogEntity.TableName + " where CannedReplyID = @cannedReplyID");
            parameters.Add(new SqlParameter("@cannedReplyID", cannedReplyId));
            if (eventType != null)
            {
                query.Append(" and EventTypeID = @et");
                parameters.Add(new SqlParameter("@et", (int)eventType.Value));
            }
            query.Append(" order by EventDateUTC desc");

            // Limiting the descending query to one row returns only the entry with the latest
            // EventDateUTC.
            return CannedReplyEventLogEntity.GetItemFromQuery(QueryTools.Limit(query.ToString(), 1), parameters.ToArray());
        }
	}
}
