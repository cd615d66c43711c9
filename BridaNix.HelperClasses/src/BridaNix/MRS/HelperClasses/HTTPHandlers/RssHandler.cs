/*
 * Serves two RSS 2.0 feeds chosen by the type query value: recent news items and newest
 * knowledge-base articles, with any other value answered as forbidden. Each feed handler reads its
 * options from the query string and builds a cache key from every input that shapes the output. On
 * a miss it generates the XML under a per-feed lock, so only one request builds a given key at a
 * time. The generators filter and order the entities, write the channel header through
 * WriteStartRSS and one item element per entry, and close with WriteEndRSS. They return UTF-8
 * bytes that the handler caches for five minutes and writes to the response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using EvbeDex.Web.HttpHandlers;
using BridaNix.Business;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Enums;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Caching;
using BridaNix.HelperClasses.Languages;
using BridaNix.HelperClasses.Security;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.HelperClasses.HTTPHandlers
{
    public class RssHandler : HttpHandlerBase
    {
        private const string _mimeText = "text/xml";
        /// <summary>
        /// Empty arrays used as markers. GenerateKBArticlesFeed returns this exact instance when
        /// the category does not exist, and HandleNewKBArticlesFeed tells it apart by reference,
        /// not by content, so a new empty array would not match.
        /// </summary>
        private static readonly byte[] notfoundresult = new byte[0];
        /// <summary>
        /// Marker for a private category requested by a non-agent. Like the not-found marker, it is
        /// compared by reference and is cached under the feed key just as a real feed is.
        /// </summary>
        private static readonly byte[] forbiddenresult = new byte[0];
        /// <summary>
        /// Separate locks for the two feeds, so building a knowledge-base feed never waits on a
        /// news build, and the reverse.
        /// </summary>
        private static readonly object kblocker = new object();
        private static readonly object newslocker = new object();

        public override bool RequiresAuthentication
        {
            // Feeds are served without requiring sign-in; the knowledge-base feed still filters
            // items through the permissions of UserHelper.PortalUser.
            get { return false; }
        }

        public override string ContentMimeType
        {
            get { return _mimeText; }
        }

        public override void HandleRequest(HttpContext context)
        {
            // A missing type parameter becomes an empty string, which falls to the default branch
            // and is refused.
            string type = context.Request.QueryString["type"] ?? "";

            switch (type.ToLowerInvariant())
            {
                case ("news"):
                    HandleNewsFeed(context);
                    break;
                case ("newestkbarticles"):
                    HandleNewKBArticlesFeed(UserHelper.PortalUser, context);
                    break;
                default:
                    RespondForbidden(context);
                    break;
            }
        }

        private void HandleNewKBArticlesFeed(UserBase currentUser, HttpContext context)
        {
            int catID = context.Request.QueryInt("catid", 0);
            int count = context.Request.QueryInt("count", 10);
            // A count of zero or below means no limit: Int32.MaxValue lets Take pass every
            // matching article.
            if (count < 1)
                count = Int32.MaxValue;

            bool isLocalAgent = currentUser.IsLocalAgent;

            string catString = KBCategoryCache.GetSearchableCategoryIDString(catID, isLocalAgent);
            BrandEntity brand = BrandCache.GetCurrentBrandFromContext(context);
            int languageID = LanguageHelper.GetCurrentLanguageId();

            // The key covers everything that changes the output: agent status, category, count,
            // brand, language, the searchable category string and the user, whose read permissions
            // are checked per item.
            string cachekey = string.Format("RSS:NewKB:{0}:{1}:{2}:{3}:{4}:{5}:{6}", isLocalAgent, catID, count, brand.BrandID, languageID, catString, currentUser.UserID);

            // Double-checked cache read. The first lookup avoids the lock on a hit. The second,
            // inside the lock, stops a request that was waiting from building the same feed again
            // after another request has already stored it.
            byte[] data = context.Cache[cachekey] as byte[];
            if (data == null)
            {
                lock (kblocker)
                {
                    data = context.Cache[cachekey] as byte[];
                    if (data == null)
                    {
                        data = GenerateKBArticlesFeed(context, currentUser, catID, isLocalAgent, count, catString);
                        // Absolute five-minute expiry, so new or changed articles appear within
                        // five minutes; the not-found and forbidden markers are stored the same
                        // way.
                        context.Cache.Insert(cachekey, data, null, DateTime.UtcNow.AddMinutes(5), System.Web.Caching.Cache.NoSlidingExpiration);
                    }
                }
            }
            // Reference comparisons against the marker arrays; a generated feed is always a new
            // array and never one of these instances.
            if (data == null || data == notfoundresult)
            {
                RespondFileNotFound(context);
                return;
            }
            if (data == forbiddenresult)
            {
                RespondForbidden(context);
                return;
            }

            context.Response.OutputStream.Write(data, 0, data.Length);
        }

        private static byte[] GenerateKBArticlesFeed(HttpContext context, UserBase currentUser, int catID, bool isLocalAgent, int count, string catString)
        {
            MemoryStream strm = new MemoryStream();
            System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(strm, Encoding.UTF8);


            KbCategoryEntity cat = null;
            string title = Data.Strings.RssHandler.NewKbArticlesTitle;
            // A category of 0 means all categories. Otherwise the category must exist and, for
            // non-agents, must pass the private check, or a marker is returned before any item is
            // written.
            if (catID != 0)
            {
                cat = KbCategoryCache.Get(catID);
                if (cat == null)
                    return notfoundresult;

                if (!isLocalAgent && KBCategoryCache.IsPrivateOrParentPrivate(catID))
                    return forbiddenresult;

                title = String.Format(Data.Strings.RssHandler.NewKbArticlesTitleWithCat, cat.CategoryName);
            }

            // Only published, undeleted articles, newest first by creation date. The later Where
            // filters are added lazily, so nothing is enumerated until the loop below.
            IEnumerable<KbArticleEntity> items = KbArticleEntity.GetAll("DateCreatedUTC desc")
                        .Where(item => !item.IsDraft && !item.IsDeleted)
                        .OrderByDescending(item => item.DateCreatedUTC);

            if (!isLocalAgent)
                items = items.Where(item => !item.IsPrivate);

            if (catID != 0)
                items = items.Where(item => item.KbCategoryID == catID);

            BrandEntity currentBrand = BrandCache.GetCurrentBrandFromContext(context);
            int languageID = LanguageHelper.GetCurrentLanguageId();

            string link = GlobalSettings.Settings.FullWebPathNoVirtualPath;
            WriteStartRSS(context, writer, title, String.Format(Data.Strings.RssHandler.NewKbArticlesSubTitle, TranslationHelper.GetTranslation(currentBrand.BrandName)), link + UrlFactory.KBCategoryPage(cat));

            // Take limits the candidates before the brand, category, permission and language
            // checks below. With count 10 and two of those ten skipped, the feed holds eight
            // items.
            foreach (KbArticleEntity item in items.Take(count))
            {
                // Articles not shown in all brands need a brand row for the current brand.
                if (!item.DisplayInAllBrands)
                {
                    List<KbArticleBrandEntity> brands = KbArticleBrandEntity.GetAllForKbArticle(item.KbArticleID);
                    if (!brands.Any(m => m.BrandID == currentBrand.BrandID))
                        continue;
                }

                // Non-agents also skip articles whose category fails
                // KBCategoryCache.IsPrivateOrParentPrivate, a check on the category rather than on
                // the article's own IsPrivate flag.
                if (!isLocalAgent && KBCategoryCache.IsPrivateOrParentPrivate(item.KbCategoryID))
                    continue;
                if (!currentUser.HasPermission(RolePageActionPermissionTypes.KbArticle_View, item.KbCategoryID))
                    continue;
                // Language 0 marks an article shown in every language; any other language must
                // match the current one.
                if (item.LanguageID != languageID && item.LanguageID != 0)
                    continue;

                writer.WriteStartElement("item");
                writer.WriteElementString("title", HttpUtility.HtmlDecode(item.Subject));
                writer.WriteElementString("link", link + UrlFactory.KBArticlePage(item.KbArticleID, item.Subject));
                writer.WriteElementString("pubDate", item.DateCreatedUTC.ToRSSFeedString());
                writer.WriteStartElement("guid");
                writer.WriteAttributeString("isPermaLink", "false");
                writer.WriteString("kbarticle" + item.KbArticleID);
                writer.WriteEndElement();
                // The short summary is HTML-decoded before writing, while the body fallback is
                // written as stored; the writer escapes either one as XML text.
                if (item.ShortSummary.HasValue())
                {
                    writer.WriteElementString("description", HttpUtility.HtmlDecode(item.ShortSummary).Trim());
                }
                else
                {
                    writer.WriteElementString("description", item.Body.Trim());
                }
                writer.WriteEndElement();
            }

            WriteEndRSS(writer);
            writer.Flush();

            // The writer is flushed before the stream is rewound and copied, so the array holds
            // the whole document; the writer is closed only after the copy.
            strm.Position = 0;
            byte[] data = new byte[strm.Length];
            strm.Read(data, 0, (int)strm.Length);
            writer.Close();

            return data;
        }

        private static void HandleNewsFeed(HttpContext context)
        {
            string link = GlobalSettings.Settings.FullWebPathNoVirtualPath;
            bool userMode = context.Request.QueryBool("usermode", false);
            bool fulltext = context.Request.QueryBool("fulltext", false);
            // Setting usermode=true gives an agent the public feed, with private items left out as
            // for other users.
            bool isLocalAgent = UserHelper.PortalUser.IsLocalAgent && !userMode;
            int count = context.Request.QueryInt("count", 10);
            if (count < 1)
                count = Int32.MaxValue;

            BrandEntity brand = BrandCache.GetCurrentBrandFromContext(context);
            int languageID = LanguageHelper.GetCurrentLanguageId();
            // The news key has no user ID because this feed applies no per-user permission check.
            // All users with the same agent flag, count, text mode, brand and language share one
            // cached copy.
            string cachekey = String.Format("RSS:News:{0}:{1}:{2}:{3}:{4}", isLocalAgent, count, fulltext, brand.BrandID, languageID);

            byte[] data = context.Cache[cachekey] as byte[];
            if (data == null)
            {
                lock (newslocker)
                {
                    data = context.Cache[cachekey] as byte[];
                    if (data == null)
                    {
                        data = GenerateNewsFeed(context, link, isLocalAgent, fulltext, count);
                        context.Cache.Insert(cachekey, data, null, DateTime.UtcNow.AddMinutes(5), System.Web.Caching.Cache.NoSlidingExpiration);
                    }
                }
            }

            context.Response.OutputStream.Write(data, 0, data.Length);
        }

        private static byte[] GenerateNewsFeed(HttpContext context, string link, bool isLocalAgent, bool fulltext, int count)
        {
            MemoryStream strm = new MemoryStream();
            System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(strm, Encoding.UTF8);

            // Future-dated items are left out by comparing against the time of generation. Because
            // of the five-minute cache, an item can appear up to five minutes after its event
            // date.
            IEnumerable<NewsItemEntity> items = NewsItemEntity.GetAll("EventDateUTC desc")
                        .Where(item => !item.IsDraft && !item.IsDeleted && item.EventDateUTC < DateTime.UtcNow)
                        .OrderByDescending(item => item.EventDateUTC);

            if (!isLocalAgent)
                items = items.Where(item => !item.IsPrivate);

            BrandEntity currentBrand = BrandCache.GetCurrentBrandFromContext(context);
            WriteStartRSS(context, writer, Data.Strings.RssHandler.RecentNewsTitle, String.Format(Data.Strings.RssHandler.RecentNewsSubTitle, TranslationHelper.GetTranslation(currentBrand.BrandName)), link + UrlFactory.NewsRoot());
            foreach (NewsItemEntity item in items.Take(count))
            {
                if (!item.DisplayInAllBrands)
                {
                    List<NewsItemBrandEntity> brands = NewsItemBrandEntity.GetAllForNewsItem(item.NewsItemID);
                    if (!brands.Any(m => m.BrandID == currentBrand.BrandID))
                        continue;
                }

                writer.WriteStartElement("item");
                writer.WriteElementString("title", HttpUtility.HtmlDecode(item.Subject));
                writer.WriteElementString("summary", HttpUtility.HtmlDecode(item.SummaryShort));
                writer.WriteElementString("link", link + UrlFactory.NewsItemPage(item.NewsItemID, item.Subject));
                writer.WriteElementString("pubDate", item.EventDateUTC.ToRSSFeedString());
                writer.WriteStartElement("guid");
                writer.WriteAttributeString("isPermaLink", "false");
                writer.WriteString("newsitem" + item.NewsItemID);
                writer.WriteEndElement();
                // Setting fulltext=true forces the body; otherwise the long summary is used when
                // present and the body when it is empty.
                if (!String.IsNullOrEmpty(item.SummaryLong) && !fulltext)
                {
                    writer.WriteElementString("description", item.SummaryLong.Trim());
                }
                else
                {
                    writer.WriteElementString("description", item.Body.Trim());
                }
                writer.WriteEndElement();
            }

            WriteEndRSS(writer);
            writer.Flush();

            strm.Position = 0;
            byte[] data = new byte[strm.Length];
            strm.Read(data, 0, (int)strm.Length);
            writer.Close();

            return data;
        }

        /// <summary>
        /// Sets the response content type and writes the XML declaration and the rss element with
        /// version 2.0. It then opens channel and writes its title, description, link, dt and
        /// generator elements, leaving rss and channel open for the items.
        /// </summary>
        private static void WriteStartRSS(HttpContext context, System.Xml.XmlTextWriter writer, string Title, string Description, string UrlInSite)
        {
            context.Response.ContentType = _mimeText;
            writer.Formatting = System.Xml.Formatting.Indented;
            writer.WriteStartDocument();
            writer.WriteStartElement("rss");
            writer.WriteAttributeString("version", "2.0");
            writer.WriteStartElement("channel");
            writer.WriteElementString("title", Title);
            writer.WriteElementString("description", Description);
            writer.WriteElementString("link", UrlInSite);
            writer.WriteElementString("dt", DateTime.UtcNow.ToRSSFeedString());
            writer.WriteElementString("generator", ProductNameAndVersion.GetRenderedString(3, true));
        }

        /// <summary>
        /// Closes channel explicitly; WriteEndDocument then closes the rss element that is still
        /// open.
        /// </summary>
        private static void WriteEndRSS(System.Xml.XmlWriter writer)
        {
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        public override bool ValidateParameters(HttpContext context)
        {
            // Always accepts; unknown or missing type values are refused in HandleRequest instead.
            return true;
        }

        /// <summary>
        /// Lets clients keep the response for 60 minutes, longer than the five-minute
        /// server cache.
        /// </summary>
        public override void SetResponseCachePolicy(HttpCachePolicy cache)
        {
            // Private lets the browser cache the feed but not shared proxies, which matters
            // because the knowledge-base feed differs per user.
            cache.SetCacheability(HttpCacheability.Private);
            cache.SetExpires(DateTime.UtcNow.AddMinutes(60));
        }
    }
}
