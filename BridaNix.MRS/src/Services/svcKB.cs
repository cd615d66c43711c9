using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Caching;
using BridaNix.HelperClasses.Searching;
using BridaNix.MRS.HelperClasses;
using System.Xml.Serialization;

namespace BridaNix.MRS.Services
{
    /// <summary>
    /// This service contains useful methods for performing tasks with the Knowledge Base.
    /// </summary>
    [WebService(Namespace = "http://www.vendor.example/Products/BridaNix/Services/svcKB")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class svcKB : System.Web.Services.WebService
    {
        #region Structs
        /// <summary>
        /// Holds the results of GetArticle
        /// </summary>
        public struct KBArticleResult
        {
            /// <summary>
            /// The body of the article
            /// </summary>
            public string Body;

            /// <summary>
            /// The date the article was created (UTC)
            /// </summary>
            public DateTime DateCreatedUTC;

            /// <summary>
            /// The date the article was last reviewed (UTC)
            /// </summary>
            public DateTime DateLastReviewedUTC;

            /// <summary>
            /// The date the article was last modified
            /// </summary>
            public DateTime DateModifiedUTC;

            /// <summary>
            /// True if the article has been marked for deletion
            /// </summary>
            public bool IsDeleted;

            /// <summary>
            /// True if the article is still being worked on and has not yet been published
            /// </summary>
            public bool IsDraft;

            /// <summary>
            /// True if the article is flagged for review
            /// </summary>
            public bool IsFlaggedForReview;

            /// <summary>
            /// True if the article is private
            /// </summary>
            public bool IsPrivate;

            /// <summary>
            /// The id of the article.  Use the BridaNix.HelperClasses.UrlFactory class for creating URLs for
            /// knowledge base articles using this id.
            /// </summary>
            public int KBArticleID;

            /// <summary>
            /// The id of the folder that this article resides in
            /// </summary>
            public int KBCategoryID;

            /// <summary>
            /// Error message will be filled in if Result is false;
            /// </summary>
            public string Message;

            /// <summary>
            /// Other keywords used for indexing and searching of the article
            /// </summary>
            public string OtherKeywords;

            public string[] OtherVars;

            /// <summary>
            /// True if everything worked like normal, false if an error occurred.
            /// </summary>
            public bool Result;

            /// <summary>
            /// Result code will be non-zero is Result is false
            /// </summary>
            public int ResultCode;

            /// <summary>
            /// Brief summary of the article
            /// </summary>
            public string ShortSummary;

            /// <summary>
            /// The title of the article
            /// </summary>
            public string Subject;
        }

        /// <summary>
        /// Holds the results of GetArticles and Searches
        /// </summary>
        public struct KBArticlesResult
        {
            /// <summary>
            /// The actual articles
            /// </summary>
            public List<KBArticlesResultPart> Articles;

            /// <summary>
            /// Error message will be filled in if Result is false;
            /// </summary>
            public string Message;

            /// <summary>
            /// True if everything worked like normal, false if an error occurred.
            /// </summary>
            public bool Result;

            /// <summary>
            /// Result code will be non-zero is Result is false
            /// </summary>
            public int ResultCode;
        }

        /// <summary>
        /// Holds data about an article.
        /// </summary>
        public struct KBArticlesResultPart
        {
            /// <summary>
            /// A plain text snippet of up to 500 characters taken from the short summary, or failing that the body, of the article
            /// </summary>
            public string BodySnippet;

            /// <summary>
            /// The id of the article.  Use the BridaNix.HelperClasses.UrlFactory class for creating URLs for
            /// knowledge base articles using this id.
            /// </summary>
            public int KBArticleID;

            /// <summary>
            /// A number from 0.0 and 1.0 depending on how relevant this article was in comparison to other articles and the search
            /// </summary>
            public double Relevance;

            /// <summary>
            /// The title of this article
            /// </summary>
            public string Subject;

            /// <summary>
            /// The stored url to this article
            /// </summary>
            public string Url;
        }

        /// <summary>
        /// Holds the results of GetFolders
        /// </summary>
        public struct KBFolderResult
        {
            /// <summary>
            /// The actual folders
            /// </summary>
            public List<KBFolderResultPart> Folders;

            /// <summary>
            /// Error message will be filled in if Result is false;
            /// </summary>
            public string Message;

            /// <summary>
            /// True if everything worked like normal, false if an error occurred.
            /// </summary>
            public bool Result;

            /// <summary>
            /// Result code will be non-zero is Result is false
            /// </summary>
            public int ResultCode;
        }

        /// <summary>
        /// Holds data about a folder.
        /// </summary>
        public struct KBFolderResultPart
        {
            /// <summary>
            /// True if the folder or one of its parents is private
            /// </summary>
            public bool IsPrivate;

            /// <summary>
            /// The id of the folder
            /// </summary>
            public int KbFolderID;

            /// <summary>
            /// The name of the folder
            /// </summary>
            public string Name;
        }
        #endregion
        #region WebMethods

        /// <summary>
        /// Retrieves all of the subfolders of the specified folder
        /// </summary>
        /// <param name="adminUsername">An admin username to authenticate the request on behalf of</param>
        /// <param name="adminPassword">The admin password to authenticate with the admin username</param>
        /// <param name="parentFolderID">The id of the folder to get subfolders to, or 0 for everything</param>
        /// <returns>The subfolders of the parent folder</returns>
        [WebMethod]
        public KBFolderResult GetFolders(string adminUsername, string adminPassword, int parentFolderID)
        {
            // The result starts as a success with an empty folder list, so a caller that fails
            // verification still gets a non-null list to iterate.
            KBFolderResult TheResult = new KBFolderResult();
            TheResult.ResultCode = 0;
            TheResult.Message = "";
            TheResult.Result = true;
            TheResult.Folders = new List<KBFolderResultPart>();
            
            //Make sure credentials are correct
            int UserID;
            // The admin username is passed twice, once to log in and once as the user to act for,
            // so the request always runs as that same admin.
            if (!UserVerification.VerifyUser(adminUsername, adminPassword, adminUsername, out UserID))
            {
                // -20 is the code every method in this service returns for failed credentials;
                // callers can test for it alongside Result being false.
                TheResult.ResultCode = -20;
                TheResult.Message = "Invalid Permissions";
                TheResult.Result = false;
            }
            else
            {
                List<KbCategoryEntity> categories = new List<KbCategoryEntity>();

                // Zero is mapped to the root folder's real id before the lookup, so 0 means
                // "children of the root" rather than a folder with id 0.
                if (parentFolderID == 0)
                    parentFolderID = KBCategoryCache.GetRoot().KbCategoryID;

                // The list is filled in place; the false argument is passed through as shown and
                // decides what GetSubCategories adds.
                KBCategoryCache.GetSubCategories(parentFolderID, false, categories);

                //Populate the results
                foreach (KbCategoryEntity kce in categories)
                {
                    KBFolderResultPart resultPart = new KBFolderResultPart();
                    resultPart.KbFolderID = kce.KbCategoryID;
                    resultPart.Name = kce.CategoryName;
                    // Privacy is inherited, so a public folder under a private parent is still
                    // reported as private.
                    resultPart.IsPrivate = KBCategoryCache.IsPrivateOrParentPrivate(kce.KbCategoryID);
                    TheResult.Folders.Add(resultPart);
                }
            }
            return TheResult;
        }

        /// <summary>
        /// Gets all the articles in the specified folder
        /// </summary>
        /// <param name="adminUsername">An admin username to authenticate the request on behalf of</param>
        /// <param name="adminPassword">The admin password to authenticate with the admin username</param>
        /// <param name="folderID">The id of the folder to pull articles from, or 0 for the root of the kb</param>
        /// <param name="includePrivate">True to include private articles</param>
        /// <returns>The articles in the folder</returns>
        [WebMethod]
        public KBArticlesResult GetArticles(string adminUsername, string adminPassword, int folderID, bool includePrivate)
        {
            KBArticlesResult TheResult = new KBArticlesResult();
            TheResult.ResultCode = 0;
            TheResult.Message = "";
            TheResult.Result = true;
            TheResult.Articles = new List<KBArticlesResultPart>();

            //Make sure credentials are correct
            int UserID;
            if (!UserVerification.VerifyUser(adminUsername, adminPassword, adminUsername, out UserID))
            {
                TheResult.ResultCode = -20;
                TheResult.Message = "Invalid Permissions";
                TheResult.Result = false;
            }
            else
            {
                //Populate the results
                if (folderID == 0)
                    folderID = KBCategoryCache.GetRoot().KbCategoryID;

                // If the folder or any parent is private and private items were not asked for, the
                // call returns success with an empty list rather than an error.
                if (KBCategoryCache.IsPrivateOrParentPrivate(folderID) && (!includePrivate))
                    return TheResult;

                foreach (KbArticleEntity kae in KbArticleEntity.GetByKbCategoryID(folderID))
                {
                    if (kae.IsPrivate && (!includePrivate))
                        continue;

                    KBArticlesResultPart resultPart = new KBArticlesResultPart();
                    resultPart.BodySnippet = BodySnippet(kae);
                    resultPart.KBArticleID = kae.KbArticleID;
                    // Plain folder listings have no search to rank against, so every article gets
                    // relevance 0.
                    resultPart.Relevance = 0;
                    resultPart.Subject = kae.Subject;
                    // NavUrl returns only a path, so the site's host is prepended here to make an
                    // absolute link.
                    resultPart.Url = GlobalSettings.Settings.FullWebPathNoVirtualPath + NavUrl(kae.KbArticleID, kae.Subject);
                    TheResult.Articles.Add(resultPart);
                }
            }
            return TheResult;
        }

        /// <summary>
        /// Gets all the data about the specified article
        /// </summary>
        /// <param name="adminUsername">An admin username to authenticate the request on behalf of</param>
        /// <param name="adminPassword">The admin password to authenticate with the admin username</param>
        /// <param name="articleID">The id of the article to get</param>
        /// <returns>The data about the article</returns>
        [WebMethod]
        public KBArticleResult GetArticle(string adminUsername, string adminPassword, int articleID)
        {
            KBArticleResult TheResult = new KBArticleResult();
            TheResult.ResultCode = 0;
            TheResult.Message = "";
            TheResult.Result = true;

            //Make sure credentials are correct
            int UserID;
            if (!UserVerification.VerifyUser(adminUsername, adminPassword, adminUsername, out UserID))
            {
                TheResult.ResultCode = -20;
                TheResult.Message = "Invalid Permissions";
                TheResult.Result = false;
            }
            else
            {
                // The article is read without a folder privacy check or an includePrivate flag;
                // IsPrivate and IsDeleted are copied out for the caller to act on.
                KbArticleEntity article = KbArticleEntity.Get(articleID);
                TheResult.Body = article.Body;
                TheResult.DateCreatedUTC = article.DateCreatedUTC;
                TheResult.DateLastReviewedUTC = article.DateLastReviewedUTC;
                TheResult.DateModifiedUTC = article.DateModifiedUTC;
                TheResult.IsDeleted = article.IsDeleted;
                TheResult.IsDraft = article.IsDraft;
                TheResult.IsFlaggedForReview = article.IsFlaggedForReview;
                TheResult.IsPrivate = article.IsPrivate;
                TheResult.KBArticleID = article.KbArticleID;
                TheResult.KBCategoryID = article.KbCategoryID;
                TheResult.OtherKeywords = article.OtherKeywords;
                // OtherVars is always sent as an empty array rather than null, so serialised
                // clients get an empty element.
                TheResult.OtherVars = new string[0];
                TheResult.ShortSummary = article.ShortSummary;
                TheResult.Subject = article.Subject;
            }
            return TheResult;
        }

        /// <summary>
        /// Searches all the kb articles in the specifed folder
        /// </summary>
        /// <param name="adminUsername">An admin username to authenticate the request on behalf of</param>
        /// <param name="adminPassword">The admin password to authenticate with the admin username</param>
        /// <param name="searchTerms">The search terms to check in the KB articles</param>
        /// <param name="kbFolderID">The id of the folder to search in, or 0 for everything</param>
        /// <param name="maxResults">The maximum number of articles to return</param>
        /// <param name="includePrivate">True to include private articles</param>
        /// <returns>The relevance ordered list of KB articles that match the specified search criteria</returns>
        [WebMethod]
        public KBArticlesResult SearchKBArticlesUnderFolder(string adminUsername, string adminPassword, string searchTerms, int kbFolderID, int maxResults, bool includePrivate)
        {
            KBArticlesResult result = new KBArticlesResult();
            result.ResultCode = 0;
            result.Message = "";
            result.Result = true;
            result.Articles = new List<KBArticlesResultPart>();

            int userID;
            if (!UserVerification.VerifyUser(adminUsername, adminPassword, adminUsername, out userID))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
            }
            else
            {
                // Both maxima start at zero and are raised over every hit, so each item's
                // relevance is scaled against the best hit in this result set, not across all
                // articles.
                int maxWords = 0;
                double maxScore = 0;
                // The folder id is passed straight through; 0 here means search every folder, as
                // SearchKBArticles below does explicitly.
                List<SearchHelper.SearchResultItem> items = new List<SearchHelper.SearchResultItem>(SearchHelper.SearchKBArticles(searchTerms, maxResults, kbFolderID, includePrivate, true, 0));
                foreach (SearchHelper.SearchResultItem item in items)
                {
                    maxWords = Math.Max(maxWords, item.Words);
                    maxScore = Math.Max(maxScore, item.Score);
                }

                // A second pass is needed because relevance can only be normalised once the maxima
                // over all items are known.
                foreach (SearchHelper.SearchResultItem item in items)
                {
                    KBArticlesResultPart resultPart = new KBArticlesResultPart();
                    resultPart.BodySnippet = BodySnippet(item.TheArticle);
                    resultPart.KBArticleID = item.TheArticle.KbArticleID;
                    // With words 3 of a best 6 and score 2.0 of a best 4.0, both ratios are 0.5;
                    // how they combine is decided by GetRelevanceScore.
                    resultPart.Relevance = item.GetRelevanceScore(maxWords, maxScore);
                    resultPart.Subject = item.TheArticle.Subject;
                    resultPart.Url = GlobalSettings.Settings.FullWebPathNoVirtualPath + NavUrl(item.TheArticle.KbArticleID, item.TheArticle.Subject);
                    result.Articles.Add(resultPart);
                }
            }
            return result;
        }

        /// <summary>
        /// Searches all the kb articles.
        /// </summary>
        /// <param name="adminUsername">An admin username to authenticate the request on behalf of</param>
        /// <param name="adminPassword">The admin password to authenticate with the admin username</param>
        /// <param name="searchTerms">The search terms to check in the KB articles</param>
        /// <param name="maxResults">The maximum number of articles to return</param>
        /// <param name="includePrivate">True to include private articles</param>
        /// <returns>The relevance ordered list of KB articles that match the specified search criteria</returns>
        [WebMethod]
        public KBArticlesResult SearchKBArticles(string adminUsername, string adminPassword, string searchTerms, int maxResults, bool includePrivate)
        {
            KBArticlesResult result = new KBArticlesResult();
            result.ResultCode = 0;
            result.Message = "";
            result.Result = true;
            result.Articles = new List<KBArticlesResultPart>();

            //Make sure credentials are correct
            int UserID;
            if (!UserVerification.VerifyUser(adminUsername, adminPassword, adminUsername, out UserID))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
            }
            else
            {
                int maxWords = 0;
                double maxScore = 0;
                // Same as the folder search with the folder fixed at 0, meaning the whole
                // knowledge base.
                List<SearchHelper.SearchResultItem> items = new List<SearchHelper.SearchResultItem>(SearchHelper.SearchKBArticles(searchTerms, maxResults, 0, includePrivate, true, 0));
                foreach (SearchHelper.SearchResultItem item in items)
                {
                    maxWords = Math.Max(maxWords, item.Words);
                    maxScore = Math.Max(maxScore, item.Score);
                }

                foreach (SearchHelper.SearchResultItem item in items)
                {
                    KBArticlesResultPart resultPart = new KBArticlesResultPart();
                    resultPart.BodySnippet = BodySnippet(item.TheArticle);
                    resultPart.KBArticleID = item.TheArticle.KbArticleID;
                    resultPart.Relevance = item.GetRelevanceScore(maxWords, maxScore);
                    resultPart.Subject = item.TheArticle.Subject;
                    resultPart.Url = GlobalSettings.Settings.FullWebPathNoVirtualPath + NavUrl(item.TheArticle.KbArticleID, item.TheArticle.Subject);
                    result.Articles.Add(resultPart);
                }
            }
            return result;
        }
        #endregion
        #region Helpers

