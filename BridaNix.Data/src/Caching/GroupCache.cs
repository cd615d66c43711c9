using System.Collections.Generic;
using EvbeDex.Web;

namespace BridaNix.Data.Caching
{
    /// <summary>
    /// Caching engine for the GroupEntity.  Contains common members that need to cache Group information.
    /// </summary>
    public static class GroupCache
    {
        /// <summary>
        /// The cache key for this object
        /// </summary>
        private const string cachekey = "Data.Caching.GroupCache";

        /// <summary>
        /// Clears all items from the cache that are of this type
        /// </summary>
        public static void Clear()
        {
            // Group membership is cached separately, so it is cleared together with the groups to
            // keep lookups like GetByUser consistent.
            CacheObject.Clear(cachekey);
            UserInGroupCache.Clear();
        }

        /// <summary>
        /// Gets the collection from the cache, or if it is missing, re-queries the database
        /// </summary>
        /// <returns>The collection from the cache if it is still there, or newly queried if the cache is empty</returns>
        private static Dictionary<int, GroupEntity> GetFromCache()
        {
            // Get the collection from the cache - may have been set by another process
            Dictionary<int, GroupEntity> items = CacheObject.Get(cachekey) as Dictionary<int, GroupEntity>;

            // If it is missing, then we need to re-query and add
            if (items == null)
            {
                // Get from the database
                items = GroupEntity.GetDictionary(true);

                // Add to the cache for 5 minutes
                CacheObject.Add(cachekey, items, 300);
            }

            // Return the newly queried (or safely returned) collection
            return items;
        }

        /// <summary>
        /// Gets a list of all non-deleted groups indexed by GroupID.
        /// </summary>
        /// <returns>A dictionary of groups</returns>
        public static Dictionary<int, GroupEntity> GetDictionary()
        {
            return GetDictionary(false);
        }

        /// <summary>
        /// Gets a list of all groups indexed by GroupID.
        /// </summary>
        /// <param name="includeDeleted">Include deleted groups or not?</param>
        /// <returns>A dictionary of groups</returns>
        public static Dictionary<int, GroupEntity> GetDictionary(bool includeDeleted)
        {
            Dictionary<int, GroupEntity> dictionary = new Dictionary<int, GroupEntity>();

            // Always builds a new dictionary, so callers can change the result without altering
            // the shared cached instance.
            foreach (KeyValuePair<int, GroupEntity> de in GetFromCache())
            {
                if (includeDeleted || !de.Value.IsDeleted)
                    dictionary[de.Key] = de.Value;
            }

            return dictionary;
        }

        /// <summary>
        /// Gets a list of all non-deleted groups.
        /// </summary>
        /// <returns>A list of all of group entities (non-deleted)</returns>
        public static List<GroupEntity> GetAll()
        {
            return GetAll(false);
        }

        /// <summary>
        /// Gets a list of all groups.
        /// </summary>
        /// <param name="includeDeleted">Include deleted groups or not?</param>
        /// <returns>A list of group entities</returns>
        public static List<GroupEntity> GetAll(bool includeDeleted)
        {
            // The list is sorted with the entity's own comparison, so the order depends on
            // GroupEntity's IComparable implementation.
            List<GroupEntity> groups = new List<GroupEntity>(GetDictionary(includeDeleted).Values);
            groups.Sort();
            return groups;
        }

        /// <summary>
        /// Gets a single group from its' id
        /// </summary>
        /// <param name="groupId">The group id to find</param>
        /// <returns>The found group, or null if not found</returns>
        public static GroupEntity Get(int groupId)
        {
            GroupEntity group;
            // Deleted groups are included, so a group that still exists in the cache is found
            // whether or not it is deleted.
            GetDictionary(true).TryGetValue(groupId, out group);
            return group;
        }

        /// <summary>
        /// Gets the list of groups contained within a department
        /// </summary>
        /// <param name="departmentID">The department id to match</param>
        /// <returns>Non-deleted groups that belong to the specified department</returns>
        public static List<GroupEntity> GetByDepartment(int departmentID)
        {
            return GetByDepartment(departmentID, false);
        }

        /// <summary>
        /// Gets the list of groups contained within a department
        /// </summary>
        /// <param name="departmentID">The department id to match</param>
        /// <param name="includeDeleted">Include deleted or not?</param>
        /// <returns>Groups that belong to the specified department</returns>
        public static List<GroupEntity> GetByDepartment(int departmentID, bool includeDeleted)
        {
            List<GroupEntity> foundGroups = new List<GroupEntity>();
            foreach (GroupEntity group in GetAll(includeDeleted))
            {
                if (departmentID == group.DepartmentID)
                    foundGroups.Add(group);
            }

            return foundGroups;
        }

