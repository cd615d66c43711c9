using System;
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

        /// <summary>When a membership last changed (the cache was last cleared), in UTC.</summary>
        public static DateTime LastChanged { get; private set; } = DateTime.UtcNow;

        public static void Clear()
        {
            CacheObject.ClearStartingWith(cachekey);
            LastChanged = DateTime.UtcNow;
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

        /// <summary>The user's membership of the group, or null when the user is not in it.</summary>
        public static UserInGroupEntity GetByGroupAndUserID(int groupID, int userID)
        {
            return GetAll().Find(p => p.GroupID == groupID && p.UserID == userID);
        }

        /// <summary>The memberships in which the user is an administrator of the group.</summary>
        public static List<UserInGroupEntity> GetAdminGroupsByUser(int userID)
        {
            return GetAll().FindAll(p => p.UserID == userID && p.IsGroupAdmin);
        }
    }
}
