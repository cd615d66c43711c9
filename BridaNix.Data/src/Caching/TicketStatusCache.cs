/*
 * Serves ticket statuses from a shared cache entry. When the entry is missing, it loads them from
 * the database ordered by SortOrder then TicketStatusID and stores them with a lifetime of 300.
 */
using System.Collections.Generic;

namespace BridaNix.Data.Caching
{
    public static class TicketStatusCache
    {
        const string cachekey = "Data.Caching.TicketStatusCache";
        public static void Clear()
        {
            CacheObject.ClearStartingWith(cachekey);
        }
        public static Dictionary<int, TicketStatusEntity> GetDictionary()
        {
            Dictionary<int, TicketStatusEntity> ret = new Dictionary<int, TicketStatusEntity>();
            foreach (var level in GetAll())
                ret[level.TicketStatusID] = level;
            return ret;
        }
        public static List<TicketStatusEntity> GetAll()
        {
            List<TicketStatusEntity> ret = CacheObject.Get(cachekey) as List<TicketStatusEntity>;
            if (ret == null)
            {
                ret = new List<TicketStatusEntity>(TicketStatusEntity.GetAll("SortOrder, TicketStatusID"));
                CacheObject.Add(cachekey, ret, 300);
            }
            return ret;
        }
        /// <summary>
        /// Builds a fresh dictionary from the cached list on every lookup and returns null for an
        /// unknown ID.
        /// </summary>
        public static TicketStatusEntity Get(int id)
        {
            TicketStatusEntity ret = null;
            GetDictionary().TryGetValue(id, out ret);
            return ret;
        }
    }
}
