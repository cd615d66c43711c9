using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.AsyncNotifications;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.HelperClasses.Licensing;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.HelperClasses.HTTPHandlers;
using EvbeDex.Common.ExtensionMethods;
using EvbeDex.Common.Text;
using EvbeDex.LicensingEx;

namespace BridaNix.MRS.Services2
{
    /// <summary>
    /// This web service contains methods with which VoIP providers can interface
    /// </summary>
    [WebService(Namespace = "http://www.evbedex.com/BridaNix/Services2/svcVoip.asmx",
        Description = "This web service contains methods with which VoIP providers can interface.")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class svcVoip : WebService
    {
        #region Private Properties
        /// <summary>
        /// All three parts must be present and the addon must be active. Every web method checks
        /// this after authenticating, so bad credentials return -20 even when the addon is not
        /// licensed.
        /// </summary>
        private bool IsLicensed
        {
            get
            {
                return LicensingHelper.ProductLicense != null &&
                       LicensingHelper.ProductLicense.BridaNixCommunicatorAddon != null &&
                       LicensingHelper.ProductLicense.BridaNixCommunicatorAddon.IsActive;
            }
        }
        #endregion

        /// <summary>
        /// Used to return values from GetContacts
        /// </summary>
        public struct ContactItem
        {
            /// <summary>
            /// The friendly name for the contact.
            /// </summary>
            [WSD("The friendly name for the contact.")]
            public string DisplayName;
            /// <summary>
            /// True if the contact is a group, false if it is a user.
            /// </summary>
            [WSD("True if the contact is a group, false if it is a user.")]
            public bool IsGroup;
            /// <summary>
            /// True if the contact is available, meaning they can receive calls.
            /// </summary>
            [WSD("True if the contact is available, meaning they can receive calls.")]
            public bool IsAvailable;
            /// <summary>
            /// True if the contact is busy and shouldn't be bothered (for instance, too many chats).  Not applicable to groups.
            /// </summary>
            [WSD("True if the contact is busy and shouldn't be bothered (for instance, too many chats).  Not applicable to groups.")]
            public bool IsBusy;
            /// <summary>
            /// If set, this represents the external phone number's country code for the contact.
            /// </summary>
            [WSD("If set, this represents the external phone number's country code for the contact.")]
            public string CountryCode;
            /// <summary>
            /// If set, this represents the external phone number for the contact.  This may indicate that the number cannot be a transfer target.
            /// </summary>
            [WSD("If set, this represents the external phone number for the contact.  This may indicate that the number cannot be a transfer target.")]
            public string PhoneNumber;
            /// <summary>
            /// The extension of the person or hunt-group.
            /// </summary>
            [WSD("The extension of the person or hunt-group.")]
            public string Extension;
            /// <summary>
            /// The internal numeric ID of the user.  If this contact represents a group, this value will be null
            /// </summary>
            [WSD("The internal numeric ID of the user.  If this contact represents a group, this value will be null")]
            public int? UserID;
            /// <summary>
            /// The internal numeric ID of the group.  If this contact represents a user, this value will be null
            /// </summary>
            [WSD("The internal numeric ID of the group.  If this contact represents a user, this value will be null")]
            public int? GroupID;
            /// <summary>
            /// The internal Guid of the Voip Account.  If this contact represents a group, this value will be empty
            /// </summary>
            [WSD("The internal Guid of the Voip Account.  If this contact represents a group, this value will be empty")]
            public string VoipAccountGuid;
        }
        /// <summary>
        /// Struct to define the variables in GetVoipSettings for XML, XML-Proxy and  JSON messages.
        /// </summary>
        [Serializable]
        public struct VoipAccount
        {
            /// <summary>
            /// The friendly name for the account, as it should be displayed in selection lists.
            /// </summary>
            [WSD("The friendly name for the account, as it should be displayed in selection lists.")]
            public string DisplayName;

            /// <summary>
            /// A list of setting values for the account in 'key=value' pairs.
            /// </summary>
            [WSD("A list of setting values for the account in 'key=value' pairs.", "BridaNix.Url.EditCallLog,BridaNix.Version,User.Username,User.Password,User.DisplayName,SIP.Server,SIP.Domain,SIP.Port,SIP.AuthName,STUN.Server,STUN.Port,Options.MaxLines,Options.DefaultDepartmentID,Options.AllowRecordControl,Options.AutoRecordCalls")]
            public List<string> NamedSettings;

            /// <summary>
            /// The country code for the account phone number, as displayed to end users
            /// </summary>
            [WSD("The country code for the account phone number, as displayed to end users")]
            public string PublicCountryCode;

            /// <summary>
            /// The extension for the account phone number, if any
            /// </summary>
            [WSD("The extension for the account phone number, if any")]
            public string PublicExtension;

            /// <summary>
            /// The phone number for the account, as displayed to end users
            /// </summary>
            [WSD("The phone number for the account, as displayed to end users")]
            public string PublicPhoneNumber;

            /// <summary>
            /// The ID for the voip account.
            /// </summary>
            [WSD("The ID for the voip account.")]
            public string VoipAccountGuid;

            /// <summary>
            /// The numeric ID for the agent associated with this phone.
            /// </summary>
            [WSD("The numeric ID for the agent associated with this phone.")]
            public int UserID;

            /// <summary>
            /// The numeric ID for the department.
            /// </summary>
            [WSD("The numeric ID for the department.")]
            public int DepartmentID;

            /// <summary>
            /// The numeric ID for the group.
            /// </summary>
            [WSD("The numeric ID for the group.")]
            public int GroupID;

            /// <summary>
            /// True if the voip connection is available to receive calls.
            /// </summary>
            [WSD("True if the voip connection is available to receive calls.")]
            public bool IsAvailable;

            /// <summary>
            /// True if the agent is busy and shouldn't be bothered (for instance, too many chats).
            /// </summary>
            [WSD("True if the agent is busy and shouldn't be bothered (for instance, too many chats).")]
            public bool IsBusy;
        }
        /// <summary>
        /// Struct to define the results from the GetVoipSettings api call.
        /// </summary>
        [Serializable]
        public struct NamedSettingsResult
        {
            /// <summary>
            /// A list of configured VoIP accounts, as defined in the VoipAccount class.
            /// </summary>
            [WSD("A list of configured VoIP accounts, as defined in the VoipAccount class.")]
            public List<VoipAccount> Accounts;

            /// <summary>
            /// The message associated with the result status.
            /// </summary>
            public string Message;

            /// <summary>
            /// True if the result is successful.
            /// </summary>
            public bool Result;

            /// <summary>
            /// The result status
            /// </summary>
            public int ResultCode;
        }
        /// <summary>
        /// Generic returned information from MRS api calls.
        /// </summary>
        public struct GenericResult
        {
            /// <summary>
            /// The message associated with the result status.
            /// </summary>
            public string Message;

            /// <summary>
            /// True if the result is successful.
            /// </summary>
            public bool Result;

            /// <summary>
            /// The result status
            /// </summary>
            public int ResultCode;
        }
        /// <summary>
        /// A structure to hold the values returned from the GetContacts method.
        /// </summary>
        public struct ContactItemListResult
        {
            /// <summary>
            /// A list of possible contacts, as defined in the ContactItem class.
            /// </summary>
            [WSD("A list of possible contacts, as defined in the ContactItem class.")]
            public List<ContactItem> Contacts;
            /// <summary>
            /// Message, Result and ResultCode have the same meaning as in GenericResult.
            /// </summary>
            public string Message;
            public bool Result;
            public int ResultCode;
        }
        /// <summary>
        /// returned SearchUsers values in a UserItem struct
        /// </summary>
        public struct UserItem
        {
            /// <summary>
            /// The friendly name for the user.
            /// </summary>
            [WSD("The friendly name for the user.")]
            public string DisplayName;
            /// <summary>
            /// The username for the user.
            /// </summary>
            [WSD("The username for the user.")]
            public string UserName;
            /// <summary>
            /// The email for the user.
            /// </summary>
            [WSD("The email for the user.")]
            public string EmailAddress;
            /// <summary>
            /// If set, this represents the external phone number's country code for the contact.
            /// </summary>
            [WSD("If set, this represents the external phone number's country code for the contact.")]
            public string CountryCode;
            /// <summary>
            /// If set, this represents the external phone number for the contact.  This may indicate that the number cannot be a transfer target.
            /// </summary>
            [WSD("If set, this represents the external phone number for the contact.  This may indicate that the number cannot be a transfer target.")]
            public string PhoneNumber;
            /// <summary>
            /// The extension of the person or hunt-group.
            /// </summary>
            [WSD("The extension of the person or hunt-group.")]
            public string Extension;
            /// <summary>
            /// The internal numeric ID of the user.
            /// </summary>
            [WSD("The internal numeric ID of the user.  If this contact represents a group, this value will be null")]
            public int? UserID;
        }
        /// <summary>
        /// A structure to hold the values returned from the UserSearchResult method.
        /// </summary>
        public struct UserSearchResult
        {
            /// <summary>
            /// A list of possible users, as defined in the UserItem class.
            /// </summary>
            [WSD("A list of possible users, as defined in the UserItem class.")]
            public List<UserItem> Users;
            /// <summary>
            /// Message, Result and ResultCode have the same meaning as in GenericResult.
            /// </summary>
            public string Message;
            public bool Result;
            public int ResultCode;
        }
        /// <summary>
        /// Returned by GetLoginHandshake. When Result is false, the handshake fields are left at
        /// their default values.
        /// </summary>
        public struct LoginHandshakeResult
        {
            public string Message;
            public bool Result;
            public int ResultCode;
            /// <summary>
            /// The string used to handshake with the login page
            /// </summary>
            [WSD("The string used to handshake with the login page")]
            public string HandshakeToken;
            /// <summary>
            /// The handshake validation method.
            /// </summary>
            [WSD("The handshake validation method.")]
            public int HandshakeMethod;
            /// <summary>
            /// The date and time that the handshake expires.
            /// </summary>
            [WSD("The date and time that the handshake expires.")]
            public DateTime DateExpiresUtc;
        }
        /// <summary>
        /// Description of uploaded attachment
        /// </summary>
        public struct UploadedFileResult
        {
            /// <summary>
            /// The numeric identifier for the uploaded attachment.  If there was an error, or this is a continuation, this value will be 0.
            /// </summary>
            [WSD("The numeric identifier for the uploaded attachment.  If there was an error, or this is a continuation, this value will be 0.")]
            public int CallLogAttachmentId;
            /// <summary>
            /// Message, Result and ResultCode have the same meaning as in GenericResult. Message is
            /// "OK" after a stored part.
            /// </summary>
            public string Message;
            public bool Result;
            public int ResultCode;
        }

        /// <summary>
        /// This method returns a list of possible contacts to which a connected agent can call, transfer, or join.
        /// </summary>
        /// <param name="authUserName">The username of the agent for which contacts should be returned.</param>
        /// <param name="authPassword">The password of the agent for which contacts should be returned.</param>
        /// <returns>Contact list structure</returns>
        [WebMethod(Description = "Returns all possible voip targets for an account.  Used for transfers and calls.")]
        public ContactItemListResult GetContacts([WSD("The username of the agent for which contacts should be returned.")]string authUserName, string authPassword)
        {
            // Result codes used by this service are 0 for success, -20 for failed authentication
            // and -21 for no licence. StoreCallRecording adds -1 for a file that is too large and
            // -2 for a missing attachment ID.
            ContactItemListResult result = new ContactItemListResult
            {
                Result = true,
                ResultCode = 0,
                Message = "",
                Contacts = new List<ContactItem>()
            };

            // Check YOUR security (once).
            UserEntity securityUser;
            // Each call authenticates on its own and no session is kept. securityUser is valid
            // only when TryGetUser returns true.
            if (!WebServicesHelper.TryGetUser(authUserName, authPassword, out securityUser))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            // Sanity check product license.
            if (!IsLicensed)
            {
                result.ResultCode = -21;
                result.Message = "Not licensed";
                result.Result = false;
                return result;
            }

            #region GetListsOfInformation..
            // Get all groups that are voip enabled
            var groups = GroupEntityBase.GetAll().Where(p => p.VoipExtension != null);

            // Add them to the list first since they won't change and should be simple
            foreach (var group in groups)
            {
                var department = DepartmentEntity.Cache.Get(group.DepartmentID);

                // Groups are always listed before users and are always reported as available and
                // not busy.
                result.Contacts.Add(new ContactItem { CountryCode = "", DisplayName = department.DisplayName + " / " + group.GroupName, Extension = group.VoipExtension.GetValueOrDefault().ToInvariantString(), IsGroup = true, PhoneNumber = "", UserID = null, GroupID = group.GroupID, VoipAccountGuid = null, IsAvailable = true, IsBusy = false });
            }

            // PublicExtension is ordered as a string, not as a number, so "100" comes before "20".
            foreach (var voipAccount in VoipAccountEntityBase.GetAll().OrderBy(p => p.PublicExtension))
            {
                var user = UserEntity.Cache.Get(voipAccount.UserID);

                // An account whose user is not in the cache is left out of the list without any
                // error.
                if (user != null)
                    result.Contacts.Add(new ContactItem
                    {
                        CountryCode = voipAccount.PublicCountryCode.HasValue ? voipAccount.PublicCountryCode.Value.ToInvariantString() : "",
                        DisplayName = user.DisplayName,
                        Extension = voipAccount.PublicExtension,
                        IsGroup = false,
                        PhoneNumber = voipAccount.PublicPhoneNumber,
                        UserID = voipAccount.UserID,
                        GroupID = voipAccount.GroupID,
                        VoipAccountGuid = voipAccount.VoipAccountGuid,
                        IsAvailable = voipAccount.IsAvailable,
                        IsBusy = UserSettingEntity.Cache.GetBoolSetting(voipAccount.UserID, UserSettingEntity.Keys.IsAFK, false) || voipAccount.IsBusy
                    });
            }
            #endregion

            return result;
        }

        /// <summary>
        /// This method requests that the MRS return all named setting values required to log in to a SIP phone.
        /// </summary>
        /// <param name="authUserName">The username of the agent for which settings should be returned.</param>
        /// <param name="authPassword">The password of the agent for which settings should be returned.</param>
        /// <returns>VoipAccount structure of key value pairs</returns>
        [WebMethod(Description = "Returns all settings required to log in to a SIP phone.")]
        public NamedSettingsResult GetVoipSettings([WSD("The username of the agent for which settings should be returned.")]string authUserName, string authPassword)
        {
            NamedSettingsResult result = new NamedSettingsResult
            {
                Result = true,
                ResultCode = 0,
                Message = "",
                Accounts = new List<VoipAccount>()
            };

            // Check YOUR security (once).
            UserEntity securityUser;
            if (!WebServicesHelper.TryGetUser(authUserName, authPassword, out securityUser))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            // Sanity check product license.
            if (!IsLicensed)
            {
                result.ResultCode = -21;
                result.Message = "Not licensed";
                result.Result = false;
                return result;
            }

            // Clear their async notifier and make them available.
            AsyncNotificationManager.Clear(securityUser.UserID);
            VoipHeartbeatManager.SetHeartbeat(securityUser.UserID, true);

            #region FetchDetails...
            // Get personal call setting
            bool allowPersonalCalls = GlobalVariables.EnablePersonalCalls.Value;

            // Get all voip accounts.  The first is the one we will connect to.
            foreach (var voipAccount in VoipAccountEntityBase.GetByUserID(securityUser.UserID))
            {
                var account = new VoipAccount
                {
                    PublicCountryCode = voipAccount.PublicCountryCode.ToString(),
                    PublicPhoneNumber = voipAccount.PublicPhoneNumber,
                    PublicExtension = voipAccount.PublicExtension,
                    VoipAccountGuid = voipAccount.VoipAccountGuid,
                    UserID = voipAccount.UserID,
                    DepartmentID = voipAccount.DepartmentID,
                    GroupID = voipAccount.GroupID,
                    IsAvailable = voipAccount.IsAvailable,
                    IsBusy = UserSettingEntity.Cache.GetBoolSetting(securityUser.UserID, UserSettingEntity.Keys.IsAFK, false) || voipAccount.IsBusy
                };

                #region Get the main contact(logo) associated with the agent.
                DepartmentEntity department = DepartmentEntity.Cache.Get(voipAccount.DepartmentID);
                BrandEntity brand = department != null ? BrandEntity.Cache.Get(department.BrandID) : null;
                // 0 stands for "no brand" and is tested at the Brand.LogoUrl step below.
                int? logoID = brand != null ? brand.PublicSiteLogoFileID : 0;
                #endregion

                #region Settings List
                // Keys are case-insensitive. Assigning a key that differs from an existing one
                // only by case overwrites it instead of adding an entry.
                var settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

                // The percent-delimited tokens are left unexpanded here and reach the client as
                // literal text.
                settings["BridaNix.Url.AddCallLog"] = "CallLogs/frmCallLog.aspx?phone=%CALLERPHONE%&name=%CALLERNAME%&groupid=%GROUPID%&agentid=%AGENTID%";
                settings["BridaNix.Url.EditCallLog"] = "CallLogs/frmCallLog.aspx?calllogid=%CALLLOGID%";
                settings["BridaNix.Url.AsyncHeartbeat"] = "SmarterCommunicator.ashx?handshakeToken=%HANDSHAKE%";
                settings["BridaNix.Url.LoginWithHandshake"] = "Login.aspx?handshakeToken=%HANDSHAKE%";
                settings["BridaNix.Url.UserDetailsByPhone"] = "Common/frmUserDetails.aspx?popup=true&phonenumber=%CALLERPHONE%&email=%CALLEREMAIL%";
                settings["BridaNix.Url.Help"] = UrlFactory.GetHelpURL("BridaNixCommunicator");
                // Only the major part of this assembly's version is sent, for example "5" for
                // version 5.2.0.0.
                settings["BridaNix.Version"] = Assembly.GetExecutingAssembly().GetName().Version.Major.ToInvariantString();
                
                settings["User.Username"] = voipAccount.LoginUsername;
                settings["User.Password"] = voipAccount.LoginPassword;
                settings["User.DisplayName"] = securityUser.DisplayName;

                settings["SIP.Server"] = voipAccount.SipServer;
                settings["SIP.Domain"] = voipAccount.SipDomain;
                settings["SIP.Port"] = voipAccount.SipPort.ToString();
                settings["SIP.AuthName"] = voipAccount.SipAuthName;
                settings["SIP.UseSDP"] = voipAccount.UseSDP.ToString().ToLowerInvariant();
                settings["SIP.OutboundProxyServer"] = voipAccount.SipOutboundProxy;
                settings["SIP.OutboundProxyPort"] = voipAccount.SipOutboundProxyPort.ToString();

                settings["STUN.Server"] = voipAccount.StunServer;
                settings["STUN.Port"] = voipAccount.StunPort.ToString();

                settings["Options.EnablePersonalCalls"] = allowPersonalCalls.ToString().ToLowerInvariant();
                settings["Options.MaxLines"] = voipAccount.MaxPhoneLines.ToString();
                settings["Options.MinCallLogLength"] = voipAccount.MinCallLogLength.ToString();
                // This gives "True" with a capital T. The other flags, such as SIP.UseSDP and
                // Options.EnablePersonalCalls, are lowercased.
                settings["Options.AutoRecordCalls"] = true.ToString(CultureInfo.InvariantCulture); // always true


                // The Brand.* keys are sent only when the department and its brand both resolve,
                // so clients must handle their absence.
                if (brand != null)
                {
                    settings["Brand.Name"] = brand.BrandName;
                    settings["Brand.MainPhoneNumber"] = brand.VoipPhoneNumber;

                    // The logo URL is added only when a logo ID is present and the brand's public
                    // logo is enabled.
                    if (logoID != 0 && brand.PublicSiteLogoEnabled)
                        settings["Brand.LogoUrl"] = "AvatarHandler.ashx?logoid=" + logoID;
                }

                // The dictionary becomes "Key=Value" strings sorted by key, so the output order
                // does not follow the order of the assignments above. A null value produces "Key="
                // because string concatenation treats null as empty.
                account.NamedSettings = settings.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value).ToList();
                #endregion

                result.Accounts.Add(account);
            }
            #endregion

            return result;
        }

        /// <summary>
        /// This method sets the voip status for the user.
        /// </summary>
        /// <param name="authUserName">The username of the agent for which the status should be updated.</param>
        /// <param name="authPassword">The password of the agent for which the status should be updated.</param>
        /// <param name="voipAccountGuid">The Guid of the account to change.  If not specified, affects all accounts associated to the user.</param>
        /// <param name="available">True to make the voip account available</param>
        /// <returns>Generic result.</returns>
        [WebMethod(Description = "Forces the availability flag for the user.")]
        public GenericResult SetAvailability(
            [WSD("The username of the agent for which the status should be updated.")]string authUserName,
            string authPassword,
            [WSDOptional("The Guid of the account to change.  If not specified, affects all accounts associated to the user.")]string voipAccountGuid,
            [WSD("True to make the voip account available")]bool available)
        {
            GenericResult result = new GenericResult
            {
                Result = true,
                ResultCode = 0,
                Message = ""
            };

            // Check YOUR security (once).
            UserEntity securityUser;
            if (!WebServicesHelper.TryGetUser(authUserName, authPassword, out securityUser))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            // Sanity check product license.
            if (!IsLicensed)
            {
                result.ResultCode = -21;
                result.Message = "Not licensed";
                result.Result = false;
                return result;
            }

            var accounts = VoipAccountEntityBase.GetByUserID(securityUser.UserID);
            foreach (var voipAccount in accounts)
            {
                // A null, empty or whitespace-only GUID applies the change to every account of the
                // user. Otherwise only the account with the matching GUID is changed.
                if (!voipAccountGuid.HasValueTrimmed() || voipAccount.VoipAccountGuid.EqualsInvariant(voipAccountGuid))
                {
                    // An account is saved only when its flag actually changes, so repeating a call
                    // writes nothing.
                    if (voipAccount.IsAvailable != available)
                    {
                        voipAccount.IsAvailable = available;
                        voipAccount.Save();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// This method sets the AFK status for the user.
        /// </summary>
        /// <param name="authUserName">The username of the agent for which the status should be updated.</param>
        /// <param name="authPassword">The password of the agent for which the status should be updated.</param>
        /// <param name="goAFK">True to set the AFK status to Away(unavailable)</param>
        /// <returns>Generic result.</returns>
        [WebMethod(Description = "Forces the AFK status for the user.")]
        public GenericResult SetAFKStatus([WSD("The username of the agent for which the status should be updated.")]string authUserName,
            string authPassword,
            [WSD("True to set the AFK status to Away(unavailable)")]bool goAFK)
        {
            #region VALIDATE USER
            GenericResult result = new GenericResult
            {
                Result = true,
                ResultCode = 0,
                Message = ""
            };

            // Check YOUR security (once).
            UserEntity securityUser;
            if (!WebServicesHelper.TryGetUser(authUserName, authPassword, out securityUser))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            // Sanity check product license.
            if (!IsLicensed)
            {
                result.ResultCode = -21;
                result.Message = "Not licensed";
                result.Result = false;
                return result;
            }
            #endregion

            #region UPDATE AFK STATUS
            // The AFK setting is stored before the notification is queued, so anything reading the
            // setting afterwards agrees with the notification.
            UserSettingEntity.SetSetting(securityUser.UserID, UserSettingEntity.Keys.IsAFK, goAFK);
            if (goAFK)
                AsyncNotificationManager.AddNotification(securityUser.UserID, new AsyncNotification() { UserID = securityUser.UserID, AsyncNotificationType = AsyncNotificationTypes.SetAFK });   // user is not online, add notification to force that when they login
            else
                AsyncNotificationManager.AddNotification(securityUser.UserID, new AsyncNotification() { UserID = securityUser.UserID, AsyncNotificationType = AsyncNotificationTypes.UnSetAFK });   // User is not online, add notification to force that when they login

            // Voip availability is always the inverse of AFK, for all of this user's accounts.
            VoipAccountEntity.UpdateAvailability(securityUser.UserID, !goAFK);

            // The cache is cleared here and reloaded for this user at the end, after the chat
            // records have been toggled.
            UserEntity.AFKStatusCache.Clear(); //clear the cache so it has to reload all afk statuses

            // Set user in groups
            foreach (var userInGroup in UsersInGroupEntity.Cache.GetByUserID(securityUser.UserID))
            {
                // Each group membership of the user is updated separately. Going AFK stamps the
                // start time in UTC, and clearing AFK resets that time to null.
                if (goAFK)
                {
                    userInGroup.IsAfk = true;
                    userInGroup.DateAfkStartedUTC = DateTime.UtcNow;
                    userInGroup.Save();
                }
                else
                {
                    userInGroup.IsAfk = false;
                    userInGroup.DateAfkStartedUTC = null;
                    userInGroup.Save();

                    // Cleared AFK so get new chats (from queue) that should have been received
                    UserHandling.GetChatsFromQueue(securityUser.UserID, userInGroup.GroupID);
                }

                // Update tracked user time
                UserTimingEntity.SetCurrentStatus(userInGroup.UserID, userInGroup.DepartmentID, userInGroup.GroupID, userInGroup.IsActiveForTickets, userInGroup.IsActiveForChats, goAFK);
            }

            // The loop above read its rows from this cache and saved them. Clearing it afterwards
            // makes the next read reload the saved values.
            UsersInGroupEntity.Cache.Clear(); //clear the cache so it has to reload all users in groups

            // Clear Caches
            ChatScriptingHandler.ResetChatStatusCache();    
            #region UPDATE REPORTS: OVERALL AGENT IS BUSY CHART

            // UPDATE REPORTS
            // Get this agents chat history
            var chatParticipation = WhosOnAgentChatParticipationEntity.GetByUserID(securityUser.UserID);
            // Every chat participation record of this agent is switched to the new AFK state so
            // that the busy report matches.
            foreach (WhosOnAgentChatParticipationEntity agentChatHistory in chatParticipation)
            {
                // Toggle the AFK status for each chat
                agentChatHistory.ToggleAFK(goAFK);
            }
            // Force an update to the cache
            UserEntity.AFKStatusCache.ReloadCacheItem(securityUser.UserID);
            #endregion
            #endregion
            return result;
        }

        /// <summary>
        /// This method is used to begin and complete a login handshake.  It returns a token that can be used to start a session when logging in or making async requests
        /// </summary>
        /// <param name="authUserName">The username of the agent for the token.</param>
        /// <param name="authPassword">The password of the agent for the token.</param>
        /// <returns>LoginHandshakeResult structure</returns>
        [WebMethod(Description = "Returns a value that can be used when logging in to the web interface or calling SmarterCommunicator.ashx")]
        public LoginHandshakeResult GetLoginHandshake([WSD("The username of the agent for the token.")]string authUserName, string authPassword)
        {
            LoginHandshakeResult result = new LoginHandshakeResult
            {
                Result = true,
                ResultCode = 0,
                Message = ""
            };

            // Check YOUR security (once).
            UserEntity securityUser;
            if (!WebServicesHelper.TryGetUser(authUserName, authPassword, out securityUser))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            // Sanity check product license.
            if (!IsLicensed)
            {
                result.ResultCode = -21;
                result.Message = "Not licensed";
                result.Result = false;
                return result;
            }

            // Generate the handshake
            UserHandshakeEntity handshake = new UserHandshakeEntity()
            {
                DateExpiresUtc = DateTime.UtcNow.AddMinutes(15),
                HandshakeMethod = UserHandshakeEntity.HandshakeMethods.Login,
                HandshakeToken = Guid.NewGuid().ToString("n"),
                UserID = securityUser.UserID
            };
            // The handshake is saved before it is returned, so the token can already be used when
            // the caller receives it.
            handshake.Save();

            // Send the response.
            result.DateExpiresUtc = handshake.DateExpiresUtc;
            result.HandshakeMethod = handshake.HandshakeMethod;
            result.HandshakeToken = handshake.HandshakeToken;

            return result;
        }

        /// <summary>
        /// This method is used to store an inbound audio recording associated to a call log entry.  If the file is large and is being sent as multiple segments, each part must be set.
        /// </summary>
        /// <param name="authUserName">The username of the agent to which the recording should attach.</param>
        /// <param name="authPassword">The password of the agent to which the recording should attach.</param>
        /// <param name="callLogId">The numeric identifier of the call log.</param>
        /// <param name="callLogAttachmentId">If this is a secondary part of a file that was already partially uploaded, pass in the attachment ID.  This will be 0 for the first attachment</param>
        /// <param name="fileName">The name of the recording file to store.</param>
        /// <param name="startPosition">The position in the file to start writing.  All subsequent parts must have a chronologically matching startPosition</param>
        /// <param name="isLastPart">Set this to true for the final segment of the file</param>
        /// <param name="fileData">The bytes of the file for this part.  This must be small enough to transfer via HTTP Post, so best practice is 256K chunks</param>
        /// 
        /// <returns>UploadedFileResult structure.</returns>
        [WebMethod(Description = "Stores a call recording with a call log entry identified by EITHER the call log guid or the call log ID.  Large files should be sent as separate parts in order to avoid going over the request size limit.  Best practice is to split files into 256K chunks. Service will not allow files > 1 GB.")]
        public UploadedFileResult StoreCallRecording([WSD("The username of the agent to which the recording should attach.")]string authUserName,
            string authPassword,
            [WSD("The numeric identifier of the call log")]int callLogId,
            [WSD("If this is a secondary part of a file that was already partially uploaded, pass in the attachment ID.")]int? callLogAttachmentId,
            [WSD("The name of the recording file to store")]string fileName,
            [WSD("The position in the file to start writing.")]long startPosition,
            [WSD("Set this to true if this is the last (or only) part of the file to be uploaded")]bool isLastPart,
            [WSD("The bytes of the file for this part")]byte[] fileData)
        {
            UploadedFileResult result = new UploadedFileResult
            {
                Result = true,
                ResultCode = 0,
                Message = ""
            };

            // Check YOUR security (once).
            UserEntity securityUser;
            if (!WebServicesHelper.TryGetUser(authUserName, authPassword, out securityUser))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            // Sanity check product license.
            if (!IsLicensed)
            {
                result.ResultCode = -21;
                result.Message = "Not licensed";
                result.Result = false;
                return result;
            }

            // Parts are capped by where they end, not by their own size. The limit is
            // 1,073,741,824 bytes, so a part starting at 1,073,000,000 with 800,000 bytes ends at
            // 1,073,800,000 and is rejected. No file has been touched yet at this point.
            if (startPosition + fileData.Length > 1024 * 1024 * 1024)
            {
                result.ResultCode = -1;
                result.Message = "File too large";
                result.Result = false;
                return result;
            }

            // Only a part starting at offset 0 may arrive without an attachment ID. Any later
            // offset must name the record created by the first part, because that record is the
            // only link from the file on disk to the call log.
            if (startPosition > 0 && callLogAttachmentId.GetValueOrDefault() == 0)
            {
                result.ResultCode = -2;
                result.Message = "Continuation requires an attachment ID";
                result.Result = false;
                return result;
            }

            string datePath = string.Format("{0:yyyy}-{0:MM}-{0:dd}", DateTime.UtcNow);
            string workingDirectory = Path.Combine(GlobalSettings.DynamicSiteInfo.CallRecordingsDirectory, datePath);
            // Path.GetFileName keeps only the last segment of the name the caller sent. Any
            // directory parts are dropped, so the file is always written directly inside
            // workingDirectory.
            string destinationOnDisk = Path.GetFileName(fileName);
            string fullFileName = Path.Combine(workingDirectory, destinationOnDisk);
            // This relative path, with the "CallRecordings" prefix and the date folder, is what
            // the database stores. The absolute path in fullFileName is used only for reading and
            // writing here.
            string storageFilename = Path.Combine("CallRecordings\\" + datePath, destinationOnDisk);

            try
            {
                // The exception is swallowed. If the folder really cannot be created, the
                // FileStream below throws instead. CreateDirectory does not fail when the folder
                // already exists.
                Directory.CreateDirectory(workingDirectory);
            }
            catch { }

            // Edge case: need to lock the file
            using (FileStream fs = new FileStream(fullFileName, startPosition == 0 ? FileMode.Create : FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read))
            {
                // The stream was opened with Create when startPosition is 0, which truncates any
                // file of the same name. Later parts use OpenOrCreate, so bytes from earlier parts
                // stay in place. Seeking past the current end makes the write extend the file.
                fs.Seek(startPosition, SeekOrigin.Begin);
                fs.Write(fileData, 0, fileData.Length);
            }

            // Start the crc
            long crcResult = 0;

            // If this is the last part, finish the CRC and stuff the record in the database
            if (isLastPart)
            {
                // Properly opens the file and applies the CRC
                using (FileStream fsRead = new FileStream(fullFileName, FileMode.Open, FileAccess.Read))
                using (CrcStream crcStream = new CrcStream(fsRead))
                {
                    // The whole file is read back through CrcStream only to drive the checksum.
                    // The bytes are thrown away, and reading stops when Read returns 0.
                    byte[] sinkBuffer = new byte[8192];
                    while (crcStream.Read(sinkBuffer, 0, 8192) > 0) { }

                    // crcResult stays 0 for every part except the last. Each save before the final
                    // part therefore stores a CRC of 0.
                    crcResult = crcStream.ReadCrc;
                }
            }

            // A missing or zero ID means this is the first part, which creates the attachment
            // record. Every later part updates that record instead of adding a new one.
            if (callLogAttachmentId.GetValueOrDefault() == 0)
            {
                // Save the compiled CRC to the database
                CallLogAttachmentEntity fileInfo = new CallLogAttachmentEntity
                {
                    FileNameOnDisk = storageFilename,
                    FileNameOriginal = Path.GetFileName(fullFileName),
                    Length = (int)startPosition + fileData.Length,
                    CRC = crcResult,
                    UserID = securityUser.UserID,
                    CallLogID = callLogId,
                    CreationDateUTC = DateTime.UtcNow,
                    IsDeleted = false
                };
                fileInfo.Save();

                // Send the callLogAttachmentID
                result.CallLogAttachmentId = fileInfo.CallLogAttachmentID;
            }
            else
            {
                CallLogAttachmentEntity connectedFileInfo = CallLogAttachmentEntity.Get(callLogAttachmentId.GetValueOrDefault());
                // The record is updated only if it belongs to this user and this call log.
                // Otherwise nothing is saved, CallLogAttachmentId stays 0, and Result stays true.
                if (connectedFileInfo != null && connectedFileInfo.UserID == securityUser.UserID && connectedFileInfo.CallLogID == callLogId)
                {
                    connectedFileInfo.CRC = crcResult;
                    connectedFileInfo.Length = (int)startPosition + fileData.Length;
                    connectedFileInfo.Save();

                    // Send the callLogAttachmentID
                    result.CallLogAttachmentId = connectedFileInfo.CallLogAttachmentID;
                }
            }

            // Every path that gets this far reports "OK", including a continuation whose record
            // did not match.
            result.Message = "OK";
            return result;
        }

        /// <summary>
        /// This method searches users by phonenumber, email, displayname or username
        /// </summary>
        /// <param name="authUserName">The username of the agent to search.</param>
        /// <param name="authPassword">The password of the agent to search.</param>
        /// <returns>UserSearch structure.</returns>
        [WebMethod(Description = "Searches users by display name, username, phone number, and email")]
        public UserSearchResult SearchUsers([WSD("The username of the agent searching.")]string authUserName,
            string authPassword,
            [WSD("The search terms")]string searchTerm,
            [WSD("Maximum number of results to return")]int maxResults)
        {
            UserSearchResult result = new UserSearchResult
            {
                Result = true,
                ResultCode = 0,
                Message = ""
            };

            // Check YOUR security (once).
            UserEntity securityUser;
            if (!WebServicesHelper.TryGetUser(authUserName, authPassword, out securityUser))
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
                return result;
            }

            // Sanity check product license.
            if (!IsLicensed)
            {
                result.ResultCode = -21;
                result.Message = "Not licensed";
                result.Result = false;
                return result;
            }
                         
            // combine phone number queries and basic search queries and remove duplicates
            var db1 = from u in UserEntity.GetListByPhoneNumber(searchTerm, maxResults)
                      select new UserItem() { DisplayName = u.DisplayName, UserID = u.UserID, EmailAddress = u.Email, UserName = u.UserName };

            var db2 = from u in UserEntity.GetListByBasicSearch(searchTerm, maxResults)
                      select new UserItem() { DisplayName = u.DisplayName, UserID = u.UserID, EmailAddress = u.Email, UserName = u.UserName };

      
            // UserItem is a struct, so Distinct compares all of its fields by value. The same user
            // returned by both queries produces identical items and is kept once. Two disjoint
            // result sets can still give up to 2 × maxResults entries, for example 20 when
            // maxResults is 10.
            var combined = db1.Concat(db2).Distinct();

            result.Users = combined.ToList();

            return result;
        }
    }
}
