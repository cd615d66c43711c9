/*
 * Indexes chat comments for search in batches. Each Next call loads up to ten non-indexed
 * comments, turns each comment's text into word counts with IndexerBase.GetWordList, and upserts
 * one SearchTokenInChatCommentEntity per token under the search field at key 8. An empty batch
 * sets SuspendUntilUTC five minutes ahead and returns false, while Count reports the remaining
 * backlog.
 */
using EvbeDex.Indexing;
using BridaNix.Data;
using BridaNix.HelperClasses.Caching;
using System;
using System.Collections.Generic;

namespace BridaNix.HelperClasses.Indexing
{
    public class ChatCommentIndexer : IndexerBase, IIndexer
    {
        public DateTime? SuspendUntilUTC { get; set; }

        public long Count
        {
            get
            {
                return ChatCommentEntity.CountOfNonIndexedItems();
            }
        }

        public bool Next()
        {
            // All data access for the batch runs inside DataLayerImpersonate, which is disposed
            // when the batch ends.
            using (new DataLayerImpersonate())
            {
                List<ChatCommentEntity> commentEntityList = ChatCommentEntity.GetNextNonIndexed(10);
                if (commentEntityList.Count == 0)
                {
                    this.SuspendUntilUTC = new DateTime?(DateTime.UtcNow.AddMinutes(5.0));
                    return false;
                }
                // Loaded once per batch and shared by every comment in it.
                Dictionary<int, SearchFieldEntity> dictionary = SearchFieldEntity.GetDictionary();
                foreach (ChatCommentEntity comment in commentEntityList)
                    this.IndexComment(comment, dictionary);
                return true;
            }
        }

        private void IndexComment(ChatCommentEntity comment, IDictionary<int, SearchFieldEntity> fields)
        {
            try
            {
                Dictionary<string, int> wordList = this.GetWordList(comment.CommentText, true, false);
                // Tokenizing errors, or a missing field at key 8, are swallowed here.
                ChatCommentIndexer.IndexTokens(comment, wordList, fields[8]);
            }
            catch (Exception)
            {
            }
            // The comment is marked indexed even when tokenizing failed, so a failing comment is
            // not picked up again and cannot stall the queue.
            comment.IsIndexed = true;
            comment.Save();
        }

        private static void IndexTokens(ChatCommentEntity comment, Dictionary<string, int> tokenDictionary, SearchFieldEntity sf)
        {
            foreach (KeyValuePair<string, int> keyValuePair in tokenDictionary)
            {
                int tokenIdFromStem = SearchTokenCache.GetTokenIDFromStem(keyValuePair.Key, true);
                SearchTokenInChatCommentEntity commentEntity = SearchTokenInChatCommentEntity.Get(tokenIdFromStem, sf.SearchFieldID, comment.ChatCommentID, comment.ChatID);
                // An existing row for the same token, field, comment and chat is reused, so
                // indexing again overwrites the count instead of adding a duplicate row.
                if (commentEntity == null)
                {
                    SearchTokenInChatCommentEntity newEntity = new SearchTokenInChatCommentEntity();
                    newEntity.SearchTokenID = tokenIdFromStem;
                    newEntity.SearchFieldID = sf.SearchFieldID;
                    newEntity.ChatCommentID = comment.ChatCommentID;
                    newEntity.ChatID = comment.ChatID;
                    commentEntity = newEntity;
                }
                commentEntity.TokenCount = keyValuePair.Value;
                commentEntity.Save();
            }
        }
    }
}
