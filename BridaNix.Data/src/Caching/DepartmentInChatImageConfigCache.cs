/*
 * Keeps the full list of department-to-chat-image-config links in CacheObject under one key with a
 * lifetime argument of 300, and reloads it from DepartmentInChatImageConfigEntity.GetAll on a
 * miss. Both lookups filter that one cached list in memory, so Clear drops the data they use.
 */
using System.Collections.Generic;
using System.Linq;

namespace BridaNix.Data.Caching
{
    public static class DepartmentInChatImageConfigCache
    {
        private const string cachekey = "Data.Caching.DepartmentInChatImageConfigCache";

        public static void Clear()
        {
            CacheObject.ClearStartingWith(cachekey);
        }

        public static List<DepartmentInChatImageConfigEntity> GetAll()
        {
            // The as cast gives null on a cache miss and also if the key holds another type, and
            // either case triggers a reload and re-add.
            var retVal = CacheObject.Get(cachekey) as List<DepartmentInChatImageConfigEntity>;
            if (retVal == null)
            {
                retVal = DepartmentInChatImageConfigEntity.GetAll();
                CacheObject.Add(cachekey, retVal, 300);
            }
            return retVal;
        }

		public static List<DepartmentInChatImageConfigEntity> GetByChatImageConfigID(int ChatImageConfigID_In)
		{
			// The filter runs on every call and builds a new list, so an ID with no matches gives
			// an empty list, not null.
			return GetAll().Where(p => p.ChatImageConfigID == ChatImageConfigID_In).ToList();
		}

		public static List<DepartmentInChatImageConfigEntity> GetByDepartmentID(int DepartmentID_In)
		{
			return GetAll().Where(p => p.DepartmentID == DepartmentID_In).ToList();
		}
    }
}
