using System;
using System.Net;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using EvbeDex.Common;
using BridaNix.HelperClasses.Geo;
using BridaNix.HelperClasses.CustomerData;
using BridaNix.HelperClasses.Translation;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data.WhosOn;


namespace BridaNix.HelperClasses.Tracking
{
    /// <summary>
    /// Container class storing the unique tracking information for a user
    /// </summary>
    [Serializable]
    public class UserTrackingItem : TrackingItemBase
    {
        #region Constructor
        /// <summary>
        /// Constructor that assigns the provided key as the unique key for this new visitor
        /// </summary>
        public UserTrackingItem(string key)
        {
            // Every string starts empty rather than null, so the display properties and
            // ToDictionary can hand the values on without null checks.
            LastSentMessage = "";
            CustomerEmail = "";
            CustomerDisplayName = "";
            CustomerUsername = "";
            LiveTrackingState = TrackingState.Active;
            ChatInvitationState = ChatInviteState.None;
            Parameters = new UserTrackingParameters();
            // DateTime.MinValue means "never happened". The localized date properties check for it
            // and return an empty string instead of a formatted year-1 date.
            RestoredDateUTC = DateTime.MinValue;
            RemovedDateUTC = DateTime.MinValue;
            FirstChatDateUTC = DateTime.MinValue;
            LastChatDateUTC = DateTime.MinValue;
            InviteLastSentDateUTC = DateTime.MinValue;

            Action = (int)MRS.HelperClasses.HTTPHandlers.SiteTrackingHandler.ImgHeightActions.None;
            Languages = "";
            InitialPageTitle = "";
            CurrentPageTitle = "";
            InitialPage = "";
            InitialVirtualPage = "";
            CurrentPage = "";
            CurrentVirtualPage = "";
            UserAgent = "";
            CurrentReferrer = "";
            InitialReferrer = "";
            // LocalDate starts at the server's current UTC time until a hit supplies the client's
            // own local time.
            LocalDate = DateTime.UtcNow;
            LastAsyncHitDateUTC = DateTime.MinValue;
            // While no hit has been recorded this stays at MinValue, so Idle measures from year 1
            // and comes out as a very large span.
            LastHitDateUTC = DateTime.MinValue;
            FirstHitDateUTC = DateTime.MinValue;

            Key = key;

            UserPageHistory = new List<PageHistory>();
            UserPageSummary = new Dictionary<string, PageSummary>();
            UserInvitationHistory = new List<InvitationHistory>();
            CustomVariables = new Dictionary<string, CustomValue>();
            // IPAddress.Any stands for "no address known yet". ClientIPString, ResolvedHostName
            // and ResolvedHostRoot all test for it.
            ClientIP = IPAddress.Any;
        }
        #endregion
        #region Private variables

        /// <summary>
        /// This is filled on first read of LocationInfo from whatever ClientIP holds at that
        /// moment. Setting ClientIP later does not refresh it.
        /// </summary>
        private GeographicData _locationInfo;
        private string _Browser = "";
        private string _LanguageFull = "";
        private string _LanguageShort = "";
        private string _OS = "";
        /// <summary>
        /// Null means "not resolved". The getters then fall back to the IP text, so assigning an
        /// empty string hides the IP, while assigning null brings it back.
        /// </summary>
        private string _ResolvedHostName;
        private string _ResolvedHostRoot;

        /// <summary>
        /// This class never reads or writes this flag. Callers own its meaning.
        /// </summary>
        public bool HasPropertiesSet = false;

        #endregion

        /// <summary>
        /// Unique key for this visitor
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Remote IP address
        /// </summary>
        public IPAddress ClientIP { get; set; }

        /// <summary>
        /// Remote IP address as a string
        /// </summary>
        public string ClientIPString
        {
            get
            {
                if (ClientIP != null && ClientIP.ToString() != "0.0.0.0")
                    return ClientIP.ToString();
                return "";
            }
        }

        /// <summary>
        /// List of urls visited by this user
        /// </summary>
        public List<PageHistory> UserPageHistory { get; set; }

        /// <summary>
        /// Summary of the pages visited by this user
        /// </summary>
        public Dictionary<string, PageSummary> UserPageSummary { get; set; }

        /// <summary>
        /// List of all invitations made for this client
        /// </summary>
        public List<InvitationHistory> UserInvitationHistory { get; set; }

        /// <summary>
        /// List of custom variables stored for this client
        /// </summary>
        public Dictionary<string, CustomValue> CustomVariables { get; set; }

