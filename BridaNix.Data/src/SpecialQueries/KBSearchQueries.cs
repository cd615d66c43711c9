/*
 * Builds and runs SQL reports and searches over knowledge-base articles and their search and view
 * logs. The report methods assemble a query string, wrap it with QueryTools.Limit, and pass it to
 * QueryRunner.ExecuteReader with a row callback that appends one container object per row to the
 * list given as the callback's state. TopArticles first walks the category hierarchy to collect
 * visible category IDs, then keeps only articles that are in both the requested and the visible
 * category sets. AdvancedSearch builds where, from and select fragments plus parameters as it
 * goes. Without tokens it hands paging to the entity layer. With tokens it runs a scored aggregate
 * query, keeps only the IDs on the requested page through ReadKBIDList, then loads those articles
 * and puts them back in scored order.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;



using EvbeDex;
using EvbeDex.Common;
using BridaNix.Data;
using BridaNix.Data.Utilities;

using System.Data.SqlTypes;



namespace BridaNix.Data.SpecialQueries
{
    public class KBSearchQueries
    {
		/// <summary>
		/// Per-call state shared by AdvancedSearch and ReadKBIDList. The callback counts every row
		/// in CurrentIndex and keeps an ID only when its zero-based row index is in [StartIndex,
		/// EndIndex). After the read, CurrentIndex holds the total number of rows.
		/// </summary>
		private class QueryInfo
		{
			/// <summary>
			/// IDs are kept in query row order, which is the relevance order that AdvancedSearch
			/// uses to rebuild its result list.
			/// </summary>
			public readonly List<Int32> KbArticleIDs = new List<int>();
			public Int32 CurrentIndex;
			public Int32 StartIndex;
			public Int32 EndIndex;
		}


        /// <summary>
        /// Another container class to hold the result rows for the search summary
        /// </summary>
        public class SearchResultsSummaryData
        {
            public string SearchString { get; set; }
            public int NumberOfSearches { get; set; }
            public int AverageResults { get; set; }
        }
        /// <summary>
        /// A class to hold the result rows for the article view summary;
        /// </summary>
        public class KBViewResultsSummaryData
        {
            public int ArticleID { get; set; }
            public int CategoryID { get; set; }
            public string Subject { get; set; }
            public int NumberOfViews { get; set; }
            public DateTime DateCreatedUTC { get; set; }
            public DateTime DateModifiedUTC { get; set; }

            /// <summary>
            /// Falls back to "article" when the trimmed URL-friendly form of Subject is empty, so a
            /// link never gets a blank slug segment.
            /// </summary>
            public string UrlSubject { get { string name = SeoUrlHelper.MakeUrlFriendlyString(Subject); return string.IsNullOrEmpty(name.Trim()) ? "article" : name; } }
        }

        /// <summary>
        /// Compare works out an ascending comparison on the selected field, then flips the sign
        /// when SortDescending is true. With the default field values it sorts by views,
        /// most-viewed first.
        /// </summary>
        public class KBViewResultsSummaryDataComparer : IComparer<KBViewResultsSummaryData>
        {
            public enum SortModes : int
            {
                ArticleID,
                CategoryID,
                Subject,
                NumberOfViews,
                DateCreatedUTC,
                DateModifiedUTC
            }
            public SortModes SortMode = SortModes.NumberOfViews;
            public bool SortDescending = true;
            public int Compare(KBViewResultsSummaryData x, KBViewResultsSummaryData y)
            {
                int sortVal = 0;
                switch (this.SortMode)
                {
                    case SortModes.ArticleID:
                        sortVal = x.ArticleID.CompareTo(y.ArticleID);
                        break;
                    case SortModes.CategoryID:
                        sortVal = x.CategoryID.CompareTo(y.CategoryID);
                        break;
                    case SortModes.Subject:
                        sortVal = x.Subject.CompareTo(y.Subject);
                        break;
                    case SortModes.NumberOfViews:
                        sortVal = x.NumberOfViews.CompareTo(y.NumberOfViews);
                        // Ties on view count are broken by subject with the sign reversed, so that
                        // after the descending flip below, equal-view rows come out in ascending
                        // subject order. Example: both rows have 5 views, subjects "A" and "B":
                        // the subject compare gives -1, reversing gives 1, and the descending flip
                        // gives -1, so "A" sorts first.
                        if (sortVal == 0)
                            sortVal = x.Subject.CompareTo(y.Subject) * -1;
                        break;
                    case SortModes.DateCreatedUTC:
                        sortVal = x.DateCreatedUTC.CompareTo(y.DateCreatedUTC);
                        break;
                    case SortModes.DateModifiedUTC:
                        sortVal = x.DateModifiedUTC.CompareTo(y.DateModifiedUTC);
                        break;
                }
                // A single sign flip turns every mode descending, so the cases above only ever
                // need to compute ascending order.
                return (sortVal * (SortDescending ? -1 : 1));
            }
        }

        /// <summary>
        /// Get a list of the most popular failed searches, where failed means they didn't click on any articles in the
        /// results
        /// </summary>
        public static List<SearchResultsSummaryData> TopFailedSearches(DateTime dtStart, DateTime dtStop, int maxResults)
        {
            // The left join with "VL.KbViewLogID is null" keeps only search log rows that have no
            // view row pointing back to them. Searches are counted by distinct tracking cookie, so
            // one cookie repeating the same text counts once. The range is half-open, [start,
            // stop), and both bounds go through ToUniversalTime: a DateTime whose Kind is Utc
            // passes through unchanged, while Local or Unspecified values are converted as local
            // time.
            string query = QueryTools.Limit("select searchText, count(distinct SL.UserTrackingCookieID) as searches, avg(ArticleResultCount) as avgresults " +
                                            "from " + KbSearchLogEntityBase.TableName + " as SL left join " + KbViewLogEntityBase.TableName + " as VL " +
                                            "on SL.KbSearchLogID = VL.KbSearchLogID " +
                                            "where VL.KbViewLogID is null and SL.DateSearchUTC >= @dtstart and SL.DateSearchUTC < @dtend " +
                                            "group by searchText " +
                                            "order by searches desc",
                                            maxResults);
            List<SearchResultsSummaryData> returnList = new List<SearchResultsSummaryData>();

            // FillSearchResultsSummaryData runs once per row and appends to returnList, which is
            // passed as the callback state.
            QueryRunner.ExecuteReader(FillSearchResultsSummaryData, returnList, query,
                                      new SqlParameter("@dtstart", dtStart.ToUniversalTime()),
                                      new SqlParameter("@dtend", dtStop.ToUniversalTime()));

            return returnList;
        }
        /// <summary>
        /// Get a list of the most popular searches that have no results
        /// </summary>
        public static List<SearchResultsSummaryData> TopNoResultSearches(DateTime dtStart, DateTime dtStop, int maxResults)
        {
            // Needs no join: the filter is "ArticleResultCount = 0", so avgresults in these rows
            // is always 0.
            string query = QueryTools.Limit("select searchText, count(distinct SL.UserTrackingCookieID) as searches, avg(ArticleResultCount) as avgresults " +
                                            "from " + KbSearchLogEntityBase.TableName + " as SL where ArticleResultCount = 0 and SL.DateSearchUTC >= @dtstart and SL.DateSearchUTC < @dtend " +
                                            "group by searchText " +
                                            "order by searches desc",
                                            maxResults);
            List<SearchResultsSummaryData> returnList = new List<SearchResultsSummaryData>();

            QueryRunner.ExecuteReader(FillSearchResultsSummaryData, returnList, query,
                                      new SqlParameter("@dtstart", dtStart.ToUniversalTime()),
                                      new SqlParameter("@dtend", dtStop.ToUniversalTime()));

            return returnList;
        }
        /// <summary>
        /// Get a list of the most popular searches that have results
        /// </summary>
        public static List<SearchResultsSummaryData> TopSuccessfulSearches(DateTime dtStart, DateTime dtStop, int maxResults)
        {
            // Same join as TopFailedSearches, but with the opposite null test, so only searches
            // followed by at least one view are kept. A search with several views gives several
            // joined rows. The distinct cookie count is not inflated by this, but avgresults is
            // averaged over the joined rows, so such a search adds its result count once per view.
            string query = QueryTools.Limit("select searchText, count(distinct SL.UserTrackingCookieID) as searches, avg(ArticleResultCount) as avgresults " +
                                            "from " + KbSearchLogEntityBase.TableName + " as SL left join " + KbViewLogEntityBase.TableName + " as VL " +
                                            "on SL.KbSearchLogID = VL.KbSearchLogID " +
                                            "where VL.KbViewLogID is not null and SL.DateSearchUTC >= @dtstart and SL.DateSearchUTC < @dtend " +
                                            "group by searchText " +
                                            "order by searches desc",
                                            maxResults);
            List<SearchResultsSummaryData> returnList = new List<SearchResultsSummaryData>();

            QueryRunner.ExecuteReader(FillSearchResultsSummaryData, returnList, query,
                                      new SqlParameter("@dtstart", dtStart.ToUniversalTime()),
                                      new SqlParameter("@dtend", dtStop.ToUniversalTime()));

            return returnList;
        }
        /// <summary>
        /// Get a list of the most popular searches that have this article in the results
        /// </summary>
        public static List<SearchResultsSummaryData> TopSearchesForArticle(int ArticleID, DateTime dtStart, DateTime dtStop, int maxResults)
        {
            // The inner join from the view log to the search log keeps only searches that led to a
            // view of this article. The date range is tested on the search time, not the click
            // time.
            string query = QueryTools.Limit("select SL.SearchText, count(distinct SL.UserTrackingCookieID) as searches, avg(ArticleResultCount) as avgresults " +
                                            "from " + KbViewLogEntityBase.TableName + " VL inner join " + KbSearchLogEntityBase.TableName + " as SL " +
                                            "on SL.KbSearchLogID = VL.KbSearchLogID  where VL.KbArticleID = @articleid and SL.DateSearchUTC >= @dtstart and SL.DateSearchUTC < @dtend " +
                                            "group by SL.SearchText " +
                                            "order by searches desc", maxResults);
            List<SearchResultsSummaryData> returnList = new List<SearchResultsSummaryData>();

            QueryRunner.ExecuteReader(FillSearchResultsSummaryData, returnList, query,
                                      new SqlParameter("@articleid", ArticleID),
                                      new SqlParameter("@dtstart", dtStart.ToUniversalTime()),
                                      new SqlParameter("@dtend", dtStop.ToUniversalTime()));

            return returnList;
        }
        /// <summary>
        /// Delimited column list of KB category IDs that the user can view 
        /// </summary>
        public static void GetVisibleKBCategoryList(bool includePrivate, StringBuilder sb, int brandId)
        {
            // Appends comma-separated IDs to the caller's builder in depth-first pre-order. The
            // separator test looks at sb.Length, so if the builder already holds text, a comma is
            // written before the first ID.
            List<KBCategoryWithChildren> heirarchy = KBCategoryWithChildren.GetHeirarchy();
            foreach (KBCategoryWithChildren cat in heirarchy)
                GetVisibleKBCategoryListSub(cat, includePrivate, sb, brandId);
        }

        private static void GetVisibleKBCategoryListSub(KBCategoryWithChildren cat, bool includePrivate, StringBuilder sb, int brandId)
        {
            // The return comes before the children loop, so leaving out a private category also
            // leaves out its whole subtree. Example: a private parent 5 with a public child 7
            // gives neither ID when includePrivate is false.
            if (cat.IsPrivate && !includePrivate)
                return;

            if (sb.Length > 0)
                sb.Append(",");

            sb.Append(cat.KbCategoryID);
            foreach (KBCategoryWithChildren child in cat.Children)
                GetVisibleKBCategoryListSub(child, includePrivate, sb, brandId);
        }

        /// <summary>
        /// Get a list of the most popular widely viewed kb articles that fit the following filters
        /// </summary>
        public static List<KBViewResultsSummaryData> TopArticles(DateTime dtStart, DateTime dtStop, int maxResults, bool includePrivate, List<int> categoryIDs, int brandId, int? languageId)
        {
			// Comma list of the requested category IDs. An empty categoryIDs leaves this empty,
			// which leads to the early empty return below.
			StringBuilder filterCat = new StringBuilder();
			foreach (int cat in categoryIDs)
			{
				if (filterCat.Length > 0)
					filterCat.Append(',');
				filterCat.Append(cat.ToString());
			}

            // null categories are really treated as "any visible category" as opposed to 0, which is any non-categorized article
            // so we need to do the add null category comparison separately from the list comparison
            string addNullCategory = "";
            // Example: categoryIDs {0, 4} gives filterCat "0,4" plus the clause for a null
            // KbCategoryID.
            if (categoryIDs.Contains(0))   // 0 indicates we should add the null category filter even it it is not included in the category list
                addNullCategory = " or KB.KbCategoryID is null ";


            StringBuilder visFilterCat = new StringBuilder(); // list of ids of all visible categories, filtered by private
            GetVisibleKBCategoryList(includePrivate, visFilterCat, brandId);
            // This also keeps an empty IN list out of the generated SQL.
            if (visFilterCat.Length == 0 || filterCat.Length == 0)
                return new List<KBViewResultsSummaryData>(); // no matches

			// When private articles are excluded, drafts are excluded too. The fragment ends in
			// "and" so that it joins onto the IsDeleted test that follows.
			string includePrivateFilter = includePrivate ? "" : " KB.IsPrivate=0 and KB.IsDraft=0 and ";
			// With a languageId, articles in that language and articles with no language both
			// match. Without one, only articles with no language match. Example: languageId 2
			// gives " and (KB.LanguageID=2 or KB.LanguageID is null) ".
			string languageFilter = languageId.HasValue ? (" and (KB.LanguageID=" + languageId + " or KB.LanguageID is null) ") : " and (KB.LanguageID is null) ";
            string query;
            // brandId 0 takes the branch with no brand join. In both branches the view log is left
            // joined with the period test inside the join condition, so articles with no views in
            // the period still appear with a count of 0, because count ignores the null columns
            // from unmatched rows.
            if (brandId == 0)
                query = QueryTools.Limit(
                                    "select KB.KbArticleID, KB.KbCategoryID, KB.Subject, KB.DateCreatedUTC, KB.DateModifiedUTC,"
                                  + " count(distinct VL.UserTrackingCookieID) as viewsDuringPeriod"
                                  + " from " + KbArticleEntityBase.TableName + " as KB"
                                  + " left join " + KbViewLogEntityBase.TableName + " VL"
                                  + " on KB.KbArticleID = VL.KbArticleID and VL.DateClickUTC >= @dtstart and VL.DateClickUTC < @dtend"
                                  + " where "
                                  + includePrivateFilter
                                  + " KB.IsDeleted = 0 and (KB.KbCategoryID in (" + filterCat + ") "
                                  + addNullCategory
                                  + ")"
                                  + " and KB.KbCategoryID in (" + visFilterCat + ") "
                                  + languageFilter
                                  + "group by KB.KbArticleID, KB.KbCategoryID, KB.Subject, KB.DateCreatedUTC, KB.DateModifiedUTC"
                                  + " order by viewsDuringPeriod desc, KB.DateCreatedUTC desc", maxResults);
            else
                query = QueryTools.Limit(
                          String.Format(@"select KB.KbArticleID, KB.KbCategoryID, KB.Subject, KB.DateCreatedUTC, KB.DateModifiedUTC, count(distinct VL.UserTrackingCookieID) as viewsDuringPeriod
				from {0} as KB
				left join {1} VL on KB.KbArticleID = VL.KbArticleID and VL.DateClickUTC >= @dtstart and VL.DateClickUTC < @dtend
                left join {2} KBAB on KB.KbArticleID = KBAB.KbArticleID
				where ({3} KB.IsDeleted = 0
					and KB.KbCategoryID in ({4}) and KB.KbCategoryID in ({7})) and (KBAB.BrandID = {5} or KB.DisplayInAllBrands = 1) {6}
				group by KB.KbArticleID, 
						KB.KbCategoryID, 
						KB.Subject, 
						KB.DateCreatedUTC, 
						KB.DateModifiedUTC 
				order by viewsDuringPeriod desc, KB.DateCreatedUTC desc", KbArticleEntityBase.TableName, KbViewLogEntityBase.TableName, KbArticleBrandEntityBase.TableName, includePrivateFilter, filterCat, brandId, languageFilter, visFilterCat), maxResults);

            // FillKBViewResultsSummaryData fills returnList, which is passed as the callback
            // state.
            List<KBViewResultsSummaryData> returnList = new List<KBViewResultsSummaryData>();

            QueryRunner.ExecuteReader(FillKBViewResultsSummaryData, returnList, query,
                                          new SqlParameter("@dtstart", dtStart.ToUniversalTime()),
                                          new SqlParameter("@dtend", dtStop.ToUniversalTime()));
            return returnList;
        }
        /// <summary>
        /// Row callback for the search summary queries. otherdata must be the
        /// List&lt;SearchResultsSummaryData&gt; that the caller passed in. A null searchText
        /// becomes an empty string through DBNull.ToString().
        /// </summary>
        internal static void FillSearchResultsSummaryData(IDataReader reader, object otherdata)
        {
            SearchResultsSummaryData data = new SearchResultsSummaryData();
            data.SearchString = reader["searchText"].ToString();
            data.NumberOfSearches = Convert.ToInt32(reader["searches"]);
            data.AverageResults = Convert.ToInt32(reader["avgresults"]);

            List<SearchResultsSummaryData> list = (List<SearchResultsSummaryData>)otherdata;
            list.Add(data);
        }

        internal static void FillKBViewResultsSummaryData(IDataReader reader, object otherdata)
        {
            int catId;
            // Articles without a category have a null KbCategoryID. DBNull.ToString() gives "", so
            // TryParse fails and catId stays 0, which matches the convention in TopArticles where
            // 0 means uncategorized.
            int.TryParse(reader["KbCategoryID"].ToString(), out catId);
            KBViewResultsSummaryData data = new KBViewResultsSummaryData();
            data.ArticleID = Convert.ToInt32(reader["KbArticleID"]);
            data.CategoryID = catId;
            data.Subject = reader["Subject"].ToString();
            data.NumberOfViews = Convert.ToInt32(reader["viewsDuringPeriod"]);
            data.DateCreatedUTC = Convert.ToDateTime(reader["DateCreatedUTC"]);
            data.DateModifiedUTC = Convert.ToDateTime(reader["DateModifiedUTC"]);

            List<KBViewResultsSummaryData> list = (List<KBViewResultsSummaryData>)otherdata;
            list.Add(data);
        }

        /// <summary>
        /// Returns one page of matching articles and sets totalItems to the full match count.
        /// pageIndex is zero-based. SearchStringTokenList is a comma list of token IDs. When it is
        /// null the search uses only the flag, date, category and brand filters; when it is set,
        /// results are ranked by token matches and weights.
        /// </summary>
        public static List<KbArticleEntity> AdvancedSearch(
            KBSearchParameters inputs, // input filters
            int pageIndex, // for paging (which page to retrieve)
            int pageSize, // for paging (how many per page)
            out int totalItems) // returns the number of items in the match
        {
            // full normal entity search
            bool normalEntitySearch = true;

            // where clause additions
            StringBuilder sqlwhere_k = new StringBuilder();     // filters on KbArticleEntity only
            StringBuilder sqlgroupby = new StringBuilder();     // group by columns for the token query

            StringBuilder sqlselect_agg = new StringBuilder();  // select clauses for the token query

            // query base is KbArticle unless tokens are added
            StringBuilder sqlfrom = new StringBuilder();           // used both for the one-stage and two-stage queries

            List<SqlParameter> sqlparams = new List<SqlParameter>();

            // always select KbArticleID as well as other calculation columns
            sqlselect_agg.Append(" K.KbArticleID ");   // default, if no token searching
            // The category join is a left join, so uncategorized articles are still found, and it
            // supplies CAT.CategoryName for the default sort.
            sqlfrom.Append(KbArticleEntityBase.TableName + " K "
                          + " left join " + KbCategoryEntityBase.TableName + " CAT on K.KbCategoryID = CAT.KbCategoryID");
            // Token searches prepend to this string, so the final token sort is "words desc, score
            // desc, CAT.CategoryName, K.Subject".
            string sortorder = "CAT.CategoryName, K.Subject";

            // if a kb category ID is specified, it is placed in the parameterized query
            if (inputs.KbCategoryID.HasValue)
            {
                // Every where fragment starts with " and " so that fragments can be added in any
                // order. The leading " and" is stripped once building is done.
                sqlwhere_k.AppendFormat(" and K.KbCategoryID = @KbCategoryID");
                sqlparams.Add(new SqlParameter("@KbCategoryID", inputs.KbCategoryID.Value));
            }

            // additional keyword conditions, always use parameterized queries to reduce risk of injection attack

            if (inputs.IsDraft.HasValue)
            {
                sqlwhere_k.AppendFormat(" and K.IsDraft = @IsDraft");
                sqlparams.Add(new SqlParameter("@IsDraft", inputs.IsDraft.Value));
            }
            if (inputs.IsDeleted.HasValue)
            {
                sqlwhere_k.AppendFormat(" and K.IsDeleted = @IsDeleted");
                sqlparams.Add(new SqlParameter("@IsDeleted", inputs.IsDeleted.Value));
            }
            if (inputs.IsPrivate.HasValue)
            {
                sqlwhere_k.AppendFormat(" and K.IsPrivate = @IsPrivate");
                sqlparams.Add(new SqlParameter("@IsPrivate", inputs.IsPrivate.Value));
            }
            if (inputs.IsFlaggedForReview.HasValue)
            {
                sqlwhere_k.AppendFormat(" and K.IsFlaggedForReview = @IsFlaggedForReview");
                sqlparams.Add(new SqlParameter("@IsFlaggedForReview", inputs.IsFlaggedForReview.Value));
            }
            // A StaleDays of 0 is treated the same as no filter. Both the creation date and the
            // last-review date must be before the cutoff. Example: StaleDays 30 sets the cutoff to
            // now minus 30 days. Under SQL's null comparison rules, a row whose
            // DateLastReviewedUTC is null does not satisfy the second test.
            if (inputs.StaleDays.HasValue && inputs.StaleDays.Value != 0)
            {
                DateTime dtstale = DateTimeProxy.UtcNow.AddDays(-1 * inputs.StaleDays.Value);
                sqlwhere_k.AppendFormat(" and K.DateCreatedUTC < @dtstale");
                sqlwhere_k.AppendFormat(" and K.DateLastReviewedUTC < @dtstale");
                sqlparams.Add(new SqlParameter("@dtstale", dtstale));
            }

            // date ranges
            if (inputs.DateCreatedStartUTC.HasValue)
            {
                sqlwhere_k.AppendFormat(" and K.DateCreatedUTC >= @dtstartc");
                sqlparams.Add(new SqlParameter("@dtstartc", inputs.DateCreatedStartUTC.Value));
            }
            if (inputs.DateCreatedEndUTC.HasValue)
            {
                sqlwhere_k.AppendFormat(" and K.DateCreatedUTC < @dtstopc");
                sqlparams.Add(new SqlParameter("@dtstopc", inputs.DateCreatedEndUTC.Value));
            }
            if (inputs.DateModifiedStartUTC.HasValue)
            {
                sqlwhere_k.AppendFormat(" and K.DateModifiedUTC >= @dtstartm");
                sqlparams.Add(new SqlParameter("@dtstartm", inputs.DateModifiedStartUTC.Value));
            }
            if (inputs.DateModifiedEndUTC.HasValue)
            {
                sqlwhere_k.AppendFormat(" and K.DateModifiedUTC < @dtstopm");
                sqlparams.Add(new SqlParameter("@dtstopm", inputs.DateModifiedEndUTC.Value));
            }
            if (inputs.DateReviewedStartUTC.HasValue)
            {
                sqlwhere_k.AppendFormat(" and K.DateLastReviewedUTC >= @dtstartr");
                sqlparams.Add(new SqlParameter("@dtstartr", inputs.DateReviewedStartUTC.Value));
            }
            if (inputs.DateReviewedEndUTC.HasValue)
            {
                sqlwhere_k.AppendFormat(" and K.DateLastReviewedUTC < @dtstopr");
                sqlparams.Add(new SqlParameter("@dtstopr", inputs.DateReviewedEndUTC.Value));
            }

            // quit early if word list is empty and was specified
            if (inputs.SearchStringTokenList != null && inputs.SearchStringTokenList.Trim().Length == 0)
            {
                // A token list that is empty or only whitespace yields no rows and a total of 0,
                // without running any query.
                totalItems = 0;
                return new List<KbArticleEntity>();
            }

            if (inputs.BrandID != null)
            {
                sqlfrom.AppendFormat(" left join {0} kbab on kbab.KbArticleID = K.KbArticleID and kbab.BrandID = @kbabBrandID", KbArticleBrandEntityBase.TableName);
                sqlparams.Add(new SqlParameter("@kbabBrandID", inputs.BrandID.Value));
                // In the where clause BrandID is written straight into the SQL. Only this brand's
                // link rows are joined, so an article comes back once, and an article shown in all
                // brands matches regardless of its links.
                sqlwhere_k.AppendFormat(" and (kbab.BrandID = {0} or K.DisplayInAllBrands = 1)", inputs.BrandID);
            }

            // if a search string has been specified (tokens)
            if (inputs.SearchStringTokenList != null)
            {
                // only numeric token ids may be placed in the query
                string tokenList = SanitizeIDList(inputs.SearchStringTokenList);
                // SanitizeIDList drops every part that is not numeric. If nothing is left there is
                // nothing to match, so the method returns empty with totalItems 0.
                if (tokenList.Length == 0)
                {
                    totalItems = 0;
                    return new List<KbArticleEntity>();
                }

                // full normal entity search not possible
                normalEntitySearch = false;     // need the two phase query to get the results

                // do additional stuff for token queries
                sqlgroupby.Append(" K.KbArticleID, CAT.CategoryName, K.Subject "); // agg queries group by more than the ID to show a result
                // The inner join keeps only articles that have token rows. An article gives one
                // row per matching token-and-field row, which is why the token query groups by
                // article.
                sqlfrom.Append(" inner join " + SearchTokenInKBArticleEntityBase.TableName + " as ST on K.KbArticleID = ST.ArticleID ");
                // Left join, so a token with no stat row still counts. In the score below, such a
                // token gets a weight of 0.5.
                sqlfrom.Append(" left join " + SearchTokenStatEntityBase.TableName + " as STATT on ST.SearchFieldID = STATT.SearchFieldID and ST.SearchTokenID = STATT.SearchTokenID ");

                // additional selects for token searching
                StringBuilder scoreselect = new StringBuilder(); // computed score value calculation (if applicable)
                StringBuilder wordsselect = new StringBuilder(); // computed words count in entity (if applicable)
                StringBuilder wordsWhere = new StringBuilder(); // computed words filter in entity (if applicable)

                // add words filter - limit searching to specific fields, limit to specified tokens
                wordsWhere.AppendFormat(" (ST.SearchFieldID in ({0},{1},{2}) and ST.SearchTokenID in ({3})) ",
                    3,
                    2,
                    1,
                    tokenList);

                // token proximity selects
                wordsselect.Append(" count(distinct ST.SearchTokenID) ");

                // stat weighting values
                scoreselect.Append(" (sum(case when STATT.WeightFactor is null then 0.5 else STATT.WeightFactor end * ST.TokenCount)) ");

                // add where clause for words to specify specified tokens only
                sqlwhere_k.AppendFormat(" and ({0}) ", wordsWhere);

                // score sums weight times occurrence count over the matched rows. Example: token A
                // with weight 2 seen 3 times and token B with no stat row seen 4 times gives 2*3 +
                // 0.5*4 = 8. words counts the distinct matched token IDs.
                if (scoreselect.Length > 0)
                {
                    sqlselect_agg.AppendFormat(", {0} as score ", scoreselect);
                    sortorder = "score desc, " + sortorder;
                }
                if (wordsselect.Length > 0)
                {
                    sqlselect_agg.AppendFormat(", {0} as words ", wordsselect);
                    // words is prepended after score, so the number of distinct matched tokens is
                    // the primary sort key and score only breaks ties.
                    sortorder = "words desc, " + sortorder;
                }
            }
            // finished constructing queries

            // remove the leading " and"
            if (sqlwhere_k.Length > 4)
                sqlwhere_k.Remove(0, 4);


            // determine query approach - page only necessary for token/relevancy queries, entity only on non-token queries
            if (normalEntitySearch)
                return new List<KbArticleEntity>(KbArticleEntityBase.GetListByPage(
                                                                                      pageIndex,
                                                                                      pageSize,
                                                                                      select: "K.*",
                                                                                      from: sqlfrom.ToString(),
                                                                                      orderby: sortorder,
                                                                                      where: sqlwhere_k.ToString(),
                                                                                      totalItems: out totalItems,
                                                                                      parms: sqlparams.ToArray()
                                                                                  ));

            // append aggregate selections
            StringBuilder sqlbuilder = new StringBuilder();

            // The group by includes CategoryName and Subject because both appear in the order by
            // of this aggregate query.
            sqlbuilder.Append("select " + sqlselect_agg + " from " + sqlfrom); // select clauses from the aggregate function block
            if (sqlwhere_k.Length > 0)
                sqlbuilder.Append(" where " + sqlwhere_k.ToString());
            if (sqlgroupby.Length > 0)
                sqlbuilder.Append(" group by " + sqlgroupby.ToString());
            if (sortorder.Length > 0)
                sqlbuilder.Append(" order by " + sortorder);

            string sqlquery = sqlbuilder.ToString();

            // The limit applies before paging, so totalItems counts at most MaxResults rows.
            if (inputs.MaxResults != null)
                sqlquery = BridaNix.Data.Utilities.QueryTools.Limit(sqlquery, (int)inputs.MaxResults);

            // used to maintain the sort order (from the dictionary which is not ordered)
            Dictionary<int, KbArticleEntity> returndict = new Dictionary<int, KbArticleEntity>();
            List<KbArticleEntity> returnlist = new List<KbArticleEntity>();

            // now produce a page of data
			int pageIndexStart = ((pageIndex) * pageSize); // 0 base
			int pageIndexStop  = pageIndexStart + pageSize;
			QueryInfo qi = new QueryInfo();
			qi.CurrentIndex = 0;
			qi.StartIndex = pageIndexStart;
			qi.EndIndex = pageIndexStop;
			// The callback sees every row the query returns, not just the page, so the row count
			// it leaves behind is the total match count.
			QueryRunner.ExecuteReader(ReadKBIDList, qi, sqlquery, sqlparams.ToArray());
			totalItems = qi.CurrentIndex;

			if (qi.KbArticleIDs.Count > 0)
			{
				// The second query does not keep order, so its articles are indexed by ID and then
				// read back in the order of qi.KbArticleIDs, which is the relevance order.
				foreach (KbArticleEntity art in KbArticleEntityBase.GetListFromQuery("select * from " + KbArticleEntityBase.TableName + " where KbArticleID in (" + FormatIDList(qi.KbArticleIDs) + ")"))
					returndict[art.KbArticleID] = art;

				foreach (Int32 id in qi.KbArticleIDs)
					returnlist.Add(returndict[id]);
			}

            return returnlist;
        }

		/// <summary>
		/// Row callback for the token query. It only records IDs on the requested page, but it
		/// advances the counter for every row so that the count ends as the total.
		/// </summary>
		private static void ReadKBIDList(System.Data.IDataReader reader, object data)
		{
			QueryInfo qi = (QueryInfo)data;
			if (qi.CurrentIndex >= qi.StartIndex && qi.CurrentIndex < qi.EndIndex)
				qi.KbArticleIDs.Add(Convert.ToInt32(reader["KbArticleID"]));
			qi.CurrentIndex++;
		}

		/// <summary>
		/// Joins IDs with commas, with no separator before the first, for use in an SQL IN list.
		/// Example: [4, 9] gives "4,9".
		/// </summary>
		private static string FormatIDList(List<Int32> ids)
		{
			StringBuilder ret = new StringBuilder();
			foreach (Int32 id in ids)
			{
				if (ret.Length > 0)
					ret.Append(",");
				ret.Append(id.ToString());
			}
			return ret.ToString();
		}

		/// <summary>
		/// Keeps only the comma-separated parts that parse as long after trimming, and rewrites
		/// each one from its parsed value. Example: " 12, x,7 " gives "12,7", and an input with no
		/// numbers gives "".
		/// </summary>
		private static string SanitizeIDList(string ids)
		{
			StringBuilder ret = new StringBuilder();
			foreach (string part in ids.Split(','))
			{
				long id;
				if (!long.TryParse(part.Trim(), out id))
					continue;
				if (ret.Length > 0)
					ret.Append(",");
				ret.Append(id.ToString());
			}
			return ret.ToString();
		}
    }
}
