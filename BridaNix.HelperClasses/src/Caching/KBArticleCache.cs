#region

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Web.Caching;
using BridaNix.Data;
using BridaNix.Data.Caching;

#endregion

namespace BridaNix.HelperClasses.Caching
{
    /// <summary>
    /// A cache of a KB Article with enough information to list in article
    /// lists without having to pull from the database.
    /// </summary>
    public class KBArticleCache
    {
        #region Class Scope Declarations

        /// <summary>
        /// Cached lists expire after two minutes at an absolute time, so a new article can take up
        /// to 120 seconds to appear.
        /// </summary>
        private const int CACHE_SEC = 120;

        #endregion

        #region Properties

        /// <summary>
        /// Gets/Sets the Article ID of the article
        /// </summary>
        public int ArticleID { get; set; }

        /// <summary>
        /// Gets/Sets the Category ID of the article
        /// </summary>
        public int CategoryID { get; set; }

        /// <summary>
        /// Gets/Sets the number of views
        /// </summary>
        public int NumberOfViews { get; set; }

        /// <summary>
        /// Gets/Sets the creation date of the article
        /// </summary>
        public DateTime DateCreatedUTC { get; set; }

        /// <summary>
        /// Gets/Sets the last modified date of the article
        /// </summary>
        public DateTime DateModifiedUTC { get; set; }

        /// <summary>
        /// Gets/Sets the Subject of the article
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// Gets/Sets the category name
        /// </summary>
        public string CategoryName { get; set; }

        /// <summary>
        /// Gets/Sets the url of the article
        /// </summary>
        public string Url { get; set; }

        #endregion

        /// <summary>
        /// Fetches a given amount of the most recently created articles
        /// </summary>
        /// <param name="rows">Maximum number of rows to return</param>
        /// <param name="includePrivateArticles"></param>
        /// <param name="brandId"></param>
        /// <returns>List of articles</returns>
        public static List<KBArticleCache> FetchRecentArticles(int rows, bool includePrivateArticles, int brandId, List<int> categoryIDs, int? languageId, bool includeAllLanguages)
        {
            var retVal = new List<KBArticleCache>();

            try
            {
                var brand = BrandCache.GetFromCache(brandId);

                // A missing language is treated as 0, which the query reads as "only articles with
                // no language".
                var lID = languageId != null ? languageId.Value : 0;

                var categoryIDsString = new StringBuilder();
                // A null categoryIDs throws here; the catch block reports it and the method
                // returns an empty list.
                foreach (var catID in categoryIDs)
                    categoryIDsString.AppendFormat("{0}-", catID);

                // Placeholders {3} and {4} are given in swapped order, so the category string
                // comes before the language. includeAllLanguages is the last part of the key.
                string key = string.Format("KBArticlesCache.FetchRecentArticles.{0}.{1}.{2}.{4}.{3}.{5}", rows, includePrivateArticles, brand.BrandID, lID, categoryIDsString, includeAllLanguages);
                // Callers get the cached list instance itself, so any change they make to it is
                // seen by later callers until the entry expires.
                retVal = HttpRuntime.Cache[key] as List<KBArticleCache>;
                if (retVal == null)
                {
                    retVal = new List<KBArticleCache>();
                    var categoryDict = KbCategoryCache.GetDictionary();

                    var topArticles = GetNewestByBrand(rows, includePrivateArticles, brandId, categoryIDs, lID, includeAllLanguages);
                    foreach (KbArticleEntity articleEntity in topArticles)
                    {
                        var cache = new KBArticleCache
                                        {
                                            ArticleID = articleEntity.KbArticleID,
                                            CategoryID = articleEntity.KbCategoryID,
                                            DateCreatedUTC = articleEntity.DateCreatedUTC,
                                            DateModifiedUTC = articleEntity.DateModifiedUTC,
                                            Subject = articleEntity.Subject,
                                            Url = UrlFactory.KBArticlePage(articleEntity.KbArticleID, articleEntity.Subject)
                                        };

                        KbCategoryEntity category;
                        // An article whose category is missing from the category cache is still
                        // listed, with a null CategoryName.
                        if (categoryDict.TryGetValue(cache.CategoryID, out category))
                        {
                            cache.CategoryName = category.CategoryName;
                        }

                        retVal.Add(cache);
                    }

                    // The entry also depends on the KB cache dependency, so KB changes can evict
                    // it before the two minutes run out.
                    HttpRuntime.Cache.Insert(key, retVal, KBCache.CacheDependencyToUse, DateTime.UtcNow.AddSeconds(CACHE_SEC), Cache.NoSlidingExpiration);
                }
            }
            catch (Exception ex)
            {
                BridaNix.MRS.HelperClasses.ProblemHandler.ReportProblem(ex, "Cache problem");
            }

            return retVal;
        }

