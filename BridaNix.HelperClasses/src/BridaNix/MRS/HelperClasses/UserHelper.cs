/*
 * Works out which of two shared user objects applies to a web request, and keeps per-browser and
 * per-session values in cookies and session state. It also resolves time zones, removes cached
 * user entries, checks login credentials and enforces agent license limits. GetCurrentUser picks
 * the user from query-string flags first, then from the request path. ValidateLoginCredentials
 * tries a chain of checks in order: the configured admin credentials, then the database user with
 * a check that depends on its authentication type, then, when enabled, an external web service
 * that can create local accounts. ApplySkin resolves a skin name and passes it to the SelectedSkin
 * setter, which writes the cookie that the getter later reads and validates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BridaNix.Data;
using BridaNix.HelperClasses.Security;
using EvbeDex.Web;
using EvbeDex.Common.TimeZone;
using System.Web;
using BridaNix.Data.Caching;
using EvbeDex.Common;

namespace BridaNix.MRS.HelperClasses
{
	public class UserHelper
    {
        /// <summary>
        /// These two static instances are shared by every request in the application domain;
        /// GetAvailableUser and GetCurrentUser hand back these same objects rather than building
        /// new ones.
        /// </summary>
        public static ManagementUserInfo ManagementUser = new ManagementUserInfo();
        public static PortalUserInfo PortalUser = new PortalUserInfo();

        /// <summary>
        /// Fallback skin, used when there is no request or when the database skin setting is empty.
        /// </summary>
        public const string DefaultSkin = "Horizon";

        /// <summary>
        /// Gets the available user based on session must be authenticated and user data in the session.
        /// </summary>
        /// <returns>ManagementUser is available, PortalUser otherwise (and no data is present)</returns>
        public static UserBase GetAvailableUser()
        {
            // ManagementUser is chosen only when it is both authenticated and has user data
            // loaded; otherwise PortalUser is returned, whether or not it is authenticated.
            if (ManagementUser.IsAuthenticated && ManagementUser.UserData != null)
                return ManagementUser;
            return PortalUser;
        }

        public static UserBase CurrentUser
        {
            get
            {
                // Evaluates to null when there is no HttpContext, because GetCurrentUser returns
                // null for a null context.
                return GetCurrentUser(HttpContext.Current);
            }
        }

        /// <summary>
        /// Gets the current user based on the whatever is in the query string then the HTTP context.
        /// </summary>
        public static UserBase GetCurrentUser(HttpContext context)
        {
            if (context == null) return null;

            // The portal flag is checked before the manage flag, so a query string carrying both
            // as "true" yields PortalUser.
            string pFlag = context.Request.QueryString["portal"] ?? String.Empty;
            if (pFlag.EqualsInvariant("true")) return PortalUser;

            string mFlag = context.Request.QueryString["manage"] ?? string.Empty;
            if (mFlag.EqualsInvariant("true")) return ManagementUser;

            // Strips the application's virtual path so the test below sees a path relative to the
            // app; for example, with VirtualAppPath "/app/", "/app/Main/Default.aspx" becomes
            // "Main/Default.aspx" and resolves to PortalUser.
            string curPath = context.Request.Url.AbsolutePath;
            string virtualAppPath = WebPath.VirtualAppPath;
            // Stripping happens only when the path is strictly longer than the app path, so a
            // request for the app root itself keeps its full path and falls through to
            // ManagementUser.
            if (curPath.Length > virtualAppPath.Length)
                curPath = curPath.Substring(virtualAppPath.Length);

            // Every path that does not start with "Main" after stripping, not just management
            // pages, resolves to ManagementUser.
            if (curPath.StartsWithInvariant("Main"))
                return PortalUser;
            else
                return ManagementUser;
        }

        /// <summary>
        /// Returns true if the browser and server are configured to be right-to-left, false for left-to-right
        /// </summary>
        public static bool IsRTL
        {
            get
            {
                bool isCultureRTL = System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft;
                // Both conditions must hold: a right-to-left UI culture alone is not enough,
                // because the request's file path must also contain one of the three listed
                // segments, and there must be a current HttpContext.
                bool isURLRTL = HttpContext.Current != null && 
                    (HttpContext.Current.Request.FilePath.IndexOfInvariant("/MAIN/") != -1 || 
                        HttpContext.Current.Request.FilePath.IndexOfInvariant("/CHAT/FRMCLIENT") != -1 || 
                        HttpContext.Current.Request.FilePath.IndexOfInvariant("/CHAT/FRMPUSHED") != -1);
                if (isCultureRTL && isURLRTL)
                    return true;
                return false;
            }
        }        
			
		/// <summary>
        /// Gets or sets the selected skin
        /// </summary>		
		public static string SelectedSkin
        {
            get
            {
                // Without a request there is no cookie to read, so the constant default is
                // returned without consulting settings.
                if (HttpContext.Current == null || HttpContext.Current.Request == null)
                    return DefaultSkin;

                HttpCookie skinCookie = HttpContext.Current.Request.Cookies["SMSkin"];
                // A cookie is ignored if it is missing, empty, or not a plain folder name; the
                // fallback is the database skin setting or DefaultSkin.
                if (skinCookie == null || string.IsNullOrEmpty(skinCookie.Value) || !IsPlainSkinName(skinCookie.Value))
                {
                    string selectedSkin = string.IsNullOrEmpty(GlobalSettings.Settings.DB_SelectedSkin) ? DefaultSkin : GlobalSettings.Settings.DB_SelectedSkin;
                    // This cookie only carries the fallback value back to the caller; the getter
                    // never adds it to the response, so the browser cookie is written only by the
                    // setter.
                    skinCookie = new HttpCookie("SMSkin", selectedSkin);
                    skinCookie.Expires = DateTime.UtcNow.AddYears(10);
                }
                return skinCookie.Value;
            }
            set
            {
                // Without a response, the setter does nothing.
                if (HttpContext.Current == null || HttpContext.Current.Response == null) return;
                // The value is stored as given; later reads pass it through IsPlainSkinName and
                // replace it with the fallback if it fails.
                HttpCookie skinCookie = new HttpCookie("SMSkin", value);
                skinCookie.Expires = DateTime.UtcNow.AddYears(10);
                HttpContext.Current.Response.Cookies.Add(skinCookie);
            }
        }

        /// <summary>
        /// Accepts a name only if it is non-empty, contains no character that
        /// Path.GetInvalidFileNameChars reports (this includes '/' on every platform), and is not
        /// "." or "..". For example, "Horizon" passes and "../x" fails, so SelectedSkinVPath stays
        /// within one folder under App_Themes.
        /// </summary>
        private static bool IsPlainSkinName(string name)
        {
            return !string.IsNullOrEmpty(name)
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && name != "." && name != "..";
        }

        /// <summary>
        /// Virtual path to the selected skin folder (root level of skin folder)
        /// </summary>
        public static string SelectedSkinVPath
        {
            // Joined by plain concatenation; for example, VirtualAppPath "/app/" with skin
            // "Horizon" gives "/app/App_Themes/Horizon/".
            get { return WebPath.VirtualAppPath + "App_Themes/" + SelectedSkin + @"/"; }
        }

        /// <summary>
        /// Gets or sets the ID for the web session associated with the current user, 
        /// or zero if one is not available
        /// </summary>
        public static int UserWebSessionID
        {
            // Makes the debugger step over this getter instead of into it.
            [System.Diagnostics.DebuggerStepThrough]
            get 
            {
                // Returns 0 when there is no context, no session, or no stored value.
                object obj = null;
                if (HttpContext.Current != null && HttpContext.Current.Session != null)
                    obj = HttpContext.Current.Session["UserWebSessionID"];
                if (obj == null) return 0;

                // The unboxing cast needs the session entry to be a boxed int, which the setter
                // guarantees; a value of another type stored under this key would throw
                // InvalidCastException.
                return (int)obj;
            }
            set 
            {
                // With no session, the value is silently dropped, and the getter keeps returning
                // 0.
                if (HttpContext.Current != null && HttpContext.Current.Session != null)
                    HttpContext.Current.Session["UserWebSessionID"] = value;
            }
        }

        /// <summary>
        /// Gets the users settings and timezones
        /// </summary>
        public static EvbeDex.Common.TimeZone.TimeZoneInfo GetUsersTimeZone(UserEntity user)
        {
            // A null user gets the importer's current time zone rather than the configured
            // default.
            if (user == null) return TimeZoneImporter.GetCurrentTimeZone();
            
            // A stored TimeZone of -1 means the user has not chosen one, so the site default
            // applies; any other index is passed to GetValidTimeZone.
            if (user.TimeZone == -1)
                return GetDefaultTimeZone();
            else
                return TimeZoneImporter.GetValidTimeZone(user.TimeZone, true);
        }

        public static EvbeDex.Common.TimeZone.TimeZoneInfo GetDefaultTimeZone()
        {
            int defaultTimeZone = GlobalSettings.Settings.DB_DefaultTimeZoneIndex;
            // A negative configured index falls back to the importer's current time zone; for
            // example, 5 gives GetValidTimeZone(5, true), and -1 gives GetCurrentTimeZone().
            return defaultTimeZone >= 0 ? TimeZoneImporter.GetValidTimeZone(defaultTimeZone, true) : TimeZoneImporter.GetCurrentTimeZone();
        }

        /// <summary>
        /// Clears a cached user by username
        /// </summary>
        public static void ClearUserCache(string username)
        {
            // Each user has two cache entries, and both keys use the lower-cased username, so
            // "Bob" and "bob" clear the same entries. A null username throws before anything is
            // removed.
            string key = "UserHelper:U:" + username.ToLowerInvariant();
            HttpRuntime.Cache.Remove(key);

            key = "UserHelper:US:" + username.ToLowerInvariant();
            HttpRuntime.Cache.Remove(key);
        }

        /// <summary>
		/// USED BY BRIDANIX ONLY.
		/// Validate the entered username and password.  If any issues are present, return null.
		/// </summary>
        public static UserEntity ValidateLoginCredentials(string Username, string Password)
		{
			// Stays null until one of the stages below accepts the credentials; a null return
			// means the login failed.
			UserEntity current=null;
            // Check to see if the user logged in as the admin
            if (Username == GlobalSettings.Settings.AdminUserName && Password == GlobalSettings.Settings.AdminPassword)
            {
                try
                {
                    // The primary admin is read from the database only when a connection string is
                    // configured, and any exception is swallowed so that the admin can still log
                    // in without a working database.
                    if (!string.IsNullOrEmpty(DataLayerGenerator_Settings.DBSTRING))
                        current = UserEntity.Get(UserEntity.User_PrimaryAdmin);
                }
                catch 
                {
                    // Database is not configured so we can't try and get the primary admin from it
                }

                // If no stored admin was found, an in-memory admin is built from the configured
                // credentials; it is saved only when a database is configured, and save failures
                // are swallowed so the login still succeeds.
                if (current == null)
                {
                    current = new UserEntity();
                    current.UserName = GlobalSettings.Settings.AdminUserName;
                    current.Password = GlobalSettings.Settings.AdminPassword;
                    try
                    {
                        if (!string.IsNullOrEmpty(DataLayerGenerator_Settings.DBSTRING))
                            current.Save();
                        UserEntity.User_PrimaryAdmin = current.UserID;
                    }
                    catch 
                    {
                        // Can't save user to DB right now, but we still want them to log in
                    }
                }
            }

            // If the user login wasn't correct as the admin, check it against the DB
            if (current == null)
            {
                current = UserEntity.GetByUsername(Username);
                if (current != null)
                {
                    // Each authentication type has its own check: local accounts compare the
                    // stored password, Active Directory accounts must get LDAP Success, and
                    // External accounts are refused unless the enterprise web-service provider is
                    // active.
                    if (current.AuthenticationType == (int)UserEntity.AuthenticationTypeEntityEnum.BridaNix && current.Password != Password)
                        return null;

                    if (current.AuthenticationType == (int)UserEntity.AuthenticationTypeEntityEnum.ActiveDirectory)
                        if (BridaNix.Data.LDAP.AuthenticateLogin(current.AuthenticationDomain, Username, Password, BridaNix.Data.LDAP.NetworkType.LDAP) != BridaNix.Data.LDAP.LDAPResult.Success)
                            return null;

                    if (current.AuthenticationType == (int)UserEntity.AuthenticationTypeEntityEnum.External
                        && !(CustomPage.HasEnterpriseFunctionality && GlobalSettings.Settings.DB_LoginProvider == "webservice"))
                        return null;
                }
            }

            // The external provider is consulted only for unknown usernames or External accounts;
            // the admin and local accounts that passed above skip this block.
            if (CustomPage.HasEnterpriseFunctionality && GlobalSettings.Settings.DB_LoginProvider == "webservice")
            {
                if (current == null || current.AuthenticationType == (int)UserEntity.AuthenticationTypeEntityEnum.External)
                {
                    // Starts as "FAIL" so that a call failure or a missing authentication output
                    // ends in a null return.
                    string authResult = "FAIL";
                    string emailAddress = "";
                    string displayName = "";
                    BridaNix.HelperClasses.LoginProviderProxy.ExternalLoginProviderResult result = new BridaNix.HelperClasses.LoginProviderProxy.ExternalLoginProviderResult();
                    try
                    {
                        BridaNix.HelperClasses.LoginProviderProxy.MyBridaNixProvider provider = new BridaNix.HelperClasses.LoginProviderProxy.MyBridaNixProvider();
                        provider.Url = GlobalSettings.Settings.DB_WebServiceLoginProvider_Url;
                        BridaNix.HelperClasses.LoginProviderProxy.ExternalLoginProviderInputs inputs = new BridaNix.HelperClasses.LoginProviderProxy.ExternalLoginProviderInputs();
                        // Inputs are sent as "name=value" strings: the provider's own password,
                        // then the entered username and password.
                        inputs.InputVariables = new String[3] { "authPW=" + GlobalSettings.Settings.DB_WebServiceLoginProvider_AuthPW, "loginUsername=" + Username, "loginPassword=" + Password };
                        result = provider.Authenticate(inputs);
                    }
                    catch (Exception ex)
                    {
                        // A connection error is reported and the default result is kept, so
                        // authResult stays "FAIL" unless that result carries outputs.
                        ProblemHandler.ReportProblem(ex, "BridaNix could not connect to the external provider. The server is unavailable or the url is incorrect.", true, false);
                    }

                    // Outputs are parsed as "name=value"; entries with an empty value are skipped,
                    // and a later duplicate overrides an earlier one. For example,
                    // "authentication=OK" sets authResult to "OK".
                    foreach (String output in result.OutputVariables)
                    {
                        if (output.StartsWithInvariant("authentication=") && output.Length > "authentication=".Length)
                        {
                            authResult = output.Substring("authentication=".Length);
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
                    // On success an existing account is returned as it is; the returned email
                    // address and display name are used only when a new account is created.
                    if (authResult.EqualsInvariant("OK"))
                    {
                        current = UserEntity.GetByUsername(Username);
                        if (current == null)
                        {
                            //Create new account
                            current = new UserEntity();
                            current.AuthenticationType = (int)UserEntity.AuthenticationTypeEntityEnum.External;
                            current.DateCreatedUTC = DateTime.UtcNow;
                            current.DateLastLoginUTC = DateTime.UtcNow;
                            // The display name falls back to the username, and the email address
                            // is stored only when it is not one of the department POP addresses.
                            current.DisplayName = String.IsNullOrEmpty(displayName) ? Username : displayName;
                            if (!String.IsNullOrEmpty(emailAddress) && !BridaNix.HelperClasses.BusinessLogic.TicketHandling.IsADepartmentPOPEmail(emailAddress))
                            {
                                current.Email = emailAddress;
                                current.IsEmailVerified = GlobalSettings.Settings.DB_LoginProvider_DefaultEmailVerificationStatus;
                            }
                            current.PasswordFormat = (int)UserEntity.UserPasswordFormat.Plaintext;
                            current.Password = Password;
                            // Computed by GetUsersTimeZone before TimeZone is assigned, so it
                            // depends on the new entity's initial TimeZone value.
                            current.TimeZone = GetUsersTimeZone(current).Index;
                            current.UserName = Username;
                            current.Save();
                            //Assign user to role
                            if (GlobalSettings.Settings.DB_LoginProvider_DefaultRole != "")
                            {
                                UserInRoleEntity userrole = new UserInRoleEntity();
                                userrole.DateAddedUTC = DateTime.UtcNow;
                                userrole.RoleID = Convert.ToInt16(GlobalSettings.Settings.DB_LoginProvider_DefaultRole);
                                userrole.UserID = current.UserID;
                                userrole.Save();
                            }

                            //Send verification email if email is not empty and if not verified
                            BrandCache.GetCurrentBrandFromContext(HttpContext.Current);
                            // A verification email goes out only for a new account that has an
                            // email address and is not already marked verified.
                            if (!current.IsEmailVerified && !String.IsNullOrEmpty(current.Email))
                            {
                                BridaNix.HelperClasses.BusinessLogic.UserEmails.SendUserVerificationEmail(current.UserID);
                            }
                        }
                    }
                    else
                    {
                        // Any result other than "OK" fails the login, even for an External user
                        // that exists locally.
                        return null;
                    }
                }
            }
            return current;
		}

        /// <summary>
        /// Checks to see if an agent is within the allowed license limit or not
        /// </summary>
        /// <param name="agent">The agent entity</param>
        /// <param name="Message">If there is a problem will be the message why</param>
        /// <returns>true if agent is good, false if not</returns>
        public static bool IsAgentWithinLicenseLimit(UserEntity agent, out string Message)
        {
            // Message stays empty whenever the method returns true.
            Message = "";
            if (agent == null)
                return true;

            // Standard authentication for agents + admins
            // Primary Admin always has access
            if (agent.IsPrimaryAdmin || UserInRoleCache.GetByUserID(agent.UserID).Where(p => p.RoleID == RoleEntity.Role_Agent
                || p.RoleID == RoleEntity.Role_SystemAdministrator || p.RoleID == RoleEntity.Role_DatabaseAdministrator || p.RoleID == RoleEntity.Role_Management).Count() > 0)
            {
                // Returned messages are resource keys, not display text.
                if (string.IsNullOrEmpty(DataLayerGenerator_Settings.DBSTRING))
                {
                    // If database connection not set, return false and error message.
                    Message = "@Login_ErrorNoDBSetup";
                    return false;
                }
                // Allow one user if no license is activated and at most 1 agent in system
                else if (!Licensing.IsLicenseActivated && UserEntity.GetActivatedAgentCount() > 1)
                {
                    Message = "@Login_ErrorNotActivated";
                    return false;
                }
                else
                {
                    // Check the activated user count (only activated status currently)
                    int maxUsers = Licensing.ProductLicense.MaxUsers;
                    // A MaxUsers of -1 means no limit. Otherwise the system-wide activated agent
                    // count is compared, not this agent's own status; for example, MaxUsers 5 with
                    // 6 activated agents fails and with 5 passes.
                    if (maxUsers != -1)
                    {
                        if (UserEntity.GetActivatedAgentCount() > maxUsers)
                        {
                            Message = "@Login_ErrorOverUserLimit";
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Applies the skin set based on userid
        /// </summary>
        /// <param name="userid">UserID of user</param>
        public static void ApplySkin(int userid)
        {
            string skin = null;
            try
            {
                // The user's own skin setting is read only when agents may change skins, and
                // errors reading it are swallowed.
                skin = GlobalSettings.Settings.DB_AllowAgentSkinChanges ? UserSettingsCache.GetSetting(userid, UserSettingEntity.Keys.UserSkin) : null;
            }
            catch { }
            // An empty result falls back to the database skin. If that is also empty, the cookie
            // is written empty and the SelectedSkin getter falls back again on later reads.
            if (string.IsNullOrEmpty(skin))
                skin = GlobalSettings.Settings.DB_SelectedSkin;
            SelectedSkin = skin;
        }
    }
}
