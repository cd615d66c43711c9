using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web.SessionState;
using System.Web.Caching;
using System.Threading;
using EvbeDex.Common;
using EvbeDex.Web;
using EvbeDex.Web.HttpHandlers;
using BridaNix.Data;
using static BridaNix.Data.Strings;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.HelperClasses.Translation;
using BridaNix.HelperClasses.Chat;
using BridaNix.HelperClasses.HTTPHandlers;

namespace BridaNix.MRS.HelperClasses.HTTPHandlers
{
    public class ChatScriptingHandler : HttpHandlerBase,IReadOnlySessionState, IRequiresSessionState
    {
        /// <summary>
        /// Served in place of the script when refresh is nonzero; the page's checking script can
        /// tell the two states apart by the image height, 1 for online and 2 for offline.
        /// </summary>
        const int GifHeight_Offline = 2;
        const int GifHeight_Online = 1;
        /// <summary>
        /// Every per-variant cache entry depends on this key, so removing it evicts all cached
        /// scripts and images at once.
        /// </summary>
        const string PrimaryCacheKey = "BridaNix.MRS.HelperClasses.HTTPHandlers.ChatScriptingHandler_Base";

        #region "Initialization"

        /// <summary>
        /// Gets the content type of the response to the request.
        /// </summary>
        public override string ContentMimeType { get { return "text/javascript"; } }

        /// <summary>
        /// Gets the ID of the instance the chat icon
        /// </summary>
        static string InstanceID
        {
            get
            {
                // Used when the request carries no "id", so every page without one shares this
                // instance's cache entries and element IDs.
                string id = "45FD8CD53F3240f285B311A81AC6F844";
                if (System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.Request["id"] != null)
                {
                    id = System.Web.HttpContext.Current.Request["id"];
                }
                // The value goes into element IDs, script strings and cache keys, so it is
                // URL-encoded and then escaped before use.
                return TextHelper.EscapeString(System.Web.HttpUtility.UrlEncode(id));
            }
        }

        /// <summary>
        /// Gets the ID of the chat icon
        /// </summary>
        static string ImageID { get { return "img" + InstanceID; } }

        /// <summary>
        /// Gets the ID of the chat icon link
        /// </summary>
        static string AID { get { return "a" + InstanceID; } }

        /// <summary>
        /// Gets a value If true a username and password is required for access to this handler. If false, the system may or may not provide access based on IPs and other restrictions
        /// </summary>
        public override bool RequiresAuthentication { get { return false; } }
        #endregion

        /// <summary>
        /// Handles the request for a .Chat/ChatScript.aspx file
        /// </summary>
        /// <param name="context">The context of the web request</param>
        public override void HandleRequest(HttpContext context)
        {
            // When scripting is disabled the response is left empty, with the content type not yet
            // changed from the default.
            if (!GlobalSettings.GetAppSetting("EnableLiveChatScripting", true))
            {
                return;
            }

            #region "Input Parameters"
            int config;
            // A missing or unparsable value leaves config at 0, which means no custom image
            // configuration.
            Int32.TryParse(context.Request["config"], out config);

            int refresh;
            // A missing or unparsable value leaves refresh at 0, which selects the script output;
            // any other value selects the status image.
            Int32.TryParse(context.Request["refresh"], out refresh);
            #endregion

            context.Response.ContentType = (refresh == 0) ? "text/javascript" : "image/gif";

            if (refresh == 0)
            {
                context.Response.ContentEncoding = Encoding.UTF8;
            }

            System.IO.Stream stream = context.Response.OutputStream;
            try
            {
                // The cache entry is written straight to the response; callers must not modify the
                // returned array because other requests share it.
                byte[] bytes = LoadFromCache(context, config, refresh);

                stream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception ex)
            {
                // Errors are reported rather than rethrown, so the visitor gets an empty or
                // partial response instead of an error page.
                ProblemHandler.ReportProblem(ex, "Problem in ChatScriptingHandler", true, false);
            }
            finally
            {
                // The stream is closed even after a failure, so nothing else can be written to
                // this response afterwards.
                stream.Flush();
                stream.Close();
            }
        }

        static readonly object locker = new object();

        /// <summary>
        /// Simply resets our status cache to force the next check to not hit cache and instead to refresh. 
        /// This is how we "force" our entry to refresh more often than the current cache interval
        /// </summary>
        public static void ResetChatStatusCache()
        {
            // This also evicts every entry inserted with a dependency on this key, so the next
            // request recomputes agent availability.
            System.Web.HttpRuntime.Cache.Remove(PrimaryCacheKey);
        }

