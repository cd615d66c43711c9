using System;
using System.Web;
using System.Web.Security;
using System.Text.RegularExpressions;

namespace BridaNix.MRS.HelperClasses.HTTPModules
{
    /// <summary>
    /// Rewrites knowledge base and news urls to the pages that handle them.
    /// </summary>
    public class UrlRewriter : IHttpModule
    {
        /// <summary>
        /// Initializes the HTTP module by attaching to events
        /// </summary>
        public void Init(HttpApplication context)
        {
            // Every request passes through BeginRequest, so the rewrite happens before the handler
            // for the original path is chosen.
            context.BeginRequest += new EventHandler(UrlRewriter_BeginRequest);
        }
        
        #region Knowledge Base Rewriting 
        /// <summary>
        /// A KB path can match several of these patterns, so the order in which BeginRequest tries
        /// them decides which page wins.
        /// </summary>
        private readonly Regex rxRoot = new Regex(".*/KB/.*\\.aspx", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        private readonly Regex rxRootWithPage = new Regex(".*/KB/.*-p(?<page>[0-9]+)\\.aspx", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        private readonly Regex rxCategory = new Regex(".*/KB/c(?<cat>[0-9]+)/.*\\.aspx", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        private readonly Regex rxCategoryWithPage = new Regex(".*/KB/c(?<cat>[0-9]+)/.*-p(?<page>[0-9]+)\\.aspx", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        private readonly Regex rxArticle = new Regex(".*/KB/a(?<art>[0-9]+)/.*\\.aspx", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        #endregion

        #region News Rewriting
        private readonly Regex rxNewsRoot = new Regex(".*/News/.*\\.aspx", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        private readonly Regex rxNewsItem = new Regex(".*/News/(?<newsid>[0-9a-fA-F]+)/.*\\.aspx", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
#endregion

        /// <summary>
        /// Rewrites the Path to make urls for KnowledgeBase TinyURL-ish
        /// </summary>
        private void UrlRewriter_BeginRequest(object sender, EventArgs e)
        {
            // The cast assumes the sender is always the HttpApplication that raised BeginRequest.
            HttpApplication context = sender as HttpApplication;
            string path = context.Request.Path;
            string pathToLower = path.ToLowerInvariant();

            // We only want to act on actualy aspx pages
            // note: If you have a wildcard mime-type mapping (e.g. *) in IIS then this will fire for everything
            // this could seriously hurt performance
            if (!pathToLower.EndsWith(".aspx"))
                return;

            // The most specific pattern goes first: "/KB/c5/x-p2.aspx" also matches rxCategory and
            // rxRoot, and trying those first would drop the page number.
            string replacement = rxCategoryWithPage.Replace(path, "~/Main/frmKBCategory.aspx?catid=${cat}&pi=${page}");
            
            // If the path doesn't match, we probably missed a rewrite (mispelled regex?), 
            // Show 404 wouldn't be the correct message? lets just keep going
            if (replacement.ToLowerInvariant() != pathToLower)
            {
                // Each branch returns right after rewriting, so at most one rewrite happens per
                // request.
                RewritePathWithParams(context, path, replacement);
                return;
            }

            // A Regex.Replace that finds no match returns the input unchanged, so a changed string
            // is the only signal that a pattern matched.
            replacement = rxCategory.Replace(path, "~/Main/frmKBCategory.aspx?catid=${cat}");
            if (replacement.ToLowerInvariant() != pathToLower)
            {
                RewritePathWithParams(context, path, replacement);
                return;
            }

            // "/KB/a12/title.aspx" becomes "~/Main/frmKBArticle.aspx?articleid=12".
            replacement = rxArticle.Replace(path, "~/Main/frmKBArticle.aspx?articleid=${art}");
            if (replacement.ToLowerInvariant() != pathToLower)
            {
                RewritePathWithParams(context, path, replacement);
                return;
            }

            // This must come before rxRoot, which would otherwise map "/KB/x-p3.aspx" to the
            // category page without pi=3.
            replacement = rxRootWithPage.Replace(path, "~/Main/frmKBCategory.aspx?pi=${page}");
            if (replacement.ToLowerInvariant() != pathToLower)
            {
                RewritePathWithParams(context, path, replacement);
                return;
            }

            replacement = rxRoot.Replace(path, "~/Main/frmKBCategory.aspx");
            if (replacement.ToLowerInvariant() != pathToLower)
            {
                RewritePathWithParams(context, path, replacement);
                return;
            }

            // The news id accepts hex digits, so it is passed through as text rather than parsed
            // as a number.
            replacement = rxNewsItem.Replace(path, "~/Main/frmNewsItem.aspx?NewsItemID=${newsid}");
            if (replacement.ToLowerInvariant() != pathToLower)
            {
                RewritePathWithParams(context, path, replacement);
                return;
            }

            // This is the catch-all for news and is tried last. A path that matches none of the
            // patterns is served unchanged.
            replacement = rxNewsRoot.Replace(path, "~/Main/frmNews.aspx");
            if (replacement.ToLowerInvariant() != pathToLower)
            {
                RewritePathWithParams(context, path, replacement);
                return;
            }
        }

        /// <summary>
        /// Method for rewriting a path to include params from the caller's querystring
        /// </summary>
        /// <param name="Application">The current http application</param>
        /// <param name="inputPath">The path for the current request as it would have appeared
        /// in the browser's url bar</param>
        /// <param name="newUrl">The new url to handle the requested path</param>
        private static void RewritePathWithParams(HttpApplication Application, string inputPath, string newUrl)
        {
            // Url.Query keeps its leading '?', or is empty when there is no query string.
            String parameters = Application.Request.Url.Query;

            // if the user supplied querystring parameters with the path, then we need to adjust
            // our formatting for the combined url.
            if (parameters.Length > 0 && newUrl.IndexOf('?') != -1 && parameters[0] == '?' && parameters.Length > 1)
                parameters = '&' + parameters.Substring(1);

            // add the original url to the items list
            Application.Context.Items.Add("HTTP_X_REWRITE_URL", inputPath);

            // rewrite the path using the supplied querystring parameters
            Application.Context.RewritePath(newUrl + parameters);
        }

        #region IHttpModule Members

        public void Dispose()
        {
        }

        #endregion
    }
}
