/*
 * Caches the full comment-type list, loaded ordered by English name, in CacheObject for 300
 * seconds; the dictionary and single lookups are built from it.
 */
using System.Collections.Generic;

namespace BridaNix.Data.Caching
{
	public static class CommentTypeCache
	{
		const string cachekey = "Data.Caching.CommentTypeCache";

		static public void Clear()
		{
			CacheObject.ClearStartingWith(cachekey);
		}

		static public Dictionary<int, CommentTypeEntity> GetDictionary()
		{
			Dictionary<int, CommentTypeEntity> retval = new Dictionary<int, CommentTypeEntity>();
			foreach (CommentTypeEntity cte in GetAll())
				retval[cte.CommentTypeID] = cte;
			return retval;
		}

		static public List<CommentTypeEntity> GetAll()
		{
			// A miss or expired entry comes back null and triggers a database load.
			List<CommentTypeEntity> comtypes = CacheObject.Get(cachekey) as List<CommentTypeEntity>;
			if (comtypes == null)
			{
				comtypes = CommentTypeEntityBase.GetAll("EnglishName");
				CacheObject.Add(cachekey, comtypes, 300); //cache for 5 minutes
			}
			return comtypes;
		}

		static public CommentTypeEntity Get(int id)
		{
			// Rebuilds the dictionary on every call; a missing id yields the type's default.
			return GetDictionary().GetValueOrDefault(id);
		}

	}
}
