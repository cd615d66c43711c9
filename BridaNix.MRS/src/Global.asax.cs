/*
 * Wires up the web application's lifetime around a once-per-process startup routine. The first
 * request runs this routine through Application_BeginRequest, guarded by a lock and a completion
 * flag. It picks the dynamic site, loads settings from the file and then the database, and
 * configures controls, the reporting engine, events and navigation. It then either starts the
 * background threads directly or defers them until a database upgrade thread reports completion.
 * Per-request hooks reject unnormalized paths, redirect .aspx traffic while an upgrade is running,
 * set the thread cultures and record unhandled errors. Shutdown stops the threads whose static
 * references were set.
 */
namespace BridaNix.MRS
{
    using System;
    using System.Web.Configuration;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using BridaNix.HelperClasses.Security;
    using System.IO;
    using System.Globalization;
    using System.Linq;

    using BridaNix.Data;
    using EvbeDex.Web;
    using EvbeDex.Web.Localization;
    using EvbeDex.Web.HttpHandlers;
    using EvbeDex.Web.Providers;
    using static EvbeDex.Web.NavigationSection;
    using EvbeDex.Web.Controls;
    using BridaNix.MRS.HelperClasses;
    using BridaNix.HelperClasses.Tracking;
    using BridaNix.Business;
    using System.Threading;
    using BridaNix.HelperClasses.Threads;
    using BridaNix.HelperClasses.Threads.Processes;
    using BridaNix.HelperClasses;
    using BridaNix.HelperClasses.Email;
    using BridaNix.HelperClasses.Events;
    using BridaNix.Data.DynamicConfiguration;
    using BridaNix.Data.Events;
    using BridaNix.Data.Caching;
    using EvbeDex.Events;
    using EvbeDex.HyperControls;
    using TicketStatus = BridaNix.Data.TicketStatusEntity.TicketStatusTypes;

    /// <summary>
    /// Most state here is static, so it is shared by every HttpApplication instance the runtime
    /// creates for the process, not just this one.
    /// </summary>
    public class Global : System.Web.HttpApplication
    {
        #region Public Members

        /// <summary>
        /// Built in StartThreads only when Thread_KBArticleIndexer is enabled, and stopped in
        /// ApplicationShutdown when set.
        /// </summary>
        public static EvbeDex.Indexing.Engine indexEngine;

        /// <summary>
        /// Set by CheckDatabaseAndStartThreads while an upgrade runs and cleared by StartThreads;
        /// Application_BeginRequest reads it to redirect page requests.
        /// </summary>
        public static bool IsUpgrading = false;

        /// <summary>
        /// When true, Application_BeginRequest skips the upgrade redirect.
        /// </summary>
        public static bool IsWizard = false;

        /// <summary>
        /// Created and started in StartThreads when Thread_CommonThread is enabled; it is the host
        /// for the periodic processes added there.
        /// </summary>
        public static CommonThread commonThread;

        public static UserTrackingItemThread userTrackingThread;

        /// <summary>
        /// Stays null when Thread_SmtpDeliveryThread is disabled; ApplicationShutdown checks it
        /// before stopping.
        /// </summary>
        public static SmtpDeliveryThread mailDelivery;

        /// <summary>
        /// Assigned from GlobalSettings.Settings in StartupRoutine, so code that reads it
        /// (LoadNavigation, ns_CheckRequirements, StartThreads) depends on startup having reached
        /// that point.
        /// </summary>
        public static GlobalSettings Settings;

        /// <summary>
        /// Guards only the read-and-set of ThreadsStarted, so StartThreads proceeds past the lock
        /// at most once.
        /// </summary>
        private static readonly object ThreadsStartedLocker = new object();

        /// <summary>
        /// Set true at the end of StartupRoutine even when startup threw, so a failed start is not
        /// retried on later requests.
        /// </summary>
        public static bool StartupRoutineCompleted;

        private static bool ThreadsStarted;

        public static EmlFileImportThread ticketCreator;

        /// <summary>
        /// Empty until StartupRoutine ends, then either a success text or the full exception text
        /// from the failed start.
        /// </summary>
        public static string ApplicationStartError = "";

        /// <summary>
        /// Serializes StartupRoutine across the concurrent requests that may arrive before startup
        /// has completed.
        /// </summary>
        public static object StartupRoutineLocker = new object();

        #endregion

        #region Public Methods

        /// <summary>
        /// Runs for every request after authentication but acts only on .aspx pages.
        /// </summary>
        protected void Application_PostAuthenticateRequest(object sender, EventArgs e)
        {
            var context = HttpContext.Current;
            // Requests with no context, or whose path lacks ".aspx" (images, handlers, services),
            // return without cookie verification.
            if (context == null || context.Request == null || context.Request.Path.IndexOfInvariant(".aspx") == -1)
                return;

            string username;
            // The user name returned through the out parameter is not used here; only the side
            // effects of the verification matter.
            UserHelper.PortalUser.VerifyAuthenticationCookie(context, out username);
        }

        /// <summary>
        /// Builds the output-cache variation key for pages that vary by the "ST" custom string; any
        /// other custom string gets only the base implementation's result.
        /// </summary>
        public override string GetVaryByCustomString(HttpContext context, string custom)
        {
            string path = "";
            // Example: a request for /Tickets/x.aspx?id=5 by user 12 under culture en-US yields
            // "#path=/Tickets/x.aspx?id=5#user=12#lang=en-US", followed by whatever the base call
            // adds.
            if (custom == "ST")
            {
                string pathAndQuery = context.Request.Url.PathAndQuery;
                // A rewritten URL recorded in context.Items replaces the request's own path and
                // query, so cache entries follow the address the client asked for.
                if (context.Items.Contains("HTTP_X_REWRITE_URL"))
                {
                    string redirectPathAndQuery = context.Items["HTTP_X_REWRITE_URL"] as string;
                    if (!string.IsNullOrEmpty(redirectPathAndQuery))
                        pathAndQuery = redirectPathAndQuery;
                }

                path = path + "#path=" + pathAndQuery;
                path += "#user=" + UserHelper.PortalUser.UserID;
                path += "#lang=" + System.Threading.Thread.CurrentThread.CurrentUICulture;
            }

            // Appended for every custom string, so for "ST" the base result is concatenated after
            // the path, user and language parts.
            path += base.GetVaryByCustomString(context, custom);

            return path;
        }

