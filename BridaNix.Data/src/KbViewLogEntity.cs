using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using BridaNix.Data.SpecialQueries;

namespace BridaNix.Data
{
    /// <summary>
    /// Class which represents a logged view event in storage layer
    /// </summary>
    [Serializable]
    public class KbViewLogEntity : KbViewLogEntityBase
    {
        #region Public Methods

        /// <summary>
        /// Gets the view count for the specified date range.
        /// </summary>
        /// <param name="ArticleID">The article ID</param>
        /// <param name="dtStart">The start of the date range</param>
        /// <param name="dtStop">The end of the date range</param>
        /// <returns>The number of views during that range</returns>
        public static int GetViewCountForArticle(int ArticleID, DateTime dtStart, DateTime dtStop)
        {
            //Construct a raw select query
            var Query = "select count(distinct UserTrackingCookieID) as viewsDuringPeriod from " + TableName + " where KbArticleID = @articleID and DateClickUTC >= @dtstart and DateClickUTC < @dtend";
            // The range is half-open: dtStart is included and dtStop is excluded. A stop exactly
            // 24 hours after the start covers one day with no overlap into the next. Both bounds
            // are converted to UTC to match DateClickUTC. A value of Unspecified kind is treated
            // as local time.
            return DataLayerShortcut.ExecuteScalar(Query, new SqlParameter("@articleID", ArticleID), new SqlParameter("@dtstart", dtStart.ToUniversalTime()), new SqlParameter("@dtend", dtStop.ToUniversalTime()));
        }

        /// <summary>
        /// This accounts for multiple users in the same NAT who have the same cookie.
        /// </summary>
        /// <param name="ArticleID">the article id</param>
        /// <returns>the view count based on user cookie (x users / same cookie)</returns>
        public static int GetViewCountForArticle(int ArticleID)
        {
            //Construct a raw select query
            var Query = "select count(distinct UserTrackingCookieID) as viewsDuringPeriod from " + TableName + " where KbArticleID = @articleID";
            // Counts distinct UserTrackingCookieID values over all time, so repeat loads with the
            // same cookie count once.
            return DataLayerShortcut.ExecuteScalar(Query, new SqlParameter("@articleID", ArticleID));
        }

        /// <summary>
        /// This will return the actual number of times the article was loaded in a timeframe
        /// </summary>
        /// <param name="ArticleID">the article id</param>
        /// <returns>the total hit count</returns>
        public static int GetHitCountForArticle(int ArticleID, DateTime dtStart, DateTime dtStop)
        {
            //Construct a raw select query
            var Query = "select count(*) as viewsDuringPeriod from " + TableName + " where KbArticleID = @articleID and DateClickUTC >= @dtstart and DateClickUTC < @dtend";
            // Counts every row, so one cookie loading the article 5 times gives 5 here but 1 from
            // GetViewCountForArticle.
            return DataLayerShortcut.ExecuteScalar(Query, new SqlParameter("@articleID", ArticleID), new SqlParameter("@dtstart", dtStart.ToUniversalTime()), new SqlParameter("@dtend", dtStop.ToUniversalTime()));
        }

        /// <summary>
        /// This will return the actual number of times the article was loaded in all time
        /// </summary>
        /// <param name="ArticleID">the article id</param>
        /// <returns>the total hit count</returns>
        public static int GetHitCountForArticle(int ArticleID)
        {
            //Construct a raw select query
            var Query = "select count(*) as viewsDuringPeriod from " + TableName + " where KbArticleID = @articleID";
            return DataLayerShortcut.ExecuteScalar(Query, new SqlParameter("@articleID", ArticleID));
        }

        /// <summary>
        /// Gets the view counts of all articles for the specified date range.
        /// </summary>
        /// <param name="dtStart">The start of the date range</param>
        /// <param name="dtStop">The end of the date range</param>
        /// <returns>The number of views during that range, keyed by article ID</returns>
        public static Dictionary<int, int> GetViewCounts(DateTime dtStart, DateTime dtStop)
        {
            //Construct a raw select query
            var Query = "select KbArticleID, count(distinct UserTrackingCookieID) as viewsDuringPeriod from " + TableName + " where DateClickUTC >= @dtstart and DateClickUTC < @dtend group by KbArticleID";
            // Articles with no clicks in the range get no key at all, rather than a 0.
            var viewCounts = new Dictionary<int, int>();
            QueryRunner.ExecuteReader(new QueryRunner.readerLoopDelegate(FillViewCount), viewCounts, Query, new SqlParameter[] { new SqlParameter("@dtstart", dtStart.ToUniversalTime()), new SqlParameter("@dtend", dtStop.ToUniversalTime()) });
            return viewCounts;
        }

        /// <summary>
        /// Stores the view count of the current row in the dictionary passed as other data.
        /// </summary>
        /// <param name="reader">The reader positioned on a row</param>
        /// <param name="otherdata">The dictionary to fill</param>
        internal static void FillViewCount(IDataReader reader, object otherdata)
        {
            var viewCounts = otherdata as Dictionary<int, int>;
            // The group by gives one row per KbArticleID, so the indexer never overwrites an
            // earlier article. If otherdata is not this dictionary type, viewCounts is null and
            // this line throws.
            viewCounts[Convert.ToInt32(reader["KbArticleID"])] = Convert.ToInt32(reader["viewsDuringPeriod"]);
        }

        #endregion
    }
}
