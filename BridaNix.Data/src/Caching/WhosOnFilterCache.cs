/*
 * Serves who's-on filters from one cache entry, filled by WhosOnFilterEntity.GetAll on a miss. The
 * ID dictionary, single lookups and brand filters are all derived from that list on each call.
 */
using System.Collections.Generic;
using System.Linq;

namespace BridaNix.Data.Caching
{
    public static class WhosOnFilterCache
    {
        private const string cachekey = "Data.Caching.WhosOnFilterCache";

        public static void Clear()
        {
            CacheObject.ClearStartingWith(cachekey);
        }

        public static Dictionary<int, WhosOnFilterEntity> GetDictionary()
        {
            var all = new Dictionary<int, WhosOnFilterEntity>();
            foreach (var item in GetAll())
            {
                // A repeated FilterID keeps the last item in list order.
                all[item.FilterID] = item;
            }

            return all;
        }

        public static List<WhosOnFilterEntity> GetAll()
        {
            var all = CacheObject.Get(cachekey) as List<WhosOnFilterEntity>;
            if (all == null)
            {
                all = WhosOnFilterEntity.GetAll();
                CacheObject.Add(cachekey, all, 300);
            }

            return all;
        }

        public static WhosOnFilterEntity Get(int id)
        {
            // Returns null when no filter has this ID.
            return GetDictionary().GetValueOrDefault(id);
        }

        public static List<WhosOnFilterEntity> GetByNoBrand()
        {
            return GetAll().Where(p => !p.BrandID.HasValue).ToList();
        }

        public static List<WhosOnFilterEntity> GetByBrandID(int brandID)
        {
            // A null BrandID counts as 0, so GetByBrandID(0) returns both unbranded filters and
            // those with BrandID 0.
            return GetAll().Where(p => p.BrandID.GetValueOrDefault() == brandID).ToList();
        }
    }
}
