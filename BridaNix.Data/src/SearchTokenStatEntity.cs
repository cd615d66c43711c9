using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using BridaNix.Data.Utilities;

namespace BridaNix.Data
{
    /// <summary>
    /// Represents weight factor for a search field and a token. The ones with higher "weightfactor" are more important for search.
    /// </summary>
    [Serializable]
    public class SearchTokenStatEntity : SearchTokenStatEntityBase
    {

        /// <summary>
        /// Gets all stats for the tokens in this search field.
        /// </summary>
        /// <param name="searchFieldID">The search field ID.</param>
        /// <param name="searchTokenIDs">The search token IDs.</param>
        /// <returns></returns>
        public static List<SearchTokenStatEntity> GetForTokens(int searchFieldID, params int[] searchTokenIDs)
        {
            StringBuilder sb = new StringBuilder();
            foreach (int tokenid in searchTokenIDs)
            {
                // Token ID 0 is skipped. If nothing is left, the set is empty and the lookup
                // returns an empty list.
                if (tokenid != 0)
                {
                    if (sb.Length > 0)
                        sb.Append(",");
                    sb.Append(tokenid.ToString());
                }
            }
            return GetForTokenSet(searchFieldID, sb.ToString());
        }

        /// <summary>
        /// Gets for token set. "searchTokenIDSet" is a comma separated list of token IDs, like "1,2".
        /// </summary>
        /// <param name="searchFieldID">The search field ID.</param>
        /// <param name="searchTokenIDSet">The search token ID set.</param>
        /// <returns></returns>
        public static List<SearchTokenStatEntity> GetForTokenSet(int searchFieldID, string searchTokenIDSet)
        {
            List<string> tokenIDs = new List<string>();
            foreach (string part in (searchTokenIDSet ?? String.Empty).Split(','))
            {
                int tokenID;
                // Each part is re-parsed as an integer before it is placed in the IN list, so text
                // that is not a number is dropped and never reaches the SQL.
                if (int.TryParse(part.Trim(), out tokenID))
                    tokenIDs.Add(tokenID.ToString());
            }
            if (tokenIDs.Count == 0)
                return new List<SearchTokenStatEntity>();

            string sql = string.Format(
                    "select * from " + SearchTokenStatEntity.TableName + " where SearchFieldID = @sfid and SearchTokenID in ({0})",
                    String.Join(",", tokenIDs.ToArray()));
            return GetListFromQuery(sql, new SqlParameter("@sfid", searchFieldID));
        }

        /// <summary>
        /// Deletes the stats calculated before the threshold date.
        /// </summary>
        /// <param name="thresholdDateUTC">The threshold date UTC.</param>
        public static void DeleteOldStats(DateTime thresholdDateUTC)
        {
            DataLayerShortcut.ExecuteNonQueryWithWait(
                    "delete from " + SearchTokenStatEntity.TableName +
                    " where DateCalculatedUTC < @dt;",
                    new SqlParameter("@dt", thresholdDateUTC));
        }

        /// <summary>
        /// Calculates the weight factors of ticket search tokens that have no stats yet.
        /// </summary>
        public static void CalculateTicketSearchStats()
        {
            int totalReplies = TicketEntity.CountOfIndexedItems();
            // Only (token, field) pairs that have no stat row yet get one inserted. Existing stats
            // stay as they are until DeleteOldStats removes them.
            string insertsql = string.Format(
                    "insert into " + SearchTokenStatEntity.TableName + @"
                (SearchTokenID, SearchFieldID, DateCalculatedUTC, WeightFactor)
                ( 
                    select R.SearchTokenID, R.SearchFieldID, @dt, case {0} end from " + SearchTokenInTicketEntity.TableName + @" R 
                    left join " + SearchTokenStatEntity.TableName + @" S on R.SearchTokenID = S.SearchTokenID and R.SearchFieldID = S.SearchFieldID
                    where S.SearchTokenID is null or S.SearchFieldID is null 
                    group by R.SearchTokenID, R.SearchFieldID
                )",
                 GetWeightFactorCalculationCases(totalReplies, "R.TicketID"));

            DataLayerShortcut.ExecuteNonQueryWithWait(insertsql, new SqlParameter("@dt", DateTimeProxy.UtcNow));
        }

