using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using EvbeDex.Indexing;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Enums;

namespace BridaNix.HelperClasses.Security
{
    /// <summary>
    /// Static cache of per-role area permissions and specific permissions, shared by all threads
    /// and guarded by one reader/writer lock.
    /// </summary>
    public class EffectiveRolePermissions
    {
        /// <summary>
        /// Key: RoleId, Value: Dictionary where Key:Area, Value Type
        /// </summary>
        static readonly Dictionary<int, Dictionary<RolePermissionsArea, PagePermissionType>> PermissionAreasByRole = new Dictionary<int, Dictionary<RolePermissionsArea, PagePermissionType>>();

        /// <summary>
        /// Key: RoleId, Value: List of Permissions
        /// </summary>
        static readonly Dictionary<int, List<RolePermissionEntity>> PermissionSpecificsByRole = new Dictionary<int, List<RolePermissionEntity>>();

        /// <summary>
        /// Locker used for thread locking read/write
        /// </summary>
        static readonly ReaderWriterLock PermissionAreasByRoleLocker = new ReaderWriterLock();

        /// <summary>
        /// Status of the list that determines whether a refresh is needed
        /// </summary>
        private static bool Dirty = true;


        /// <summary>
        /// Tells the thread the list needs to be refreshed
        /// </summary>
        public static void Clear()
        {
            try
            {
                // A timeout of -1 waits without limit for the writer lock.
                PermissionAreasByRoleLocker.AcquireWriterLock(-1);
                PermissionAreasByRole.Clear();
                PermissionSpecificsByRole.Clear();
                // Marking the cache dirty makes the next permission check rebuild it from the
                // database.
                Dirty = true;
            }
            finally
            {
                if (PermissionAreasByRoleLocker.IsWriterLockHeld)
                    PermissionAreasByRoleLocker.ReleaseWriterLock();
            }

        }

        /// <summary>
        /// Load the permissions by role if they are outdated
        /// </summary>
        private static void ReloadIfNeeded()
        {
            if (!Dirty)
                return;
            Reload();
        }

