/*
 * Gives knowledge base cache entries a shared dependency. EnsureExists puts a counter value under
 * each root key when it is missing, CacheDependencyToUse returns a dependency on those keys, and
 * ClearAll overwrites them with new values, which evicts every dependent entry. Root keys expire
 * after five minutes, taking their dependents with them.
 */
namespace BridaNix.HelperClasses.Caching
{
    using System;
    using System.Web;
    using System.Web.Caching;
    using System.Web.UI;

    public class KBCache
    {
        private const int MinutesToCache = 5;
        private static volatile int CacheVal;
        public static string[] RootCacheKeyForKB = new string[] { "{E716B303-41C3-4fd9-9C52-0626A4A49FD8}" };

        public static CacheDependency CacheDependencyToUse
        {
            get
            {
                EnsureExists();
                return new CacheDependency(null, RootCacheKeyForKB);
            }
        }

        public static void ClearAll()
        {
            foreach (string key in RootCacheKeyForKB)
            {
                HttpRuntime.Cache.Insert(key, CacheVal++, null, DateTime.UtcNow.AddMinutes(MinutesToCache), Cache.NoSlidingExpiration);
            }
        }

        public static void EnsureExists()
        {
            foreach (string key in RootCacheKeyForKB)
            {
                if (HttpRuntime.Cache[key] == null)
                {
                    HttpRuntime.Cache.Insert(key, CacheVal++, null, DateTime.UtcNow.AddMinutes(MinutesToCache), Cache.NoSlidingExpiration);
                }
            }
        }
    }
}
