/*
 * Caches each brand's web custom actions for 300 seconds under a key made of the fixed prefix plus
 * the brand name. A miss is loaded under a lock with a second check, so concurrent misses load one
 * at a time. Each inserted key is recorded so ClearCache can remove them all.
 */
namespace BridaNix.HelperClasses.Caching
{
    using BridaNix.Data;
    using System;
    using System.Collections.Generic;
    using System.Web;

    public class WebCustomActionCache
    {
        private static readonly object locker = new object();
        private const int CACHE_SEC = 300;
        private const string cacheKey = "WebCustomActionCache.GetAll";
        /// <summary>
        /// Appended under the lock in GetAllInBrand and read by ClearCache.
        /// </summary>
        private static readonly List<string> cacheKeys = new List<string>();

        public static void ClearCache()
        {
            foreach (string key in cacheKeys)
            {
                System.Web.HttpRuntime.Cache.Remove(key);
            }
        }

        /// <summary>
        /// A null brand yields a new empty list that is not cached; otherwise callers receive the
        /// cached list instance.
        /// </summary>
        public static List<WebCustomActionEntity> GetAllInBrand(BrandEntity brand)
        {
            if (brand == null)
            {
                return new List<WebCustomActionEntity>();
            }
            List<WebCustomActionEntity> list = System.Web.HttpRuntime.Cache[cacheKey + brand.BrandName] as List<WebCustomActionEntity>;
            if (list == null)
            {
                lock (locker)
                {
                    list = System.Web.HttpRuntime.Cache[cacheKey + brand.BrandName] as List<WebCustomActionEntity>;
                    if (list == null)
                    {
                        list = WebCustomActionEntity.GetBrandedCustomActions(brand);
                        cacheKeys.Add(cacheKey + brand.BrandName);
                        System.Web.HttpRuntime.Cache.Insert(cacheKey + brand.BrandName, list, null, DateTime.UtcNow.AddSeconds(300.0), System.Web.Caching.Cache.NoSlidingExpiration);
                    }
                }
            }
            return list;
        }
    }
}
