using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Text.RegularExpressions;

namespace EvbeDex.Web.HttpHandlers
{
    /// <summary>
    /// Handler for a common js file, that can be reused on a site.
    /// </summary>
    public class CommonJSHandler : HttpHandlerBase
    {
        #region Constants
        public static string ProductVersionIndicator = "";
        #endregion

        #region Globals
        private Regex rxNoComments = new Regex(@"/\* [\s\S]*? \*/", RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);
        #endregion

        #region HttpHandlerBase Members

        public override bool RequiresAuthentication
        {
            get
            {
                return false;
            }
        }

        public override string ContentMimeType
        {
            get
            {
                return "text/javascript";
            }
        }

        #endregion

        #region Misc
        public static void RegisterCommonJSFile(System.Web.UI.MasterPage master)
        {
            if (master == null)
            {
                return;
            }

            RegisterCommonJSFile(master.Page, "");
        }

        public static void RegisterCommonJSFile(System.Web.UI.MasterPage master, string fileMask)
        {
            if (master == null)
            {
                return;
            }

            RegisterCommonJSFile(master.Page, fileMask);
        }

        public static void RegisterCommonJSFile(System.Web.UI.Page page)
        {
            RegisterCommonJSFile(page, "");
        }

        public static string GetCommonJSLink(Page page, string fileMask)
        {
            if (page == null || page.Header == null)
            {
                return null;
            }

            // The cache key joins mask and theme, so each mask/theme pair has its own change
            // marker; SetChangeGuid stores it under the same key.
            string guid = page.Cache["CommonJSHandler-changeguid" + fileMask + "-" + page.Theme] as string;
            if (string.IsNullOrEmpty(guid))
            {
                // No cache entry (server setup), calculate it now
                guid = SetChangeGuid(page, fileMask);
            }

            // The marker in the query string changes the URL whenever the scripts change. That
            // lets the one-year Public caching in SetResponseCachePolicy stay valid.
            return WebPath.VirtualAppPath + "App_Themes/" + page.Theme + "/Javascript/JavaScript.ashx?guid=" + guid + "&fileMask=" + fileMask;
        }

        /// <summary>
        /// Writes the script tags of jQuery and jQuery UI from the public CDN, then falls back to
        /// the site's own jQuery bundle when the CDN could not be reached.
        /// </summary>
        public static void GetJQueryCode(Page page, HtmlTextWriter output, string jQueryVersion, string jQueryUIVersion)
        {
            output.Write("<script type=\"text/javascript\" src=\"//ajax.googleapis.com/ajax/libs/jquery/{0}/jquery.min.js\"></script>", jQueryVersion);
            output.Write("<script type=\"text/javascript\" src=\"//ajax.googleapis.com/ajax/libs/jqueryui/{0}/jquery-ui.min.js\"></script>", jQueryUIVersion);
            output.Write("<script type=\"text/javascript\">window.jQuery || document.write('<script type=\"text/javascript\" src=\"{0}\"><\\/script>');</script>", GetCommonJSLink(page, "Specific/_jquery"));
        }

        public static string GetCommonJSLinkNoTheme(Page page, string fileMask)
        {
            if (page == null || page.Header == null)
            {
                return null;
            }

            string guid = page.Cache["CommonJSHandler-changeguid" + fileMask + "-" + page.Theme] as string;
            if (string.IsNullOrEmpty(guid))
            {
                // No cache entry (server setup), calculate it now
                guid = SetChangeGuid(page, fileMask);
            }

            return WebPath.VirtualAppPath + "JavaScript.ashx?guid=" + guid + "&fileMask=" + fileMask;
        }

        public static string GetCommonJSLinkNoGuid(Page page, string fileMask)
        {
            if (page == null || page.Header == null)
            {
                return null;
            }

            // Computing the marker still fills the cache entry, even though this link leaves it
            // out.
            string guid = page.Cache["CommonJSHandler-changeguid" + fileMask + "-" + page.Theme] as string;
            if (string.IsNullOrEmpty(guid))
            {
                // No cache entry (server setup), calculate it now
                guid = SetChangeGuid(page, fileMask);
            }

            return WebPath.VirtualAppPath + "JavaScript.ashx?fileMask=" + fileMask;
        }

        public static void RegisterCommonJSFile(System.Web.UI.Page page, string fileMask)
        {
            string link = GetCommonJSLink(page, fileMask);
            if (link == null)
            {
                return;
            }

            HtmlLink csslink = new HtmlLink();
            csslink.Href = link;
            // Added as a link element in the page header, not as a script tag.
            csslink.Attributes.Add("rel", "script");
            csslink.Attributes.Add("type", "text/javascript");
            page.Header.Controls.Add(csslink);
        }

        #endregion

        #region Page caching info