        /// <summary>
        /// Reads only the web.config values needed before the first request; the rest of startup
        /// waits for StartupRoutine.
        /// </summary>
        protected void Application_Start(object sender, EventArgs e)
        {
            try
            {
                GlobalSettings.WebConfigOption_WebServiceAutomationKey = WebConfigurationManager.AppSettings["WebServiceAutomationKey"];

                // A missing or unparsable HostedServiceRestrictions value leaves the restriction
                // off; any exception in this block is swallowed.
                if (!bool.TryParse(WebConfigurationManager.AppSettings["HostedServiceRestrictions"], out GlobalSettings.WebConfigOption_HostedServiceRestrictions))
                    GlobalSettings.WebConfigOption_HostedServiceRestrictions = false;
            }
            catch { }
        }

        /// <summary>
        /// Subscribed to GlobalSettingsChanged in StartupRoutine, so it runs whenever settings are
        /// loaded or changed and refreshes the reporting engine's currency culture.
        /// </summary>
        public void Settings_GlobalSettingsLoaded(object sender, EventArgs args)
        {
            try
            {
                // A culture name such as "de-DE" becomes the currency locale; an unknown or empty
                // name throws and the catch falls back to null.
                var bob = System.Globalization.CultureInfo.GetCultureInfo(Settings.DB_LocaleForCurrency);
                EvbeDex.ReportEngine.ReportingEngine.LocaleForCurrency = bob;
            }
            catch
            {
                EvbeDex.ReportEngine.ReportingEngine.LocaleForCurrency = null;
            }
        }


        /// <summary>
        /// Called from Application_BeginRequest while startup is incomplete; the flag check outside
        /// the lock keeps finished startups cheap, and the check inside it stops a second waiting
        /// request from repeating the work.
        /// </summary>
        private void StartupRoutine()
        {
            if (StartupRoutineCompleted)
                return;

            lock (StartupRoutineLocker)
            {
                if (StartupRoutineCompleted)
                    return;

                // Runs first because it sets GlobalSettings.DynamicSiteInfo, whose temp, config
                // and log directories are used further down; it reads HttpContext.Current, which a
                // request provides.
                ProcessDynamicConfigurationFile();

                string url = WebPath.VirtualAppPath + "Settings/frmEmptyPreview.aspx";
                HyperGrid.previewUrlDefault = url;

                try
                {
                    // The handler is attached before the first Load so the currency culture is
                    // updated by this load too.
                    Settings = GlobalSettings.Settings;
                    Settings.GlobalSettingsChanged += new GlobalSettings.GlobalSettingsChangedDelegate(Settings_GlobalSettingsLoaded);
                    // File settings are loaded first; they supply the connection string tested on
                    // the next line.
                    Settings.Load(GlobalSettings.SettingsLocation.File);

                    // Database settings are only read when the file's connection string is valid;
                    // a failed database load is ignored.
                    bool databaseValid = ConnectionString.IsValid(GlobalSettings.Settings.ConnectionString);
                    if (databaseValid)
                    {
                        // Populate the db values, which will be overwritten later due to load order
                        // However, this code will help in the install scenario, where a user might start the install
                        // and not finish - so when they start again they will have their db settings found and populated
                        try { Settings.Load(GlobalSettings.SettingsLocation.Database); }
                        catch { }
                    }

                    // Temporary resources are served from the directory of the site picked in
                    // ProcessDynamicConfigurationFile.
                    EvbeDex.Web.HttpHandlers.TempResourceHandler.TempFolder = GlobalSettings.DynamicSiteInfo.TempDirectory;

                    bool debugEnabled;
                    // Each debug switch changes only when its app setting parses as a boolean; a
                    // missing or malformed value keeps the current value.
                    if (bool.TryParse(WebConfigurationManager.AppSettings["EnableChatDebugLogging"], out debugEnabled))
                        BridaNix.HelperClasses.Chat.ChatManager.EnableChatDebugLogging = debugEnabled;
                    if (bool.TryParse(WebConfigurationManager.AppSettings["EnableSiteTrackingDebugLogging"], out debugEnabled))
                        UserTrackingItemList.EnableDebugLogging = debugEnabled;
                    if (bool.TryParse(WebConfigurationManager.AppSettings["EnableTicketAssignmentDebugLogging"], out debugEnabled))
                        GlobalSettings.WebConfigOption_EnableTicketAssignmentDebugLogging = debugEnabled;
                    if (bool.TryParse(WebConfigurationManager.AppSettings["EnableTicketDebugLogging"], out debugEnabled))
                        GlobalSettings.WebConfigOption_EnableTicketDebugLogging = debugEnabled;

                    CommonCssHandler.RightToLeftSupport = true;

                    ProductNameAndVersion.ProductVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                    CommonCssHandler.ProductVersionIndicator = ProductNameAndVersion.ProductVersion.ToString(4);
                    EvbeDex.Common.SmtpClient.SmtpDeliverySession.hostName = WebPath.MachineName;

                    SetupComponentNamespaces();
                    SqlQueryLogger.DeleteQueryLogs();

                    // Navigation asks GetUserTypeName for the role whose items it should show.
                    NavigationSection.GetUserType = new NavigationSection.GetUserTypeDelegate(GetUserTypeName);

                    // Install the SmarterVirtualPathProvider that allows you to embed anyfile type as a resource and then serve it
                    System.Web.Hosting.HostingEnvironment.RegisterVirtualPathProvider(new SmarterVirtualPathProvider());

                    // Lets the host's stop (recycle, shut down) stop the threads too.
                    System.Web.Hosting.HostingEnvironment.RegisterObject(new ShutdownHandler());

                    // Registered as the provider for the button bar delete icon's delete-box
                    // visibility.
                    ButtonBarDeleteIcon.HideDeleteBoxProvider = new HideDeleteBoxProvider();

                    // License activation messages are written to the per-day activation log
                    // through ActivationLogger.
                    EvbeDex.Licensing.License.logDelegate += new EvbeDex.Licensing.ActivationLogDelegate(ActivationLogger);

                    SqlQueryLogger.HookEvent();

                    // Install the license
                    Nevron.NLicenseManager.Instance.SetLicense(new Nevron.NLicense("NEVRON-LICENSE-KEY"));
                    Nevron.NLicenseManager.Instance.LockLicense = true;

                    // Pauses five seconds while still holding StartupRoutineLocker, so other first
                    // requests wait for this as well.
                    Thread.Sleep(5000);
                    // SetApplicationName must run before LoadReportEngine, which copies
                    // ProductNameResourceID into the reporting engine.
                    SetApplicationName();
                    LoadReportEngine();

                    // Load navigation as it can be cached.
                    // Will reload and clear cache later if needed by specific calls to this method
                    LoadNavigation();

                    // With a valid database, a stored map-control address equal to one specific
                    // older value is replaced and the change saved back to the database; any other
                    // value is left alone.
                    if (databaseValid)
                    {
                        // Look for virtual earth and upgrade it
                        if (GlobalSettings.Settings.DB_VirtualEarthUrl.Trim().EqualsInvariant("http://dev.virtualearth.net/mapcontrol/mapcontrol.ashx?v=6.1"))
                        {
                            GlobalSettings.Settings.DB_VirtualEarthUrl = "http://ecn.dev.virtualearth.net/mapcontrol/mapcontrol.ashx?v=6.2"; //The API Key to access a higher version Bing API now requires the addition of ?v=6.2
                            GlobalSettings.Settings.Save(GlobalSettings.SettingsLocation.Database); //Need to change these saved setting in ticket data.
                        }
                    }

                    // The event system is on unless the EnableEventSystem app setting turns it
                    // off; its definitions come from an Events folder under the site's config
                    // directory.
                    if (GlobalSettings.GetAppSetting("EnableEventSystem", true))
                    {
                        EventActionHelper.SetupEventActions();

                        EventRoot.Setup(Path.Combine(GlobalSettings.DynamicSiteInfo.ConfigDirectory, "Events"), new LogEvent(EventLogger));
                    }

                    // Subscribe to the ticket change event (threads, etc. can trigger some logic on different ticket status changes)
                    TicketEntity.OnTicketChange += new TicketEntity.TicketChangeDlg(TicketEntity_OnTicketChange);

                    // Runs last so the threads start only after settings, navigation, reports and
                    // events are in place.
                    CheckDatabaseAndStartThreads();

                    ApplicationStartError = "None.  Succeeded";
                }
                catch (Exception ex)
                {
                    // The exception is kept as text for later display and reported, and startup is
                    // still marked complete below.
                    ApplicationStartError = ex.ToString();
                    ProblemHandler.ReportProblem(ex, "Problem in Application_Start", true, false);
                }

                StartupRoutineCompleted = true;
            }
        }