        /// <summary>
        /// Caches the script and visibility layer content
        /// This is double-checked with a lock to allow for other threads to use the old copy while one thread updates the cache
        /// </summary>
        static byte[] LoadFromCache(HttpContext context, int config, int refresh)
        {
            // We encode the unique HTTP address upon caching to ensure that HTTPS vs. non
            // and domain changes will result in appropriate links
            string cacheKey = String.Format("BridaNix.MRS.HelperClasses.HTTPHandlers.ChatScriptingHandler_I{3}_C{0}_R{1}_{2}_{4}_T{5}",
                config, 
                refresh, 
                context.Request.IsSecureConnection, 
                ChatScriptingHandler.InstanceID,
                context.Request.Url.Host + ":" + context.Request.Url.Port,
                refresh == 0 && IsNewTicketAvailable());

            // Do our initial check
            byte[] cachedContent = HttpRuntime.Cache[cacheKey] as byte[];

            // The first check runs without the lock, so readers are never blocked while an entry
            // is valid.
            if (cachedContent == null)
            {
                lock (locker) // Lock the thread while we check again
                {
                    // Do our second check
                    cachedContent = HttpRuntime.Cache[cacheKey] as byte[];

                    // The second check stops threads that were waiting on the lock from rebuilding
                    // an entry another thread has just filled.
                    if (cachedContent == null)
                    {
                        // If we are here we don't have a cache entry, so we will fill one in
                        cachedContent = RefreshCacheEntry(context, config, refresh);

                        // Add this key to our cache to allow Cache Dependency to work
                        HttpRuntime.Cache.Insert(PrimaryCacheKey, "placeholder"); // Key needs a dependency!
                        // This is like a callback for resetting the cache.  Any time this key is removed we'll remove the other key as well
                        CacheDependency dependency = new CacheDependency(null, new[] { PrimaryCacheKey });

                        // Finally, The key is inserted and will be refreshed in 10 seconds
                        // NOTE: the "refresh" is different size images so we can't have a single cache loaded for both and NOT the ID of the IMG to turn chat on or off
                        HttpRuntime.Cache.Insert(cacheKey, cachedContent, dependency, DateTime.UtcNow.AddSeconds(10), System.Web.Caching.Cache.NoSlidingExpiration);
                    }
                }
            }
            return cachedContent;
        }

        /// <summary>
        /// Determines if someone is available to chat, and creates either a script tag or a 1x1 gif for IE to make the determintation
        /// </summary>
        static byte[] RefreshCacheEntry(HttpContext context, int config, int refresh)
        {
            // Determine if any agent is available to connect to the system
            bool isOnline = false;
            try
            {
                BrandEntity brand = BrandCache.GetCurrentBrandFromContext(context);
                // Online means at least one agent is available for this configuration in the
                // current brand.
                isOnline = ChatAssignments.GetAvailableAgentCountForChatImageConfig(config, brand) > 0;

            }
            catch (Exception ex)
            {
                // If the check fails, isOnline stays false and the offline variant is cached for
                // the normal interval.
                ProblemHandler.ReportProblem(ex, "Error Happened While Determining if Chat is online", true, false);
            }

            if (refresh == 0)
            {
                return GetScriptBytes(context, config, isOnline);

            }

            int refreshHeight = (isOnline ? GifHeight_Online : GifHeight_Offline);
            // The cached image bytes come from a shared source and are the same for every visitor.
            return GifSignalImages.GetSignalImage(refreshHeight);

        }

