/*
 * Builds ticket search tokens from unindexed ticket messages. Next loads up to 50 messages and
 * collects their distinct ticket IDs. For each ticket it merges capped word counts from that
 * ticket's loaded messages, body and subject separately, into a TokenInfo, then appends one
 * DataTable row per distinct token. FlushRecords deletes the existing token rows for those
 * tickets, inserts the table in bulk (multi-row INSERT statements on MySQL, SqlBulkCopy
 * otherwise), and calls SetTicketsToIndexed. CalculateStats separately refreshes search
 * statistics, at most once every 15 minutes.
 */
using EvbeDex.Indexing;
using BridaNix.Data;
using BridaNix.HelperClasses.Caching;
using BridaNix.MRS.HelperClasses;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Threading;

namespace BridaNix.HelperClasses.Indexing
{
    public class TicketIndexer : IndexerBase, IIndexer
    {
        /// <summary>
        /// Static, so the throttle is shared by every instance. MinValue lets the first call run.
        /// </summary>
        private static DateTime LastStatsCalculationUTC = DateTime.MinValue;
        /// <summary>
        /// Column positions match the order in which Next adds the columns, and rows are filled and
        /// read by position.
        /// </summary>
        private const int COLINDEX_SearchFieldID = 1;
        private const int COLINDEX_SearchTokenID = 0;
        private const int COLINDEX_TicketID = 2;
        private const int COLINDEX_TokenCount = 3;
        /// <summary>
        /// Incremented once per ticket handled in Next, including tickets whose indexing failed.
        /// </summary>
        public long RecordCount;
        public long WordCount;

        public DateTime? SuspendUntilUTC { get; set; }

        public long Count
        {
            get
            {
                return TicketEntity.CountOfUnindexedItems();
            }
        }

        public bool Next()
        {
            DataTable dt = new DataTable();
            // SqlBulkCopy without column mappings maps columns by position, so this order has to
            // match the destination table.
            dt.Columns.Add("SearchTokenID", typeof(int));
            dt.Columns.Add("SearchFieldID", typeof(int));
            dt.Columns.Add("TicketID", typeof(int));
            dt.Columns.Add("TokenCount", typeof(int));
            using (new DataLayerImpersonate())
            {
                List<TicketMessageEntity> replies = TicketMessageEntity.GetUnindexed(50);
                if (replies.Count == 0)
                {
                    // Waits one minute before retrying, rather than the five minutes the comment
                    // indexers use.
                    this.SuspendUntilUTC = new DateTime?(DateTime.UtcNow.AddMinutes(1.0));
                    return false;
                }
                // Distinct ticket IDs in first-seen order. Each ticket is indexed once, even if it
                // has several messages in the batch.
                List<int> TicketIDs = new List<int>();
                foreach (TicketMessageEntity ticketMessageEntity in replies)
                {
                    if (!TicketIDs.Contains(ticketMessageEntity.TicketID))
                        TicketIDs.Add(ticketMessageEntity.TicketID);
                }
                Dictionary<int, SearchFieldEntity> dictionary = SearchFieldEntity.GetDictionary();
                foreach (int TicketID in TicketIDs)
                {
                    try
                    {
                        Thread.Sleep(1);
                        this.IndexTicket(TicketID, (IEnumerable<TicketMessageEntity>)replies, dt, (IDictionary<int, SearchFieldEntity>)dictionary);
                    }
                    catch (Exception ex)
                    {
                        // The error is reported and the loop goes on, and the ticket is still
                        // included in the flush.
                        ProblemHandler.ReportProblem(ex, "Problem indexing ticket " + (object)TicketID, true, false);
                    }
                    Thread.Sleep(1);
                    ++this.RecordCount;
                }
                // One flush per batch, after every ticket has added its rows.
                TicketIndexer.FlushRecords(dt, TicketIDs);
                return true;
            }
        }

        public static void CalculateStats()
        {
            if ((DateTime.UtcNow - TicketIndexer.LastStatsCalculationUTC).TotalMinutes < 15.0)
                return;
            // Stats older than one hour are deleted before both recalculations.
            SearchTokenStatEntity.DeleteOldStats(DateTime.UtcNow.AddHours(-1.0));
            SearchTokenStatEntity.CalculateTicketSearchStats();
            SearchTokenStatEntity.CalculateKBSearchStats();
            // The timestamp is updated only after both calculations finish. An exception leaves it
            // unchanged, so the next call tries again.
            TicketIndexer.LastStatsCalculationUTC = DateTime.UtcNow;
        }

        private static void FlushRecords(DataTable dt, List<int> TicketIDs)
        {
            // Deletes before inserting, so reindexing replaces a ticket's rows. Only messages from
            // this batch contribute to the new rows.
            SearchTokenInTicketEntity.DeleteForTicketIDs(TicketIDs);
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                int rowsInStatement = 0;
                StringBuilder stringBuilder = new StringBuilder();
                // Each statement carries at most 100 value tuples. With 250 rows, statements of
                // 100, 100 and 50 tuples are executed.
                stringBuilder.Append("insert into " + SearchTokenInTicketEntityBase.TableName + " (SearchTokenID, SearchFieldID, TicketID, TokenCount) values ");
                foreach (DataRow row in dt.Rows)
                {
                    if (rowsInStatement == 100)
                    {
                        DataLayerShortcut.ExecuteNonQuery(stringBuilder.ToString(), new SqlParameter[0]);
                        rowsInStatement = 0;
                        stringBuilder.Length = 0;
                        stringBuilder.Append("insert into " + SearchTokenInTicketEntityBase.TableName + " (SearchTokenID, SearchFieldID, TicketID, TokenCount) values ");
                    }
                    ++rowsInStatement;
                    // A comma goes before every tuple except the first in each statement.
                    if (rowsInStatement > 1)
                        stringBuilder.Append(",");
                    stringBuilder.AppendFormat("({0},{1},{2},{3})", row[0], row[1], row[2], row[3]);
                }
                if (rowsInStatement > 0)
                    DataLayerShortcut.ExecuteNonQuery(stringBuilder.ToString(), new SqlParameter[0]);
            }
            else
            {
                using (SqlBulkCopy sqlBulkCopy = new SqlBulkCopy(DataLayerGenerator_Settings.DBSTRING))
                {
                    sqlBulkCopy.DestinationTableName = SearchTokenInTicketEntityBase.TableName;
                    // Sends 300 rows per batch, with a 180-second timeout.
                    sqlBulkCopy.BatchSize = 300;
                    sqlBulkCopy.BulkCopyTimeout = 180;
                    sqlBulkCopy.NotifyAfter = 2000;
                    sqlBulkCopy.WriteToServer(dt);
                    sqlBulkCopy.Close();
                }
            }
            // Runs only after the insert, so an exception during the insert leaves the tickets
            // unmarked.
            SearchTokenInTicketEntity.SetTicketsToIndexed(TicketIDs);
        }