        /// <summary>
        /// Sets up a cache dependency on the folders containing the JavaScript files.
        /// If any file changes the cache will be removed.
        /// The guid will changing any time the cache is cleared.
        /// You must have the [ProductVersionIndicator] added to your Javascript folder(s)
        /// to help tell a change on one EvbeDex assembly release from another
        /// </summary>
        private static string SetChangeGuid(Page page, string fileMaskIn)
        {
            // Get the guid (hash-ish) of the last changed file in the folder
            // Since we only return the most recent to the page, if you edit
            // an old file, the guid won't change so it will use its cache
            long lastchangedfile = 0;

            try
            {
                string fileMask = fileMaskIn;
                // A mask may list several prefixes separated by ';'; each matches prefix*.js.
                string[] fileMaskSegments = fileMask.SplitAndTrim(';');
                foreach (string filemask in fileMaskSegments)
                {
                    DirectoryInfo dir = new DirectoryInfo(page.Server.MapPath("~/App_Data/Javascript/"));
                    FileInfo[] fi = dir.GetFiles(filemask + "*.js", SearchOption.TopDirectoryOnly);
                    foreach (FileInfo f in fi)
                    {
                        // Newest write time wins. Example: files with FILETIME 100 and 250 give
                        // 250, written as hex "FA".
                        long lastmodified = f.LastWriteTimeUtc.ToFileTimeUtc();
                        if (lastmodified > lastchangedfile)
                        {
                            lastchangedfile = lastmodified;
                        }
                    }

                    string findMaskTheme = Path.Combine(page.Server.MapPath("~/App_Themes/" + page.Theme + "/Javascript/"), filemask + "*.js");
                    dir = new DirectoryInfo(Path.GetDirectoryName(findMaskTheme));
                    if (dir.Exists)
                    {
                        fi = dir.GetFiles(Path.GetFileName(findMaskTheme), SearchOption.TopDirectoryOnly);
                        foreach (FileInfo f in fi)
                        {
                            long lastmodified = f.LastWriteTimeUtc.ToFileTimeUtc();
                            if (lastmodified > lastchangedfile)
                            {
                                lastchangedfile = lastmodified;
                            }
                        }
                    }
                }
            }
            catch
            {
                // Just ignore it... we just won't get guids or may have a dependency problem
            }

            // Get assembly version.
            string assemblyVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(4);

            string guidString = lastchangedfile.ToString("X") + "_" + assemblyVersion + "_" + ProductVersionIndicator;
            // With no file found (0), a random Guid is used instead, so each cache fill gives a
            // new URL.
            if (lastchangedfile == 0)
            {
                // Ensure unique guid for dev environment
                guidString = Guid.NewGuid().ToString("n") + "_" + assemblyVersion + "_" + ProductVersionIndicator;
            }

            // Set up page cache dependency so the guid updates if the file changes.
            System.Web.Caching.CacheDependency cd =
                new System.Web.Caching.CacheDependency(new string[] { page.Server.MapPath("~/App_Data/Javascript/"),
				page.Server.MapPath("~/App_Themes/" + page.Theme + "/Javascript/")});
            page.Cache.Insert("CommonJSHandler-changeguid" + fileMaskIn + "-" + page.Theme, guidString, cd);

            return guidString;
        }
        #endregion

        #region HttpHandlerBase Members

