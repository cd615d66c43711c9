namespace BridaNix.MRS.HelperClasses
{
    using EvbeDex.Common;
    using EvbeDex.Web;
    using EvbeDex.Web.Controls;
    using BridaNix.Data;
    using BridaNix.Data.Enums;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Web;
    using System.Xml;
    using BridaNix.Data.Caching;
    using BridaNix.Data.DynamicConfiguration;

    /// <summary>
    /// Summary description for GlobalSettings.
    /// </summary>
    public class GlobalSettings
    {
        // Key used for encryption
        protected internal const string AdminPasswordEncKey = "<admin-password-encryption-key>"; // changing this will break some things (but atleast USE IT!)
        private const string m_ConnectionStringEncKey = "<connection-string-encryption-key>"; // YOU'RE GOING TO ANNOY ALL YOUR USERS SO THEY CAN'T DECRYPT THE PASSWORD IF YOU CHANGE THIS ONE!!!!

        public enum SettingsLocation
        {
            File,
            Database
        }

        public enum WebSupportAuthMethod
        {
            None,
            InternalDB
        }

        #region LOCKERS AND STATIC VARIABLES
        /// <summary>
        /// Lock object for accessing the settings xml file
        /// </summary>
        private object FileSettingsLocker = new object();

        /// <summary>
        /// Lock object for accessing the database settings
        /// </summary>
        private object DBSettingsLocker = new object();
 
        /// <summary>
        /// The webconfig option to turn ticket debug logging on/off
        /// </summary>
        public static bool WebConfigOption_EnableTicketDebugLogging = false;

        /// <summary>
        /// The webconfig option to turn ticket assignment debug logging on/off
        /// </summary>
        public static bool WebConfigOption_EnableTicketAssignmentDebugLogging = false;

        /// <summary>
        /// The webconfig option for physical path to config file (multisite)
        /// </summary>
        public static string WebConfigOption_DynamicConfigurationFile;
        /// <summary>
        /// The webconfig option for what the automation key for webservice calls must be
        /// </summary>
        public static string WebConfigOption_WebServiceAutomationKey;
        /// <summary>
        /// The webconfig option for whether or not hosting restrictions are being inforced (for hosted multi-site installations)
        /// </summary>
        public static bool WebConfigOption_HostedServiceRestrictions;
        /// <summary>
        /// A dynamic site info class to hold significant dynamic configuration
        /// </summary>
        public static DynamicSite DynamicSiteInfo;

        /// <summary>
        /// Maximum characters to show in the messages grid, if exceeds then ... is used
        /// </summary>
        public const int MaxCharactersToShowForMessages = 10000;
        #endregion

        /// <summary>
        /// Standard constructor
        /// </summary>
        public GlobalSettings()
        {
        }

        /// <summary>
        /// static instance of the GlobalSettings class to be accessed throughout the application
        /// </summary>
        public static GlobalSettings Settings = new GlobalSettings();

        #region Variables for content info and meta keyword settings

        // Variables to use for content information and meta keywords which will be pulled from a web service
        public string Content_KeywordLink = "http://www.product-vendor.example/";
        public string Content_KeywordText = "Customer Service Software";
        public string Content_CompanyLink = "http://www.product-vendor.example/";
        public string Content_CompanyText = "EvbeDex Inc.";
        public string Content_ProductLink = "http://www.product-vendor.example/";
        public string Content_BaseHelpLink = "http://help.product-vendor.example/BridaNix/v3/";
        public DateTime Content_LastUpdatedUTC = DateTime.MinValue;
        #endregion

        #region XML File Settings

        /// <summary>
        /// Ability for scheduled events to be automatically closed on the scheduled date/time
        /// </summary>
        public bool RunAutoClose = true;

        /// <summary>
        /// Whether or not SMTP authentication is used for outgoing mail
        /// </summary>
        public bool EnableSmtpAuth;

        /// <summary>
        /// Whether or not to send a message when a ticket is automatically closed
        /// </summary>
        public bool SendOnAutoClose;

        /// <summary>
        /// Whether or not to send a message when a ticket is manually closed
        /// </summary>
        public bool SendOnManualClose;

        /// <summary>
        /// Whether or not windows authentication is used for the database
        /// </summary>
        public bool UseWindowsAuthentication;

        /// <summary>
        /// Whether or not SSL is used for outgoing mail
        /// </summary>
        public bool SmtpUseSSL;

        /// <summary>
        /// SMTP Port to send mail through
        /// </summary>
        public int SmtpPort = 25;

        /// <summary>
        /// The administration username to login with
        /// </summary>
        public string AdminUserName = "admin";

        /// <summary>
        /// Encoded administration password
        /// </summary>
        protected string AdminPasswordEnc = string.Empty;

        /// <summary>
        /// Email address that system alerts get sent to
        /// </summary>
        public string AlertEmailAddress = string.Empty;
 
        /// <summary>
        /// Database type
        /// </summary>
        public string DatabaseType = "SQLSERVER";

        /// <summary>
        /// Database prefix for tables
        /// </summary>
        public string DBPrefix = "st_";
 
        /// <summary>
        /// Dictionary File path for use with spell checker
        /// </summary>
        public string DictionaryFilePath = string.Empty;

        /// <summary>
        /// Email error reporting level
        /// </summary>
        public string EmailErrorReporting = "errorsonly";

        /// <summary>
        /// The padding characters in front of each reply row in an email
        /// </summary>
        public string ReplyPadding = "> ";

        /// <summary>
        /// SMTP password to authenticate with for outgoing mail
        /// </summary>
        public string SmtpAuthPassword = string.Empty;

        /// <summary>
        /// SMTP username to authenticate with for outgoing mail
        /// </summary>
        public string SmtpAuthUserName = string.Empty;

        /// <summary>
        /// SMTP Server to send messages from
        /// </summary>
        public string SmtpServer = string.Empty;

        #endregion

        #region DB Settings

        /// <summary>
        /// Whether or not to show logo on public site
        /// </summary>
        public bool DB_PublicSiteLogoEnabled = true;

        /// <summary>
        /// File ID of the logo on the public site
        /// </summary>
        public int DB_PublicSiteLogoFileID;

        /// <summary>
        /// Whether or not the user must validate a captcha to submit a new public ticket
        /// </summary>
        public bool DB_RequireCaptchaForRegistration = true;

        /// <summary>
        /// Whether or not a captcha is required to submit tickets
        /// </summary>
        public bool DB_SubmitTickets_RequireCaptcha;

        /// <summary>
        /// Whether or not registered users can change the email addresses associated with their profile
        /// </summary>
        public bool DB_EnableRegisteredUsersToChangeEmailAddress = true;

        /// <summary>
        /// Whether or not registered users can change the passwords associated with their profile
        /// </summary>
        public bool DB_EnableRegisteredUsersToChangePasswords = true;

        /// <summary>
        /// Whether or not registered users can change the display name associated with their profile
        /// </summary>
        public bool DB_EnableRegisteredUsersToChangeDisplayName = true;

        /// <summary>
        /// Whether or not users can submit new tickets via a public page
        /// </summary>
        public bool DB_EnableRegistration = true;

        /// <summary>
        /// Whether or not users can submit new attachments via a public page
        /// </summary>
        public bool DB_SubmitTickets_AllowAttachments = true;

        /// <summary>
        /// Whether or not agents can change their skin
        /// </summary>
        public bool DB_AllowAgentSkinChanges;

        /// <summary>
        /// Whether or not business hours are enabled
        /// </summary>
        public bool DB_BusinessHoursEnabled;

        /// <summary>
        /// The beginning of business hours
        /// </summary>
        public DateTime? DB_BusinessHoursStart = null;

        /// <summary>
        /// The end of business hours
        /// </summary>
        public DateTime? DB_BusinessHoursStop = null;

        /// <summary>
        /// The business days
        /// </summary>
        public List<int> DB_BusinessDays = new List<int>();

        /// <summary>
        /// Time when the last kb stale check was performed
        /// </summary>
        public DateTime? DB_Events_KBStaleLastCheck = null;

        /// <summary>
        /// The last setup wizard version completed
        /// </summary>
        public int DB_WizardVersionCompleted;

        /// <summary>
        /// Port number to use for alert emails
        /// </summary>
        public int DB_Alert_SMTPPort = 25;

        /// <summary>
        /// Whether or not SSL is used for alert emails
        /// </summary>
        public bool DB_Alert_UseSSL;

        /// <summary>
        /// Number of days to keep failed emails before auto-deletion (-1 to disable)
        /// </summary>
        public int DB_AutoDeleteFailedEmailDays = 30;

        /// <summary>
        /// The default timezone index
        /// </summary>
        public int DB_DefaultTimeZoneIndex = -1;

        /// <summary>
        /// Number of days before a kb article is considered "stale"
        /// </summary>
        public int DB_KBStaleDays = 90;

        /// <summary>
        /// File Lifespan length (Days)
        /// </summary>
        public int DB_RawContentFileLifespan = 20;

        /// <summary>
        /// Max Count of files
        /// </summary>
        public int DB_RawContentMaxFiles = 25000;

        /// <summary>
        /// Max Total Space Used by raw content files (MB)
        /// </summary>
        public int DB_RawContentMaxTotalSpaceMB = 2000;

        /// <summary>
        /// Max File size (Kilobytes)
        /// </summary>
        public int DB_RawContentMaxKB = 20;

        /// <summary>
        /// A list of exemption rules for the auto-responder
        /// </summary>
        public List<string> DB_AutoResponderExclusions = new List<string>();

        /// <summary>
        /// Activation Key for Software
        /// </summary>
        public string DB_ActivationKey = "";

        /// <summary>
        /// Email address to send alerts to
        /// </summary>
        public string DB_Alert_FromAddress = "";

        /// <summary>
        /// Display name to attach to outgoing alert emails
        /// </summary>
        public string DB_Alert_FromName = "";

        /// <summary>
        /// SMTP Authentication Enabled, True for use
        /// </summary>
        public string DB_Alert_SmtpAuthEnabled = "";

        /// <summary>
        /// SMTP Authentication Password, if used
        /// </summary>
        public string DB_Alert_SmtpAuthPassword = "";

        /// <summary>
        /// SMTP Authentication Username, if used
        /// </summary>
        public string DB_Alert_SmtpAuthUserName = "";

        /// <summary>
        /// SMTP server to send email alerts via
        /// </summary>
        public string DB_Alert_SMTPServer = "";

        /// <summary>
        /// Company Name to show for branding
        /// </summary>
        public string DB_CompanyName = "";

        /// <summary>
        /// Compose Mode for HTML emails (nice, plain)
        /// </summary>
        public string DB_ComposeMode = "";

        /// <summary>
        /// The format to write out currency values
        /// </summary>
        public string DB_CurrencyFormat = "${0:N2}";

        /// <summary>
        /// A url to direct the user to when they click the forgot password link (if blank they will be directed to the forgot_ticket.aspx page)
        /// </summary>
        public string DB_ForgotPasswordUrl = "";

        /// <summary>
        /// License Key for Software
        /// </summary>
        public string DB_LicenseKey = "";

        /// <summary>
        /// Where logo on public website should link to
        /// </summary>
        public string DB_LogoHyperlink = string.Empty;

        /// <summary>
        /// Text file with custom html to show on the dept page.
        /// </summary>
        public string DB_NewTicket_CustomTextDept = "";

        /// <summary>
        /// Text file with custom html to show on the information and search tab
        /// </summary>
        public string DB_NewTicket_CustomTextInfoSearch = "";

        /// <summary>
        /// Text file with custom html to show on top of the submit ticket page (and on top of view and verify pages)
        /// </summary>
        public string DB_NewTicket_CustomTextSubmitPage = "";

        /// <summary>
        /// Title of the public site
        /// </summary>
        public string DB_PublicSiteTitle = "@CustomerService";

        /// <summary>
        /// Comma delimited list of selected social network link text
        /// </summary>
        public string DB_SelectedSocialNetworks = "digg,reddit,del.icio.us";

        /// <summary>
        /// Value for selected text encoding
        /// </summary>
        public string DB_TextEncoding = "28591";

        /// <summary>
        /// Last version updated to
        /// </summary>
        public string DB_LastVersionUpdated = "";

        /// <summary>
        /// List of External Reminders that have fired and are saved to the DB (comma delimited)
        /// </summary>
        public List<string> DB_ExternallyFiredReminderIDs = new List<string>();

        /// <summary>
        /// Selected Skin for Web Interface
        /// </summary>
        public string DB_SelectedSkin = "";

        /// <summary>
        /// Whether or not registered users' emails are automatically verified when using the single sign on provider (handles new user processing)
        /// </summary>
        public bool DB_LoginProvider_DefaultEmailVerificationStatus = true;

        /// <summary>
        /// Whether or not the login provider uses single sign on
        /// </summary>
        public bool DB_LoginProvider_UseSingleSignOn;

        /// <summary>
        /// Determines which chat provider to use [internal, searchprovider, assignmentprovider]
        /// </summary>
        public string DB_ChatProvider = "internal";

        /// <summary>
        /// Pass phrase for sending sensitive information when requesting chat information from the web service provider
        /// </summary>
        public string DB_ChatProvider_WebServiceAuthPW = "";

        /// <summary>
        /// Base Url to a web service to use for chat information
        /// </summary>
        public string DB_ChatProvider_WebServiceUrl = "";

        /// <summary>
        /// Determines which custom field provider to use [internal, searchprovider]
        /// </summary>
        public string DB_CustomFieldProvider = "internal";

        /// <summary>
        /// Pass phrase for sending sensitive information when requesting custom field information from the web service provider
        /// </summary>
        public string DB_CustomFieldProvider_WebServiceAuthPW = "";

        /// <summary>
        /// Base Url to a web service to use for custom fields
        /// </summary>
        public string DB_CustomFieldProvider_WebServiceUrl = "";

        /// <summary>
        /// Determines which login provider to use [internal, singlesignonprovider]
        /// </summary>
        public string DB_LoginProvider = "internal";
        
        /// <summary>
        /// Whether or not the default to use if none is specified by the single sign on process
        /// </summary>
        public string DB_LoginProvider_DefaultRole = RoleEntity.Role_RegisteredUser.ToString();

        /// <summary>
        /// Determines which ticket provider to use [internal, searchprovider, assignmentprovider]
        /// </summary>
        public string DB_TicketProvider = "internal";

        /// <summary>
        /// Pass phrase for sending sensitive information when requesting ticket information from the web service provider
        /// </summary>
        public string DB_TicketProvider_WebServiceAuthPW = "";

        /// <summary>
        /// Base Url to a web service to use for ticket information
        /// </summary>
        public string DB_TicketProvider_WebServiceUrl = "";

        /// <summary>
        /// Pass phrase for sending sensitive information when requesting user authentication from the web service provider
        /// </summary>
        public string DB_WebServiceLoginProvider_AuthPW = "";

        /// <summary>
        /// Base Url to a web service to use for user authentication
        /// </summary>
        public string DB_WebServiceLoginProvider_Url = "";

        /// <summary>
        /// How anonymous and registered users will access the public website
        /// </summary>
        public WebSupportAuthMethod DB_WebSupportAuthMethod = WebSupportAuthMethod.InternalDB;

        /// <summary>
        /// Permission allowed for use of the chat system
        /// </summary>
        public RolePermissionTypes DB_WebSupportChatSystemRestriction = RolePermissionTypes.RegisteredUser;

        /// <summary>
        /// Permission allowed for use of the kb system
        /// </summary>
        public RolePermissionTypes DB_WebSupportKBSystemRestriction = RolePermissionTypes.RegisteredUser;

        /// <summary>
        /// Permission allowed for use of the news system
        /// </summary>
        public RolePermissionTypes DB_WebSupportNewsSystemRestriction = RolePermissionTypes.RegisteredUser;

        /// <summary>
        /// Permission allowed to create a new ticket
        /// </summary>
        public RolePermissionTypes DB_WebSupportNewTicketRestriction = RolePermissionTypes.Anonymous;

        /// <summary>
        /// Permission allowed to view an existing ticket
        /// </summary>
        public RolePermissionTypes DB_WebSupportViewTicketRestriction = RolePermissionTypes.Anonymous;

        /// <summary>
        /// Whether or not tickets can only be viewed with a user id
        /// </summary>
        public bool DB_TicketOnlyViewWithUserID;

        /// <summary>
        /// Number of days to delete log files
        /// </summary>
        public int DB_DeleteLogDays = 14;
        
        /// <summary>
        /// Whether or not to delete log files after a specified time period
        /// </summary>
        public bool DB_DeleteLogDaysEnabled = true;

        /// <summary>
        /// Whether or not to show KB Article Maps
        /// </summary>
        public bool DB_MapsEnabled = true;

        /// <summary>
        /// Google Maps Key for Public Website
        /// </summary>
        public string DB_GoogleMapKey = "";

        /// <summary>
        /// Google Maps Base Url
        /// </summary>
        public string DB_GoogleMapsUrl = "http://maps.google.com/maps?file=api&amp;v=2";

        /// <summary>
        /// The selected mapping api
        /// </summary>
        public string DB_SelectedMapApi = "google maps";

        /// <summary>
        /// Virtual Earth Key for Public Website
        /// </summary>
        public string DB_VirtualEarthKey = "";

        /// <summary>
        /// Virtual Earth Base Url
        /// </summary>
        public string DB_VirtualEarthUrl = "http://dev.virtualearth.net/mapcontrol/mapcontrol.ashx?v=6.1";

        /// <summary>
        /// Whether or not the Whos Online tracking is enabled onto the whole portal
        /// </summary>
        public bool DB_WhosOnlineEnablePortalTracking = true;

        /// <summary>
        /// Threshold (in ms) for determining how long to wait before removing visitor from system
        /// </summary>
        public int DB_WhosOnlineEmptyIdleMS = 900000;

        /// <summary>
        /// The selected index for the who's online empty removed threshold
        /// </summary>
        public int DB_WhosOnlineEmptyPendingIndex = 1;

        /// <summary>
        /// Threshold (in ms) for determining how long to wait before showing visitor as pending status in system
        /// </summary>
        public int DB_WhosOnlineEmptyPendingMS = 300000;

        /// <summary>
        /// The selected index for the who's online empty removed threshold
        /// </summary>
        public int DB_WhosOnlineEmptyRemovedIndex = 1;

        /// <summary>
        /// Threshold (in ms) for determining how long to wait before removing visitor from system
        /// </summary>
        public int DB_WhosOnlineEmptyRemovedMS = 120000;

        /// <summary>
        /// Hovered chat button x offset
        /// </summary>
        public int DB_WhosOnlineHorizontalOffset;

        /// <summary>
        /// Hovered chat button y offset
        /// </summary>
        public int DB_WhosOnlineVerticalOffset = 100;

        /// <summary>
        /// Whether or not the chat button uses absolute positioning
        /// </summary>
        public bool DB_WhosOnlineAbsolutePosition;

        /// <summary>
        /// The local filter expressions
        /// </summary>
        public List<WhosOnlineFilter> DB_WhosOnlineFilters = new List<WhosOnlineFilter>();

        /// <summary>
        /// Horizontal Chat Window alignment
        /// </summary>
        public string DB_WhosOnlineHorizontalAlign = "Center";

        /// <summary>
        /// Vertical Chat Window alignment
        /// </summary>
        public string DB_WhosOnlineVerticalAlign = "Top";

        /// <summary>
        /// Whether or not the who's online notification sounds are turned on
        /// </summary>
        public bool DB_ChatCritical_EnableSound = true;

        /// <summary>
        /// Whether or not the who's online notification sounds are turned on
        /// </summary>
        public bool DB_ChatQueue_EnableSound = true;

        /// <summary>
        /// Whether or not the who's online notification sounds are turned on
        /// </summary>
        public bool DB_ChatUnanswered_EnableSound = true;

        /// <summary>
        /// Whether or not the who's online notification sounds are turned on
        /// </summary>
        public bool DB_ChatWarning_EnableSound = true;

        /// <summary>
        /// The selected index for the chat abandon interval
        /// </summary>
        public int DB_ChatAbandonIntervalIndex = 1;

        /// <summary>
        /// Threshold (in ms) for determining when a chat has been abandoned
        /// </summary>
        public int DB_ChatAbandonTimeMS = 120000;

        /// <summary>
        /// Whether or not idle chats are automatically reassigned
        /// </summary>
        public bool DB_ChatAutoReassignEnabled;

        /// <summary>
        /// Whether or not chats without a first response are automatically reassigned
        /// </summary>
        public bool DB_ChatAutoReassignNoResponseEnabled;

        /// <summary>
        /// The warning queue critical idle threshold
        /// </summary>
        public int DB_ChatAutoReassignIdleThreshold = 2;

        /// <summary>
        /// The no response first warning queue critical idle threshold
        /// </summary>
        public int DB_ChatAutoReassignNoFirstResponseThreshold = 60;

        /// <summary>
        /// The warning queue critical idle threshold
        /// </summary>
        public int DB_ChatCritical_IdleThreshold = 120;

        /// <summary>
        /// The critical queue sound frequency
        /// </summary>
        public int DB_ChatCritical_SoundRepeatFrequency = 30;

        /// <summary>
        /// The waiting queue sound frequency
        /// </summary>
        public int DB_ChatQueue_SoundRepeatFrequency = 30;

        /// <summary>
        /// The unanswered queue sound frequency
        /// </summary>
        public int DB_ChatUnanswered_SoundRepeatFrequency = 30;

        /// <summary>
        /// The warning queue sound frequency
        /// </summary>
        public int DB_ChatWarning_IdleThreshold = 60;

        /// <summary>
        /// The warning queue sound frequency
        /// </summary>
        public int DB_ChatWarning_SoundRepeatFrequency = 30;

        /// <summary>
        /// Chat distribution method
        /// </summary>
        public ChatDistributionMethods DB_ChatDistributionMethod;

        /// <summary>
        /// Default ticket distribution method
        /// </summary>
        public TicketDistributionMethods DB_TicketDistributionMethodDefault = TicketDistributionMethods.LeastBusy;

        /// <summary>
        /// Maximum number of emails to be extracted from a single email
        /// </summary>
        public int DB_MaxMessagesPerReply = 3;

        private string _HttpAbsolutePath = string.Empty;

        /// <summary>
        /// The main site URL without the http:// at the beginning (or https on SSL)
        /// </summary>
        public string HttpAbsolutePath
        {
            get { return _HttpAbsolutePath; }
            set
            {
                _HttpAbsolutePath = (value ?? string.Empty).Replace('\\', '/'); // make all slashes the same
                if (_HttpAbsolutePath != null && _HttpAbsolutePath.Length > 0 && !_HttpAbsolutePath.EndsWith("/", StringComparison.Ordinal))
                {
                    // Set up our absolute path with a trailing slash to make things easier
                    _HttpAbsolutePath += "/";
                }
            }
        }

        /// <summary>
        /// The absolute path for the site, always has a trailing slash
        /// </summary>
        public string FriendlyHttpAbsolutePath
        {
            get
            {
                if (string.IsNullOrEmpty(HttpAbsolutePath))
                {
                    return WebPath.HttpAbsoluteRootPath;
                }
                else
                {
                    string result = HttpAbsolutePath.Replace("\\", "/");
                    if (!result.EndsWith("/", StringComparison.Ordinal))
                    {
                        result += "/";
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// The absolute path for the site without the virtual application name
        /// </summary>
        public string FriendlyHttpAbsolutePathRoot
        {
            get
            {
                string result = FriendlyHttpAbsolutePath;
                if (result.EndsWith(WebPath.VirtualAppPath, StringComparison.OrdinalIgnoreCase) && result.Length > WebPath.VirtualAppPath.Length)
                {
                    result = result.Substring(0, result.Length - WebPath.VirtualAppPath.Length);
                }
                return result;
            }
        }

        /// <summary>
        /// Whether or not the given time falls within the business hours
        /// </summary>
        public bool IsInBusinessHours(DateTime dtUTC)
        {
            if (!DB_BusinessHoursEnabled)
                return true;

            if (!DB_BusinessHoursStart.HasValue || !DB_BusinessHoursStop.HasValue)
                return true;

            DateTime localTime = dtUTC.ToLocalTime();
            int day = (int)localTime.DayOfWeek;
            if (!DB_BusinessDays.Contains(day))
                return false;

            TimeSpan start = DB_BusinessHoursStart.Value.TimeOfDay;
            TimeSpan stop = DB_BusinessHoursStop.Value.TimeOfDay;
            if (start < stop)
                return dtUTC.TimeOfDay >= start && dtUTC.TimeOfDay <= stop;

            // Business hours wrap around midnight
            return dtUTC.TimeOfDay >= start || dtUTC.TimeOfDay <= stop;
        }

        /// <summary>
        /// Builds the short piped product and company links
        /// </summary>
        public static string GetPipedContentLinksShort()
        {
            StringBuilder sb = new StringBuilder();
            string lang = System.Threading.Thread.CurrentThread.CurrentCulture.ToString();
            string version = ProductNameAndVersion.ProductVersion.ToString(3);

            sb.AppendFormat("<a href='{0}' target='_blank' class='nolink'>{1}</a>",
                Settings.Content_ProductLink.Replace("#lang#", lang).Replace("#version#", version),
                ProductNameAndVersion.GetRenderedString(2));

            if (!string.IsNullOrEmpty(Settings.Content_CompanyText) && !string.IsNullOrEmpty(Settings.Content_CompanyLink))
            {
                sb.AppendFormat("&nbsp;|&nbsp;&copy {2} <a href='{0}' target='_blank'>{1}</a>",
                    Settings.Content_CompanyLink.Replace("#lang#", lang).Replace("#version#", version),
                    Settings.Content_CompanyText,
                    Math.Max(DateTime.Now.Year, 2008));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Encoding for the email text
        /// </summary>
        public Encoding EmailTextEncoding
        {
            get
            {
                Encoding res = null;

                int encVal = 28591;
                try
                {
                    if (!Int32.TryParse(GlobalSettings.Settings.DB_TextEncoding, out encVal))
                        encVal = 28591;

                    res = Encoding.GetEncoding(encVal);
                }
                catch { }

                if (res == null)
                    res = Encoding.GetEncoding("iso-8859-1");

                return res;
            }
        }

        /// <summary>
        /// Whether or not custom fields are enabled
        /// </summary>
        public bool CustomFieldsEnabled
        {
            get { return this.ConnectionString.Length > 0; }
        }

        /// <summary>
        /// Whether custom field data types exist
        /// </summary>
        public bool CustomFieldsExist
        {
            get
            {
                if (!CustomFieldsEnabled)
                    return false;

                try
                {
                    return CustomDataFieldCache.GetAll().Count > 0;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Whether or not the nice box should be used
        /// </summary>
        public bool UseNiceBox
        {
            get
            {
                if (DB_ComposeMode == "plain")
                    return false;

                return !RadHelper.EditorDownlevel(HttpContext.Current.Request.Browser);
            }
        }

        /// <summary>
        /// The admin password for web access
        /// </summary>
        public string AdminPassword
        {
            get
            {
                if (string.IsNullOrEmpty(AdminPasswordEnc))
                {
                    // return the default password if we don't have one set
                    return "admin";
                }
                else
                {
                    try
                    {
                        return CryptographyHelper.DecodeFromBase64(0, AdminPasswordEncKey, AdminPasswordEnc);
                    }
                    catch (Exception)
                    {
                        // On a failure to decrypt, return the default password
                        return "admin";
                    }
                }
            }
            set
            {
                AdminPasswordEnc = CryptographyHelper.EncodeToBase64(0, AdminPasswordEncKey, value);
            }
        }

        /// <summary>
        /// The database connection string
        /// </summary>
        public string ConnectionString
        {
            get
            {
                if (m_ConnectionStringEnc.Length == 0)
                {
                    return string.Empty;
                }

                if (m_ConnectionStringCache.Length > 0)
                {
                    // Return cached version
                    return m_ConnectionStringCache;
                }

                try
                {
                    m_ConnectionStringCache = CryptographyHelper.DecodeFromBase64(0, m_ConnectionStringEncKey, m_ConnectionStringEnc);
                    return m_ConnectionStringCache;
                }
                catch (Exception)
                {
                }

                return string.Empty;
            }

            set
            {
                m_ConnectionStringEnc = CryptographyHelper.EncodeToBase64(0, m_ConnectionStringEncKey, value);
                m_ConnectionStringCache = string.Empty;
            }
        }

        /// <summary>
        /// The database connection string
        /// </summary>
        public string ConnectionStringEnc
        {
            get
            {
                return m_ConnectionStringEnc;
            }

            set
            {
                m_ConnectionStringEnc = value;
                m_ConnectionStringCache = string.Empty;
            }
        }

        /// <summary>
        /// Encoded connection string
        /// </summary>
        private string m_ConnectionStringEnc = string.Empty;

        /// <summary>
        /// Current version of decoded connection string
        /// </summary>
        private string m_ConnectionStringCache = string.Empty;

        /// <summary>
        /// The path to the xml file with our settings
        /// </summary>
        private static string XmlFileName
        {
            get
            {
                string settingsDir = DynamicSiteInfo.ConfigDirectory;

                if (!Directory.Exists(settingsDir))
                {
                    Directory.CreateDirectory(settingsDir);
                }

                settingsDir = System.IO.Path.Combine(settingsDir, "SystemSettings.xml");

                return settingsDir;
            }
        }
        #endregion

        #region XML File Settings and Database Settings Loading

        /// <summary>
        /// Loads data from the given location and populates the global settings class
        /// </summary>
        public void Load(SettingsLocation loc)
        {
            if (loc == SettingsLocation.Database)
            {
                LoadDBSettings();
            }

            if (loc == SettingsLocation.File)
            {
                LoadFileSettings();
            }
        }

        /// <summary>
        /// Loads DB Settings into the GlobalSettings DB_ variables
        /// </summary>
        private void LoadDBSettings()
        {
            lock (DBSettingsLocker)
            {
                try
                {
                    DB_BusinessDays = new List<int>() { (int)DayOfWeek.Sunday, (int)DayOfWeek.Monday, (int)DayOfWeek.Tuesday, (int)DayOfWeek.Wednesday, (int)DayOfWeek.Thursday, (int)DayOfWeek.Friday, (int)DayOfWeek.Saturday };

                    foreach (GlobalSettingEntity setting in GlobalSettingEntity.GetAll())
                    {
                        try
                        {
                            string category = setting.SettingCategory.ToLowerInvariant();
                            string key = setting.SettingName.ToLowerInvariant().Trim();
                            switch (category)
                            {
                                #region License Settings

                                case "licensing":

                                    switch (key)
                                    {
                                        case "licensekey":
                                            DB_LicenseKey = setting.SettingValue;
                                            break;

                                        case "activationkey":
                                            DB_ActivationKey = setting.SettingValue;
                                            break;
                                    }

                                    break;

                                #endregion License Settings

                                #region Database Settings

                                case "database":

                                    switch (key)
                                    {
                                        case "schema version":
                                            // Deprecated

                                            break;
                                        case "wizardversioncompleted":
                                            Int32.TryParse(setting.SettingValue, out DB_WizardVersionCompleted);

                                            break;
                                    }

                                    break;

                                #endregion Database Settings

                                #region Notification Settings

                                case "notifications":
                                    switch (key)
                                    {
                                        case "alert_smtpserver":
                                            DB_Alert_SMTPServer = setting.SettingValue;
                                            break;

                                        case "alert_smtpport":
                                            Int32.TryParse(setting.SettingValue, out DB_Alert_SMTPPort);
                                            break;

                                        case "alert_fromaddress":
                                            DB_Alert_FromAddress = setting.SettingValue;
                                            break;

                                        case "alert_fromname":
                                            DB_Alert_FromName = setting.SettingValue;
                                            break;

                                        case "alert_smtpauthenabled":
                                            DB_Alert_SmtpAuthEnabled = setting.SettingValue;
                                            break;

                                        case "alert_usessl":
                                            Boolean.TryParse(setting.SettingValue, out DB_Alert_UseSSL);
                                            break;

                                        case "alert_smtpauthusername":
                                            DB_Alert_SmtpAuthUserName = setting.SettingValue;
                                            break;

                                        case "alert_smtpauthpassword":
                                            DB_Alert_SmtpAuthPassword = setting.SettingValue;
                                            break;
                                    }
                                    break;

                                #endregion Notification Settings

                                #region Chat Settings

                                case "chat":
                                    switch (key)
                                    {
                                        case "chatunanswered_enablesound":
                                            Boolean.TryParse(setting.SettingValue, out DB_ChatUnanswered_EnableSound);
                                            break;

                                        case "chatunanswered_soundrepeatfrequency":
                                            Int32.TryParse(setting.SettingValue, out DB_ChatUnanswered_SoundRepeatFrequency);
                                            break;

                                        case "chatqueue_enablesound":
                                            Boolean.TryParse(setting.SettingValue, out DB_ChatQueue_EnableSound);
                                            break;

                                        case "chatqueue_soundrepeatfrequency":
                                            Int32.TryParse(setting.SettingValue, out DB_ChatQueue_SoundRepeatFrequency);
                                            break;

                                        case "chatwarning_enablesound":
                                            Boolean.TryParse(setting.SettingValue, out DB_ChatWarning_EnableSound);
                                            break;

                                        case "chatwarning_soundrepeatfrequency":
                                            Int32.TryParse(setting.SettingValue, out DB_ChatWarning_SoundRepeatFrequency);
                                            break;

                                        case "chatcritical_enablesound":
                                            Boolean.TryParse(setting.SettingValue, out DB_ChatCritical_EnableSound);
                                            break;

                                        case "chatcritical_soundrepeatfrequency":
                                            Int32.TryParse(setting.SettingValue, out DB_ChatCritical_SoundRepeatFrequency);
                                            break;

                                        case "chatwarning_idlethreshold":
                                            Int32.TryParse(setting.SettingValue, out DB_ChatWarning_IdleThreshold);
                                            break;

                                        case "chatcritical_idlethreshold":
                                            Int32.TryParse(setting.SettingValue, out DB_ChatCritical_IdleThreshold);
                                            break;

                                        case "chatdistributionmethod":
                                            int iChatDistribution = 0;
                                            if (Int32.TryParse(setting.SettingValue, out iChatDistribution))
                                                DB_ChatDistributionMethod = (ChatDistributionMethods)iChatDistribution;
                                            break;
                                    }
                                    break;
                                #endregion Chat Settings

                                #region Options

                                case "options":
                                    switch (key)
                                    {
                                        case "textencoding":
                                            DB_TextEncoding = setting.SettingValue;
                                            break;

                                        case "lastversionupdated":
                                            DB_LastVersionUpdated = setting.SettingValue;
                                            break;
                                        case "externallyfiredreminderids":
                                            DB_ExternallyFiredReminderIDs = new List<string>();
                                            foreach (string reminderId in (setting.SettingValue ?? "").SplitAndTrim(','))
                                            {
                                                DB_ExternallyFiredReminderIDs.Add(reminderId);
                                            }
                                            break;

                                        case "composemode":
                                            DB_ComposeMode = setting.SettingValue;
                                            break;

                                        case "selectedskin":
                                            DB_SelectedSkin = setting.SettingValue;
                                            break;

                                        case "defaulttimezoneindex":
                                            Int32.TryParse(setting.SettingValue, out DB_DefaultTimeZoneIndex);
                                            break;

                                        case "companyname":
                                            DB_CompanyName = setting.SettingValue;
                                            break;

                                        case "rawcontentfilelifespan":
                                            Int32.TryParse(setting.SettingValue, out DB_RawContentFileLifespan);
                                            break;

                                        case "rawcontentmaxfiles":
                                            Int32.TryParse(setting.SettingValue, out DB_RawContentMaxFiles);
                                            break;

                                        case "rawcontentmaxtotalspacemb":
                                            Int32.TryParse(setting.SettingValue, out DB_RawContentMaxTotalSpaceMB);
                                            break;

                                        case "rawcontentmaxkb":
                                            Int32.TryParse(setting.SettingValue, out DB_RawContentMaxKB);
                                            break;

                                        case "autodeletefailedemaildays":
                                            Int32.TryParse(setting.SettingValue, out DB_AutoDeleteFailedEmailDays);
                                            break;

                                        case "chatautoreassignenabled":
                                            Boolean.TryParse(setting.SettingValue, out this.DB_ChatAutoReassignEnabled);
                                            break;

                                        case "chatautoreassignidlethreshold":
                                            Int32.TryParse(setting.SettingValue, out this.DB_ChatAutoReassignIdleThreshold);
                                            break;

                                        case "chatautoreassignnoresponseenabled":
                                            Boolean.TryParse(setting.SettingValue, out this.DB_ChatAutoReassignNoResponseEnabled);
                                            break;

                                        case "chatautoreassignnofirstresponsethreshold":
                                            Int32.TryParse(setting.SettingValue, out this.DB_ChatAutoReassignNoFirstResponseThreshold);
                                            break;

                                        #region New Ticket Submittal Options
                                        case "submittickets_requirecaptcha":
                                            Boolean.TryParse(setting.SettingValue, out DB_SubmitTickets_RequireCaptcha);

                                            break;

                                        case "submittickets_allowattachments":
                                            Boolean.TryParse(setting.SettingValue, out DB_SubmitTickets_AllowAttachments);

                                            break;

                                        #endregion

                                        case "enableregistration":
                                            Boolean.TryParse(setting.SettingValue, out DB_EnableRegistration);
                                            break;

                                        case "allowagentskinchanges":
                                            Boolean.TryParse(setting.SettingValue, out DB_AllowAgentSkinChanges);
                                            break;
                                        case "selectedsocialnetworks":
                                            DB_SelectedSocialNetworks = setting.SettingValue;
                                            break;

                                        case "publicsitelogofileid":
                                            Int32.TryParse(setting.SettingValue, out DB_PublicSiteLogoFileID);

                                            break;

                                        case "publicsitelogoenabled":
                                            Boolean.TryParse(setting.SettingValue, out DB_PublicSiteLogoEnabled);

                                            break;

                                        case "publicsitetitle":
                                            DB_PublicSiteTitle = setting.SettingValue;

                                            break;

                                        case "kbstaledays":
                                            int kbstaleDays = 0;
                                            if (Int32.TryParse(setting.SettingValue, out kbstaleDays))
                                            {
                                                if (kbstaleDays > 99999)
                                                    kbstaleDays = 0;

                                                DB_KBStaleDays = kbstaleDays;
                                            }

                                            break;

                                        case "events_kbstalelastcheck":
                                            DateTime dtemp = DateTime.MinValue;
                                            if (DateTime.TryParse(setting.SettingValue, out dtemp))
                                                DB_Events_KBStaleLastCheck = dtemp;
                                            else
                                                DB_Events_KBStaleLastCheck = null;
                                            break;

                                        case "logohyperlink":
                                            DB_LogoHyperlink = setting.SettingValue;

                                            break;

                                        case "websupportauthmethod":
                                            try
                                            {
                                                DB_WebSupportAuthMethod = (WebSupportAuthMethod)Int32.Parse(setting.SettingValue);
                                            }
                                            catch { }
                                            break;

                                        case "websupportnewticketrestriction":
                                            try
                                            {
                                                DB_WebSupportNewTicketRestriction = (RolePermissionTypes)Int32.Parse(setting.SettingValue);
                                            }
                                            catch { }
                                            break;

                                        case "websupportviewticketrestriction":
                                            try
                                            {
                                                DB_WebSupportViewTicketRestriction = (RolePermissionTypes)Int32.Parse(setting.SettingValue);
                                            }
                                            catch { }
                                            break;

                                        case "websupportchatsystemrestriction":
                                            try
                                            {
                                                DB_WebSupportChatSystemRestriction = (RolePermissionTypes)Int32.Parse(setting.SettingValue);
                                            }
                                            catch { }
                                            break;

                                        case "websupportkbsystemrestriction":
                                            try
                                            {
                                                DB_WebSupportKBSystemRestriction = (RolePermissionTypes)Int32.Parse(setting.SettingValue);
                                            }
                                            catch { }
                                            break;

                                        case "websupportnewssystemrestriction":
                                            try
                                            {
                                                DB_WebSupportNewsSystemRestriction = (RolePermissionTypes)Int32.Parse(setting.SettingValue);
                                            }
                                            catch { }
                                            break;
                                        case "loginprovider":
                                            DB_LoginProvider = setting.SettingValue;
                                            break;
                                        case "loginprovider_defaultrole":
                                            DB_LoginProvider_DefaultRole = setting.SettingValue;
                                            break;
                                        case "loginprovider_defaultemailverificationstatus":
                                            Boolean.TryParse(setting.SettingValue, out DB_LoginProvider_DefaultEmailVerificationStatus);
                                            break;
                                        case "loginprovider_usesinglesignon":
                                            Boolean.TryParse(setting.SettingValue, out DB_LoginProvider_UseSingleSignOn);
                                            break;
                                        case "webserviceloginprovider_url":
                                            DB_WebServiceLoginProvider_Url = setting.SettingValue;
                                            break;
                                        case "forgotpasswordurl":
                                            DB_ForgotPasswordUrl = setting.SettingValue;
                                            break;
                                        case "webserviceloginprovider_authpw":
                                            DB_WebServiceLoginProvider_AuthPW = setting.SettingValue;
                                            break;
                                        case "newticket_customtextdept":
                                            DB_NewTicket_CustomTextDept = setting.SettingValue;
                                            break;

                                        case "newticket_customtextinfosearch":
                                            DB_NewTicket_CustomTextInfoSearch = setting.SettingValue;
                                            break;

                                        case "newticket_customtextsubmitpage":
                                            DB_NewTicket_CustomTextSubmitPage = setting.SettingValue;
                                            break;
                                        case "customfieldprovider":
                                            DB_CustomFieldProvider = setting.SettingValue;
                                            break;
                                        case "customfieldprovider_webserviceurl":
                                            DB_CustomFieldProvider_WebServiceUrl = setting.SettingValue;
                                            break;
                                        case "customfieldprovider_webserviceauthpw":
                                            DB_CustomFieldProvider_WebServiceAuthPW = setting.SettingValue;
                                            break;
                                        case "ticketprovider":
                                            DB_TicketProvider = setting.SettingValue;
                                            break;
                                        case "ticketprovider_webserviceurl":
                                            DB_TicketProvider_WebServiceUrl = setting.SettingValue;
                                            break;
                                        case "ticketprovider_webserviceauthpw":
                                            DB_TicketProvider_WebServiceAuthPW = setting.SettingValue;
                                            break;
                                        case "chatprovider":
                                            DB_ChatProvider = setting.SettingValue;
                                            break;
                                        case "chatprovider_webserviceurl":
                                            DB_ChatProvider_WebServiceUrl = setting.SettingValue;
                                            break;
                                        case "chatprovider_webserviceauthpw":
                                            DB_ChatProvider_WebServiceAuthPW = setting.SettingValue;
                                            break;

                                        case "currencyformat":
                                            DB_CurrencyFormat = setting.SettingValue;
                                            break;

                                        case "businesshoursenabled":
                                            Boolean.TryParse(setting.SettingValue, out DB_BusinessHoursEnabled);
                                            break;

                                        case "requirecaptchaforregistration":
                                            Boolean.TryParse(setting.SettingValue, out DB_RequireCaptchaForRegistration);
                                            break;

                                        case "enableregistereduserstochangeemailaddress":
                                            Boolean.TryParse(setting.SettingValue, out DB_EnableRegisteredUsersToChangeEmailAddress);
                                            break;

                                        case "enableregistereduserstochangepasswords":
                                            Boolean.TryParse(setting.SettingValue, out DB_EnableRegisteredUsersToChangePasswords);
                                            break;

                                        case "enableregistereduserstochangedisplayname":
                                            Boolean.TryParse(setting.SettingValue, out DB_EnableRegisteredUsersToChangeDisplayName);
                                            break;

                                        case "businessdays":
                                            DB_BusinessDays.Clear();
                                            foreach (string day in setting.SettingValue.SplitAndTrim(','))
                                            {
                                                int enumDay = -1;
                                                if (Int32.TryParse(day, out enumDay))
                                                {
                                                    DB_BusinessDays.Add(enumDay);
                                                }
                                            }
                                            break;

                                        case "businesshoursstart":
                                            {
                                                if (setting.SettingValue.HasValue())
                                                {
                                                    TimeSpan span = default(TimeSpan);
                                                    if (TimeSpan.TryParse(setting.SettingValue, out span))
                                                    {
                                                        DB_BusinessHoursStart = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day, span.Hours, span.Minutes, 0);
                                                    }
                                                    else
                                                        DB_BusinessHoursStart = null;
                                                }
                                                else
                                                    DB_BusinessHoursStart = null;
                                                break;
                                            }

                                        case "businesshoursstop":
                                            {
                                                if (setting.SettingValue.HasValue())
                                                {
                                                    TimeSpan span = default(TimeSpan);
                                                    if (TimeSpan.TryParse(setting.SettingValue, out span))
                                                    {
                                                        DB_BusinessHoursStop = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day, span.Hours, span.Minutes, 0);
                                                    }
                                                    else
                                                        DB_BusinessHoursStop = null;
                                                }
                                                else
                                                    DB_BusinessHoursStop = null;
                                                break;
                                            }

                                        case "autoresponderexclusions":
                                            List<string> exclusions = new List<string>();
                                            foreach (string exp in setting.SettingValue.Split(new char[] { ';', ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                                            {
                                                exclusions.Add(exp);
                                            }
                                            DB_AutoResponderExclusions = exclusions;

                                            break;

                                        case "whosonlinefilters":
                                            List<WhosOnlineFilter> skylla = new List<WhosOnlineFilter>();

                                            foreach (string filter in setting.SettingValue.Split(new char[] { ';', ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                                            {
                                                WhosOnlineFilter its = new WhosOnlineFilter();
                                                string[] separate = filter.Split(new char[] { '|' });
                                                foreach (string part in separate)
                                                {
                                                    string[] pair = part.Split(new char[] { '=' });
                                                    if (pair.Length != 2)
                                                        continue;

                                                    switch (pair[0].ToUpperInvariant())
                                                    {
                                                        case "FILTERGUID":
                                                            its.FilterGUID = pair[1];
                                                            break;
                                                        case "FILTERNAME":
                                                            its.FilterName = pair[1];
                                                            break;
                                                        case "FILTERCRITERIA":
                                                            its.FilterCriteria = pair[1];
                                                            break;
                                                        case "FILTERENABLED":
                                                            Boolean dummy = true;
                                                            if (!Boolean.TryParse(pair[1], out dummy))
                                                                continue;
                                                            its.FilterEnabled = dummy;
                                                            break;
                                                        case "ISDEFAULT":
                                                            Boolean dummy2 = false;
                                                            if (Boolean.TryParse(pair[1], out dummy2))
                                                                its.IsDefault = dummy2;

                                                            break;
                                                    }
                                                }
                                                skylla.Add(its);
                                            }

                                            bool found = false;
                                            foreach (WhosOnlineFilter filter in skylla)
                                            {
                                                if (filter.FilterGUID.EqualsInvariant("PORTAL"))
                                                    found = true;
                                            }
                                            if (!found)
                                            {
                                                WhosOnlineFilter temp = new WhosOnlineFilter();
                                                temp.FilterGUID = "PORTAL";
                                                temp.FilterEnabled = true;
                                                temp.FilterName = @"@Portal";
                                                temp.IsDefault = true;
                                                temp.FilterCriteria = FriendlyHttpAbsolutePath;
                                                skylla.Add(temp);
                                            }

                                            skylla.Sort();

                                            DB_WhosOnlineFilters = skylla;
                                            break;

                                        case "chatabandontimems":
                                            Int32.TryParse(setting.SettingValue, out DB_ChatAbandonTimeMS);
                                            break;

                                        case "chatabandonintervalindex":
                                            Int32.TryParse(setting.SettingValue, out DB_ChatAbandonIntervalIndex);
                                            break;

                                        case "whosonlineemptyremovedms":
                                            Int32.TryParse(setting.SettingValue, out DB_WhosOnlineEmptyRemovedMS);
                                            break;

                                        case "whosonlineemptyidlems":
                                            Int32.TryParse(setting.SettingValue, out DB_WhosOnlineEmptyIdleMS);
                                            break;

                                        case "whosonlineemptyremovedindex":
                                            Int32.TryParse(setting.SettingValue, out DB_WhosOnlineEmptyRemovedIndex);
                                            break;

                                        case "whosonlineemptypendingms":
                                            Int32.TryParse(setting.SettingValue, out DB_WhosOnlineEmptyPendingMS);
                                            break;

                                        case "whosonlineemptypendingindex":
                                            Int32.TryParse(setting.SettingValue, out DB_WhosOnlineEmptyPendingIndex);
                                            break;

                                        case "whosonlineenableportaltracking":
                                            Boolean.TryParse(setting.SettingValue, out DB_WhosOnlineEnablePortalTracking);
                                            break;

                                        case "whosonlinehorizontalalign":
                                            DB_WhosOnlineHorizontalAlign = setting.SettingValue;
                                            break;

                                        case "whosonlineverticalalign":
                                            DB_WhosOnlineVerticalAlign = setting.SettingValue;
                                            break;

                                        case "whosonlinehorizontaloffset":
                                            Int32.TryParse(setting.SettingValue, out DB_WhosOnlineHorizontalOffset);
                                            break;

                                        case "whosonlineverticaloffset":
                                            Int32.TryParse(setting.SettingValue, out DB_WhosOnlineVerticalOffset);
                                            break;

                                        case "whosonlineabsoluteposition":
                                            Boolean.TryParse(setting.SettingValue, out DB_WhosOnlineAbsolutePosition);
                                            break;

                                        case "mapsenabled":
                                            Boolean.TryParse(setting.SettingValue, out DB_MapsEnabled);
                                            break;

                                        case "selectedmapapi":
                                            DB_SelectedMapApi = setting.SettingValue;
                                            break;

                                        case "virtualearthurl":
                                            DB_VirtualEarthUrl = setting.SettingValue;
                                            break;

                                        case "googlemapsurl":
                                            DB_GoogleMapsUrl = setting.SettingValue;
                                            break;

                                        case "googlemapkey":
                                            DB_GoogleMapKey = setting.SettingValue;
                                            break;

                                        case "virtualearthkey":
                                            DB_VirtualEarthKey = setting.SettingValue;
                                            break;

                                        case "ticketdistributionmethoddefault":
                                            int iDefTDM = 0;
                                            if (Int32.TryParse(setting.SettingValue, out iDefTDM))
                                                DB_TicketDistributionMethodDefault = (TicketDistributionMethods)iDefTDM;
                                            break;

                                        case "maxmessagesperreply":
                                            Int32.TryParse(setting.SettingValue, out DB_MaxMessagesPerReply);
                                            break;

                                        case "ticketonlyviewwithuserid":
                                            Boolean.TryParse(setting.SettingValue, out DB_TicketOnlyViewWithUserID);
                                            break;

                                        case "deletelogdays":
                                            Int32.TryParse(setting.SettingValue, out DB_DeleteLogDays);
                                            break;

                                        case "deletelogdaysenabled":
                                            Boolean.TryParse(setting.SettingValue, out DB_DeleteLogDaysEnabled);
                                            break;
                                    }
                                    break;
                                #endregion Options
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Loads File Settings info the GlobalSettings variables
        /// </summary>
        private void LoadFileSettings()
        {
            try
            {
                lock (FileSettingsLocker)
                {
                    if (File.Exists(XmlFileName))
                    {
                        LoadDataFromSettingsFile(XmlFileName);
                    }
                    else
                    {
                        SaveFileDefaults();
                    }
                }
            }
            catch
            {
            }
        }

        private void LoadDataFromSettingsFile(string xmlFileName)
        {
            // Use XML Reader for better error trapping
            using (XmlReader rdr = XmlReader.Create(xmlFileName))
            {
                string strKey = "";
                while (rdr.Read())
                {
                    if (rdr.NodeType == XmlNodeType.Element && !rdr.IsEmptyElement)
                        strKey = rdr.Name.ToLowerInvariant();
                    else if (rdr.NodeType == XmlNodeType.Text && strKey != "")
                    {
                        switch (strKey)
                        {
                            #region General Settings

                            case "replypadding":
                                ReplyPadding = rdr.Value;
                                break;

                            case "smtpserver":
                                SmtpServer = rdr.Value;
                                break;

                            case "smtpport":
                                Int32.TryParse(rdr.Value, out SmtpPort);
                                break;

                            case "connectionstringenc":
                                ConnectionStringEnc = rdr.Value;
                                break;

                            case "connectionstring":
                                ConnectionString = rdr.Value;
                                break;

                            case "databasetype":
                                DatabaseType = rdr.Value;
                                break;

                            case "usewindowsauthentication":
                                Boolean.TryParse(rdr.Value, out UseWindowsAuthentication);
                                break;

                            case "alertemailaddress":
                                AlertEmailAddress = rdr.Value;
                                break;

                            case "dictfilepath":
                                DictionaryFilePath = rdr.Value;
                                break;

                            case "adminusername":
                                AdminUserName = rdr.Value;
                                break;

                            case "adminpasswordenc":
                                AdminPasswordEnc = rdr.Value;
                                break;

                            case "sendonautoclose":
                                Boolean.TryParse(rdr.Value, out SendOnAutoClose);
                                break;

                            case "runautoclose":
                                Boolean.TryParse(rdr.Value, out RunAutoClose);
                                break;

                            case "httpabsolutepath":
                                HttpAbsolutePath = rdr.Value;
                                break;

                            case "enablesmtpauth":
                                Boolean.TryParse(rdr.Value, out EnableSmtpAuth);
                                break;

                            case "smtpauthusername":
                                SmtpAuthUserName = rdr.Value;
                                break;

                            case "emailerrorreporting":
                                EmailErrorReporting = rdr.Value;
                                break;

                            case "smtpauthpassword":
                                SmtpAuthPassword = rdr.Value;
                                break;

                            case "smtpusessl":
                                Boolean.TryParse(rdr.Value, out SmtpUseSSL);
                                break;

                            case "dbprefix":
                                DBPrefix = rdr.Value;
                                break;

                            #endregion General Settings

                            #region Content Settings
                            case "content_lastupdatedutc":
                                DateTime.TryParse(rdr.Value, out Content_LastUpdatedUTC);
                                break;

                            case "content_productlink":
                                Content_ProductLink = rdr.Value;
                                break;

                            case "content_keywordlink":
                                Content_KeywordLink = rdr.Value;
                                break;

                            case "content_keywordtext":
                                Content_KeywordText = rdr.Value;
                                break;

                            case "content_companylink":
                                Content_CompanyLink = rdr.Value;
                                break;

                            case "content_companytext":
                                Content_CompanyText = rdr.Value;
                                break;

                            case "content_basehelplink":
                                Content_BaseHelpLink = rdr.Value;
                                break;
                                #endregion Content Settings
                        }
                    }
                }
                rdr.Close();
            }

            // Handle a blank DB Prefix
            bool forceFileSave = false;
            if (String.IsNullOrEmpty(DBPrefix))
            {
                CreateDBPrefix(this);
                forceFileSave = true;
            }

            // Handle our constant for database prefix and connection string
            Constants.DBPrefix = DBPrefix;
            Constants.SqlConString = ConnectionString;

            // Handle loading our database type as an enumeration
            if (DatabaseType != "")
            {
                if (DatabaseType.EqualsInvariant("MYSQL") || DatabaseType.EqualsInvariant("MYSQLODBC") || DatabaseType.EqualsInvariant("MYSQLDIRECT"))
                    DataLayerGenerator_Settings.type = DataLayerGenerator_DatabaseType.MySql;
                else if (DatabaseType.EqualsInvariant("SQLSERVER"))
                    DataLayerGenerator_Settings.type = DataLayerGenerator_DatabaseType.SqlServer;
                else
                    DataLayerGenerator_Settings.type = (DataLayerGenerator_DatabaseType)Enum.Parse(typeof(DataLayerGenerator_DatabaseType), DatabaseType, true);
            }
            else
                DataLayerGenerator_Settings.type = DataLayerGenerator_DatabaseType.SqlServer;

            // Pass along user information
            DataLayerGenerator_Settings.useWindowsAuthentication = this.UseWindowsAuthentication;

            // Handle our save if we changed things (don't allow exceptions since we don't want a config file issue to break anything here)
            if (forceFileSave)
                SaveFileSettings(false);
        }

        #endregion XML File Settings and Database Settings Loading

        #region XML File Settings and Database Settings Saving

        /// <summary>
        /// Saves settings to the given location, will not throw any exceptions on any execution failures
        /// </summary>
        /// <param name="loc"></param>
        public void Save(SettingsLocation loc)
        {
            Save(loc, false);
        }

        /// <summary>
        /// Saves settings to the given location
        /// </summary>
        /// <param name="loc"></param>
        /// <param name="allowExceptions">Whether or not to allow exceptions to occur</param>
        public void Save(SettingsLocation loc, bool allowExceptions)
        {
            if (loc == SettingsLocation.Database)
            {
                SaveDBSettings(allowExceptions);
            }

            if (loc == SettingsLocation.File)
            {
                SaveFileSettings(allowExceptions);
            }
        }

        /// <summary>
        /// Saves data to database from the GlobalSettings DB_ variables
        /// </summary>
        private void SaveDBSettings(bool allowExceptions)
        {
            lock (DBSettingsLocker)
            {
                try
                {
                    #region License Settings

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Licensing, "LicenseKey", DB_LicenseKey);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Licensing, "ActivationKey", DB_ActivationKey);

                    #endregion License Settings

                    #region Notification Settings

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Notifications, "Alert_SMTPServer", DB_Alert_SMTPServer);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Notifications, "Alert_SMTPPort", DB_Alert_SMTPPort);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Notifications, "Alert_FromAddress", DB_Alert_FromAddress);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Notifications, "Alert_FromName", DB_Alert_FromName);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Notifications, "Alert_SmtpAuthEnabled", DB_Alert_SmtpAuthEnabled);
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Notifications, "Alert_UseSSL", DB_Alert_UseSSL);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Notifications, "Alert_SmtpAuthUsername", DB_Alert_SmtpAuthUserName);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Notifications, "Alert_SmtpAuthPassword", DB_Alert_SmtpAuthPassword);

                    #endregion Notification Settings

                    #region Options

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "TextEncoding", DB_TextEncoding);
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "LastVersionUpdated", DB_LastVersionUpdated);
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "ExternallyFiredReminderIDs", String.Join(",", DB_ExternallyFiredReminderIDs.ToArray()));

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "ComposeMode", DB_ComposeMode);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "SelectedSkin", DB_SelectedSkin);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "DefaultTimeZoneIndex", DB_DefaultTimeZoneIndex);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "CompanyName", DB_CompanyName);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "RawContentFileLifeSpan", DB_RawContentFileLifespan.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "RawContentMaxFiles", DB_RawContentMaxFiles.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "RawContentMaxTotalSpaceMB", DB_RawContentMaxTotalSpaceMB.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "RawContentMaxKB", DB_RawContentMaxKB.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "AutoDeleteFailedEmailDays", DB_AutoDeleteFailedEmailDays.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "ChatAutoReassignEnabled", DB_ChatAutoReassignEnabled.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "ChatAutoReassignIdleThreshold", DB_ChatAutoReassignIdleThreshold.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "ChatAutoReassignNoResponseEnabled", DB_ChatAutoReassignNoResponseEnabled.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "ChatAutoReassignNoFirstResponseThreshold", DB_ChatAutoReassignNoFirstResponseThreshold.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "SubmitTickets_RequireCaptcha", DB_SubmitTickets_RequireCaptcha.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "SubmitTickets_AllowAttachments", DB_SubmitTickets_AllowAttachments.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "EnableRegistration", DB_EnableRegistration.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "AllowAgentSkinChanges", DB_AllowAgentSkinChanges.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "SelectedSocialNetworks", DB_SelectedSocialNetworks);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "PublicSiteLogoFileID", DB_PublicSiteLogoFileID.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "PublicSiteLogoEnabled", DB_PublicSiteLogoEnabled.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "PublicSiteTitle", DB_PublicSiteTitle);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "LogoHyperlink", DB_LogoHyperlink);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "WebSupportAuthMethod", ((int)DB_WebSupportAuthMethod).ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "WebSupportNewTicketRestriction", ((int)DB_WebSupportNewTicketRestriction).ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "WebSupportViewTicketRestriction", ((int)DB_WebSupportViewTicketRestriction).ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "WebSupportChatSystemRestriction", ((int)DB_WebSupportChatSystemRestriction).ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "WebSupportKBSystemRestriction", ((int)DB_WebSupportKBSystemRestriction).ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "WebSupportNewsSystemRestriction", ((int)DB_WebSupportNewsSystemRestriction).ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "KBStaleDays", (DB_KBStaleDays > 99999 ? 0 : DB_KBStaleDays).ToString());

                    if (DB_Events_KBStaleLastCheck.HasValue)
                        GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "Events_KBStaleLastCheck", DB_Events_KBStaleLastCheck.Value.ToString("r"));
                    else
                        GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "Events_KBStaleLastCheck", "");

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "DeleteLogDays", DB_DeleteLogDays);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "DeleteLogDaysEnabled", DB_DeleteLogDaysEnabled);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "LoginProvider", DB_LoginProvider);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "LoginProvider_DefaultRole", DB_LoginProvider_DefaultRole);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "LoginProvider_DefaultEmailVerificationStatus", DB_LoginProvider_DefaultEmailVerificationStatus.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "LoginProvider_UseSingleSignOn", DB_LoginProvider_UseSingleSignOn.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "WebServiceLoginProvider_Url", DB_WebServiceLoginProvider_Url);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "WebServiceLoginProvider_AuthPW", DB_WebServiceLoginProvider_AuthPW);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "ForgotPasswordUrl", DB_ForgotPasswordUrl);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "NewTicket_CustomTextDept", DB_NewTicket_CustomTextDept);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "NewTicket_CustomTextInfoSearch", DB_NewTicket_CustomTextInfoSearch);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "NewTicket_CustomTextSubmitPage", DB_NewTicket_CustomTextSubmitPage);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "customfieldprovider", DB_CustomFieldProvider);
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "customfieldprovider_webserviceurl", DB_CustomFieldProvider_WebServiceUrl);
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "customfieldprovider_webserviceauthpw", DB_CustomFieldProvider_WebServiceAuthPW);
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "ticketprovider", DB_TicketProvider);
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "ticketprovider_webserviceurl", DB_TicketProvider_WebServiceUrl);
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "ticketprovider_webserviceauthpw", DB_TicketProvider_WebServiceAuthPW);
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "chatprovider", DB_ChatProvider);
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "chatprovider_webserviceurl", DB_ChatProvider_WebServiceUrl);
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "chatprovider_webserviceauthpw", DB_ChatProvider_WebServiceAuthPW);
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "currencyformat", DB_CurrencyFormat);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "RequireCaptchaForRegistration", DB_RequireCaptchaForRegistration.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "EnableRegisteredUsersToChangeEmailAddress", DB_EnableRegisteredUsersToChangeEmailAddress.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "EnableRegisteredUsersToChangePasswords", DB_EnableRegisteredUsersToChangePasswords.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "EnableRegisteredUsersToChangeDisplayName", DB_EnableRegisteredUsersToChangeDisplayName.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "TicketDistributionMethodDefault", ((int)DB_TicketDistributionMethodDefault).ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "MaxMessagesPerReply", DB_MaxMessagesPerReply.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "TicketOnlyViewWithUserID", DB_TicketOnlyViewWithUserID.ToString());

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "BusinessHoursEnabled", DB_BusinessHoursEnabled.ToString());

                    StringBuilder sb = new StringBuilder();
                    foreach (int day in DB_BusinessDays)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(",");
                        }

                        sb.Append(day.ToString());
                    }
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "BusinessDays", sb.ToString());

                    if (DB_BusinessHoursStart.HasValue == false)
                    {
                        GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "BusinessHoursStart", "");
                    }
                    else
                    {
                        GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "BusinessHoursStart", DB_BusinessHoursStart.Value.TimeOfDay.ToString());
                    }

                    if (DB_BusinessHoursStop.HasValue == false)
                    {
                        GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "BusinessHoursStop", "");
                    }
                    else
                    {
                        GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "BusinessHoursStop", DB_BusinessHoursStop.Value.TimeOfDay.ToString());
                    }

                    #endregion Options

                    #region Database Settings

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Database, "WizardVersionCompleted", DB_WizardVersionCompleted.ToString());

                    #endregion Database Settings
                    #region Map Settings
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "mapsenabled", DB_MapsEnabled);

                    // Main
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "selectedmapapi", DB_SelectedMapApi);
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "virtualearthurl", DB_VirtualEarthUrl);
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "googlemapsurl", DB_GoogleMapsUrl);
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "googlemapkey", DB_GoogleMapKey);
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "virtualearthkey", DB_VirtualEarthKey);
                    #endregion

                    #region Chat Settings
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "ChatQueue_EnableSound", DB_ChatQueue_EnableSound);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "ChatQueue_SoundRepeatFrequency", DB_ChatQueue_SoundRepeatFrequency);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "ChatUnanswered_EnableSound", DB_ChatUnanswered_EnableSound);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "ChatUnanswered_SoundRepeatFrequency", DB_ChatUnanswered_SoundRepeatFrequency);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "ChatWarning_EnableSound", DB_ChatWarning_EnableSound);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "ChatWarning_SoundRepeatFrequency", DB_ChatWarning_SoundRepeatFrequency);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "ChatWarning_IdleThreshold", DB_ChatWarning_IdleThreshold);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "ChatCritical_EnableSound", DB_ChatCritical_EnableSound);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "ChatCritical_SoundRepeatFrequency", DB_ChatCritical_SoundRepeatFrequency);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "ChatCritical_IdleThreshold", DB_ChatCritical_IdleThreshold);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "ChatDistributionMethod", (int)DB_ChatDistributionMethod);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "ChatAbandonTimeMS", DB_ChatAbandonTimeMS);
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "ChatAbandonIntervalIndex", DB_ChatAbandonIntervalIndex);

                    #endregion Chat Settings

                    #region WHOS ONLINE SETTINGS

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "WhosOnlineEmptyRemovedMS", DB_WhosOnlineEmptyRemovedMS);
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "WhosOnlineEmptyRemovedIndex", DB_WhosOnlineEmptyRemovedIndex);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "WhosOnlineEmptyPendingMS", DB_WhosOnlineEmptyPendingMS);
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "WhosOnlineEmptyPendingIndex", DB_WhosOnlineEmptyPendingIndex);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "WhosOnlineEmptyIdleMS", DB_WhosOnlineEmptyIdleMS);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "WhosOnlineEnablePortalTracking", DB_WhosOnlineEnablePortalTracking);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "WhosOnlineHorizontalAlign", DB_WhosOnlineHorizontalAlign);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "WhosOnlineVerticalAlign", DB_WhosOnlineVerticalAlign);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "WhosOnlineHorizontalOffset", DB_WhosOnlineHorizontalOffset);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "WhosOnlineVerticalOffset", DB_WhosOnlineVerticalOffset);

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "WhosOnlineAbsolutePosition", DB_WhosOnlineAbsolutePosition);

                    StringBuilder sbRules = new StringBuilder();
                    foreach (string expression in DB_AutoResponderExclusions)
                    {
                        sbRules.AppendFormat("{0}\r\n", expression);
                    }

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "AutoResponderExclusions", sbRules.ToString().Trim());

                    StringBuilder sbFilters = new StringBuilder();
                    DB_WhosOnlineFilters.Sort();
                    foreach (WhosOnlineFilter what in DB_WhosOnlineFilters)
                    {
                        sbFilters.AppendFormat("{0}|{1}|{2}|{3}|{4}\r\n", "FilterGUID=" + what.FilterGUID,
                                                                            "FilterName=" + what.FilterName,
                                                                            "FilterCriteria=" + what.FilterCriteria,
                                                                            "FilterEnabled=" + what.FilterEnabled,
                                                                            "IsDefault=" + what.IsDefault);
                    }

                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "WhosOnlineFilters", sbFilters.ToString().Trim());

                    #endregion Who's Online Settings                    
                }
                catch (Exception)
                {
                    if (allowExceptions) // this should always be false when chained from the core so that a DB issue (or perhaps a DB prefix save issue) doesn't break everything
                        throw;
                }
            }
        }

        /// <summary>
        /// Saves data to xml file from GlobalSettings variables
        /// </summary>
        private void SaveFileSettings(bool allowExceptions)
        {
            lock (FileSettingsLocker)
            {
                try
                {
                    using (XmlTextWriter writer = new XmlTextWriter(XmlFileName, Encoding.UTF8))
                    {
                        writer.Formatting = Formatting.Indented;
                        writer.WriteStartDocument();
                        writer.WriteStartElement("SystemSettings");
                        writer.WriteStartElement("GeneralSettings");

                        if (!string.IsNullOrEmpty(AdminUserName))
                            writer.WriteElementString("AdminUserName", AdminUserName);

                        if (!string.IsNullOrEmpty(AdminPasswordEnc))
                            writer.WriteElementString("AdminPasswordEnc", AdminPasswordEnc);

                        if (!string.IsNullOrEmpty(DatabaseType))
                            writer.WriteElementString("DatabaseType", DatabaseType);

                        writer.WriteElementString("UseWindowsAuthentication", UseWindowsAuthentication.ToString());

                        if (!string.IsNullOrEmpty(DBPrefix))
                            writer.WriteElementString("DBPrefix", DBPrefix);

                        if (!string.IsNullOrEmpty(ConnectionStringEnc))
                            writer.WriteElementString("ConnectionStringEnc", ConnectionStringEnc);

                        if (!string.IsNullOrEmpty(SmtpServer))
                            writer.WriteElementString("SmtpServer", SmtpServer);

                        if (SmtpPort == 0)
                            SmtpPort = 25;

                        writer.WriteElementString("SmtpPort", SmtpPort.ToString());

                        if (!string.IsNullOrEmpty(AlertEmailAddress))
                            writer.WriteElementString("AlertEmailAddress", AlertEmailAddress);

                        writer.WriteElementString("EnableSmtpAuth", EnableSmtpAuth.ToString());

                        if (!string.IsNullOrEmpty(SmtpAuthUserName))
                            writer.WriteElementString("SmtpAuthUsername", SmtpAuthUserName);

                        if (!string.IsNullOrEmpty(SmtpAuthPassword))
                            writer.WriteElementString("SmtpAuthPassword", SmtpAuthPassword);
                        
                        writer.WriteElementString("SmtpUseSSL", SmtpUseSSL.ToString());

                        if (!string.IsNullOrEmpty(ReplyPadding))
                            writer.WriteElementString("ReplyPadding", ReplyPadding);

                        if (!string.IsNullOrEmpty(DictionaryFilePath))
                            writer.WriteElementString("DictFilePath", DictionaryFilePath);

                        writer.WriteElementString("SendOnAutoClose", SendOnAutoClose.ToString());

                        writer.WriteElementString("RunAutoClose", RunAutoClose.ToString());

                        if (!string.IsNullOrEmpty(HttpAbsolutePath))
                            writer.WriteElementString("HttpAbsolutePath", HttpAbsolutePath);

                        if (!string.IsNullOrEmpty(EmailErrorReporting))
                            writer.WriteElementString("EmailErrorReporting", EmailErrorReporting);

                        #region Content Settings

                        writer.WriteElementString("Content_LastUpdatedUTC", Content_LastUpdatedUTC.ToString("u"));
                        writer.WriteElementString("Content_ProductLink", Content_ProductLink);
                        writer.WriteElementString("Content_KeywordLink", Content_KeywordLink);
                        writer.WriteElementString("Content_KeywordText", Content_KeywordText);
                        writer.WriteElementString("Content_CompanyLink", Content_CompanyLink);
                        writer.WriteElementString("Content_CompanyText", Content_CompanyText);
                        writer.WriteElementString("Content_BaseHelpLink", Content_BaseHelpLink);
                        #endregion

                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                        writer.Flush();
                        writer.Close();
                    }
                }
                catch (Exception)
                {
                    if (allowExceptions) // this should always be false when chained from the core so that a save issue doesn't break everything
                        throw;
                }
            }
        }

        /// <summary>
        /// Saves default settings to File
        /// </summary>
        private static void SaveFileDefaults()
        {
            GlobalSettings tmp = new GlobalSettings();
            CreateDBPrefix(tmp);

            tmp.Save(SettingsLocation.File);
        }

        /// <summary>
        /// Sets the default DB Prefix for the object if none is set
        /// </summary>
        /// <param name="tmp"></param>
        private static void CreateDBPrefix(GlobalSettings tmp)
        {
            if (String.IsNullOrEmpty(tmp.DBPrefix))
                tmp.DBPrefix = "st_";
        }

        #endregion XML File Settings and Database Settings Saving
    }
}
