using System;
using System.Collections.Generic;
using System.Web;

namespace BridaNix.Data.Caching
{
	/// <summary>
	/// Helper for caching user related data
	/// </summary>
    public static class UserCache
    {
		private const string cachekey = "Data.Caching.UserCache";
		/// <summary>
		/// Credential data is held directly in HttpRuntime.Cache under this key, so Clear removes
		/// it separately.
		/// </summary>
		public const string UserCredentialCacheKey = "{7558AF61-C453-4efc-B1AF-1890E06E7EAF}";

		/// <summary>
		/// Properly clears the cached user data
		/// </summary>
		public static void Clear()
		{
			// Clearing by prefix drops every per-user and per-role entry, since all their keys
			// start with this cachekey.
			CacheObject.ClearStartingWith(cachekey);

			UserInGroupCache.Clear();
			UserSettingsCache.Clear();
			UserInRoleCache.Clear();

			HttpRuntime.Cache.Remove(UserCredentialCacheKey);
		}

		public static UserEntity GetByUserID(int userid)
		{
            // ID zero is never looked up or cached and always yields null.
            if (userid == 0)
			{
				return null;
			}

		    var list = CacheObject.Get(cachekey + "_User_" + userid) as UserEntity;
			if (list == null)
			{
                list = UserEntity.Get(userid);
                // Single users expire after 60 seconds; role dictionaries last 120, so a user can
                // read fresher than its role list.
                CacheObject.Add(cachekey + "_User_" + userid, list, 60);
			}

			return list;
		}

		private static Dictionary<int, UserEntity> GetFromCache(short roleID)
		{
			// One dictionary per role, keyed by roleID appended to the cache key, for example
			// "Data.Caching.UserCache_3".
			var list = CacheObject.Get(cachekey + "_" + roleID) as Dictionary<int, UserEntity>;
			if (list == null)
			{
                list = UserEntity.GetDictionaryByRoleID(roleID);
				CacheObject.Add(cachekey + "_" + roleID, list, 120);
			}

			return list;
		}

        public static Dictionary<int, UserEntity> GetDictionaryByRoleID(short RoleID)
        {
            return GetFromCache(RoleID);
        }

		/// <summary>
		/// Gets all the users in a given role
		/// </summary>
		/// <param name="RoleID">the RoleID of the users</param>
		/// <returns>the list of users</returns>
		public static List<UserEntity> GetByRoleID(short RoleID)
		{
			return GetByRoleID(RoleID, false);
		}

		/// <summary>
		/// Gets all the users in a given role
		/// </summary>
		/// <param name="RoleID">the RoleID of the users</param>
		/// <param name="IncludeDeleted">whether or not to include deleted users</param>
		/// <returns>the list of users</returns>
		public static List<UserEntity> GetByRoleID(short RoleID, bool IncludeDeleted)
		{
			var list = new List<UserEntity>();

			foreach(var user in GetFromCache(RoleID).Values)
			{
				if (IncludeDeleted || !user.IsDeleted)
				{
					list.Add(user);
				}
			}

			// Sorting relies on UserEntity's own comparison; the result is a new list, so the
			// cached dictionary is left unchanged.
			list.Sort();

			return list;
		}

		/// <summary>
		/// Gets all undeleted agents
		/// </summary>
		/// <returns>the list of agent users</returns>
		public static List<UserEntity> GetAllAgents()
		{
			return GetAllAgents(false);
		}
        public static UserEntity GetSpecificAgent(int userID)
        {
            // Deleted agents are included, so a deleted agent is still returned here.
            var list = GetByRoleID(RoleEntity.Role_Agent, true);
            foreach (var ag in list)
            {
                if (ag.UserID == userID)
                {
                    return ag;
                }
            }
            return null;
        }

		/// <summary>
		/// Gets all agents
		/// </summary>
		/// <param name="includeDeleted">whether or not to include deleted agents</param>
		/// <returns>the list of agent users</returns>
		public static List<UserEntity> GetAllAgents(bool includeDeleted)
		{
			return GetByRoleID(RoleEntity.Role_Agent, includeDeleted);
		}

		/// <summary>
		/// Gets all agents and admins
		/// </summary>
		/// <param name="includeDeleted">whether or not to include deleted agents and admins</param>
		/// <returns>the list of agent users</returns>
		public static List<UserEntity> GetAllAgentsAndAdmins(bool includeDeleted)
		{
			// Agents come first; administrators are added only if their UserID is not already
			// present, so a user in several roles appears once.
			var list = GetByRoleID(RoleEntity.Role_Agent, includeDeleted);

			foreach (var user in GetByRoleID(RoleEntity.Role_DatabaseAdministrator, includeDeleted))
			{
				var found = false;
				foreach(var eu in list)
				{
					if (eu.UserID == user.UserID)
					{
						found = true;
						break;
					}
				}

				if (!found)
				{
					list.Add(user);
				}
			}

			foreach (var user in GetByRoleID(RoleEntity.Role_SystemAdministrator, includeDeleted))
			{
				var found = false;
				foreach (var eu in list)
				{
					if (eu.UserID == user.UserID)
					{
						found = true;
						break;
					}
				}

				if (!found)
				{
					list.Add(user);
				}
			}

			list.Sort();

			return list;
		}

		/// <summary>
		/// Gets all the undeleted users in a given group
		/// </summary>
		/// <param name="groupID">the id of the group</param>
		/// <returns>the list of users</returns>
		public static List<UserEntity> GetByGroup(int groupID)
		{
			return GetByGroup(groupID, false);
		}

		/// <summary>
		/// Gets all the users in a given group
		/// </summary>
		/// <param name="groupID">the id of the group</param>
		/// <param name="includeDeleted">whether or not to include deleted users</param>
		/// <returns>the list of users</returns>
		public static List<UserEntity> GetByGroup(int groupID, bool includeDeleted)
		{
			var list = new List<UserEntity>();

			// Group zero returns an empty list without touching the cache.
			if (groupID == 0)
			{
				return list;
			}

			// Only members who are agents are returned; group members absent from the agent role
			// are skipped.
			var userlist = GetDictionaryByRoleID(RoleEntity.Role_Agent);

			var ugmlist = UserInGroupCache.GetByGroupID(groupID);

			foreach(var ugm in ugmlist)
			{
				UserEntity u;

				if (userlist.TryGetValue(ugm.UserID, out u))
				{
					if (!u.IsDeleted || includeDeleted)
					{
						list.Add(u);
					}
				}
			}

			list.Sort();

			return list;
		}
    }
}
