/*
 * Adds permission queries by role, area, knowledge-base category and page-action type on top of
 * RolePermissionEntityBase, first looking up the role's area record where an area is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BridaNix.Data
{
    [Serializable]
    public class RolePermissionEntity : RolePermissionEntityBase
    {
        /// <summary>
        /// The area record's RoleAreaPermissionsID is read directly from the lookup result, so a
        /// matching area record must exist for the role and area.
        /// </summary>
        public static List<RolePermissionEntity> GetByRoleIDAndRolePermissionsArea(int roleId, Enums.RolePermissionsArea rolePermissionsArea)
        {
            var areaPerm = RoleAreaPermissionEntity.GetByRolePermissionsAreaAndRoleID(roleId, rolePermissionsArea);
            return GetListFromQuery("select * from " + TableName + " where RoleID = @RoleID and RoleAreaPermissionsID = @RoleAreaPermissionsID", new System.Data.SqlClient.SqlParameter("@RoleID", roleId), new System.Data.SqlClient.SqlParameter("@RoleAreaPermissionsID", areaPerm.RoleAreaPermissionsID));
        }

        /// <summary>
        /// Deletes by the same two keys, resolving the area record the same way first.
        /// </summary>
        public static void DeleteAllForRoleIDAndRolePermissionArea(int roleId, Enums.RolePermissionsArea rolePermissionsArea)
        {
            var areaPerm = RoleAreaPermissionEntity.GetByRolePermissionsAreaAndRoleID(roleId, rolePermissionsArea);
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where RoleID = @RoleID and RoleAreaPermissionsID = @RoleAreaPermissionsID", new System.Data.SqlClient.SqlParameter("@RoleID", roleId), new System.Data.SqlClient.SqlParameter("@RoleAreaPermissionsID", areaPerm.RoleAreaPermissionsID));
        }

        public static List<RolePermissionEntity> GetByKbCategoryID(int kbCategoryID)
        {
            return GetListFromQuery("select * from " + TableName + " where KbCategoryID = @KbCategoryID ", new System.Data.SqlClient.SqlParameter("@KbCategoryID", kbCategoryID));
        }

        public static RolePermissionEntity GetByRoleIDAndRolePageActionPermissionTypeID(int roleId, int rolePageActionPermissionTypeId)
        {
            // roleId is narrowed with Convert.ToInt16, which throws OverflowException outside the
            // short range; the type filter then runs in memory and returns the first match or
            // null.
            return
              RolePermissionEntityBase.GetByRoleID(Convert.ToInt16(roleId)).Where(r => r.RolePageActionPermissionTypeID == rolePageActionPermissionTypeId).FirstOrDefault();
        }
    }
}
