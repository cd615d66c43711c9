using System.Collections.Generic;

namespace BridaNix.Data.Caching
{
    /// <summary>
    /// Helper for caching translatable string data
    /// </summary>
    public static class TranslatableStringCache
    {
        private const string cachekey = "Data.Caching.TranslatableStringCache";

        /// <summary>
        /// Properly clears the cached translatable strings
        /// </summary>
        public static void Clear()
        {
            // Removes only the exact key, unlike the other caches, which clear by prefix.
            CacheObject.Clear(cachekey);
        }

        private static List<TranslatableStringEntity> GetFromCache()
        {
            var list = CacheObject.Get(cachekey) as List<TranslatableStringEntity>;
            if (list == null)
            {
                // Loaded once and kept for 300 seconds; every caller shares the same cached list
                // instance.
                list = TranslatableStringEntity.GetAll("TranslatableString");
                CacheObject.Add(cachekey, list, 300);
            }

            return list;
        }

        /// <summary>
        /// Gets all translatable strings
        /// </summary>
        /// <returns>A list of TranslatableStrings</returns>
        public static List<TranslatableStringEntity> GetAll()
        {
            return GetFromCache();
        }
    }

}
