using System.Collections.Generic;

namespace BridaNix.Data.Caching
{
    /// <summary>
    /// Manage <see cref="RolePageActionPermissionTypeEntity" /> objects in the site cache
    /// </summary>
    public class RolePageActionPermissionTypeCache
    {
        private const string cachekey = "Data.Caching.RolePageActionPermissionTypeCache";

        /// <summary>
        /// Clear object from cache
        /// </summary>
        public static void Clear()
        {
            CacheObject.Clear(cachekey);
        }

        /// <summary>
        /// Gets a cached dictionary of all permission types
        /// </summary>
        /// <returns>A dictionary of <see cref="RolePageActionPermissionTypeEntity" /> objects</returns>
        private static IDictionary<int, RolePageActionPermissionTypeEntity> GetFromCache()
        {
            // A missing or expired entry comes back null and triggers a reload from the database.
            IDictionary<int, RolePageActionPermissionTypeEntity> items = CacheObject.Get(cachekey) as IDictionary<int, RolePageActionPermissionTypeEntity>;
            if (items == null)
            {
                items = new Dictionary<int, RolePageActionPermissionTypeEntity>();
                List<RolePageActionPermissionTypeEntity> roleEntities = RolePageActionPermissionTypeEntityBase.GetAll();
                foreach (RolePageActionPermissionTypeEntity roleEntity in roleEntities)
                {
                    // Keyed by RolePageActionPermissionTypeID; Add throws if two rows share an ID.
                    items.Add(roleEntity.RolePageActionPermissionTypeID, roleEntity);
                }
                // Kept for 300, in whatever unit CacheObject.Add uses, after which the next call
                // rebuilds it.
                CacheObject.Add(cachekey, items, 300);
            }
            return items;
        }

        /// <summary>
        /// Retrieves all cached permission types in the list entity format
        /// </summary>
        /// <returns>A list of <see cref="RolePageActionPermissionTypeEntity" /> objects</returns>
        public static List<RolePageActionPermissionTypeEntity> GetAll()
        {
            // Copies the values into a new list, so callers can change the list without touching
            // the cached dictionary, though the entities themselves are shared.
            List<RolePageActionPermissionTypeEntity> roles = new List<RolePageActionPermissionTypeEntity>();
            foreach (RolePageActionPermissionTypeEntity roleEntity in GetFromCache().Values)
            {
                roles.Add(roleEntity);
            }
            return roles;
        }

        /// <summary>
        /// Retrieves a single permission type from the cached collection, or a new one if it is not found
        /// </summary>
        /// <param name="rolePageActionPermissionTypeId">The ID of the <see cref="RolePageActionPermissionTypeEntity" /> to get</param>
        /// <returns>A <see cref="RolePageActionPermissionTypeEntity" /> object</returns>
        public static RolePageActionPermissionTypeEntity Get(int rolePageActionPermissionTypeId)
        {
            // Reads the cache first and only builds it when absent, the same check GetFromCache
            // makes.
            IDictionary<int, RolePageActionPermissionTypeEntity> roles = CacheObject.Get(cachekey) as IDictionary<int, RolePageActionPermissionTypeEntity> ?? GetFromCache();
            // An unknown ID gives a new empty entity rather than null, so callers never need a
            // null check here.
            return roles.ContainsKey(rolePageActionPermissionTypeId) ? roles[rolePageActionPermissionTypeId] : new RolePageActionPermissionTypeEntity();
        }
    }
}
