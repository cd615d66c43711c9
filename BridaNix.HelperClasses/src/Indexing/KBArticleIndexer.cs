using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Threading;
using EvbeDex.Indexing;
using BridaNix.Data;
using BridaNix.HelperClasses.Caching;

namespace BridaNix.HelperClasses.Indexing
{
    /// <summary>
    /// Indexes knowledge-base articles in batches of 50. Each article's old search tokens are
    /// replaced, and the article is then marked indexed.
    /// </summary>
    public class KBArticleIndexer : IndexerBase, IIndexer
    {
        /// <summary>
        /// These positions must match the order in which Next adds the columns.
        /// </summary>
        private const int COLINDEX_ArticleID = 2;
        private const int COLINDEX_SearchFieldID = 1;
        private const int COLINDEX_SearchTokenID = 0;
        private const int COLINDEX_TokenCount = 3;

        public KBArticleIndexer()
        {
            // Null means the indexer is not suspended.
            this.SuspendUntilUTC = null;
        }

        /// <summary>
        /// Gets the amount of articles left to index
        /// </summary>
        public long Count
        {
            get { return KbArticleEntity.CountOfUnindexedItems(); }
        }

        /// <summary>
        /// Gets or sets the time that this indexer should be suspended until.
        /// </summary>
        public DateTime? SuspendUntilUTC
        {
            get;
            set;
        }

