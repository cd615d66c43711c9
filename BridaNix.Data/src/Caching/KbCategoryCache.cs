/*
 * Caches every knowledge-base category as one list in CacheObject, loading it from
 * KbCategoryEntity.GetAll on a miss, with a lifetime argument of 300. The dictionary and
 * single-item lookups are both built from that cached list.
 */
using System.Collections.Generic;

namespace BridaNix.Data.Caching
{
    public static class KbCategoryCache
    {
        private const string cachekey = "Data.Caching.KbCategoryCache";

        public static void Clear()
        {
            CacheObject.ClearStartingWith(cachekey);
        }

        /// <summary>
        /// A new dictionary is built on each call; if two entities share a KbCategoryID, the
        /// indexer assignment lets the later one overwrite the earlier.
        /// </summary>
        public static Dictionary<int, KbCategoryEntity> GetDictionary()
        {
            var retVal = new Dictionary<int, KbCategoryEntity>();
            foreach (var entity in GetAll())
            {
                retVal[entity.KbCategoryID] = entity;
            }
            return retVal;
        }

        public static List<KbCategoryEntity> GetAll()
        {
            var retVal = CacheObject.Get(cachekey) as List<KbCategoryEntity>;
            if (retVal == null)
            {
                retVal = KbCategoryEntity.GetAll();
                CacheObject.Add(cachekey, retVal, 300);
            }
            return retVal;
        }

        public static KbCategoryEntity Get(int id)
        {
            // Each lookup rebuilds the whole dictionary, and an absent ID returns null, the
            // default for a reference type.
            return GetDictionary().GetValueOrDefault(id);
        }
    }
}