        /// <summary>
        /// Offers the department's after-ticket survey when a ticket is closed; it runs on every
        /// ticket change raised through TicketEntity.OnTicketChange.
        /// </summary>
        public void TicketEntity_OnTicketChange(TicketEntity ticket)
        {
            //Don't attempt to send surveys if not enterprise.
            if (!CustomPage.HasEnterpriseFunctionality)
                return;

            // Limit work on what's happening
            if (ticket == null)
                return;

            // The survey is sent only when the department exists, has a survey id above zero, the
            // ticket status is Closed and the customer email is not empty.
            var dept = DepartmentCache.Get(ticket.DepartmentID);

            // Send off a survey if they're offered
            if (dept != null && dept.SurveyDefinitionIDAfterTicket > 0 && (int)TicketStatus.Closed == ticket.TicketStatusID && !String.IsNullOrEmpty(ticket.CustomerEmailAddress))
            {
                // Don't offer a survey if the contact has received one for their ticket ALREADY.
                bool receivedSurveyForTicket = false;

                // Walks every survey offered in the ticket's user contexts; a match with the
                // department's survey id stops both loops and the method returns without sending.
                var suocs = SurveyOfferedUserContextEntity.GetByTicketID(ticket.TicketID);
                foreach (var suoc in suocs)
                {
                    foreach (var so in SurveyOfferedEntity.GetBySurveyOfferedUserContextID(suoc.SurveyOfferedUserContextID))
                    {
                        if (so.SurveyDefinitionID == dept.SurveyDefinitionIDAfterTicket)
                        {
                            receivedSurveyForTicket = true;
                        }

                        if (receivedSurveyForTicket)
                        {
                            break;
                        }
                    }

                    if (receivedSurveyForTicket)
                    {
                        break;
                    }
                }

                if (receivedSurveyForTicket)
                {
                    return;
                }

                // The survey is attributed to the user who sent the most messages on the ticket.
                var ticketMessagesForTicket = TicketMessageEntity.GetByTicket(ticket.TicketID, false);

                // Example: messages from users 7, 9 and 7 group into 7 with a count of 2 and 9
                // with a count of 1, so the maximum count is 2.
                var groupedReplies = from r in ticketMessagesForTicket
                                     group r by r.UserID_From into g
                                     select new { Count = g.Count(), g.Key };

                // All senders with the maximum count are kept; on a tie, First below takes
                // whichever the grouping yielded first.
                var repliesOne = from gr in groupedReplies
                                 where gr.Count == groupedReplies.Max(g => g.Count)
                                 select gr.Key;

                var repliesTwo = repliesOne.First();

                Guid surveyOfferedGuid;
                // The factory creates the survey offer for this ticket, email, survey and user and
                // returns its URL, which is then emailed to the customer.
                var surveyUrl = BridaNix.HelperClasses.Surveys.SurveyOfferFactory.GetSurveyUrlForTicket(ticket.TicketID, ticket.CustomerEmailAddress, dept.SurveyDefinitionIDAfterTicket, repliesTwo, out surveyOfferedGuid);

                BridaNix.HelperClasses.BusinessLogic.UserEmails.SendSurveyOffer(ticket.TicketID, surveyUrl);
            }
        }