        /// <summary>
        /// The referrer for the current page
        /// </summary>
        public string CurrentReferrer { get; set; }

        /// <summary>
        /// The virtual page for the current page
        /// </summary>
        public string CurrentVirtualPage { get; set; }

        /// <summary>
        /// The current page
        /// </summary>
        public string CurrentPage { get; set; }

        /// <summary>
        /// The title of the current page
        /// </summary>
        public string CurrentPageTitle { get; set; }

        /// <summary>
        /// The user agent reported by the browser
        /// </summary>
        public string UserAgent { get; set; }

        /// <summary>
        /// The referrer for the initial page
        /// </summary>
        public string InitialReferrer { get; set; }

        /// <summary>
        /// The virtual page for the initial page
        /// </summary>
        public string InitialVirtualPage { get; set; }

        /// <summary>
        /// The initial page the client visited
        /// </summary>
        public string InitialPage { get; set; }

        /// <summary>
        /// The title of the initial page
        /// </summary>
        public string InitialPageTitle { get; set; }

        /// <summary>
        /// Client languages
        /// </summary>
        public string Languages { get; set; }

        /// <summary>
        /// Total page views
        /// </summary>
        public int PageViews { get; set; }

        /// <summary>
        /// The action taken on this item
        /// 0 - no action
        /// 1 - inserted
        /// 2 - updated
        /// 3 - removed (session timeout)
        /// </summary>
        public int Action { get; set; }

        /// <summary>
        /// If callback requests have been stopped permanently for this session
        /// </summary>
        public bool CallbackStoppedPerm { get; set; }

        /// <summary>
        /// If callback requests have been stopped temporarily for this session
        /// </summary>
        public bool CallbackStopped { get; set; }

        /// <summary>
        /// If a callback request is pending for this session
        /// </summary>
        public bool CallbackPending { get; set; }

        /// <summary>
        /// Total number of forced chat invitations
        /// </summary>
        public int ChatInvitesForced { get; set; }

        /// <summary>
        /// Total number of chat invitations
        /// </summary>
        public int ChatInvitesSent { get; set; }

        /// <summary>
        /// Total number of rejected chat invitations
        /// </summary>
        public int ChatInvitesRejected { get; set; }

        /// <summary>
        /// Total number of accepted chat invitations - may or may not result in an actual 
        /// chat.  It is up to the ChatBox parses to count actual chat sessions
        /// </summary>
        public int ChatInvitesAccepted { get; set; }

        /// <summary>
        /// Total number of ignored chat invitations
        /// </summary>
        public int ChatInvitesIgnored { get; set; }

        /// <summary>
        /// The client's local time where they are located.
        /// </summary>
        public DateTime LocalDate { get; set; }

        /// <summary>
        /// The last time in UTC that a hit was sent
        /// </summary>
        public DateTime LastHitDateUTC { get; set; }

        /// <summary>
        /// The last time an invite was sent to this user
        /// </summary>
        public DateTime InviteLastSentDateUTC { get; set; }

        /// <summary>
        /// Date of the last chat in UTC
        /// </summary>
        public DateTime LastChatDateUTC { get; set; }

        /// <summary>
        /// Date of the first chat in UTC
        /// </summary>
        public DateTime FirstChatDateUTC { get; set; }

        /// <summary>
        /// Time that this item was removed from the session
        /// </summary>
        public DateTime RemovedDateUTC { get; set; }

        /// <summary>
        /// Time that this item was restored from the session
        /// </summary>
        public DateTime RestoredDateUTC { get; set; }

        /// <summary>
        /// Collection of parameters sent with the hit
        /// </summary>
        public UserTrackingParameters Parameters { get; set; }

        /// <summary>
        /// Current state of the chat invite for this client
        /// </summary>
        public ChatInviteState ChatInvitationState { get; set; }

        /// <summary>
        /// Current state of active client being tracked.  Used to relay information to
        /// the ChatBox when the client has an open chat request or chat with an agent
        /// </summary>
        public TrackingState LiveTrackingState { get; set; }

        /// <summary>
        /// Flags if the pending user has seen an automated chat message.  This is used
        /// for entry code filtering with entry code filtering always ignoring automated
        /// messages.
        /// </summary>
        public bool HasSeenAutomatedChat { get; set; }

        /// <summary>
        /// User display name if a chat is active.  This is not the same as the display 
        /// name sent to the agent starting the chat.
        /// </summary>
        public string CustomerDisplayName { get; set; }

