/*
 * Lets a signed-in portal user view and edit their display name, email address, time zone,
 * language and password. OnInit wires the two save buttons and rebuilds the time zone and language
 * lists on every request, so they exist before Page_Load and the save handlers read their selected
 * values. On first load only, Page_Load copies the stored user record into the fields. Site
 * settings decide whether each field is editable or read-only and whether the password panel
 * appears. Both save handlers write into the same user entity, then either redirect to the
 * application root when the query string has fromLogin=true or show a success message.
 */
using System;
using System.Globalization;
using System.Web.UI;
using EvbeDex.Common.Text;
using EvbeDex.Web;
using EvbeDex.Web.Localization;
using BridaNix.Data;
using static BridaNix.Data.Strings.Main;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.MRS.HelperClasses;
using MySettingsStrings = BridaNix.Data.Strings.Main.frmMySettings;

namespace BridaNix.MRS.Main
{
    /// <summary>
    /// Represents the user's account details
    /// </summary>
    public partial class frmMySettings : CustomPage
    {
        /// <summary>
        /// Raises the Init event
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            SaveDetailsIcon.Click += SaveDetailsIcon_Click;
            SavePasswordIcon.Click += SavePasswordIcon_Click;

            // The lists are filled here, before Page_Load sets their selected values and before
            // either save handler reads them.
            FillTimeZones();
            FillLanguages();

            base.OnInit(e);
        }

        /// <summary>
        /// Fills the languages drop down menu
        /// </summary>
        private void FillLanguages()
        {
            LanguageList1.Items.Clear();
            // Each language is added with its display name as text and its language code as value,
            // and that code is what SaveDetailsIcon_Click stores as the user's language.
            foreach (Translation t in Translation.GetAll())
            {
                LanguageList1.Items.Add(t.FullDisplayName, t.LanguageCode);
            }
        }

        /// <summary>
        /// Resends the verification email with a email verification code
        /// </summary>
        public void ResendIcon_Click(object sender, EventArgs e)
        {
            // Prevent sending too many messages at once.
            var lastSent = DateTime.MinValue;
            // The session value holds the UTC time of the last send, so a session with no value
            // uses MinValue and its first click always sends.
            if (Session["frmMySettings_LastVerificationEmailSent"] != null)
                lastSent = (DateTime) Session["frmMySettings_LastVerificationEmailSent"];

            // The test is strictly greater than two minutes, so a click 90 seconds after the last
            // send (1.5) is refused, and a click 150 seconds after (2.5) sends again.
            if ((DateTime.UtcNow - lastSent).TotalMinutes > 2)
            {
                UserEmails.SendUserVerificationEmail(UserHelper.PortalUser.UserID);
                ResendIcon.Visible = false;
                ResultSuccess = MySettingsStrings.VerificationSent;
                Session["frmMySettings_LastVerificationEmailSent"] = DateTime.UtcNow;
            }
            else
                ResultSuccess = MySettingsStrings.VerificationCannotBeSentTooSoon;
        }

        /// <summary>
        /// Saves the user's details
        /// </summary>
        protected void SaveDetailsIcon_Click(object sender, EventArgs e)
        {
            // The email is sent only after Save, so the verification goes to an address that is
            // already stored.
            var sendVerification = false;

            var userEntity = UserHelper.PortalUser.UserData;

            if (Global.Settings.DB_EnableRegisteredUsersToChangeEmailAddress)
            {
                // The box may hold several addresses, and the save is rejected when none is found.
                var emails = EmailParser.GetEmailAddressesWithRegex(EmailBox.Text);

                if (emails.Count == 0)
                {
                    ResultFailure = MySettingsStrings.Error_EmailInvalid;
                    return;
                }

                foreach (var email in emails)
                {
                    // If any parsed address is a department POP mailbox, the whole save is
                    // rejected and nothing is stored.
                    if (TicketHandling.IsADepartmentPOPEmail(email))
                    {
                        ResultFailure = MySettingsStrings.Error_EmailInvalid;
                        return;
                    }
                }

                if (string.Compare(userEntity.Email.Trim(), EmailBox.Text.Trim(), true, CultureInfo.InvariantCulture) != 0)
                {
                    // Email address is being changed.  Send verification code to new address and reset validation state
                    userEntity.Email = EmailBox.Text;
                    userEntity.IsEmailVerified = false;
                    sendVerification = true;
                }
            }

            if (Global.Settings.DB_EnableRegisteredUsersToChangeDisplayName)
                userEntity.DisplayName = RealNameBox.Text;

            // "-1" is the default time zone entry, and any other value is a zone index added by
            // FillTimeZones.
            userEntity.TimeZone = int.Parse(TimeZoneList.SelectedValue);
            userEntity.Language = LanguageList1.SelectedValue;
            userEntity.Save();

            try
            {
                // Switches the page's translation to the saved language at once, and the empty
                // catch keeps the current translation when that code is not in the dictionary.
                Translation.CurrentTranslation = Translation.GetDictionary()[userEntity.Language];
            }
            catch {}

            if (sendVerification)
            {
                UserEmails.SendUserVerificationEmail(userEntity.UserID);
            }

            if (Request.QueryString["fromLogin"] != null && Request.QueryString["fromLogin"] == "true")
            {
                // Response.Redirect ends the response here, so no success message is set on this
                // path.
                Response.Redirect(WebPath.VirtualAppPath); // to make sure that the verifyemail is the default page
            }
            else
                ResultSuccess = MySettingsStrings.DetailsSaved;
        }

