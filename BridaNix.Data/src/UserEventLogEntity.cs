using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;

namespace BridaNix.Data
{
    /// <summary>
    /// This class represents an entire row of the userEventLogs table, and is non-abstract, because this data is never kept in memory
    /// </summary>
    [Serializable]
    public class UserEventLogEntity : UserEventLogEntityBase
    {
        /// <summary>
        /// Counter shared by every instance in the process. Interlocked keeps concurrent saves from
        /// drawing the same value.
        /// </summary>
        private static int _NewUniquifier;

        /// <summary>
        /// Each access returns the next uniquifier, so different new rows get different uniquifiers
        /// </summary>
        protected static short NewUniquifier
        {
            // Values repeat every 10000 draws: draws 1 to 9999 give 1 to 9999, draw 10000 gives 0
            // and draw 10001 gives 1. Once the int counter wraps past int.MaxValue, the remainder
            // is negative, down to -9999. Two new rows differ only if fewer than 10000 draws
            // separate them.
            get { return (short)(System.Threading.Interlocked.Increment(ref _NewUniquifier) % 10000); }
        }
        /// <summary>
        /// This saves the current object to the database, with special processing to insure new objects are always unique
        /// </summary>
        public override void Save()
        {
            // A Uniquifier already set by the caller is kept. Rows that are not new keep their
            // stored value.
            if (IsNewRow && Uniquifier == 0)
                Uniquifier = NewUniquifier; // Uniquifier used to guarantee new rows have unique identifiers
            base.Save();
        }
        /// <summary>
        /// Store a simple event not involving any security profiles
        /// </summary>
        /// <param name="eventType">The event type</param>
        /// <param name="UserID">The subject of the event</param>
        /// <param name="UserIDTakingAction">The user responsible for a created event (ie user password change, UserID would be the person attempting to change their password and UserIDTakingAction would be the person authorizing this action)</param>
        public static void StoreEvent(EventTypeEntity.EventTypes eventType, int UserID, int UserIDTakingAction)
        {
            // Events with no security profile are logged against the internal unassigned
            // department and group.
            StoreEvent( eventType, UserID, UserIDTakingAction, DepartmentEntity.Department_InternalUnassigned, GroupEntity.Group_InternalUnassigned);
        }
        /// <summary>
        /// Store an event that maches a security profile for a user
        /// </summary>
        /// <param name="eventType">The eventtype</param>
        /// <param name="UserID">The user ID the event applies to</param>
        /// <param name="UserIDTakingAction">The user responsible for a created event (ie user password change, UserID would be the person attempting to change their password and UserIDTakingAction would be the person authorizing this action)</param>
        /// <param name="DepartmentID">The newly assigned department</param>
        /// <param name="GroupID">The newly assigned group</param>
        public static void StoreEvent(EventTypeEntity.EventTypes eventType, int UserID, int UserIDTakingAction, int DepartmentID, int GroupID)
        {
            UserEventLogEntity uel = new UserEventLogEntity()
            {
                UserID = UserID,
                DepartmentID = DepartmentID,
                EventDateUTC = Utilities.DateTimeProxy.UtcNow,
                EventTypeID = (int)eventType,
                GroupID = GroupID,
                UserIDTakingAction = UserIDTakingAction
            };
            // Save failures are swallowed, so StoreEvent never reports that an event was not
            // stored.
            try { uel.Save(); }
            catch { } // If saving this record fails, we don't want the system to not attempt to continue on
        }

        /// <summary>
        /// This pulls user events by user ID
        /// </summary>
        /// <param name="UserID">The user ID to pull by</param>
        /// <param name="eventType">(optional) specify the user event type to return (Example; EventTypeEntity.EventTypes.UserAccountCreated)</param>
        /// <param name="descendingOrder">Set to true to have the events returned in descending order</param>
        /// <returns>A list of UserEventLogEntities</returns>
        public static List<UserEventLogEntity> GetByUserID(int UserID, EventTypeEntity.EventTypes? eventType, bool descendingOrder)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            StringBuilder whereClause = new StringBuilder();

            whereClause.Append("select * from " + UserEventLogEntity.TableName + " where UserID = @UserID");

            parms.Add(new SqlParameter("@UserID", UserID));

            if (eventType != null)
            {
                whereClause.Append(" and EventTypeID = @et");
                parms.Add(new SqlParameter("@et", (int)eventType));
            }
            // Only the fixed keywords "asc" or "desc" reach the SQL. Values are passed as
            // parameters, and TableName is the only text concatenated in.
            whereClause.AppendFormat(" order by EventDateUTC {0}", descendingOrder ? "desc" : "asc");
            return GetListFromQuery(whereClause.ToString(), parms.ToArray());
        }

        /// <summary>
        /// This pulls the most recent user event by user ID
        /// </summary>
        /// <param name="UserID">The user ID to pull by</param>
        /// <param name="eventType">(optional) specify the user event type to return (Example; EventTypeEntity.EventTypes.UserAccountCreated)</param>
        /// <returns>Returns the most recent user event log entity matching the query or null if no results are found.</returns>
        public static UserEventLogEntity GetMostRecentEventByUserID(int UserID, EventTypeEntity.EventTypes? eventType)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            StringBuilder whereClause = new StringBuilder();

            whereClause.Append("select * from " + UserEventLogEntity.TableName + " where UserID = @UserID");

            parms.Add(new SqlParameter("@UserID", UserID));

            if (eventType != null)
            {
                whereClause.Append(" and EventTypeID = @et");
                parms.Add(new SqlParameter("@et", (int)eventType));
            }
            whereClause.Append(" order by EventDateUTC desc");
            // Descending order plus a limit of one row yields the latest event.
            return GetItemFromQuery(Utilities.QueryTools.Limit(whereClause.ToString(), 1), parms.ToArray());
        }
    }
}
