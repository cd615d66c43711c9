/*
 * Serves ticket priorities from one shared cache entry, loading them from the database in
 * descending SortOrder and then TicketPriorityID order on a miss. The ID dictionary and single
 * lookups are rebuilt from that list on every call.
 */
using System.Collections.Generic;

namespace BridaNix.Data.Caching
{
	public static class TicketPriorityCache
	{
		private const string cachekey = "Data.Caching.TicketPriorityCache";
		
		public static void Clear()
		{
			// Removes every cache key that begins with this prefix.
			CacheObject.ClearStartingWith(cachekey);
		}

		public static Dictionary<int, TicketPriorityEntity> GetDictionary()
		{
			var all = new Dictionary<int, TicketPriorityEntity>();
			foreach (var item in GetAll())
			{
				all[item.TicketPriorityID] = item;
			}

			return all;
		}

		public static List<TicketPriorityEntity> GetAll()
		{
			var all = CacheObject.Get(cachekey) as List<TicketPriorityEntity>;
			if (all == null)
			{
				all = new List<TicketPriorityEntity>(TicketPriorityEntity.GetAll("SortOrder desc, TicketPriorityID"));
				CacheObject.Add(cachekey, all, 300);
			}

			return all;
		}

		public static TicketPriorityEntity Get(int id)
		{
			TicketPriorityEntity entity;
			// entity stays null when no priority has this ID.
			GetDictionary().TryGetValue(id, out entity);
			return entity;
		}
	}
}