        /// <summary>
        /// Username for this client
        /// </summary>
        public string CustomerUsername { get; set; }

        /// <summary>
        /// Email for this client
        /// </summary>
        public string CustomerEmail { get; set; }

        /// <summary>
        /// Last message sent by the client
        /// </summary>
        public string LastSentMessage { get; set; }

        /// <summary>
        /// Last chat agent
        /// </summary>
        public int LastAgentID { get; set; }

        /// <summary>
        /// Last chat group
        /// </summary>
        public int LastGroupID { get; set; }

        /// <summary>
        /// Last chat dept
        /// </summary>
        public int LastDeptID { get; set; }

        /// <summary>
        /// Last chat agent
        /// </summary>
        public int LastChatAgentID { get; set; }

        /// <summary>
        /// Last chat group
        /// </summary>
        public int LastChatGroupID { get; set; }

        /// <summary>
        /// Last chat dept
        /// </summary>
        public int LastChatDeptID { get; set; }

        /// <summary>
        /// getter:  returns the resolved DNS for the client's IP address
        /// setter:  allows setting the DNS config item.  
        /// </summary>
        public string ResolvedHostName
        {
            get
            {
                if (_ResolvedHostName == null)
                {
                    if (ClientIP != null && ClientIP != IPAddress.Any)
                        return ClientIP.ToString();
                    return "";
                }
                return _ResolvedHostName;
            }
            set
            {
                _ResolvedHostName = value;
            }
        }
        /// <summary>
        /// getter:  returns the resolved DNS for the client's IP address
        /// setter:  allows setting the DNS config item.  
        /// </summary>
        public string ResolvedHostRoot
        {
            get
            {
                // This uses the same fallback as ResolvedHostName: the IP text until a root has
                // been assigned, and an empty string without an address.
                if (_ResolvedHostRoot == null)
                {
                    if (ClientIP != null && ClientIP != IPAddress.Any)
                        return ClientIP.ToString();
                    return "";
                }
                return _ResolvedHostRoot;
            }
            set
            {
                _ResolvedHostRoot = value;
            }
        }

        /// <summary>
        /// Geographic information relating to the clients IP address
        /// </summary>
        public GeographicData LocationInfo
        {
            get
            {
                // The lookup is built once and cached. Country, Region, City, Longitude and
                // Latitude all read this single instance.
                if (_locationInfo == null)
                    _locationInfo = new GeographicData(ClientIP);
                return _locationInfo;
            }
        }

        /// <summary>
        /// Country (if available) where the client IP address is from
        /// </summary>
        public string Country
        {
            get { return LocationInfo.Country; }
        }
        /// <summary>
        /// State or region (if available) where the client IP address is from
        /// </summary>
        public string Region
        {
            get { return LocationInfo.Region; }
        }
        /// <summary>
        /// City (if available) where the client IP address is from
        /// </summary>
        public string City
        {
            get { return LocationInfo.City; }
        }
        /// <summary>
        /// Client longitude (if available)
        /// </summary>
        public double Longitude
        {
            get { return LocationInfo.Longitude; }
        }
        /// <summary>
        /// Client latitude (if available)
        /// </summary>
        public double Latitude
        {
            get { return LocationInfo.Latitude; }
        }
        /// <summary>
        /// User language (short form)
        /// </summary>
        public string LanguageShort
        {
            get
            {
                // The cache only holds non-empty results. An unknown or empty language is worked
                // out again on every read. Once a value is cached, later changes to Languages are
                // not picked up.
                if (string.IsNullOrEmpty(_LanguageShort))
                {
                    // The whole Languages string is handed to CultureInfo. A single tag such as
                    // "en-US" works, but a list such as "en-US,en;q=0.9" is not a culture name and
                    // yields an empty string.
                    string returnValue = Languages;

                    if (!string.IsNullOrEmpty(returnValue))
                        returnValue = GetLanguageText(returnValue, false);

                    _LanguageShort = returnValue;
                }
                return _LanguageShort;
            }
        }

        /// <summary>
        /// User language (full)
        /// </summary>
        public string LanguageFull
        {
            get
            {
                // The caching rule is the same as LanguageShort: the full name is fixed after the
                // first non-empty result.
                if (string.IsNullOrEmpty(_LanguageFull))
                {
                    string returnValue = Languages;

                    if (!string.IsNullOrEmpty(returnValue))
                        returnValue = GetLanguageText(returnValue, true);

                    _LanguageFull = returnValue;
                }
                return _LanguageFull;
            }
        }

