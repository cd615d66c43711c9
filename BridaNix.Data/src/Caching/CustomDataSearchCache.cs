/*
 * Keeps custom data search records in a shared cache. GetAll reloads them on a cache miss,
 * GetDictionary indexes them by CustomDataSearchID, and Get picks out one ID. Clear drops every
 * key starting with cachekey so the next read reloads.
 */
using System.Collections.Generic;
using System.Linq;

namespace BridaNix.Data.Caching
{
    public static class CustomDataSearchCache
    {
        private const string cachekey = "Data.Caching.CustomDataSearchCache";

        /// <summary>
        /// Clear object from cache
        /// </summary>
        public static void Clear()
        {
            CacheObject.ClearStartingWith(cachekey);
        }  

        public static Dictionary<int, CustomDataSearchEntity> GetDictionary()
        {
            var results = new Dictionary<int, CustomDataSearchEntity>();

            foreach (var result in GetAll())
            {
                // If two records share an ID, the one later in the list wins and nothing is
                // thrown.
                results[result.CustomDataSearchID] = result;
            }
            return results;
        }

        public static List<CustomDataSearchEntity> GetAll()
        {
            var result = CacheObject.Get(cachekey) as List<CustomDataSearchEntity>;

            if (result == null)
            {
                // Refills only when the cache holds no list of this type under the key.
                result = CustomDataSearchEntity.GetAll("DisplayName");
                CacheObject.Add(cachekey, result, 300);
            }

            return result;
        }

        public static CustomDataSearchEntity Get(int id)
        {
            return GetDictionary().GetValueOrDefault(id);
        }
    }
}