        /// <summary>
        /// Picks the site entry matching the current request from the file named by the
        /// DynamicConfigurationFile app setting.
        /// </summary>
        private static void ProcessDynamicConfigurationFile()
        {
            try
            {
                GlobalSettings.WebConfigOption_DynamicConfigurationFile = WebConfigurationManager.AppSettings["DynamicConfigurationFile"];
                // Nothing is loaded when the setting is empty or the file does not exist; load or
                // match errors are swallowed.
                if (GlobalSettings.WebConfigOption_DynamicConfigurationFile.HasValue() && File.Exists(GlobalSettings.WebConfigOption_DynamicConfigurationFile))
                {
                    var sites = DynamicSite.LoadFromFile(GlobalSettings.WebConfigOption_DynamicConfigurationFile);
                    GlobalSettings.DynamicSiteInfo = DynamicSite.FindCurrentSite(sites, HttpContext.Current);
                }
            }
            catch (Exception)
            {
            }

            // Ensures DynamicSiteInfo is never null afterwards, falling back to a default
            // DynamicSite when no file or no match was found.
            if (GlobalSettings.DynamicSiteInfo == null)
                GlobalSettings.DynamicSiteInfo = new DynamicSite();
        }

        public static void EventLogger(string operationLog, int logLevel)
        {
        }

        /// <summary>
        /// Configures the static reporting engine; StartupRoutine calls it after SetApplicationName
        /// so the product name is already known.
        /// </summary>
        private static void LoadReportEngine()
        {
            EvbeDex.ReportEngine.ReportingEngine.TemporaryDirectory = GlobalSettings.DynamicSiteInfo.TempDirectory;
            // The engine writes its chart images and export files there.
            System.IO.Directory.CreateDirectory(GlobalSettings.DynamicSiteInfo.TempDirectory);
            // ConfigDirectory must be set before the Add calls below, because each of their paths
            // is built from it.
            EvbeDex.ReportEngine.ReportingEngine.ConfigDirectory = WebPath.PhysicalAppPath + @"App_Data\Definitions\";

            // Hook onto the report engine to receive query notifications
            EvbeDex.ReportEngine.ReportingEngine.OnQueryData += new EventHandler<EvbeDex.ReportEngine.ReportQueryEventArgs>(BridaNix.HelperClasses.Reporting.ReportQuery.ReportEngine_OnQueryData);

            // Loads colors, data items and global defaults, then the report definitions listed in
            // XmlFilesToLoad.txt.
            EvbeDex.ReportEngine.ReportingEngine.AddColorWheel(EvbeDex.ReportEngine.ReportingEngine.ConfigDirectory + @"Config\Colors.xml");
            EvbeDex.ReportEngine.ReportingEngine.AddDataItems(EvbeDex.ReportEngine.ReportingEngine.ConfigDirectory + @"Config\DataItems.xml");
            EvbeDex.ReportEngine.ReportingEngine.AddGlobalDefaults(EvbeDex.ReportEngine.ReportingEngine.ConfigDirectory + @"Config\DataDefaults.xml");
            EvbeDex.ReportEngine.ReportingEngine.AddReportFromConfig(EvbeDex.ReportEngine.ReportingEngine.ConfigDirectory + @"XmlFilesToLoad.txt");

            EvbeDex.ReportEngine.ReportingEngine.ProductName = ProductNameAndVersion.ProductNameResourceID;
            EvbeDex.ReportEngine.ReportingEngine.ProductVersion = ProductNameAndVersion.ProductVersion;
        }

        /// <summary>
        /// Gives the shared controls the resource-name prefix of this application so their
        /// localized text resolves against its resources.
        /// </summary>
        private static void SetupComponentNamespaces()
        {
            //Root is used by more than our application so needed a default that was overloaded
            EvbeDex.MasterPages.V5.Root.DefaultEntryPage = "Tickets/frmTickets.aspx";
            GlobalizedLabel.BaseNamespace = "BridaNix.MRS.";
            GlobalizedRadioButton.BaseNamespace = "BridaNix.MRS.";
            GlobalizedCheckbox.BaseNamespace = "BridaNix.MRS.";
            ButtonBarIcon.BaseNamespace = "BridaNix.MRS.";
            SimpleButton.BaseNamespace = "BridaNix.MRS.";
            RadHelper.BaseNamespace = "BridaNix.MRS.";
            BaseSetting.BaseNamespace = "BridaNix.MRS.";
        }

        /// <summary>
        /// Also attached to LicenseCheckerProcess.LicenseChanged, so the name and beta flag are
        /// recomputed when the license changes.
        /// </summary>
        public static void SetApplicationName()
        {
            ProductNameAndVersion.ProductNameResourceID = GetAppNameResource();
            // Beta shows when the beta tag is forced or beta mode has not yet expired, and never
            // under hosted restrictions; for example, beta mode with an expiration later than now
            // and no restrictions gives true.
            ProductNameAndVersion.IsBeta = (Licensing.DisplayBetaModeTag || (Licensing.BetaMode && Licensing.BetaExpiration >= DateTime.Now)) && GlobalSettings.WebConfigOption_HostedServiceRestrictions == false;
        }

