using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;

namespace BridaNix.Data
{
    /// <summary>
    /// Hit counts and the like for a specific news item (bulletin).
    /// </summary>
    [Serializable]
    public class NewsViewLogEntity : NewsViewLogEntityBase
    {

        /// <summary>
        /// Gets the view count for news item.
        /// </summary>
        /// <param name="NewsItemID">The news item ID.</param>
        /// <param name="dtStart">The dt start.</param>
        /// <param name="dtStop">The dt stop.</param>
        /// <returns></returns>
        public static int GetViewCountForNewsItem(int NewsItemID, DateTime dtStart, DateTime dtStop)
        {
            // A view is one distinct tracking cookie, whereas a hit counts every click row. The
            // period includes its start and excludes its end.
            return DataLayerShortcut.ExecuteScalar(
                        @"select count(distinct UserTrackingCookieID) as viewsDuringPeriod from " + NewsViewLogEntity.TableName + @" 
                    where NewsItemID = @NewsItemID and DateClickUTC >= @dtstart and DateClickUTC < @dtend",
                        new SqlParameter("@NewsItemID", NewsItemID),
                        new SqlParameter("@dtstart", dtStart.ToUniversalTime()),
                        new SqlParameter("@dtend", dtStop.ToUniversalTime())
                    );
        }

        /// <summary>
        /// Gets the view count for news item.
        /// </summary>
        /// <param name="NewsItemID">The news item ID.</param>
        /// <returns></returns>
        public static int GetViewCountForNewsItem(int NewsItemID)
        {
            return DataLayerShortcut.ExecuteScalar(
                        @"select count(distinct UserTrackingCookieID) as viewsDuringPeriod from " + NewsViewLogEntity.TableName + @" 
                    where NewsItemID = @NewsItemID",
                        new SqlParameter("@NewsItemID", NewsItemID));
        }

        /// <summary>
        /// Gets the hit count for news item.
        /// </summary>
        /// <param name="NewsItemID">The news item ID.</param>
        /// <param name="dtStart">The dt start.</param>
        /// <param name="dtStop">The dt stop.</param>
        /// <returns></returns>
        public static int GetHitCountForNewsItem(int NewsItemID, DateTime dtStart, DateTime dtStop)
        {
            return DataLayerShortcut.ExecuteScalar(
                        @"select count(*) as viewsDuringPeriod from " + NewsViewLogEntity.TableName + @" 
                    where NewsItemID = @NewsItemID and DateClickUTC >= @dtstart and DateClickUTC < @dtend",
                        new SqlParameter("@NewsItemID", NewsItemID),
                        new SqlParameter("@dtstart", dtStart.ToUniversalTime()),
                        new SqlParameter("@dtend", dtStop.ToUniversalTime())
                    );
        }

        /// <summary>
        /// Gets the hit count for news item.
        /// </summary>
        /// <param name="NewsItemID">The news item ID.</param>
        /// <returns></returns>
        public static int GetHitCountForNewsItem(int NewsItemID)
        {
            return DataLayerShortcut.ExecuteScalar(
                        @"select count(*) as viewsDuringPeriod from " + NewsViewLogEntity.TableName + @" 
                    where NewsItemID = @NewsItemID",
                        new SqlParameter("@NewsItemID", NewsItemID));
        }

        /// <summary>
        /// Gets the view counts. Returns a dictionary that has as the key the "NewsItemID" and the value with the amount of news items views [int].
        /// </summary>
        /// <param name="dtStart">DateTime at which to start fetching information about hits.</param>
        /// <param name="dtStop">DateTime at which to finish fetching information about hits.</param>
        /// <returns></returns>
        public static Dictionary<int, int> GetViewCounts(DateTime dtStart, DateTime dtStop)
        {
            string sql = @"select NewsItemID, count(distinct UserTrackingCookieID) as viewsDuringPeriod from " + NewsViewLogEntity.TableName + @" 
                    where DateClickUTC >= @dtstart and DateClickUTC < @dtend 
                    group by NewsItemID";
            Dictionary<int, int> returnItems = new Dictionary<int, int>();
            // Each row of the reader is added through FillViewCount; news items with no clicks in
            // the period have no key at all.
            BridaNix.Data.SpecialQueries.QueryRunner.ExecuteReader(
                        new BridaNix.Data.SpecialQueries.QueryRunner.readerLoopDelegate(FillViewCount),
                        returnItems, sql,
                        new SqlParameter("@dtstart", dtStart.ToUniversalTime()),
                        new SqlParameter("@dtend", dtStop.ToUniversalTime())
            );
            return returnItems;
        }

        /// <summary>
        /// Internal delegate used to capture the counts from the reader.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="otherdata"></param>
        internal static void FillViewCount(System.Data.IDataReader reader, object otherdata)
        {
            Dictionary<int, int> items = otherdata as Dictionary<int, int>;
            // NewsItemID is unique here because of the GROUP BY, so the indexer only assigns each
            // key once.
            items[Convert.ToInt32(reader["NewsItemID"])] = Convert.ToInt32(reader["viewsDuringPeriod"]);
        }
    }
}
