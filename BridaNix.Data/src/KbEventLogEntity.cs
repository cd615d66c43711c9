using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using BridaNix.Data.Utilities;

namespace BridaNix.Data
{
    /// <summary>
    ///     Object to log events in the KB System
    /// </summary>
    [System.Serializable]
    public class KbEventLogEntity : KbEventLogEntityBase
    {
        /// <summary>
        ///     Static field to determine the next available Uniquifier to use.
        /// </summary>
        private static int _NewUniquifier;

        /// <summary>
        ///     Contains the next available Uniquifier in the time column.
        /// </summary>
        protected static short NewUniquifier
        {
            get
            {
                // Interlocked.Increment keeps concurrent callers from getting the same counter
                // value. The modulo keeps the result in 0..9999 so the cast to short cannot
                // overflow, and after 10000 saves the values repeat. Once the counter itself
                // passes int.MaxValue it wraps negative, and so does the remainder.
                return (short) (System.Threading.Interlocked.Increment(ref _NewUniquifier)%10000);
            }
        }

        /// <summary>
        ///     Saves the data layer object to the database
        /// </summary>
        public override void Save()
        {
            // A uniquifier is only assigned on the first save of a new row, so a value the caller
            // set, or one already saved, is kept. A counter value of 0 also leaves the field at 0.
            if (IsNewRow && Uniquifier == 0)
            {
                Uniquifier = NewUniquifier;
            }
            base.Save();
        }

        /// <summary>
        /// Stores an event in the log
        /// </summary>
        /// <param name="eventType">Type of event to log</param>
        /// <param name="KbArticleID">ID of the KbArticle associated (can be -1 if not applicable)</param>
        /// <param name="UserIDTakingAction">ID of the user performing the event (can be -1 if not applicable)</param>
        public static void StoreEvent(EventTypeEntity.EventTypes eventType, int KbArticleID, int UserIDTakingAction)
        {
            // The event time is taken from DateTimeProxy.UtcNow, not straight from the system
            // clock.
            var e = new KbEventLogEntity()
                        {
                            KbArticleID = KbArticleID,
                            EventDateUTC = DateTimeProxy.UtcNow,
                            EventTypeID = (int) eventType,
                            UserIDTakingAction = UserIDTakingAction
                        };
            // Any failure while saving is swallowed, so the caller is never told when an event is
            // not stored.
            try
            {
                e.Save();
            }
            catch {}
        }

        /// <summary>
        ///     Gets a collection of entities by KbArticleID.
        /// </summary>
        /// <param name="KbArticleID">The KbArticleID of the entities to retrieve.</param>
        /// <param name="eventType">Optional - The EventType of the entities to retrieve.  Specify null to ignore</param>
        /// <param name="descendingOrder">True to sort the newest events first</param>
        /// <returns>The list of matching entities.</returns>
        public static List<KbEventLogEntity> GetByKbArticleID(int KbArticleID, EventTypeEntity.EventTypes? eventType, bool descendingOrder)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            StringBuilder query = new StringBuilder();
            // TableName is concatenated into the SQL, but the article ID is sent as a parameter.
            query.Append("select * from " + TableName + " where KbArticleID = @KbArticleID");
            parms.Add(new SqlParameter("@KbArticleID", KbArticleID));
            // When eventType is null there is no event type filter, and events of every type are
            // returned.
            if (eventType != null)
            {
                query.Append(" and EventTypeID = @et");
                parms.Add(new SqlParameter("@et", (int) eventType.Value));
            }
            // Only the literal "desc" or "asc" is formatted into the query, never a caller string.
            // Events with equal EventDateUTC values come back in no fixed order.
            query.AppendFormat(" order by EventDateUTC {0}", descendingOrder ? "desc" : "asc");
            return new List<KbEventLogEntity>(GetListFromQuery(query.ToString(), parms.ToArray()));
        }

        /// <summary>
        ///     Gets the most recent event by kdarticleid
        /// </summary>
        /// <param name="KbArticleID">The KbArticleID of the entities to retrieve.</param>
        /// <param name="eventType">Optional - The EventType of the entities to retrieve. Specify null to ignore</param>
        public static KbEventLogEntity GetMostRecentEventByKbArticleID(int KbArticleID, EventTypeEntity.EventTypes? eventType)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            StringBuilder query = new StringBuilder();
            query.Append("select * from " + TableName + " where KbArticleID = @KbArticleID");
            parms.Add(new SqlParameter("@KbArticleID", KbArticleID));
            if (eventType != null)
            {
                query.Append(" and EventTypeID = @et");
                parms.Add(new SqlParameter("@et", (int) eventType.Value));
            }
            query.Append(" order by EventDateUTC desc");
            // QueryTools.Limit caps the query at one row, so the newest matching event is
            // returned, or null when the article has none.
            return GetItemFromQuery(QueryTools.Limit(query.ToString(), 1), parms.ToArray());
        }
    }
}
