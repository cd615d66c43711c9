using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

using BridaNix.Data.SpecialQueries;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Caching
{
	/// <summary>
	/// Used to point from a word to a token id, thus replacing string comparisons with int comparisions
	/// among multiple tables.
	/// </summary>
	public static class SearchTokenCache
	{

		static readonly Dictionary<String, int> cache = new Dictionary<String, int>();

		/// <summary>
		/// Handles requests on selecting from SearchToken table
		/// </summary>
		/// <param name="reader">Dataset to read from</param>
		/// <param name="otherdata">Additional information</param>
		public static void MultiGetNoAddRow(IDataReader reader, object otherdata)
		{
			int SearchTokenID = (int) reader["SearchTokenID"];
			string TokenText = (string) reader["TokenText"];
			Dictionary<string, int> dict = (Dictionary<string, int>) otherdata;
			dict[TokenText] = SearchTokenID;
		}

		/// <summary>
		/// Returns the searchTokenIDs only for ones currently in the cache. Otherwise, SearchTokenID is 0
		/// </summary>	
		public static void MultiGetNoAdd(Dictionary<string, int> items)
		{
			List<string> nonEntityStems = new List<string>();
			lock(cache)
			{
				foreach (string key in new List<string>(items.Keys))
				{
					int tokenid;
					if (cache.TryGetValue(key, out tokenid))
						items[key] = tokenid;
					else
						nonEntityStems.Add(key);
				}
			}

			// Pull the rest of the stems down into the cache
			for (int chunkpos = 0; chunkpos < nonEntityStems.Count; chunkpos += 50)
			{
				List<SqlParameter> parms = new List<SqlParameter>();
				System.Text.StringBuilder orclause = new System.Text.StringBuilder();
				for (int i = chunkpos; (i < chunkpos + 50) && (i < nonEntityStems.Count); i++)
				{
					string paramname = string.Format("@t{0}", i % 50);
					if (orclause.Length > 0) orclause.Append(" or");
					orclause.AppendFormat(" TokenText={0}", paramname);
					parms.Add(new SqlParameter(paramname, nonEntityStems[i]));
				}
				
				QueryRunner.ExecuteReader(MultiGetNoAddRow, items, "select SearchTokenID, TokenText from " + SearchTokenEntity.TableName + " where " + orclause.ToString(),  parms.ToArray());
			}


			// Add the fetched tokens to the cache
			lock(cache)
			{
				foreach (string stem in nonEntityStems)
				{
					cache[stem] = items[stem];
				}
			}

		}

		/// <summary>
		/// Gets the token id for a stem, loading it if necessary. Use MultiGetNoAdd first to pull large chunks of
		/// these before the loop to minimize database calls.
		/// </summary>
		public static int GetTokenIDFromStem(String stem, bool addIfNotPresent)
		{
			int searchTokenID;
			bool found;
			lock(cache)
			{
				found = cache.TryGetValue(stem, out searchTokenID);
			}
			if (found)
			{
				if (!(searchTokenID == 0 && addIfNotPresent))
					return searchTokenID;
			}

			lock(cache)
			{
				if (SearchTokenEntity.Exists(stem))
				{
					searchTokenID = SearchTokenEntity.GetByTokenText(stem).SearchTokenID;				
				}
				else
				{
					if (!addIfNotPresent)
					{
						cache[stem] = 0;
						return searchTokenID;
					}
					SearchTokenEntity s = new SearchTokenEntity();
					s.TokenText = stem;
					s.Save();
					searchTokenID = s.SearchTokenID;
				}
				cache[stem] = searchTokenID;
			}
			return searchTokenID;
		}
		
		/// <summary>
		/// Performs the original initialization when the cache was singleton.
		/// </summary>
		private static void Init()
		{
			if (cache.Count > 0)
				return;

			List<SearchTokenEntity> entities = SearchTokenEntity.GetAll();
			lock(cache)
			{
				foreach (SearchTokenEntity entity in entities)
				{
					cache[entity.TokenText] = entity.SearchTokenID;
				}
			}
		}


		/// <summary>
		/// Used during initialization to just make sure the cache is loaded up. There are perhaps
		/// some cases of contention in the cache that may have been mitigated by a synchronization
		/// process. Perhaps that won't be a problem, but this prevents the cache being built for the
		/// first time from occurring in the middle of a process somewhere. 
		/// </summary>
		public static void EnsureLoaded()
		{
			Init();
		}

	}

}