        /// <summary>
        /// Fetches the newest KB articles, in all categories and by a specific brand, using a limited custom SQL statement to avoid fetching unneeded fields
        /// </summary>
        /// <param name="count"></param>
        /// <param name="includePrivate"></param>
        /// <param name="brandId"></param>
        /// <param name="categoryIDs"></param>
        /// <param name="languageId"></param>
        /// <param name="includeAllLanguages"></param>
        /// <returns></returns>
        public static List<KbArticleEntity> GetNewestByBrand(int count, bool includePrivate, int brandId, List<int> categoryIDs, int languageId, bool includeAllLanguages)
        {
            List<KbArticleEntity> retVal;

            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (int id in categoryIDs)
                {
                    // Builds a comma list for the SQL IN clause; with no IDs it stays empty and no
                    // query is run.
                    if (sb.Length > 0)
                    {
                        sb.Append(',');
                    }

                    sb.Append(id.ToString());
                }

                if (sb.Length == 0)
                {
                    retVal = new List<KbArticleEntity>();
                }
                else
                {
                    StringBuilder whereClause = new StringBuilder();

                    // Public callers are limited to searchable categories and to published
                    // articles that are not private, drafts or deleted.
                    if (!includePrivate)
                    {
                        string categoryIDString = KBCategoryCache.GetSearchableCategoryIDString(0, false);
                        if (categoryIDString.Length == 0)
                        {
                            // With no searchable categories there is nothing public to show, so an
                            // empty list is returned without querying.
                            return new List<KbArticleEntity>();
                        }
                        else
                        {
                            whereClause.AppendFormat(" and KbCategoryID in ({0}) ", categoryIDString);
                        }

                        whereClause.Append(" and IsPrivate = 0 and IsDraft = 0 and IsDeleted = 0 ");
                    }

                    // A non-zero language also matches articles with no language; language 0
                    // matches only articles with no language.
                    if (!includeAllLanguages)
                    {
                        whereClause.Append(languageId != 0 ? " and (LanguageID=" + languageId + " or LanguageID is null) " : " and (LanguageID is null) ");
                    }
                    whereClause.AppendFormat(" and KbCategoryID in ({0}) ", sb);

                    // The left joins keep articles that have no brand link, and DisplayInAllBrands
                    // makes them visible in every brand. An article linked to more than one brand
                    // can come back more than once, since the rows are not made distinct.
                    string sql = Data.Utilities.QueryTools.Limit(string.Format(@"select kba.* from {0} kba 
        					left outer join {1} kbab on kba.KbArticleID = kbab.KbArticleID
        					left outer join {2} b on kbab.BrandID = b.BrandID
        					where (b.BrandID = @brandId or kba.DisplayInAllBrands = 1) {3}
        					order by kba.DateCreatedUTC desc", KbArticleEntity.TableName, KbArticleBrandEntityBase.TableName,
                                                                    BrandEntity.TableName, whereClause), count);
                    // Only the brand is passed as a parameter; the other filters are built into
                    // the SQL text from integers and the category cache.
                    retVal = KbArticleEntity.GetListFromQuery(sql, new SqlParameter("@brandId", brandId));
                }
            }
            catch (Exception ex)
            {
                MRS.HelperClasses.ProblemHandler.ReportProblem(ex, "Cache problem");
                // Any query failure is reported and turns into an empty list, so callers never see
                // the exception.
                retVal = new List<KbArticleEntity>();
            }