        /// <summary>
        /// Client browser (if available)
        /// </summary>
        public string Browser
        {
            get
            {
                // A failed lookup returns before anything is stored, so every later read repeats
                // the user-agent lookup until one succeeds.
                if (string.IsNullOrEmpty(_Browser))
                {
                    UserAgentInfo returnValue = MasterUserAgentList.instance.GetUserAgentInfo(UserAgent);

                    // The marker value compared here is how the user-agent list reports a browser
                    // it cannot identify. That case is shown as an empty string.
                    if (returnValue == null || returnValue.browser == "BC64A5A6276440f6AF7830FA776D157C")
                        return "";

                    // Browser name and version are joined with a single space, e.g. "Chrome" and
                    // "120.0" become "Chrome 120.0".
                    _Browser = returnValue.browser + " " + returnValue.browserversion;
                }
                return _Browser;
            }
        }

        /// <summary>
        /// How long the client has been idle (no communication with the server)
        /// </summary>
        public TimeSpan Idle
        {
            get
            {
                // This is measured from the server's current UTC time. LastHitDateUTC must
                // therefore be stored in UTC, or the span is shifted by the zone offset.
                return DateTime.UtcNow - LastHitDateUTC;
            }
        }

        /// <summary>
        /// Client operating system (if available)
        /// </summary>
        public string OS
        {
            get
            {
                if (string.IsNullOrEmpty(_OS))
                {
                    // Only the platform part of the parsed user agent is kept. Like Browser, it is
                    // cached only after a successful lookup.
                    UserAgentInfo returnValue = MasterUserAgentList.instance.GetUserAgentInfo(UserAgent);

                    if (returnValue == null || returnValue.platform == "BC64A5A6276440f6AF7830FA776D157C")
                        return "";

                    _OS = returnValue.platform;
                }
                return _OS;
            }
        }

