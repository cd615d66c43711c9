#region Using Directives

using System;
using System.Web;
using System.IO;
using System.Text;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using EvbeDex.Common;
using EvbeDex.Web;
using System.Web.UI.WebControls;
using EvbeDex.Events;
using System.Web.UI;

using EvbeDex.Web.Controls;
using System.Xml;
using BridaNix.Data;
using BridaNix.Data.DynamicConfiguration;
using BridaNix.Data.Caching;
using BridaNix.Data.Enums;
using System.Web.Configuration;

#endregion

namespace BridaNix.MRS.HelperClasses
{
	#region Class - Global Settings
	/// <summary>
	/// This class holds/contains settings that are used by the application.
	/// Most of them are application settings, like which methods to use to interact with the database, etc.
	/// </summary>
	public class GlobalSettings
	{
		#region Const

		/// <summary>
		/// The maximum number of characters that will show for various messages
		/// </summary>
		public const int MaxCharactersToShowForMessages = 10000;

		#endregion

		#region Enums

		/// <summary>
		/// The web support authentication methods
		/// </summary>
		public enum WebSupportAuthMethod
		{
			/// <summary>Open</summary>
			None = 0,
			/// <summary>Internal Accounts</summary>
			InternalDB = 1,
		}

		/// <summary>
		/// Enum representing where to load/save settings to/from
		/// </summary>
		public enum SettingsLocation
		{
			/// <summary>
			/// File-based
			/// </summary>
			File,

			/// <summary>
			/// Database-based
			/// </summary>
			Database
		}

		#endregion

		#region Static Properties

		/// <summary>
		/// Gets/sets the static variable for holding the system-wide settings
		/// Access is thread-safe
		/// </summary>
		public static GlobalSettings Settings
		{
			// Double-checked lazy creation: the unlocked test keeps the common path free of
			// locking once the singleton exists, and the second test inside the lock stops two
			// threads that both saw null from building and loading the settings twice.
			get
			{
				//No need to lock first.
				if (_Settings == null)
				{
					// The lock is taken on the Type object, so any other code that locks
					// typeof(GlobalSettings) shares this lock with the first load.
					lock (typeof(GlobalSettings))	//No deadlock possible because no other locks are taken inside.
					{
						//Have to check again for null because of possible race condition when locking.
						if (_Settings == null)
						{
							// The new instance is loaded fully before it goes into the static field, so
							// another thread never sees an instance that still holds only field defaults.
							GlobalSettings tmpSettings = new GlobalSettings();
							// File settings must be read before the database settings, because
							// only the file holds the connection string and sets the data layer
							// type and the table prefix that the database read relies on.
							tmpSettings.Load(SettingsLocation.File);
							// If the database can't be reached, this load swallows the error and
							// the singleton keeps its field defaults for every DB_ value.
							tmpSettings.Load(SettingsLocation.Database);
							_Settings = tmpSettings;
						}
					}
				}
				return _Settings;
			}
		}
		/// <summary>
		/// This is the key passed to CryptographyHelper for the admin password; changing it makes
		/// every stored AdminPasswordEnc unreadable, and AdminPassword then falls back to its
		/// default.
		/// </summary>
		protected internal const string AdminPasswordEncKey = "ADMIN_PASSWORD_ENCRYPTION_KEY";
		private static GlobalSettings _Settings = null;

		/// <summary>
		/// Holds the connection string only in its encrypted, base64 form, as it is written to the
		/// settings file.
		/// </summary>
		private string m_ConnectionStringEnc = string.Empty;
		/// <summary>
		/// Decrypted copy of m_ConnectionStringEnc. An empty value means "not decrypted yet", and
		/// both setters reset it so it never outlives the encrypted value it came from.
		/// </summary>
		private string m_ConnectionStringCache = string.Empty;
		/// <summary>
		/// Guards reading and writing the XML settings file. It is per instance, so two
		/// GlobalSettings objects don't share it when they touch the same file.
		/// </summary>
		private object FileSettingsLocker = new object();
		/// <summary>
		/// Guards loading and saving the database settings, so a save can't interleave with a
		/// reload on the same instance.
		/// </summary>
		private object DBSettingsLocker = new object();

		/// <summary>
		/// Holds one parsed entry of the old "whosonlinefilters" setting while it is being turned
		/// into filter entities. It is used only during that migration in LoadDBSettings.
		/// </summary>
		private struct WhosOnFilterTemp
		{
			public string FilterGUID { get; set; }
			public string FilterName { get; set; }
			public string FilterCriteria { get; set; }
			public bool FilterEnabled { get; set; }
			public bool IsDefault { get; set; }
		}

		// Central secret key for obscuring connection strings.
		// NOTE: maximum 48 characters or the infamous "Length of the data to decrypt is invalid" error may result.
		private const string m_ConnectionStringEncKey = "CONNECTION_STRING_ENCRYPTION_KEY";

		/// <summary>
		/// Set only through program execution (no way in the user interface to set manually)
		/// Used exclusively to debug the automatic ticket assignment engine
		/// Very helpful on troubleshooting staging/ticket queue consistency
		/// </summary>
		public static bool WebConfigOption_EnableTicketAssignmentDebugLogging = false;

		/// <summary>
		/// Set only through program execution (no way in the user interface to set manually)
		/// Gets loaded during the global.asax.cs Application_Start
		/// Used exclusively to debug the ticket system
		/// Very helpful on troubleshooting when tickets go missing from the ticket queue
		/// </summary>
		public static bool WebConfigOption_EnableTicketDebugLogging = false;

		/// <summary>
		/// Set only through program execution (no way in the user interface to set manually)
		/// Gets loaded during the global.asax.cs Application_Start
		/// Used for hosted service restrictions in the free edition
		/// </summary>
		public static bool WebConfigOption_HostedServiceRestrictions = false;

		/// <summary>
		/// Set only through program execution (no way in the user interface to set manually)
		/// Gets loaded during the global.asax.cs Application_Start
		/// Used exclusively to load a custom dynamic configuration file
		/// Useful when we are dealing with multiple installs on a single server (rare)
		/// </summary>
		public static string WebConfigOption_DynamicConfigurationFile = null;

		/// <summary>
		/// Set only through program execution (no way in the user interface to set manually)
		/// Gets loaded during the global.asax.cs Application_Start
		/// Used exclusively to connect via secure web service calls via the SmarterAPI
		/// </summary>
		public static string WebConfigOption_WebServiceAutomationKey = null;

		/// <summary>
		/// Object storing the current Dynamic Site Info
		/// This is already loaded by the time the HTTPContext is available
		/// ALWAYS handle null references appropriately when dealing with the DynamicSiteInfo object or referencing its properties
		/// </summary>
		public static DynamicSite DynamicSiteInfo = null;

		#endregion

		#region Instance Variables

		/// <summary>
		/// The system-wide UTC time that we considered last "content" updated (based on the content items below)
		/// </summary>
		public DateTime Content_LastUpdatedUTC = DateTime.MinValue;

		/// <summary>
		/// The system-wide link to our main help
		/// </summary>
		public string Content_BaseHelpLink = "http://help.helpdesk-vendor.example/Helpdesk/v4/";

		/// <summary>
		/// The system-wide content link for our company
		/// </summary>
		public string Content_CompanyLink = "http://www.helpdesk-vendor.example/";

		/// <summary>
		/// The system-wide content text for our company
		/// </summary>
		public string Content_CompanyText = "Helpdesk Vendor Inc.";

		/// <summary>
		/// The system-wide content link for our keyword
		/// </summary>
		public string Content_KeywordLink = "http://www.helpdesk-vendor.example/";

		/// <summary>
		/// The system-wide content text for our keyword
		/// </summary>
		public string Content_KeywordText = "Customer Service Software";

		/// <summary>
		/// The system-wide content link for our product
		/// </summary>
		public string Content_ProductLink = "http://www.helpdesk-vendor.example/";

		/// <summary>
		/// File-based + System wide
		/// Whether or not to run the automatic ticket closing engine
		/// </summary>
		public bool RunAutoClose = true;
		
		/// <summary>
		/// File-based + System wide
		/// The port to use in conjunction with our SMTP server
		/// </summary>
		public int SmtpPort = 25;

		/// <summary>
		/// File-based + System wide
		/// The administrator website username (default admin)
		/// </summary>
		public string AdminUserName = "admin";

		/// <summary>
		/// File-based + System wide
		/// Warning: This should really only get loaded initially into the system settings file and should not be changed by hand since it is encrypted - please use AdminPassword property to set so it is cached
		/// The administrator website encrypted password
		/// Warning: Setting this value may not update the AdminPassword accordingly - AdminPassword property should be used to get and set (it uses the AdminPasswordEnc automatically)
		/// </summary>
		protected string AdminPasswordEnc = String.Empty;

		/// <summary>
		/// File-based + System wide
		/// The email address for our alerts
		/// </summary>
		public string AlertEmailAddress = String.Empty;

		/// <summary>
		/// System Wide
		/// The address alert e-mails are sent from
		/// </summary>
		public string DB_Alert_FromAddress = "";

		/// <summary>
		/// File-based + System wide
		/// The type of database that we are connecting too (MySql, Sql, etc.)
		/// </summary>
		public string DatabaseType = "SQLSERVER";

		/// <summary>
		/// File-based + System wide
		/// The database prefix to use for tables, sprocs, etc.  NO security risk since it is still obscured fully.
		/// </summary>
		public string DBPrefix = "st_";

		/// <summary>
		/// File-based + System wide
		/// The file path to the installation's hunspell dictionaries
		/// </summary>
		public string DictionaryFilePath = String.Empty;

		/// <summary>
		/// File-based + System wide
		/// The email address to email our error reports to (occasionally automatically emailed)
		/// </summary>
		public string EmailErrorReporting = "errorsonly";

		/// <summary>
		/// File-based + System wide
		/// The current padding to use in replies when quoting orignal messages
		/// </summary>
		public string ReplyPadding = "> ";

		/// <summary>
		/// File-based + System wide
		/// The SMTP Auth password
		/// </summary>
		public string SmtpAuthPassword = String.Empty;

		/// <summary>
		/// File-based + System wide
		/// The SMTP Auth User Name
		/// </summary>
		public string SmtpAuthUserName = String.Empty;

		/// <summary>
		/// File-based + System wide
		/// The SMTP server
		/// </summary>
		public string SmtpServer = String.Empty;

		/// <summary>
		/// System Wide
		/// Whether or not to enforce captcha during registration
		/// </summary>
		public bool DB_RequireCaptchaForRegistration = true;

		/// <summary>
		/// System Wide
		/// Whether or not to enable registered users to change their email addresses
		/// </summary>
		public bool DB_EnableRegisteredUsersToChangeEmailAddress = true;

		/// <summary>
		/// System Wide
		/// Whether or not to enable registered users to change their passwords
		/// </summary>
		public bool DB_EnableRegisteredUsersToChangePasswords = true;

		/// <summary>
		/// System Wide
		/// Whether or not to enable registered users to change their display names
		/// </summary>
		public bool DB_EnableRegisteredUsersToChangeDisplayName = true;

		/// <summary>
		/// System Wide
		/// Whether or not to enable new user registration
		/// </summary>
		public bool DB_EnableRegistration = true;

		/// <summary>
		/// System Wide
		/// Whether or not to enable user logins since the portal currently doesn't require authentication for anonymous ticket submission
		/// </summary>
		public bool DB_EnablePortalLogin = true;

		/// <summary>
		/// System Wide
		/// Whether or not to allow ticket submission attachments (existing attachments will still show/be deleteable)
		/// </summary>
		public bool DB_SubmitTickets_AllowAttachments = true;

		/// <summary>
		/// System Wide
		/// The business days in which our agents work
		/// </summary>
		public List<int> DB_BusinessDays = new List<int>();

