using System;
using System.Collections.Generic;
using BridaNix.Data.Caching;
using BridaNix.Data.SpecialQueries;
using BridaNix.Data.Utilities;

namespace BridaNix.Data
{
    /// <summary>
    /// Contains information about a member.
    /// </summary>
    [Serializable]
    public class UserInRoleEntity : UserInRoleEntityBase
    {
        /// <summary>
        /// A DateAddedUTC still at DateTime.MinValue counts as unset and is stamped with the
        /// current time.
        /// </summary>
        public void Save()
        {
            // This fill in convenient date values
            if (DateAddedUTC == DateTime.MinValue)
                DateAddedUTC = DateTimeProxy.UtcNow;

            //save the data
            base.Save();

            // Automatically set up a default notification profile when a user is assigned to certain roles
            // Do not assign a notification profile to guests
            if (RoleID == RoleEntity.Role_Agent || RoleID == RoleEntity.Role_DatabaseAdministrator || RoleID == RoleEntity.Role_SystemAdministrator)
            {
                // Does this user have any notification profiles yet?
                if (EventProfileEntity.GetByUserID(UserID).Count == 0)
                {
                    // Add a default notification profile for this user with email off since it is unconfigured and not verified
                    EventProfileEntity eventProfile = new EventProfileEntity()
                    {
                        UserID = UserID,
                        Name = "Default Notification Profile",
                        DoPopup = true,
                        DoEmail = false,
                        DoSms = false,
                        DoMsn = false,
                        EmailAddress = string.Empty,
                        SmsAddress = string.Empty,
                        MsnAddress = string.Empty,
                        IsDefaultProfile = true,
                    };

                    // Only popup is on, and the addresses stay empty until the user configures
                    // them.
                    eventProfile.Save();
                }
            }

            //clear the cache to ensure other threads acknowledge this change
            UserCache.Clear();
            // Both caches are cleared after every save, whatever the role.
            UserInRoleCache.Clear();
        }

        /// <summary>
        /// Deletes the row with the specified key.
        /// </summary>
        /// <param name="uid">Primary Key.</param>
        /// <param name="rid">Primary Key.</param>
        new public static void Delete(int uid, short rid)
        {
            // Delete units if the role is agent
            if (rid == RoleEntity.Role_Agent)
                UserInGroupEntity.DeleteRelationByUser(uid); // Delete unit relationships for this user
            //Removing cascades

            UserInRoleEntityBase.Delete(uid, rid);

            //clear the cache to ensure other threads acknowledge this change
            UserCache.Clear();
            UserInRoleCache.Clear();
        }

        public static List<UserInRoleEntity> GetForUserName(string UserName)
        {
            string sql = "select UIR.* from " + UserInRoleEntityBase.TableName + " as UIR " +
                         "inner join " + UserEntity.TableName + " as U on UIR.UserID = U.UserID " +
                         "where U.LoweredUsername = @un";

            // Usernames are matched against the lowered column, so the lookup ignores case.
            return UserInRoleEntity.GetListFromQuery(sql, 
                                        new System.Data.SqlClient.SqlParameter("@un", UserName.ToLowerInvariant() ));
        }

        public static bool IsUserInRole(int UserID, short RoleID)
        {
            // While the database needs an upgrade or reports version 0.0, the table is not
            // queried; only the primary admin counts as a system or database administrator, and
            // every other check returns false.
            if (DatabaseUpgrade.NeedsUpgrade || DatabaseUpgrade.CurrentDBVersion == new Version(0, 0))
            {
                //handle black magic of 0.0.0.0 database doing things where root user is dba and system admin
                if (UserID == BridaNix.Data.UserEntity.User_PrimaryAdmin)
                    if (RoleID == RoleEntity.Role_SystemAdministrator || RoleID == RoleEntity.Role_DatabaseAdministrator)
                        return true;

                //bad things in this db, so the answer is no
                return false;
            }

            //ok, normal db, do it normally
            return DataLayerShortcut.ExecuteScalar("select count(*) from " + UserInRoleEntityBase.TableName +
                                           " where RoleID = @roleid and UserID = @userid",
                                           new System.Data.SqlClient.SqlParameter("@roleid", RoleID),
                                           new System.Data.SqlClient.SqlParameter("@userid", UserID)
                                      ) > 0;
        }
    }
}
