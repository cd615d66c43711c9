/*
 * Backs the Optimization settings page, which edits client callback intervals and lets an
 * administrator switch background threads on and off. Intervals are stored in milliseconds but
 * edited in whole seconds: Page_Load fills the boxes on the first request, and btnSave_Click
 * writes them back multiplied by 1000. The Threads tab is a grid of ThreadGridItem rows, one per
 * ThreadTypes value, whose properties read shared GlobalVariables flags and static process members
 * when the grid binds. Start and Stop cast the IDs of checked rows back to ThreadTypes and pass
 * each to ChangeThreadStatus, which sets that thread's Enabled flag. Both then call GenerateGrid
 * so the new state shows at once; Refresh and the grid's own regenerate event only rebuild the
 * grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;
using EvbeDex.Web.WebControls;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Email;
using BridaNix.HelperClasses.Indexing;
using BridaNix.HelperClasses.Search;
using BridaNix.HelperClasses.Threads;
using BridaNix.HelperClasses.Threads.Processes;
using BridaNix.HelperClasses.Tracking;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Common;

namespace BridaNix.MRS.Settings
{
    /// <summary>
    /// This is the page class for the Optimization settings page.
    /// -Make updates to the Page_Load method for default page generation actions.
    /// -Event handler methods can be found at the bottom of the page.
    /// -Page methods are above Page_Load.
    /// </summary>
    public class frmOptimization : CustomPage
    {
        #region Controls
        /// <summary>
        /// Context menu that Page_Load attaches to the thread grid, carrying the Stop and Refresh
        /// items.
        /// </summary>
        protected MenuContext contextMenu;
        protected MenuBar menuBarOptimization;
        protected EvbeDex.Web.WebControls.MenuItem btnSave;
        protected EvbeDex.Web.WebControls.MenuItem groupThreadButtons;
        protected EvbeDex.Web.WebControls.MenuItem btnStart;
        protected EvbeDex.Web.WebControls.MenuItem btnStop;
        protected EvbeDex.Web.WebControls.MenuItem btnRefresh;
        protected HyperTabStrip TabStrip1;
        protected HyperTabItem tabOptions;
        protected HyperTabItem tabThreads;
        protected HyperMultiPage MP1;
        protected HyperPageView pvOptions;
        protected SettingsContainer scOptions;
        /// <summary>
        /// The interval boxes show seconds, while the GlobalVariables values behind them are
        /// milliseconds, so loading divides by 1000 and saving multiplies by 1000.
        /// </summary>
        protected NumberSetting txtKeepAliveCallback;
        /// <summary>
        /// Holds both a number and a check box: the number is the portal chat script interval in
        /// seconds, and the check box maps to PortalChatScriptCallbackEnabled.
        /// </summary>
        protected NumberCheckBoxSetting txtPortalChatScriptCallback;
        protected NumberSetting txtLiveChatCallback;
        protected NumberSetting txtWhosOnCallback;
        protected HyperPageView pvThreads;
        protected WarningMessage wrnDoNotChange;
        protected System.Web.UI.UpdatePanel upThreads;
        /// <summary>
        /// Thread grid whose rows are ThreadGridItem objects; its first column is a check box keyed
        /// by each row's ID, which the Start and Stop handlers read back.
        /// </summary>
        protected HyperGrid hgThreads;
        #endregion // Controls

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public frmOptimization()
        {
        }
        #endregion // Constructors

        #region Enumerators
        /// <summary>
        /// The types of threads.
        /// NEVER CHANGE THE VALUES, they are stored as numbers in the grid.
        /// </summary>
        public enum ThreadTypes
        {
            /// <summary>
            /// The ticket watcher thread - Watches for new tickets
            /// </summary>
            TicketWatcher = 0,
            /// <summary>
            /// The call log watcher thread - Watches for received managed voicemail files
            /// </summary>
            CallLogWatcher = 1,
            /// <summary>
            /// The cleaner thread - Cleans attachments that are completed after a specific period
            /// </summary>
            Cleaner = 2,
            /// <summary>
            /// The task watcher thread - Watches for date specific tasks to become active
            /// </summary>
            TaskWatcher = 3,
            /// <summary>
            /// The channel cleanup thread - Closes expired chat channels
            /// </summary>
            ChatChannelCleanup = 4,
            /// <summary>
            /// The event processor thread - Processes events
            /// </summary>
            EventProcessing = 5,
            /// <summary>
            /// The email report thread - Emails reports to configured users
            /// </summary>
            EmailReport = 6,
            /// <summary>
            /// The auto logout thread - Logs out users that havent had recent WhosOnline checkins
            /// </summary>
            AutoLogout = 7,
            /// <summary>
            /// The user tracking thread - Tracks User chat connections for all agents
            /// </summary>
            UserTracking = 8,
            /// <summary>
            /// The agent tracking service - Tracks how long agents are logged in
            /// </summary>
            AgentTracking = 9,
            /// <summary>
            /// The pop download thread - Downloads new email from clients POP accounts
            /// </summary>
            PopDownload = 10,
            /// <summary>
            /// The smtp delivery thread - sends outbound messages to an SMTP server (usually localhost)
            /// </summary>
            SmtpDelivery = 11,
            /// <summary>
            /// The email import thread - Imports EML Messages within a folder (usually localhost)
            /// </summary>
            EmailImport = 12,
            /// <summary>
            /// The chat management thread - Manages chat communications
            /// </summary>
            ChatManager = 13,
            /// <summary>
            /// ResourceID:Optimization_thrIndexing
            /// </summary>
            Indexing = 14,
            /// <summary>
            /// ResourceID:Optimization_thrAutoPurgeDeleted
            /// </summary>
            AutoPurgeDeleted = 15
        }
        #endregion // Enumerators

        #region Page Functions

        /// <summary>
        /// This method enables or disables a background thread.
        /// </summary>
        /// <param name="thread">The thread that we are updating the status for.</param>
        /// <param name="newStatus">The status to set the thread to.</param>
        public void ChangeThreadStatus(ThreadTypes thread, bool newStatus)
        {
            // Only the Enabled flag of the chosen thread is written here; the matching Running
            // flag, which the grid reads through IsStopped, is left alone, so a stopped thread
            // that is started shows Starting until its Running flag turns true.
            switch (thread)
            {
                case ThreadTypes.AgentTracking:
                    GlobalVariables.Thread_AgentTrackingEnabled.Value = newStatus;
                    break;
                case ThreadTypes.AutoLogout:
                    GlobalVariables.Thread_AutoLogoutEnabled.Value = newStatus;
                    break;
                case ThreadTypes.CallLogWatcher:
                    GlobalVariables.Thread_CallLogWatcherEnabled.Value = newStatus;
                    break;
                case ThreadTypes.ChatChannelCleanup:
                    GlobalVariables.Thread_ChatChannelCleanupEnabled.Value = newStatus;
                    break;
                // ChatManager and Indexing write flags whose names differ from their type names
                // (Thread_ChatEnabled and Thread_IndexerEnabled).
                case ThreadTypes.ChatManager:
                    GlobalVariables.Thread_ChatEnabled.Value = newStatus;
                    break;
                case ThreadTypes.Cleaner:
                    GlobalVariables.Thread_CleanerEnabled.Value = newStatus;
                    break;
                case ThreadTypes.EmailImport:
                    GlobalVariables.Thread_EmailImportEnabled.Value = newStatus;
                    break;
                case ThreadTypes.EmailReport:
                    GlobalVariables.Thread_EmailReportEnabled.Value = newStatus;
                    break;
                case ThreadTypes.EventProcessing:
                    GlobalVariables.Thread_EventProcessingEnabled.Value = newStatus;
                    break;
                case ThreadTypes.Indexing:
                    GlobalVariables.Thread_IndexerEnabled.Value = newStatus;
                    break;
                case ThreadTypes.PopDownload:
                    GlobalVariables.Thread_PopDownloadEnabled.Value = newStatus;
                    break;
                case ThreadTypes.SmtpDelivery:
                    GlobalVariables.Thread_SmtpDeliveryEnabled.Value = newStatus;
                    break;
                case ThreadTypes.TaskWatcher:
                    GlobalVariables.Thread_TaskWatcherEnabled.Value = newStatus;
                    break;
                case ThreadTypes.TicketWatcher:
                    GlobalVariables.Thread_TicketWatcherEnabled.Value = newStatus;
                    break;
                case ThreadTypes.UserTracking:
                    GlobalVariables.Thread_UserTrackingEnabled.Value = newStatus;
                    break;
                case ThreadTypes.AutoPurgeDeleted:
                    GlobalVariables.Thread_AutoPurgeDeletedEnabled.Value = newStatus;
                    break;
                // Any value without a case, such as a posted integer that matches no ThreadTypes
                // member, leaves every flag unchanged.
                default:
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the thread grid from scratch. The columns are cleared and added again on each
        /// call, so repeated calls don't add them twice, and then a fresh set of ThreadGridItem
        /// rows is bound. Every handler that changes or refreshes thread state ends by calling it.
        /// </summary>
        public void GenerateGrid()
        {
            hgThreads.Columns.Clear();
            // The check box column is bound to ID, the integer value of the row's ThreadTypes;
            // CheckedRowIntegers in the Start and Stop handlers returns these values.
            hgThreads.Columns.Add(new HGCheckBoxColumn("ID"));
            // The {0} format places the StatusImage file name straight into the image column.
            hgThreads.Columns.Add(new HGImageColumn("StatusImage", "{0}") { CssClass="leftimage" });
            hgThreads.Columns.Add(new HGDataColumn("DisplayName", GlobalStrings.Name));
            hgThreads.Columns.Add(new HGDataColumn("Status", GlobalStrings.Status));
            // An empty Activity string shows as a dash. That covers AgentTracking, which has no
            // Activity case, and any row whose resource lookup returns empty.
            hgThreads.Columns.Add(new HGDataColumn("Activity", GlobalStrings.Activity) { DashOnEmpty=true });
            // Start times are held in UTC and shown in the management user's time zone as a short
            // date followed by a short time; a row with no start time supplies DateTime.MinValue.
            hgThreads.Columns.Add(new HGDateTimeColumn("DateStartedUTC", GlobalStrings.StartDate) { TimeZone=((UserBase)UserHelper.ManagementUser).TimeZone, DataFormatString = "{0:d} {0:t}" });
            // The fixed rows are listed alphabetically by enum name, not by enum value;
            // UserTracking is not among them.
            List<ThreadGridItem> items = new List<ThreadGridItem>(){
                new ThreadGridItem(ThreadTypes.AgentTracking),
                new ThreadGridItem(ThreadTypes.AutoLogout),
                new ThreadGridItem(ThreadTypes.AutoPurgeDeleted),
                new ThreadGridItem(ThreadTypes.CallLogWatcher),
                new ThreadGridItem(ThreadTypes.ChatChannelCleanup),
                new ThreadGridItem(ThreadTypes.ChatManager),
                new ThreadGridItem(ThreadTypes.Cleaner),
                new ThreadGridItem(ThreadTypes.EmailImport),
                new ThreadGridItem(ThreadTypes.EmailReport),
                new ThreadGridItem(ThreadTypes.EventProcessing),
                new ThreadGridItem(ThreadTypes.Indexing),
                new ThreadGridItem(ThreadTypes.PopDownload),
                new ThreadGridItem(ThreadTypes.SmtpDelivery),
                new ThreadGridItem(ThreadTypes.TaskWatcher),
                new ThreadGridItem(ThreadTypes.TicketWatcher)
            };

            // UserTracking gets a row only when Who's Online is enabled, so the grid has 16 rows
            // in that case and 15 otherwise.
            if (BridaNix.Data.GlobalVariables.WhosOnlineEnabled.Value)
                items.Add(new ThreadGridItem(ThreadTypes.UserTracking));

            // The Threads tab's count is taken from the list just built, so it matches the rows
            // bound below.
            tabThreads.Count = items.Count;

            // Binds the row objects; the column names above must match ThreadGridItem property
            // names.
            hgThreads.QuickBind(items);

        }

        /// <summary>
        /// One grid row per thread type. Each property is worked out on every read from Type and
        /// from shared GlobalVariables flags or static members of the process classes, so nothing
        /// is cached and the grid shows the values in effect when it binds.
        /// </summary>
        private class ThreadGridItem
        {
            public ThreadGridItem(ThreadTypes Type)
            {
                this.Type = Type;
            }

            public ThreadTypes Type { get; set; }
            /// <summary>
            /// Plain cast of the enum, e.g. Indexing gives 14; Start and Stop cast the checked
            /// value back to ThreadTypes, so this round trip depends on the numeric values staying
            /// as declared.
            /// </summary>
            public int ID { get { return (int)Type; } }
            public string DisplayName { 
                get
                {
                    // Maps the type to its localized thread name.
                    switch (Type)
                    {
                        case ThreadTypes.AgentTracking:
                            return GlobalStrings.AgentTrackingThread;
                        case ThreadTypes.AutoLogout:
                            return GlobalStrings.AutoLogoutThread;
                        case ThreadTypes.CallLogWatcher:
                            return GlobalStrings.CallLogWatcherThread;
                        case ThreadTypes.ChatChannelCleanup:
                            return GlobalStrings.ChatChannelCleanupThread;
                        case ThreadTypes.ChatManager:
                            return GlobalStrings.ChatManagerThread;
                        case ThreadTypes.Cleaner:
                            return GlobalStrings.CleanerThread;
                        case ThreadTypes.EmailImport:
                            return GlobalStrings.EmailImportThread;
                        case ThreadTypes.EmailReport:
                            return GlobalStrings.EmailReportThread;
                        case ThreadTypes.EventProcessing:
                            return GlobalStrings.EventProcessingThread;
                        case ThreadTypes.Indexing:
                            return GlobalStrings.IndexingThread;
                        case ThreadTypes.PopDownload:
                            return GlobalStrings.PopDownloadThread;
                        case ThreadTypes.SmtpDelivery:
                            return GlobalStrings.SmtpDeliveryThread;
                        case ThreadTypes.TaskWatcher:
                            return GlobalStrings.TaskWatcherThread;
                        case ThreadTypes.TicketWatcher:
                            return GlobalStrings.TicketWatcherThread;
                        case ThreadTypes.UserTracking:
                            return GlobalStrings.UserTrackingThread;
                        case ThreadTypes.AutoPurgeDeleted:
                            return GlobalStrings.AutoPurgeDeletedThread;
                    }
                    // Reached only for a value without a case above, which gets an empty name.
                    return "";
                }
            }

            public string Activity
            {
                get
                {
                    // Each process class exposes an ActivityResourceID. AgentTracking has no case,
                    // so its key stays empty and the property returns an empty string.
                    string key = "";
                    switch (Type)
                    {
                        case ThreadTypes.AutoLogout:
                            key = AutoLogoutProcess.ActivityResourceID;
                            break;
                        case ThreadTypes.CallLogWatcher:
                            key = CallLogWatcherProcess.ActivityResourceID;
                            break;
                        case ThreadTypes.ChatChannelCleanup:
                            key = ChannelCleanupProcess.ActivityResourceID;
                            break;
                        case ThreadTypes.ChatManager:
                            key = ChatManagementThread.ActivityResourceID;
                            break;
                        case ThreadTypes.Cleaner:
                            key = CleanerProcess.ActivityResourceID;
                            break;
                        case ThreadTypes.EmailImport:
                            key = EmlFileImportThread.ActivityResourceID;
                            break;
                        case ThreadTypes.EmailReport:
                            key = ReportingProcess.ActivityResourceID;
                            break;
                        case ThreadTypes.EventProcessing:
                            key = EventProcess.ActivityResourceID;
                            break;
                        case ThreadTypes.Indexing:
                            key = IndexerBase.ActivityResourceID;
                            break;
                        case ThreadTypes.PopDownload:
                            key = PopDownloadThread.ActivityResourceID;
                            break;
                        case ThreadTypes.SmtpDelivery:
                            key = SmtpDeliveryThread.ActivityResourceID;
                            break;
                        case ThreadTypes.TaskWatcher:
                            key = TaskWatcherProcess.ActivityResourceID;
                            break;
                        case ThreadTypes.TicketWatcher:
                            key = TicketWatcherProcess.ActivityResourceID;
                            break;
                        case ThreadTypes.UserTracking:
                            key = UserTrackingItemThread.ActivityResourceID;
                            break;
                        case ThreadTypes.AutoPurgeDeleted:
                            key = AutoPurgeDeletedThread.ActivityResourceID;
                            break;
                    }


                    // Stays empty when the key is empty, giving the dash in the Activity column.
                    string resource = "";
                    if (key.IsNullOrEmpty() == false)
                    {
                        // A key of the form Name:Arg is read as a resource name plus one argument.
                        // For Name:3, the resource string for Name is fetched and 3 is formatted
                        // into its {0} placeholder; both parts are trimmed again before use.
                        if (key.ContainsInvariant(":"))
                        {
                            var split = key.SplitAndTrim(StringSplitOptions.RemoveEmptyEntries, ':');
                            // Only exactly two non-empty parts are formatted. A key such as A:B:C
                            // splits into three parts, skips formatting and falls through to the
                            // plain lookup below.
                            if (split.Length == 2)
                                resource = string.Format(EvbeDex.Common.ResourceManager.GetGlobalResourceString(split[0].Trim()), split[1].Trim());
                        }
                        // Fallback used when the key has no colon, doesn't split into two parts,
                        // or formats to an empty string: the whole key is then looked up as a
                        // resource name.
                        if (resource.IsNullOrEmpty())
                            resource = EvbeDex.Common.ResourceManager.GetGlobalResourceString(key);
                    }
                    return resource;
                }
            }

            /// <summary>
            /// Start time in UTC, read from the static DateStartedUtc of the process class. Both a
            /// null value and the AgentTracking type, which has no case, give DateTime.MinValue.
            /// </summary>
            public DateTime DateStartedUTC
            {
                get {
                    switch (Type)
                    {
                        case ThreadTypes.AutoLogout:
                            return AutoLogoutProcess.DateStartedUtc ?? DateTime.MinValue;
                        case ThreadTypes.CallLogWatcher:
                            return CallLogWatcherProcess.DateStartedUtc ?? DateTime.MinValue;
                        case ThreadTypes.ChatChannelCleanup:
                            return ChannelCleanupProcess.DateStartedUtc ?? DateTime.MinValue;
                        case ThreadTypes.ChatManager:
                            return ChatManagementThread.DateStartedUtc ?? DateTime.MinValue;
                        case ThreadTypes.Cleaner:
                            return CleanerProcess.DateStartedUtc ?? DateTime.MinValue;
                        case ThreadTypes.EmailImport:
                            return EmlFileImportThread.DateStartedUtc ?? DateTime.MinValue;
                        case ThreadTypes.EmailReport:
                            return ReportingProcess.DateStartedUtc ?? DateTime.MinValue;
                        case ThreadTypes.EventProcessing:
                            return EventProcess.DateStartedUtc ?? DateTime.MinValue;
                        case ThreadTypes.Indexing:
                            return IndexerBase.DateStartedUTC ?? DateTime.MinValue;
                        case ThreadTypes.PopDownload:
                            return PopDownloadThread.DateStartedUtc ?? DateTime.MinValue;
                        case ThreadTypes.SmtpDelivery:
                            return SmtpDeliveryThread.DateStartedUtc ?? DateTime.MinValue;
                        case ThreadTypes.TaskWatcher:
                            return TaskWatcherProcess.DateStartedUtc ?? DateTime.MinValue;
                        case ThreadTypes.TicketWatcher:
                            return TicketWatcherProcess.DateStartedUtc ?? DateTime.MinValue;
                        case ThreadTypes.UserTracking:
                            return UserTrackingItemThread.DateStartedUtc ?? DateTime.MinValue;
                        case ThreadTypes.AutoPurgeDeleted:
                            return AutoPurgeDeletedThread.DateStartedUtc ?? DateTime.MinValue;
                    }
                    return DateTime.MinValue;
                }
            }

            /// <summary>
            /// Reads the Enabled flag that ChangeThreadStatus writes. AgentTracking is also gated
            /// by HasEnterpriseFunctionality, so without that the row reports disabled even when
            /// its flag is set.
            /// </summary>
            public bool IsEnabled
            {
                get {
                    switch (Type)
                    {
                        case ThreadTypes.AgentTracking:
                            return GlobalVariables.Thread_AgentTrackingEnabled.Value && HasEnterpriseFunctionality;
                        case ThreadTypes.AutoLogout:
                            return GlobalVariables.Thread_AutoLogoutEnabled.Value;
                        case ThreadTypes.CallLogWatcher:
                            return GlobalVariables.Thread_CallLogWatcherEnabled.Value;
                        case ThreadTypes.ChatChannelCleanup:
                            return GlobalVariables.Thread_ChatChannelCleanupEnabled.Value;
                        case ThreadTypes.ChatManager:
                            return GlobalVariables.Thread_ChatEnabled.Value;
                        case ThreadTypes.Cleaner:
                            return GlobalVariables.Thread_CleanerEnabled.Value;
                        case ThreadTypes.EmailImport:
                            return GlobalVariables.Thread_EmailImportEnabled.Value;
                        case ThreadTypes.EmailReport:
                            return GlobalVariables.Thread_EmailReportEnabled.Value;
                        case ThreadTypes.EventProcessing:
                            return GlobalVariables.Thread_EventProcessingEnabled.Value;
                        case ThreadTypes.Indexing:
                            return GlobalVariables.Thread_IndexerEnabled.Value;
                        case ThreadTypes.PopDownload:
                            return GlobalVariables.Thread_PopDownloadEnabled.Value;
                        case ThreadTypes.SmtpDelivery:
                            return GlobalVariables.Thread_SmtpDeliveryEnabled.Value;
                        case ThreadTypes.TaskWatcher:
                            return GlobalVariables.Thread_TaskWatcherEnabled.Value;
                        case ThreadTypes.TicketWatcher:
                            return GlobalVariables.Thread_TicketWatcherEnabled.Value;
                        case ThreadTypes.UserTracking:
                            return GlobalVariables.Thread_UserTrackingEnabled.Value;
                        case ThreadTypes.AutoPurgeDeleted:
                            return GlobalVariables.Thread_AutoPurgeDeletedEnabled.Value;
                    }
                    // Reached only for a value without a case, which is treated as disabled.
                    return false;
                }
            }

            /// <summary>
            /// True when the thread's Running flag is false. The Running flag is separate from the
            /// Enabled flag, and this page only reads it.
            /// </summary>
            public bool IsStopped
            {
                get {
                    switch (Type)
                    {
                        case ThreadTypes.AgentTracking:
                            return !GlobalVariables.Thread_AgentTrackingRunning.Value;
                        case ThreadTypes.AutoLogout:
                            return !GlobalVariables.Thread_AutoLogoutRunning.Value;
                        case ThreadTypes.CallLogWatcher:
                            return !GlobalVariables.Thread_CallLogWatcherRunning.Value;
                        case ThreadTypes.ChatChannelCleanup:
                            return !GlobalVariables.Thread_ChatChannelCleanupRunning.Value;
                        case ThreadTypes.ChatManager:
                            return !GlobalVariables.Thread_ChatRunning.Value;
                        case ThreadTypes.Cleaner:
                            return !GlobalVariables.Thread_CleanerRunning.Value;
                        case ThreadTypes.EmailImport:
                            return !GlobalVariables.Thread_EmailImportRunning.Value;
                        case ThreadTypes.EmailReport:
                            return !GlobalVariables.Thread_EmailReportRunning.Value;
                        case ThreadTypes.EventProcessing:
                            return !GlobalVariables.Thread_EventProcessingRunning.Value;
                        case ThreadTypes.Indexing:
                            return !GlobalVariables.Thread_IndexerRunning.Value;
                        case ThreadTypes.PopDownload:
                            return !GlobalVariables.Thread_PopDownloadRunning.Value;
                        case ThreadTypes.SmtpDelivery:
                            return !GlobalVariables.Thread_SmtpDeliveryRunning.Value;
                        case ThreadTypes.TaskWatcher:
                            return !GlobalVariables.Thread_TaskWatcherRunning.Value;
                        case ThreadTypes.TicketWatcher:
                            return !GlobalVariables.Thread_TicketWatcherRunning.Value;
                        case ThreadTypes.UserTracking:
                            return !GlobalVariables.Thread_UserTrackingRunning.Value;
                        case ThreadTypes.AutoPurgeDeleted:
                            return !GlobalVariables.Thread_AutoPurgeDeletedRunning.Value;
                    }
                    return false;
                }
            }

            /// <summary>
            /// The icon depends only on the Running flag, not on whether the thread is enabled.
            /// </summary>
            public string StatusImage
            {
                get {
                    if (IsStopped)
                        return "AgentStatusInactive.gif";
                    else
                        return "AgentStatusActiveAll.gif";
                }
            }

            /// <summary>
            /// Combines the two flags. Enabled and not running gives Starting; enabled and running
            /// gives Active; disabled and not running gives Inactive; disabled but still running
            /// gives Stopping. For example, Stop on a running thread clears its Enabled flag, so
            /// the row shows Stopping until its Running flag goes false.
            /// </summary>
            public string Status
            {
                get {
                    if (IsEnabled)
                        if (IsStopped)
                            return GlobalStrings.Starting;
                        else
                            return GlobalStrings.Active;
                    else
                        if (IsStopped)
                            return GlobalStrings.Inactive;
                        else
                            return GlobalStrings.Stopping;
                }
            }
        }

        #endregion//Page Functions
        #region Event Handlers

        protected override void OnInit(EventArgs e)
        {
            // Wire up control events
            btnSave.Click += new EventHandler(btnSave_Click);
            // Start and Stop both act on the checked grid rows, while Refresh and the grid's
            // RegenerateGrid event only rebuild the grid.
            btnStart.Click += new EventHandler(btnStart_Click);
            btnStop.Click += new EventHandler(btnStop_Click);
            btnRefresh.Click += new EventHandler(btnRefresh_Click);
            hgThreads.RegenerateGrid += new HyperGrid.RegenerateGridEventHandler(hgThreads_RegenerateGrid);

            // The base OnInit must be called
            base.OnInit(e);
        }
        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Set on every request, postback or not, together with the page title.
            TabStrip1.Options.TabChanged = "TabChanged";
            this.Title = GlobalStrings.Optimization;

            // Inner page load code
            if (!IsPostBack)
            {
                // Stored milliseconds are shown as seconds; for example, a stored 30000 shows as
                // 30.
                txtKeepAliveCallback.Text = (GlobalVariables.KeepAliveCallbackIntervalMS.Value / 1000).ToString();
                txtLiveChatCallback.Text = (GlobalVariables.LiveChatCallbackIntervalMS.Value / 1000).ToString();
                txtPortalChatScriptCallback.Text = (GlobalVariables.PortalChatScriptCallbackIntervalMS.Value / 1000).ToString();
                // The check box half of the combined setting shows whether the portal chat script
                // callback is enabled.
                txtPortalChatScriptCallback.Checked = GlobalVariables.PortalChatScriptCallbackEnabled.Value;
                txtWhosOnCallback.Text = (GlobalVariables.WhosOnlineCallbackIntervalMS.Value / 1000).ToString();

                // The grid is generated here only on the first request; on postbacks the button
                // handlers and the grid's RegenerateGrid event call GenerateGrid instead.
                GenerateGrid();
            }

            // Runs on every request, so the context menu is set up for the grid on postbacks as
            // well as on the first load.
            contextMenu.CreateContext(hgThreads, btnStop, btnRefresh);
        }

        /// <summary>
        /// Handler method for the save button click event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            // Check for valid settings
            if (!ValidateSettings())
                return;

            // Handle the posted form
            GlobalVariables.KeepAliveCallbackIntervalMS.Value = txtKeepAliveCallback.IntegerValue.GetValueOrDefault() * 1000;
            // Seconds entered are stored as milliseconds, e.g. 30 saves 30000; a box with no
            // integer value saves 0.
            GlobalVariables.LiveChatCallbackIntervalMS.Value = txtLiveChatCallback.IntegerValue.GetValueOrDefault() * 1000;
            GlobalVariables.PortalChatScriptCallbackIntervalMS.Value = txtPortalChatScriptCallback.IntegerValue.GetValueOrDefault() * 1000;
            // The check box is saved on its own, independent of the interval number beside it.
            GlobalVariables.PortalChatScriptCallbackEnabled.Value = txtPortalChatScriptCallback.Checked;
            GlobalVariables.WhosOnlineCallbackIntervalMS.Value = txtWhosOnCallback.IntegerValue.GetValueOrDefault() * 1000;

            // The success message is set only after all five values are written; a failed
            // ValidateSettings returns earlier and saves nothing.
            ResultSuccess = GlobalStrings.SettingsSaved;

            // Rebuilds the thread grid after a save so it reflects the current thread state.
            GenerateGrid();
        }

        /// <summary>
        /// Raised by the grid when it asks to be rebuilt; it regenerates from the current flags.
        /// </summary>
        protected void hgThreads_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }

        /// <summary>
        /// Rebuilds the grid without changing any flag, so Running flags that changed since the
        /// last bind show up.
        /// </summary>
        protected void btnRefresh_Click(object sender, EventArgs e)
        {
            GenerateGrid();
        }

        protected void btnStart_Click(object sender, EventArgs e)
        {
            // CheckedRowIntegers holds the ID values of the checked rows; each is cast back to
            // ThreadTypes and enabled. With nothing checked the loop does nothing and the grid is
            // only rebuilt.
            foreach (int checkedId in this.hgThreads.CheckedRowIntegers)
                ChangeThreadStatus((ThreadTypes)checkedId, true);

            GenerateGrid();
        }

        protected void btnStop_Click(object sender, EventArgs e)
        {
            // Works like Start but clears the Enabled flag; a running thread then shows Stopping
            // until its Running flag goes false.
            foreach (int checkedId in this.hgThreads.CheckedRowIntegers)
                ChangeThreadStatus((ThreadTypes)checkedId, false);

            // Regenerated so the new status text appears in the same response.
            GenerateGrid();
        }
        #endregion //Event Handlers
    }
}
