/*
 * Keeps every language entity in one shared cache entry, a dictionary keyed by LanguageID, and
 * loads it from LanguageEntity.GetAll whenever a reader finds the entry absent. GetAll,
 * GetDictionaryWithStringKey and Get all read through GetFromCache, and Clear removes the entry so
 * that the next read reloads it from the data source.
 */
using System;
using System.Collections.Generic;

namespace BridaNix.Data.Caching
{
     public class LanguageCache
     {

         /// <summary>
         /// This key names the one cache entry that Clear removes and GetFromCache fills.
         /// </summary>
         private const string cachekey = "Data.Caching.LanguageCache";

         public static void Clear()
         {
             CacheObject.Clear(cachekey);
         }

         private static IDictionary<int, LanguageEntity> GetFromCache()
         {
             // If the entry is missing, or is not a Dictionary<int, LanguageEntity>, the cast
             // yields null and the dictionary is rebuilt.
             IDictionary<int, LanguageEntity> dic = CacheObject.Get(cachekey) as Dictionary<int, LanguageEntity>;
             if (dic == null)
             {
                 dic = new Dictionary<int, LanguageEntity>();
                 List<LanguageEntity> list = LanguageEntity.GetAll("LanguageID");
                 foreach(LanguageEntity entity in list)
                 {
                     // Dictionary.Add throws on a duplicate key, so the load fails if two rows
                     // share a LanguageID.
                     dic.Add(entity.LanguageID, entity);
                 }

                 // The 300 is passed unchanged to CacheObject.Add.
                 CacheObject.Add(cachekey, dic, 300);
             }

             return dic;
         }

         public static List<LanguageEntity> GetAll()
         {
             // Copying into a new list means callers who change the result never touch the cached
             // dictionary.
             List<LanguageEntity> ret = new List<LanguageEntity>();
             foreach (LanguageEntity entity in GetFromCache().Values)
             {
                 ret.Add(entity);
             }

             return ret;

         }

         public static Dictionary<string, LanguageEntity> GetDictionaryWithStringKey()
         {
             IDictionary<int, LanguageEntity> list = GetFromCache();

             Dictionary<string, LanguageEntity> ret = new Dictionary<string, LanguageEntity>(StringComparer.OrdinalIgnoreCase);
             foreach (LanguageEntity entity in list.Values)
             {
                 // Keys are built as culture-LANGUAGE, so CultureName "EN" with LanguageName "us"
                 // gives "en-US"; lookups ignore case, and a later entity with the same key
                 // replaces an earlier one.
                 if (!string.IsNullOrEmpty(entity.LanguageName))
                     ret[string.Format("{0}-{1}", entity.CultureName.ToLowerInvariant(), entity.LanguageName.ToUpperInvariant())] = entity;
                 else
                     ret[entity.CultureName.ToLowerInvariant()] = entity;
             }

             return ret;

         }

         public static LanguageEntity Get(int languageId)
         {
             IDictionary<int, LanguageEntity> list = CacheObject.Get(cachekey) as Dictionary<int, LanguageEntity>;
             if (list == null)
                 list = GetFromCache();

             // An unknown id falls back to LanguageEntity.GetDefault instead of throwing.
             if (!list.ContainsKey(languageId))
                 return LanguageEntity.GetDefault();

             return list[languageId];
         }
    }
}
