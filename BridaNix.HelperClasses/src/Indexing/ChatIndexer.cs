/*
 * Builds search-index rows for chats in batches. Next loads up to 50 unindexed chats. For each
 * one, IndexChat joins the text of its user and system messages, turns it into stem counts with
 * the inherited GetWordList, and has IndexTokens add one row per token to a shared DataTable.
 * FlushRecords then deletes the batch's existing token rows, writes the new rows as batched insert
 * statements or with SqlBulkCopy, and only then marks the chats indexed. When no chats are left,
 * Next sets SuspendUntilUTC one minute ahead and returns false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using EvbeDex.Indexing;
using BridaNix.Data;
using BridaNix.HelperClasses.Caching;

namespace BridaNix.HelperClasses.Indexing
{
    /// <summary>
    /// Indexes the text of chats for searching.
    /// </summary>
    public class ChatIndexer : IndexerBase, IIndexer
    {
        public ChatIndexer()
        {
            SuspendUntilUTC = null;
        }

        #region IIndexer Members

        /// <summary>
        /// Number of chats still waiting to be indexed, read from the data layer on every get.
        /// </summary>
        public long Count
        {
            get { return ChatEntity.CountOfUnindexedItems(); }
        }

        public DateTime? SuspendUntilUTC { get; set; }

        // Column indexes
        private const int COLINDEX_SearchTokenID = 0;
        /// <summary>
        /// Ordinals used by IndexTokens to fill each row by position, so they must match the order
        /// in which Next adds its columns.
        /// </summary>
        private const int COLINDEX_SearchFieldID = 1;
        private const int COLINDEX_ChatID = 2;
        private const int COLINDEX_TokenCount = 3;


        /// <summary>
        /// IndexNext
        /// </summary>
        public bool Next()
        {
            // This column order also decides where SqlBulkCopy writes each value, because no
            // column mappings are set and it then maps columns by ordinal to the destination
            // table.
            var dtbl = new DataTable();
            dtbl.Columns.Add("SearchTokenID", typeof (int));
            dtbl.Columns.Add("SearchFieldID", typeof (int));
            dtbl.Columns.Add("ChatID", typeof (int));
            dtbl.Columns.Add("TokenCount", typeof (int));
            List<ChatEntity> chats;
            Dictionary<int, SearchFieldEntity> fields;

            // Loading, indexing and flushing all run inside the impersonation scope, which is
            // disposed before Next returns.
            using (DataLayerImpersonate impersonated = new DataLayerImpersonate())
            {
                // Each call handles at most 50 chats, and a return of true means a later call may
                // find more.
                chats = ChatEntity.GetNextUnindexed(50);
                if (chats.Count == 0)
                {
                    SuspendUntilUTC = DateTime.UtcNow.AddMinutes(1);
                    return false;
                }

                fields = SearchFieldEntity.GetDictionary();

                foreach (ChatEntity chat in chats)
                {
                    // Pauses about a millisecond before each chat, so a full batch of 50 yields
                    // the thread at least 50 times.
                    System.Threading.Thread.Sleep(1);
                    IndexChat(chat, dtbl, fields);
                }
                FlushRecords(dtbl, chats);
            }
            return true;
        }

        private static void FlushRecords(DataTable dt, IEnumerable<ChatEntity> chats)
        {
            var chatids = new List<int>();
            foreach (ChatEntity chat in chats)
            {
                chatids.Add(chat.ChatID);
            }
            // Deleting the batch's old rows first means a re-indexed chat gets only the new token
            // rows, not the old ones as well.
            SearchTokenInChatEntity.DeleteForChatIDs(chatids);

            if (DataLayerGenerator_Settings.IsMySQLDirect)
            {
                int rows = 0;

                var sb = new StringBuilder();
                sb.Append("insert into " + SearchTokenInChatEntity.TableName + " (SearchTokenID, SearchFieldID, ChatID, TokenCount) values ");
                foreach (DataRow row in dt.Rows)
                {
                    // The flush check runs before a row is appended, so each statement carries at
                    // most 100 value tuples: 250 rows give statements of 100, 100 and 50.
                    if (rows == 100)
                    {
                        DataLayerShortcut.ExecuteNonQuery(sb.ToString());
                        rows = 0;
                        sb.Length = 0;
                        sb.Append("insert into " + SearchTokenInChatEntity.TableName + " (SearchTokenID, SearchFieldID, ChatID, TokenCount) values ");
                    }
                    rows++;
                    if (rows > 1)
                        sb.Append(",");
                    sb.AppendFormat("({0},{1},{2},{3})", row["SearchTokenID"], row["SearchFieldID"], row["ChatID"], row["TokenCount"]);
                }
                // Sends the last partial statement. With no rows, no insert is issued, yet the
                // chats are still marked indexed below.
                if (rows > 0)
                {
                    DataLayerShortcut.ExecuteNonQuery(sb.ToString());
                }
            }
            else
            {
                // Bulk path: rows are sent in batches of 500, with a 90-second timeout for the
                // whole copy.
                using (var msc = new System.Data.SqlClient.SqlBulkCopy(DataLayerGenerator_Settings.DBSTRING))
                {
                    msc.DestinationTableName = SearchTokenInChatEntity.TableName;
                    msc.BatchSize = 500;
                    msc.BulkCopyTimeout = 90;
                    msc.NotifyAfter = 1000;
                    msc.WriteToServer(dt);
                    msc.Close();
                }
            }
            // Runs only after the rows are written. If a write throws, the exception leaves Next
            // and the chats stay unindexed for the next call.
            SearchTokenInChatEntity.SetChatsToIndexed(chatids);
        }

        private void IndexChat(ChatEntity chat, DataTable dt, IDictionary<int, SearchFieldEntity> fields)
        {
            // Any exception in here, including a missing Chat_Body field, is swallowed. That chat
            // then adds no rows, but FlushRecords still deletes its old rows and marks it indexed.
            try
            {
                var sb = new StringBuilder();
                // Only user and system messages contribute text, and each ends with a line break
                // so words from adjacent messages don't merge.
                List<ChatMessageEntity> messages = ChatMessageEntity.GetAllByChat(chat.ChatID);
                foreach (ChatMessageEntity message in messages)
                {
                    if ((message.ChatSenderType == (int)ChatMessageEntity.ChatSenderTypes.FromUser) || (message.ChatSenderType == (int)ChatMessageEntity.ChatSenderTypes.FromSystem))
                    {
                        sb.AppendFormat("{0}\r\n", message.TextSubmitted);
                    }
                }
                // Short words are excluded and digits are not allowed, so numbers in chat text
                // never become tokens.
                Dictionary<string, int> tokenDictionary = GetWordList(sb.ToString(), true, false);
                // All chat text goes under the Chat_Body search field.
                IndexTokens(chat, tokenDictionary, fields[(int)SearchFieldEntity.SearchFields.Chat_Body], dt);
            }
            catch (Exception)
            {
            }
        }

        private static void IndexTokens(ChatEntity chat, Dictionary<string, int> tokenDictionary, SearchFieldEntity sf, DataTable dt)
        {
            var set = new List<int>();
            foreach (KeyValuePair<string, int> item in tokenDictionary)
            {
                // Different stems can resolve to the same token ID. The list keeps only the first
                // one, so each token appears at most once per chat and field, carrying that stem's
                // count.
                int tokenid = SearchTokenCache.GetTokenIDFromStem(item.Key, true);
                if (!set.Contains(tokenid))
                {
                    DataRow drow = dt.NewRow();
                    drow[COLINDEX_SearchTokenID] = tokenid;
                    drow[COLINDEX_SearchFieldID] = sf.SearchFieldID;
                    drow[COLINDEX_ChatID] = chat.ChatID;
                    drow[COLINDEX_TokenCount] = item.Value;
                    dt.Rows.Add(drow);
                    set.Add(tokenid);
                }
            }
        }

        #endregion
    }
}
