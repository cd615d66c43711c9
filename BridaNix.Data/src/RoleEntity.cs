using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using EvbeDex.Common;

namespace BridaNix.Data
{
    /// <summary>
    /// This class provides the model representation of what will be stored in the
    /// database regarding roles.
    /// </summary>
    /// <seealso cref="BridaNix.Data.RoleEntityBase" />
    [Serializable]
    public class RoleEntity : RoleEntityBase
    {
        #region Fields

        /// <summary>
        /// Defines the role category for employees
        /// </summary>
        public const int RoleCategory_Employee = 0;
        /// <summary>
        /// Defines the role category for end users
        /// </summary>
        public const int RoleCategory_EndUser = 1;

        /// <summary>
        /// Guards RoleCache during rebuild, save and delete so a reset cannot interleave with a
        /// rebuild.
        /// </summary>
        private static readonly object RoleCacheLocker = new object();

        /// <summary>
        /// Defines the role code for the Agent role
        /// </summary>
        public static short Role_Agent = 2;
        /// <summary>
        /// Defines the role code for the Database Administrator role
        /// </summary>
        public static short Role_DatabaseAdministrator = 4;
        /// <summary>
        /// Defines the role code for the Everyone role
        /// </summary>
        public static short Role_Everyone = 6;
        /// <summary>
        /// Defines the role code for the Registered User role
        /// </summary>
        public static short Role_RegisteredUser = 1;
        /// <summary>
        /// Defines the role code for the Management role
        /// </summary>
        public static short Role_Management = 5;
        /// <summary>
        /// Defines the role code for the System Administrator role
        /// </summary>
        public static short Role_SystemAdministrator = 3;
        /// <summary>
        /// Defines the role code for the Verified User role
        /// </summary>
        public static short Role_VerifiedUser = 7;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the rolename in lowercase
        /// Kept removing this property in different methods, but it is needed
        /// for older versions of the dlls to still read the entities until the
        /// client DLLs are are also upgraded
        /// </summary>
        public string LoweredRoleName
        {
            // Read-only here; the value is kept in step by the RoleName setter.
            get { return base.LoweredRoleName; }
        }

        /// <summary>
        /// Gets or sets the display name for the role
        /// </summary>
        public string RoleName
        {
            get { return base.RoleName; }
            set
            {
                base.RoleName = value;
                // Every name change also rewrites the lowered copy. A null name throws here before
                // either field is complete, because RoleName is set first.
                base.LoweredRoleName = value.ToLowerInvariant();
            }
        }

        /// <summary>
        /// The number of users assigned to this role
        /// </summary>
        public int CountOfUsersInRole
        {
            get
            {
                var val = 0;

                try
                {
                    // The Everyone role always reports zero members, whatever is in the membership
                    // table.
                    if (RoleID == Role_Everyone) //No one is actually 'in' this role by default
                        val = 0;
                    else if (RoleID == Role_VerifiedUser)
                    {
                        // Verified users are counted from the user table, not role membership: not
                        // deleted, email verified, and excluding the queue user.
                        var sql = "select count(*) from " + UserEntityBase.TableName + " where IsDeleted = 0 and UserID != @uid2 and IsEmailVerified != 0";
                        val = DataLayerShortcut.ExecuteScalar(sql, new SqlParameter("@uid2", UserEntity.User_Queue));
                    }
                    else
                    {
                        var sql = "select count(*) from " + UserInRoleEntityBase.TableName +
                              " where RoleID = @roleid and UserID != @uid2";

                        // Membership count for this role, again excluding the queue user. Any
                        // database error is swallowed and the count reads as zero.
                        val = DataLayerShortcut.ExecuteScalar(sql, new SqlParameter("@roleid", RoleID), new SqlParameter("@uid2", UserEntity.User_Queue));
                    }
                }
                catch { }

                return val;
            }
        }

        /// <summary>
        /// Returns the display description name which is the description, however, if the
        /// description is prefixed with a '#', then the local language version will be returned.
        /// </summary>
        public string DisplayDescription
        {
            get
            {
                // A leading '#' marks a resource key. "#Roles.Agent" looks up "Roles.Agent"; a
                // lone "#" is returned as is. A null Description throws here.
                if (Description.StartsWith("#")
                    && Description.Length > 1)
                    return ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(Description.Substring(1));
                else
                    return Description;
            }
        }

        /// <summary>
        /// Returns the friendly name of the role category 
        /// </summary>
        public string RoleCategoryName
        {
            get
            {
                // Any category other than Employee is shown as end users.
                if (RoleCategory == RoleCategory_Employee)
                    return ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent("@Employees");
                return ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent("@EndUsers");
            }
        }

        #endregion

        #region Create

        /// <summary>
        /// Makes sure the default role entities exist
        /// </summary>
        public static void EnsureTypesCreated()
        {
            // The fixed role codes are passed explicitly so each role keeps its ID; Save only
            // generates an ID when RoleID is 0.
            CreateRoleIfNeeded(Role_RegisteredUser, "#Roles.RegisteredUser", "RegisteredUser", 1, RoleCategory_EndUser);
            CreateRoleIfNeeded(Role_Agent, "#Roles.Agent", "Agent", 2, RoleCategory_Employee);
            CreateRoleIfNeeded(Role_SystemAdministrator, "#Roles.SystemAdministrator", "SysAdmin", 3, RoleCategory_Employee);
            CreateRoleIfNeeded(Role_DatabaseAdministrator, "#Roles.DatabaseAdministrator", "DBAdmin", 4, RoleCategory_Employee);
            CreateRoleIfNeeded(Role_Management, "#Roles.Management", "Management", 5, RoleCategory_Employee);
            CreateRoleIfNeeded(Role_Everyone, "#Roles.Everyone", "Everyone", 6, RoleCategory_EndUser);
            CreateRoleIfNeeded(Role_VerifiedUser, "#Roles.VerifiedUser", "VerifiedUser", 5, RoleCategory_EndUser);
        }

