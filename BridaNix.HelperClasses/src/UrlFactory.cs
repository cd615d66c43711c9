using System;
using System.Web;
using EvbeDex.Web;
using EvbeDex.Common;
using BridaNix.Data;

namespace BridaNix.HelperClasses
{
    /// <summary>
    /// Helper class for constructing urls for the application where needed
    /// </summary>
    public static class UrlFactory
    {

        #region Knowledgebase

        /// <summary>
        /// The Knowledgebase root page
        /// </summary>
        /// <returns></returns>
        public static string KBRoot()
        {
            return string.Format("{0}KB/root.aspx", WebPath.VirtualAppPath);
        }

        /// <summary>
        /// Gets the knowledgebase page for the given category
        /// </summary>
        /// <param name="cat"></param>
        /// <returns></returns>
        public static string KBCategoryPage(KbCategoryEntity cat)
        {
            // A null category or one with no parent (parent ID 0) is treated as the root, so
            // top-level categories share the root page URL.
            if (cat == null || cat.KbCategoryID_Parent == 0)
                return string.Format("{0}KB/root.aspx", WebPath.VirtualAppPath);

            string catName = SeoUrlHelper.MakeUrlFriendlyString(cat.CategoryName);

            // MakeUrlFriendlyString can strip every character, so a fixed slug keeps the path from
            // having an empty file name.
            if (string.IsNullOrEmpty(catName))
                catName = "category";

            // Example: category 12 named "Getting Started" under app path "/" gives a path like
            // "/KB/c12/{slug}.aspx", where the slug is whatever MakeUrlFriendlyString makes of the
            // name.
            return string.Format("{0}KB/c{2}/{1}.aspx", WebPath.VirtualAppPath, catName, cat.KbCategoryID);
        }

        /// <summary>
        /// Retrieves the knowledgebase page for the given category and page index
        /// </summary>
        /// <param name="cat"></param>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public static string KBCategoryPage(KbCategoryEntity cat, int pageIndex)
        {
            // Page 0 is the unsuffixed page, so the first page and the category page share one
            // URL.
            if (pageIndex == 0)
                return KBCategoryPage(cat);

            if (cat == null || cat.KbCategoryID_Parent == 0)
                return string.Format("{0}KB/root-p{1}.aspx", WebPath.VirtualAppPath, pageIndex);

            // Unlike the page-0 form, an empty slug is not replaced here, so an unfriendly name
            // can yield "c12/-p3.aspx".
            return string.Format("{0}KB/c{2}/{1}-p{3}.aspx", WebPath.VirtualAppPath, SeoUrlHelper.MakeUrlFriendlyString(cat.CategoryName), cat.KbCategoryID, pageIndex);

        }


        /// <summary>
        /// Retrieves url place holder for the given category that can be filled in via a {0} with the pageindex required
        /// </summary>
        /// <param name="cat"></param>
        /// <returns></returns>
        public static string KBCategoryPageWithPagePlaceholder(KbCategoryEntity cat)
        {
            if (cat == null || cat.KbCategoryID_Parent == 0)
                return string.Format("{0}KB/root-p{{0}}.aspx", WebPath.VirtualAppPath);

            // The doubled braces survive this Format call as a literal "{0}", leaving a template
            // for a later string.Format with the page index.
            return string.Format("{0}KB/c{2}/{1}-p{{0}}.aspx", WebPath.VirtualAppPath, SeoUrlHelper.MakeUrlFriendlyString(cat.CategoryName), cat.KbCategoryID);
        }