        /// <summary>
        /// The navigation url to the specifed KB article on the portal.  This method doesn't generate
        /// any host information so the host must be prepended or appended to this result to make it a full
        /// st://host/page.aspx?qs=data URL.
        /// </summary>
        /// <param name="KbArticleID">The article to generate a URL to</param>
        /// <param name="subject">The title of the article</param>
        /// <returns>The URL to the article with the specified subject from the portal</returns>
        public string NavUrl(int KbArticleID, string subject)
        {
            return UrlFactory.KBArticlePage(KbArticleID, subject);
        }

        /// <summary>
        /// Creates a body snippet from the specified article.  This generates the first 500 characters of the short summary, or
        /// failing that, the body since we can't automatically create a nice short summary.
        /// </summary>
        /// <param name="TheArticle">The article to generate a body snippet for</param>
        /// <returns>The body snippet</returns>
        public string BodySnippet(KbArticleEntity TheArticle)
        {
            // The short summary is preferred; the body is used only when the summary converts to
            // null or empty text.
            string output = EvbeDex.Web.HtmlConverter.HtmlToPlainText(TheArticle.ShortSummary);
            if (string.IsNullOrEmpty(output))
            {
				// Line breaks and tabs become spaces so the snippet stays on one line in
				// plain-text or list displays.
				output = EvbeDex.Web.HtmlConverter.HtmlToPlainText(TheArticle.Body).Trim().Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ').Replace('\t', ' ');

                //Remove the subject from the beginning of the string because it would annoy a lot of users
                if (output.StartsWith(TheArticle.Subject) && output.Length > TheArticle.Subject.Length)
                    output = output.Substring(TheArticle.Subject.Length);

                // Only the body fallback is cut to 500 characters plus "..."; a long short summary
                // is returned whole.
                int snippetLength = 500;
                if (output.Length > snippetLength)
                    output = output.Substring(0, snippetLength) + "...";
            }
            return output;
        }
        #endregion
    }
}
