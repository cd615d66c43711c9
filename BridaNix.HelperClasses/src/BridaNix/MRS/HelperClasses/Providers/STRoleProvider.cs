using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Caching;
using System.Web.Security;
using BridaNix.Data;
using BridaNix.Data.Caching;

namespace BridaNix.MRS.HelperClasses.Providers
{
    /// <summary>
    /// Role Provider for the application.
    /// </summary>
    public class STRoleProvider : RoleProvider
    {
        /// <summary>
        /// Gets or sets the name of the application to store and retrieve role information for.
        /// </summary>
        public override string ApplicationName
        {
            get
            {
                return "";
            }
            set
            {
            }
        }

        /// <summary>
        /// Adds the specified user names to the specified roles for the configured applicationName.
        /// </summary>
        /// <param name="usernames">A string array of user names to be added to the specified roles.</param>
        /// <param name="roleNames">A string array of the role names to add the specified user names to.</param>
        public override void AddUsersToRoles(string[] usernames, string[] roleNames)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Adds a new role to the data source for the configured applicationName.
        /// </summary>
        /// <param name="roleName">The name of the role to create.</param>
        public override void CreateRole(string roleName)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Removes a role from the data source for the configured applicationName.
        /// </summary>
        /// <param name="roleName">The name of the role to delete.</param>
        /// <param name="throwOnPopulatedRole">If true, throw an exception if roleName has one or more members and do not delete roleName.</param>
        /// <returns>true if the role was successfully deleted; otherwise, false.</returns>
        public override bool DeleteRole(string roleName, bool throwOnPopulatedRole)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Gets an array of user names in a role where the user name contains the specified user name to match.
        /// </summary>
        /// <param name="roleName">The role to search in.</param>
        /// <param name="usernameToMatch">The user name to search for.</param>
        /// <returns>A string array containing the names of all the users where the user name matches usernameToMatch and the user is a member of the specified role.</returns>
        public override string[] FindUsersInRole(string roleName, string usernameToMatch)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Gets a list of all the roles for the configured applicationName.
        /// </summary>
        /// <returns>A string array containing the names of all the roles stored in the data source for the configured applicationName.</returns>
        public override string[] GetAllRoles()
        {
            var roleDict = RoleEntity.GetDictionaryWithCache();

            var roleNameList = new List<string>();
            foreach (RoleEntity r in roleDict.Values)
            {
                roleNameList.Add(r.RoleName);
            }

            return roleNameList.ToArray();
        }

        /// <summary>
        /// Clears the cache used to store role memberships for a specified username
        /// </summary>
        /// <param name="username">Username</param>
        public static void ClearRoleCache(string username)
        {
            var cacheKey = "STRoleProvider:Roles:" + username;
            HttpRuntime.Cache.Remove(cacheKey);
        }

        /// <summary>
        /// Gets a list of the roles that a specified user is in for the configured applicationName.
        /// </summary>
        /// <param name="username">The user to return a list of roles for.</param>
        /// <returns>A string array containing the names of all the roles that the specified user is in for the configured applicationName.</returns>
        public override string[] GetRolesForUser(string username)
        {
            // Must match the key built in ClearRoleCache, or clearing has no effect.
            var cacheKey = "STRoleProvider:Roles:" + username;
            var roles = HttpRuntime.Cache[cacheKey] as string[];
            if (roles != null)
                return roles;

            try
            {
                var roleDict = RoleEntity.GetDictionaryWithCache();
                if (roleDict != null && roleDict.Count > 0)
                {
                    var userInRoleList = UserInRoleCache.GetForUserName(username);

                    var list = new List<string>();
                    foreach (UserInRoleEntity uir in userInRoleList)
                    {
                        RoleEntity role;
                        if (roleDict.TryGetValue(uir.RoleID, out role))
                        {
                            //Custom roles only need #roleID appended
                            if (role.IsCustomRole)
                            {
                                list.Add("#" + role.RoleID.ToString());
                            }
                            else
                            {
                                list.Add(role.LoweredRoleName);
                                //Append the prefixed roleID
                                list.Add("#" + role.RoleID);
                            }
                        }
                    }

                    // Every user is always given the Everyone role, even with no rows.
                    if (list.Count == 0 || !list.Contains("#" + RoleEntity.Role_Everyone.ToString()))
                        list.Add("#" + RoleEntity.Role_Everyone.ToString());

                    try 
                    { 
                        UserEntity user = UserEntity.GetByUsername(username, false);
                        if (user != null && user.IsEmailVerified)
                            list.Add("#"+ RoleEntity.Role_VerifiedUser.ToString());
                    }
                    catch { }

                    roles = list.ToArray();


                    // Add to cache for brief period of time so that multiple requests on the same page do not re-query the DB
                    HttpRuntime.Cache.Insert(cacheKey, roles, null, DateTime.Now.AddMinutes(5), Cache.NoSlidingExpiration);
                }
                else
                {
                    // There's no users in the database - code for fresh install.
                    roles = new string[] { "#" + RoleEntity.Role_Everyone.ToString() };
                }
            }
            catch
            {
                // On error the result is null unless an upgrade is pending; IsUserInRole treats
                // null as no roles.
                if (DatabaseUpgrade.NeedsUpgrade)
                    roles = new string[] { "#" + RoleEntity.Role_Everyone.ToString() };
            }
            return roles;
        }

        /// <summary>
        /// Gets a list of users in the specified role for the configured applicationName.
        /// </summary>
        /// <param name="roleName">The name of the role to get the list of users for.</param>
        /// <returns>A string array containing the names of all the users who are members of the specified role for the configured applicationName.</returns>
        public override string[] GetUsersInRole(string roleName)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Gets a value indicating whether the specified user is in the specified role for the configured applicationName.
        /// </summary>
        /// <param name="username">The user name to search for.</param>
        /// <param name="roleName">The role to search in.</param>
        /// <returns>true if the specified user is in the specified role for the configured applicationName; otherwise, false.</returns>
        public override bool IsUserInRole(string username, string roleName)
        {
            // Lowered so built-in names match the lowered names from GetRolesForUser; "#" IDs are
            // unaffected.
            roleName = roleName.ToLowerInvariant();
            string[] roles = GetRolesForUser(username);
            if (roles == null)
                return false;

            foreach (string s in roles)
            {
                if (roleName == s)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Removes the specified user names from the specified roles for the configured applicationName.
        /// </summary>
        /// <param name="usernames">A string array of user names to be removed from the specified roles.</param>
        /// <param name="roleNames">A string array of role names to remove the specified user names from.</param>
        public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Gets a value indicating whether the specified role name already exists in the role data source for the configured applicationName.
        /// </summary>
        /// <param name="roleName">The name of the role to search for in the data source.</param>
        /// <returns>true if the role name already exists in the data source for the configured applicationName; otherwise, false.</returns>
        public override bool RoleExists(string roleName)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