        public override void HandleRequest(HttpContext context)
        {
            context.Response.ContentType = ContentMimeType;
            // A link without the change marker keeps its URL when the scripts change, so its
            // response must not be kept for the year SetResponseCachePolicy allows.
            if (string.IsNullOrEmpty(context.Request.QueryString["guid"]))
            {
                context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            }
            Stream output = context.Response.OutputStream;
            StreamWriter sw = new StreamWriter(output, new UTF8Encoding(false));
            // The cache key is the full path plus query, so each guid and fileMask pair is cached
            // separately for 5 minutes, sliding, or until one of its files changes.
            string cachekey = "jscache_" + context.Request.Url.PathAndQuery;
            string cachefilecontent = context.Cache[cachekey] as string;

            // Is this file cached?  If so write it out
            if (!string.IsNullOrEmpty(cachefilecontent))
            {
                WriteJsFileContent(cachefilecontent, sw);
                sw.Flush();
                return;
            }

            // Write out the file
            StringBuilder sb = new StringBuilder();
            List<string> files = new List<string>();
            try
            {
                string fileMask = context.Request.QueryString["fileMask"];
                // With no fileMask in the query, the error goes to the catch and a not-found
                // response is sent.
                string[] fileMaskSegments = fileMask.SplitAndTrim(';');
                foreach (string filemask in fileMaskSegments)
                {
                    string baseFolder = Path.GetDirectoryName(context.Server.MapPath("~/App_Data/Javascript/"));
                    string pageFolder = baseFolder;
                    string findMask = filemask;
                    // Masks with a path part are resolved under App_Data/Javascript. Those that
                    // resolve outside it are skipped.
                    if (findMask.Contains("\\") || findMask.Contains("/"))
                    {
                        pageFolder = Path.GetDirectoryName(Path.Combine(pageFolder, findMask));
                        findMask = Path.GetFileName(findMask);
                        if (pageFolder == null || !IsInsideFolder(pageFolder, baseFolder))
                        {
                            continue;
                        }
                    }

                    DirectoryInfo dir = new DirectoryInfo(pageFolder);
                    FileInfo[] fi = dir.GetFiles(findMask + "*.js", SearchOption.TopDirectoryOnly);
                    foreach (FileInfo f in fi)
                    {
                        // The pattern "*.js" can also match longer extensions such as ".jsx", so
                        // the extension is checked exactly.
                        if (f.Extension.EqualsInvariant(".js"))
                        {
                            OutputJsFile(f.FullName, context, sb);
                            files.Add(f.FullName);
                        }
                    }

                    // Then search for the file in the local folder
                    pageFolder = Path.GetDirectoryName(context.Server.MapPath(context.Request.Url.LocalPath));
                    dir = new DirectoryInfo(pageFolder);
                    if (dir.Exists)
                    {
                        fi = dir.GetFiles(findMask + "*.js", SearchOption.TopDirectoryOnly);
                        foreach (FileInfo f in fi)
                        {
                            if (f.Extension.EqualsInvariant(".js"))
                            {
                                OutputJsFile(f.FullName, context, sb);
                                files.Add(f.FullName);
                            }
                        }
                    }
                }

                // Add final string version to cache, dropped when one of its files changes
                context.Cache.Insert(cachekey, sb.ToString(), new System.Web.Caching.CacheDependency(files.ToArray()),
                    System.Web.Caching.Cache.NoAbsoluteExpiration, new TimeSpan(0, 5, 0));

                WriteJsFileContent(sb.ToString(), sw);

            }
            catch
            {
                RespondFileNotFound(context);
            }
            finally
            {
                // The finally block flushes and closes the response stream on both success and
                // error paths.
                sw.Flush();
                sw.Close();
                output.Flush();
                output.Close();
            }
        }

        /// <summary>
        /// Returns true if the folder is the base folder or lies below it
        /// </summary>
        private static bool IsInsideFolder(string folder, string baseFolder)
        {
            string full = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // The separator is added before the prefix test so that "C:\a\Javascript2" does not
            // count as inside "C:\a\Javascript".
            return full.Equals(root, StringComparison.OrdinalIgnoreCase)
                || full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Writes a JS file to the http output
        /// </summary>
        private void WriteJsFileContent(string cacheContent, StreamWriter sw)
        {
            sw.Write(ReplaceVars(cacheContent));
        }

        /// <summary>
        /// Outputs a Javascript file
        /// </summary>
        /// <param name="filename">Filename to output</param>
        /// <param name="context">HttpContext</param>
        /// <param name="sb">Holds the output</param>
        private void OutputJsFile(string filename, HttpContext context, StringBuilder sb)
        {
            string cachedfile = context.Cache["CommonJSHandler-" + filename] as string;
            // Each file is preceded by a comment with its name, so the files can be found in the
            // combined output.
            sb.AppendFormat("\r\n/* {0} */\r\n", Path.GetFileName(filename));
            if (!string.IsNullOrEmpty(cachedfile))
            {
                // From Cache
                sb.Append(cachedfile);
            }
            else
            {
                // Not from Cache, so cache it now
                sb.Append(FormatJsToCache(filename, context));
            }
        }

        /// <summary>
        /// Replaces tokens or global variables
        /// </summary>
        private string ReplaceVars(string s)
        {
            return s;
        }

        /// <summary>
        /// Reads the JS file and saves it in the cache
        /// </summary>
        private string FormatJsToCache(string filename, HttpContext context)
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                // Get file contents
                sb.Append(File.ReadAllText(filename));
            }
            catch (Exception ex)
            {
                // A read error is written into the output as a JS comment and cached like normal
                // content until the file changes.
                sb.AppendFormat("/* \r\n{0}\r\n */\r\n", ex);
            }

            // Add to cache
            context.Cache.Insert("CommonJSHandler-" + filename, sb.ToString(),
				new System.Web.Caching.CacheDependency(filename));

            return sb.ToString();
        }

        public override bool ValidateParameters(HttpContext context)
        {
            return true;
        }

        public override void SetResponseCachePolicy(HttpCachePolicy cache)
        {
            cache.SetCacheability(HttpCacheability.Public);
            // This is safe only for links that carry a change marker in the URL; HandleRequest
            // turns caching off for a request without one.
            cache.SetExpires(DateTime.UtcNow.AddDays(365));
        }
        #endregion

    }
}