        /// <summary>
        /// Creates a RoleEntity for the incoming role if needed.  Else, updates the role category
        /// </summary>
        private static void CreateRoleIfNeeded(short id, string description, string roleName, int displayorder, int category)
        {
            try
            {
                // An existing role only has its category corrected; name, description and display
                // order are never overwritten.
                var existing = Get(id); //try to get the role
                if (existing != null)
                {
                    //Update the rolecategory if it isn't set
                    if (existing.RoleCategory != category)
                    {
                        existing.RoleCategory = category;
                        existing.Save();
                    }
                    return; //Already there
                }
                
                var entity = new RoleEntity //It is a new role
                                 {
                                     Description = description,
                                     RoleID = id,
                                     RoleName = roleName,
                                     DisplayOrder = displayorder,
                                     ApplyParentKbCategoryPermissions = true,
                                     RoleCategory = category
                                 };
                // Errors for one role are swallowed so the other default roles are still created.
                entity.Save();
            }
            catch { }
        }
        #endregion

        #region Private Cache and Utility Code
        /// <summary>
        /// Null means stale; Save and Delete reset it and GetDictionaryWithCache rebuilds it.
        /// </summary>
        private static Dictionary<short, RoleEntity> RoleCache;
        #endregion

        #region Public Cache and Utility Code

        /// <summary>
        /// Returns the file name of the image for the role.  
        /// Example: GetRole16x16Image(RoleID.AGENT, false) returns UserGreen.gif which is an icon of the 
        ///     agent user shown in green signifying roleID = agent
        /// </summary>
        /// <param name="RoleID">Role ID to look up</param>
        /// <param name="IsVerified">Will it include the check mark next to the icon</param>
        /// <returns>String value of the image</returns>
        public static string GetRole16x16Image(short RoleID, bool IsVerified)
        {
            // Role 0 and any unknown role ignore IsVerified and always get the same image.
            if (RoleID == Role_DatabaseAdministrator)
            {
                if (!IsVerified)
                    return "userBlack.gif";
                return "userBlack-check.gif";
            }
            if (RoleID == Role_SystemAdministrator)
            {
                if (!IsVerified)
                    return "userRed.gif";
                return "userRed-check.gif";
            }
            if (RoleID == Role_Agent)
            {
                if (!IsVerified)
                    return "UserGreen.gif";
                return "UserGreen-check.gif";
            }
            if (RoleID == Role_RegisteredUser)
            {
                if (!IsVerified)
                    return "userWhite.gif";
                return "userWhite-check.gif";
            }
            if (RoleID == 0)
            {
                if (!IsVerified)
                    return "BlockedSenders.gif";
                return "BlockedSenders.gif";
            }
            if (!IsVerified)
                return "userDisabled.gif";
            return "userDisabled.gif";
        }
        
        /// <summary>
        /// Saves the role
        /// </summary>
        public void Save()
        {
            // Generated IDs are one above the current maximum, never below 200. With a maximum of
            // 7 the new role gets 200; with a maximum of 250 it gets 251.
            if (RoleID == 0)
            {
                //Create a role ID
                RoleID =
                    System.Convert.ToInt16(
                        RoleEntityBase.GetAll().Max(r => r.RoleID) + 1);
                if (RoleID < 200)
                    RoleID = 200;
            }

            // The cache is dropped after the save while holding the lock, so a concurrent rebuild
            // cannot store pre-save data.
            lock (RoleCacheLocker)
            {
                base.Save();
                RoleCache = null;
            }
        }

        /// <summary>
        /// Gets the dictionary of roles indexed by role ID. You should only cache the
        /// collection if you need it for an extended period of time and be sure to set
        /// it to null if any roles are modified or added in the collection.
        /// </summary>
        public static Dictionary<short, RoleEntity> GetDictionaryWithCache()
        {
            // The cache is read once into a local so a concurrent reset to null cannot affect this
            // call.
            var roles = RoleCache;
            if (roles == null)
            {
                lock (RoleCacheLocker)
                {
                    roles = new Dictionary<short, RoleEntity>();
                    // During a pending database upgrade an empty dictionary is returned and not
                    // cached, so the next call tries again.
                    if (!DatabaseUpgrade.NeedsUpgrade)
                    {
                        foreach (var role in RoleEntityBase.GetAll())
                            roles[role.RoleID] = role;
                        RoleCache = roles;
                    }
                }
            }
            return roles;
        }

        /// <summary>
        /// Deletes the role
        /// </summary>
        public void Delete()
        {
            // The cache is cleared under the same lock used for rebuilding so a stale copy is not
            // kept.
            lock (RoleCacheLocker)
            {
                // The role's page permissions go first: on MySQL their key to the role's area
                // permissions, which the role's row deletes with it, would refuse the delete.
                DataLayerShortcut.ExecuteNonQuery("delete from " + RolePermissionEntityBase.TableName + " where RoleID = @roleid", new SqlParameter("@roleid", RoleID));
                RoleEntityBase.Delete(RoleID);
                RoleCache = null;
            }
        }
        #endregion
    }
}
