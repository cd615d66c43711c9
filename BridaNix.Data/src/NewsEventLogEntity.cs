using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using BridaNix.Data.Utilities;
using EvbeDex.Web;
using Data = BridaNix.Data;
namespace BridaNix.Data
{
    /// <summary>
    /// Entity for managing a single NewsEventLog.  
    /// </summary>
    [Serializable()]
    public class NewsEventLogEntity : NewsEventLogEntityBase
    {

        #region Uniquifier

        private static int _NewUniquifier = 0;
        /// <summary>
        /// Returns a value to put in the next new blank NewsEventLogEntity's row
        /// The value will roll over to 0 afer 10,000
        /// </summary>
        /// <remarks>
        /// This is a database uniquifier to ensure the processing job doesn't grab the same item
        /// while it is being asynchronously processed as the value changes live in the database
        /// </remarks>
        protected static Int16 NewUniquifier
        {
            get
            {
                // Interlocked.Increment keeps concurrent callers from getting the same counter
                // value. The modulo keeps the result between -9999 and 9999 so it fits in Int16.
                // After int overflow the counter turns negative and the remainder goes negative
                // too. Every 10,000th call yields 0.
                return (Int16)(System.Threading.Interlocked.Increment(ref _NewUniquifier) % 10000);
            }
        }

        /// <summary>
        /// Saves current changes in this NewsEventLogEntity instance to the database
        /// </summary>
        /// <remarks>
        /// This is to ensure Uniquifier changes
        /// </remarks>
        /// <seealso cref="BridaNix.Data.NewsEventLogEntity.Uniquifier" />
        public override void Save()
        {
            // Only new rows with no uniquifier get one here. An existing row, or a new row given a
            // nonzero value by the caller, keeps its value. A counter result of 0 leaves the field
            // at 0 until the next save.
            if (IsNewRow && Uniquifier == 0)
                Uniquifier = NewUniquifier;
            base.Save();
        }
        #endregion
        #region Static Methods
        /// <summary>
        /// Stores a news event.
        /// </summary>
        /// <remarks>
        /// Ignores exceptions from the storage and just continues.
        /// This is because it is non-critical so it shouldn't stop the program
        /// </remarks>
        public static void StoreEvent(EventTypeEntity.EventTypes eventType, int NewsItemID, int UserIDTakingAction)
        {
            // Store a message
            NewsEventLogEntity storedMessage = new NewsEventLogEntity();
            storedMessage.NewsItemID = NewsItemID;
            // The timestamp comes from DateTimeProxy rather than DateTime directly. Ordering by
            // EventDateUTC in the readers depends on this value.
            storedMessage.EventDateUTC = BridaNix.Data.Utilities.DateTimeProxy.UtcNow;
            storedMessage.EventTypeID = (int)eventType;
            storedMessage.UserIDTakingAction = UserIDTakingAction;
            // A failed save is swallowed, so callers never learn whether the event was stored.
            try { storedMessage.Save(); }
            catch { }
        }

        /// <summary>
        /// Gets a matching list of <see cref="NewsEventLogEntity" />s by NewsItemID
        /// </summary>
        public static List<NewsEventLogEntity> GetByNewsItemID(int newsItemID, EventTypeEntity.EventTypes? eventType, bool descendingOrder)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            StringBuilder SQL = new StringBuilder();
            SQL.Append("select * from " + TableName + " where NewsItemID = @NewsItemID");
            parameters.Add(new SqlParameter("@NewsItemID", newsItemID));
            if (eventType.HasValue)
            {
                // The event type filter is added only when a type is given. With null, events of
                // every type for the item come back.
                SQL.Append(" and EventTypeID = @et");
                parameters.Add(new SqlParameter("@et", (int)eventType.Value));
            }
            // Both directions sort only on EventDateUTC. Events with equal timestamps have no
            // defined relative order.
            SQL.AppendFormat(" order by EventDateUTC {0}", descendingOrder ? "desc" : "asc");
            return new List<NewsEventLogEntity>(GetListFromQuery(SQL.ToString(), parameters.ToArray()));
        }

        /// <summary>
        /// Gets the most recent <see cref="NewsEventLogEntity" /> by NewsItemID
        /// </summary>
        public static NewsEventLogEntity GetMostRecentEventByCannedReplyID(int newsItemID, EventTypeEntity.EventTypes? eventType)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            StringBuilder SQL = new StringBuilder();
            SQL.Append("select * from " + TableName + " where NewsItemID = @NewsItemID");
            parameters.Add(new SqlParameter("@NewsItemID", newsItemID));
            if (eventType.HasValue)
            {
                SQL.Append(" and EventTypeID = @et");
                parameters.Add(new SqlParameter("@et", (int)eventType.Value));
            }
            SQL.Append(" order by EventDateUTC desc");
            // QueryTools.Limit restricts the query to one row. Because the sort is descending,
            // that row is the newest matching event, searched by NewsItemID despite the method
            // name.
            return GetItemFromQuery(Data.Utilities.QueryTools.Limit(SQL.ToString(), 1), parameters.ToArray());
        }
        #endregion
    }
}