        public static void CalculateKBSearchStats()
        {
            int totalArticles = KbArticleEntity.CountOfIndexedItems();
            string insertsql = string.Format(
                    "insert into " + SearchTokenStatEntity.TableName + @" 
                (SearchTokenID, SearchFieldID, DateCalculatedUTC, WeightFactor)
                ( 
                    select R.SearchTokenID, R.SearchFieldID, @dt, case {0} end from " + SearchTokenInKBArticleEntity.TableName + @" R 
                    left join " + SearchTokenStatEntity.TableName + @" S on R.SearchTokenID = S.SearchTokenID and R.SearchFieldID = S.SearchFieldID
                    where S.SearchTokenID is null or S.SearchFieldID is null 
                    group by R.SearchTokenID, R.SearchFieldID
                )", 
                GetWeightFactorCalculationCases(totalArticles, "R.ArticleID"));

            DataLayerShortcut.ExecuteNonQueryWithWait(insertsql, new SqlParameter("@dt", DateTimeProxy.UtcNow));
        }


        private static string AddWhenStatement(ref int lastCaseAdded, int totalReplies, double factor, string result, string col)
        {
            string rv = "";
            // The cast truncates. For example, with 1000 items and a factor of 0.15, rate is 150,
            // giving "when count(col) > 150".
            int rate = (int)(totalReplies * factor);
            // When two factors truncate to the same threshold, only the first of them is emitted;
            // a repeated WHEN could never be reached anyway.
            if (rate != lastCaseAdded)
            {
                rv = string.Format(@" when count({2}) > {0} then {1} ", rate, result, col);
                lastCaseAdded = rate;
            }
            return rv;
        }

        /// <summary>
        /// Gets the weight factor calculation cases. Tokens found in a smaller share of the items get a higher weight.
        /// </summary>
        /// <param name="totalReplies">The total replies.</param>
        /// <param name="col">The column to count.</param>
        /// <returns></returns>
        private static string GetWeightFactorCalculationCases(int totalReplies, string col)
        {
            // The thresholds run from the largest down to the smallest, and CASE takes the first
            // match. The more common a token is, the lower its weight: for 1000 items, a token
            // found in more than 400 of them gets 0.001, and one found in 0 gets 15.0.
            int lastCaseAdded = int.MaxValue;
            StringBuilder sb = new StringBuilder();
            sb.Append(AddWhenStatement(ref lastCaseAdded, totalReplies, 0.4, "0.001", col));
            sb.Append(AddWhenStatement(ref lastCaseAdded, totalReplies, 0.3, "0.01", col));
            sb.Append(AddWhenStatement(ref lastCaseAdded, totalReplies, 0.2, "0.04", col));
            sb.Append(AddWhenStatement(ref lastCaseAdded, totalReplies, 0.15, "0.1", col));
            sb.Append(AddWhenStatement(ref lastCaseAdded, totalReplies, 0.1, "0.3", col));
            sb.Append(AddWhenStatement(ref lastCaseAdded, totalReplies, 0.05, "0.4", col));
            sb.Append(AddWhenStatement(ref lastCaseAdded, totalReplies, 0.04, "0.5", col));
            sb.Append(AddWhenStatement(ref lastCaseAdded, totalReplies, 0.03, "0.7", col));
            sb.Append(AddWhenStatement(ref lastCaseAdded, totalReplies, 0.02, "1.0", col));
            sb.Append(AddWhenStatement(ref lastCaseAdded, totalReplies, 0.01, "1.5", col));
            sb.Append(AddWhenStatement(ref lastCaseAdded, totalReplies, 0.005, "2.0", col));
            sb.Append(AddWhenStatement(ref lastCaseAdded, totalReplies, 0.0025, "4.0", col));
            sb.Append(AddWhenStatement(ref lastCaseAdded, totalReplies, 0.001, "6.0", col));
            sb.Append(AddWhenStatement(ref lastCaseAdded, totalReplies, 0.0002, "10.0", col));
            // With very few items every rate truncates to 0, so any count above 0 gets 0.001 and
            // only a count of 0 falls through to 15.0.
            sb.Append(" else 15.0 ");
            return sb.ToString();
        }
    }
}