        /// <summary>
        /// Decides whether the background threads start now, after a database upgrade, or not at
        /// all.
        /// </summary>
        private void CheckDatabaseAndStartThreads()
        {
            try
            {
                DeveloperLog.Append(DeveloperLog.Key.AppStartRefactoring, "CheckDatabaseAndStartThreads, DB String - " + DataLayerGenerator_Settings.DBSTRING);

                // An upgrade is deferred to the upgrade thread only when a connection string
                // exists, an upgrade is needed and the current minor version is not 0; otherwise,
                // with a connection string, threads start immediately.
                if (!String.IsNullOrEmpty(DataLayerGenerator_Settings.DBSTRING) && DatabaseUpgrade.NeedsUpgrade && DatabaseUpgrade.CurrentDBVersion.Minor != 0)
                {
                    DeveloperLog.Append(DeveloperLog.Key.AppStartRefactoring, " - IsUpgrading = true");
                    IsUpgrading = true;

                    // Wait until the upgrade is complete.. to start the threads, etc.
                    DatabaseUpgradeThread.Current.OnUpgradeComplete += new DatabaseUpgradeThread.UpgradeCompleteHandler(StartThreads);
                    // StartThreads is subscribed before Start so the completion event cannot be
                    // missed.
                    DatabaseUpgradeThread.Current.Start();
                }
                else if (!String.IsNullOrEmpty(DataLayerGenerator_Settings.DBSTRING))
                {
                    // Start the threads, etc.
                    StartThreads();
                }
                else
                {
                    // Without a connection string no threads are started at all.
                    DeveloperLog.Append(DeveloperLog.Key.AppStartRefactoring, " - no connection string");
                    // Settings hadn't been loaded from web configuration, so I doubt its working.
                }
            }
            catch (Exception ex)
            {
                // Errors are reported and swallowed so StartupRoutine can still finish.
                ProblemHandler.ReportProblem(ex, "problem in StartThreads", true, false);
            }
        }

        /// <summary>
        /// Reached either directly from CheckDatabaseAndStartThreads or from the upgrade-complete
        /// event; it clears IsUpgrading first, which stops the page redirect in
        /// Application_BeginRequest.
        /// </summary>
        public static void StartThreads()
        {
            DeveloperLog.Append(DeveloperLog.Key.AppStartRefactoring, "Global.StartThreads called");
            IsUpgrading = false;

            // Only the first caller passes; later calls return without starting anything.
            lock (ThreadsStartedLocker)
            {
                if (ThreadsStarted)
                {
                    return;
                }
                ThreadsStarted = true;
            }

            BrandCache.Clear();

            // Each thread or process below can be turned off by its own Thread_ app setting; all
            // default to enabled.
            if (GlobalSettings.GetAppSetting("Thread_UserTrackingThread", true))
            {
                userTrackingThread = new UserTrackingItemThread();
                userTrackingThread.Start();
            }

            // Agent tracking threads should always run for Enterprise customers.
            if (GlobalSettings.GetAppSetting("Thread_AgentTrackingThread", true))
            {
                // Agent tracking runs only for enterprise, free or beta licenses.
                if (Licensing.IsEnterprise || Licensing.IsFreeVersion || Licensing.BetaMode)
                {
                    AgentTrackingThread.StartUpdateThread();
                }
            }

            if (GlobalSettings.GetAppSetting("Thread_CommonThread", true))
            {
                // Processes are added with the numbers passed to their constructors and run inside
                // the single common thread, which starts only after the list is filled.
                commonThread = new CommonThread();

                if (GlobalSettings.GetAppSetting("Thread_CleanerProcess", true))
                    commonThread.Processes.Add(new CleanerProcess(1000));

                if (GlobalSettings.GetAppSetting("Thread_TicketWatcherProcess", true))
                    commonThread.Processes.Add(new TicketWatcherProcess(5000));

                if (GlobalSettings.GetAppSetting("Thread_EventProcess", true))
                    commonThread.Processes.Add(new EventProcess(1000 * 10));

                if (GlobalSettings.GetAppSetting("Thread_AutoLogoutProcess", true))
                    commonThread.Processes.Add(new AutoLogoutProcess(1000 * 60));

                if (GlobalSettings.GetAppSetting("Thread_ReportingProcess", true))
                    commonThread.Processes.Add(new ReportingProcess(1000 * 60));

                if (GlobalSettings.GetAppSetting("Thread_ChannelCleanupProcess", true))
                    commonThread.Processes.Add(new ChannelCleanupProcess(1000 * 180));

                if (GlobalSettings.GetAppSetting("Thread_LicenseCheckerProcess", true))
                {
                    // Its LicenseChanged event recomputes the product name and beta flag through
                    // SetApplicationName.
                    var licenseProcess = new LicenseCheckerProcess(1000 * 60 * 5);
                    licenseProcess.LicenseChanged += new LicenseCheckerProcess.LicenseChangedDelegate(SetApplicationName);
                    commonThread.Processes.Add(licenseProcess);
                }

                commonThread.Start();
            }

            if (GlobalSettings.GetAppSetting("Thread_PopDownloadThread", true))
            {
                PopDownloadThread mailRetriever = new PopDownloadThread(15);
                mailRetriever.Start();
            }

            // Database settings load before file settings, so for a value present in both, the
            // file's copy is applied last.
            if (!string.IsNullOrEmpty(DataLayerGenerator_Settings.DBSTRING))
            {
                Settings.Load(GlobalSettings.SettingsLocation.Database);
                Settings.Load(GlobalSettings.SettingsLocation.File);

                // Ensure a channel and admin user are setup
                DatabaseUpgrade.EnsureCommonObjectsLoaded(Settings.AdminUserName, Settings.AdminPassword);

                // The default brand's related URLs are set once; the flag saved to the database
                // keeps this from repeating on later starts.
                if (!Settings.DB_DefaultBrandEntitySet)
                {
                    string aliasUrlAppPath = "/";
                    // Three lines joined with CRLF: the absolute HTTP path, "/", and the logo
                    // hyperlink option.
                    string relatedUrls = GlobalSettings.Settings.HttpAbsolutePath + "\r\n" + aliasUrlAppPath + "\r\n" + GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Options, GlobalSettingEntity.Settings.LogoHyperlink);
                    BrandEntity.EnsureDefaultHasRelatedURLS(relatedUrls);

                    Settings.DB_DefaultBrandEntitySet = true;
                    Settings.Save(GlobalSettings.SettingsLocation.Database);
                }
            }

