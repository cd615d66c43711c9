/*
 * Keeps all UserAgentEntity rows in HttpRuntime.Cache, as a list and as a dictionary keyed by each
 * entity's ToString. Each cached entry has an absolute expiry one hour after it was built.
 * GetOrInsert parses a raw user-agent string, looks up its key and, when it is missing, saves a
 * new entity and adds it to both cached collections. GetByID scans the list linearly. The
 * dictionary is built from whatever list GetList returns.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Caching;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.CustomerData;

namespace BridaNix.HelperClasses.Caching
{
    public class UserAgentCache
    {
        /// <summary>
        /// Absolute lifetime in seconds for both cache entries; reads do not extend it.
        /// </summary>
        private const int CACHE_SEC = 3600;
        /// <summary>
        /// Serializes the lookup and insert so that concurrent requests with the same agent do not
        /// both save a new row.
        /// </summary>
        private static readonly object insertLock = new object();

        public static UserAgentEntity GetByID(int UserAgentID)
        {
            foreach (UserAgentEntity ua in GetList())
                if (ua.UserAgentID == UserAgentID)
                    return ua;
            return null;
        }

        public static UserAgentEntity GetOrInsert(string UserAgentString)
        {
            UserAgentInfo uai = MasterUserAgentList.instance.GetUserAgentInfo(UserAgentString);
            if (uai == null)
                return null;

            // The key uses an empty platform version and a not-mobile flag, matching the values
            // set on a new entity below.
            string agentKey = UserAgentEntity.GetUserAgentInfoString(uai.browser, uai.browserversion, uai.platform, "", uai.isSpider, false);

            UserAgentEntity ua;
            lock (insertLock)
            {
                ua = GetDictionary().GetValueOrDefault(agentKey);
                if (ua == null)
                {
                    ua = new UserAgentEntity();
                    ua.BrowserName = uai.browser;
                    ua.BrowserVersion = uai.browserversion;
                    ua.PlatformName = uai.platform;
                    ua.PlatformVersion = "";
                    ua.IsBot = uai.isSpider;
                    ua.IsMobileDevice = false;
                    ua.Save();

                    // The new entity is added in place to both cached collections, so later calls
                    // find it without reloading from the database.
                    GetDictionary()[agentKey] = ua;
                    GetList().Add(ua);
                }
            }

            return ua;
        }

        public static Dictionary<string, UserAgentEntity> GetDictionary()
        {
            var cacheKey = String.Format("UserAgentCache.GetDictionary");

            // Find in the cache
            var dict = HttpRuntime.Cache[cacheKey] as Dictionary<string, UserAgentEntity>;

            if (dict == null)
            {
                // Keys compare without regard to case, so "Chrome" and "chrome" refer to the same
                // entry.
                dict = new Dictionary<string, UserAgentEntity>(StringComparer.InvariantCultureIgnoreCase);
                foreach (var e in GetList())
                    dict[e.ToString()] = e;

                HttpRuntime.Cache.Insert(cacheKey, dict, null, DateTime.UtcNow.AddSeconds(CACHE_SEC), Cache.NoSlidingExpiration);
            }

            return dict;
        }

        public static List<UserAgentEntity> GetList()
        {
            var cacheKey = String.Format("UserAgentCache.GetList");

            // Find in the cache
            var eList = HttpRuntime.Cache[cacheKey] as List<UserAgentEntity>;

            if (eList == null)
            {
                // Copies the result of GetAll into a new list, so later Add calls change only the
                // cached copy.
                eList = new List<UserAgentEntity>(UserAgentEntityBase.GetAll());
                HttpRuntime.Cache.Insert(cacheKey, eList, null, DateTime.UtcNow.AddSeconds(CACHE_SEC), Cache.NoSlidingExpiration);
            }

            return eList;
        }
    }
}