        /// <summary>
        /// Returns the script bytes based on the config and whether or not if online scripting is enabled.
        /// </summary>
        /// <param name="context">HTTP context</param>
        /// <param name="config">Chat image configuration</param>
        /// <param name="IsOnline">Is online</param>
        /// <returns>Byte array of the Chat script text</returns>
        static byte[] GetScriptBytes(HttpContext context, int config, bool IsOnline)
        {
            StringBuilder js = new StringBuilder();

            // All generated links and image paths are absolute, built on the configured site path
            // rather than the request host.
            string fullWebPath = GlobalSettings.Settings.FullWebPath;

            string theAddress = fullWebPath;

            string onlineChatImage = null;
            string offlineChatImage = null;
            string onlineText = null;
            string offlineText = null;

            ChatImageConfigEntity cfg = null;

            // Config 0 skips the lookup, and every setting then falls back to the defaults below.
            if (config != 0)
            {
                cfg = ChatImageConfigEntity.Get(config);
            }
            if (cfg != null)
            {
                onlineChatImage = cfg.OnlineImageHref;
                offlineChatImage = cfg.OfflineImageHref;
                // Custom texts go through translation; the built-in fallbacks below are already
                // localized strings.
                onlineText = TranslationHelper.GetTranslation(cfg.OnlineText);
                offlineText = TranslationHelper.GetTranslation(cfg.OfflineText);
            }

            // IF no images provided, get default ones and initialize texts to default
            if (onlineChatImage.IsNullOrEmpty())
            {
                // The theme comes from the current visitor, but the result is cached and shared,
                // so whoever misses the cache first sets the skin for everyone else.
                onlineChatImage = theAddress + "App_Themes/" + UserHelper.SelectedSkin + "/Images/Customer/LiveChatOnline.png";
            }

            if (offlineChatImage.IsNullOrEmpty())
            {
                offlineChatImage = theAddress + "App_Themes/" + UserHelper.SelectedSkin + "/Images/Customer/LiveChatOffline.png";
            }

            if (onlineText.IsNullOrEmpty())
            {
                onlineText = GlobalStrings.LiveChatOnline;
            }

            if (offlineText.IsNullOrEmpty())
            {
                offlineText = GlobalStrings.LiveChatOffline;
            }

            // Determine if we can display our classNames for the links
            string onClassTag = (cfg == null || string.IsNullOrEmpty(cfg.OnlineCssTag)) ? "" : " class='" + cfg.OnlineCssTag + "'";
            // The CSS class is inserted without encoding, so it must not contain quotes.
            string offClassTag = (cfg == null || string.IsNullOrEmpty(cfg.OfflineCssTag)) ? "" : " class='" + cfg.OfflineCssTag + "'";
            
            // First, we write out the image showing chat is online or offline with the proper links and spots
            // then we have to write our basic (using document.write()) image to both of those sections to allow
            // for its refresh to be able to hide and show one of these elements, so we give them appropriate names and do this silly write twice
            string onUrl = cfg == null || string.IsNullOrEmpty(cfg.OnlineUrl) ? String.Format("{0}Chat/frmClientPreChat.aspx?config={1}", theAddress, config) : cfg.OnlineUrl;

            #region "Script Output"
            // A hidden image loads the refresh=1 variant, which the page's checking script uses to
            // read the current status from the image height.
            js.AppendFormat("document.write(\"<img style='position:absolute;top:0px;left:0px;z-index:-9999;visibility:hidden;' \tid='detect{0}' src='{1}ChatScript.ashx?config={2}&refresh=1' />\");",
                InstanceID, theAddress, config);


            // Both the online and offline elements are written out every time; the one that does
            // not match the current state gets display:none, so the page can switch between them
            // without reloading.
            js.AppendFormat("document.write(\"<a {3} id='{2}on' href='{5}' target='_blank'{6} title='{0}'\tonClick=\\\"newWindow = window.open('{5}', 'LiveChat{4}', \t\t'toolbar=0,scrollbars=1,location=0,statusbar=0,menubar=0,resizable=1,width=500,height=480'); \t\tif (newWindow) {{ newWindow.focus(); newWindow.opener=window; }} return false;\\\">\t{1}</a>\");",
                 (HttpUtility.HtmlAttributeEncode(onlineText)),
                 GetOnlineContent(cfg, onlineText, onlineChatImage),
                 AID, (IsOnline ? "" : "style='display:none'"), config, onUrl, onClassTag);
            #endregion

            // This is used to show off-line chat - We have 3 cases here that depend on persisting the settings and established configurations
            // 1. Offline A Tag - Link for the href and specifying a text link or image link
            // 2. Ticket - Basic page Link for submitting a ticket
            // 3. No Ticket - Basic span for decreasing the suggestion twords doing such.
            #region "Off-line Chat Script Output"

            // Check for a custom Offline Configuration
            if (cfg != null && cfg.OfflineUrl.HasValue())
            {
                // Written before the fixed target='_blank', so a configured target appears first
                // in the markup.
                string offlineTarget=cfg.OfflineTarget;
                if (offlineTarget.HasValue())
                {
                    offlineTarget = " target='"+offlineTarget+"' ";
                }

                js.AppendFormat("document.write(\"<a {5} {4} id='{3}off' href='{0}' target='_blank' title='{1}'{6}>\t{2}</a>\");", 
				cfg.OfflineUrl,
                HttpUtility.HtmlAttributeEncode(offlineText),
                GetOfflineContent(cfg, offlineText, offlineChatImage,false),
                AID,
                (IsOnline ? "style='display:none'" : ""),
                offlineTarget,
                offClassTag
                );
            } // they have access to submit tickets - if not, this is our span
            else if (IsNewTicketAvailable())
            {
                // Here the offline text is encoded twice: once when passed in and again inside
                // GetOfflineContent.
                js.AppendFormat("document.write(\"<a {4} id='{3}off' href='{0}Main/frmNewTicket.aspx' target='_blank' title='{1}'{5}>\t{2}</a>\");", fullWebPath,
                HttpUtility.HtmlAttributeEncode(offlineText),
                GetOfflineContent(cfg, HttpUtility.HtmlAttributeEncode(offlineText), offlineChatImage,false),
                AID,
                (IsOnline ? "style='display:none'" : ""),
                offClassTag
                );
            }

            else
            {
                // This span has no link and is used when the visitor cannot submit tickets.
                js.AppendFormat("document.write(\"<span {2} id='{1}off'{3}>\t{0}</span>\");", GetOfflineContent(cfg, HttpUtility.HtmlAttributeEncode(offlineText), offlineChatImage,true),
                AID, (IsOnline ? "style='display:none'" : ""),offClassTag
                );
            }
            #endregion

            // This will refresh the image to check again for chat availability
            js.AppendFormat(@"checkRefreshTime('{0}','{1}','{2}',{3});", theAddress, InstanceID, config, (cfg == null) ? 20 : cfg.RefreshSeconds);

            // Finally, we dont specify the encoding so all we need to do is output the bytes, this was just encoded as UTF-8 in key areas above if needed
            return Encoding.UTF8.GetBytes(js.ToString());
        }