        /// <summary>
        /// Checks that the given uri is correct, otherwise will redirect to the correct page
        /// </summary>
        /// <param name="cat"></param>
        /// <param name="pageIndex"></param>
        public static void CheckKBCategoryPage(KbCategoryEntity cat, int pageIndex)
        {
            var hc = HttpContext.Current;
            // The URL the visitor requested before rewriting is read from HttpContext.Items, so
            // this relies on the rewriter having stored it under this key.
            var initPath = hc.Items["HTTP_X_REWRITE_URL"] as string;
            var url = KBCategoryPage(cat, pageIndex);

            // The comparison includes the query string, so any extra query parameter on a category
            // URL triggers a redirect.
            if (initPath == url)
                return;

            // A permanent redirect to the canonical URL lets outdated links with a renamed slug
            // land on the current address.
            hc.Response.Status = "301 Moved Permanently";
            hc.Response.AddHeader("Location", url);
            // Response.End stops the rest of the page from running for this request.
            hc.Response.End();
        }

        /// <summary>
        /// Returns the url to an article
        /// </summary>
        /// <param name="articleID"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public static string KBArticlePageNoVR(int articleID, string title)
        {
            // Titles may arrive HTML-encoded; decoding first keeps entities such as "&amp;" from
            // leaking into the slug.
            string safeTitle = SeoUrlHelper.MakeUrlFriendlyString(HttpUtility.HtmlDecode(title));

            if (string.IsNullOrEmpty(safeTitle))
                safeTitle = "article";

            // No virtual root is prepended, so the result is relative and the caller must supply
            // the base.
            return string.Format("KB/a{1}/{0}.aspx", safeTitle, articleID);
        }
        /// <summary>
        /// Returns the url to an article, with a virtual root appended
        /// </summary>
        /// <param name="articleID"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public static string KBArticlePage(int articleID, string title)
        {
            return WebPath.VirtualAppPath + KBArticlePageNoVR(articleID, title);
        }

        /// <summary>
        /// Returns the url to an article, using the KBSearchLogID
        /// </summary>
        /// <param name="articleID"></param>
        /// <param name="title"></param>
        /// <param name="KBSearchLogID"></param>
        /// <returns></returns>
        public static string KBArticlePage(int articleID, string title, int KBSearchLogID)
        {
            return string.Format("{0}?KBSearchID={1}", KBArticlePage(articleID, title), KBSearchLogID);
        }

        /// <summary>
        /// Returns the url to an article in either user or manage mode
        /// </summary>
        /// <param name="articleID"></param>
        /// <param name="title"></param>
        /// <param name="isManage"></param>
        /// <returns></returns>
        public static string KBArticlePage(int articleID, string title, bool isManage)
        {
            return string.Format("{0}?manage={1}", KBArticlePage(articleID, title), (isManage ? "true" : "false"));
        }

        /// <summary>
        /// Checks that the given uri is correct, otherwise will redirect to the correct page
        /// </summary>
        /// <param name="articleID"></param>
        /// <param name="title"></param>
        public static void CheckKBArticlePage(int articleID, string title)
        {
            var hc = HttpContext.Current;
            // A missing original path becomes empty, so the comparison below fails and the visitor
            // is redirected.
            var initPath = hc.Items["HTTP_X_REWRITE_URL"] as string ?? "";
            var url = KBArticlePage(articleID, title);

            // Only the path is compared, so query strings such as KBSearchID or manage do not
            // cause a redirect loop.
            string iPath = initPath.Split('?')[0];
            string fPath = url.Split('?')[0];

            if (iPath == fPath)
                return;

            hc.Response.Status = "301 Moved Permanently";
            hc.Response.AddHeader("Location", url);
            hc.Response.End();
        }

        #endregion

        #region News

        /// <summary>
        /// The News root page
        /// </summary>
        /// <returns></returns>
        public static string NewsRoot()
        {
            return string.Format("{0}News/root.aspx", WebPath.VirtualAppPath);
        }

        /// <summary>
        /// Returns the url to a news item
        /// </summary>
        /// <param name="newsItemID"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public static string NewsItemPage(int newsItemID, string title)
        {
            string safeTitle = SeoUrlHelper.MakeUrlFriendlyString(HttpUtility.HtmlDecode(title));

            if (string.IsNullOrEmpty(safeTitle))
                safeTitle = "news";

            return string.Format("{0}News/{2}/{1}.aspx", WebPath.VirtualAppPath, safeTitle, newsItemID);
        }