		/// <summary>
		/// System Wide
		/// Which document types are considered valid for user uploads
		/// </summary>
		public List<string> DB_ValidDocumentExtensions = new List<string>() { ".doc", ".txt", ".docx", ".xls", ".xlsx", ".pdf" };

		/// <summary>
		/// System Wide
		/// The number of days to wait between deleting failed emails
		/// </summary>
		public int DB_AutoDeleteFailedEmailDays = 30;

		/// <summary>
		/// System Wide
		/// The number of days to wait between deleting waiting tickets
		/// </summary>
		public int DB_WaitingTicketsToProcessDays = 30;

		/// <summary>
		/// System Wide
		/// The default time zone index to use for the installation
		/// </summary>
		public int DB_DefaultTimeZoneIndex = -1;

		/// <summary>
		/// System Wide
		/// The number of days for kb article stale statuses
		/// </summary>
		public int DB_KBStaleDays = 90;

		/// <summary>
		/// System Wide
		/// The number of days for kb article popular statuses
		/// </summary>
		public int DB_KBPopularArticleDays = 90;

		/// <summary>
		/// System Wide
		/// The number of days to set for the kb "most viewed" section
		/// </summary>
		public int? DB_KBDaysToCountViews = 90;

		/// <summary>
		/// System Wide
		/// The last time the kb stale article check ran
		/// </summary>
		public DateTime? DB_Events_KBStaleLastCheck;

		/// <summary>
		/// System Wide
		/// The number of days to keep raw content messages around
		/// </summary>
		public int DB_RawContentFileLifespan = 20;

		/// <summary>
		/// System Wide
		/// The total number of raw content files to store before we start deleting the oldest files
		/// </summary>
		public int DB_RawContentMaxFiles = 25000;

		/// <summary>
		/// System Wide
		/// The total number of megabytes to allocate for raw content files before we start deleting the oldest files
		/// </summary>
		public int DB_RawContentMaxTotalSpaceMB = 2000;

		/// <summary>
		/// System Wide
		/// The maximum amount of kilobytes allowed in a raw content file
		/// </summary>
		public int DB_RawContentMaxKB = 20;

		/// <summary>
		/// System Wide
		/// The list of items to exclude from the autoresponder
		/// </summary>
		public List<string> DB_AutoResponderExclusions = new List<string>();

		/// <summary>
		/// System Wide
		/// The activation key for the product registration
		/// </summary>
		public string DB_ActivationKey = "";

		/// <summary>
		/// System Wide
		/// The compose mode to use in tickets - wysiwyg or plain
		/// </summary>
		public string DB_ComposeMode = "";

		/// <summary>
		/// System Wide
		/// The currency locale
		/// </summary>
		public string DB_LocaleForCurrency = "en-US";

		/// <summary>
		/// System Wide
		/// The url where to send users to recover passwords
		/// </summary>
		public string DB_ForgotPasswordUrl = "";

		/// <summary>
		/// System Wide
		/// The license key for the product registration
		/// </summary>
		public string DB_LicenseKey = "";

		/// <summary>
		/// System Wide
		/// The text to display above the info search in the portal
		/// </summary>
		public string DB_NewTicket_CustomTextInfoSearch = "";

		/// <summary>
		/// System Wide
		/// Text to display on the ticket submission page
		/// </summary>
		public string DB_NewTicket_CustomTextSubmitPage = "";

		/// <summary>
		/// System Wide
		/// The social networks that we have selected for use - currently only used for new articles, but may change
		/// </summary>
		public string DB_SelectedSocialNetworks = "digg,reddit,del.icio.us";
		
		/// <summary>
		/// System Wide
		/// The text encoding to use
		/// </summary>
		public string DB_TextEncoding = "28591";

		/// <summary>
		/// System Wide
		/// The most recent version that has caused the install wizard to load
		/// </summary>
		public string DB_LastVersionUpdated = "";

		/// <summary>
		/// System Wide
		/// The version for which the install wizard was completed
		/// </summary>
		public int DB_WizardVersionCompleted;

		/// <summary>
		/// System Wide
		/// Whether or not sample data has been created
		/// </summary>
		public int DB_SampleDataCreated;

		/// <summary>
		/// System Wide
		/// The list of externally created reminders to ignore (since they will be generated by the supplemental application)
		/// </summary>
		public List<string> DB_ExternallyFiredReminderIDs = new List<string>();

		/// <summary>
		/// System Wide
		/// The number of seconds to wait before delivering an email (this allows for ticket split/merge when information changes)
		/// </summary>
		public int DB_EmailDeliveryDelay = 10;

		/// <summary>
		/// System Wide
		/// Whether or not agents can change their own skins (or if we should use the default for them)
		/// </summary>
		public bool DB_AllowAgentSkinChanges = true;

		/// <summary>
		/// System Wide
		/// Whether or not agents can enter chat rooms (potential realtime messaging system in development)
		/// </summary>
		public bool DB_EnableAgentChatRooms = true;

		/// <summary>
		/// System Wide
		/// Whether or not to allow agents to use the realtime messaging system
		/// </summary>
		public bool DB_EnableAgentInstantMessenger = true;

		/// <summary>
		/// System Wide
		/// The skin the install should load by default
		/// </summary>
		public string DB_SelectedSkin = "Horizon";

		/// <summary>
		/// System Wide
		 /// The default email verification status for internal users
		/// </summary>
		public bool DB_LoginProvider_DefaultEmailVerificationStatus = true;

		/// <summary>
		/// System Wide
		/// Whether or not the login provider uses single sign on
		/// </summary>
		public bool DB_LoginProvider_UseSingleSignOn;

		/// <summary>
		/// System Wide
		/// Which chat provider to use:
		/// internal, web service
		/// </summary>
		public string DB_ChatProvider = "internal";

		/// <summary>
		/// System Wide
		/// The authentication password to use in conjunction with the web service (only used if we are using a web service)
		/// </summary>
		public string DB_ChatProvider_WebServiceAuthPW = "";

		/// <summary>
		/// System Wide
		/// The url to hit on the web service (only used if we are using a web service)
		/// </summary>
		public string DB_ChatProvider_WebServiceUrl = "";

		/// <summary>
		/// System Wide
		/// Which custom field provider to use:
		/// internal, web service, etc.
		/// </summary>
		public string DB_CustomFieldProvider = "internal";

		/// <summary>
		/// System Wide
		/// The authentication password to use in conjunction with the web service (only used if we are using a web service)
		/// </summary>
		public string DB_CustomFieldProvider_WebServiceAuthPW = "";

		/// <summary>
		/// System Wide
		/// The url to hit on the web service (only used if we are using a web service)
		/// </summary>
		public string DB_CustomFieldProvider_WebServiceUrl = "";

		/// <summary>
		/// System Wide
		/// Which login provider to use:
		/// internal, web service
		/// </summary>
		public string DB_LoginProvider = "internal";

		/// <summary>
		/// System Wide
		/// The current default role to use in conjunction with creating new users on the login provider
		/// </summary>
		public string DB_LoginProvider_DefaultRole = RoleEntity.Role_RegisteredUser.ToString();

		/// <summary>
		/// System Wide
		/// Which ticket provider to use:
		/// internal, web service, etc.
		/// </summary>
		public string DB_TicketProvider = "internal";

		/// <summary>
		/// System Wide
		/// The authentication password to use in conjunction with the web service (only used if we are using a web service)
		/// </summary>
		public string DB_TicketProvider_WebServiceAuthPW = "";

		/// <summary>
		/// System Wide
		/// The url to hit on the web service (only used if we are using a web service)
		/// </summary>
		public string DB_TicketProvider_WebServiceUrl = "";

		/// <summary>
		/// System Wide
		/// The authentication password to use in conjunction with the web service (only used if we are using a web service)
		/// </summary>
		public string DB_WebServiceLoginProvider_AuthPW = "";

		/// <summary>
		/// System Wide
		/// The url to hit on the web service (only used if we are using a web service)
		/// </summary>
		public string DB_WebServiceLoginProvider_Url = "";

		/// <summary>
		/// System Wide
		/// The current web support chat system restriction:
		/// Anonymous, a/u, verified, registered
		/// </summary>
		public RolePermissionTypes DB_WebSupportChatSystemRestriction = RolePermissionTypes.Anonymous;

		/// <summary>
		/// System Wide
		/// The current web support knowledge base restriction:
		/// Anonymous, a/u, verified, registered
		/// </summary>
		public RolePermissionTypes DB_WebSupportKBSystemRestriction = RolePermissionTypes.RegisteredUsers;

		/// <summary>
		/// System Wide
		/// The current web suport new ticket restriction:
		/// Anonymous, a/u, verified, registered
		/// </summary>
		public RolePermissionTypes DB_WebSupportNewTicketRestriction = RolePermissionTypes.VerifiedUsers;

		/// <summary>
		/// System Wide
		/// The current web support view ticket restriction:
		/// Anonymous, a/u, verified, registered
		/// </summary>
		public RolePermissionTypes DB_WebSupportViewTicketRestriction = RolePermissionTypes.VerifiedUsers;

		/// <summary>
		/// System Wide
		/// The number of days to wait before deleting logs
		/// </summary>
		public int DB_DeleteLogDays = 14;

		/// <summary>
		/// System Wide
		/// Whether or not to enable deleting logs
		/// </summary>
		public bool DB_DeleteLogDaysEnabled = true;

		/// <summary>
		/// System Wide
		/// Whether or not maps are enabled
		/// </summary>
		public bool DB_MapsEnabled = true;

		/// <summary>
		/// System Wide
		/// The google maps API key
		/// </summary>
		public string DB_GoogleMapKey = "";

		/// <summary>
		/// System Wide
		/// The google maps url to use
		/// </summary>
		public string DB_GoogleMapsUrl = "http://maps.google.com/maps?file=api&amp;v=2";

		/// <summary>
		/// System Wide
		/// This is the selected mapping api:
		/// google maps, microsoft virtual earth
		/// </summary>
		public string DB_SelectedMapApi = "microsoft virtual earth";

		/// <summary>
		/// System Wide
		/// The Virtual Earth API key
		/// </summary>
		public string DB_VirtualEarthKey = "";

		/// <summary>
		/// System Wide
		/// The Virtual Earth url to use
		/// </summary>
		public string DB_VirtualEarthUrl = "http://ecn.dev.virtualearth.net/mapcontrol/mapcontrol.ashx?v=6.2";
		
		/// <summary>
		/// System Wide
		/// The empty who's online idle ms
		/// </summary>
		public int DB_WhosOnlineEmptyIdleMS = 900000;

		/// <summary>
		/// System Wide
		/// The interval between who's online callbacks in ms
		/// </summary>
		public int DB_WhosOnlineCallbackIntervalMS = 8000;

		/// <summary>
		/// System Wide
		/// The empty who's online pending index - how often an empty entity is checked for pending removal
		/// </summary>
		public int DB_WhosOnlineEmptyPendingIndex = 1;

		/// <summary>
		/// System Wide
		/// The empty who's online pending ms
		/// </summary>
		public int DB_WhosOnlineEmptyPendingMS = 300000;

		/// <summary>
		/// System Wide
		/// The empty who's online system remove index - how often an empty entity is checked for removal
		/// </summary>
		public int DB_WhosOnlineEmptyRemovedIndex = 1;

		/// <summary>
		/// System Wide
		/// The empty who's online system remove ms
		/// </summary>
		public int DB_WhosOnlineEmptyRemovedMS = 120000;

		/// <summary>
		/// System Wide
		/// The vertical offset of the who's online popup
		/// </summary>
		public int DB_WhosOnlineVerticalOffset = 100;

		/// <summary>
		/// System Wide
		/// The horizontal offset of the who's online popup
		/// </summary>
		public int DB_WhosOnlineHorizontalOffset;

		/// <summary>
		/// System Wide
		/// Whether or not the who's online popup uses absolute positioning
		/// </summary>
		public bool DB_WhosOnlineAbsolutePosition;

