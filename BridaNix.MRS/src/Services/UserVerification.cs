using System;
using System.Web;
using System.Web.Caching;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data.Caching;

namespace BridaNix.MRS.Services
{
    /// <summary>
    /// Class to verify user credentials and permissions to certain accounts
    /// </summary>
    public class UserVerification
    {
        [Serializable]
        private class UserCredentialCacheItem
        {
            public bool IsAgent;
            public bool IsSysAdmin;
            public int UserID;
        }

        /// <summary>
        /// Verifies the user's credentials
        /// </summary>
        /// <param name="authUsername">The username of the user authenticating to the service</param>
        /// <param name="authPassword">The password of the user authenticating to the service</param>
        /// <param name="dataUsername">The username of the user to manage data for</param>
        /// <param name="userID">The userID if the credentials are valid and the user specified exists</param>
        /// <returns>True if the credentials are valid and the user has permission to manage the account/user specified</returns>
        public static bool VerifyUser(string authUsername, string authPassword, string dataUsername, out int userID)
        {
            bool isSysAdmin;
            return VerifyUser(authUsername, authPassword, dataUsername, out userID, out isSysAdmin);
        }

        /// <summary>
        /// Verifies the user's credentials
        /// </summary>
        /// <param name="authUsername">The username of the user authenticating to the service</param>
        /// <param name="authPassword">The password of the user authenticating to the service</param>
        /// <param name="dataUsername">The username of the user to manage data for</param>
        /// <param name="userID">The userID if the credentials are valid and the user specified exists</param>
        /// <param name="isSysAdmin">If the user is a system administrator or not</param>
        /// <returns>True if the credentials are valid and the user has permission to manage the account/user specified</returns>
        public static bool VerifyUser(string authUsername, string authPassword, string dataUsername, out int userID, out bool isSysAdmin)
        {
            isSysAdmin = false;
            try
            {
                // The username length is placed before the name so that the key does not depend on
                // where the username ends and the password begins. For example, "ab"+"c" gives
                // "2:abc" and "a"+"bc" gives "1:abc". The key holds the plain password, so only
                // the exact same pair hits the cache.
                string cacheKey = "{7558AF61-C453-4efc-B1AF-1890E06E7EAF}" + (authUsername ?? string.Empty).Length + ":" + authUsername + authPassword;
                // A miss also happens when the entry has expired. Only successful verifications
                // are stored, so every failed attempt goes back to the credential check.
                UserCredentialCacheItem credentialItem = HttpRuntime.Cache[cacheKey] as UserCredentialCacheItem;
                if (credentialItem == null)
                {
                    // Load up the user with these credentials
                    UserEntity dbUser = UserHelper.ValidateLoginCredentials(authUsername, authPassword);

                    bool isAgent = false;
                    // If this is a valid user, permission is granted to any system administrator
                    // and to an agent managing their own account
                    if (dbUser != null)
                    {
                        try
                        {
                            // && binds tighter than ||, so this is either a match on both the
                            // configured admin name and password, or membership in the system
                            // administrator role.
                            isSysAdmin =
                                authUsername == GlobalSettings.Settings.AdminUserName &&
                                authPassword == GlobalSettings.Settings.AdminPassword ||
                                UserInRoleCache.Get(dbUser.UserID, RoleEntity.Role_SystemAdministrator) != null;

                            isAgent = UserInRoleCache.Get(dbUser.UserID, RoleEntity.Role_Agent) != null;
                        }
                        catch
                        {
                        }

                        // && binds tighter than ||. A system administrator passes for any
                        // dataUsername; an agent passes only when dataUsername matches its own
                        // username.
                        if (isSysAdmin || isAgent && authUsername.EqualsInvariant(dataUsername))
                        {
                            credentialItem = new UserCredentialCacheItem
                            {
                                UserID = dbUser.UserID,
                                IsSysAdmin = isSysAdmin,
                                IsAgent = isAgent
                            };

                            // The entry has an absolute lifetime of two minutes. A role or
                            // password change can therefore take up to two minutes to affect
                            // callers who already have a cached entry.
                            HttpRuntime.Cache.Insert(cacheKey, credentialItem, null, DateTime.UtcNow.AddMinutes(2), Cache.NoSlidingExpiration);
                        }
                    }
                }

                // The permission test is run again against the cached entry. This is needed
                // because the entry is keyed only by the credentials, and dataUsername can differ
                // between calls that share the same key.
                if (credentialItem != null && (credentialItem.UserID != 0 || credentialItem.IsSysAdmin) &&
                    (credentialItem.IsSysAdmin || credentialItem.IsAgent && authUsername.EqualsInvariant(dataUsername)))
                {
                    userID = credentialItem.UserID;
                    isSysAdmin = credentialItem.IsSysAdmin;
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Error validating the login credentials for this agent
                ProblemHandler.ReportProblem(ex, "Failed to authenticate to for user '" + dataUsername + "'", true, false);
            }

            // Every failure path, including exceptions, ends here with userID set to 0 and false
            // returned. isSysAdmin is not reset here, so it can still hold the value assigned
            // above.
            userID = 0;
            return false;
        }
    }
}
