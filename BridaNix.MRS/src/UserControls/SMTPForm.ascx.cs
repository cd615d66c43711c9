/*
 * Lets an admin fill in an SMTP account's sending and login settings, copy them into an
 * SmtpAccountEntity, save them, or test a live connection with them. SetupForm copies an entity
 * into the fields. LoadSmtpAccount and the Save overloads copy the fields back into an entity. The
 * TestSmtpSettings overloads build a session from the same fields without saving anything. The
 * password boxes are never filled from an entity, so a stored password is changed or used only
 * through the PasswordEntered rule.
 */
using System;
using System.Web.UI;
using EvbeDex.Common.SmtpClient;
using EvbeDex.HyperControls;
using BridaNix.Data;

namespace BridaNix.MRS.UserControls
{
    public class SMTPForm : UserControl
    {
        protected SettingsContainer SettingsContainer1;
        protected TextSetting txtFromAddress;
        protected TextSetting txtFromFriendlyName;
        protected TextSetting txtServerName;
        protected NumberSetting txtServerPort;
        protected CheckBoxSetting chkUseSsl;
        protected CheckBoxSetting chkUseSmtpAuth;
        protected TextSetting txtLoginName;
        protected PasswordSetting txtLoginPassword1;
        protected PasswordSetting txtLoginPassword2;

        public bool ShortLabelColumn
        {
            get { return SettingsContainer1.ShortLabelColumn; }
            set { SettingsContainer1.ShortLabelColumn = value; }
        }

        public bool IsAuthenticationUsed
        {
            get { return chkUseSmtpAuth.Checked; }
        }

        public string AuthPassword
        {
            get { return txtLoginPassword1.Text; }
        }

        public bool UseSSL
        {
            get { return chkUseSsl.Checked; }
        }

        public string AuthUsername
        {
            get { return txtLoginName.Text; }
            set { txtLoginName.Text = value; }
        }

        public bool FriendlyNameVisible
        {
            get { return txtFromFriendlyName.Visible; }
            set { txtFromFriendlyName.Visible = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fills the given entity from the fields and persists it, returning the same instance.
        /// </summary>
        public SmtpAccountEntity Save(SmtpAccountEntity entity)
        {
            entity = LoadSmtpAccount(entity);
            entity.Save();
            return entity;
        }

        /// <summary>
        /// Persists a brand-new entity built from the fields.
        /// </summary>
        public SmtpAccountEntity Save()
        {
            SmtpAccountEntity result = LoadSmtpAccount();
            result.Save();
            return result;
        }

        /// <summary>
        /// An empty or unparseable port makes TryParse yield 0, which becomes 25. For example "587"
        /// gives 587, while "" or "abc" give 25.
        /// </summary>
        public SmtpAccountEntity LoadSmtpAccount(SmtpAccountEntity toLoadInto)
        {
            int serverPort;
            Int32.TryParse(txtServerPort.Text, out serverPort);
            if (serverPort == 0)
                serverPort = 25;

            toLoadInto.FromAddress = txtFromAddress.Text;
            // A hidden friendly-name field stores an empty string rather than whatever text the
            // field still holds.
            toLoadInto.FromFriendlyName = txtFromFriendlyName.Visible ? txtFromFriendlyName.Text : "";
            toLoadInto.ServerPort = serverPort;
            toLoadInto.LoginName = txtLoginName.Text;
            // Keeps the entity's existing password unless both password boxes hold the same
            // non-empty text, so leaving them blank on an edit does not wipe the stored password.
            toLoadInto.Password = PasswordEntered ? txtLoginPassword1.Text : toLoadInto.Password;
            toLoadInto.ServerName = txtServerName.Text;
            toLoadInto.UseAuthentication = chkUseSmtpAuth.Checked;
            toLoadInto.UseSSL = chkUseSsl.Checked;

            return toLoadInto;
        }

        public SmtpAccountEntity LoadSmtpAccount()
        {
            return LoadSmtpAccount(new SmtpAccountEntity());
        }

        /// <summary>
        /// Does not touch the password boxes, so they come back empty and PasswordEntered stays
        /// false until the user retypes the password.
        /// </summary>
        public void SetupForm(SmtpAccountEntity item)
        {
            if (!IsPostBack)
                txtServerPort.Text = "25";

            txtFromAddress.Text = item.FromAddress;
            // The friendly name is loaded only when that field is shown, matching LoadSmtpAccount,
            // which ignores it when hidden.
            if (txtFromFriendlyName.Visible)
                txtFromFriendlyName.Text = item.FromFriendlyName;
            txtServerPort.Text = item.ServerPort == 0 ? "25" : item.ServerPort.ToString();
            txtLoginName.Text = item.LoginName;
            txtServerName.Text = item.ServerName;
            chkUseSmtpAuth.Checked = item.UseAuthentication;
            chkUseSsl.Checked = item.UseSSL;
        }

        /// <summary>
        /// True only when both boxes compare equal through EqualsInvariant and the first is
        /// non-empty; two empty boxes count as no new password.
        /// </summary>
        public bool PasswordEntered
        {
            get
            {
                return (txtLoginPassword1.Text.EqualsInvariant(txtLoginPassword2.Text) && txtLoginPassword1.Text.Length > 0);
            }
        }

        /// <summary>
        /// Tests the Fields for a SMTP connection.
        /// </summary>
        public bool TestSmtpSettings()
        {
            // Falls back to an empty password when no new one is typed.
            return TestSmtpSettings(string.Empty);
        }

        /// <summary>
        /// Tests the Fields for a SMTP connection
        /// </summary>
        /// <param name="smtpAccountID">The ID of the SMTP account whose stored password is used when no new password was entered; null to use no stored password</param>
        public bool TestSmtpSettings(int? smtpAccountID)
        {
            // A null id, or an id whose lookup returns null, leads to testing with an empty stored
            // password.
            SmtpAccountEntity smtpAccount = null;
            if(smtpAccountID != null)
            {
                smtpAccount = SmtpAccountEntity.Get(smtpAccountID.Value);
            }
            return TestSmtpSettings(smtpAccount != null ? smtpAccount.Password : string.Empty);
        }

        /// <summary>
        /// Tests the Fields for a SMTP connection
        /// </summary>
        /// <param name="password">The password to test</param>
        public bool TestSmtpSettings(string password)
        {
            // Mismatched password boxes fail the test at once, before any connection is tried.
            if (!txtLoginPassword1.Text.EqualsInvariant(txtLoginPassword2.Text))
                return false;

            // Uses the same port default as LoadSmtpAccount, so the test uses the port that would
            // be saved.
            int port;
            Int32.TryParse(txtServerPort.Text, out port);
            if (port == 0)
                port = 25;

            var settings = new SmtpClientSessionSettings();
            settings.authenticate = chkUseSmtpAuth.Checked;
            settings.authUserName = txtLoginName.Text;
            // A newly typed password wins; otherwise the caller's password is used, such as the
            // stored one passed by the id overload.
            settings.authPassword = PasswordEntered ? txtLoginPassword1.Text : password;
            settings.smtpServer = txtServerName.Text;
            settings.smtpServerPort = port;
            settings.senderAddress = txtFromAddress.Text;
            settings.useSSL = chkUseSsl.Checked;

            var deliverySession = new SmtpDeliverySession();
            return deliverySession.TestSmtpConnection(settings);
        }
    }
}
