/*
 * Implements the portal's user services on top of UserBase. It resolves the authenticated user
 * from a five-minute sliding cache or the database, and signs the user out by clearing caches and
 * expiring the forms cookie. RefreshLogin re-establishes the cookie and a role-bearing principal
 * after a login. Role names from the role system are mapped to numeric role IDs, either through
 * fixed names or "#"-prefixed numbers. VerifyAuthenticationCookie first calls GetCurrentUser. If
 * that fails and single sign-on through the web-service login provider is on, it asks that
 * service, may create a local external user, and then applies admin, agent and license checks
 * before recording the login.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Web;
using System.Web.Caching;
using System.Web.Security;
using EvbeDex.Common;
using EvbeDex.Events;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Enums;
using BridaNix.Data.Events;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.HelperClasses.LoginProviderProxy;
using BridaNix.HelperClasses.Translation;
using BridaNix.HelperClasses.Tracking;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.HelperClasses.Providers;
using TimeZone = EvbeDex.Common.TimeZone;

namespace BridaNix.HelperClasses.Security
{
    public class PortalUserInfo : UserBase
    {
        #region Overriden functions/Public methods
        /// <summary>
        /// Gets current user
        /// </summary>
        /// <returns></returns>
        public override UserEntity GetCurrentUser(HttpContext context)
        {
            // Stays null on every early exit. If an exception is thrown after a user was assigned,
            // the catch block still returns that user.
            UserEntity retVal = null;

            try
            {
                // An anonymous or incomplete request context yields null without touching the
                // cache or the database.
                if (context == null || context.User == null || context.User.Identity == null)
                {
                    return null;
                }

                // verify the user is authenticated
                if (!context.User.Identity.IsAuthenticated)
                {
                    return null;
                }

                // look in the cache first
                string CacheID = "UserHelper:US:" + context.User.Identity.Name.ToLowerInvariant();
                retVal = context.Cache[CacheID] as UserEntity;
                // The cache key uses the lowercased login name, so names that differ only in case
                // share one entry. On a miss the user is loaded from the database and cached with
                // a five-minute sliding expiration.
                if (retVal == null)
                {
                    // make sure the db is setup
                    if (String.IsNullOrEmpty(DataLayerGenerator_Settings.DBSTRING))
                    {
                        return null;
                    }

                    // get the user
                    retVal = UserEntity.GetByUsername(context.User.Identity.Name);

                    if (retVal == null)
                    {
                        return null;
                    }

                    // add to the cache
                    context.Cache.Insert(CacheID, retVal, null, Cache.NoAbsoluteExpiration, new TimeSpan(0, 5, 0));
                }
            }
            catch
            {
                // Any failure while resolving the user signs the request out and sets the forms
                // cookie's expiry two days in the past, which makes the browser discard it.
                FormsAuthentication.SignOut();
                if (context != null)
                {
                    context.Response.Cookies[FormsAuthentication.FormsCookieName].Expires = DateTime.Now.AddDays(-2);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Logs the user out
        /// </summary>
        public override void Logout(HttpContext context)
        {
            // Cached user data and roles are cleared only for an authenticated identity, because
            // the name is the cache key.
            if (context != null && context.User != null && context.User.Identity != null &&
                context.User.Identity.IsAuthenticated)
            {

                String user = context.User.Identity.Name;
                UserHelper.ClearUserCache(user);
                STRoleProvider.ClearRoleCache(user);
            }

            // Agent tracking is updated through the inherited IsLocalAgent and UserID members,
            // independent of the context checks above.
            if (IsLocalAgent)
            {
                AgentTrackingItemList.Remove(UserID);
            }

            FormsAuthentication.SignOut();
            if (context != null)
            {
                // Backdating the cookie's expiry makes the browser drop it, in addition to
                // SignOut.
                context.Response.Cookies[FormsAuthentication.FormsCookieName].Expires = DateTime.Now.AddDays(-2);
            }
        }

        public override bool IsAuthorized(UserEntity user, out string message)
        {
            // Message is always empty. The only rejection is a null user, so every existing user
            // is authorized.
            message = string.Empty;
            if (user == null)
            {
                return false;
            }

            // all other users are allowed to users the portal
            return true;
        }

        public override void RefreshLogin(HttpContext context, string username, bool rememberMe)
        {
            // All failures are swallowed, so a broken refresh leaves the request with whatever
            // principal it already had.
            try
            {
                UserEntity Cuser = UserEntity.GetByUsername(username);
                if (Cuser != null)
                {
                    // Failures in recording the login or linking visitor data are ignored on their
                    // own, so the cookie and principal below are still set.
                    try
                    {
                        Cuser.RecordLogin();

                        // make sure that existing visitor info items are linked up to the user
                        VisitorInfo.GetInstance(context).AttachToUserID(Cuser.UserID);
                    }
                    catch
                    {
                    }

                    // make sure the FormsAuthenticationCookie is set
                    HttpCookie cookie = HttpContext.Current.Request.Cookies[FormsAuthentication.FormsCookieName];
                    // An auth cookie is issued only when the request carries none or an empty one,
                    // so an existing ticket is not replaced.
                    if (cookie == null || string.IsNullOrEmpty(cookie.Value))
                    {
                        // create forms authenticated ticket here
                        FormsAuthentication.SetAuthCookie(Cuser.UserName, rememberMe);
                    }


                    // Collects the lowered name of each role assigned to the user, taken from the
                    // role cache and role entities, for use by the new principal.
                    List<String> LowRolenames = new List<String>();
                    foreach (UserInRoleEntity uir in UserInRoleCache.GetByUserID(Cuser.UserID))
                    {
                        RoleEntity RE = RoleEntity.Get(uir.RoleID);
                        LowRolenames.Add(RE.LoweredRoleName);
                    }

                    // Replaces the principal for the rest of this request. The identity is kept
                    // and IsInRole answers from the lowered role names.
                    HttpContext.Current.User = new GenericPrincipal(HttpContext.Current.User.Identity, LowRolenames.ToArray());
                }
            }
            catch
            {
            }
        }

        #region Role Functions

        /// <summary>
        /// Returns a list of roleids that a user belongs to
        /// </summary>
        /// <param name="category">role category you want to limit the roleids to</param>
        /// <returns>A list of roleids that a user belongs to optionally of a certain category</returns>
        public override List<int> GetRolesForUser(RoleCategoryTypes category)
        {
            List<int> ret = new List<int>();
            // Each role name is mapped through GetRoleID. Names that map to zero or less are
            // dropped, and each ID is added once. For example, {"Agent", "#12", "#12", "other"}
            // gives Role_Agent and 12 under NoRestriction.
            foreach (String rolename in Roles.GetRolesForUser())
            {
                int id = GetRoleID(rolename);
                if (id > 0 && !ret.Contains(id))
                {
                    switch (category)
                    {
                        case RoleCategoryTypes.NoRestriction:
                            ret.Add(id);
                            break;
                        // The category filters compare the role's category name with "employees"
                        // or "endusers". A category without a case here adds nothing and returns
                        // an empty list.
                        case RoleCategoryTypes.Employees:
                            {
                                // look up role data
                                RoleEntity rolen = RoleEntity.Get((short)id);
                                if (rolen != null && rolen.RoleCategoryName.EqualsInvariant("employees"))
                                {
                                    ret.Add(id);
                                }
                            }
                            break;
                        case RoleCategoryTypes.EndUsers:
                            {
                                // look up role data
                                RoleEntity rolen = RoleEntity.Get((short)id);
                                if (rolen != null && rolen.RoleCategoryName.EqualsInvariant("endusers"))
                                {
                                    ret.Add(id);
                                }
                            }
                            break;
                    }
                }
            }

            return ret;
        }

        private int GetRoleID(string rolestring)
        {
            int retVal = 0;

            // Known names match in any letter case. Any other name counts only if it starts with
            // "#" followed by a number, so "#7" gives 7 while "#x" or "guest" give 0.
            switch (rolestring.ToLowerInvariant())
            {
                case "registereduser":
                    retVal = RoleEntity.Role_RegisteredUser;
                    break;
                case "agent":
                    retVal = RoleEntity.Role_Agent;
                    break;
                case "sysadmin":
                    retVal = RoleEntity.Role_SystemAdministrator;
                    break;
                case "dbadmin":
                    retVal = RoleEntity.Role_DatabaseAdministrator;
                    break;
                case "management":
                    retVal = RoleEntity.Role_Management;
                    break;
                default:
                    // it might be a direct id
                    if (rolestring.StartsWith("#"))
                    {
                        // When TryParse fails, retVal is set to 0, which callers treat as "no
                        // role".
                        int.TryParse(rolestring.Substring(1), out retVal);
                    }
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Retrieves the RoleID's for all of the roles this user is a member of
        /// </summary>
        /// <returns></returns>
        public int[] UserRoleIDs
        {
            get
            {
                // Uses the same name-to-ID mapping as GetRoleID, but keeps repeated IDs and any
                // non-zero ID, including negative ones.
                String[] userroles = Roles.GetRolesForUser();
                // a user without roles is treated as a member of the Everyone role
                if (userroles == null || userroles.Length == 0)
                {
                    // This placeholder is the plain number as text, with no "#", so the switch
                    // maps it to 0. Role_Everyone is then supplied by the forced add below.
                    userroles = new String[] { RoleEntity.Role_Everyone.ToString() };
                }

                List<int> rtr = new List<int>();
                foreach (String sRole in userroles)
                {
                    int ID = 0;
                    switch (sRole.ToLowerInvariant())
                    {
                        case "registereduser":
                            ID = RoleEntity.Role_RegisteredUser;
                            break;
                        case "agent":
                            ID = RoleEntity.Role_Agent;
                            break;
                        case "sysadmin":
                            ID = RoleEntity.Role_SystemAdministrator;
                            break;
                        case "dbadmin":
                            ID = RoleEntity.Role_DatabaseAdministrator;
                            break;
                        case "management":
                            ID = RoleEntity.Role_Management;
                            break;
                        default:
                            // it might be a direct id
                            if (sRole.StartsWith("#"))
                            {
                                int.TryParse(sRole.Substring(1), out ID);
                            }
                            break;
                    }
                    if (ID != 0)
                    {
                        rtr.Add(ID);
                    }
                }
                // FORCE everyone
                if (rtr.Count == 0 || !rtr.Contains(RoleEntity.Role_Everyone))
                {
                    rtr.Add(RoleEntity.Role_Everyone);
                }

                return rtr.ToArray();
            }
        }
        #endregion

        /// <summary>
        /// Verifies the authorization cookie and returns the associated User if authenticated
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Message"></param>
        /// <returns>UserEntity for the user if authenticated, null otherwise</returns>
        public UserEntity VerifyAuthenticationCookie(HttpContext context, out string Message)
        {
            Message = "";
            // A user resolved from the cookie and cache is returned at once, skipping single
            // sign-on and the access checks below.
            UserEntity CurrentUser = GetCurrentUser(context);

            if (CurrentUser != null)
            {
                // user is already authenticated so return it
                return CurrentUser;
            }

            if (context == null || context.User == null || context.User.Identity == null)
            {
                return null;
            }

            string loginName = context.User.Identity.Name;
            // Without a login name there is nothing to ask the sign-on service about.
            if (String.IsNullOrEmpty(loginName))
            {
                return null;
            }

            // user is not authenticated yet
            // ask the single sign-on web service whether they may be authenticated
            if (CustomPage.HasEnterpriseFunctionality && GlobalSettings.Settings.DB_LoginProvider == "webservice" &&
                GlobalSettings.Settings.DB_LoginProvider_UseSingleSignOn)
            {
                // Starts as "FAIL", so a response without an authentication value is treated as a
                // rejection.
                string authentication = "FAIL";
                string emailAddress = "";
                string displayName = "";
                try
                {
                    BrandEntity brand = BrandCache.GetCurrentBrandFromContext(context);
                    MyBridaNixProvider provider = new MyBridaNixProvider();
                    provider.Url = GlobalSettings.Settings.DB_WebServiceLoginProvider_Url;

                    ExternalLoginProviderInputs inputs = new ExternalLoginProviderInputs();
                    List<string> inputVariables = new List<string>();
                    // Inputs are sent as "name=value" strings: the configured auth password, the
                    // login name, and the current brand's ID and name.
                    inputVariables.Add("authPW=" + GlobalSettings.Settings.DB_WebServiceLoginProvider_AuthPW);
                    inputVariables.Add("loginUsername=" + loginName);
                    inputVariables.Add("brandID=" + brand.BrandID);
                    string brandName = brand.BrandName;
                    try
                    {
                        // If the translation throws, the untranslated brand name is sent instead.
                        brandName = TranslationHelper.GetTranslation(brand.BrandName);
                    }
                    catch
                    {
                    }
                    inputVariables.Add("brandName=" + brandName);
                    inputs.InputVariables = inputVariables.ToArray();

                    ExternalLoginProviderResult result = provider.GetSignInCookieInfo(inputs);
                    if (!result.Success)
                    {
                        // An unsuccessful result is turned into an exception so the catch below
                        // handles it the same way as a transport failure, by returning null.
                        throw new Exception(result.Message);
                    }

                    foreach (string output in result.OutputVariables)
                    {
                        // Only known prefixes with a non-empty value are read. Unknown entries are
                        // ignored, and a repeated prefix overwrites the earlier value.
                        if (output.StartsWithInvariant("authentication=") && output.Length > "authentication=".Length)
                        {
                            authentication = output.Substring("authentication=".Length);
                        }
                        else if (output.StartsWithInvariant("emailaddress=") && output.Length > "emailaddress=".Length)
                        {
                            emailAddress = output.Substring("emailaddress=".Length);
                        }
                        else if (output.StartsWithInvariant("displayname=") && output.Length > "displayname=".Length)
                        {
                            displayName = output.Substring("displayname=".Length);
                        }
                    }
                }
                catch
                {
                    return null;
                }

                if (!authentication.EqualsInvariant("OK"))
                {
                    return null;
                }

                // An existing local user with this login name is reused as is. Only a missing user
                // is created from the service's data.
                CurrentUser = UserEntity.GetByUsername(loginName);
                if (CurrentUser == null)
                {
                    // create the user
                    CurrentUser = new UserEntity();
                    CurrentUser.AuthenticationType = (int)UserEntity.AuthenticationTypeEntityEnum.External;
                    CurrentUser.DateCreatedUTC = DateTime.UtcNow;
                    CurrentUser.DateLastLoginUTC = DateTime.UtcNow;
                    if (String.IsNullOrEmpty(displayName))
                    {
                        // Falls back to the login name when the service returned no display name.
                        CurrentUser.DisplayName = loginName;
                    }
                    else
                    {
                        CurrentUser.DisplayName = displayName;
                    }
                    // The service's email is stored only when it is not a department POP address,
                    // and it gets the configured default verification status.
                    if (!String.IsNullOrEmpty(emailAddress) && !TicketHandling.IsADepartmentPOPEmail(emailAddress))
                    {
                        CurrentUser.Email = emailAddress;
                        CurrentUser.IsEmailVerified = GlobalSettings.Settings.DB_LoginProvider_DefaultEmailVerificationStatus;
                    }
                    // External users get no local password. Authentication for them goes through
                    // the sign-on service.
                    CurrentUser.PasswordFormat = 0;
                    CurrentUser.Password = "";
                    CurrentUser.TimeZone = TimeZone.Index;
                    CurrentUser.UserName = loginName;
                    CurrentUser.Save();

                    // add the default role
                    if (GlobalSettings.Settings.DB_LoginProvider_DefaultRole != "")
                    {
                        UserInRoleEntity uie = new UserInRoleEntity();
                        uie.DateAddedUTC = DateTime.UtcNow;
                        // The default-role setting must hold a numeric role ID that fits in Int16,
                        // because Convert.ToInt16 throws otherwise.
                        uie.RoleID = Convert.ToInt16(GlobalSettings.Settings.DB_LoginProvider_DefaultRole);
                        uie.UserID = CurrentUser.UserID;
                        uie.Save();
                    }

                    // ask the user to verify the email address
                    if (!CurrentUser.IsEmailVerified && !String.IsNullOrEmpty(CurrentUser.Email))
                    {
                        BrandCache.GetCurrentBrandFromContext(HttpContext.Current);
                        UserEmails.SendUserVerificationEmail(CurrentUser.UserID);
                    }
                }
            }

            if (CurrentUser != null)
            {
                // check for locked out because of no license activation
                bool PassedAccessTest;
                // The checks run in order of precedence: database admins always pass, system
                // admins need a connection string, agents also need an activated license within
                // the user limit, and all others pass.
                if (IsDBAdmin)
                {
                    PassedAccessTest = true;
                }
                else if (IsSysAdmin)
                {
                    PassedAccessTest = !String.IsNullOrEmpty(DataLayerGenerator_Settings.DBSTRING);
                    if (!PassedAccessTest)
                    {
                        Message = "@Login_ErrorNoDBSetup";
                    }
                }
                else if (IsAgent)
                {
                    PassedAccessTest = true;
                    if (String.IsNullOrEmpty(DataLayerGenerator_Settings.DBSTRING))
                    {
                        PassedAccessTest = false;
                        Message = "@Login_ErrorNoDBSetup";
                    }
                    else if (!Licensing.IsLicenseActivated)
                    {
                        PassedAccessTest = false;
                        Message = "@Login_ErrorNotActivated";
                    }
                    else
                    {
                        int maxusers = Licensing.ProductLicense.MaxUsers;
                        // A MaxUsers of -1 means no limit. Otherwise the check fails only when
                        // activated agents exceed the maximum, so with a limit of 10, 10 agents
                        // pass and 11 fail.
                        if (maxusers != -1 &&
                            UserEntity.GetActivatedAgentCount() > maxusers)
                        {
                            PassedAccessTest = false;
                            Message = "@Login_ErrorOverUserLimit";
                        }
                    }
                }
                else
                {
                    PassedAccessTest = true;
                }

                if (PassedAccessTest)
                {
                    // Failures in recording the login, linking visitor data or firing the login
                    // event are ignored, so a user who passed still gets a result.
                    try
                    {
                        CurrentUser.RecordLogin();

                        // make sure that existing visitor info items are linked up to the user
                        VisitorInfo.GetInstance(context).AttachToUserID(CurrentUser.UserID);

                        // Fire user login event
                        try
                        {
                            List<EventArgument> eargs = new List<EventArgument>
                                                          {
                                                              new EventArgumentString("loginname", CurrentUser.UserName),
                                                              new EventArgumentString("ipaddress", HttpContext.Current.Request.UserHostAddress),
                                                          };
                            EventRoot.FireEvent(CurrentUser.UserID, EvreRaEventTypes.LoginUser, "", eargs);
                        }
                        catch
                        {
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // A user who fails an access check is returned as null, with Message telling
                    // which check failed.
                    CurrentUser = null;
                }
            }
            else
            {
                // Set when neither the cache nor single sign-on produced a user.
                Message = "@Login_ErrorLoginFailure";
            }
            return CurrentUser;
        }
        #endregion
    }
}