        /// <summary>
        /// Gets the online content
        /// </summary>
        /// <param name="cfg">ChatImageConfigEntity</param>
        /// <param name="onlineText">Text for tooltip</param>
        /// <param name="chatImage">Image path</param>
        /// <returns>String of HTML content</returns>
        static string GetOnlineContent(ChatImageConfigEntity cfg, string onlineText, string chatImage)
        {
            // The image element's ID uses ImageID with an "on" suffix, separate from the link's
            // AID with the same suffix.
            return String.Format((cfg != null && cfg.OnlineIsPlainText) ?
                                    "{2}" : // If we are in Plain Text mode, just write out the online text
                                    "<img id='{0}on' alt='{2}' title='{2}' src='{1}' border='0'>",  // Otherwise, use the image and tooltip
                                    ImageID, chatImage, HttpUtility.HtmlAttributeEncode(onlineText));
        }

        /// <summary>
        /// Gets the offline content
        /// </summary>
        /// <param name="cfg">ChatImageConfigEntity</param>
        /// <param name="offlineText">Text for tooltip</param>
        /// <param name="chatImageOffline">Image path</param>
        /// <returns>String of HTML content</returns>
        static string GetOfflineContent(ChatImageConfigEntity cfg, string offlineText, string chatImageOffline, bool isBasic)
        {
            // Plain text mode takes priority over the isBasic choice.
            if (cfg != null && cfg.OfflineIsPlainText)
            {
                return HttpUtility.HtmlAttributeEncode(offlineText);
            } // If we are in Plain Text mode, just write out the offline text
            if (!isBasic)
            {
                return String.Format("<img id='{2}off' alt='{1}' title='{1}' src='{0}' style='border: 0px;' />",
                                            chatImageOffline, HttpUtility.HtmlAttributeEncode(offlineText), ImageID);
            }
            // The basic image has no alt or title, because its span has no link to describe.
            return String.Format("<img id='{1}off' src='{0}' style='border: 0px;' />", chatImageOffline, ImageID);
        }

        /// <summary>
        /// Gets if the new ticket is available to show off-line chat related links
        /// </summary>
        /// <returns>Boolean If the new ticket is available</returns>
        static bool IsNewTicketAvailable()
        {
            bool hasTicketPermission = (UserHelper.PortalUser.HasPermissionType(GlobalSettings.Settings.DB_WebSupportNewTicketRestriction));
            // Both the permission and at least one department open to submission are required;
            // this depends on the current visitor, so its result is part of the script's cache key.
            return (hasTicketPermission && DepartmentUtilities.GetDeptsForUserTicketSubmission(UserHelper.PortalUser, BrandCache.GetCurrentBrandFromContext(System.Web.HttpContext.Current).BrandID).Count > 0);
        }

        /// <summary>
        /// Validates a list of parameters passed to the HttpHandler.  By default it returns true
        /// </summary>
        ///<param name="context">The context of the web request</param>
        public override bool ValidateParameters(HttpContext context)
        {
            // All parameters are accepted; bad values fall back to zero when parsed.
            return true;
        }

        /// <summary>
        /// Sets the cache policy of the response
        /// </summary>
        /// <param name="cache">HttpCachePolicy</param>
        public override void SetResponseCachePolicy(System.Web.HttpCachePolicy cache)
        {
            // Browsers must not cache the response, because the status changes; caching happens
            // only on the server for 10 seconds.
            cache.SetCacheability(HttpCacheability.NoCache);
        }
    }
}