        private void IndexTicket(int TicketID, IEnumerable<TicketMessageEntity> replies, DataTable dt, IDictionary<int, SearchFieldEntity> fields)
        {
            try
            {
                TicketIndexer.TokenInfo tokenInfo = new TicketIndexer.TokenInfo();
                foreach (TicketMessageEntity ticketMessageEntity in replies)
                {
                    if (ticketMessageEntity.TicketID == TicketID)
                    {
                        // HTML is used when present and plain text otherwise. If both are null,
                        // Length throws and the catch below leaves the ticket without rows.
                        string input = ticketMessageEntity.BodyHtml;
                        if (string.IsNullOrEmpty(input))
                            input = ticketMessageEntity.BodyText;
                        // Only the first 15000 characters of each message are tokenized.
                        if (input.Length > 15000)
                            input = input.Substring(0, 15000);
                        // Each message adds at most 300 body tokens and 50 subject tokens to the
                        // ticket totals.
                        tokenInfo.MergeBody(this.GetWordList(input, true, false), 300);
                        tokenInfo.MergeSubject(this.GetWordList(ticketMessageEntity.Subject, true, false), 50);
                    }
                }
                this.IndexTokens(TicketID, tokenInfo.bodyDictionary, fields[5], dt);
                this.IndexTokens(TicketID, tokenInfo.subjectDictionary, fields[4], dt);
            }
            catch (Exception)
            {
            }
        }

        private void IndexTokens(int TicketID, Dictionary<string, int> tokenDictionary, SearchFieldEntity sf, DataTable dt)
        {
            List<int> intList = new List<int>();
            foreach (KeyValuePair<string, int> keyValuePair in tokenDictionary)
            {
                int tokenIdFromStem = SearchTokenCache.GetTokenIDFromStem(keyValuePair.Key, true);
                // When two words map to the same token ID, only the first one adds a row for this
                // field.
                if (!intList.Contains(tokenIdFromStem))
                {
                    DataRow row = dt.NewRow();
                    row[0] = (object)tokenIdFromStem;
                    row[1] = (object)sf.SearchFieldID;
                    row[2] = (object)TicketID;
                    row[3] = (object)keyValuePair.Value;
                    dt.Rows.Add(row);
                    intList.Add(tokenIdFromStem);
                    ++this.WordCount;
                }
            }
        }

        public class TokenInfo
        {
            public Dictionary<string, int> bodyDictionary = new Dictionary<string, int>();
            public Dictionary<string, int> subjectDictionary = new Dictionary<string, int>();
            public int ReplyCount;

            public void MergeBody(Dictionary<string, int> source, int max)
            {
                TicketIndexer.TokenInfo.InternalMerge((IDictionary<string, int>)this.bodyDictionary, source, max);
            }

            public void MergeSubject(Dictionary<string, int> source, int max)
            {
                TicketIndexer.TokenInfo.InternalMerge((IDictionary<string, int>)this.subjectDictionary, source, max);
            }

            /// <summary>
            /// Adds counts for existing keys; TryGetValue yields 0 when a key is absent. For
            /// example, a target "print"=2 and a source "print"=3 give 5. The merge stops after max
            /// source entries, and because Dictionary order is unspecified, which entries are kept
            /// beyond the cap is not defined.
            /// </summary>
            private static void InternalMerge(IDictionary<string, int> target, Dictionary<string, int> source, int max)
            {
                int mergedCount = 0;
                foreach (KeyValuePair<string, int> keyValuePair in source)
                {
                    int existingCount;
                    target.TryGetValue(keyValuePair.Key, out existingCount);
                    target[keyValuePair.Key] = existingCount + keyValuePair.Value;
                    ++mergedCount;
                    if (mergedCount >= max)
                        break;
                }
            }

            public void MergeBody(Dictionary<string, int> source)
            {
                TicketIndexer.TokenInfo.InternalMerge((IDictionary<string, int>)this.bodyDictionary, source);
            }

            public void MergeSubject(Dictionary<string, int> source)
            {
                TicketIndexer.TokenInfo.InternalMerge((IDictionary<string, int>)this.subjectDictionary, source);
            }

            /// <summary>
            /// Same summing as the capped overload, but merges every source entry.
            /// </summary>
            private static void InternalMerge(IDictionary<string, int> target, Dictionary<string, int> source)
            {
                foreach (KeyValuePair<string, int> keyValuePair in source)
                {
                    int existingCount;
                    target.TryGetValue(keyValuePair.Key, out existingCount);
                    target[keyValuePair.Key] = existingCount + keyValuePair.Value;
                }
            }
        }
    }
}
