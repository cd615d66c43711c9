using System;
using System.Web.UI.WebControls;

using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using EvbeDex.HyperControls;

namespace BridaNix.MRS.Settings
{
    /// <summary>
    /// Allows global settings regarding email servers and settings
    /// </summary>
    public partial class frmEmailSettings : CustomPage
    {
        /// <summary>
        /// Indicates which tab the data in an SmtpForm control is coming from
        /// </summary>
        public enum ConvertType
        {
            /// <summary>
            /// Admin Email tab
            /// </summary>
            Admin
        };

        /// <summary>
        /// Handles the <see cref="E:Init" /> event of the <see cref="frmEmailSettings" /> class.
        /// </summary>
        /// <param name="e">The event param</param>
        protected override void OnInit(EventArgs e)
        {
            // The test handler and form layout are set before base.OnInit so the SMTP control is
            // configured before its own init runs.
            SmtpTestAdminIcon.Click += new EventHandler(SmtpTestAdminIcon_Click);
            SMTPFormAdmin.ShortLabelColumn = false;
            SMTPFormAdmin.FriendlyNameVisible = false;

            base.OnInit(e);
        }

        /// <summary>
        /// Handles the Page_Load event of the frmEmailSettings page
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The event parameters</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The tab strip is bound to the multipage on every request so tab switching keeps
            // working across postbacks.
            TabStrip.MultiPageID = MP1.UniqueID;

            if (!IsPostBack)
            {
                ddlEmailErrorReporting.Items.Clear();
                ddlEmailErrorReporting.Items.Add(Strings.Settings.frmEmailSettings.ErrorReportingAll, "all");
                ddlEmailErrorReporting.Items.Add(Strings.Settings.frmEmailSettings.ErrorReportingErrorsOnly, "errorsonly");

                // Errors only is the default choice, used when the stored value below cannot be
                // applied.
                ddlEmailErrorReporting.SelectedIndex = 1;
                
                try
                {
                    SMTPFormAdmin.SetupForm(ConvertFrom(ConvertType.Admin));

                    // Setting a value not in the list throws, and the catch then hides the save
                    // button so bad settings cannot be written back.
                    ddlEmailErrorReporting.SelectedValue = Global.Settings.EmailErrorReporting;
                }
                catch (Exception ex)
                {
                    ProblemHandler.ReportProblem(ex, "Failed to load global settings", true, true);
                    ResultFailure = GlobalStrings.FailedToLoad;
                    SaveIcon.Visible = false;
                }
                // Exclusions are shown one per line; the save step also splits on semicolons and
                // commas.
                txtAutoResponderExclusions.Text = string.Join(Environment.NewLine, GlobalSettings.Settings.DB_AutoResponderExclusions.ToArray());
                txtDeliveryDelay.IntegerValue = GlobalSettings.Settings.DB_EmailDeliveryDelay;

				// With hosted restrictions the delay is read-only here, and the save step skips it
				// too.
				txtDeliveryDelay.ReadOnly = GlobalSettings.WebConfigOption_HostedServiceRestrictions;
            }
        }

        /// <summary>
        /// Converts the form fields from this page to a BridaNix representation
        /// </summary>
        /// <param name="type">The type of email to convert</param>
        /// <returns>A filled out Account structure</returns>
        public SmtpAccountEntity ConvertFrom(ConvertType type)
        {
            SmtpAccountEntity result;

            switch (type)
            {
                case ConvertType.Admin:
                    // The friendly name is always empty because that field is hidden on this form.
                    result = new SmtpAccountEntity
                    {
                        ServerName = Global.Settings.SmtpServer,
                        ServerPort = Global.Settings.SmtpPort,
                        FromAddress = Global.Settings.AlertEmailAddress,
                        FromFriendlyName = "",
                        LoginName = Global.Settings.SmtpAuthUserName,
                        Password = Global.Settings.SmtpAuthPassword,
                        UseAuthentication = Global.Settings.EnableSmtpAuth,
                        UseSSL = Global.Settings.SmtpUseSSL
                    };
                    break;

                // This should never happen
                default:
                    result = new SmtpAccountEntity();
                    break;
            }
            return result;
        }

        /// <summary>
        /// Handles the Click event of the SaveButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void SaveButton_Click(object sender, EventArgs e)
        {
            if (!ValidateSettings()) return;

            try
            {
                // Both stores are reloaded first because this page writes fields that live in the
                // global file and in the database.
                Global.Settings.Load(GlobalSettings.SettingsLocation.File);
                Global.Settings.Load(GlobalSettings.SettingsLocation.Database);

                var adminAccount = SMTPFormAdmin.LoadSmtpAccount();

                Global.Settings.EmailErrorReporting = ddlEmailErrorReporting.SelectedValue;

                Global.Settings.SmtpServer = adminAccount.ServerName;
                Global.Settings.SmtpPort = adminAccount.ServerPort;
                Global.Settings.AlertEmailAddress = adminAccount.FromAddress;
                Global.Settings.EnableSmtpAuth = adminAccount.UseAuthentication;
                Global.Settings.SmtpAuthUserName = adminAccount.LoginName;
                // A blank password field keeps the stored password, so the admin need not retype
                // it on every save.
                Global.Settings.SmtpAuthPassword = string.IsNullOrEmpty(adminAccount.Password) ? Global.Settings.SmtpAuthPassword : adminAccount.Password;
                Global.Settings.SmtpUseSSL = adminAccount.UseSSL;

                var exclusions = new System.Collections.Generic.List<string>();
                foreach (string s in txtAutoResponderExclusions.Text.ToLowerInvariant().Split("\r\n;,".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                {
                    // Entries made only of spaces are dropped, but the kept entries are stored
                    // untrimmed.
                    if (s.Trim().Length > 0)
                    {
                        exclusions.Add(s);
                    }
                }
                GlobalSettings.Settings.DB_AutoResponderExclusions = exclusions;

				// Under hosted restrictions the stored delay stays as it was; otherwise an empty
				// box saves as 0.
				if (!GlobalSettings.WebConfigOption_HostedServiceRestrictions)
					GlobalSettings.Settings.DB_EmailDeliveryDelay = txtDeliveryDelay.IntegerValue ?? 0;

                // Both stores must be saved, matching the two loads above; each holds part of the
                // changed settings.
                Global.Settings.Save(GlobalSettings.SettingsLocation.File);
                Global.Settings.Save(GlobalSettings.SettingsLocation.Database);

                ResultSuccess = GlobalStrings.SettingsSaved;
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Failed to save global settings", true, true);
                ResultFailure = GlobalStrings.FailedToSave;
            }
        }

        /// <summary>
        /// Handles the Click event of the SmtpTestAdminIcon control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void SmtpTestAdminIcon_Click(object sender, EventArgs e)
        {
            // The stored password is passed in so a test with a blank password field still
            // authenticates with the saved one.
            if (SMTPFormAdmin.TestSmtpSettings(Global.Settings.SmtpAuthPassword))
            {
                ResultSuccess = GlobalStrings.PassSmtpTest;
            }
            else
            {
                ResultFailure = GlobalStrings.FailSmtpTest;
            }
            // The admin mail tab is selected again so the result shows next to the form that was
            // tested.
            TabStrip.SelectedIndex = tabAdminEmails.Index;
        }
    }
}
