using System;

using BridaNix.Data;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Settings
{
    /// <summary>
    /// A page for managing visitor system settings
    /// </summary>
    public partial class frmVisitorSettings : CustomPage
    {
        /// <summary>
        /// Handles the <see cref="E:Init" /> event of the <see cref="frmVisitorSettings" /> class.
        /// </summary>
        /// <param name="e">The event param</param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }
        
        /// <summary>
        /// Handles the Page_Load event of the frmVisitorSettings page
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The event parameters</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The knowledge base day counts are filled only on first load, so values typed in
                // survive a failed save.
                txtStaleDays.Text = Global.Settings.DB_KBStaleDays.ToString();
                txtPopularKBDays.Text = Global.Settings.DB_KBPopularArticleDays.ToString();

                // The result of GetQueryInt is discarded here; only the call itself happens.
                GetQueryInt("tab");
                LoadSettings();
            }
        }

        /// <summary>
        /// Loads the general settings
        /// </summary>
        private void LoadSettings()
        {
            chkRequireRegistrationCaptcha.Checked = Global.Settings.DB_RequireCaptchaForRegistration;

            chkUsersCanChangeEmail.Checked = Global.Settings.DB_EnableRegisteredUsersToChangeEmailAddress;
            chkUsersCanChangePasswords.Checked = Global.Settings.DB_EnableRegisteredUsersToChangePasswords;
            chkUsersCanChangeDisplayName.Checked = Global.Settings.DB_EnableRegisteredUsersToChangeDisplayName;

            chkEnableLogin.Checked = Global.Settings.DB_EnablePortalLogin;
            chkEnableRegistration.Checked = Global.Settings.DB_EnableRegistration;
        }

        /// <summary>
        /// Handles the Click event of the SaveButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void SaveButton_Click(object sender, EventArgs e)
        {
            if (!ValidateSettings())
            {
                return;
            }

            try
            {
                // Settings are reloaded from the database before the form values are applied, so
                // the save writes over fresh values and not a stale copy.
                Global.Settings.Load(GlobalSettings.SettingsLocation.Database);

                Global.Settings.DB_EnablePortalLogin = chkEnableLogin.Checked;
                Global.Settings.DB_RequireCaptchaForRegistration = chkRequireRegistrationCaptcha.Checked;

                Global.Settings.DB_EnableRegisteredUsersToChangeEmailAddress = chkUsersCanChangeEmail.Checked;
                Global.Settings.DB_EnableRegisteredUsersToChangePasswords = chkUsersCanChangePasswords.Checked;
                Global.Settings.DB_EnableRegisteredUsersToChangeDisplayName = chkUsersCanChangeDisplayName.Checked;

                Global.Settings.DB_EnableRegistration = chkEnableRegistration.Checked;
                // An empty or non-numeric day box saves as 0, because GetValueOrDefault turns a
                // null integer into zero.
                Global.Settings.DB_KBStaleDays = txtStaleDays.IntegerValue.GetValueOrDefault(); 
                Global.Settings.DB_KBPopularArticleDays = txtPopularKBDays.IntegerValue.GetValueOrDefault();

                Global.Settings.Save(GlobalSettings.SettingsLocation.Database);

                ResultSuccess = GlobalStrings.SettingsSaved;
            }
            catch
            {
                // Any exception counts as a failed save and is neither logged nor rethrown; the
                // user sees only the failure message.
                ResultFailure = GlobalStrings.FailedToSave;
            }
        }
    }
}
