/*
 * Runs the web setup wizard that collects database connection settings and then upgrades the
 * database, showing progress while the upgrade runs. Page_Load sends a configured, current system
 * straight to the root page and starts the upgrade when a connection string exists but the schema
 * is behind. Otherwise the save button tests and saves the settings before starting it.
 * StartUpdate launches the shared DatabaseUpgradeThread.Current and switches to the progress view.
 * From then on, each UpdateTimer1 tick reads that thread's status, percentage and error until the
 * database is current. At that point the caches are flushed, global settings are reloaded and the
 * user is redirected.
 */
#region

using System;
using System.Threading;
using System.Web;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Threads;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.UserControls.Common;
using Page = System.Web.UI.Page;
using WizardStrings = BridaNix.Data.Strings.Settings.frmDatabaseWizard;

#endregion

namespace BridaNix.MRS.Settings {
    public class frmDatabaseWizard : CustomPage {
        protected ButtonBarIcon HelpIcon;
        protected System.Web.UI.WebControls.Literal OnlineHelpLinkLiteral;
        protected System.Web.UI.UpdatePanel UpdatePanel2;
        protected ButtonBarIcon SaveIcon;
        protected System.Web.UI.WebControls.Literal LeftTextLiteral;
        protected System.Web.UI.UpdatePanel UpanelDBSetup;
        protected Telerik.Web.UI.RadMultiPage MP1;
        protected Telerik.Web.UI.RadPageView PageViewDBSetup;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        protected EvbeDex.HyperControls.SettingsHeader SettingsHeader1;
        protected DatabaseSettingsControl DatabaseSettingsControl1;
        protected Telerik.Web.UI.RadPageView PageViewDBProgress;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer9;
        protected EvbeDex.HyperControls.SettingsHeader SettingsHeader9;
        protected EvbeDex.Web.Controls.ProgressBar ProgressBar1;
        protected System.Web.UI.WebControls.Literal PercentageDone;
        protected System.Web.UI.WebControls.Literal ProgressText;
        protected System.Web.UI.Timer UpdateTimer1;

        /// <summary>
        /// The answer the create-database prompt hands back to this page, serialized as JSON.
        /// </summary>
        public class PromptObject {
            public bool DoPrompt { get; set; }
            public bool ShowMsgOnError { get; set; }
        }

        /// <summary>
        /// True only when the schema needs an upgrade and no upgrade thread is running, so a
        /// running upgrade suppresses the wizard.
        /// </summary>
        public static bool ShouldShowDatabaseWizard {
            get { return !DatabaseUpToDate && !DatabaseIsUpgrading; }
        }

        public static bool DatabaseHasConnectionString {
            get { return DataLayerGenerator_Settings.DBSTRING.HasValue(); }
        }

        public static bool DatabaseUpToDate {
            get { return !DatabaseUpgrade.NeedsUpgrade; }
        }

        /// <summary>
        /// Reads the single shared upgrade thread, so the value reflects an upgrade started by any
        /// request, not just this page.
        /// </summary>
        public static bool DatabaseIsUpgrading {
            get { return DatabaseUpgradeThread.Current.Running; }
        }

        /// <summary>
        /// Runs before Page_Load, so the wizard render mode is already in place when LoadSettings
        /// and SetVisibilityOfItems run.
        /// </summary>
        protected override void OnInit(EventArgs e) {
            base.OnInit(e);

            //Set database setup page to wizard mode to hide certain settings
            DatabaseSettingsControl1.RenderMode = DatabaseSettingsControl.RenderType.Wizard;
        }

        protected void Page_Load(object sender, EventArgs e) {
            //System is setup so lets skip the setup window
            if (DatabaseHasConnectionString && DatabaseUpToDate) {
                // Passing true ends the response here, so nothing below runs for a configured,
                // current database.
                Response.Redirect("~/Root.aspx", true);
                return;
            }

            //database is already setup and ready to be updated so lets start the update
            if (DatabaseHasConnectionString && !DatabaseUpToDate) {
                // This runs on every request with a connection string and an outdated schema,
                // postbacks and timer ticks included.
                StartUpdate(sender, e);
            }

            // Skipped on postbacks, so values posted back from the settings control are not
            // replaced by LoadSettings.
            if (!IsPostBack) {
                DatabaseSettingsControl1.LoadSettings();
                DatabaseSettingsControl1.SetVisibilityOfItems();
                SetLeftText();
            }
        }

        protected void SaveIcon_Click(object sender, EventArgs e) {
            var errorMessage = string.Empty;
            // Settings are saved only after the connection test passes; on either failure the
            // message goes to ResultFailure and the setup view stays shown.
            if (!DatabaseSettingsControl1.Test(out errorMessage))
                ResultFailure = errorMessage;
            else if (!DatabaseSettingsControl1.SaveSettings(out errorMessage))
                ResultFailure = errorMessage;
            else {
                //Database settings saved so lets start the update
                StartUpdate(sender, e);
                return;
            }
        }

