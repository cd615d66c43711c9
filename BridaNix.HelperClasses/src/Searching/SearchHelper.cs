/*
 * Runs full-text searches over chats, knowledge base articles and tickets against stored token
 * tables, and returns ranked lists of hits. Each search cleans and stems the query text, maps each
 * distinct stem to a stored token ID, and builds one grouped SQL query. That query counts the
 * distinct matching tokens per record and sums their weighted counts, then orders records by that
 * word count, then by score, then by descending ID. The query runs over a direct MySQL connection
 * or through SqlHelper, depending on DataLayerGenerator_Settings.IsMySQLDirect. Hits carry only
 * IDs and numbers until LoadRecords fills in their entities with one batch query per record kind,
 * and GetRelevanceScore can then turn Words and Score into a value from 1 to 100.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using BridaNix.HelperClasses.Caching;
using BridaNix.HelperClasses.Indexing;
using EvbeDex.Indexing.Stemming;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Searching
{
    public class SearchHelper
    {

        /// <summary>
        /// One search hit. Each search method sets one ID field (ChatID, ArticleID or TicketID)
        /// plus Words and Score. The matching entity field stays null until LoadRecords runs and
        /// finds that record.
        /// </summary>
        public class SearchResultItem
        {
            /// <summary>
            /// Shared separator for splitting cleaned query text on single spaces. Callers pair it
            /// with RemoveEmptyEntries, so runs of spaces yield no empty tokens.
            /// </summary>
            public static readonly char[] split_space = new char[] { ' ' };

            /// <summary>
            /// Each ID field pairs with the entity field below it. A zero ID means the hit is not
            /// of that kind, and LoadRecords skips it.
            /// </summary>
            public int ArticleID;
            public KbArticleEntity TheArticle;

            public int TicketID;
            public TicketEntity TheTicket;

            public int TicketCommentID;
            public TicketCommentEntity TheTicketComment;

            public int ChatID;
            public ChatEntity TheChat;

            /// <summary>
            /// Number of distinct query tokens the record matched, taken from count(distinct
            /// SearchTokenID) in the search query.
            /// </summary>
            public int Words;
            /// <summary>
            /// Sum over the matched token rows of weight times TokenCount, with weight 0.5 where no
            /// stat row exists. For tickets the sum is also divided by the reply count.
            /// </summary>
            public double Score;

            /// <summary>
            /// Blends Words and Score, each taken relative to the best values in the result set,
            /// into a value clamped to 1..100. The words share of the 100 points is
            /// maxWords*100/(maxWords+1), so it grows with maxWords: 50 when maxWords is 1, 75 when
            /// it is 3. Example: maxWords 3, maxScore 10, Words 2, Score 5 gives 75*2/3 + 25*5/10 =
            /// 50 + 12.5 = 62.5.
            /// </summary>
            public double GetRelevanceScore(int maxWords, double maxScore)
            {
                // These guards keep the divisions below finite, so an empty or all-zero result set
                // still yields a usable number.
                if (maxWords < 1) maxWords = 1;
                if (maxScore <= 0) maxScore = .001;

                double temp = maxWords + 1;
                // maxWords*100 is integer math, but dividing it by the double temp is not, so no
                // rounding happens here.
                double wordsWeight = (maxWords * 100) / temp;
                double scoreWeight = 100 - wordsWeight;

                double score = ((wordsWeight * Words) / maxWords) + ((scoreWeight * Score) / maxScore);

                // A hit whose Words and Score equal the maxima lands at exactly 100. The lower
                // bound keeps every hit at 1 or more, even with zero words and zero score.
                if (score < 1) score = 1;
                if (score > 100) score = 100;

                return score;
            }
        }

        /// <summary>
        /// Searches chats by their indexed tokens and returns up to maxresults hits. Returns an
        /// empty list when the search string is empty, when the default chat search type has no
        /// search fields, or when no query stem has a known token ID.
        /// </summary>
        public static List<SearchResultItem> SearchChats(string searchString, int maxresults, bool loadRecords)
        {
            List<SearchResultItem> results = new List<SearchResultItem>();

            if (String.IsNullOrEmpty(searchString))
                return results;

            // This impersonation scope wraps the field lookup, the token lookups, the query and
            // the optional record load.
            using (DataLayerImpersonate outerImpersonate = new DataLayerImpersonate())
            {
                // Only tokens indexed under the fields configured for the default chat search type
                // count. Their IDs become the searchfieldid filter list.
                List<SearchFieldInSearchTypeEntity> searchfields = SearchFieldInSearchTypeEntity.GetBySearchTypeID((int)SearchTypeEntity.SearchTypes.Chat_Default);
                StringBuilder fieldIDs = new StringBuilder();
                foreach (var field in searchfields)
                {
                    if (fieldIDs.Length > 0) fieldIDs.Append(",");
                    fieldIDs.Append(field.SearchFieldID.ToString());
                }

                if (string.IsNullOrEmpty(fieldIDs.ToString()))
                    return results;

                IndexerBase indexer = new IndexerBase();
                // Only the Clean variant with false feeds this search. The KB search merges both
                // variants.
                string[] queryTokens = indexer.Clean(searchString, false).Split(SearchResultItem.split_space, StringSplitOptions.RemoveEmptyEntries);
                IStemmer stemmer = StemmerFactory.Create();
                Dictionary<string, int> tokens = new Dictionary<string, int>();

                // Stems are used as dictionary keys, so repeated words, or words that share a
                // stem, are looked up only once.
                for (int i = 0; i < queryTokens.Length; i++)
                {
                    string stem = stemmer.GetStem(queryTokens[i]);
                    if (!tokens.ContainsKey(stem))
                        tokens[stem] = SearchTokenCache.GetTokenIDFromStem(stem, false);
                }

                StringBuilder tokenids = new StringBuilder();
                foreach (string key in tokens.Keys)
                {
                    int tokenid = tokens[key];
                    // A zero ID means the stem has no stored token. Such words are dropped rather
                    // than failing the search, so a query made only of unknown words returns
                    // nothing.
                    if (tokenid != 0)
                    {
                        if (tokenids.Length > 0)
                            tokenids.Append(",");
                        tokenids.Append(tokenid.ToString());
                    }
                }

                if (string.IsNullOrEmpty(tokenids.ToString()))
                    return results;

                // Per chat, words counts distinct matched tokens and score sums weight times
                // TokenCount, using 0.5 when the left join finds no stat row. Example: token A
                // with TokenCount 3 and WeightFactor 2, plus token B with TokenCount 1 and no stat
                // row, gives score 6.5 and words 2.
                string query = string.Format(@"
                select C.ChatID, sum(case 
		            when STAT.WeightFactor is null then 0.5 
		            else STAT.WeightFactor 
		            end * S.TokenCount) as score, count(distinct S.SearchTokenID) as words
                from " + SearchTokenInChatEntity.TableName + @" as S 
                    inner join " + ChatEntity.TableName + @" as C on S.ChatID = C.ChatID
                    left join " + SearchTokenStatEntity.TableName + @" as STAT on S.SearchFieldID = STAT.SearchFieldID and S.SearchTokenID = STAT.SearchTokenID
                where	S.searchtokenid in ({0}) 
	                and S.searchfieldid in ({1}) 
                group by C.ChatID
                order by words desc, score desc, C.ChatID desc
                ", tokenids, fieldIDs);
                // The limit is applied to the finished query text before either execution path
                // sees it.
                query = BridaNix.Data.Utilities.QueryTools.Limit(query, maxresults);

                if (DataLayerGenerator_Settings.IsMySQLDirect) //this isn't using the built in function because the ConvertParametersToMySqlDirect handles doing the correct limit code
                {
                    // The conversion returns rewritten query text and a parameter collection, and
                    // both are copied onto the MySQL command.
                    var mysql = BridaNix.Data.DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query);
                    using (var con = new CoreLab.MySql.MySqlConnection(BridaNix.Data.DataLayerGenerator_Settings.DBSTRING))
                    {
                        con.Open();
                        using (var command = new CoreLab.MySql.MySqlCommand(mysql.query, con))
                        {
                            command.CommandType = System.Data.CommandType.Text;
                            foreach (var p in mysql.parameters)
                            {
                                command.Parameters.Add(p);
                            }
                            using (var dr = (CoreLab.MySql.MySqlDataReader)command.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    SearchResultItem sri = new SearchResultItem();
                                    sri.ChatID = Convert.ToInt32(dr[ChatEntity._FieldNames.ChatID]);
                                    sri.Score = Convert.ToDouble(dr["score"]);
                                    sri.Words = Convert.ToInt32(dr["words"]);
                                    results.Add(sri);
                                }
                                dr.Close();
                            }
                        }
                    }
                }
                else
                {
                    // SQL Server path: it opens its own impersonation scope around the reader.
                    using (DataLayerImpersonate di = new DataLayerImpersonate())
                    {
                        using (var dr = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, query))
                        {
                            while (dr.Read())
                            {
                                SearchResultItem sri = new SearchResultItem();
                                sri.ChatID = Convert.ToInt32(dr[ChatEntity._FieldNames.ChatID]);
                                sri.Score = Convert.ToDouble(dr["score"]);
                                sri.Words = Convert.ToInt32(dr["words"]);
                                results.Add(sri);
                            }
                            dr.Close();
                        }
                    }
                }

                // Entities are fetched only on request. Otherwise callers get IDs and numbers
                // only.
                if (loadRecords)
                    LoadRecords(results);
            }

            return results;
        }

        /// <summary>
        /// Overload without a language filter. languageId 0 disables that filter, so the
        /// includeAllLanguages value passed here has no effect.
        /// </summary>
        public static List<SearchResultItem> SearchKBArticles(string searchString, int maxresults, int CategoryID, bool includePrivate, bool loadRecords, int brandId)
        {
            return SearchKBArticles(searchString, maxresults, CategoryID, includePrivate, loadRecords, brandId, 0, true);
        }

        /// <summary>
        /// Searches knowledge base articles with query syntax: a '+' prefix marks a required word
        /// and a '-' prefix an excluded one. Results are filtered by searchable category, private
        /// and draft state, language, brand and deletion, then ranked like the chat search. Returns
        /// empty when the string is empty, when no search fields or categories apply, when a
        /// required word is unknown or found in no article, or when no stem has a token ID.
        /// </summary>
        public static List<SearchResultItem> SearchKBArticles(string searchString, int maxresults, int CategoryID, bool includePrivate, bool loadRecords, int brandId, int languageId, bool includeAllLanguages)
        {
            List<SearchResultItem> results = new List<SearchResultItem>();

            if (String.IsNullOrEmpty(searchString))
                return results;

            using (DataLayerImpersonate outerImpersonate = new DataLayerImpersonate())
            {
                List<SearchFieldInSearchTypeEntity> searchfields = SearchFieldInSearchTypeEntity.GetBySearchTypeID((int)SearchTypeEntity.SearchTypes.KbArticle_Default);
                StringBuilder fieldIDs = new StringBuilder();
                foreach (var field in searchfields)
                {
                    if (fieldIDs.Length > 0) fieldIDs.Append(",");
                    fieldIDs.Append(field.SearchFieldID.ToString());
                }
                if (string.IsNullOrEmpty(fieldIDs.ToString()))
                    return results;

                IndexerBase indexer = new IndexerBase();
                // Tokens from both Clean variants are merged into one list, so a word both
                // variants produce appears twice. The stem dictionaries below collapse such
                // duplicates.
                string[] queryTokens = (indexer.Clean(searchString, false, true) + " " + indexer.Clean(searchString, true, true)).Split(SearchResultItem.split_space, StringSplitOptions.RemoveEmptyEntries);
                IStemmer stemmer = StemmerFactory.Create();
                Dictionary<string, int> tokens = new Dictionary<string, int>();
                // must and must_not hold the stems of prefixed words. all and tokens hold every
                // stem, prefixed or not, so excluded words also go into the token ID list of the
                // main query.
                Dictionary<string, int> must = new Dictionary<string, int>();
                Dictionary<string, int> must_not = new Dictionary<string, int>();
                Dictionary<string, int> all = new Dictionary<string, int>();

                for (int i = 0; i < queryTokens.Length; i++)
                {
                    string stem = null;
                    string token = queryTokens[i];
                    // Length > 1 keeps a lone '+' or '-' as an ordinary token. A token carrying
                    // '+' then '-' passes both checks, because the second test runs on the already
                    // stripped text.
                    if (token.StartsWith("+") && token.Length > 1)
                    {
                        token = token.Substring(1);
                        stem = stemmer.GetStem(token);
                        must[stem] = 0;
                    }
                    if (token.StartsWith("-") && token.Length > 1)
                    {
                        token = token.Substring(1);
                        stem = stemmer.GetStem(token);
                        must_not[stem] = 0;
                    }

                    // stem is still null only when neither prefix was found, so the word is
                    // stemmed as it stands.
                    if (!stem.HasValue())
                        stem = stemmer.GetStem(token);
                    // Empty stems are skipped, so they never reach the ID lookup.
                    if (stem.Length > 0)
                    {
                        all[stem] = 0;
                        tokens[stem] = 0;
                    }
                }

                // All stems are resolved in one batch. The loop below reads the IDs back from all,
                // where zero means the stem has no token ID.
                SearchTokenCache.MultiGetNoAdd(all);
                // Copies each resolved ID into tokens, and into must or must_not when either of
                // them holds that stem.
                foreach (var key in all)
                {
                    tokens[key.Key] = key.Value;
                    if (must.ContainsKey(key.Key))
                        must[key.Key] = key.Value;
                    if (must_not.ContainsKey(key.Key))
                        must_not[key.Key] = key.Value;
                }

                //if a must exists that was not found then exit the query with 0 results
                bool had_missing_must = false;
                foreach (var key in must)
                {
                    if (key.Value == 0)
                        had_missing_must = true;
                }
                if (had_missing_must)
                    return results;

                StringBuilder tokenids = new StringBuilder();
                foreach (string key in tokens.Keys)
                {
                    int tokenid = tokens[key];
                    if (tokenid != 0)
                    {
                        if (tokenids.Length > 0)
                            tokenids.Append(",");
                        tokenids.Append(tokenid.ToString());
                    }
                }
                if (string.IsNullOrEmpty(tokenids.ToString()))
                    return results;

                string privateinjection = string.Empty;
                string languageinjection = string.Empty;
                // Gets the ID list of categories that may be searched under CategoryID. An empty
                // list means no category qualifies, and the search ends.
                string categoryinjection = BridaNix.HelperClasses.Caching.KBCategoryCache.GetSearchableCategoryIDString(CategoryID, includePrivate);
                if (categoryinjection.Length == 0)
                    return results;
                categoryinjection = string.Format(" and KB." + KbArticleEntity._FieldNames.KbCategoryID + " in ({0}) ", categoryinjection);
                // Without includePrivate, both private and draft articles are excluded.
                if (!includePrivate)
                    privateinjection = " and KB.IsPrivate=0 and KB.IsDraft=0 ";
                // A languageId of zero or below applies no language filter. With
                // includeAllLanguages, articles with no language also match; otherwise only the
                // exact language does.
                if (languageId > 0)
                    languageinjection = includeAllLanguages ? (" and (KB." + KbArticleEntity._FieldNames.LanguageID + "=" + languageId + " or KB." + KbArticleEntity._FieldNames.LanguageID + " is null) ") : (" and (KB." + KbArticleEntity._FieldNames.LanguageID + "=" + languageId + ") ");

                var brandJoins = string.Empty;
                var brandWhere = string.Empty;
                // brandId 0 applies no brand filter. Otherwise an article matches when it is
                // linked to the brand or flagged DisplayInAllBrands.
                if (brandId != 0)
                {
                    brandJoins = string.Format("left join {0} as kbab on kbab.KbArticleId = KB.KbArticleId", BridaNix.Data.KbArticleBrandEntityBase.TableName);
                    brandWhere = string.Format(" and (kbab.BrandID = {0} or KB.DisplayInAllBrands = 1)", brandId);
                }

                string mustInjection = "";
                // Required words become a list of IDs of articles that hold at least one of them,
                // and the main query is restricted to that list. With two required words, an
                // article holding either one passes this filter.
                if (must.Count > 0)
                {
                    List<string> list = new List<string>();
                    must.Each((p) => { list.Add(p.Value.ToString()); });
                    string mustquery = string.Format("select distinct ArticleID from {0} where searchtokenid in ({1})", BridaNix.Data.SearchTokenInKBArticleEntityBase.TableName, string.Join(",", list.ToArray()));
                    List<int> ids = DataLayerShortcut.ReadSimpleList<int>(mustquery);
                    list.Clear();
                    //the joined queries are all against the same server and fast so no need to join here since its just a list
                    ids.Each((p) => { list.Add(p.ToString()); });
                    // When no article holds a required word, nothing can match, so the result is empty.
                    if (list.Count == 0)
                        return results;
                    // The IN list holds the integers that ReadSimpleList returned.
                    mustInjection = " and KB." + KbArticleEntity._FieldNames.KbArticleID + " in (" + string.Join(",", list.ToArray()) + ") ";
                }

                string mustNotInjection = "";
                // Articles holding any excluded word are removed by ID. When no article holds one,
                // no filter is added.
                if (must_not.Count > 0)
                {
                    List<string> list = new List<string>();
                    must_not.Each((p) => { list.Add(p.Value.ToString()); });
                    string mustquery = string.Format("select distinct ArticleID from {0} where searchtokenid in ({1})", BridaNix.Data.SearchTokenInKBArticleEntityBase.TableName, string.Join(",", list.ToArray()));
                    List<int> ids = DataLayerShortcut.ReadSimpleList<int>(mustquery);
                    list.Clear();
                    ids.Each((p) => { list.Add(p.ToString()); });
                    if (list.Count > 0)
                        mustNotInjection = " and KB." + KbArticleEntity._FieldNames.KbArticleID + " not in (" + string.Join(",", list.ToArray()) + ") ";
                }

                string viewCountJoin = "";

                // Placeholders: {0} token IDs, {1} field IDs, {2} private filter, {3} category
                // filter, {4} view-count join text (empty here), {5} brand join, {6} brand filter,
                // {7} language filter, {8} required-article IDs, {9} excluded-article IDs. Scoring
                // and ordering match the chat search.
                string query = string.Format(@"select 
					KB." + KbArticleEntity._FieldNames.KbArticleID + @", 
					sum(case when STAT.WeightFactor is null then 0.5 
							 else STAT.WeightFactor end * S.TokenCount) as score, 
					count(distinct S.SearchTokenID) as words
					from " + SearchTokenInKBArticleEntityBase.TableName + @" as S 
						inner join " + KbArticleEntityBase.TableName + @" as KB on S.ArticleID = KB.KbArticleID
						{4}
						{5}
						left join " + SearchTokenStatEntityBase.TableName + @" as STAT on S.SearchFieldID = STAT.SearchFieldID and S.SearchTokenID = STAT.SearchTokenID
					where S.searchtokenid in ({0}) 
							and S.searchfieldid in ({1}) {2} {3} {4} and KB.IsDeleted = 0 {6} {7} {8} {9}
					group by KB.KbArticleID
					order by words desc, score desc, KB.KbArticleID desc
                ", tokenids, fieldIDs, privateinjection, categoryinjection, viewCountJoin, brandJoins, brandWhere, languageinjection, mustInjection, mustNotInjection);
                query = BridaNix.Data.Utilities.QueryTools.Limit(query, maxresults);

                if (DataLayerGenerator_Settings.IsMySQLDirect) //this isn't using the built in function because the ConvertParametersToMySqlDirect handles doing the correct limit code
                {
                    var mysql = BridaNix.Data.DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query);
                    using (var con = new CoreLab.MySql.MySqlConnection(BridaNix.Data.DataLayerGenerator_Settings.DBSTRING))
                    {
                        con.Open();
                        using (var command = new CoreLab.MySql.MySqlCommand(mysql.query, con))
                        {
                            command.CommandType = System.Data.CommandType.Text;
                            foreach (var p in mysql.parameters)
                            {
                                command.Parameters.Add(p);
                            }
                            using (var dr = (CoreLab.MySql.MySqlDataReader)command.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    SearchResultItem sri = new SearchResultItem();
                                    sri.ArticleID = Convert.ToInt32(dr[KbArticleEntity._FieldNames.KbArticleID]);
                                    sri.Score = Convert.ToDouble(dr["score"]);
                                    sri.Words = Convert.ToInt32(dr["words"]);
                                    results.Add(sri);
                                }
                                dr.Close();
                            }
                        }
                    }
                }
                else
                {
                    using (DataLayerImpersonate di = new DataLayerImpersonate())
                    {
                        using (var dr = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(BridaNix.Data.DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, query))
                        {
                            while (dr.Read())
                            {
                                SearchResultItem sri = new SearchResultItem();
                                sri.ArticleID = Convert.ToInt32(dr[KbArticleEntity._FieldNames.KbArticleID]);
                                sri.Score = Convert.ToDouble(dr["score"]);
                                sri.Words = Convert.ToInt32(dr["words"]);
                                results.Add(sri);
                            }
                            dr.Close();
                        }
                    }
                }

                if (loadRecords)
                    LoadRecords(results);
            }

            return results;
        }

        /// <summary>
        /// Fills the entity fields of each hit with one select per record kind, keyed by the
        /// collected IDs. A hit whose record is not returned keeps a null entity. Duplicate IDs
        /// across hits repeat in the IN list, and every such hit is given the same entity instance
        /// from the dictionary.
        /// </summary>
        private static void LoadRecords(IEnumerable<SearchResultItem> results)
        {
            StringBuilder articleids = new StringBuilder();
            StringBuilder ticketids = new StringBuilder();
            StringBuilder ticketcommentids = new StringBuilder();
            StringBuilder chatids = new StringBuilder();
            Dictionary<int, ChatEntity> chats = new Dictionary<int, ChatEntity>();
            Dictionary<int, KbArticleEntity> articles = new Dictionary<int, KbArticleEntity>();
            Dictionary<int, TicketEntity> tickets = new Dictionary<int, TicketEntity>();
            Dictionary<int, TicketCommentEntity> comments = new Dictionary<int, TicketCommentEntity>();
            // First pass: comma-joins the nonzero IDs per kind, since zero marks a hit that is not
            // of that kind.
            foreach (SearchResultItem item in results)
            {
                if (item.ArticleID != 0)
                {
                    if (articleids.Length > 0) articleids.Append(",");
                    articleids.Append(item.ArticleID.ToString());
                }
                if (item.TicketID != 0)
                {
                    if (ticketids.Length > 0) ticketids.Append(",");
                    ticketids.Append(item.TicketID.ToString());
                }
                if (item.TicketCommentID != 0)
                {
                    if (ticketcommentids.Length > 0) ticketcommentids.Append(",");
                    ticketcommentids.Append(item.TicketCommentID.ToString());
                }
                if (item.ChatID != 0)
                {
                    if (chatids.Length > 0) chatids.Append(",");
                    chatids.Append(item.ChatID.ToString());
                }
            }
            // Each kind is queried only when it has at least one ID, so an empty IN list is never
            // sent.
            if (articleids.Length > 0)
            {
                List<KbArticleEntity> narticles = KbArticleEntityBase.GetListFromQuery("select * from " + KbArticleEntityBase.TableName + " where " + KbArticleEntityBase._FieldNames.KbArticleID + " in (" + articleids + ")");
                foreach (KbArticleEntity article in narticles)
                    articles[article.KbArticleID] = article;
            }
            if (ticketids.Length > 0)
            {
                List<TicketEntity> ntickets = TicketEntityBase.GetListFromQuery("select * from " + TicketEntityBase.TableName + " where " + TicketEntityBase._FieldNames.TicketID + " in (" + ticketids + ")");
                foreach (TicketEntity ticket in ntickets)
                    tickets[ticket.TicketID] = ticket;
            }
            if (ticketcommentids.Length > 0)
            {
                List<TicketCommentEntity> ncomments = TicketCommentEntityBase.GetListFromQuery("select * from " + TicketCommentEntityBase.TableName + " where " + TicketCommentEntityBase._FieldNames.TicketCommentID + " in (" + ticketcommentids + ")");
                foreach (TicketCommentEntity comment in ncomments)
                    comments[comment.TicketCommentID] = comment;
            }
            if (chatids.Length > 0)
            {
                List<ChatEntity> nchats = ChatEntityBase.GetListFromQuery("select * from " + ChatEntityBase.TableName + " where " + ChatEntityBase._FieldNames.ChatID + " in (" + chatids + ")");
                foreach (ChatEntity chat in nchats)
                    chats[chat.ChatID] = chat;
            }
            // Second pass: attaches the loaded entities. ContainsKey covers IDs whose rows were
            // not returned.
            foreach (SearchResultItem item in results)
            {
                if (item.ArticleID != 0 && articles.ContainsKey(item.ArticleID))
                {
                    item.TheArticle = articles[item.ArticleID];
                }
                if (item.TicketID != 0 && tickets.ContainsKey(item.TicketID))
                {
                    item.TheTicket = tickets[item.TicketID];
                }
                if (item.TicketCommentID != 0 && comments.ContainsKey(item.TicketCommentID))
                {
                    item.TheTicketComment = comments[item.TicketCommentID];
                }
                if (item.ChatID != 0 && chats.ContainsKey(item.ChatID))
                {
                    item.TheChat = chats[item.ChatID];
                }
            }
        }

        /// <summary>
        /// Builds query text from the messages a chat's user sent, each cleaned with both Clean
        /// variants and preceded by a space. Stops once the text passes 1000 characters; the check
        /// follows the append, so the result can run past that by one message. Returns an empty
        /// string when there is no user message.
        /// </summary>
        public static string GetSearchStringForChat(ChatEntity chat)
        {
            IndexerBase indexer = new IndexerBase();
            StringBuilder sb = new StringBuilder();
            var cm = ChatMessageEntity.GetAllByChat(chat.ChatID);
            foreach (var c in cm)
            {
                if (c.ChatSenderType == (int)ChatMessageEntity.ChatSenderTypes.FromUser)
                {
                    var tempstring = indexer.Clean(c.TextSubmitted, false) + " " + indexer.Clean(c.TextSubmitted, true);
                    sb.Append(" ");
                    sb.Append(tempstring);
                    if (sb.Length > 1000)
                        break;
                }
            }
            if (sb.Length <= 0)
                return "";
            return sb.ToString();
        }

        /// <summary>
        /// Builds query text from a ticket's messages, newest first. Example with three messages
        /// where 1 and 2 are ToCustomer: index 2 is taken because nothing has been gathered yet, 1
        /// is skipped, and 0 is taken. After the first message is taken the text is never empty
        /// again, because a space is always appended. Falls back to the ticket subject when nothing
        /// is gathered.
        /// </summary>
        public static string GetSearchStringForTicket(TicketEntity ticket)
        {
            IndexerBase indexer = new IndexerBase();
            StringBuilder sb = new StringBuilder();
            var tm = TicketMessageEntity.GetByTicket(ticket.TicketID, false);
            for (int i = tm.Count - 1; i >= 0; i--)
            {
                //i = 0 condition was added so the first message in the ticket will always be used
                //else because you need it for reply to be useful in searching
                if (!tm[i].ToCustomer || i == 0 || sb.Length <= 0)
                {
                    // The body falls back from HTML to plain text to BodyContent, and the subject
                    // is put in front in every case.
                    string body = tm[i].BodyHtml;
                    if (body.IsNullOrEmpty())
                        body = tm[i].BodyText;
                    if (body.IsNullOrEmpty())
                        body = tm[i].BodyContent;
                    string fullText = tm[i].Subject + " " + body;
                    var tempstring = indexer.Clean(fullText, false) + " " + indexer.Clean(fullText, true);
                    sb.Append(" ");
                    sb.Append(tempstring);
                    // The same 1000-character cutoff as the chat version, checked after appending.
                    if (sb.Length > 1000)
                        break;
                }
            }
            if (sb.Length <= 0)
                return ticket.Subject;
            return sb.ToString();
        }

        /// <summary>
        /// Searches tickets by token, with optional date bounds, and ranks them by distinct matched
        /// tokens, then by score divided by total reply count. Unlike the chat and KB searches, it
        /// opens no outer DataLayerImpersonate scope; only the SQL Server path opens one around its
        /// reader.
        /// </summary>
        public static List<SearchResultItem> SearchTickets(string searchString, int maxresults, bool loadRecords, DateTime dtStart, DateTime dtStop)
        {
            List<SearchResultItem> results = new List<SearchResultItem>();

            if (String.IsNullOrEmpty(searchString))
                return results;

            IndexerBase indexer = new IndexerBase();
            // Only the Clean variant with false feeds the tokens. Stemming, deduplication and the
            // ID lookup happen in GetTokenList.
            string[] queryTokens = indexer.Clean(searchString, false).Split(SearchResultItem.split_space, StringSplitOptions.RemoveEmptyEntries);
            IStemmer stemmer = StemmerFactory.Create();
            List<int> tokenIDList;
            string tokenids = GetTokenList(queryTokens, stemmer, out tokenIDList);
            if (string.IsNullOrEmpty(tokenids))
                return results;


            //for tickets we are forcing the searchtokenids to eat up an index level because they don't denormalize
            //as a result this is as fast as it gets.
            //the denormalized joins in the sql for chat and kb can't be used above for normalized tables because they have a 64 table join max limit
            List<SearchFieldInSearchTypeEntity> searchfields = SearchFieldInSearchTypeEntity.GetBySearchTypeID((int)SearchTypeEntity.SearchTypes.Ticket_Default);
            StringBuilder fieldIDs = new StringBuilder();
            foreach (var field in searchfields)
            {
                if (fieldIDs.Length > 0) fieldIDs.Append(",");
                fieldIDs.Append(field.SearchFieldID.ToString());
            }
            if (string.IsNullOrEmpty(fieldIDs.ToString()))
                return results;

            var parameters = new List<SqlParameter>();
            string dateinjection = "";
            // DateTime.MinValue and MaxValue mean no bound. The start bound tests
            // IdleStartTimeUTC, while the stop bound tests DateOpenedUTC. Both values go in as
            // parameters, not as query text.
            if (dtStart != DateTime.MinValue)
            {
                dateinjection = " and T." + TicketEntityBase._FieldNames.IdleStartTimeUTC + " >= @dtstart";
                parameters.Add(new SqlParameter("@dtstart", dtStart));
            }
            if (dtStop != DateTime.MaxValue)
            {
                dateinjection += " and T." + TicketEntityBase._FieldNames.DateOpenedUTC + " < @dtstop";
                parameters.Add(new SqlParameter("@dtstop", dtStop));
            }

            // Score is divided by ReplyCountIn + ReplyCountOut, with 0 treated as 1, so the same
            // raw sum scores lower on tickets with more replies. Example: a raw weighted sum of 6
            // on a ticket with 2 incoming and 1 outgoing replies scores 2. The reply columns are
            // in the group by because the select uses them outside an aggregate.
            string query = string.Format(@"
                select T.TicketID, (sum(case 
		            when STAT.WeightFactor is null then 0.5 
		            else STAT.WeightFactor 
		            end * S.TokenCount) /
                    (case when T." + TicketEntityBase._FieldNames.ReplyCountIn + @"+T." + TicketEntityBase._FieldNames.ReplyCountOut + @" = 0 then 1 else T." + TicketEntityBase._FieldNames.ReplyCountIn + @"+T." + TicketEntityBase._FieldNames.ReplyCountOut + @" end)) as score, 
                    count(distinct S.SearchTokenID) as words
                from " + SearchTokenInTicketEntityBase.TableName + @" as S 
                    inner join " + TicketEntityBase.TableName + @" as T on S.TicketID = T.TicketID
                    left join " + SearchTokenStatEntityBase.TableName + @" as STAT on S.SearchFieldID = STAT.SearchFieldID and S.SearchTokenID = STAT.SearchTokenID
                where	S.searchtokenid in ({0}) 
	                and S.searchfieldid in ({1}) {2}
                group by T.TicketID, T.ReplyCountIn, T.ReplyCountOut
                order by words desc, score desc, T.TicketID desc
                ", tokenids, fieldIDs, dateinjection);
            query = BridaNix.Data.Utilities.QueryTools.Limit(query, maxresults);

            if (DataLayerGenerator_Settings.IsMySQLDirect) //this isn't using the built in function because the ConvertParametersToMySqlDirect handles doing the correct limit code
            {
                // Here the date parameters go to the conversion, which returns them alongside the
                // rewritten query for the MySQL command.
                var mysql = BridaNix.Data.DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters.ToArray());
                using (var con = new CoreLab.MySql.MySqlConnection(BridaNix.Data.DataLayerGenerator_Settings.DBSTRING))
                {
                    con.Open();
                    using (var command = new CoreLab.MySql.MySqlCommand(mysql.query, con))
                    {
                        command.CommandType = System.Data.CommandType.Text;
                        foreach (var p in mysql.parameters)
                        {
                            command.Parameters.Add(p);
                        }
                        using (var dr = (CoreLab.MySql.MySqlDataReader)command.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                SearchResultItem sri = new SearchResultItem();
                                sri.TicketID = Convert.ToInt32(dr[TicketEntity._FieldNames.TicketID]);
                                sri.Score = Convert.ToDouble(dr["score"]);
                                sri.Words = Convert.ToInt32(dr["words"]);
                                results.Add(sri);
                            }
                            dr.Close();
                        }
                    }
                }
            }
            else
            {
                using (DataLayerImpersonate di = new DataLayerImpersonate())
                {
                    // SqlHelper receives the SqlParameter array directly.
                    using (var dr = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(BridaNix.Data.DataLayerGenerator_Settings.DBSTRING, System.Data.CommandType.Text, query, parameters.ToArray()))
                    {
                        while (dr.Read())
                        {
                            SearchResultItem sri = new SearchResultItem();
                            sri.TicketID = Convert.ToInt32(dr[TicketEntity._FieldNames.TicketID]);
                            sri.Score = Convert.ToDouble(dr["score"]);
                            sri.Words = Convert.ToInt32(dr["words"]);
                            results.Add(sri);
                        }
                        dr.Close();
                    }
                }
            }

            if (loadRecords)
                LoadRecords(results);

            return results;
        }

        /// <summary>
        /// Stems each token, resolves each distinct stem once through SearchTokenCache, and returns
        /// the nonzero IDs comma-joined. It also fills tokenIDs with the same IDs in the same
        /// order, which is the dictionary's key enumeration order. With no resolvable stem, it
        /// returns an empty string and an empty list.
        /// </summary>
        private static string GetTokenList(string[] queryTokens, IStemmer stemmer, out List<int> tokenIDs)
        {
            tokenIDs = new List<int>();
            Dictionary<string, int> tokens = new Dictionary<string, int>();

            for (int i = 0; i < queryTokens.Length; i++)
            {
                string stem = stemmer.GetStem(queryTokens[i]);
                if (!tokens.ContainsKey(stem))
                    tokens[stem] = SearchTokenCache.GetTokenIDFromStem(stem, false);
            }

            StringBuilder tokenids = new StringBuilder();
            foreach (string key in tokens.Keys)
            {
                int tokenid = tokens[key];
                if (tokenid != 0)
                {
                    if (tokenids.Length > 0)
                        tokenids.Append(",");
                    tokenids.Append(tokenid.ToString());
                    tokenIDs.Add(tokenid);
                }
            }

            return tokenids.ToString();
        }

        /// <summary>
        /// Cleans searchString and returns the comma-joined token IDs. When allownumbers is true,
        /// tokens from both Clean variants are merged; otherwise only the variant with false is
        /// used. Words that appear in both variants collapse by stem inside the private overload.
        /// </summary>
        public static string GetTokenList(string searchString, bool allownumbers)
        {
            IndexerBase indexer = new IndexerBase();
            string[] queryTokens;
            if (allownumbers)
                queryTokens = (indexer.Clean(searchString, false) + " " + indexer.Clean(searchString, true)).Split(SearchResultItem.split_space, StringSplitOptions.RemoveEmptyEntries);
            else
                queryTokens = indexer.Clean(searchString, false).Split(SearchResultItem.split_space, StringSplitOptions.RemoveEmptyEntries);
            IStemmer stemmer = StemmerFactory.Create();
            List<int> ids;
            return GetTokenList(queryTokens, stemmer, out ids);
        }

    }

}