        /// <summary>
        /// Load the permissions by role
        /// </summary>
        private static void Reload()
        {
            try
            {
                // The writer lock is held for the whole rebuild, so readers never see a
                // half-filled cache.
                PermissionAreasByRoleLocker.AcquireWriterLock(-1);
                PermissionAreasByRole.Clear();
                PermissionSpecificsByRole.Clear();
                // The cache stays dirty until the rebuild finishes, so a failed load is tried
                // again on the next check.
                Dirty = true;

                var areaRolePerms = Data.RoleAreaPermissionEntityBase.GetAll();

                // Add in the ones the person might have with just a specific role request
                var rolePerms = Data.RolePermissionEntityBase.GetAll();

                var roles = Data.RoleEntityBase.GetAll();
                foreach (var role in roles)
                {
                    var areaPermsForRole = new Dictionary<RolePermissionsArea, PagePermissionType>();
                    // If a role has several entries for one area, the last one wins.
                    foreach (var areaPermissionEntry in areaRolePerms.Where(p => p.RoleID == role.RoleID))
                        areaPermsForRole[(RolePermissionsArea)areaPermissionEntry.RolePermissionsArea] = (PagePermissionType)areaPermissionEntry.PagePermissionType;
                    // Every role gets an entry, even one with no area rows, so a missing key means
                    // the role no longer exists.
                    PermissionAreasByRole[(int) role.RoleID] = areaPermsForRole;

                    var rolePermsForList = rolePerms.Where(p => p.RoleID == role.RoleID).ToList();
                    PermissionSpecificsByRole[(int) role.RoleID] = rolePermsForList;
                }
                Dirty = false;
            }
            catch (Exception ex)
            {
                // Load errors are reported and not rethrown; callers then read whatever the cache
                // holds, possibly empty, which means no permission.
                ProblemHandler.ReportProblem(ex, "Problem refreshing effectivepermissions", true, false);
            }
            finally
            {
                if(PermissionAreasByRoleLocker.IsWriterLockHeld)
                    PermissionAreasByRoleLocker.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Maps an area permission level to the actions it allows; unknown levels deny everything.
        /// </summary>
        static bool ActionInPermissionSet(PagePermissionType perm, RolePageActionPermissionTypes action)
        {
            // User has full access - no restrictions
            if (perm == PagePermissionType.Full_Control)
                return true;
            // No access to anything
            if (perm == PagePermissionType.None || perm == PagePermissionType.Custom)
                return false;
            // Modify - no delete or purge
            if (perm == PagePermissionType.Modify)
            {
                switch (action)
                {
                    case RolePageActionPermissionTypes.KbArticle_Delete:
                    case RolePageActionPermissionTypes.KbArticle_PurgeDeleted:
                        return false;
                    default:
                        return true;
                }
            }
            // Only view
            if (perm == PagePermissionType.ReadOnly)
            {
                switch (action)
                {
                    case RolePageActionPermissionTypes.KbArticle_View:
                    case RolePageActionPermissionTypes.NewsItem_View:
                    case RolePageActionPermissionTypes.Report_View:
                        return true;
                    default:
                        return false;
                }
            }
            return false;
        }


        /// <summary>
        /// Returns whether or not the passed in role has permission to perform the specified action in the given area
        /// </summary>
        /// <param name="roleID">RoleID to check</param>
        /// <param name="area">RolePermissionsArea area to check - main area like KB or Reports</param>
        /// <param name="action">RolePageActionPermissionTypes action - like KB_View, Create, etc</param>
        /// <returns>If the person has permission to perform the specified action in the area</returns>
        public static bool HasPermission(int roleID, RolePermissionsArea area, RolePageActionPermissionTypes action)
        {
            return HasPermission(roleID, area, action, null, null);
        }

        /// <summary>
        /// Returns if the given role has permission to perform the specified action on a particular KB category
        /// </summary>
        /// <param name="roleID">RoleID to check</param>
        /// <param name="action">Action to perform - one of the KbArticle_ actions, such as KbArticle_View</param>
        /// <param name="kbCategoryID">KB Category ID to check</param>
        public static bool HasKBPermission(int roleID, RolePageActionPermissionTypes action, int kbCategoryID)
        {
            return HasPermission(roleID, RolePermissionsArea.KbArticles, action, kbCategoryID, null);
        }

        /// <summary>
        /// Returns if the given role has permission to view to a particular report
        /// </summary>
        /// <param name="roleID">Role ID to check</param>
        /// <param name="reportGuid">Report Guid to check</param>
        /// <returns></returns>
        public static bool HasReportPermission(int roleID, string reportGuid)
        {
            return HasPermission(roleID, RolePermissionsArea.Reports, RolePageActionPermissionTypes.Report_View, null, reportGuid);
        }

        /// <summary>
        /// Returns if the given user has access to one or more KB areas even if through an indirect role - not session aware
        /// </summary>
        /// <param name="userID"></param>
        public static bool UserHasAnyKBPermission(int userID)
        {
            var retVal = false;

            // User ID 0 skips the role lookup and falls back to the Everyone role only.
            if (userID != 0)
            {
                var userInRole = UserInRoleCache.GetByUserID(userID);
                foreach (var ur in userInRole)
                {
                    // The loop keeps going after a match; the result is the same either way.
                    if (HasOneOrMoreKBCategories((int)ur.RoleID))
                        retVal = true;
                }
            }

            if (!retVal)
            {
                retVal = HasOneOrMoreKBCategories(RoleEntity.Role_Everyone);
            }
            return retVal;
        }

        /// <summary>
        /// Returns if the given role has permission to perform the specified action residing in a particular access path
        /// Either Area will be specified (like Reports, or KB) or AccessPathID, such as KB Category ID, Discussion Board ID, or guid like Report
        /// </summary>
        /// <param name="roleID">The role ID to check</param>
        /// <param name="area">Area to check - pages like Reports, KB, etc on the BridaNix Interface</param>
        /// <param name="action">Action to check</param>
        /// <param name="kbcategoryid">Check for specific KB Category</param>
        /// <param name="reportitemguid">Check for specific Report</param>
        /// <returns></returns>
        public static bool HasPermission(int roleID, RolePermissionsArea area, RolePageActionPermissionTypes action, int? kbcategoryid, string reportitemguid)
        {
            var perm = false;
            var checkspecificpermission = false;

            try
            {
                // The reload runs before the reader lock is taken, because it needs the writer
                // lock.
                ReloadIfNeeded();

                PermissionAreasByRoleLocker.AcquireReaderLock(-1);

                // A role with no row for this area is denied.
                if (PermissionAreasByRole.TryGetValue(roleID, out var permsByArea) && permsByArea != null && permsByArea.TryGetValue(area, out var areaPerm))
                {
                    if (ActionInPermissionSet(areaPerm, action))
                        perm = true;
                    else if (areaPerm == PagePermissionType.Custom)
                        checkspecificpermission = true;
                }

                if (checkspecificpermission)
                {
                    if (PermissionSpecificsByRole.TryGetValue(roleID, out var permsforRole))
                    {
                        var perms = permsforRole.Where(p => p.RolePageActionPermissionTypeID == (int)action);
                        // With no category or report given, entries for every category or report
                        // with this action are considered.
                        if (kbcategoryid != null)
                            perms = perms.Where(p => p.KbCategoryID == kbcategoryid.Value);
                        if (reportitemguid.HasValue())
                            perms = perms.Where(p => p.ReportItemGuid.EqualsInvariant(reportitemguid));
                        // Among matching specific entries the last one decides, so a later deny
                        // overrides an earlier allow.
                        foreach (var permEntry in perms)
                        {
                            perm = permEntry.IsAllowed;
                        }
                    }
                }
            }
            finally 
            {
                if(PermissionAreasByRoleLocker.IsReaderLockHeld)
                    PermissionAreasByRoleLocker.ReleaseReaderLock();
            }

            return perm;
        }

        /// <summary>
        /// Returns if the given role has permission to view a report in a particular category, or to a specific report
        /// </summary>
        /// <param name="roleID"></param>
        public static bool HasOneOrMoreReports(int roleID)
        {
            var retVal = false;
            var checkspecificpermission = false;

            try
            {
                ReloadIfNeeded();

                PermissionAreasByRoleLocker.AcquireReaderLock(-1);

                // Same lookup as HasPermission, but any allowed specific ReportView entry is
                // enough.
                if (PermissionAreasByRole.TryGetValue(roleID, out var permsByArea) && permsByArea != null && permsByArea.TryGetValue(RolePermissionsArea.Reports, out var areaPerm))
                {
                    if (ActionInPermissionSet(areaPerm, RolePageActionPermissionTypes.Report_View))
                        retVal = true;
                    else if (areaPerm == PagePermissionType.Custom)
                        checkspecificpermission = true;
                }

                if (checkspecificpermission)
                {
                    if (PermissionSpecificsByRole.TryGetValue(roleID, out var permsforRole))
                    {
                        var perms = permsforRole.Where(p => p.RolePageActionPermissionTypeID == (int)RolePageActionPermissionTypes.Report_View);
                        foreach (var permEntry in perms)
                        {
                            if (permEntry.IsAllowed)
                                retVal = true;
                        }
                    }
                }
            }
            finally
            {
                if (PermissionAreasByRoleLocker.IsReaderLockHeld)
                    PermissionAreasByRoleLocker.ReleaseReaderLock();
            }

            return retVal;
        }

        /// <summary>
        /// Returns if the registered user role requires verification to view any KB areas
        /// </summary>
        public static bool KBRequiresVerification()
        {
            // True only when registered users see no KB category but verified users see at least
            // one.
            return !HasOneOrMoreKBCategories(RoleEntity.Role_RegisteredUser) && HasOneOrMoreKBCategories(RoleEntity.Role_VerifiedUser);
        }

        /// <summary>
        /// Returns if the registered user role requires verification to submit news items
        /// </summary>
        public static bool NewsRequiresVerification()
        {
            // True only when registered users cannot submit news but verified users can.
            return !HasPermission((int)RoleEntity.Role_RegisteredUser, RolePermissionsArea.NewsItems, RolePageActionPermissionTypes.NewsItem_Create) && 
                HasPermission((int)RoleEntity.Role_VerifiedUser, RolePermissionsArea.NewsItems, RolePageActionPermissionTypes.NewsItem_Create);
        }

        public static bool HasReportPermissionNoSession(int userId, string reportGuid)
        {
            return HasPermissionNoSession(userId, RolePermissionsArea.Reports, RolePageActionPermissionTypes.Report_View, null, reportGuid);
        }

        /// <summary>
        /// Returns if the given user has permission to perform the specified action residing in a particular access path
        /// Either Area will be specified (like Reports, or KB) or AccessPathID, such as KB Category ID, or guid like Report
        /// </summary>
        /// <param name="userID">The user ID to check</param>
        /// <param name="area">Area to check - pages like Reports, KB, etc on the BridaNix Interface</param>
        /// <param name="action">Action to check</param>
        /// <param name="kbcategoryid">Check for specific KB Category</param>
        /// <param name="reportitemguid">Check for specific Report</param>
        /// <returns></returns>
        public static bool HasPermissionNoSession(int userID, RolePermissionsArea area, RolePageActionPermissionTypes action, int? kbcategoryid, string reportitemguid)
        {
            bool perm = false;
            List<UserInRoleEntity> userInRoles = UserInRoleCache.GetByUserID(userID);
            foreach (UserInRoleEntity userInRole in userInRoles)
            {
                // Role ID 0 is skipped.
                if (userInRole.RoleID == 0)
                    continue;

                if (HasPermission((int)userInRole.RoleID, area, action, kbcategoryid, reportitemguid))
                {
                    perm = true;
                    break;
                }
            }

            // If not assigned specifically the have Everyone permission, add that in
            if (!perm && HasPermission((int)RoleEntity.Role_Everyone, area, action, kbcategoryid, reportitemguid))
                perm = true;

            return perm;
        }

        /// <summary>
        /// Returns whether the given role has access to view atleast one KB category
        /// </summary>
        /// <param name="roleID">Role to check</param>
        public static bool HasOneOrMoreKBCategories(int roleID)
        {
            var retVal = false;
            var checkspecificpermission = false;

            try
            {
                ReloadIfNeeded();

                PermissionAreasByRoleLocker.AcquireReaderLock(-1);

                if (PermissionAreasByRole.TryGetValue(roleID, out var permsByArea) && permsByArea != null && permsByArea.TryGetValue(RolePermissionsArea.KbArticles, out var areaPerm))
                {
                    if (ActionInPermissionSet(areaPerm, RolePageActionPermissionTypes.KbArticle_View))
                        retVal = true;
                    else if (areaPerm == PagePermissionType.Custom)
                        checkspecificpermission = true;
                }

                if (checkspecificpermission)
                {
                    if (PermissionSpecificsByRole.TryGetValue(roleID, out var permsforRole))
                    {
                        // Any one allowed specific KbArticle_View entry, whatever its category, counts as
                        // access.
                        var perms = permsforRole.Where(p => p.RolePageActionPermissionTypeID == (int)RolePageActionPermissionTypes.KbArticle_View);
                        foreach(var permEntry in perms)
                        {
                            if(permEntry.IsAllowed)
                                retVal = true;
                        }
                    }
                }
            }
            finally
            {
                if(PermissionAreasByRoleLocker.IsReaderLockHeld)
                    PermissionAreasByRoleLocker.ReleaseReaderLock();
            }

            return retVal;            
        }

    }
}