        /// <summary>
        /// Gets the front line group in a department.  Returns null if there are no groups or no front-line groups in the department
        /// </summary>
        /// <param name="departmentID">The id of the department to match</param>
        /// <returns>Front-line group for the department (or null if not found)</returns>
        public static GroupEntity GetFrontLineGroup(int departmentID)
        {
            // Only non-deleted groups are checked, and the first front-line group in sorted order
            // wins if there are several.
            foreach (GroupEntity group in GetByDepartment(departmentID, false))
            {
                if (group.IsFrontLine)
                    return group;
            }

            return null;
        }

        /// <summary>
        /// Gets a list of groups where the user is a member
        /// </summary>
        /// <param name="userID">The user id to match</param>
        /// <returns>A list of non-deleted group entities that belong to the user</returns>
        public static List<GroupEntity> GetByUser(int userID)
        {
            return GetByUser(userID, false);
        }

        /// <summary>
        /// Gets a list of groups where the user is a member
        /// </summary>
        /// <param name="userID">The user id to match</param>
        /// <param name="includeDeleted">Include deleted or not?</param>
        /// <returns>A list of group entities that belong to the user</returns>
        public static List<GroupEntity> GetByUser(int userID, bool includeDeleted)
        {
            // Hold all groups where the user is a member
            List<GroupEntity> groups = new List<GroupEntity>();
            Dictionary<int, GroupEntity> dict = GetDictionary(includeDeleted);

            // Get all of the group membership objects belonging to this user from the cache
            IEnumerable<UserInGroupEntity> usergroups = UserInGroupCache.GetByUserID(userID);

            // Go through all of them
            GroupEntity ent;
            foreach (UserInGroupEntity ug in usergroups)
            {
                // Memberships pointing to groups missing from the dictionary, or deleted when
                // includeDeleted is false, are skipped.
                if (dict.TryGetValue(ug.GroupID, out ent))
                    groups.Add(ent);
            }

            // Sort the groups
            groups.Sort();
            return groups;
        }

        /// <summary>
        /// Gets a list of groups that are viewable by a user
        /// </summary>
        /// <param name="userID">The userID to check for group membership or sys admin rights on</param>
        /// <param name="isSysAdmin">Indicates whether the user is a sys admin or not</param>
        /// <returns>The groups that are viewable by the specified user</returns>
        public static List<GroupEntity> GetViewableByUser(int userID, bool isSysAdmin)
        {
            // Hold all groups that the user is in
            List<GroupEntity> viewableGroups = new List<GroupEntity>();
            // The dictionary already excludes deleted groups, so the deleted checks below never
            // remove anything here.
            Dictionary<int, GroupEntity> groupDictionary = GetDictionary(false);

            // Add all groups the user is a member of to the list of viewable ones
            IEnumerable<UserInGroupEntity> userAssociatedGroups = UserInGroupCache.GetByUserID(userID);
            GroupEntity group;
            foreach (UserInGroupEntity userInGroup in userAssociatedGroups)
            {
                // Internal groups stay hidden even when the user is a member.
                if (groupDictionary.TryGetValue(userInGroup.GroupID, out group) && !group.IsInternal && !group.IsDeleted)
                    viewableGroups.Add(group);
            }

            // Get the departments
            List<DepartmentEntity> allowedDepartments = DepartmentCache.GetAll(false);
            // Besides the user's own groups, every public group in each open department is added,
            // so a user sees more than their memberships.
            foreach (DepartmentEntity department in allowedDepartments)
            {
                if (department.IsInternal || department.IsDeleted)
                    continue;

                // Check if this department is restricted to only allowing the group agent (member) of the department
                if (department.IsRestrictedToMemberAgents && !isSysAdmin)
                    continue;

                // Get all of the groups for this department if they are not already included
                foreach (GroupEntity departmentGroup in groupDictionary.Values)
                {
                    if (departmentGroup.IsInternal || departmentGroup.IsDeleted)
                        continue;

                    // Contains uses the entity's equality, which keeps a group already added
                    // through membership from appearing twice.
                    if (departmentGroup.DepartmentID == department.DepartmentID && !viewableGroups.Contains(departmentGroup))
                        viewableGroups.Add(departmentGroup);
                }
            }

            // Sort the groups
            viewableGroups.Sort();
            return viewableGroups;
        }
    }
}
