/*
 * Keeps every filter condition in one cached list and answers lookups by id or by filter from it.
 * GetAll loads the list from WhosOnFilterConditionEntity when the cache misses. GetDictionary and
 * GetByFilterID rebuild their results from that list on each call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace BridaNix.Data.Caching
{
	public static class WhosOnFilterConditionCache
	{
		private const string cachekey = "Data.Caching.WhosOnFilterConditionCache";
		
		public static void Clear()
		{
			CacheObject.ClearStartingWith(cachekey);
		}

		public static Dictionary<int, WhosOnFilterConditionEntity> GetDictionary()
		{
			var list = new Dictionary<int, WhosOnFilterConditionEntity>();

			foreach (var item in GetAll())
			{
				// Assigning through the indexer means a duplicate ConditionID keeps the later item
				// instead of throwing.
				list[item.ConditionID] = item;
			}
			
			return list;
		}

		public static List<WhosOnFilterConditionEntity> GetAll()
		{
			var list = CacheObject.Get(cachekey) as List<WhosOnFilterConditionEntity>;
			if (list == null)
			{
				list = WhosOnFilterConditionEntity.GetAll();
				CacheObject.Add(cachekey, list, 5 * 60);
			}

			return list;
		}

		public static WhosOnFilterConditionEntity Get(int id)
		{
			// Builds the whole dictionary just to look up one id.
			return GetDictionary().GetValueOrDefault(id);
		}

		public static List<WhosOnFilterConditionEntity> GetByFilterID(int filterID)
		{
			return GetAll().Where(p => p.FilterID == filterID).ToList();
		}
	}
}
