using System.Collections.Generic;
using EvbeDex.Web;
using System.Linq;

namespace BridaNix.Data.Caching
{
    /// <summary>
    /// Caching engine for the DepartmentEntity.
    /// </summary>
    public static class DepartmentCache
    {
        /// <summary>
        /// The cache key for this object
        /// </summary>
        private const string cachekey = "Data.Caching.DepartmentCache";

        /// <summary>
        /// Clears all items from the cache that are of this type
        /// </summary>
        public static void Clear()
        {
            CacheObject.Clear(cachekey);
            // Clearing departments also clears groups and, through GroupCache, user-in-group
            // memberships, because those caches depend on department data.
            GroupCache.Clear();
        }

        /// <summary>
        /// Gets the collection from the cache, or if it is missing, re-queries the database
        /// </summary>
        /// <returns>The collection from the cache if it is still there, or newly queried if the cache is empty</returns>
        private static Dictionary<int, DepartmentEntity> GetFromCache()
        {
            // Get the collection from the cache - may have been set by another process
            Dictionary<int, DepartmentEntity> items = CacheObject.Get(cachekey) as Dictionary<int, DepartmentEntity>;

            // If it is missing, then we need to re-query and add
            if (items == null)
            {
                // Get from the database
                items = DepartmentEntity.GetDictionary(true);

                // Add to the cache for 5 minutes
                CacheObject.Add(cachekey, items, 300);
            }

            // Return the newly queried (or safely returned) collection
            return items;
        }

        /// <summary>
        /// Gets a list of all non-deleted departments indexed by DepartmentID.
        /// </summary>
        /// <returns>A dictionary of departments</returns>
        public static Dictionary<int, DepartmentEntity> GetDictionary()
        {
            return GetDictionary(false);
        }

        /// <summary>
        /// Gets a list of all departments indexed by DepartmentID.
        /// </summary>
        /// <param name="includeDeleted">Include deleted departments or not?</param>
        /// <returns>A dictionary of departments</returns>
        public static Dictionary<int, DepartmentEntity> GetDictionary(bool includeDeleted)
        {
            Dictionary<int, DepartmentEntity> dictionary = new Dictionary<int, DepartmentEntity>();

            // Like GroupCache, this returns a new dictionary each time so the cached instance is
            // never exposed to changes.
            foreach (KeyValuePair<int, DepartmentEntity> de in GetFromCache())
            {
                if (includeDeleted || !de.Value.IsDeleted)
                    dictionary[de.Key] = de.Value;
            }

            return dictionary;
        }

        /// <summary>
        /// Gets the specified department by the specified department id
        /// </summary>
        /// <param name="id">The id of the department to get</param>
        /// <returns>The department object specified, or null if not found</returns>
        public static DepartmentEntity Get(int id)
        {
            // Reads the full cache including deleted departments, so Get can return a deleted
            // department.
            foreach (KeyValuePair<int, DepartmentEntity> de in GetFromCache())
            {
                if (de.Key == id)
                    return de.Value;
            }

            return null;
        }

        /// <summary>
        /// Gets the department for the specified ticket
        /// </summary>
        /// <param name="ticketId">The id of the ticket to get the department for</param>
        /// <returns>The department that the ticket belongs to</returns>
        public static DepartmentEntity GetByTicket(int ticketId)
        {
            // The ticket is assumed to exist; a null ticket would throw when its DepartmentID is
            // read.
            TicketEntity ticket = TicketEntity.GetByTicketID(ticketId);
            foreach (KeyValuePair<int, DepartmentEntity> de in GetFromCache())
            {
                if (de.Value.DepartmentID == ticket.DepartmentID)
                    return de.Value;
            }

            return null;
        }

         /// <summary>
        /// Gets a list of all non-deleted departments.
        /// </summary>
        /// <returns>A list of all of department entities (non-deleted)</returns>
        public static List<DepartmentEntity> GetAll()
        {
            return GetAll(false);
        }

        /// <summary>
        /// Gets a list of all departments.
        /// </summary>
        /// <param name="includeDeleted">Include deleted departments or not?</param>
        /// <returns>A list of department entities</returns>
        public static List<DepartmentEntity> GetAll(bool includeDeleted)
        {
            List<DepartmentEntity> departments = new List<DepartmentEntity>(GetDictionary(includeDeleted).Values);
            departments.Sort();
            return departments;
        }

        /// <summary>
        /// Gets a list of non-deleted departments where the user is an agent
        /// </summary>
        /// <param name="userID">The user id to match agents on</param>
        /// <returns>A list of non-deleted departments that the user is an agent in</returns>
        public static List<DepartmentEntity> GetByUser(int userID)
        {
            // Hold all departments that the user is an agent in
            List<DepartmentEntity> departments = new List<DepartmentEntity>();
            Dictionary<int, DepartmentEntity> dict = GetDictionary();

            // Go through each of the groups where the user is a member in NON-deleted user in group memberships
            DepartmentEntity dept;
            // A user in several groups of one department would give duplicates, so the Contains
            // check keeps each department once.
            foreach (UserInGroupEntity ug in UserInGroupCache.GetByUserID(userID))
            {
                // If the department exists in the department cache (non-deleted)
                if (dict.TryGetValue(ug.DepartmentID, out dept))
                {
                    // If its not already in our list, add it
                    if (!departments.Contains(dept))
                        departments.Add(dept);
                }
            }

            // Sort the departments
            departments.Sort();
            return departments;
        }

        /// <summary>
        /// Gets a single department by the id of one of its' groups.
        /// </summary>
        /// <param name="groupID">The group to use to find the department with department.DepartmentID = group.DepartmentID</param>
        /// <returns>The matched department associated with the group (or null if not found)</returns>
        public static DepartmentEntity GetByGroup(int groupID)
        {
            // Hold the group
            GroupEntity group = GroupCache.Get(groupID);
 
            // Hold the department that the group belongs to
            DepartmentEntity dept = null;
            // Deleted departments are included here, so a group returns its department even if
            // that department was deleted.
            if (group != null)
                GetDictionary(true).TryGetValue(group.DepartmentID, out dept);

            // Return the department found (or null if one could not be found)
            return dept;
        }

        /// <summary>
        /// Gets a list of non-internal departments from the brandID
        /// </summary>
        /// <param name="brandId">The brand id that the departments are associated with</param>
        /// <returns>A list of departments</returns>
        public static List<DepartmentEntity> GetByBrand(int brandId)
        {
            // An unknown brand gives an empty list rather than null; deleted and internal
            // departments are always excluded.
            BrandEntity brand = BrandCache.GetFromCache(brandId);
            if (brand != null)
                return GetDictionary().Where(d => d.Value.BrandID == brandId && !d.Value.IsInternal).Select(d => d.Value).ToList();

            return new List<DepartmentEntity>();
        }
    }
}
