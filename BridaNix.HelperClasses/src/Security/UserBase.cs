using System;
using System.Collections.Generic;
using System.Diagnostics;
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
    /// Base class for information about the authenticated user
    /// </summary>
    public abstract class UserBase
    {
        /// <summary>
        /// Gets an entity based object of the currently authenticated user
        /// </summary>
        /// <param name="context">HttpContext for the current object</param>
        /// <returns>UserEntity</returns>
        public abstract UserEntity GetCurrentUser(HttpContext context);
        /// <summary>
        /// Logs out the current user, if authenticated
        /// </summary>
        /// <param name="context">HttpContext for the current object</param>
        public abstract void Logout(HttpContext context);
        /// <summary>
        /// Determines if the supplied user is authorized for the portal
        /// </summary>
        /// <param name="user">The user attempting access</param>
        public abstract bool IsAuthorized(UserEntity user, out string message);
        /// <summary>
        /// Refreshes the login data
        /// </summary>
        /// <param name="username">The username that is authenticated</param>
        /// <param name="rememberMe">True to make the cookie persistent</param>
        public abstract void RefreshLogin(HttpContext context, string username, bool rememberMe);
        /// <summary>
        /// Gets a collection of roles that the user belongs to
        /// </summary>
        /// <param name="category">The role category</param>
        public abstract List<int> GetRolesForUser(RoleCategoryTypes category);

        /// <summary>
        /// Gets the UserID of the currently authenticated user.
        /// </summary>
        /// <value>0 if anonymous.</value>
        public int UserID
        {
            [DebuggerStepThrough]
            get 
            {
                if (this.UserData == null)
                    return 0;
                return this.UserData.UserID;
            }
        }

        /// <summary>
        /// Gets the currently authenticated user.
        /// </summary>
        /// <value>Null if not an authenticated user.</value>
        public UserEntity UserData
        {
            [DebuggerStepThrough]
            get 
            {
                // Each read calls GetCurrentUser again, and any per-request caching is up to the
                // subclass. Properties that read UserData several times repeat that call.
                return GetCurrentUser(HttpContext.Current);
            }
        }

        /// <summary>
        /// Gets the local time zone
        /// </summary>
        public EvbeDex.Common.TimeZone.TimeZoneInfo TimeZone
        {
            [DebuggerStepThrough]
            get
            {
                return UserHelper.GetUsersTimeZone(this.UserData);
            }
        }

        /// <summary>
        /// Local time for the user
        /// </summary>
        public DateTime LocalTime
        {
            get
            {
                return this.TimeZone.ConvertFromUtc(DateTime.UtcNow);
            }
        }

        /// <summary>
        /// User Language
        /// </summary>
        public string Language
        {
            [DebuggerStepThrough]
            get
            {
                // A language stored on the user takes precedence over the browser's.
                if (UserData != null && !String.IsNullOrEmpty(UserData.Language))
                    return UserData.Language;

                return GetLanguageOfBrowser();
            }
        }

        /// <summary>
        /// Returns the first non-empty Accept-Language entry with its quality part removed,
        /// lower-cased and trimmed. For example, "en-US;q=0.8" gives "en-us". Entries are taken in
        /// the order sent, not by quality. The result is "en" when there is no request or no
        /// language header.
        /// </summary>
        public string GetLanguageOfBrowser()
        {
            string language = "en";

            if (HttpContext.Current != null && HttpContext.Current.Request != null)
            {
                string[] browserLanguages = HttpContext.Current.Request.UserLanguages;

                if (browserLanguages != null)
                {
                    string browserLanguage;

                    foreach (string userLang in browserLanguages)
                    {
                        browserLanguage = userLang.Split(';')[0].ToLowerInvariant().Trim();
                        if (browserLanguage.Length > 0)
                        {
                            language = browserLanguage;
                            break;
                        }
                    }
                }
            }

            return language;
        }

        /// <summary>
        /// Determines if the user has the necessary permissions
        /// </summary>
        /// <param name="perm">the role or permission to check against</param>
        public bool HasPermissionType(RolePermissionTypes perm)
        {
            // Anonymous and any unlisted value grant access, since the result starts as true.
            bool retVal = true;

            switch (perm)
            {
                case RolePermissionTypes.Nobody:
                    retVal = false;
                    break;
                case RolePermissionTypes.RegisteredUsers:
                    retVal = IsRegisteredUser;
                    break;
                case RolePermissionTypes.VerifiedUsers:
                    retVal = (IsRegisteredUser && this.UserData != null && this.UserData.IsEmailVerified);
                    break;
                case RolePermissionTypes.SystemAdmins:
                    retVal = IsSysAdmin;
                    break;
                case RolePermissionTypes.Agents: 
                    retVal = IsLocalAgent;
                    break;
                case RolePermissionTypes.Anonymous:
                default:
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Gets a user entity for credentials and processes
        /// </summary>
        public UserEntity Login(HttpContext context, string Username, string Password, bool isPersistent, out string Message)
        {
            Message = "";
            UserEntity ue = null;

            // The settings credentials are compared exactly. This path works with no connection
            // string, in which case the admin entity exists only in memory.
            if (Username == GlobalSettings.Settings.AdminUserName
                && Password == GlobalSettings.Settings.AdminPassword)
            {
                try
                {
                    if (!string.IsNullOrEmpty(DataLayerGenerator_Settings.DBSTRING))
                        ue = UserEntity.Get(UserEntity.User_PrimaryAdmin);
                }
                catch
                {
                }

                // When the stored primary admin is missing or unreadable, one is built from
                // settings and saved if a database is configured. User_PrimaryAdmin is set only if
                // that save does not throw, and the entity is returned either way.
                if (ue == null)
                {
                    ue = new UserEntity();
                    ue.UserName = GlobalSettings.Settings.AdminUserName;
                    ue.Password = GlobalSettings.Settings.AdminPassword;

                    try
                    {
                        if (!string.IsNullOrEmpty(DataLayerGenerator_Settings.DBSTRING))
                            ue.Save();
                        UserEntity.User_PrimaryAdmin = ue.UserID;
                    }
                    catch
                    {
                    }
                }
            }

            if (ue == null)
            {
                ue = UserEntity.GetByUsername(Username);

                if (ue != null)
                {
                    // BridaNix users are checked against the stored password and ActiveDirectory
                    // users against LDAP. External users fail here unless the web-service provider
                    // is active, in which case they are checked below. An unknown name continues
                    // with a null entity.
                    if (ue.AuthenticationType == (int)UserEntity.AuthenticationTypeEntityEnum.BridaNix && ue.Password != Password)
                    {
                        Message = "@Login_ErrorLoginFailure";
                        return null;
                    }
                    else if (ue.AuthenticationType == (int)UserEntity.AuthenticationTypeEntityEnum.ActiveDirectory)
                    {
                        if (BridaNix.Data.LDAP.AuthenticateLogin(ue.AuthenticationDomain, Username, Password, BridaNix.Data.LDAP.NetworkType.Domain) != BridaNix.Data.LDAP.LDAPResult.Success)
                        {
                            Message = "@Login_ErrorLoginFailure";
                            return null;
                        }
                    }
                    else if (ue.AuthenticationType == (int)UserEntity.AuthenticationTypeEntityEnum.External
                        && !(CustomPage.HasEnterpriseFunctionality && GlobalSettings.Settings.DB_LoginProvider == "webservice"))
                    {
                        Message = "@Login_ErrorLoginFailure";
                        return null;
                    }
                }
            }

            // The web service decides only for unknown names and External users. Local and
            // directory users were settled above.
            if (CustomPage.HasEnterpriseFunctionality && GlobalSettings.Settings.DB_LoginProvider == "webservice")
            {
                if (ue == null || ue.AuthenticationType == (int)UserEntity.AuthenticationTypeEntityEnum.External)
                {
                    // "FAIL" stays when the service is unreachable or returns no authentication
                    // value, so those cases deny the login.
                    string authenticationResult = "FAIL";
                    string emailAddress = "";
                    string displayName = "";

                    BridaNix.HelperClasses.LoginProviderProxy.ExternalLoginProviderResult result = new BridaNix.HelperClasses.LoginProviderProxy.ExternalLoginProviderResult();
                    try
                    {
                        BrandEntity be = BrandCache.GetCurrentBrandFromContext(context);

                        BridaNix.HelperClasses.LoginProviderProxy.MyBridaNixProvider provider = new BridaNix.HelperClasses.LoginProviderProxy.MyBridaNixProvider();
                        provider.Url = GlobalSettings.Settings.DB_WebServiceLoginProvider_Url;

                        BridaNix.HelperClasses.LoginProviderProxy.ExternalLoginProviderInputs inputs = new BridaNix.HelperClasses.LoginProviderProxy.ExternalLoginProviderInputs();

                        List<string> varPairs = new List<string>();

                        varPairs.Add("authPW=" + GlobalSettings.Settings.DB_WebServiceLoginProvider_AuthPW);
                        varPairs.Add("loginUsername=" + Username);
                        varPairs.Add("loginPassword=" + Password);
                        varPairs.Add("brandID=" + be.BrandID);

                        string branddisplayname = be.BrandName;
                        try
                        {
                            branddisplayname = BridaNix.HelperClasses.Translation.TranslationHelper.GetTranslation(be.BrandName);
                        }
                        catch { }
                        varPairs.Add("brandName=" + branddisplayname);

                        inputs.InputVariables = varPairs.ToArray();

                        result = provider.Authenticate(inputs);
                    }
                    catch (Exception ex)
                    {
                        // Connection errors, including a brand that cannot be resolved, are
                        // reported and leave the default result.
                        ProblemHandler.ReportProblem(ex, "BridaNix could not connect to the external provider. The server is unavailable or the url is incorrect.", true, false);
                    }

                    // Fields are "name=value" strings, and a prefix with no value keeps its
                    // default. A later duplicate overwrites an earlier one: "displayname=Ann"
                    // yields "Ann".
                    foreach (string fieldData in result.OutputVariables)
                    {
                        if (fieldData.StartsWithInvariant("authentication=") && fieldData.Length > "authentication=".Length)
                        {
                            authenticationResult = fieldData.Substring("authentication=".Length);
                        }
                        else if (fieldData.StartsWithInvariant("emailaddress=") && fieldData.Length > "emailaddress=".Length)
                        {
                            emailAddress = fieldData.Substring("emailaddress=".Length);
                        }
                        else if (fieldData.StartsWithInvariant("displayname=") && fieldData.Length > "displayname=".Length)
                        {
                            displayName = fieldData.Substring("displayname=".Length);
                        }
                    }

                    if (authenticationResult.EqualsInvariant("OK"))
                    {
                        // An existing account is used as stored. Display name, email and role from
                        // the service apply only when the account is created here.
                        ue = UserEntity.GetByUsername(Username);
                        if (ue == null)
                        {
                            ue = new UserEntity();
                            ue.AuthenticationType = (int)UserEntity.AuthenticationTypeEntityEnum.External;
                            ue.DateCreatedUTC = DateTime.UtcNow;
                            ue.DateLastLoginUTC = DateTime.UtcNow;
                            if (String.IsNullOrEmpty(displayName))
                                ue.DisplayName = Username;
                            else
                                ue.DisplayName = displayName;
                            // An address belonging to a department POP mailbox is not stored on
                            // the user.
                            if (!String.IsNullOrEmpty(emailAddress) && !BridaNix.HelperClasses.BusinessLogic.TicketHandling.IsADepartmentPOPEmail(emailAddress))
                            {
                                ue.Email = emailAddress;
                                ue.IsEmailVerified = GlobalSettings.Settings.DB_LoginProvider_DefaultEmailVerificationStatus;
                            }
                            ue.PasswordFormat = (int)UserEntity.UserPasswordFormat.Plaintext;
                            ue.Password = Password;
                            ue.TimeZone = this.TimeZone.Index;
                            ue.UserName = Username;
                            ue.Save();

                            // An empty setting means no default role. Otherwise it must parse as a
                            // 16-bit role ID.
                            if (GlobalSettings.Settings.DB_LoginProvider_DefaultRole != "")
                            {
                                UserInRoleEntity uir = new UserInRoleEntity();
                                uir.DateAddedUTC = DateTime.UtcNow;
                                uir.RoleID = Convert.ToInt16(GlobalSettings.Settings.DB_LoginProvider_DefaultRole);
                                uir.UserID = ue.UserID;
                                uir.Save();
                            }

                            // The verification email goes only to a new user with an address that
                            // is set but not verified.
                            if (!ue.IsEmailVerified && !string.IsNullOrEmpty(ue.Email))
                            {
                                BridaNix.HelperClasses.BusinessLogic.UserEmails.SendUserVerificationEmail(ue.UserID);
                            }
                        }
                    }
                    else
                    {
                        Message = "@Login_ErrorLoginFailure";
                        return null;
                    }
                }
            }

            // IsAuthorized fills Message. Recording the login, attaching the visitor and firing
            // the sign-in event happen only with a connection string, so the settings-only admin
            // logs in without database writes.
            if (ue != null)
            {
                try
                {
                    if (IsAuthorized(ue, out Message))
                    {
                        if (!string.IsNullOrEmpty(DataLayerGenerator_Settings.DBSTRING))
                        {
                            ue.RecordLogin();

                            VisitorInfo.GetInstance(context).AttachToUserID(ue.UserID);

                            try
                            {
                                List<EventArgument> args = new List<EventArgument>();
                                args.Add(new EventArgumentString("loginname", ue.UserName));
                                args.Add(new EventArgumentString("ipaddress", HttpContext.Current.Request.UserHostAddress));
                                // A failure to fire the sign-in event does not stop the login.
                                EventRoot.FireEvent(ue.UserID, EvreRaEventTypes.SignedIn, "", args);
                            }
                            catch
                            {
                            }
                        }
                    }
                    else
                    {
                        ue = null;
                    }
                }
                catch
                {
                }
            }

            if (ue != null)
            {
                // The cookie is issued for the username as typed, not ue.UserName.
                this.RefreshLogin(context, Username, isPersistent);
            }
            else
            {
                // Every null outcome ends with this key, replacing any key IsAuthorized set.
                Message = "@Login_ErrorLoginFailure";
            }

            return ue;
        }

        /// <summary>
        /// Determines if the user has the necessary permissions to the area and action.
        /// </summary>
        /// <param name="area">the area to test permission against</param>
        /// <param name="action">the action to check permission against</param>
        public bool HasPermission(RoleCategoryTypes category, RolePermissionsArea area, RolePageActionPermissionTypes action)
        {
            return this.HasPermission(category, area, action, null, null);
        }
        public bool HasPermission(RoleCategoryTypes category, RolePermissionsArea area, RolePageActionPermissionTypes action, int? kbcategoryid)
        {
            return this.HasPermission(category, area, action, kbcategoryid, null);
        }
        /// <summary>
        /// Determines if the user has the necessary permissions (used by RoleBasedAreaResource)
        /// </summary>
        /// <param name="area">the area to test permission against</param>
        /// <param name="action">the action to check permission against</param>
        public bool HasPermission(RolePermissionsArea area, RolePageActionPermissionTypes action)
        {
            return this.HasPermission(RoleCategoryTypes.NoRestriction, area, action, null, null);
        }

        /// <summary>
        /// Determines if the current user has the
        /// necessary permissions to the portal KB Content area by category.
        /// </summary>
        /// <param name="action">the action to check permission against</param>
        /// <param name="kbCategoryID">the CategoryID</param>
        public bool HasPermission(RolePageActionPermissionTypes action, int kbCategoryID)
        {
            return this.HasPermission(RoleCategoryTypes.NoRestriction, RolePermissionsArea.KbArticles, action, kbCategoryID, null);
        }

        /// <summary>
        /// Determines if the current user has the
        /// necessary permissions to the reports by itemGuid.
        /// </summary>
        /// <param name="reportGuid">the ItemGuid to check permission against</param>
        public bool HasPermission(string reportGuid)
        {
            // Report checks go by user ID through HasPermissionNoSession, not through the role
            // list.
            return this.HasPermissionNoSession(RolePermissionsArea.Reports, RolePageActionPermissionTypes.Report_View, null, reportGuid);
        }

        /// <summary>
        /// Permission check for role and other permission combinations
        /// </summary>
        /// <param name="category">the role category to test the permission against</param>
        /// <param name="area">the area to test permission against</param>
        /// <param name="action">the action to check permission against</param>
        /// <param name="kbcategoryid">the kb category to be checked</param>
        /// <param name="reportitemguid">the report item guid to be checked</param>
        public bool HasPermission(RoleCategoryTypes category, RolePermissionsArea area, RolePageActionPermissionTypes action, int? kbcategoryid, string reportitemguid)
        {
            // Granted if any role of the category other than 0 grants it. Everyone is consulted
            // only when the user has no roles in that category. So a user whose roles all deny
            // does not inherit Everyone's grants.
            bool perResult = false;

            List<int> roles = this.GetRolesForUser(category);
            foreach (int role in roles)
            {
                if (role != 0 && EffectiveRolePermissions.HasPermission(role, area, action, kbcategoryid, reportitemguid))
                {
                    perResult = true;
                }
            }

            if (roles.Count == 0 && !perResult)
            {
                if (EffectiveRolePermissions.HasPermission(RoleEntity.Role_Everyone, area, action, kbcategoryid, reportitemguid))
                {
                    perResult = true;
                }
            }

            return perResult;
        }

        /// <summary>
        /// Determines if the current user has the necessary permissions to the portal area and action.
        /// </summary>
        /// <param name="area">the area to test permission against</param>
        /// <param name="action">the action to check permission against</param>
        /// <param name="kbcategoryid">the kb category to be checked</param>
        /// <param name="reportitemguid">the report item guid to be checked</param>
        public bool HasPermissionNoSession(RolePermissionsArea area, RolePageActionPermissionTypes action, int? kbcategoryid, string reportitemguid)
        {
            return EffectiveRolePermissions.HasPermissionNoSession(this.UserID, area, action, kbcategoryid, reportitemguid);
        }

        /// <summary>
        /// Determines if the current user has any
        /// permissions to the portal KB Content area.
        /// </summary>
        public bool HasAnyKbPermissions()
        {
            return EffectiveRolePermissions.UserHasAnyKBPermission(this.UserID);
        }

        /// <summary>
        /// Determines if the current user can see the manage area of the application
        /// </summary>
        public bool CanSeeManageArea()
        {
            // Only employee-category roles count here.
            return this.HasPermission(RoleCategoryTypes.Employees, RolePermissionsArea.ManagementArea, RolePageActionPermissionTypes.ManagementArea_ViewManageTab);
        }

        public bool IsInRole(string rolename)
        {
            if (!this.IsAuthenticated)
                return false;

            // During an upgrade, or when the schema reads 0.0, only the primary admin matches, and
            // only for "dbadmin" or "sysadmin". Everyone else gets false.
            if (DatabaseUpgrade.NeedsUpgrade || DatabaseUpgrade.CurrentDBVersion == new Version(0,0))
            {
                bool primaryadmin = (UserData.UserName.EqualsInvariant(GlobalSettings.Settings.AdminUserName));
                if (primaryadmin)
                {
                    if (rolename.EqualsInvariant("dbadmin") || rolename.EqualsInvariant("sysadmin"))
                    {
                        return true;
                    }
                }
                return false;
            }

            // Verified users match "registereduser" directly. Unverified users fall through to
            // matching by role name below.
            if (rolename.EqualsInvariant("registereduser") && this.IsVerifiedUser)
                return true;

            foreach (int roleid in this.GetRolesForUser(RoleCategoryTypes.NoRestriction))
            {
                RoleEntity r = RoleEntity.Get((short)roleid);
                if (r.RoleName.EqualsInvariant(rolename))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether the user is authenticated.
        /// </summary>
        /// <value><c>true</c> if the user is authenticated; otherwise, <c>false</c>.</value>
        public bool IsAuthenticated
        {
            // Every role property starts with this check, so each one resolves the current user.
            get { return GetCurrentUser(this.Context) != null; }
        }

        /// <summary>
        /// Gets the current http context
        /// </summary>
        public HttpContext Context
        {
            get { return HttpContext.Current; }
        }

        /// <summary>
        /// Gets a value indicating whether user is authenticated and a primary administrator
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this user is primary admin; otherwise, <c>false</c>.
        /// </value>
        public bool IsPrimaryAdmin
        {
            get
            {
                if (!this.IsAuthenticated)
                    return false;

                // Requires both the entity's primary-admin flag and a name equal to the configured
                // admin name.
                return UserData.IsPrimaryAdmin && UserData.UserName.EqualsInvariant(GlobalSettings.Settings.AdminUserName);
            }
        }
        
        /// <summary>
        /// Is this user in the System Admin role?
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this user is an administrator; otherwise, <c>false</c>.
        /// </value>
        public bool IsSysAdmin
        {
            get 
            {
                if (!this.IsAuthenticated)
                    return false;
                // The primary-admin flag counts as system admin without any stored role row.
                // IsDBAdmin treats it the same way.
                return this.UserData.IsPrimaryAdmin || UserInRoleCache.IsUserInRole(this.UserID, RoleEntity.Role_SystemAdministrator);
            }
        }

        public bool IsDBAdmin
        {
            get
            {
                if (!this.IsAuthenticated)
                    return false;
                return this.UserData.IsPrimaryAdmin || UserInRoleCache.IsUserInRole(this.UserID, RoleEntity.Role_DatabaseAdministrator);
            }
        }

        /// <summary>
        /// Is this user authenticated and a local agent, admin, or manager?
        /// </summary>
        public bool IsLocalAgent
        {
            get
            {
                if (!this.IsAuthenticated)
                    return false;

                // Includes managers. IsManager is also true for anyone whose employee roles grant
                // the manage tab.
                return this.IsAgent || IsSysAdmin || IsDBAdmin || IsManager;
            }
        }

        /// <summary>
        /// Is this user in the manager role?
        /// CanSeeManageArea is a quick cached version of determining this.
        /// </summary>
        public bool IsManager
        {
            get 
            {
                if(!this.IsAuthenticated)
                    return false;
                return UserInRoleCache.IsUserInRole(this.UserID, RoleEntity.Role_Management) || this.CanSeeManageArea();
            }
        }

        /// <summary>
        /// Is this user in the agent role?
        /// </summary>
        public bool IsAgent
        {
            get
            {
                if (!this.IsAuthenticated)
                    return false;
                return UserInRoleCache.IsUserInRole(this.UserID, RoleEntity.Role_Agent);
            }
        }

        /// <summary>
        /// Is this user in the registered user role?
        /// </summary>
        public bool IsRegisteredUser
        {
            get
            {
                if (!this.IsAuthenticated)
                    return false;
                return UserInRoleCache.IsUserInRole(this.UserID, RoleEntity.Role_RegisteredUser);
            }
        }
        
        /// <summary>
        /// Is this user in the registered user role and has verified their email?
        /// </summary>
        public bool IsVerifiedUser
        {
            get
            {
                // UserData is read only after IsRegisteredUser has confirmed that a user resolves.
                return this.IsRegisteredUser && this.UserData.IsEmailVerified;
            }
        }
    }
}