        /// <summary>
        /// Perform the next piece of work
        /// </summary>
        /// <returns>True if more to do, false otherwise</returns>
        public bool Next()
        {
            // SqlBulkCopy without column mappings maps by ordinal, so this column order must match
            // the destination table.
            DataTable dt = new DataTable();
            dt.Columns.Add("SearchTokenID", typeof(int));
            dt.Columns.Add("SearchFieldID", typeof(int));
            dt.Columns.Add("ArticleID", typeof(int));
            dt.Columns.Add("TokenCount", typeof(int));

            using (DataLayerImpersonate impersonate = new DataLayerImpersonate())
            {
                //Get the next 50 articles
                List<KbArticleEntity> articles = KbArticleEntity.GetNextUnindexed(50);
                //If there are none, we are done and can suspend this index for a few minutes
                if (articles.Count == 0)
                {
                    // With nothing left to index, the caller is asked to wait five minutes before
                    // polling again.
                    SuspendUntilUTC = DateTime.UtcNow.AddMinutes(5);
                    return false;
                }
                // IndexArticle reads field IDs 1, 2 and 3 from this lookup.
                Dictionary<int, SearchFieldEntity> fields = SearchFieldEntity.GetDictionary();

                List<KbArticleEntity> indexed = new List<KbArticleEntity>();
                foreach (KbArticleEntity article in articles)
                {
                    //throttle to make sure we don't bog down the system
                    Thread.Sleep(1);
                    if (IndexArticle(article, dt, fields))
                        indexed.Add(article);
                }
                // One flush per batch, so the tokens for all 50 articles are written together. An
                // article that failed is left out: it keeps its old tokens, stays unindexed and is
                // fetched again.
                FlushRecords(dt, indexed);
                // A batch in which every article failed waits for the engine's pause before it is
                // fetched again.
                if (indexed.Count == 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Work to flush the index records out to the database faster
        /// </summary>
        static void FlushRecords(DataTable dt, IEnumerable<KbArticleEntity> articles)
        {
            // Old tokens are deleted before the insert, and articles are marked indexed only after
            // it. If the insert throws, they stay unindexed and are fetched again.
            List<int> ids = new List<int>();
            foreach (KbArticleEntity article in articles)
            {
                ids.Add(article.KbArticleID);
            }
            //Clear all old tokens
            SearchTokenInKBArticleEntity.DeleteForKbArticleIDs(ids);

            //Save the new tokens
            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                // MySQL rows go in multi-row inserts of up to 100 rows each; e.g. 250 rows become
                // statements of 100, 100 and 50.
                const int BATCH_SIZE = 100;
                int index = 0;
                StringBuilder sb = new StringBuilder();
                sb.Append($"insert into {SearchTokenInKBArticleEntity.TableName} (SearchTokenID, SearchFieldID, ArticleID, TokenCount) values ");
                foreach (DataRow row in dt.Rows)
                {
                    // A full statement is sent before the 101st row starts a new one.
                    if (index == BATCH_SIZE)
                    {
                        DataLayerShortcut.ExecuteNonQuery(sb.ToString());
                        index = 0;
                        sb.Length = 0;
                        sb.Append($"insert into {SearchTokenInKBArticleEntity.TableName} (SearchTokenID, SearchFieldID, ArticleID, TokenCount) values ");
                    }
                    index++;
                    // A comma goes before every value tuple except the first in a statement.
                    if (index > 1)
                        sb.Append(",");
                    sb.Append($"({row["SearchTokenID"]},{row["SearchFieldID"]},{row["ArticleID"]},{row["TokenCount"]})");
                }
                // Sends the last partial statement; with no rows, nothing is sent.
                if (index > 0)
                    DataLayerShortcut.ExecuteNonQuery(sb.ToString());
            }
            else
            {
                // On SQL Server the table is streamed in 500-row batches with a 90-second timeout.
                using (SqlBulkCopy bulkCopy = new SqlBulkCopy(DataLayerGenerator_Settings.DBSTRING))
                {
                    bulkCopy.DestinationTableName = SearchTokenInKBArticleEntity.TableName;
                    bulkCopy.BatchSize = 500;
                    bulkCopy.BulkCopyTimeout = 90;
                    bulkCopy.NotifyAfter = 1000;
                    bulkCopy.WriteToServer(dt);
                    bulkCopy.Close();
                }
            }
            //Now that the tokens are in, set the articles to indexed.
            SearchTokenInKBArticleEntity.SetArticlesToIndexed(ids);
        }

        /// <summary>
        /// Work to index a specific article
        /// </summary>
        /// <returns>False if it failed; the rows it added are then taken out again</returns>
        bool IndexArticle(KbArticleEntity article, DataTable dt, IDictionary<int, SearchFieldEntity> fields)
        {
            int firstRow = dt.Rows.Count;
            try
            {
                Dictionary<string, int> body = this.GetWordList(article.Body, true, false);
                Dictionary<string, int> otherKeywords = this.GetWordList(article.OtherKeywords, false, true);
                Dictionary<string, int> subject = this.GetWordList(article.Subject, true, false);
                // Field IDs are fixed: 3 for body, 2 for other keywords, 1 for subject.
                IndexTokens(article, body, fields[3], dt);
                IndexTokens(article, otherKeywords, fields[2], dt);
                IndexTokens(article, subject, fields[1], dt);
            }
            catch (Exception)
            {
                while (dt.Rows.Count > firstRow)
                    dt.Rows.RemoveAt(firstRow);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Work to index a token that was found in the dictionary.
        /// </summary>
        /// <param name="article">The article we were searching</param>
        /// <param name="tokenDictionary">The dictionary of tokens and count of occurrence</param>
        /// <param name="sf">The search field the tokens are found in.</param>
        /// <param name="dt">The datatable that will eventually be pushed out to the DB</param>
        static void IndexTokens(KbArticleEntity article, Dictionary<string, int> tokenDictionary, SearchFieldEntity sf, DataTable dt)
        {
            // Two stems can resolve to the same token ID. Only the first one's count is kept for
            // each field, which keeps each (token, field, article) row unique.
            List<int> tokensAdded = new List<int>();
            foreach (KeyValuePair<string, int> kvp in tokenDictionary)
            {
                int searchTokenID = SearchTokenCache.GetTokenIDFromStem(kvp.Key, true);
                if (!tokensAdded.Contains(searchTokenID))
                {
                    DataRow row = dt.NewRow();
                    row[COLINDEX_SearchTokenID] = searchTokenID;
                    row[COLINDEX_SearchFieldID] = sf.SearchFieldID;
                    row[COLINDEX_ArticleID] = article.KbArticleID;
                    row[COLINDEX_TokenCount] = kvp.Value;
                    dt.Rows.Add(row);
                    tokensAdded.Add(searchTokenID);
                }
            }
        }
    }
}