        /// <summary>
        /// Retrieves the full or short language string based on the provided language code
        /// </summary>
        /// <param name="languages">Two letter language code (from browser)</param>
        /// <param name="isFull">True for full language, false for abbreviated language</param>
        /// <returns>Language text if available, otherwise an empty string</returns>
        static string GetLanguageText(string languages, bool isFull)
        {
            try
            {
                // CultureInfo throws on names it does not recognise. The catch below turns any
                // such failure into an empty string rather than letting the property getter throw.
                System.Globalization.CultureInfo info = new System.Globalization.CultureInfo(languages);

                // For "en-US" the full form is "English (United States)". The short form keeps the
                // text before the first "(", which is "English " with a trailing space. A name
                // without a bracket is returned whole.
                return isFull ? info.DisplayName : info.DisplayName.Split('(')[0];
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Localized date string of the last time an invite was sent to this client
        /// </summary>
        public string InviteLastSentDate
        {
            get
            {
                DateTime returnValue = InviteLastSentDateUTC;
                if (returnValue == DateTime.MinValue)
                    return "";
                // The time is converted into the time zone of the portal user viewing the list,
                // not the visitor's. The date and the time are both printed in that user's zone
                // and culture.
                DateTime local = UserHelper.PortalUser.TimeZone.ConvertFromUtc(returnValue);
                return local.ToShortDateString() + " " + UserHelper.PortalUser.TimeZone.ConvertFromUtc(returnValue).ToShortTimeString();
            }
        }
        /// <summary>
        /// Last chat date string for this client
        /// </summary>
        public string LastChatDate
        {
            get
            {
                DateTime returnValue = LastChatDateUTC;
                // MinValue means no chat has taken place, and it gives an empty filter value
                // rather than a date.
                if (returnValue == DateTime.MinValue)
                    return "";
                DateTime local = UserHelper.PortalUser.TimeZone.ConvertFromUtc(returnValue);
                return local.ToShortDateString() + " " + UserHelper.PortalUser.TimeZone.ConvertFromUtc(returnValue).ToShortTimeString();
            }
        }
        /// <summary>
        /// First chat date string for this client
        /// </summary>
        public string FirstChatDate
        {
            get
            {
                DateTime returnValue = FirstChatDateUTC;
                // The MinValue check is the same as for LastChatDate. A visitor who never chatted
                // gets an empty string.
                if (returnValue == DateTime.MinValue)
                    return "";
                DateTime local = UserHelper.PortalUser.TimeZone.ConvertFromUtc(returnValue);
                return local.ToShortDateString() + " " + UserHelper.PortalUser.TimeZone.ConvertFromUtc(returnValue).ToShortTimeString();
            }
        }
        /// <summary>
        /// Localized display string including the chat invite state for this client
        /// </summary>
        public string InviteStatus
        {
            get
            {
                // None shows as blank. Accepted shares the "Active" text with StatusString. Every
                // other state is looked up as a global resource.
                if (ChatInvitationState == ChatInviteState.None)
                    return "";
                else if (ChatInvitationState == ChatInviteState.Accepted)
                    return GlobalStrings.Active;
                // The resource key is "@" followed by the enum name, e.g. "@Sent" or "@Rejected".
                // Renaming an enum member changes the key it looks up.
                return ResourceManager.GetGlobalResourceString("@" + ChatInvitationState.ToString());
            }
        }
        /// <summary>
        /// Name of the last agent with which the client chatted
        /// </summary>
        public string LastAgent
        {
            get
            {
                // IDs of zero or less mean no agent. A missing cache entry also gives an empty
                // name rather than an error.
                if (LastChatAgentID > 0)
                {
                    UserEntity retAgent = UserCache.GetSpecificAgent(LastChatAgentID);
                    if (retAgent != null)
                        return retAgent.DisplayName;
                }
                return "";
            }
        }

        /// <summary>
        /// Name of the group in which the last agent that the client chatted
        /// </summary>
        public string LastGroup
        {
            get
            {
                // The group name passes through translation, so the text depends on the current
                // portal language.
                if (LastChatGroupID > 0)
                {
                    GroupEntity retGroup = GroupCache.Get(LastChatGroupID);
                    if (retGroup != null)
                        return TranslationHelper.GetTranslation(retGroup.GroupName);
                }
                return "";
            }
        }
        /// <summary>
        /// Name of the department to which the client was transferred.
        /// </summary>
        public string LastDepartment
        {
            get
            {
                // The department display name is translated in the same way as the group name. IDs
                // of zero or less give an empty string.
                if (LastChatDeptID > 0)
                {
                    DepartmentEntity retDept = DepartmentCache.Get(LastChatDeptID);
                    if (retDept != null)
                        return TranslationHelper.GetTranslation(retDept.DisplayName);
                }
                return "";
            }
        }
        /// <summary>
        /// image of the status (closed, opened, waiting)
        /// </summary>
        public string StatusImage
        {
            get
            {
                // CallbackStopped takes priority: once stopped, the status is closed whatever
                // CallbackPending says. StatusString and StatusTrackingID use the same three-way
                // order and must be kept in step.
                if (!CallbackStopped && !CallbackPending)
                    return "OpenStatus.gif";
                else if (!CallbackStopped && CallbackPending)
                    return "WaitingStatus.gif";
                return "ClosedStatus.gif";
            }
        }
        /// <summary>
        /// Status of the client (closed, opened, waiting)
        /// </summary>
        public string StatusString
        {
            get
            {
                // This is the text counterpart of StatusImage: open maps to Active, waiting to
                // Pending, and stopped to Removed.
                if (!CallbackStopped && !CallbackPending)
                    return GlobalStrings.Active;
                else if (!CallbackStopped && CallbackPending)
                    return GlobalStrings.Pending;
                return GlobalStrings.Removed;
            }
        }
        /// <summary>
        /// Numeric identifier of the client status (used for sorting)
        /// </summary>
        public int StatusTrackingID
        {
            get
            {
                // The value is returned as the TrackingState number, Active 0, Pending 1, Removed
                // 2, so sorting places online visitors first. Reordering the enum changes the
                // sort.
                if (!CallbackStopped && !CallbackPending)
                    return (int)TrackingState.Active;
                else if (!CallbackStopped && CallbackPending)
                    return (int)TrackingState.Pending;
                return (int)TrackingState.Removed;
            }
        }

        /// <summary>
        /// Converts tracking item data to a dictionary in which Key is the 
        /// occurrence column representing the data and value is the value associated
        /// with Key
        /// </summary>
        /// <returns>Dictionary of occurrence column (Key) mapped to the value relating to Key</returns>
        public Dictionary<WhosOnFilterTypes.ConditionColumns, string> ToDictionary()
        {
            // Each column is written once through the indexer, so the result always holds every
            // column listed below. A repeated column would overwrite rather than throw.
            Dictionary<WhosOnFilterTypes.ConditionColumns, string> retValue = new Dictionary<WhosOnFilterTypes.ConditionColumns, string>();

            // Values are the same localized display strings the list shows. Filters therefore
            // compare against translated and culture-formatted text, not raw data.
            retValue[WhosOnFilterTypes.ConditionColumns.TrackingStatus] = StatusString;
            retValue[WhosOnFilterTypes.ConditionColumns.ClientIP] = ClientIPString;
            // DateTime.ToString and TimeSpan.ToString follow the current thread culture and
            // default formats. A filter value written in another format will not match.
            retValue[WhosOnFilterTypes.ConditionColumns.StartedAt] = FirstHitDateLocal.ToString();
            retValue[WhosOnFilterTypes.ConditionColumns.HostName] = ResolvedHostName;
            retValue[WhosOnFilterTypes.ConditionColumns.HostDomain] = ResolvedHostRoot;
            retValue[WhosOnFilterTypes.ConditionColumns.Hits] = PageViews.ToString();
            retValue[WhosOnFilterTypes.ConditionColumns.Duration] = Duration.ToString();
            retValue[WhosOnFilterTypes.ConditionColumns.Idle] = Idle.ToString();
            retValue[WhosOnFilterTypes.ConditionColumns.City] = City;
            retValue[WhosOnFilterTypes.ConditionColumns.Region] = Region;
            retValue[WhosOnFilterTypes.ConditionColumns.Country] = Country;
            // Only the full language name is offered for filtering. The short form is not
            // included.
            retValue[WhosOnFilterTypes.ConditionColumns.LanguageLocale] = LanguageFull;
            retValue[WhosOnFilterTypes.ConditionColumns.Browser] = Browser;
            retValue[WhosOnFilterTypes.ConditionColumns.OperatingSystem] = OS;
            retValue[WhosOnFilterTypes.ConditionColumns.ChatStatus] = InviteStatus;
            retValue[WhosOnFilterTypes.ConditionColumns.InitialPage] = InitialPage;
            retValue[WhosOnFilterTypes.ConditionColumns.InitialVirtualPage] = InitialVirtualPage;
            retValue[WhosOnFilterTypes.ConditionColumns.InitialPageTitle] = InitialPageTitle;
            retValue[WhosOnFilterTypes.ConditionColumns.InitialReferrer] = InitialReferrer;
            retValue[WhosOnFilterTypes.ConditionColumns.CurrentPage] = CurrentPage;
            retValue[WhosOnFilterTypes.ConditionColumns.CurrentVirtualPage] = CurrentVirtualPage;
            retValue[WhosOnFilterTypes.ConditionColumns.CurrentPageTitle] = CurrentPageTitle;
            retValue[WhosOnFilterTypes.ConditionColumns.CurrentReferrer] = CurrentReferrer;
            retValue[WhosOnFilterTypes.ConditionColumns.ChatInvitesSent] = ChatInvitesSent.ToString();
            retValue[WhosOnFilterTypes.ConditionColumns.ChatInvitesRejected] = ChatInvitesRejected.ToString();
            retValue[WhosOnFilterTypes.ConditionColumns.ChatInvitesAccepted] = ChatInvitesAccepted.ToString();
            retValue[WhosOnFilterTypes.ConditionColumns.ChatInvitesIgnored] = ChatInvitesIgnored.ToString();
            retValue[WhosOnFilterTypes.ConditionColumns.ChatsForced] = ChatInvitesForced.ToString();
            retValue[WhosOnFilterTypes.ConditionColumns.InvitationLastSentDate] = InviteLastSentDate;
            retValue[WhosOnFilterTypes.ConditionColumns.LastChatDate] = LastChatDate;
            retValue[WhosOnFilterTypes.ConditionColumns.FirstChatDate] = FirstChatDate;
            retValue[WhosOnFilterTypes.ConditionColumns.LastAgentToChat] = LastAgent;
            retValue[WhosOnFilterTypes.ConditionColumns.LastGroupToChat] = LastGroup;
            retValue[WhosOnFilterTypes.ConditionColumns.LastDepartmentToChat] = LastDepartment;
            return retValue;
        }

        #region Enums
        /// <summary>
        /// Chatbox chat invite states
        /// </summary>
        public enum ChatInviteState { None = 0, Sent, Ignored, Rejected, Accepted }

        
        /// <summary>
        /// The state of the tracking item.  Active = tracked user is online, 
        /// Pending = tracked user is online with a pending callback.
        /// Removed = tracked user is offline.
        /// </summary>
        public enum TrackingState { Active, Pending, Removed }
        #endregion
    }
}