            BridaNix.HelperClasses.Caching.SearchTokenCache.EnsureLoaded();

            // Load the search engine for normal usage (not for sites we are installing)
            if (GlobalSettings.GetAppSetting("Thread_KBArticleIndexer", true))
            {
                // The KB indexer is also kept in kbArticleIndexer so TriggerKBArticleIndexer can
                // reach it.
                kbArticleIndexer = new BridaNix.HelperClasses.Indexing.KBArticleIndexer { };
                // The engine starts with the KB indexer and then receives ticket, chat, ticket
                // comment and chat comment indexers before Start.
                indexEngine = new EvbeDex.Indexing.Engine(new EvbeDex.Indexing.IIndexer[1] { kbArticleIndexer });
                indexEngine.Indexers.Add(new BridaNix.HelperClasses.Indexing.TicketIndexer());
                indexEngine.Indexers.Add(new BridaNix.HelperClasses.Indexing.ChatIndexer());
                indexEngine.Indexers.Add(new BridaNix.HelperClasses.Indexing.TicketCommentIndexer());
                indexEngine.Indexers.Add(new BridaNix.HelperClasses.Indexing.ChatCommentIndexer());
                // A full update recalculates ticket index statistics; indexing errors are reported
                // as problems.
                indexEngine.AllRecordsUpdated += indexEngine_AllRecordsUpdated;
                indexEngine.IndexingError += indexEngine_IndexingError;
                indexEngine.Start();
            }

            if (GlobalSettings.GetAppSetting("Thread_EmlFileImportThread", true))
            {
                ticketCreator = new EmlFileImportThread();
                ticketCreator.Start();
            }

            if (GlobalSettings.GetAppSetting("Thread_SmtpDeliveryThread", true))
            {
                mailDelivery = new SmtpDeliveryThread();
                mailDelivery.Start();
            }
            // The chat thread is started through ChatManager rather than through a field on this
            // class.
            if (GlobalSettings.GetAppSetting("Thread_ChatThread", true))
                BridaNix.HelperClasses.Chat.ChatManager.StartChatThread();
        }

        /// <summary>
        /// Sets the current suspend date time to None so that the KBArticleIndexer can continue
        /// indexing other KB Articles.
        /// </summary>
        /// <remarks>This is useful when Upvoting and commenting on KB Articles, so that we can re-index that KB Article</remarks>
        public static void TriggerKBArticleIndexer()
        {
            // This does nothing when the Thread_KBArticleIndexer setting disabled
            // indexing or threads have not started yet.
            var indexer = kbArticleIndexer;
            // The static is read once into a local so the null check and the assignment use the
            // same instance.
            if (indexer != null)
                indexer.SuspendUntilUTC = null;
        }

        /// <summary>
        /// Null until StartThreads builds the index engine.
        /// </summary>
        static BridaNix.HelperClasses.Indexing.KBArticleIndexer kbArticleIndexer;

        private static void indexEngine_IndexingError(string message)
        {
            ProblemHandler.ReportProblem("Indexing error: " + message, true, false);
        }

        private static void indexEngine_AllRecordsUpdated(object sender, EventArgs e)
        {
            BridaNix.HelperClasses.Indexing.TicketIndexer.CalculateStats();
        }

        /// <summary>
        /// Appends each activation message to a per-day file named year.month.day-Activation.log in
        /// the site's log directory.
        /// </summary>
        public static void ActivationLogger(string operationLog)
        {
            try
            {
                string filename = string.Format("{0:yyyy.MM.dd}-Activation.log", DateTime.Now);
                // Each entry is the local time as HH:mm:ss, the trimmed message and a blank line;
                // any write error is swallowed.
                File.AppendAllText(Path.Combine(GlobalSettings.DynamicSiteInfo.LogDirectory, filename), string.Format("{0:HH}:{0:mm}:{0:ss} {1}\r\n\r\n", DateTime.Now, operationLog.Trim()));
            }
            catch { }
        }

