/*
 * Plain property bag for one role row: ID, name, user count, description and two flags,
 * IsCustomRole and ApplyParentKbCategoryPermissions.
 */
using System;

namespace BridaNix.Data.PresentationViews
{
    public class RolesViewDTO
    {
        public int RoleID { get; set; } 
        public string RoleName { get; set; } 
        public int UsersInRole { get; set; } 
        public Boolean IsCustomRole { get; set; } 
        public string Description { get; set; }
        public Boolean ApplyParentKbCategoryPermissions { get; set; }
    }
}