		/// <summary>
		/// System Wide
		/// Whether or not who's online history truncating is enabled
		/// </summary>
		public bool DB_WhosOnlineHistoryEnableTruncating;

		/// <summary>
		/// System Wide
		/// How to horizontally align which whos online popup position:
		/// Center,
		/// Left, Right - relative to being lower, or higher than the window width presented to the browser:
		/// LeftExact, RightExact - pegs the absolute position and horizontal offset to the relative current location of the shown panel/graphic
		/// </summary>
		public string DB_WhosOnlineHorizontalAlign = "Center";

		/// <summary>
		/// System Wide
		/// How to horizontally align which whos online popup position:
		/// Center, Top, Bottom - relative to being lower, or higher than the window height presented to the browser
		/// </summary>
		public string DB_WhosOnlineVerticalAlign = "Top";

		/// <summary>
		/// System Wide
		/// How many total pages should we allow whos online to handle
		/// </summary>
		public int DB_WhosOnlineTotalPageLimit = 1000;

		/// <summary>
		/// System Wide
		/// How many pages to view for the first entity:  0 = Unlimited, 1 = Current Page, 2 = Current Page and First Page, 3 = .. Current Pace + Second Page
		/// </summary>
		public int DB_WhosOnlineFirstXPagesToView = 50;

		/// <summary>
		/// System Wide
		/// How many pages to view for the last (rest) of entities:  0 = Unlimited, 1 = Current Page, 2 = Current Page and First Page, 3 = .. Current Pace + Second Page
		/// </summary>
		public int DB_WhosOnlineLastXPagesToView = 50;

		#region Chat


		/// <summary>
		/// System Wide
		/// The text to display for department selection in the portal
		/// </summary>
		public string DB_DepartmentSelectionText = "@DepartmentSelectionBlurb";

		/// <summary>
		/// System wide
		/// Whether or not to enable sound alerts for chats waiting for critical condition timeframe
		/// </summary>
		public bool DB_ChatCritical_EnableSound = true;

		/// <summary>
		/// System wide
		/// Whether or not to enable sound alerts for chats in queue
		/// </summary>
		public bool DB_ChatQueue_EnableSound = true;

		/// <summary>
		/// System wide
		/// Whether or not to enable sound alerts for missed and unanswered chats
		/// </summary>
		public bool DB_ChatUnanswered_EnableSound = true;

		/// <summary>
		/// System wide
		/// Whether or not to enable sound alerts for chats waiting for warning timeframe
		/// </summary>
		public bool DB_ChatWarning_EnableSound = true;

		/// <summary>
		/// System Wide
		/// The index to use in relation to whether or not to abandon very dead chats (< 60 seconds of activity in the log)
		/// 0 = Never
		/// 1 = After 10 minutes
		/// 2 = After 25 minutes
		/// 3 = After 45 minutes
		/// 4 = After 60 minutes
		/// </summary>
		public int DB_ChatAbandonIntervalIndex = 1;

		/// <summary>
		/// System Wide
		/// The MS to use in relation to chat automatic abandon of very dead chats (< 60 seconds of activity in the log)
		/// </summary>
		public int DB_ChatAbandonTimeMS = 120000;

		/// <summary>
		/// System Wide
		/// The number of hours to wait before automatically completing a chat that has been sitting idle (no update in activity) - using whatever protocol the user/agent is currently using (recently only 12)
		/// </summary>
		public int DB_ChatAutoReassignIdleThreshold = 2;

		/// <summary>
		/// System Wide
		/// The number of days to wait before automatically completing a chat that has been sitting idle (either assigned and untouched for X days, or some other client not touched for X days)
		/// </summary>
		public int DB_ChatAutoReassignInactiveThreshold = 5;

		/// <summary>
		/// System Wide
		/// Whether or not to enable automatically completing chats that have not been attended to after an interval
		/// </summary>
		public bool DB_ChatAutoReassignEnabled;

		/// <summary>
		/// System Wide
		/// Whether or not to close a chat after a certain period of time of inactivity.
		/// </summary>
		public bool DB_ChatAutoReassignInactiveEnabled;

		/// <summary>
		/// System Wide
		/// The number of days it may take an assigned user to react and get to something he's new to
		/// Some buffer zone to give him time to actually sit down and use his computer
		/// </summary>
		public int DB_ChatAutoReassignNoFirstResponseThreshold = 60;

		/// <summary>
		/// System Wide
		/// Whether or not to automatically complete chats if they don't get their first update from an agent
		/// </summary>
		public bool DB_ChatAutoReassignNoResponseEnabled;

		/// <summary>
		/// System Wide
		/// The number of seconds to wait before considering a chat in critical idle time frame
		/// </summary>
		public int DB_ChatCritical_IdleThreshold = 120;

		/// <summary>
		/// System wide
		/// How often to repeat audio alerts for chats waiting for specific conditions - in seconds
		/// </summary>
		public int DB_ChatCritical_SoundRepeatFrequency = 30;

		/// <summary>
		/// System wide
		/// How often to repeat audio alerts for chats in queue - in seconds
		/// </summary>
		public int DB_ChatQueue_SoundRepeatFrequency = 30;

		/// <summary>
		/// System wide
		/// How often to repeat audio alerts for missed and unanswered chats - in seconds
		/// </summary>
		public int DB_ChatUnanswered_SoundRepeatFrequency = 30;

		/// <summary>
		/// System Wide
		/// The number of seconds to wait before considering a chat in warning idle time frame
		/// </summary>
		public int DB_ChatWarning_IdleThreshold = 60;

		/// <summary>
		/// System wide
		/// How often to repeat audio alerts for chats waiting for warning conditions - in seconds
		/// </summary>
		public int DB_ChatWarning_SoundRepeatFrequency = 30;

		/// <summary>
		/// System Wide
		/// Whether or not to allow Google Translate to display for live chats
		/// </summary>
		public bool DB_GoogleTranslateChats = true;

		/// <summary>
		/// System Wide
		/// The chat distribution method to use (round robin, respect skills, etc.)
		/// </summary>
		public ChatDistributionMethods DB_ChatDistributionMethod;

		#endregion

		#region Tickets

		/// <summary>
		/// System Wide
		/// Whether or not to require captcha upon portal ticket submission
		/// </summary>
		public bool DB_SubmitTickets_RequireCaptcha = false;


		/// <summary>
		/// System Wide
		/// Whether or not to enable custom email footers
		/// </summary>
		public bool DB_AllowCustomEmailFooters;

		/// <summary>
		/// System Wide
		/// The default ticket distribution method to use - CANNOT BE NO DISTRIBUTION
		/// </summary>
		public TicketDistributionMethods DB_TicketDistributionMethodDefault = TicketDistributionMethods.RoundRobin;

		/// <summary>
		/// System Wide
		/// The maximum number of replies to allow on a ticket
		/// </summary>
		public int DB_MaxMessagesPerReply = 3;

		/// <summary>
		/// System Wide
		/// The text to display in the portal above the department selection
		/// </summary>
		public string DB_NewTicket_CustomTextDept = "@DefaultTicketDepartmentBlurb";

		/// <summary>
		/// System Wide
		/// The maximum number of attachments to display in the portal
		/// </summary>
		public int DB_MaxAttachmentsInPortal = 3;

		/// <summary>
		/// System Wide.  No values for these two dialogs should be the intersection of any two file types
		/// That is, do not permit "zip" in both the Allowed and Banned dialog boxes
		/// The file extensions of file attachments that should be permitted in tickets + portal attachments (*=all)
		/// </summary>
		public string DB_AllowedAttachmentTypesInPortal = "*";

		/// <summary>
		/// System Wide.  No values for these two dialogs should be the intersection of any two file types
		/// That is, do not permit "zip" in both the Allowed and Banned dialog boxes
		/// The file extensions of file attachments that are banned from any ticket or portal attachment
		/// </summary>
		public string DB_DeniedAttachmentTypesInPortal = "exe,com,bat,scr,ps1,vbs,reg";
		
		#endregion

		private string _HttpAbsolutePath = String.Empty;

		/// <summary>
		/// System Wide
		/// Whether or not to hide email addresses in the ticket list
		/// </summary>
		public bool DB_HideTicketListEmail;

		/// <summary>
		/// System Wide
		/// Whether or not to allow clients to view the ticket on the portal only when they use their userid (ex UID:1-3)
		/// </summary>
		public bool DB_TicketOnlyViewWithUserID = false;

		/// <summary>
		/// System Wide.
		/// Whether or not business hours is enabled
		/// </summary>
		public bool DB_BusinessHoursEnabled = false;

		/// <summary>
		/// System Wide
		/// The time of day business hours start
		/// </summary>
		public DateTime? DB_BusinessHoursStart;

		/// <summary>
		/// System Wide
		/// The time of day business hours stop
		/// </summary>
		public DateTime? DB_BusinessHoursStop;

		/// <summary>
		/// Whether or not the default brand entity set has been created to include WhosOnFilterEntities
		/// </summary>
		public bool DB_DefaultBrandEntitySet = false;

		/// <summary>
		/// Backing delegate for GlobalSettingsChanged. Load and Save invoke it directly, after
		/// checking it for null.
		/// </summary>
		private GlobalSettingsChangedDelegate globalSettingsChanged;

		/// <summary>
		/// The event that is fired when the global settings change
		/// </summary>
		public event GlobalSettingsChangedDelegate GlobalSettingsChanged
		{
			// Synchronized add and remove lock the instance, so concurrent subscribers can't lose
			// each other's handlers.
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add
			{
				globalSettingsChanged += value;
			}
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove
			{
				globalSettingsChanged -= value;
			}
		}

		/// <summary>
		/// The delegate definition for the global settings change
		/// </summary>
		public delegate void GlobalSettingsChangedDelegate(object sender, EventArgs args);

		#endregion

		#region Instance Properties

		/// <summary>
		/// System Wide
		/// The root host path to point to (if left null or empty WebPath will auto detect)
		/// </summary>
		public string HttpAbsolutePath
		{
			get { return _HttpAbsolutePath; }
			set
			{
				_HttpAbsolutePath = value.Replace('\\', '/');
				if (!string.IsNullOrEmpty(_HttpAbsolutePath) && !_HttpAbsolutePath.EndsWith("/", StringComparison.Ordinal))
					_HttpAbsolutePath += "/";
			}
		}

		/// <summary>
		/// File-based + System wide
		/// Whether or not to enable SMTP authentication
		/// </summary>
		public bool EnableSmtpAuth = false;

		/// <summary>
		/// File-based + System wide
		/// Whether or not to send emails on autoclose
		/// </summary>
		public bool SendOnAutoClose = false;

		/// <summary>
		/// File-based + System wide
		/// Whether or not to send emails on manual close
		/// </summary>
		public bool SendOnManualClose = false;

		/// <summary>
		/// File-based + System wide
		/// Whether or not to use windows authentication for communicating with the database
		/// </summary>
		public bool UseWindowsAuthentication = false;

		/// <summary>
		/// File-based + System wide
		/// Whether or not to use SSL when communicating with the SMTP server
		/// </summary>
		public bool SmtpUseSSL = false;

		/// <summary>
		/// System Wide
		/// The full URL to the root of the BridaNix installation (based on the http absolute path configuration setting)
		/// </summary>
		public string FullWebPath
		{
			get
			{
				HttpContext currentContext = HttpContext.Current;
				if (currentContext != null)
					return WebPath.HttpAbsoluteRootPath;
				else if (currentContext != null && string.IsNullOrEmpty(HttpAbsolutePath))
					return WebPath.HttpAbsoluteRootPath;

				string fullPath = HttpAbsolutePath.Replace("\\", "/");
				// The length check keeps a lone "/" from being trimmed to an empty string.
				if (fullPath.EndsWith("/") && fullPath.Length > 1)
					fullPath = fullPath.Substring(0, fullPath.Length - 1);
				fullPath += WebPath.VirtualAppPath;

				return fullPath;
			}
		}