        /// <summary>
        /// Saves the user's password
        /// </summary>
        protected void SavePasswordIcon_Click(object sender, EventArgs e)
        {
            var userEntity = UserHelper.PortalUser.UserData;

            // If old password entered does not match the current password
            if (OldPasswordBox.Text != userEntity.Password)
            {
                ResultFailure = MySettingsStrings.IncorrectPassword;
                return;
            }

            // If the new passwords do not match
            if (PasswordBox1.Text != PasswordBox2.Text)
            {
                ResultFailure = GlobalStrings.ErrorPasswordMatch;
                return;
            }

            // If new passwords match and there are no issues with the old password
            if (OldPasswordBox.Text == userEntity.Password && PasswordBox1.Text.Length > 0 &&
                PasswordBox1.Text == PasswordBox2.Text)
            {
                userEntity.Password = PasswordBox1.Text;
            }

            userEntity.Save();

            if (Request.QueryString["fromLogin"] != null && Request.QueryString["fromLogin"] == "true")
            {
                Response.Redirect(WebPath.VirtualAppPath); // to make sure that the verifyemail is the default page
            }
            else
                ResultSuccess = MySettingsStrings.PasswordSaved;
        }

        /// <summary>
        /// Runs when the page is loaded
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            BreadcrumbsPanel1.AddBreadcrumb(GlobalString("~BreadCrumb_Home"), "Default.aspx");
            BreadcrumbsPanel1.AddBreadcrumb(GlobalString("~BreadCrumb_MyAccount"), "");
            Title = GlobalStrings.MySettings;

            var entity = UserHelper.PortalUser.UserData;

            // Fields are filled only on first load, so on a postback the values the user typed
            // reach the save handlers.
            if (!IsPostBack)
            {
                EmailVerifyLabel.Text = MySettingsStrings.AccountNotVerified;
                EmailVerifyDiv.Visible = !entity.IsEmailVerified;
                RealNameBox.Text = entity.DisplayName;
                RealNameLabel.Text = entity.DisplayName;
                EmailBox.Text = entity.Email;
                EmailLabel.Text = entity.Email;

                try
                {
                    // If the stored index is not in the list, the empty catch leaves the
                    // pre-selected "-1" default entry.
                    TimeZoneList.SelectedValue = entity.TimeZone.ToString(CultureInfo.InvariantCulture);
                }
                catch {}

                try
                {
                    var selectedLanguage = entity.Language;
                    // A user with no saved language is shown the language currently in use.
                    if (string.IsNullOrEmpty(selectedLanguage))
                    {
                        selectedLanguage = Translation.CurrentTranslation.LanguageCode;
                    }

                    LanguageList1.SelectedValue = selectedLanguage;
                }
                catch {}
            }

            // Visibility is set on every request, and each setting shows either the editable box
            // or its read-only label, never both.
            RealNameBox.Visible = Global.Settings.DB_EnableRegisteredUsersToChangeDisplayName;
            RealNameLabel.Visible = !Global.Settings.DB_EnableRegisteredUsersToChangeDisplayName;
            EmailBox.Visible = Global.Settings.DB_EnableRegisteredUsersToChangeEmailAddress;
            EmailLabel.Visible = !Global.Settings.DB_EnableRegisteredUsersToChangeEmailAddress;
            // The panel appears only when password changes are enabled and either the login
            // provider is "internal" or the user's authentication type is not the BridaNix value.
            ChangePasswordPanel.Visible = (Global.Settings.DB_LoginProvider == "internal" || entity.AuthenticationType != (int)UserEntity.AuthenticationTypeEntityEnum.BridaNix) && Global.Settings.DB_EnableRegisteredUsersToChangePasswords;
        }

        /// <summary>
        /// Fills the list of time zones
        /// </summary>
        private void FillTimeZones()
        {
            // With view state off, the list is not restored from a postback, which is why it is
            // refilled on every request.
            TimeZoneList.EnableViewState = false;
            TimeZoneList.Items.Clear();
            var item = new System.Web.UI.WebControls.ListItem(GlobalStrings.UseDefaultTimeZone, "-1") { Selected = true };
            TimeZoneList.Items.Add(item);

            foreach (var zone in EvbeDex.Common.TimeZone.TimeZoneImporter.ImportDefaults())
            {
                // The index is written with the invariant culture to match Page_Load's formatting
                // and the int.Parse in SaveDetailsIcon_Click.
                item = new System.Web.UI.WebControls.ListItem(zone.DisplayName, zone.Index.ToString(CultureInfo.InvariantCulture));
                TimeZoneList.Items.Add(item);
            }

        }
    }
}
