using System.Collections.Generic;

namespace BridaNix.Data.Caching
{
    /// <summary>
    /// Holds every user-in-group row for a short while, so group and user lookups read one list.
    /// Any save or delete of a membership clears it.
    /// </summary>
    public static class UserInGroupCache
    {
        private const string cachekey = "Data.Caching.UserInGroupCache";

        public static void Clear()
        {
            CacheObject.ClearStartingWith(cachekey);
        }

        public static List<UserInGroupEntity> GetAll()
        {
            var list = CacheObject.Get(cachekey) as List<UserInGroupEntity>;
            if (list == null)
            {
                list = UserInGroupEntity.GetAll();
                CacheObject.Add(cachekey, list, 300);
            }
            // A copy, so callers can't change the cached list.
            return new List<UserInGroupEntity>(list);
        }

        public static List<UserInGroupEntity> GetByGroupID(int groupID)
        {
            return GetAll().FindAll(p => p.GroupID == groupID);
        }

        public static List<UserInGroupEntity> GetByUserID(int userID)
        {
            return GetAll().FindAll(p => p.UserID == userID);
        }
    }
}