        /// <summary>
        /// Checks that the given uri is correct, otherwise will redirect to the correct page
        /// </summary>
        /// <param name="newsItemID"></param>
        /// <param name="title"></param>
        public static void CheckNewsItemPage(int newsItemID, string title)
        {
            var hc = HttpContext.Current;
            var initPath = hc.Items["HTTP_X_REWRITE_URL"] as string ?? "";
            var url = NewsItemPage(newsItemID, title);

            string iPath = initPath.Split('?')[0];
            string fPath = url.Split('?')[0];

            if (iPath == fPath)
                return;

            hc.Response.Status = "301 Moved Permanently";
            hc.Response.AddHeader("Location", url);
            hc.Response.End();
        }

        #endregion

        #region Activation

        /// <summary>
        /// Gets the url where activation calls should go to
        /// </summary>
        public static string ActivationUrl
        {
            get
            {
                // A new Random is seeded from the tick count on each get, so calls within the same
                // tick return the same host.
                Random rand = new Random(Environment.TickCount);
                // Next's upper bound is exclusive, giving host numbers 0 to 49.
                int subId = rand.Next(0, 50);
                string url = string.Format("https://a{0}.evbedex.com/Activation.asmx", subId);
                return url;
            }
        }

        #endregion

        /// <summary>
        /// Gets the url to the raw file with the given ID
        /// </summary>
        /// <param name="fileID"></param>
        /// <returns></returns>
        public static string GetRawContentUrl(int fileID)
        {
            // The virtual path is concatenated into the format string itself, so a brace in the
            // app path would break Format.
            return string.Format(WebPath.VirtualAppPath + "RawContentHandler.ashx?fileid={0}&type=raw", fileID);
        }

        /// <summary>
        /// Gets the url to a utility that will display the ticket content in a readable manner, converting line feeds to <br />, etc.
        /// </summary>
        /// <param name="ticketid"></param>
        /// <param name="ticketnumber"></param>
        /// <returns></returns>
        public static string GetTicketBodyUrl(long ticketid, string ticketnumber)
        {
            return string.Format(WebPath.VirtualAppPath + "RawContentHandler.ashx?fileid={0}&type=tickettext&ticketnum={1}", ticketid, ticketnumber);
        }

        /// <summary>
        /// Returns a url to the help section, which appends parameters to current user and license key.
        /// </summary>
        /// <param name="pageID"></param>
        /// <returns></returns>
        public static string GetHelpURL(string pageID)
        {
            // Role code for help: "SA" for system or database admins, "A" for agents, otherwise
            // "U"; admin is checked first so an admin who is also an agent gets "SA".
            string pt = "U";
            if (MRS.HelperClasses.UserHelper.ManagementUser.IsSysAdmin || MRS.HelperClasses.UserHelper.ManagementUser.IsDBAdmin)
                pt = "SA";
            else if (MRS.HelperClasses.UserHelper.ManagementUser.IsAgent)
                pt = "A";

            string lic = "";
            // The license parameter is sent only for non-free installs.
            if (!MRS.HelperClasses.Licensing.IsFreeVersion)
                lic = "&lic=" + MRS.HelperClasses.Licensing.ProductLicense.FunctionalityKey;

            string pdat = "";
            if (!string.IsNullOrEmpty(pageID))
                pdat = "&page=" + HttpUtility.UrlPathEncode(pageID);

            // Argument order differs from placeholder order: {3} is the current culture's name and
            // {4} the license part, placed before the page part {2}.
            return string.Format("http://help.evbedex.com/BridaNix/v4/Default.aspx?p={0}&v={1}&lang={3}{4}{2}", pt, VersionForHelp(), pdat, System.Threading.Thread.CurrentThread.CurrentCulture, lic);
        }

        private static string VersionForHelp()
        {
            // ToString(3) keeps major.minor.build, dropping the revision.
            return EvbeDex.Web.Controls.ProductNameAndVersion.ProductVersion.ToString(3);
        }
    }
}