        private void StartUpdate(object sender, EventArgs e) {
            //Setup the global variables for startup in wizard mode
            Global.IsWizard = true;
            Global.IsUpgrading = true;
            // Removing before adding keeps a single StartThreads subscription on the shared thread
            // object even when StartUpdate runs again; removing a handler that is not attached
            // does nothing.
            DatabaseUpgradeThread.Current.OnUpgradeComplete -= Global.StartThreads;
            DatabaseUpgradeThread.Current.OnUpgradeComplete += Global.StartThreads;
            DatabaseUpgradeThread.Current.Start();

            //Hide the save button and show the progress
            SaveIcon.Visible = false;
            // Must be set before the tick below, because SetLeftText chooses its text from
            // SelectedIndex, and index 0 is the setup view.
            MP1.SelectedIndex = 1;
            // Gives the started thread 100 ms to report status before the tick fills the progress
            // view in this same response; the enabled timer then keeps polling.
            Thread.Sleep(100);
            UpdateTimer1_Tick(sender, e);
            UpdateTimer1.Enabled = true;
        }

        protected void UpdateTimer1_Tick(object sender, EventArgs e) {
            //On update timer tick the database is updated so stop the timer and redirect to root
            if (DatabaseUpToDate) {
                UpdateTimer1.Enabled = false;
                Global.IsWizard = false;
                FlushCaches();
                Response.Redirect("~/Root.aspx");
                return;
            }

            //if we are here we must still be updating so setup labels for progress display
            if (DatabaseIsUpgrading) {
                var realStepText = HtmlCurrentStepText();

                if (realStepText.HasValue())
                    ProgressText.Text = WizardStrings.CurrentlyExecuting + "<br/><br/>" + realStepText;
                ProgressBar1.Visible = true;
                ProgressBar1.Percentage = DatabaseUpgradeThread.Current.PercentageDone;
                // N0 drops decimals and adds group separators, so a percentage of 42 shows as "42%
                // Completed".
                PercentageDone.Text = string.Format("{0:N0}% Completed", ProgressBar1.Percentage);
                SetLeftText();
            }
                //We finished but had some errors.
            else if (DatabaseUpgradeThread.Current.LastError != null) {
                // Polling stops here because the thread has stopped with an error and further
                // ticks would show the same result.
                UpdateTimer1.Enabled = false;

                ProgressText.Text = WizardStrings.ErrorExecuting + "<br/><br/>" + HtmlCurrentStepText();
                ProgressBar1.Visible = false;
                ProgressBar1.Percentage = DatabaseUpgradeThread.Current.PercentageDone;
                PercentageDone.Text = "";
                SetLeftText();

                //Could not upgrade so report the error
                ResultFailure = DatabaseUpgradeThread.Current.LastError.Message;
            }
            else {
                // Not running and no error, yet the schema is not reported current; the status is
                // shown without the "currently executing" prefix and the timer keeps polling.
                var realStepText = HtmlCurrentStepText();

                if (realStepText.HasValue())
                    ProgressText.Text = realStepText;
                ProgressBar1.Visible = true;
                ProgressBar1.Percentage = DatabaseUpgradeThread.Current.PercentageDone;
                PercentageDone.Text = string.Format("{0:N0}% Completed", ProgressBar1.Percentage);
                SetLeftText();
            }
        }

        private static string HtmlCurrentStepText() {
            // Encoding must come before the replacements, or the inserted <br/> and &nbsp; markup
            // would itself be escaped. For example, "a\tb" becomes "a" plus five &nbsp; entities
            // plus "b".
            return HttpUtility.HtmlEncode(DatabaseUpgradeThread.Current.Status)
                              .Replace("\r\n", "<br/>")
                              .Replace(" ", "&nbsp;")
                              .Replace("\t", "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;");
        }

        /// <summary>
        /// Called on every tick as well as on first load, so the text, help link and help icon are
        /// refreshed each time the progress view changes.
        /// </summary>
        protected void SetLeftText() {
            var textMessage = MP1.SelectedIndex == 0
                ? WizardStrings.LeftText_PageViewDBSetup
                : WizardStrings.LeftText_PageViewDBProgress;
            // The chosen resource string receives the help URL as its {0} placeholder.
            LeftTextLiteral.Text = string.Format(textMessage, UrlFactory.GetHelpURL("Settings/frmDatabaseWizard"));
            OnlineHelpLinkLiteral.Text = string.Format("<a href='{0}' target='_blank'>{1}</a>",
                                                       UrlFactory.GetHelpURL("Settings/frmDatabaseWizard"),
                                                       WizardStrings.HelpLink);
            HelpIcon.ResourceIDGlobal = "@Help";
            HelpIcon.NavigateTarget = "_blank";
            HelpIcon.NavigateURL = UrlFactory.GetHelpURL("Settings/frmDatabaseWizard");
            HelpIcon.Visible = true;
        }

        /// <summary>
        /// Clears the cached lookup data and reloads the application name, navigation and settings,
        /// so values built before the upgrade are rebuilt from the upgraded database.
        /// </summary>
        protected void FlushCaches() {
            UserCache.Clear();
            DepartmentCache.Clear();
            GroupCache.Clear();
            UserInGroupCache.Clear();
            UserInRoleCache.Clear();
            TicketPriorityCache.Clear();
            TicketStatusCache.Clear();
            UserCache.Clear();
            KBArticleCache.Clear();
            NewsItemCache.Clear();
            BrandCache.Clear();

            Global.RefreshApplicationFriendlyName();
            Global.LoadNavigation();
            Global.SetApplicationName();
            // Settings are read from the database location, which the newly saved connection
            // settings now point at.
            Global.Settings.Load(GlobalSettings.SettingsLocation.Database);
        }
    }
}
