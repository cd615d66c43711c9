/*
 * Makes sure every role page-action permission type known to the code has a row in the database,
 * and looks those rows up by area. A fixed list of descriptors is matched by ID against the cached
 * set of existing rows, and only the IDs that are absent get inserted. Rows already present are
 * left unchanged, so edited names or areas in the list never reach them. Persisting only goes
 * through Save(true), because the parameterless Save override does nothing. Insert failures are
 * swallowed one item at a time, so a failed row does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BridaNix.Data.Caching;
using BridaNix.Data.Enums;
using BridaNix.Data.Utilities;

namespace BridaNix.Data
{
    /// <summary>
    /// Entity for managing a single RolePageActionPermissionType.  
    /// </summary>
    [Serializable()]
    public class RolePageActionPermissionTypeEntity : RolePageActionPermissionTypeEntityBase
    {
        #region Static Methods
        /// <summary>
        /// This method will ensure that any newly added role permission types get stored in the database
        /// </summary>
        public static void EnsureRolePermissionTypesCreated()
        {
            // The constructor's order is (type, englishName, displayName, area), so the plain word
            // such as "Create" becomes EnglishName and the "~RolePermissionType_..." text becomes
            // DisplayName. The area enum is cast to int so it can be stored as a plain number.
            List<RolePermissionTypeData> roles = new List<RolePermissionTypeData> {
                new RolePermissionTypeData(RolePageActionPermissionTypes.KbArticle_Create, "Create", "~RolePermissionType_KbArticle_Create", (int)Enums.RolePermissionsArea.KbArticles),
                new RolePermissionTypeData(RolePageActionPermissionTypes.KbArticle_Delete, "Delete", "~RolePermissionType_KbArticle_Delete", (int)Enums.RolePermissionsArea.KbArticles),
                new RolePermissionTypeData(RolePageActionPermissionTypes.KbArticle_MarkReviewed, "Mark Reviewed", "~RolePermissionType_KbArticle_MarkReviewed", (int)Enums.RolePermissionsArea.KbArticles),
                new RolePermissionTypeData(RolePageActionPermissionTypes.KbArticle_Modify, "Modify", "~RolePermissionType_KbArticle_Modify", (int)Enums.RolePermissionsArea.KbArticles),
                new RolePermissionTypeData(RolePageActionPermissionTypes.KbArticle_View, "View", "~RolePermissionType_KbArticle_View", (int)Enums.RolePermissionsArea.KbArticles),
                new RolePermissionTypeData(RolePageActionPermissionTypes.KbArticle_PurgeDeleted, "PurgeDeleted", "~RolePermissionType_KbArticle_PurgeDeleted", (int)Enums.RolePermissionsArea.KbArticles),
                new RolePermissionTypeData(RolePageActionPermissionTypes.NewsItem_Create, "Create", "~RolePermissionType_NewsItem_Create", (int)Enums.RolePermissionsArea.NewsItems),
                new RolePermissionTypeData(RolePageActionPermissionTypes.NewsItem_Delete, "Delete", "~RolePermissionType_NewsItem_Delete", (int)Enums.RolePermissionsArea.NewsItems),
                new RolePermissionTypeData(RolePageActionPermissionTypes.NewsItem_MarkReviewed, "Mark Reviewed", "~RolePermissionType_NewsItem_MarkReviewed", (int)Enums.RolePermissionsArea.NewsItems),
                new RolePermissionTypeData(RolePageActionPermissionTypes.NewsItem_Modify, "Modify", "~RolePermissionType_NewsItem_Modify", (int)Enums.RolePermissionsArea.NewsItems),
                new RolePermissionTypeData(RolePageActionPermissionTypes.NewsItem_View, "View", "~RolePermissionType_NewsItem_View", (int)Enums.RolePermissionsArea.NewsItems),
                new RolePermissionTypeData(RolePageActionPermissionTypes.NewsItem_PurgeDeleted, "PurgeDeleted", "~RolePermissionType_NewsItem_PurgeDeleted", (int)Enums.RolePermissionsArea.NewsItems),
                new RolePermissionTypeData(RolePageActionPermissionTypes.Report_View, "View", "~RolePermissionType_Report_View", (int)Enums.RolePermissionsArea.Reports),
                new RolePermissionTypeData(RolePageActionPermissionTypes.Ticket_MarkAsDeleted, "Mark as deleted", "~RolePermissionType_Ticket_MarkAsDeleted", (int)Enums.RolePermissionsArea.Tickets),
                new RolePermissionTypeData(RolePageActionPermissionTypes.Ticket_MarkAsSpam, "Mark as spam", "~RolePermissionType_Ticket_MarkAsSpam", (int)Enums.RolePermissionsArea.Tickets),
                new RolePermissionTypeData(RolePageActionPermissionTypes.Ticket_PurgeDeleted, "Purge deleted", "~RolePermissionType_Ticket_PurgeDeleted", (int)Enums.RolePermissionsArea.Tickets),
                new RolePermissionTypeData(RolePageActionPermissionTypes.Ticket_PurgeSpam, "Purge spam", "~RolePermissionType_Ticket_PurgeSpam", (int)Enums.RolePermissionsArea.Tickets),
                new RolePermissionTypeData(RolePageActionPermissionTypes.ManagementArea_ViewManageTab, "View Manage Tab", "~RolePermissionType_ManagementArea_ViewManageTab", (int)Enums.RolePermissionsArea.ManagementArea),
            };
            // Adding a new permission only takes a new entry above. Any type already in the
            // database is skipped by ID.
            CreateRolePermissionTypesFromList(roles);
        }

        /// <summary>
        /// Creates role permission types from a list in a bulk way
        /// </summary>
        private static void CreateRolePermissionTypesFromList(IEnumerable<RolePermissionTypeData> roles)
        {
            // The existing rows come from RolePageActionPermissionTypeCache, not from a fresh
            // query. So an ID can look missing if the cache is stale.
            List<RolePageActionPermissionTypeEntity> allRolePermissions = RolePageActionPermissionTypeCache.GetAll();
            // Existing rows are indexed by ID so each check below is a single dictionary lookup.
            Dictionary<int, RolePageActionPermissionTypeEntity> existingRolePermissions = new Dictionary<int, RolePageActionPermissionTypeEntity>();
            // The indexer assignment overwrites rather than throws, so if the cache held two rows
            // with one ID, the last one would win.
            foreach (RolePageActionPermissionTypeEntity rolePermission in allRolePermissions)
                existingRolePermissions[rolePermission.RolePageActionPermissionTypeID] = rolePermission;
            foreach (RolePermissionTypeData role in roles)
            {
                // The dictionary is not updated after an insert. If the input held the same ID
                // twice, a second insert would be attempted, and its failure would be swallowed by
                // the catch.
                if (!existingRolePermissions.ContainsKey(role.RolePageActionPermissionTypeId))
                {
                    // Must not have the permission in the database, create it now
                    try
                    {
                        // The explicit ID comes from the enum value, so database IDs match the
                        // enum.
                        RolePageActionPermissionTypeEntity existingRolePermission = new RolePageActionPermissionTypeEntity
                        {
                            RolePageActionPermissionTypeID = role.RolePageActionPermissionTypeId,
                            DisplayName = role.DisplayName,
                            EnglishName = role.EnglishName,
                            RolePermissionsArea = role.RolePermissionsArea
                        };
                        // This must be Save(true). A call to Save() with no arguments hits the
                        // empty override and writes nothing.
                        existingRolePermission.Save(true);
                    }
                    catch
                    {
                        // Don't bother with exception since it may just be due to stuff working on parrallel threads or something
                    }
                }
            }
        }

        /// <summary>
        /// Gets a matching list of <see cref="RolePageActionPermissionTypeEntity" />s by RolePermissionsArea
        /// </summary>
        public static List<RolePageActionPermissionTypeEntity> GetByRolePermisisonsArea(RolePermissionsArea rolePermissionsArea)
        {
            // The filter uses a parameter for the area value rather than concatenating it into the
            // SQL. Only TableName is joined into the text.
            return GetListFromQuery("select * from " + TableName + " where RolePermissionsArea = @RolePermissionsArea", new System.Data.SqlClient.SqlParameter("@RolePermissionsArea", rolePermissionsArea));
        }
        #endregion

        #region Non-Static Methods
        /// <summary>
        /// Only true reaches base.Save. With false, nothing is written and no error is raised.
        /// </summary>
        public void Save(bool isCommonObject) { if (isCommonObject) base.Save();}

        /// <summary>
        /// Saves current changes in this RolePageActionPermissionTypeEntity instance to the database
        /// </summary>
        /// <remarks>
        /// This is to ensure they use the Save(bool) overload only
        /// </remarks>
        /// <seealso cref="BridaNix.Data.RolePageActionPermissionTypeEntity.Save(bool)" />
        public override void Save()
        { }
        #endregion
        /// <summary>
        /// An immutable descriptor for one permission type, used only as input to
        /// CreateRolePermissionTypesFromList.
        /// </summary>
        private struct RolePermissionTypeData
        {
            /// <summary>
            /// The text stored as the entity's DisplayName. In the list above it is the
            /// "~RolePermissionType_..." value.
            /// </summary>
            public readonly string DisplayName;
            /// <summary>
            /// The plain name stored as EnglishName, such as "Mark Reviewed".
            /// </summary>
            public readonly string EnglishName;
            /// <summary>
            /// This is the int form of a RolePermissionsArea value, cast by the caller.
            /// </summary>
            public readonly int RolePermissionsArea;
            /// <summary>
            /// The enum cast to int, used both as the dictionary key and as the row's explicit
            /// primary ID.
            /// </summary>
            public readonly int RolePageActionPermissionTypeId;
            /// <summary>
            /// The display and English names come in the opposite order to the fields above.
            /// Callers must pass the English name second.
            /// </summary>
            public RolePermissionTypeData(RolePageActionPermissionTypes rolePageActionPermissionType, string englishName, string displayName, int rolePermissionsArea)
            {
                DisplayName = displayName;
                EnglishName = englishName;
                // Casting here keeps every descriptor's ID equal to its enum value, which the
                // existence check in CreateRolePermissionTypesFromList relies on.
                RolePageActionPermissionTypeId = (int)rolePageActionPermissionType;
                RolePermissionsArea = rolePermissionsArea;
            }
        }
    }
}
