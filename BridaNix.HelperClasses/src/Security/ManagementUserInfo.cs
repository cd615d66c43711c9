/*
 * Resolves the management-portal user from a forms-authentication cookie and stores the result in
 * the request's item collection, so later lookups in the same request skip decryption and the user
 * cache. RefreshLogin writes that cookie, and Logout expires it and clears two session keys.
 * IsAuthorized gates a login by role; agents also face database, activation and licence seat
 * checks. While no database version is recorded or an upgrade is pending, the configured primary
 * admin name is loaded directly and given fixed roles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Common.TimeZone;
using EvbeDex.Events;
using BridaNix.Data.Events;
using BridaNix.Data.Enums;
using BridaNix.Data.Caching;
using EvbeDex.Licensing;

namespace BridaNix.HelperClasses.Security
{
    /// <summary>
    /// Represents information about the current user that is authenticating through the management portal
    /// </summary>
    public class ManagementUserInfo : UserBase
    {
        /// <summary>
        /// Key for the resolved user in HttpContext.Items, which lives only for one request.
        /// </summary>
        public const string ManagementUserKey = "{B1745457-588E-4b58-BC94-5B650FE3F194}";
        /// <summary>
        /// Cookie holding the encrypted ticket that RefreshLogin writes and GetCurrentUser reads.
        /// </summary>
        public const string ManagementCookieName = "MANAGE.ASPXAUTH";

        /// <summary>
        /// Gets the current user entity for the management portal
        /// </summary>
        public override UserEntity GetCurrentUser(HttpContext context)
        {
            try
            {
                // A stored entry means an earlier call in this request already resolved the user.
                // A null result is never stored, so an anonymous request re-reads the cookie on
                // each call.
                object storeOnContext = context.Items[ManagementUserKey];
                if (storeOnContext == null)
                {
                    HttpCookie authCookie = context.Request.Cookies[ManagementCookieName];
                    if (authCookie != null && !string.IsNullOrEmpty(authCookie.Value))
                    {
                        FormsAuthenticationTicket authTicket = FormsAuthentication.Decrypt(authCookie.Value);

                        // Version 0.0 means no schema version is recorded yet. In that state, or
                        // with an upgrade pending, the primary admin is fetched by name instead of
                        // through the user cache.
                        bool needs_db_sync = DatabaseUpgrade.NeedsUpgrade || DatabaseUpgrade.CurrentDBVersion == new Version(0, 0);
                        bool primaryadmin = authTicket.Name.EqualsInvariant(GlobalSettings.Settings.AdminUserName);
                        if (primaryadmin && needs_db_sync != false)
                        {
                            context.Items[ManagementUserKey] = UserEntity.GetByUsername(GlobalSettings.Settings.AdminUserName);
                        }
                        else
                        {
                            // Only agents and admins are searched, so a ticket naming anyone else
                            // leaves nothing stored and the method returns null, unless the name
                            // is the primary admin's.
                            var users = UserCache.GetAllAgentsAndAdmins(false);
                            var usersbyname = from p in users where p.UserName.EqualsInvariant(authTicket.Name) select p;

                            // Example: the ticket names the admin but the cache has no such entry,
                            // so the admin is loaded directly by username.
                            if (usersbyname.Count() == 0 && primaryadmin != false)
                            {
                                context.Items[ManagementUserKey] = UserEntity.GetByUsername(GlobalSettings.Settings.AdminUserName);
                            }
                            else
                            {
                                if (usersbyname.Count() > 0)
                                {
                                    // With duplicate names, the first match wins.
                                    context.Items[ManagementUserKey] = usersbyname.ElementAt(0);
                                }
                            }
                        }
                    }

                    storeOnContext = context.Items[ManagementUserKey];
                }

                if (storeOnContext != null)
                    return (UserEntity)storeOnContext;
            }
            catch
            {
                // Any failure, such as a ticket that cannot be decrypted, expires the cookie five
                // years back so the browser drops it. The two session flags are also cleared, and
                // the method falls through to return null.
                HttpCookie clearCookie = context.Request.Cookies.Get(ManagementCookieName);
                if (clearCookie != null)
                {
                    clearCookie.Expires = DateTime.UtcNow.AddYears(-5);
                    context.Response.Cookies.Set(clearCookie);
                    context.Session.Remove("RootFirstLoad");
                    context.Session.Remove("AgentAFKStatus");
                }
            }
            return null;
        }

        public override void Logout(HttpContext context)
        {
            // These checks still find the user because the resolved entity stays in the request
            // items even after the cookie is expired below.
            if (IsAuthenticated)
            {
                string username = context.User.Identity.Name;
                
                UserHelper.ClearUserCache(username);
                MRS.HelperClasses.Providers.STRoleProvider.ClearRoleCache(username);
            }

            if (this.IsLocalAgent)
            {
                BridaNix.HelperClasses.Tracking.AgentTrackingItemList.Remove(this.UserID);
            }

            if (context != null)
            {
                HttpCookie clearCookie = context.Request.Cookies.Get(ManagementCookieName);
                // Without a request cookie, nothing is expired and the session flags are left in
                // place.
                if (clearCookie == null)
                    return;

                clearCookie.Expires = DateTime.UtcNow.AddYears(-5);
                context.Response.Cookies.Set(clearCookie);
                context.Session.Remove("RootFirstLoad");
                context.Session.Remove("AgentAFKStatus");
            }
        }

        public override bool IsAuthorized(UserEntity user, out string message)
        {
            // Roles are tested in order. A database administrator always passes. A system
            // administrator needs a connection string. An agent also needs licence activation and
            // a free seat. A user with none of these roles gets false with an empty message.
            message = string.Empty;
            if (user == null)
                return false;

            bool result = false;
            if (UserInRoleCache.IsUserInRole(user.UserID, RoleEntity.Role_DatabaseAdministrator))
            {
                result = true;
            }
            else if (UserInRoleCache.IsUserInRole(user.UserID, RoleEntity.Role_SystemAdministrator))
            {
                result = !string.IsNullOrEmpty(DataLayerGenerator_Settings.DBSTRING);
                if (!result)
                    message = "@Login_ErrorNoDBSetup";
            }
            else if (UserInRoleCache.IsUserInRole(user.UserID, RoleEntity.Role_Agent))
            {
                result = true;

                if (String.IsNullOrEmpty(DataLayerGenerator_Settings.DBSTRING))
                {
                    result = false;
                    message = "@Login_ErrorNoDBSetup";
                }
                else if (!BridaNix.MRS.HelperClasses.Licensing.IsLicenseActivated)
                {
                    result = false;
                    message = "@Login_ErrorNotActivated";
                }
                else
                {
                    // -1 means no limit. Example: with a limit of 10, eleven activated agents
                    // block agent logins, while exactly ten pass because the test is strictly
                    // greater.
                    int maxusers = BridaNix.MRS.HelperClasses.Licensing.ProductLicense.MaxUsers;
                    if (maxusers != -1 && UserEntity.GetActivatedAgentCount() > maxusers)
                    {
                        result = false;
                        message = "@Login_ErrorOverUserLimit";
                    }
                }
            }
            return result;
        }

        public override void RefreshLogin(HttpContext context, string username, bool rememberMe)
        {
            // An unknown username does nothing. A failure to record the login is swallowed, so it
            // never stops the cookie from being issued.
            UserEntity user = UserEntity.GetByUsername(username);
            if (user != null)
            {
                try
                {
                    user.RecordLogin();
                }
                catch { }

                HttpCookie authCookie = HttpContext.Current.Request.Cookies[ManagementCookieName];
                // An existing cookie whose ticket already names this user with the same
                // persistence is kept as is; otherwise a fresh ticket replaces it.
                if (authCookie == null || string.IsNullOrEmpty(authCookie.Value) || !IsTicketFor(authCookie.Value, username, rememberMe))
                {
                    // GetCurrentUser reads only the ticket's name, so the cookie's own lifetime
                    // sets how long the login lasts: one year when remembered, otherwise the
                    // browser session.
                    FormsAuthenticationTicket authTicket = new FormsAuthenticationTicket(username, rememberMe, 0);
                    authCookie = new HttpCookie(ManagementCookieName, FormsAuthentication.Encrypt(authTicket));
                    if (rememberMe)
                        authCookie.Expires = DateTime.UtcNow.AddYears(1);

                    HttpContext.Current.Response.Cookies.Add(authCookie);
                }
            }
        }

        private static bool IsTicketFor(string cookieValue, string username, bool rememberMe)
        {
            try
            {
                // A value that fails to decrypt counts as a mismatch, which makes RefreshLogin
                // issue a new cookie.
                FormsAuthenticationTicket ticket = FormsAuthentication.Decrypt(cookieValue);
                return ticket != null && ticket.Name.EqualsInvariant(username) && ticket.IsPersistent == rememberMe;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a collection of roles that the user belongs to
        /// </summary>
        /// <param name="category">The role category</param>
        public override List<int> GetRolesForUser(RoleCategoryTypes category)
        {
            // Anonymous callers get an empty list, which HasPermission treats as the Everyone
            // role.
            if (!this.IsAuthenticated)
                return new List<int>();

            List<int> roles = new List<int>();
            List<UserInRoleEntity> uirList = new List<UserInRoleEntity>();
            try
            {
                // If the role cache fails, the list stays empty instead of throwing.
                uirList = UserInRoleCache.GetByUserID(this.UserID);
            }
            catch { }

            // The primary admin gets a fixed set of Everyone, system and database administrator
            // roles when it lacks the system administrator membership or the database is not
            // ready. Access therefore survives an empty or outdated role table.
            if (uirList.Where(p => p.RoleID == RoleEntity.Role_SystemAdministrator).Count() == 0 || DatabaseUpgrade.NeedsUpgrade || DatabaseUpgrade.CurrentDBVersion == new Version(0,0))
            {
                if (UserData.UserName.EqualsInvariant(GlobalSettings.Settings.AdminUserName))
                {
                    return new List<int>(new int[] { RoleEntity.Role_Everyone, RoleEntity.Role_SystemAdministrator, RoleEntity.Role_DatabaseAdministrator });
                }
            }

            foreach (UserInRoleEntity uir in uirList)
            {
                // Role ids of zero or below, and repeated ids, are skipped.
                if (uir.RoleID > 0 && !roles.Contains(uir.RoleID))
                {
                    // Employees and EndUsers look up each role and keep it only if its category
                    // matches. Any other category value adds nothing.
                    switch (category)
                    {
                        case RoleCategoryTypes.NoRestriction:
                            roles.Add(uir.RoleID);
                            break;
                        case RoleCategoryTypes.Employees:
                            RoleEntity role = RoleEntity.Get(uir.RoleID);
                            if (role != null && role.RoleCategory == RoleEntity.RoleCategory_Employee)
                                roles.Add(uir.RoleID);
                            break;
                        case RoleCategoryTypes.EndUsers:
                            RoleEntity role2 = RoleEntity.Get(uir.RoleID);
                            if (role2 != null && role2.RoleCategory == RoleEntity.RoleCategory_EndUser)
                                roles.Add(uir.RoleID);
                            break;
                    }
                }
            }
            return roles;
        }
        
        public bool HasOneOrMoreReport()
        {
                // A report granted to the Everyone role makes the answer true for every caller,
                // anonymous included. Otherwise, any of the user's own nonzero roles holding a
                // report is enough.
                if (EffectiveRolePermissions.HasOneOrMoreReports(RoleEntity.Role_Everyone))
                    return true;

            bool retVal = false;

            List<int> roles = this.GetRolesForUser(RoleCategoryTypes.NoRestriction);
            foreach (int role in roles)
            {
                if (role != 0 && EffectiveRolePermissions.HasOneOrMoreReports(role))
                    retVal = true;
            }
            return retVal;
        }
    }
}