		/// <summary>
		/// System Wide
		/// The full URL to the root of the BridaNix installation (based on the http absolute path configuration setting) without any virtual path
		/// </summary>
		public string FullWebPathNoVirtualPath
		{
			get
			{
				string fullPath = FullWebPath;
				if (fullPath.EndsWithInvariant(WebPath.VirtualAppPath) && fullPath.Length > WebPath.VirtualAppPath.Length)
					fullPath = fullPath.Substring(0, fullPath.Length - WebPath.VirtualAppPath.Length);
				return fullPath;
			}
		}
		#endregion

		/// <summary>
		/// System Wide
		/// Retrieves the specified value from the <appSettings/> segment of the Web.Config
		/// </summary>
		/// <param name="key">Key to hold corresponding bool value</param>
		/// <param name="defaultValue">Default value to return if key is not found or not convertible</param>
		/// <returns>The value corresponding to the specified key or the default value</returns>
		public static bool GetAppSetting(string key, bool defaultValue)
		{
			// A missing or empty key returns the default. Any present value that doesn't match
			// "true" yields false, not the default.
			if (WebConfigurationManager.AppSettings[key].IsNullOrEmpty())
				return defaultValue;
			else
				return WebConfigurationManager.AppSettings[key].EqualsInvariant("true");
		}

		/// <summary>
		/// System Wide
		/// Returns whether or not the specified date (UTC) lies inside the company business hours
		/// </summary>
		/// <param name="dtUTC">The UTC date to check</param>
		/// <returns>whether or not the specified date (UTC) lies inside the company business hours</returns>
		public bool IsInBusinessHours(DateTime dtUTC)
		{
			//If we aren't paying attention to business hours, automatically say yes
			if (!DB_BusinessHoursEnabled)
				return true;

			//If the start or end times aren't known...
			if (!DB_BusinessHoursStart.HasValue || !DB_BusinessHoursStop.HasValue)
				return true;

			// The day-of-week test below uses the server's local time, not UTC.
			var dt = dtUTC.ToLocalTime();
			// DayOfWeek numbers Sunday as 0 through Saturday as 6, matching the values stored in
			// DB_BusinessDays.
			var day = (int)dt.DayOfWeek;

			//Try to determine the day the specified date fit.  If we aren't open that day, say no
			if (!DB_BusinessDays.Contains(day))
				return false;

			//Determine if the specified time lies between the businss hour period
			if (DB_BusinessHoursStart.Value.TimeOfDay < DB_BusinessHoursStop.Value.TimeOfDay)
			{
				if (dtUTC.TimeOfDay >= DB_BusinessHoursStart.Value.TimeOfDay && dtUTC.TimeOfDay <= DB_BusinessHoursStop.Value.TimeOfDay)
					return true;
				else
					return false;
			}
			else
			{
				//Covers the case where the stop time is before the start time.  This one straddles between two days and has two different land spaces: one in the first day and one in the second
				if (dtUTC.TimeOfDay >= DB_BusinessHoursStart.Value.TimeOfDay || dtUTC.TimeOfDay <= DB_BusinessHoursStop.Value.TimeOfDay)
					return true;
				else
					return false;
			}
		}

		/// <summary>
		/// Returns HTML-formatted link text - text first and content link last
		/// </summary>
		public static string GetPipedContentLinksShort()
		{
			// Builds the footer. #lang# and #version# placeholders in the stored links are
			// replaced with the current thread culture and a three-part product version.
			StringBuilder tmpText = new StringBuilder();

			tmpText.AppendFormat("<a href='{0}' target='_blank' class='nolink'>{1}</a>",
				Settings.Content_ProductLink.Replace("#lang#", Thread.CurrentThread.CurrentCulture.ToString()).Replace("#version#", ProductNameAndVersion.ProductVersion.ToString(3)),
				ProductNameAndVersion.GetRenderedString(2));

			if (!string.IsNullOrEmpty(Settings.Content_CompanyText) && !string.IsNullOrEmpty(Settings.Content_CompanyLink))
				tmpText.AppendFormat("&nbsp;|&nbsp;&copy {2} <a href='{0}' target='_blank'>{1}</a>",
					Settings.Content_CompanyLink.Replace("#lang#", Thread.CurrentThread.CurrentCulture.ToString()).Replace("#version#", ProductNameAndVersion.ProductVersion.ToString(3)),
					Settings.Content_CompanyText, Math.Max(DateTime.Now.Year, 2008));

			return tmpText.ToString();
		}

		/// <summary>
		/// System Wide
		/// The email text encoding to use for all emails
		/// </summary>
		public System.Text.Encoding EmailTextEncoding
		{
			get
			{
				// DB_TextEncoding holds a code page number as text. A non-numeric value falls back
				// to code page 28591.
				System.Text.Encoding encoding = null;
				int encodingID = 0;
				if (!int.TryParse(Settings.DB_TextEncoding, out encodingID))
					encodingID = 28591;

				// GetEncoding throws for a code page the platform doesn't know. The error is
				// swallowed so the ISO-8859-1 fallback below can apply.
				try
				{
					encoding = System.Text.Encoding.GetEncoding(encodingID);
				}
				catch { }

				// This fallback means the property never returns null.
				if (encoding == null)
					encoding = System.Text.Encoding.GetEncoding("iso-8859-1");

				return encoding;
			}
		}

		/// <summary>
		/// System Wide
		/// Utility method to retrieve whether the database is set up to accept custom fields
		/// </summary>
		public bool CustomFieldsEnabled
		{
			// Reading ConnectionString decrypts it. A value that fails to decrypt reads as empty,
			// so it also counts as "not enabled".
			get
			{
				//If we have no connection string, the database is definitely not set up to store/retrieve custom fields
				return ConnectionString.Length > 0;
			}
		}

		/// <summary>
		/// System Wide
		/// Utility method to retrieve whether any custom fields exist
		/// </summary>
		public bool CustomFieldsExist
		{
			get
			{
				//If we have no connection string, the database is definitely not set up to store/retrieve custom fields
				if (!CustomFieldsEnabled)
					return false;

				try
				{
					// This reads through CustomDataFieldCache, so it can reach the database. Any
					// failure is reported as "no custom fields".
					return CustomDataFieldCache.GetAll().Count > 0;
				}
				catch
				{
					//If we have a connection string that's wrong enough to fail, we 
					//  should err on the side of caution and say they don't have custom fields
					return false;
				}
			}
		}

		/// <summary>
		/// System Wide
		/// Whether or not they are using the WYSIWYG rich text editor for replies
		/// </summary>
		public bool UseNiceBox
		{
			// This needs a current HTTP request, because it reads the browser capabilities from
			// HttpContext.Current.
			get { return ((DB_ComposeMode != "plain") && (!RadHelper.EditorDownlevel(HttpContext.Current.Request.Browser))); }
		}

		/// <summary>
		/// Gets/sets the admin password in the encrypted format (allows the secret key to be internal)
		/// </summary>
		public string AdminPassword
		{
			get
			{
				// When no password is stored, the admin password reads as "admin".
				if (string.IsNullOrEmpty(AdminPasswordEnc))
					return "admin";
				else
				{
					try
					{
						return CryptographyHelper.DecodeFromBase64(0, AdminPasswordEncKey, AdminPasswordEnc);
					}
					catch (Exception)
					{
						// A stored value that can't be decrypted also reads as "admin", so a
						// changed AdminPasswordEncKey silently restores that default.
						return "admin";
					}
				}
			}
			set
			{
				// Only the encrypted form is kept; the plain value is decrypted again on every
				// read.
				AdminPasswordEnc = CryptographyHelper.EncodeToBase64(0, AdminPasswordEncKey, value);
			}
		}

		/// <summary>
		/// The SQL connection string for our database
		/// </summary>
		public string ConnectionString
		{
			get
			{
				// With no encrypted value there is nothing to decrypt, so the cache is not
				// consulted.
				if (m_ConnectionStringEnc.Length == 0)
					return string.Empty;

				// An empty cache can't be told apart from a decrypted empty string, so an empty
				// connection string is decrypted again on each read.
				if (m_ConnectionStringCache.Length > 0)
					return m_ConnectionStringCache;

				try
				{
					// The decrypted value is cached only on success. A value that fails to decrypt
					// is retried on every read and returns empty each time.
					m_ConnectionStringCache = CryptographyHelper.DecodeFromBase64(0, m_ConnectionStringEncKey, m_ConnectionStringEnc);
					return m_ConnectionStringCache;
				}
				catch (Exception)
				{
					return string.Empty;
				}
			}
			set
			{
				// Stores the encrypted form and clears the cache, so the next read decrypts the
				// new value.
				m_ConnectionStringEnc = CryptographyHelper.EncodeToBase64(0, m_ConnectionStringEncKey, value);
				m_ConnectionStringCache = string.Empty;
			}
		}

		/// <summary>
		/// The SQL connection string for our database in the same format that we store it
		/// </summary>
		public string ConnectionStringEnc
		{
			get { return m_ConnectionStringEnc; }
			set
			{
				// Takes the already-encrypted form as it comes from the file. Clearing the cache
				// keeps a previous plain value from being returned.
				m_ConnectionStringEnc = value;
				m_ConnectionStringCache = string.Empty;
			}
		}


		/// <summary>
		/// Returns the Full System File Name on the Server (Installation Dependent)
		/// </summary>
		private static string XmlFileName
		{
			get
			{
				// DynamicSiteInfo must be set before the settings file is first used. Reading this
				// property also creates the config directory if it is missing.
				string strFilename = DynamicSiteInfo.ConfigDirectory;

				//Determine if the path exists.  If not, create it.
				if (!Directory.Exists(strFilename))
					Directory.CreateDirectory(strFilename);

				//Determine the full path to the file.
				strFilename = Path.Combine(strFilename, "SystemSettings.xml");

				return strFilename;
			}

		}

		/// <summary>
		/// Reloads the settings from the specified location
		/// </summary>
		/// <param name="loc">Location to load from</param>
		public void Load(SettingsLocation loc)
		{
			//The "File" source is the only place we store the connection string,
			//  so it has to be loaded before the database settings can be read.
			if (loc == SettingsLocation.Database)
				LoadDBSettings();

			// Each call reads one source only. The singleton getter calls File first, then
			// Database.
			if (loc == SettingsLocation.File)
				LoadFileSettings();

			// Subscribers are notified after every load, even when the load swallowed an error and
			// changed nothing.
			if (globalSettingsChanged != null)
				globalSettingsChanged(this, new EventArgs());
		}

