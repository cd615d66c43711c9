/*
 * Keeps custom data field records in a shared cache. GetAll loads the list on a cache miss and
 * stores it. GetDictionary indexes that list by CustomFieldID, and Get looks up one ID. Clear
 * drops the entry so the next read reloads it.
 */
using System.Collections.Generic;
using System.Linq;

namespace BridaNix.Data.Caching
{
    public static class CustomDataFieldCache
    {
        private const string cachekey = "Data.Caching.CustomDataFieldCache";

        /// <summary>
        /// Clear object from cache
        /// </summary>
        public static void Clear()
        {
            CacheObject.ClearStartingWith(cachekey);
        }  

        public static Dictionary<int, CustomDataFieldEntity> GetDictionary()
        {
            var results = new Dictionary<int, CustomDataFieldEntity>();

            foreach (var result in GetAll())
            {
                // Indexer assignment rather than Add, so a duplicate ID keeps the later record
                // instead of throwing.
                results[result.CustomFieldID] = result;
            }
            return results;
        }

        public static List<CustomDataFieldEntity> GetAll()
        {
            var result = CacheObject.Get(cachekey) as List<CustomDataFieldEntity>;

            if (result == null)
            {
                result = CustomDataFieldEntity.GetAll("DisplayName");
                CacheObject.Add(cachekey, result, 300);
            }

            return result;
        }

        public static CustomDataFieldEntity Get(int id)
        {
            // Rebuilds the dictionary on every call, and an unknown ID yields the default value.
            return GetDictionary().GetValueOrDefault(id);
        }
    }
}