            return retVal;
        }

        /// <summary>
        /// Fetches the most viewed articles within a given brand.
        /// </summary>
        /// <param name="brandId">Brand's Id to search in</param>
        /// <param name="rows">Maximum amount of rows to return</param>
        /// <param name="categoryIDs">List of categories to look in, if any</param>
        /// <param name="DaysToInclude">If greater than 0, limits the search to popularity within a number of days.</param>
        /// <param name="includePrivate"></param>
        /// <returns></returns>
        public static List<KBArticleCache> FetchPopularArticlesByBrand(int brandId, int rows, List<int> categoryIDs, int DaysToInclude, bool includePrivate, int? languageId, bool includeAllLanguages)
        {
            try
            {
                var brand = BrandCache.GetFromCache(brandId);
                var lID = languageId != null ? languageId.Value : 0;

                StringBuilder cats = new StringBuilder();
                // A null category list is allowed here and produces an empty part in the cache
                // key.
                if (categoryIDs != null)
                {
                    foreach (var catid in categoryIDs)
                        cats.AppendFormat("{0}-", catid);
                }

                // The key uses brandId as passed rather than the ID of the brand that was looked
                // up, and includeAllLanguages is left out.
                string key = string.Format("KBArticlesCache.FetchPopularArticles.{0}.{1}.{2}.{3}.{4}.{5}", rows, cats, DaysToInclude, includePrivate, brandId, lID);
                var popularArticles = HttpRuntime.Cache[key] as List<KBArticleCache>;

                if (popularArticles == null)
                {
                    popularArticles = new List<KBArticleCache>();
                    var categoryDict = KbCategoryCache.GetDictionary();

                    // MinValue as the start date means all-time popularity when DaysToInclude is
                    // zero or less.
                    var popularDate = DateTime.MinValue;
                    if (DaysToInclude > 0)
                    {
                        // Example: DaysToInclude 7 counts views from exactly seven days before now
                        // in UTC.
                        popularDate = DateTime.UtcNow.AddDays((-1) * DaysToInclude);
                    }

                    // The language is passed on as given, still nullable, unlike the 0-defaulted
                    // lID used in the key.
                    var topArticles = BridaNix.Data.SpecialQueries.KBSearchQueries.TopArticles(popularDate, DateTime.UtcNow, rows, includePrivate, categoryIDs, brandId, languageId);

                    foreach (var articleSummary in topArticles)
                    {
                        var cache = new KBArticleCache
                                        {
                                            ArticleID = articleSummary.ArticleID,
                                            CategoryID = articleSummary.CategoryID,
                                            DateCreatedUTC = articleSummary.DateCreatedUTC,
                                            DateModifiedUTC = articleSummary.DateModifiedUTC,
                                            Subject = articleSummary.Subject,
                                            Url = UrlFactory.KBArticlePage(articleSummary.ArticleID, articleSummary.Subject),
                                            NumberOfViews = articleSummary.NumberOfViews
                                        };

                        KbCategoryEntity category;
                        if (categoryDict.TryGetValue(articleSummary.CategoryID, out category))
                        {
                            cache.CategoryName = category.CategoryName;
                        }

                        popularArticles.Add(cache);
                    }

                    HttpRuntime.Cache.Insert(key, popularArticles, KBCache.CacheDependencyToUse, DateTime.UtcNow.AddSeconds(CACHE_SEC), Cache.NoSlidingExpiration);
                }

                return popularArticles;
            }
            catch (Exception ex)
            {
                MRS.HelperClasses.ProblemHandler.ReportProblem(ex, "Cache problem");
                return new List<KBArticleCache>();
            }
        }
    }
}