		/// <summary>
		/// Loads the settings from the database. This is run when the application is started.
		/// </summary>
		private void LoadDBSettings()
		{
			// The whole read runs under the database lock, so a concurrent SaveDBSettings on this
			// instance waits for it to finish.
			lock (DBSettingsLocker)
			{
				try
				{
					// Business days are reset to all seven days first. If no "businessdays" row
					// exists, every day counts as a business day.
					DB_BusinessDays = new List<int> { (int)DayOfWeek.Sunday, (int)DayOfWeek.Monday, (int)DayOfWeek.Tuesday, (int)DayOfWeek.Wednesday, (int)DayOfWeek.Thursday, (int)DayOfWeek.Friday, (int)DayOfWeek.Saturday };

					List<GlobalSettingEntity> setEntities = GlobalSettingEntity.GetAll();
					foreach (GlobalSettingEntity entity in setEntities)
					{
						// A bad row is skipped on its own, so one malformed value doesn't stop the
						// remaining settings from loading.
						try
						{
							// Category and name are lowercased, and the name trimmed, so stored keys
							// match regardless of their case or of a trailing space that older saves wrote.
							string strCategory = entity.SettingCategory.ToLowerInvariant();
							string strName = entity.SettingName.ToLowerInvariant().Trim();

							switch (strCategory)
							{
								case "licensing":
									switch (strName)
									{
										case "licensekey":
											DB_LicenseKey = entity.SettingValue;
											break;
										case "activationkey":
											DB_ActivationKey = entity.SettingValue;
											break;
									}
									break;

								case "database":
									switch (strName)
									{
										// Listed so the schema version row is recognized and left
										// alone; it is not kept in this class.
										case "schema version":
											break;
										case "wizardversioncompleted":
											// The TryParse calls write straight into the fields. A
											// value that doesn't parse sets the field to 0 or
											// false, not back to its default; for example "abc"
											// makes DB_WizardVersionCompleted 0.
											int.TryParse(entity.SettingValue, out DB_WizardVersionCompleted);
											break;
									}
									break;

								case "notifications":
									switch (strName)
									{
										case "alert_fromaddress":
											DB_Alert_FromAddress = entity.SettingValue;
											break;
									}
									break;

								case "chat":
									switch (strName)
									{
										case "chatunanswered_enablesound":
											bool.TryParse(entity.SettingValue, out DB_ChatUnanswered_EnableSound);
											break;
										case "chatunanswered_soundrepeatfrequency":
											int.TryParse(entity.SettingValue, out DB_ChatUnanswered_SoundRepeatFrequency);
											break;
										case "chatqueue_enablesound":
											bool.TryParse(entity.SettingValue, out DB_ChatQueue_EnableSound);
											break;
										case "chatqueue_soundrepeatfrequency":
											int.TryParse(entity.SettingValue, out DB_ChatQueue_SoundRepeatFrequency);
											break;
										case "chatwarning_enablesound":
											bool.TryParse(entity.SettingValue, out DB_ChatWarning_EnableSound);
											break;
										case "chatwarning_soundrepeatfrequency":
											int.TryParse(entity.SettingValue, out DB_ChatWarning_SoundRepeatFrequency);
											break;
										case "chatcritical_enablesound":
											bool.TryParse(entity.SettingValue, out DB_ChatCritical_EnableSound);
											break;
										case "chatcritical_soundrepeatfrequency":
											int.TryParse(entity.SettingValue, out DB_ChatCritical_SoundRepeatFrequency);
											break;
										case "chatwarning_idlethreshold":
											int.TryParse(entity.SettingValue, out DB_ChatWarning_IdleThreshold);
											break;
										case "chatcritical_idlethreshold":
											int.TryParse(entity.SettingValue, out DB_ChatCritical_IdleThreshold);
											break;
										case "chatdistributionmethod":
											{
												int chatDistMethod;
												// Unlike the direct TryParse cases, a non-numeric
												// value here leaves the current distribution method
												// unchanged. Any integer is cast, even one with no
												// matching enum member.
												if (int.TryParse(entity.SettingValue, out chatDistMethod))
													DB_ChatDistributionMethod = (ChatDistributionMethods)chatDistMethod;
											}
											break;
										case "googletranslatechats":
											bool.TryParse(entity.SettingValue, out DB_GoogleTranslateChats);
											break;
									}
									break;

								case "options":
									switch (strName)
									{
										case "textencoding":
											DB_TextEncoding = entity.SettingValue;
											break;
										case "lastversionupdated":
											DB_LastVersionUpdated = entity.SettingValue;
											break;
										case "externallyfiredreminderids":
											//Parse into list
											DB_ExternallyFiredReminderIDs = new List<string>();
											// A null value yields an empty list instead of
											// failing.
											foreach (string part in (entity.SettingValue ?? "").SplitAndTrim(','))
												DB_ExternallyFiredReminderIDs.Add(part);
											break;
										case "sampledatacreated":
											int.TryParse(entity.SettingValue, out DB_SampleDataCreated);
											break;
										case "emaildeliverydelay":
											int.TryParse(entity.SettingValue, out DB_EmailDeliveryDelay);
											break;
										case "composemode":
											DB_ComposeMode = entity.SettingValue;
											break;
										case "selectedskin":
											DB_SelectedSkin = entity.SettingValue;
											break;
										case "defaulttimezoneindex":
											int.TryParse(entity.SettingValue, out DB_DefaultTimeZoneIndex);
											break;
										case "rawcontentfilelifespan":
											int.TryParse(entity.SettingValue, out DB_RawContentFileLifespan);
											break;
										case "rawcontentmaxfiles":
											int.TryParse(entity.SettingValue, out DB_RawContentMaxFiles);
											break;
										case "rawcontentmaxtotalspacemb":
											int.TryParse(entity.SettingValue, out DB_RawContentMaxTotalSpaceMB);
											break;
										case "rawcontentmaxkb":
											int.TryParse(entity.SettingValue, out DB_RawContentMaxKB);
											break;
										case "autodeletefailedemaildays":
											int.TryParse(entity.SettingValue, out DB_AutoDeleteFailedEmailDays);
											break;
										case "waitingticketstoprocessdays":
											int.TryParse(entity.SettingValue, out DB_WaitingTicketsToProcessDays);
											break;
										case "chatautoreassignenabled":
											bool.TryParse(entity.SettingValue, out DB_ChatAutoReassignEnabled);
											break;
										case "chatautoreassigninactiveenabled":
											bool.TryParse(entity.SettingValue, out DB_ChatAutoReassignInactiveEnabled);
											break;
										case "chatautoreassignidlethreshold":
											int.TryParse(entity.SettingValue, out DB_ChatAutoReassignIdleThreshold);
											break;
										case "chatautoreassigninactivethreshold":
											int.TryParse(entity.SettingValue, out DB_ChatAutoReassignInactiveThreshold);
											break;
										case "chatautoreassignnoresponseenabled":
											bool.TryParse(entity.SettingValue, out DB_ChatAutoReassignNoResponseEnabled);
											break;
										case "departmentselectiontext":
											DB_DepartmentSelectionText = entity.SettingValue;
											break;
										case "chatautoreassignnofirstresponsethreshold":
											int.TryParse(entity.SettingValue, out DB_ChatAutoReassignNoFirstResponseThreshold);
											break;
										case "submittickets_requirecaptcha":
											bool.TryParse(entity.SettingValue, out DB_SubmitTickets_RequireCaptcha);
											break;
										case "submittickets_allowattachments":
											bool.TryParse(entity.SettingValue, out DB_SubmitTickets_AllowAttachments);
											break;
										case "enableregistration":
											bool.TryParse(entity.SettingValue, out DB_EnableRegistration);
											break;
										case "enableportallogin":
											bool.TryParse(entity.SettingValue, out DB_EnablePortalLogin);
											break;
										case "allowagentskinchanges":
											bool.TryParse(entity.SettingValue, out DB_AllowAgentSkinChanges);
											break;
										case "enableagentchatrooms":
											bool.TryParse(entity.SettingValue, out DB_EnableAgentChatRooms);
											break;
										case "enableagentinstantmessenger":
											bool.TryParse(entity.SettingValue, out DB_EnableAgentInstantMessenger);
											break;
										case "selectedsocialnetworks":
											DB_SelectedSocialNetworks = entity.SettingValue;
											break;
										case "kbstaledays":
											int kbStaleDays;
											// The continue skips to the next row, so an unparsable
											// value keeps the current setting.
											if (!int.TryParse(entity.SettingValue, out kbStaleDays))
												continue;
											// Values above 99999 are stored as 0. For example,
											// 100000 days becomes 0.
											if (kbStaleDays > 99999)
												kbStaleDays = 0;
											DB_KBStaleDays = kbStaleDays;
											break;
										case "kbpopulararticledays":
											int kbPopularArticleDays;
											if (!int.TryParse(entity.SettingValue, out kbPopularArticleDays))
												continue;
											if (kbPopularArticleDays > 99999)
												kbPopularArticleDays = 0;
											DB_KBPopularArticleDays = kbPopularArticleDays;
											break;
										case "kbdaystocountviews":
											int kbDaysToCountViews;
											// Unlike the two KB settings above, a value that
											// doesn't parse here clears the setting to null
											// instead of keeping it.
											if (int.TryParse(entity.SettingValue, out kbDaysToCountViews))
											{
												if (kbDaysToCountViews > 99999)
													kbDaysToCountViews = 0;
												DB_KBDaysToCountViews = kbDaysToCountViews;
											}
											else
												DB_KBDaysToCountViews = null;
											break;
										case "events_kbstalelastcheck":
											DateTime kbStaleLastCheck;
											// The value is written with the "r" format on save,
											// and DateTime.TryParse reads that format back. A
											// blank value gives null.
											if (DateTime.TryParse(entity.SettingValue, out kbStaleLastCheck))
												DB_Events_KBStaleLastCheck = kbStaleLastCheck;
											else
												DB_Events_KBStaleLastCheck = null;
											break;
										case "websupportauthmethod":
											try
											{
												// This is the old auth method setting. It is mapped
												// onto DB_EnablePortalLogin: 1 (InternalDB) turns
												// portal login on, and any other number turns it
												// off. Save then deletes the row.
												int i = int.Parse(entity.SettingValue);
												DB_EnablePortalLogin = (i == (int)WebSupportAuthMethod.InternalDB);
											}
											catch
											{ }
											break;
										case "websupportnewticketrestriction":
											try
											{
												// The integer is cast without a range check. A
												// non-numeric value throws, and the catch keeps the
												// previous restriction.
												DB_WebSupportNewTicketRestriction = (RolePermissionTypes)int.Parse(entity.SettingValue);
											}
											catch
											{ }
											break;
										case "websupportviewticketrestriction":
											try
											{
												DB_WebSupportViewTicketRestriction = (RolePermissionTypes)int.Parse(entity.SettingValue);
											}
											catch
											{ }
											break;
										case "websupportchatsystemrestriction":
											try
											{
												DB_WebSupportChatSystemRestriction = (RolePermissionTypes)int.Parse(entity.SettingValue);
											}
											catch
											{ }
											break;
										case "websupportkbsystemrestriction":
											try
											{
												DB_WebSupportKBSystemRestriction = (RolePermissionTypes)int.Parse(entity.SettingValue);
											}
											catch
											{ }
											break;


										#region Login Providers

										case "loginprovider":
											DB_LoginProvider = entity.SettingValue;
											break;
										case "loginprovider_defaultrole":
											DB_LoginProvider_DefaultRole = entity.SettingValue;
											break;
										case "loginprovider_defaultemailverificationstatus":
											bool.TryParse(entity.SettingValue, out DB_LoginProvider_DefaultEmailVerificationStatus);
											break;
										case "loginprovider_usesinglesignon":
											bool.TryParse(entity.SettingValue, out DB_LoginProvider_UseSingleSignOn);
											break;
										case "webserviceloginprovider_url":
											DB_WebServiceLoginProvider_Url = entity.SettingValue;
											break;
										case "forgotpasswordurl":
											DB_ForgotPasswordUrl = entity.SettingValue;
											break;
										case "webserviceloginprovider_authpw":
											DB_WebServiceLoginProvider_AuthPW = entity.SettingValue;
											break;

										#endregion

										#region New Ticket Page

										case "newticket_customtextdept":
											DB_NewTicket_CustomTextDept = entity.SettingValue;
											break;
										case "newticket_customtextinfosearch":
											DB_NewTicket_CustomTextInfoSearch = entity.SettingValue;
											break;
										case "newticket_customtextsubmitpage":
											DB_NewTicket_CustomTextSubmitPage = entity.SettingValue;
											break;

										#endregion

										#region Custom Field Providers

										case "customfieldprovider":
											DB_CustomFieldProvider = entity.SettingValue;
											break;
										case "customfieldprovider_webserviceurl":
											DB_CustomFieldProvider_WebServiceUrl = entity.SettingValue;
											break;
										case "customfieldprovider_webserviceauthpw":
											DB_CustomFieldProvider_WebServiceAuthPW = entity.SettingValue;
											break;

										#endregion

										#region Ticket Providers

										case "ticketprovider":
											DB_TicketProvider = entity.SettingValue;
											break;
										case "ticketprovider_webserviceurl":
											DB_TicketProvider_WebServiceUrl = entity.SettingValue;
											break;
										case "ticketprovider_webserviceauthpw":
											DB_TicketProvider_WebServiceAuthPW = entity.SettingValue;
											break;

										#endregion

										#region Chat Providers

										case "chatprovider":
											DB_ChatProvider = entity.SettingValue;
											break;
										case "chatprovider_webserviceurl":
											DB_ChatProvider_WebServiceUrl = entity.SettingValue;
											break;
										case "chatprovider_webserviceauthpw":
											DB_ChatProvider_WebServiceAuthPW = entity.SettingValue;
											break;

										#endregion

										#region Automation

										case "localeforcurrency":
											DB_LocaleForCurrency = entity.SettingValue;
											break;

										#endregion
										
										case "businesshoursenabled":
											bool.TryParse(entity.SettingValue, out DB_BusinessHoursEnabled);
											break;
										case "defaultbrandentityset":
											bool.TryParse(entity.SettingValue, out DB_DefaultBrandEntitySet);
											break;
										case "requirecaptchaforregistration":
											bool.TryParse(entity.SettingValue, out DB_RequireCaptchaForRegistration);
											break;
										case "enableregistereduserstochangeemailaddress":
											bool.TryParse(entity.SettingValue, out DB_EnableRegisteredUsersToChangeEmailAddress);
											break;
										case "enableregistereduserstochangepasswords":
											bool.TryParse(entity.SettingValue, out DB_EnableRegisteredUsersToChangePasswords);
											break;
										case "enableregistereduserstochangedisplayname":
											bool.TryParse(entity.SettingValue, out DB_EnableRegisteredUsersToChangeDisplayName);
											break;
										case "businessdays":
											// The list is cleared before parsing. An empty value
											// leaves no business days, so IsInBusinessHours
											// returns false for every date while business hours
											// are enabled.
											DB_BusinessDays.Clear();
											foreach (string day in entity.SettingValue.SplitAndTrim(','))
											{
												int intDay;
												if (int.TryParse(day, out intDay))
													DB_BusinessDays.Add(intDay);
											}
											break;
										case "validdocumentextensions":
											// The defaults are replaced outright. An empty stored
											// value leaves no valid extensions at all.
											DB_ValidDocumentExtensions.Clear();
											foreach (string day in entity.SettingValue.SplitAndTrim(','))
												DB_ValidDocumentExtensions.Add(day);
											break;
										case "businesshoursstart":
											TimeSpan start;
											// Only hours and minutes are kept, stamped onto
											// today's UTC date; for example "17:30:45" becomes
											// 17:30 today. Only TimeOfDay is read later, so the
											// date part doesn't matter.
											if (entity.SettingValue.HasValue() && TimeSpan.TryParse(entity.SettingValue, out start))
												DB_BusinessHoursStart = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day, start.Hours, start.Minutes, 0);
											else
												DB_BusinessHoursStart = null;
											break;
										case "businesshoursstop":
											TimeSpan stop;
											if (entity.SettingValue.HasValue() && TimeSpan.TryParse(entity.SettingValue, out stop))
												DB_BusinessHoursStop = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day, stop.Hours, stop.Minutes, 0);
											else
												DB_BusinessHoursStop = null;
											break;
										case "autoresponderexclusions":
											{
												List<string> tmpExclusions = new List<string>();
												// Accepts semicolons, commas or line breaks as
												// separators, and empty pieces are dropped. Save
												// writes one entry per line, so both forms load.
												foreach (string exclusion in entity.SettingValue.Split(new char[] { ';', ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
													tmpExclusions.Add(exclusion);
												DB_AutoResponderExclusions = tmpExclusions;
											}
											break;
										case "whosonlinefilters":
											{
												// Migrates the old "whosonlinefilters" setting.
												// Entries are split like the exclusions, and each
												// entry is a list of "key=value" pairs separated by
												// "|".
												List<WhosOnFilterTemp> filters = new List<WhosOnFilterTemp>();
												foreach (string filter in entity.SettingValue.Split(new char[] { ';', ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
												{
													WhosOnFilterTemp tmpFilter = new WhosOnFilterTemp();
													foreach (string kvp in filter.Split('|'))
													{
														// A pair is used only if it splits into exactly two
														// parts, so a value that itself contains "=" is
														// ignored.
														string[] parts = kvp.Split('=');
														if (parts.Length == 2)
														{
															switch (parts[0].ToUpperInvariant())
															{
																case "FILTERGUID":
																	tmpFilter.FilterGUID = parts[1];
																	break;
																case "FILTERNAME":
																	tmpFilter.FilterName = parts[1];
																	break;
																case "FILTERCRITERIA":
																	tmpFilter.FilterCriteria = parts[1];
																	break;
																case "FILTERENABLED":
																	// A FILTERENABLED value that doesn't parse leaves
																	// the struct default of false; the initial true is
																	// overwritten by TryParse.
																	bool tmpEnabled = true;
																	if (bool.TryParse(parts[1], out tmpEnabled))
																		tmpFilter.FilterEnabled = tmpEnabled;
																	break;
																case "ISDEFAULT":
																	bool tmpIsDefault = false;
																	if (bool.TryParse(parts[1], out tmpIsDefault))
																		tmpFilter.IsDefault = tmpIsDefault;
																	break;
															}
														}
													}
													filters.Add(tmpFilter);
												}

												//Create the new filters
												BrandEntity.EnsureDefaultExists();
												BrandEntity brand = BrandEntity.GetDefaultBrand();
												if (brand != null)
												{
													foreach (WhosOnFilterTemp filter in filters)
													{
														WhosOnFilterEntity newFilter = new WhosOnFilterEntity()
														{
															BrandID = brand.BrandID,
															FilterName = filter.FilterName,
															IsEnabled = filter.FilterEnabled,
														};
														newFilter.Save();
														if (!string.IsNullOrEmpty(filter.FilterCriteria))
														{
															var cond = new WhosOnFilterConditionEntity()
															{
																ConditionValue = filter.FilterCriteria,
																Operator = (int)BridaNix.Data.WhosOn.WhosOnFilterTypes.OperatorType.Equals,
																Field = (int)BridaNix.Data.WhosOn.WhosOnFilterTypes.ConditionColumns.ClientIP,	//Best we can do
																FilterID = newFilter.FilterID,
																IsEnabled = true,
															};
															cond.Save();
														}
													}
												}

												//Delete the old setting
												try
												{
													// The old row is deleted so the migration runs only
													// once. If the delete fails, the filters are created
													// again on the next load.
													GlobalSettingEntity.Delete(GlobalSettingEntity.Categories.Options, "WhosOnlineFilters");
												}
												catch
												{ }
											}
											break;

										case "chatabandontimems":
											int.TryParse(entity.SettingValue, out DB_ChatAbandonTimeMS);
											break;
										case "chatabandonintervalindex":
											int.TryParse(entity.SettingValue, out DB_ChatAbandonIntervalIndex);
											break;

										case "whosonlineemptyremovedms":
											int.TryParse(entity.SettingValue, out DB_WhosOnlineEmptyRemovedMS);
											break;
										case "whosonlineemptyidlems":
											int.TryParse(entity.SettingValue, out DB_WhosOnlineEmptyIdleMS);
											break;
										case "whosonlinecallbackintervalms":
											int.TryParse(entity.SettingValue, out DB_WhosOnlineCallbackIntervalMS);
											break;
										case "whosonlineemptyremovedindex":
											int.TryParse(entity.SettingValue, out DB_WhosOnlineEmptyRemovedIndex);
											break;
										case "whosonlineemptypendingms":
											int.TryParse(entity.SettingValue, out DB_WhosOnlineEmptyPendingMS);
											break;
										case "whosonlineemptypendingindex":
											int.TryParse(entity.SettingValue, out DB_WhosOnlineEmptyPendingIndex);
											break;
										case "whosonlinetotalpagelimit":
											int.TryParse(entity.SettingValue, out DB_WhosOnlineTotalPageLimit);
											break;
										case "whosonlinefirstxpagestoview":
											int.TryParse(entity.SettingValue, out DB_WhosOnlineFirstXPagesToView);
											break;
										case "whosonlinelastxpagestoview":
											int.TryParse(entity.SettingValue, out DB_WhosOnlineLastXPagesToView);
											break;
										case "whosonlinehistoryenabletruncating":
											bool.TryParse(entity.SettingValue, out DB_WhosOnlineHistoryEnableTruncating);
											break;
										case "whosonlinehorizontalalign":
											DB_WhosOnlineHorizontalAlign = entity.SettingValue;
											break;
										case "whosonlineverticalalign":
											DB_WhosOnlineVerticalAlign = entity.SettingValue;
											break;
										case "whosonlinehorizontaloffset":
											int.TryParse(entity.SettingValue, out DB_WhosOnlineHorizontalOffset);
											break;
										case "whosonlineverticaloffset":
											int.TryParse(entity.SettingValue, out DB_WhosOnlineVerticalOffset);
											break;
										case "whosonlineabsoluteposition":
											bool.TryParse(entity.SettingValue, out DB_WhosOnlineAbsolutePosition);
											break;

										#region Mapping

										case "mapsenabled":
											bool.TryParse(entity.SettingValue, out DB_MapsEnabled);
											break;
										case "selectedmapapi":
											DB_SelectedMapApi = entity.SettingValue;
											break;
										case "virtualearthurl":
											DB_VirtualEarthUrl = entity.SettingValue;
											break;
										case "googlemapsurl":
											DB_GoogleMapsUrl = entity.SettingValue;
											break;
										case "googlemapkey":
											DB_GoogleMapKey = entity.SettingValue;
											break;
										case "virtualearthkey":
											DB_VirtualEarthKey = entity.SettingValue;
											break;

										#endregion

										#region Tickets

										case "ticketdistributionmethoddefault":
											int methDefault;
											// The continue keeps the current default when the
											// value is not numeric.
											if (!int.TryParse(entity.SettingValue, out methDefault))
												continue;
											DB_TicketDistributionMethodDefault = (TicketDistributionMethods)methDefault;
											break;

										case "allowcustomemailfooters":
											bool.TryParse(entity.SettingValue, out DB_AllowCustomEmailFooters);
											break;
										case "maxmessagesperreply":
											int.TryParse(entity.SettingValue, out DB_MaxMessagesPerReply);
											break;
										case "maxattachmentsinportal":
											int.TryParse(entity.SettingValue, out DB_MaxAttachmentsInPortal);
											break;
										case "allowedattachmenttypesinportal":
											DB_AllowedAttachmentTypesInPortal = entity.SettingValue;
											break;
										case "deniedattachmenttypesinportal":
											DB_DeniedAttachmentTypesInPortal = entity.SettingValue;
											break;
										case "allowticketlistemail":
											bool.TryParse(entity.SettingValue, out DB_HideTicketListEmail);
											break;
										case "ticketonlyviewwithuserid":
											bool.TryParse(entity.SettingValue, out DB_TicketOnlyViewWithUserID);
											break;

										#endregion

										case "deletelogdays":
											int.TryParse(entity.SettingValue, out DB_DeleteLogDays);
											break;
										case "deletelogdaysenabled":
											bool.TryParse(entity.SettingValue, out DB_DeleteLogDaysEnabled);
											break;

									}
									break;
							}
						}
						catch
						{
							//Ignore error and continue loading settings
						}
					}
				}
				catch
				{
					//Ignore error and allow loading to continue - this isn't a crash moment
				}
			}
		}

		#region Data-Integrity and Settings Migration

		/// <summary>
		/// Loads and saves the settings from the Xml file.  This happens when the application starts.
		/// </summary>
		private void LoadFileSettings()
		{
			//Lock the config file so the settings don't conflict with eachother.
			try
			{
				// The file is read or written under the file lock, so a concurrent
				// SaveFileSettings can't hand out a half-written file.
				lock (FileSettingsLocker)
				{
					// When no file exists, defaults are written from a separate fresh instance.
					// This instance keeps its field defaults, and the data layer type and prefix
					// constants are not set on that path.
					if (File.Exists(XmlFileName))
						LoadDataFromSettingsFile(XmlFileName);
					else
						SaveFileDefaults();
				}
			}
			catch
			{
				//Ignore error and allow loading to continue - this isn't a crash moment
			}
		}

		/// <summary>
		/// Reads the content from the settings file
		/// </summary>
		/// <param name="xmlFileName">The file to read</param>
		private void LoadDataFromSettingsFile(string xmlFileName)
		{
			using (XmlReader xml = XmlReader.Create(xmlFileName))
			{
				string temp = "";

				while (xml.Read())
				{
					// Remembers the most recent non-empty element so the text node that follows is
					// assigned to it. Names are lowercased, so element case in the file doesn't
					// matter.
					if (xml.NodeType == XmlNodeType.Element && !xml.IsEmptyElement)
					{
						temp = xml.Name.ToLowerInvariant();
					}
					else if (xml.NodeType == XmlNodeType.Text)
					{
						if (temp != "")
						{
							switch (temp)
							{
								case "replypadding":
									ReplyPadding = xml.Value;
									break;
								case "smtpserver":
									SmtpServer = xml.Value;
									break;
								case "smtpport":
									int.TryParse(xml.Value, out SmtpPort);
									break;
								// The encrypted form is taken as-is.
								case "connectionstringenc":
									ConnectionStringEnc = xml.Value;
									break;
								// A plain connection string is still accepted. It is encrypted in
								// memory, and the next save writes only ConnectionStringEnc.
								case "connectionstring":
									ConnectionString = xml.Value;
									break;
								case "databasetype":
									DatabaseType = xml.Value;
									break;
								case "usewindowsauthentication":
									bool.TryParse(xml.Value, out UseWindowsAuthentication);
									break;
								case "alertemailaddress":
									AlertEmailAddress = xml.Value;
									break;
								case "dictfilepath":
									DictionaryFilePath = xml.Value;
									break;
								case "adminusername":
									AdminUserName = xml.Value;
									break;
								case "adminpasswordenc":
									AdminPasswordEnc = xml.Value;
									break;
								case "sendonautoclose":
									bool.TryParse(xml.Value, out SendOnAutoClose);
									break;
								case "runautoclose":
									bool.TryParse(xml.Value, out RunAutoClose);
									break;
								case "httpabsolutepath":
									HttpAbsolutePath = xml.Value;
									break;
								case "enablesmtpauth":
									bool.TryParse(xml.Value, out EnableSmtpAuth);
									break;
								case "smtpauthusername":
									SmtpAuthUserName = xml.Value;
									break;
								case "emailerrorreporting":
									EmailErrorReporting = xml.Value;
									break;
								case "smtpauthpassword":
									SmtpAuthPassword = xml.Value;
									break;
								case "smtpusessl":
									bool.TryParse(xml.Value, out SmtpUseSSL);
									break;
								case "dbprefix":
									DBPrefix = xml.Value;
									break;
								case "content_lastupdatedutc":
									// An unparsable value sets Content_LastUpdatedUTC to
									// DateTime.MinValue.
									DateTime.TryParse(xml.Value, out Content_LastUpdatedUTC);
									break;
								case "content_productlink":
									Content_ProductLink = xml.Value;
									break;
								case "content_keywordlink":
									Content_KeywordLink = xml.Value;
									break;
								case "content_keywordtext":
									Content_KeywordText = xml.Value;
									break;
								case "content_companylink":
									Content_CompanyLink = xml.Value;
									break;
								case "content_companytext":
									Content_CompanyText = xml.Value;
									break;
								case "content_basehelplink":
									Content_BaseHelpLink = xml.Value;
									break;
							}
						} // end if node is not empty
					} // end if node is an element
				} // end while reading each node

				xml.Close();
			}
			
			//automatically change the database prefix if it doesn't exist, since it is read-only in the user interface
			bool needsSave = false;
			// The prefix is read-only in the interface, so an empty one is replaced here and
			// written back to the file at the end of this method.
			if (string.IsNullOrEmpty(DBPrefix))
			{
				CreateDBPrefix(this);
				needsSave = true;
				// save below
			}

			//Set constants that the data layer checks
			Constants.DBPrefix = DBPrefix;
			// The data layer reads these constants, so they must be set before any database
			// settings are loaded.
			Constants.SqlConString = ConnectionString;

			if (DatabaseType != "")
			{
				// All three MySQL spellings select the direct MySQL driver.
				if (DatabaseType.EqualsInvariant("MYSQL") || DatabaseType.EqualsInvariant("MYSQLODBC") || DatabaseType.EqualsInvariant("MYSQLDIRECT"))
					BridaNix.Data.DataLayerGenerator_Settings.type = BridaNix.Data.DataLayerGenerator_DatabaseType.MySQLDirect;
				else if (DatabaseType.EqualsInvariant("SQLSERVER"))
					BridaNix.Data.DataLayerGenerator_Settings.type = BridaNix.Data.DataLayerGenerator_DatabaseType.SqlServer;
				else
					BridaNix.Data.DataLayerGenerator_Settings.type = (BridaNix.Data.DataLayerGenerator_DatabaseType)Enum.Parse(typeof(BridaNix.Data.DataLayerGenerator_DatabaseType), DatabaseType, true);
			}
			else
			{
				// An empty type defaults to SQL Server.
				BridaNix.Data.DataLayerGenerator_Settings.type = BridaNix.Data.DataLayerGenerator_DatabaseType.SqlServer;
			}

			//Set this as necessary
			BridaNix.Data.DataLayerGenerator_Settings.useWindowsAuthentication = UseWindowsAuthentication;

			//Persist the generated database prefix so it is filled out from now on
			if (needsSave)
				this.SaveFileSettings(false);
		}

		#endregion

		#region Saving Settings

		/// <summary>
		/// Saves the settings to the specified source
		/// </summary>
		/// <param name="loc">Location to save to</param>
		public void Save(SettingsLocation loc)
		{
			// Errors are swallowed by default; use the overload to have them thrown.
			Save(loc, false);
		}

		/// <summary>
		/// Saves the settings to the specified source throwing an exception if they fail optionally
		/// </summary>
		/// <param name="loc">Location to save to</param>
		/// <param name="allowExceptions">Whether or not to throw exceptions (always file if true)</param>
		public void Save(SettingsLocation loc, bool allowExceptions)
		{
			// As with Load, each call writes one target only.
			if (loc == SettingsLocation.Database)
				SaveDBSettings(allowExceptions);

			if (loc == SettingsLocation.File)
				SaveFileSettings(allowExceptions);

			// Subscribers are notified even if the save failed and the exception was swallowed.
			if (globalSettingsChanged != null)
				globalSettingsChanged(this, new EventArgs());
		}

		/// <summary>
		/// Saves the database settings
		/// </summary>
		/// <param name="allowExceptions">Whether or not to allow exceptions</param>
		private void SaveDBSettings(bool allowExceptions)
		{
			// All rows are written under the database lock. Rows written before a failure stay
			// written, because nothing rolls them back.
			lock (DBSettingsLocker)
			{
				try
				{
					#region Licensing

					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Licensing, "licensekey", DB_LicenseKey);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Licensing, "activationkey", DB_ActivationKey);

					#endregion

					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "textencoding", DB_TextEncoding);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "lastversionupdated", DB_LastVersionUpdated);
					// Comma-joined so the load side can split it on commas again.
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "externallyfiredreminderids", string.Join(",", DB_ExternallyFiredReminderIDs.ToArray()));
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "sampledatacreated", DB_SampleDataCreated);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "emaildeliverydelay", DB_EmailDeliveryDelay);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "composemode", DB_ComposeMode);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "selectedskin", DB_SelectedSkin);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "defaulttimezoneindex", DB_DefaultTimeZoneIndex);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "rawcontentfilelifespan", DB_RawContentFileLifespan.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "rawcontentmaxfiles", DB_RawContentMaxFiles.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "rawcontentmaxtotalspacemb", DB_RawContentMaxTotalSpaceMB.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "rawcontentmaxkb", DB_RawContentMaxKB.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "autodeletefailedemaildays", DB_AutoDeleteFailedEmailDays.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "waitingticketstoprocessdays", DB_WaitingTicketsToProcessDays.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "chatautoreassignenabled", DB_ChatAutoReassignEnabled.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "chatautoreassigninactiveenabled", DB_ChatAutoReassignInactiveEnabled.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "chatautoreassigninactivethreshold", DB_ChatAutoReassignInactiveThreshold.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "chatautoreassignidlethreshold", DB_ChatAutoReassignIdleThreshold.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "chatautoreassignnoresponseenabled", DB_ChatAutoReassignNoResponseEnabled.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "departmentselectiontext", DB_DepartmentSelectionText);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "chatautoreassignnofirstresponsethreshold", DB_ChatAutoReassignNoFirstResponseThreshold.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "submittickets_requirecaptcha", DB_SubmitTickets_RequireCaptcha.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "submittickets_allowattachments", DB_SubmitTickets_AllowAttachments.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "enableregistration", DB_EnableRegistration.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "enableportallogin", DB_EnablePortalLogin.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "allowagentskinchanges", DB_AllowAgentSkinChanges.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "enableagentchatrooms", DB_EnableAgentChatRooms.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "enableagentinstantmessenger", DB_EnableAgentInstantMessenger.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "selectedsocialnetworks", DB_SelectedSocialNetworks);
					// The old auth method row is removed, because DB_EnablePortalLogin now carries
					// its meaning.
					GlobalSettingEntity.Delete(GlobalSettingEntity.Categories.Options, "websupportauthmethod");
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "websupportnewticketrestriction", ((int)DB_WebSupportNewTicketRestriction).ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "websupportviewticketrestriction", ((int)DB_WebSupportViewTicketRestriction).ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "websupportchatsystemrestriction", ((int)DB_WebSupportChatSystemRestriction).ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "websupportkbsystemrestriction", ((int)DB_WebSupportKBSystemRestriction).ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Notifications, "alert_fromaddress", DB_Alert_FromAddress);
					// Mirrors the load rule: values above 99999 are stored as 0.
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "kbstaledays", (DB_KBStaleDays > 99999 ? 0 : DB_KBStaleDays).ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "kbpopulararticledays", (DB_KBPopularArticleDays > 99999 ? 1 : DB_KBPopularArticleDays).ToString());
					if (DB_Events_KBStaleLastCheck.HasValue)
						GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "events_kbstalelastcheck", DB_Events_KBStaleLastCheck.Value.ToString("r"));
					else
						GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "events_kbstalelastcheck", "");
					// An empty value loads back as null, because it doesn't parse as an integer.
					if (DB_KBDaysToCountViews.HasValue)
						GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "kbdaystocountviews", DB_KBDaysToCountViews.Value.ToString());
					else
						GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "kbdaystocountviews", "");
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "deletelogdays", DB_DeleteLogDays);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "deletelogdaysenabled", DB_DeleteLogDaysEnabled);

					#region Login Providers

					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "loginprovider", DB_LoginProvider);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "loginprovider_defaultrole", DB_LoginProvider_DefaultRole);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "loginprovider_defaultemailverificationstatus", DB_LoginProvider_DefaultEmailVerificationStatus.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "loginprovider_usesinglesignon", DB_LoginProvider_UseSingleSignOn.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "webserviceloginprovider_url", DB_WebServiceLoginProvider_Url);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "webserviceloginprovider_authpw", DB_WebServiceLoginProvider_AuthPW);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "forgotpasswordurl", DB_ForgotPasswordUrl);

					#endregion

					#region New Ticket Page

					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "newticket_customtextdept", DB_NewTicket_CustomTextDept);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "newticket_customtextinfosearch", DB_NewTicket_CustomTextInfoSearch);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "newticket_customtextsubmitpage", DB_NewTicket_CustomTextSubmitPage);

					#endregion

					#region Custom Field Providers

					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "customfieldprovider", DB_CustomFieldProvider);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "customfieldprovider_webserviceurl", DB_CustomFieldProvider_WebServiceUrl);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "customfieldprovider_webserviceauthpw", DB_CustomFieldProvider_WebServiceAuthPW);

					#endregion

					#region Ticket Providers

					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "ticketprovider", DB_TicketProvider);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "ticketprovider_webserviceurl", DB_TicketProvider_WebServiceUrl);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "ticketprovider_webserviceauthpw", DB_TicketProvider_WebServiceAuthPW);

					#endregion
					
					#region Chat Providers

					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "chatprovider", DB_ChatProvider);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "chatprovider_webserviceurl", DB_ChatProvider_WebServiceUrl);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "chatprovider_webserviceauthpw", DB_ChatProvider_WebServiceAuthPW);

					#endregion

					#region Automation

					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "localeforcurrency", DB_LocaleForCurrency);

					#endregion

					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "requirecaptchaforregistration", DB_RequireCaptchaForRegistration.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "enableregistereduserstochangeemailaddress", DB_EnableRegisteredUsersToChangeEmailAddress.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "enableregistereduserstochangepasswords", DB_EnableRegisteredUsersToChangePasswords.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "enableregistereduserstochangedisplayname", DB_EnableRegisteredUsersToChangeDisplayName.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "ticketdistributionmethoddefault", ((int)DB_TicketDistributionMethodDefault).ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "allowcustomemailfooters", DB_AllowCustomEmailFooters);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "maxmessagesperreply", DB_MaxMessagesPerReply.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "maxattachmentsinportal", DB_MaxAttachmentsInPortal.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "allowedattachmenttypesinportal", DB_AllowedAttachmentTypesInPortal);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "deniedattachmenttypesinportal", DB_DeniedAttachmentTypesInPortal);

					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "allowticketlistemail", DB_HideTicketListEmail);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "ticketonlyviewwithuserid", DB_TicketOnlyViewWithUserID.ToString());

					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "businesshoursenabled", DB_BusinessHoursEnabled.ToString());
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "defaultbrandentityset", DB_DefaultBrandEntitySet.ToString());
					StringBuilder days = new StringBuilder();
					foreach (int day in DB_BusinessDays)
					{
						if (days.Length > 0)
							days.Append(",");
						days.Append(day.ToString());
					}
					// Written as a comma list of DayOfWeek numbers, for example "1,2,3,4,5" for
					// Monday to Friday. An empty list is saved as an empty string.
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "businessdays", days.ToString());
					StringBuilder validDocs = new StringBuilder();
					foreach (string doc in DB_ValidDocumentExtensions)
					{
						if (validDocs.Length > 0)
							validDocs.Append(",");
						validDocs.Append(doc.ToString());
					}
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "validdocumentextensions", validDocs.ToString());

					if (!DB_BusinessHoursStart.HasValue)
						GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "businesshoursstart", "");
					else
						GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "businesshoursstart", DB_BusinessHoursStart.Value.TimeOfDay.ToString());
					if (!DB_BusinessHoursStop.HasValue)
						GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "businesshoursstop", "");
					else
						GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "businesshoursstop", DB_BusinessHoursStop.Value.TimeOfDay.ToString());
					
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Database, "wizardversioncompleted", DB_WizardVersionCompleted.ToString());

					#region Maps

					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "mapsenabled", DB_MapsEnabled);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "selectedmapapi", DB_SelectedMapApi);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "virtualearthurl", DB_VirtualEarthUrl);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "googlemapsurl", DB_GoogleMapsUrl);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "googlemapkey", DB_GoogleMapKey);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "virtualearthkey", DB_VirtualEarthKey);

					#endregion

					#region Chat

					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "chatqueue_enablesound", DB_ChatQueue_EnableSound);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "chatqueue_soundrepeatfrequency", DB_ChatQueue_SoundRepeatFrequency);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "chatunanswered_enablesound", DB_ChatUnanswered_EnableSound);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "chatunanswered_soundrepeatfrequency", DB_ChatUnanswered_SoundRepeatFrequency);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "chatwarning_enablesound", DB_ChatWarning_EnableSound);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "chatwarning_soundrepeatfrequency", DB_ChatWarning_SoundRepeatFrequency);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "chatwarning_idlethreshold", DB_ChatWarning_IdleThreshold);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "chatcritical_enablesound", DB_ChatCritical_EnableSound);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "chatcritical_soundrepeatfrequency", DB_ChatCritical_SoundRepeatFrequency);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "chatcritical_idlethreshold", DB_ChatCritical_IdleThreshold);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "chatdistributionmethod", (int)DB_ChatDistributionMethod);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Chat, "googletranslatechats", DB_GoogleTranslateChats);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "chatabandontimems", DB_ChatAbandonTimeMS);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "chatabandonintervalindex", DB_ChatAbandonIntervalIndex);

					#endregion

					#region Who's Online

					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "whosonlineemptyremovedms", DB_WhosOnlineEmptyRemovedMS);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "whosonlineemptyremovedindex", DB_WhosOnlineEmptyRemovedIndex);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "whosonlineemptypendingms", DB_WhosOnlineEmptyPendingMS);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "whosonlineemptypendingindex", DB_WhosOnlineEmptyPendingIndex);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "whosonlineemptyidlems", DB_WhosOnlineEmptyIdleMS);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "whosonlinecallbackintervalms", DB_WhosOnlineCallbackIntervalMS);

					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "whosonlinehorizontalalign", DB_WhosOnlineHorizontalAlign);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "whosonlineverticalalign", DB_WhosOnlineVerticalAlign);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "whosonlinehorizontaloffset", DB_WhosOnlineHorizontalOffset);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "whosonlineverticaloffset", DB_WhosOnlineVerticalOffset);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "whosonlineabsoluteposition", DB_WhosOnlineAbsolutePosition);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "whosonlinetotalpagelimit", DB_WhosOnlineTotalPageLimit);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "whosonlinefirstxpagestoview", DB_WhosOnlineFirstXPagesToView);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "whosonlinelastxpagestoview", DB_WhosOnlineLastXPagesToView);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "whosonlinehistoryenabletruncating", DB_WhosOnlineHistoryEnableTruncating);

					#endregion

					#region Automation

					StringBuilder exclusions = new StringBuilder();
					foreach (string exclusion in DB_AutoResponderExclusions)
						exclusions.AppendFormat("{0}\r\n", exclusion);
					// One exclusion per line. The final Trim drops the trailing line break.
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "autoresponderexclusions", exclusions.ToString().Trim());

					#endregion
				}
				catch (Exception)
				{
					// Callers that pass allowExceptions see the first failing write. Otherwise the
					// error is dropped silently.
					if (allowExceptions)
						throw;
				}
			}


		}

		/// <summary>
		/// Save the System settings to the XML file.
		/// </summary>
		private void SaveFileSettings(bool allowExceptions)
		{
			//Lock the XMLFile string so users don't try this in different sessions.
			lock (FileSettingsLocker)
			{
				try
				{
					// The file is rewritten in full, so a setting with no element written here is
					// lost from the file on the next load.
					using (XmlTextWriter writer = new XmlTextWriter(XmlFileName, Encoding.UTF8))
					{
						//Start the settings XML file.
						writer.Formatting = Formatting.Indented;

						writer.WriteStartDocument();
						writer.WriteStartElement("SystemSettings");

						writer.WriteStartElement("GeneralSettings");

						//Write the admin settings if they exist.
						if (!String.IsNullOrEmpty(AdminUserName))
							writer.WriteElementString("AdminUserName", AdminUserName);
						// Only the encrypted password is written; the plain password never reaches
						// the file.
						if (!String.IsNullOrEmpty(AdminPasswordEnc))
							writer.WriteElementString("AdminPasswordEnc", AdminPasswordEnc);

						//Write the database settings if they exist
						if (!String.IsNullOrEmpty(DatabaseType))
							writer.WriteElementString("DatabaseType", DatabaseType);

						writer.WriteElementString("UseWindowsAuthentication", UseWindowsAuthentication.ToString());

						if (!String.IsNullOrEmpty(DBPrefix))
							writer.WriteElementString("DBPrefix", DBPrefix);

						// Only the encrypted connection string is saved, even if the file
						// originally held a plain one.
						if (!String.IsNullOrEmpty(ConnectionStringEnc))
							writer.WriteElementString("ConnectionStringEnc", ConnectionStringEnc);

						//Write the SMTP server settings
						if (!String.IsNullOrEmpty(SmtpServer))
							writer.WriteElementString("SmtpServer", SmtpServer);

						// A port of 0 is corrected to 25 in the field itself as well as in the
						// file.
						if (SmtpPort == 0)
							SmtpPort = 25;
						writer.WriteElementString("SmtpPort", SmtpPort.ToString());

						if (!String.IsNullOrEmpty(AlertEmailAddress))
							writer.WriteElementString("AlertEmailAddress", AlertEmailAddress);

						writer.WriteElementString("EnableSmtpAuth", EnableSmtpAuth.ToString());
						if (!String.IsNullOrEmpty(SmtpAuthUserName))
							writer.WriteElementString("SmtpAuthUsername", SmtpAuthUserName);
						if (!String.IsNullOrEmpty(SmtpAuthPassword))
							writer.WriteElementString("SmtpAuthPassword", SmtpAuthPassword);
						writer.WriteElementString("SmtpUseSSL", SmtpUseSSL.ToString());

						//Write the padding style.
						if (!String.IsNullOrEmpty(ReplyPadding))
							writer.WriteElementString("ReplyPadding", ReplyPadding);

						//Write the dictionary path.
						if (!String.IsNullOrEmpty(DictionaryFilePath))
							writer.WriteElementString("DictFilePath", DictionaryFilePath);

						writer.WriteElementString("SendOnAutoClose", SendOnAutoClose.ToString());
						writer.WriteElementString("RunAutoClose", RunAutoClose.ToString());

						if (!String.IsNullOrEmpty(HttpAbsolutePath))
							writer.WriteElementString("HttpAbsolutePath", HttpAbsolutePath);

						if (!String.IsNullOrEmpty(EmailErrorReporting))
							writer.WriteElementString("EmailErrorReporting", EmailErrorReporting);

						#region Content

						// The "u" format is read back by DateTime.TryParse in
						// LoadDataFromSettingsFile.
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

						//Close the writer.
						writer.Close();
					}
				}
				catch (Exception)
				{
					// As with the database save, failures are dropped unless allowExceptions is
					// set.
					if (allowExceptions)
						throw;
				}
			}
		}

		/// <summary>
		/// Saves the initial system settings to the file in case none are present.
		/// </summary>
		private static void SaveFileDefaults()
		{
			// A fresh instance is used, so the file gets the field defaults rather than whatever
			// this process has in memory.
			GlobalSettings tmp = new GlobalSettings();
			CreateDBPrefix(tmp);
			tmp.Save(SettingsLocation.File);
		}

		/// <summary>
		/// Creates the database prefix, if missing from the supplied object
		/// </summary>
		/// <param name="tmp"></param>
		private static void CreateDBPrefix(GlobalSettings tmp)
		{
			if (String.IsNullOrEmpty(tmp.DBPrefix))
			{
				// This must match the default in the DBPrefix field declaration, so a file that is
				// missing its prefix gets the same value as a new install.
				tmp.DBPrefix = "st_"; // default database prefix
			}
		}

		#endregion

	}
	#endregion
}
