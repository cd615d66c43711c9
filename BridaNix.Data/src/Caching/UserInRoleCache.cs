/*
 * Caches each user's role records in CacheObject under a per-user-name key, loading them from
 * UserInRoleEntity on a miss. Single-role lookups and IsUserInRole read through GetByUserID. Clear
 * removes every key sharing the common prefix and stamps LastChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BridaNix.Data.Caching
{
    public static class UserInRoleCache
    {
        private static readonly object locker = new object();

        /// <summary>
        /// Set to the UTC time of the latest Clear; it stays DateTime.MinValue until Clear is first
        /// called.
        /// </summary>
        public static DateTime LastChanged = DateTime.MinValue;

        private const string cachekey = "Data.Caching.UserInRoleCache";

        public static void Clear()
        {
            // The lock orders concurrent Clear calls with each other only; the Get paths do not
            // take it.
            lock (locker)
            {
                CacheObject.ClearStartingWith(cachekey);
                LastChanged = DateTime.UtcNow;
            }
        }

        public static List<UserInRoleEntity> GetByUserID(int UserID)
        {
            var user = UserCache.GetByUserID(UserID);
            // The key uses the user name, not the ID, so GetByUserID and GetForUserName read and
            // fill the same entry for one user.
            var key = cachekey + "_" + user.UserName;
            var retVal = CacheObject.Get(key) as List<UserInRoleEntity>;
            if (retVal == null)
            {
                retVal = UserInRoleEntity.GetByUserID(UserID);
                CacheObject.Add(key, retVal, 300);
            }
            return retVal;
        }


        public static List<UserInRoleEntity> GetForUserName(string UserName)
        {
            var key = cachekey + "_" + UserName;
            var retVal = CacheObject.Get(key) as List<UserInRoleEntity>;
            if (retVal == null)
            {
                retVal = UserInRoleEntity.GetForUserName(UserName);
                CacheObject.Add(key, retVal, 300);
            }
            return retVal;
        }

        public static UserInRoleEntity Get(int UserID, short RoleID)
        {
            // Returns the first matching role record, or null when the user has none with that
            // RoleID.
            var roles = GetByUserID(UserID).Where(p => p.RoleID == RoleID);
            if (roles.Count() > 0)
                return roles.ElementAt(0);
            return null;
        }


        public static bool IsUserInRole(int UserID, short RoleID)
        {
            // While an upgrade is pending or the version is 0.0, role records are not read: only
            // the primary admin passes, and only for the system or database administrator role.
            if (DatabaseUpgrade.NeedsUpgrade || DatabaseUpgrade.CurrentDBVersion == new Version(0, 0))
            {
                if (UserID == UserEntity.User_PrimaryAdmin)
                {
                    if (RoleID == RoleEntity.Role_SystemAdministrator || RoleID == RoleEntity.Role_DatabaseAdministrator)
                        return true;
                }
                return false;
            }
            return Get(UserID, RoleID) != null;
        }
    }
}
