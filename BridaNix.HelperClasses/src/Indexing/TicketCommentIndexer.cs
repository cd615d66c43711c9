/*
 * Indexes ticket comments for search in batches. Each Next call loads up to ten unindexed
 * comments, splits each comment's text into word counts with IndexerBase.GetWordList, and upserts
 * one SearchTokenInTicketCommentEntity per token under the search field at key 6. An empty batch
 * sets SuspendUntilUTC five minutes ahead and returns false, while Count reports the backlog.
 */
using EvbeDex.Indexing;
using BridaNix.Data;
using BridaNix.HelperClasses.Caching;
using System;
using System.Collections.Generic;

namespace BridaNix.HelperClasses.Indexing
{
    public class TicketCommentIndexer : IndexerBase, IIndexer
    {
        public DateTime? SuspendUntilUTC { get; set; }

        public long Count
        {
            get
            {
                return TicketCommentEntity.CountOfUnindexedItems();
            }
        }

        public bool Next()
        {
            // Data access for the whole batch runs inside DataLayerImpersonate.
            using (new DataLayerImpersonate())
            {
                List<TicketCommentEntity> commentEntityList = TicketCommentEntity.GetNextUnindexed(10);
                if (commentEntityList.Count == 0)
                {
                    this.SuspendUntilUTC = new DateTime?(DateTime.UtcNow.AddMinutes(5.0));
                    return false;
                }
                // The search field dictionary is loaded once per batch.
                Dictionary<int, SearchFieldEntity> dictionary = SearchFieldEntity.GetDictionary();
                foreach (TicketCommentEntity comment in commentEntityList)
                    this.IndexComment(comment, (IDictionary<int, SearchFieldEntity>)dictionary);
                return true;
            }
        }

        private void IndexComment(TicketCommentEntity comment, IDictionary<int, SearchFieldEntity> fields)
        {
            try
            {
                Dictionary<string, int> wordList = this.GetWordList(comment.CommentText, true, false);
                // Any error while tokenizing or writing tokens, including a missing field at key
                // 6, is swallowed.
                TicketCommentIndexer.IndexTokens(comment, wordList, fields[6]);
            }
            catch (Exception)
            {
            }
            // Marked indexed whatever happened above, so a comment that fails is not retried.
            comment.IsIndexed = true;
            comment.Save(0);
        }

        private static void IndexTokens(TicketCommentEntity comment, Dictionary<string, int> tokenDictionary, SearchFieldEntity sf)
        {
            foreach (KeyValuePair<string, int> keyValuePair in tokenDictionary)
            {
                int tokenIdFromStem = SearchTokenCache.GetTokenIDFromStem(keyValuePair.Key, true);
                // Looks up the row by token, field, comment and ticket. Reusing it means the count
                // is overwritten rather than duplicated.
                SearchTokenInTicketCommentEntity tokenEntity = SearchTokenInTicketCommentEntity.Get(tokenIdFromStem, sf.SearchFieldID, comment.TicketCommentID, comment.TicketID);
                if (tokenEntity == null)
                {
                    SearchTokenInTicketCommentEntity commentEntity = new SearchTokenInTicketCommentEntity();
                    commentEntity.SearchTokenID = tokenIdFromStem;
                    commentEntity.SearchFieldID = sf.SearchFieldID;
                    commentEntity.TicketCommentID = comment.TicketCommentID;
                    commentEntity.TicketID = comment.TicketID;
                    tokenEntity = commentEntity;
                }
                tokenEntity.TokenCount = keyValuePair.Value;
                tokenEntity.Save();
            }
        }
    }
}