        protected void Session_Start(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs for every request: path check, upgrade redirect, culture setup and, until done, the
        /// startup routine.
        /// </summary>
        protected void Application_BeginRequest(object sender, System.EventArgs e)
        {
            // A backslash in the path, or a physical path that changes when normalized (for
            // example one holding ".." segments), gets a 404.
            if (Request.Path.IndexOf('\\') >= 0 || Path.GetFullPath(Request.PhysicalPath) != Request.PhysicalPath)
            {
                throw new HttpException(404, "not found");
            }

            // During an upgrade every .aspx request except the upgrading page is redirected there,
            // with the original path passed URL-encoded in dest; the true argument ends the
            // current response.
            if (!IsWizard && IsUpgrading && Request.Path.IndexOfInvariant(".aspx") != -1 && Request.Path.IndexOfInvariant("upgrading.aspx") == -1)
            {
                // Prevent users from getting to anything during an upgrade
                Response.Redirect("~/Upgrading.aspx?dest=" + HttpUtility.UrlEncode(Request.Path), true);
            }

            // ".as" matches .aspx, .asmx, .ashx and similar extensions, so only those requests
            // create the web paths and set the thread cultures.
            if (Request.Path.IndexOfInvariant(".as") != -1)
            {
                WebPath.EnsureAllCreated();
                SetLanguage();
            }

            // Culture setup above runs before startup, so the very first request sets its language
            // before StartupRoutine executes.
            if (!StartupRoutineCompleted)
                this.StartupRoutine();
        }

        /// <summary>
        /// Records and reports unhandled request errors, swallowing any error raised while doing
        /// so.
        /// </summary>
        protected void Application_Error(object sender, EventArgs e)
        {
            // Only one level is unwrapped: the inner exception when present, otherwise the error
            // itself.
            if (Server == null)
                return;

            //Gets deepest exception to help in finding the problem
            Exception exceptionToHandle = Server.GetLastError().InnerException ?? Server.GetLastError();

            try
            {
                if (exceptionToHandle != null && Request.Url != null && Request.Url.AbsolutePath != null)
                {
                    // The exception is stored in application state under "LastError" plus the
                    // upper-cased path, for example "LastError/TICKETS/FRMTICKETS.ASPX".
                    Application["LastError" + Request.Url.AbsolutePath.ToUpperInvariant()] = exceptionToHandle;
                }
            }
            catch
            {
                // Suppress because this might be called during other error
            }

            try
            {
                // The following shouldn't create problem events under normal conditions in the code base
                if (exceptionToHandle != null
                    && !exceptionToHandle.Message.Contains("get_aspx_ver.aspx")
                    && exceptionToHandle.Message.IndexOfInvariant("The client disconnected") == -1
                    && exceptionToHandle.Message.IndexOfInvariant("Invalid viewstate") == -1)
                {
                    // Errors whose message contains get_aspx_ver.aspx, a client disconnect or
                    // invalid viewstate are not reported.
                    string url = "";
                    string referrer = "";
                    string userAgent = "";

                    if (HttpContext.Current != null && HttpContext.Current.Request != null)
                    {
                        url = HttpContext.Current.Request.Url.ToString();
                        referrer = HttpContext.Current.Request.UrlReferrer != null ? HttpContext.Current.Request.UrlReferrer.ToString() : "";
                        userAgent = HttpContext.Current.Request.UserAgent;
                    }

                    if (!string.IsNullOrEmpty(url) || !string.IsNullOrEmpty(referrer))
                    {
                        // URL, referrer and user agent are included when either the URL or the
                        // referrer is known; otherwise a generic message is used.
                        string message = String.Format("Unhandled error occurred in page [{0}]\r\n - Referrer: [{1}]\r\n - User Agent: [{2}]", url ?? "", referrer ?? "", userAgent ?? "");

                        ProblemHandler.ReportProblem(exceptionToHandle, message, true, false);
                    }
                    else
                    {
                        ProblemHandler.ReportProblem(exceptionToHandle, "Unhandled error occurred.", true, false);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Also reachable through ShutdownHandler via ApplicationShutdown.
        /// </summary>
        protected void Application_End(object sender, EventArgs e)
        {
            ApplicationShutdown();
        }

        /// <summary>
        /// Stops the background threads; run on application end and when the host stops the
        /// application (ShutdownHandler).
        /// </summary>
        public static void ApplicationShutdown()
        {
            // Each thread is stopped only if its reference was set, so disabled or never-started
            // threads are skipped.
            if (commonThread != null) { commonThread.Stop(); }
            if (userTrackingThread != null) { userTrackingThread.Stop(); }
            if (ticketCreator != null) { ticketCreator.Stop(); }
            if (mailDelivery != null) { mailDelivery.Stop(); }
            if (indexEngine != null) { indexEngine.Stop(); }
            BridaNix.HelperClasses.Chat.ChatManager.StopChatThread();
        }

        /// <summary>
        /// Rebuilds the whole navigation table from TopNavigation.xml; it reads Settings, so it
        /// needs StartupRoutine to have assigned it.
        /// </summary>
        public static void LoadNavigation()
        {
            // Cleared first so a reload does not keep sections that were removed from the file.
            NavigationSection.Navigation.Clear();
            string path = WebPath.PhysicalAppPath + @"App_Data\Navigation\TopNavigation.xml";

            using (System.Xml.XmlReader xmlr = System.Xml.XmlReader.Create(path))
            {
                while (xmlr.Read())
                {
                    if (xmlr.NodeType == System.Xml.XmlNodeType.Element)
                    {
                        if (xmlr.Name == "Item")
                        {
                            // Missing attributes become empty strings, except userType, which
                            // defaults to "User" to match a value GetUserTypeName returns.
                            string title = xmlr["title"] ?? "";
                            string id = xmlr["id"] ?? "";
                            string userType = xmlr["userType"] ?? "User";
                            string sidebars = xmlr["sidebars"] ?? "";
                            string requires = xmlr["requires"] ?? "";
                            string defaultFor = xmlr["defaultFor"] ?? "";

                            // Sidebar names are removed by exact text including a leading comma;
                            // for example "Tickets.ascx,SurveyPanel.ascx" becomes "Tickets.ascx",
                            // while a name placed first in the list is not matched.
                            if (!CustomPage.HasEnterpriseFunctionality)
                            {
                                sidebars = sidebars.Replace(",SurveyPanel.ascx", string.Empty)
                                                   .Replace(",ManageInstantMessenger.ascx,ManageAgentChats.ascx", string.Empty)
                                                   .Replace(",AgentChats.ascx", string.Empty);
                            }
                            else
                            {
                                // With enterprise features, agent chat sidebars are dropped when
                                // agent chat rooms are off and the messenger sidebar when the
                                // instant messenger is off.
                                if (!Settings.DB_EnableAgentChatRooms)
                                    sidebars = sidebars.Replace(",AgentChats.ascx", string.Empty).Replace(",ManageAgentChats.ascx", string.Empty);
                                if (!Settings.DB_EnableAgentInstantMessenger)
                                    sidebars = sidebars.Replace(",ManageInstantMessenger.ascx", string.Empty);
                            }

                            NavigationSection ns = new NavigationSection(title, id, userType, "", sidebars);

                            // An empty requires attribute splits into one empty string, which
                            // matches no requirement and so always passes.
                            ns.Requirements = requires.Split(',');
                            ns.CheckRequirements += ns_CheckRequirements;
                            ns.DefaultForRole = defaultFor;

                            // Items are keyed by lower-cased id, so a later item with the same id
                            // replaces the earlier one.
                            NavigationSection.Navigation[id.ToLowerInvariant()] = ns;
                        }
                        else if (xmlr.Name == "Splitter")
                        {
                            string requires = xmlr["requires"] ?? "";

                            NavigationSection ns = new NavigationSection(true, "User");
                            ns.Requirements = requires.Split(',');
                            ns.CheckRequirements += ns_CheckRequirements;

                            // Each splitter gets a fresh GUID key so every splitter in the file is
                            // kept.
                            NavigationSection.Navigation["Splitter" + Guid.NewGuid().ToString("n")] = ns;
                        }
                    }
                }

                xmlr.Close();
            }
        }

        /// <summary>
        /// Returns true only when every listed requirement passes; names it does not recognise are
        /// ignored, and an empty array passes.
        /// </summary>
        private static bool ns_CheckRequirements(string[] requirements)
        {
            foreach (var requirement in requirements)
            {
                switch (requirement)
                {
                    // "db" fails when there is no connection string or the database still needs an
                    // upgrade.
                    case "db":
                        if (string.IsNullOrEmpty(Settings.ConnectionString) || DatabaseUpgrade.NeedsUpgrade)
                            return false;
                        break;

                    case "sysadmin":
                        if (!UserHelper.ManagementUser.IsSysAdmin)
                            return false;
                        break;

                    case "agent":
                        if (!UserHelper.ManagementUser.IsAgent)
                            return false;
                        break;

                    case "reports":
                        if (!UserHelper.ManagementUser.HasOneOrMoreReport())
                            return false;
                        break;

                    case "managearea":
                        if (!UserHelper.ManagementUser.CanSeeManageArea())
                            return false;
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Get the current user type name for navigation that this user should see
        /// </summary>
        /// <remarks>This is meant to be pluggable to any organization type of structure</remarks>
        /// <returns></returns>
        public string GetUserTypeName()
        {
            // A sysadmin who is also an agent gets "AdminUser", a sysadmin alone gets "Admin", and
            // everyone else gets "User".
            if (UserHelper.ManagementUser.IsSysAdmin && UserHelper.ManagementUser.IsAgent)
                return "AdminUser";
            if (UserHelper.ManagementUser.IsSysAdmin)
                return "Admin";

            return "User";
        }

        /// <summary>
        /// Refresh application friendly name
        /// </summary>
        public static void RefreshApplicationFriendlyName()
        {
            CustomPage.ApplicationFriendlyName = GetAppNameResource();
        }

        /// <summary>
        /// Get the application name resource based on the license
        /// </summary>
        public static string GetAppNameResource()
        {
            // Without an activated license, and for any functionality key other than ENT or PRO,
            // the free edition resource id is returned.
            if (Licensing.IsLicenseActivated == false)
                return "@BridaNix_Free_Edition";

            // The edition is read from the functionality key of the current activation key.
            EvbeDex.Licensing.License license = new EvbeDex.Licensing.License(Licensing.CurrentActivationKey);
            if (license.FunctionalityKey == "ENT")
                return "@BridaNix_Enterprise_Edition";
            if (license.FunctionalityKey == "PRO")
                return "@BridaNix_Professional_Edition";

            return "@BridaNix_Free_Edition";
        }

        /// <summary>
        /// Returns a specific culture for the name, for example "en" giving en-US.
        /// </summary>
        protected static CultureInfo GetSpecificCulture(string lang)
        {
            try
            {
                return CultureInfo.CreateSpecificCulture(lang);
            }
            catch (ArgumentException)
            {
                // Names that CreateSpecificCulture rejects are tried as a plain culture; if that
                // also fails, the exception reaches the caller.
                return new CultureInfo(lang);
            }
        }

        /// <summary>
        /// Sets both thread cultures from the current translation: formatting from UICultureName
        /// and resource lookup from LanguageCode.
        /// </summary>
        public static void SetLanguage()
        {
            Translation array = Translation.CurrentTranslation;
            string languageCode = array.LanguageCode;
            // Stores "false" in the thread's "resourcetest" named data slot for this request
            // thread.
            System.Threading.Thread.SetData(System.Threading.Thread.GetNamedDataSlot("resourcetest"), "false");
            try
            {
                // A failure leaves the thread's current formatting culture unchanged.
                System.Threading.Thread.CurrentThread.CurrentCulture = GetSpecificCulture(array.UICultureName);
            }
            catch
            {
                // Ignore formatting errors.
            }
            try
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = GetSpecificCulture(languageCode);
            }
            catch
            {
                try
                {
                    // Fallback uses only the part before the first hyphen, for example "pt-XX"
                    // becomes "pt"; if that also fails, the UI culture is left unchanged.
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(languageCode.Split('-')[0]);
                }
                catch
                {

                }
            }
        }
        #endregion
    }
}
