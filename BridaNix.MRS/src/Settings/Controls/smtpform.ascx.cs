#region Using

using System;
using EvbeDex.Common.SmtpClient;
using EvbeDex.HyperControls;
using EvbeDex.Web.Extensions;
using BridaNix.Data;

#endregion


namespace BridaNix.MRS.Settings.Controls
{
  /// <summary>
  /// SMTP Form Class
  /// </summary>
  public partial class SMTPForm : System.Web.UI.UserControl
  {
    #region Base Control Overrides
    /// <summary>
    /// Gets or sets the short label column.
    /// </summary>
    /// <value>The short label column.</value>
    public bool ShortLabelColumn
    {
      get { return SettingsContainer1.ShortLabelColumn; }
      set { SettingsContainer1.ShortLabelColumn = value; }
    }
    /// <summary>
    /// Focuses this instance.
    /// </summary>
    public override void Focus()
    {
      txtFromAddress.Focus();
    }
    #endregion

		/// <summary>
		/// Determines if SMTP authentication is used for the account.
		/// </summary>
		/// <value><c>true</c> if this instance is authentication used; otherwise, <c>false</c>.</value>
    public bool IsAuthenticationUsed { get { return chkUseSmtpAuth.Checked; } }
		/// <summary>
		/// Gets the password for the SMTP authentication account.
		/// </summary>
		/// <value>The auth password.</value>
    public string AuthPassword { get { return txtLoginPassword1.Text; } }
    /// <summary>
    /// Gets or sets the username for the SMTP authentication account.
    /// </summary>
    /// <value>The auth username.</value>
    public string AuthUsername 
    { 
      get { return txtLoginName.Text; }
      set { txtLoginName.Text = value; }
    }
    /// <summary>
    /// Gets or sets a value indicating whether the friendly name box is visible or not.
    /// </summary>
    /// <value><c>true</c> if friendly name visible; otherwise, <c>false</c>.</value>
    public bool FriendlyNameVisible
    {
      get { return txtFromFriendlyName.Visible; }
      set { txtFromFriendlyName.Visible = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [show default email setup header].
    /// </summary>
    /// <value><c>true</c> if [show default email setup header]; otherwise, <c>false</c>.</value>
    [System.ComponentModel.Bindable(true)]
		[System.ComponentModel.Category("Functionality")]
    public bool ShowDefaultEmailSetupHeader
    {
      get
      {
        return DefaultEmailSetupHeader.Visible;
      }
      set
      {
        DefaultEmailSetupHeader.Visible = value;
      }
    }

	 protected override void OnInit(EventArgs e)
	 {
		 // The items are added only on the first request, because on postback the drop-down
		 // restores them from view state. Adding them again would duplicate the list.
		 if (!Page.IsPostBack)
		 {
			 ddlEncryption.Items.Clear();
			 ddlEncryption.Items.Add(GlobalStrings.None);
			 ddlEncryption.Items.Add(GlobalStrings.UseSSL);
			 ddlEncryption.Items.Add(GlobalStrings.UseTLS);
		 }
	 }



    #region Events
    /// <summary>
    /// Event raised when the page is loaded.
    /// </summary>
    /// <param name="sender">Object that raised the event.</param>
    /// <param name="e">Arguments for the event.</param>
    protected void Page_Load(object sender, EventArgs e)
    {
      // Make sure the authentication portion of this user control sets up correctly, depending on if it has been set to true or not.
      if (chkUseSmtpAuth.Checked)
      {
        // This runs on every request, so the login boxes follow the checkbox state posted back or
        // set by SetupForm.
        txtLoginName.Enabled = true;
        txtLoginPassword1.Enabled = true;
        txtLoginPassword2.Enabled = true;
      }
      else
      {
        txtLoginName.Enabled = false;
        txtLoginPassword1.Enabled = false;
        txtLoginPassword2.Enabled = false;
      }
    }
    #endregion

		/// <summary>
		/// Saves the SMTP account entity with the settings on the form or deletes the smtp account if all the settings are empty.
		/// </summary>
		/// <returns>The saved SMTP account entity or null if it was deleted due to having no settings.</returns>
		public SmtpAccountEntity SaveOrDeleteIfEmpty()
    {
      SmtpAccountEntity se = LoadSmtpAccount();
      // The entity is rebuilt from a new entity, so a stored password is not carried over. A false
      // result means the account was deleted and null is returned.
      bool saved = se.SaveOrDeleteIfEmpty();
      if (saved)
	      return se;
	    return null;
    }
		/// <summary>
		/// Saves the SMTP account entity with the settings on the form or deletes the smtp account if all the settings are empty.
		/// </summary>
		/// <param name="entity">The SMTP account entity to load and save.</param>
		/// <returns>The saved SMTP account entity or null if it was deleted due to having no settings.</returns>
		public SmtpAccountEntity SaveOrDeleteIfEmpty(SmtpAccountEntity entity)
		{
			entity = LoadSmtpAccount(entity);
			// Returns null when the settings were empty and the account was deleted rather than
			// saved.
			bool saved = entity.SaveOrDeleteIfEmpty();
			if (saved)
				return entity;
			return null;
		}
	  /// <summary>
    /// Saves the SMTP Account on the form.
    /// </summary>
		/// <param name="entity">The SMTP Account entity to load and save.</param>
    /// <returns>The newly saved SMTP Account.</returns>
    public SmtpAccountEntity Save(SmtpAccountEntity entity)
    {
	    entity = LoadSmtpAccount(entity);
	    entity.Save();
	    return entity;
    }
		/// <summary>
		/// Saves the SMTP Account on the form.
		/// </summary>
		/// <returns>The newly saved SMTP Account.</returns>
		public SmtpAccountEntity Save()
		{
			var entity = LoadSmtpAccount();
			entity.Save();
			return entity;
		}

	  /// <summary>
	  /// Loads the properties from the form into the SMTP account entity.
	  /// </summary>
	  /// <param name="toLoadInto">The SMTP account entity to load into.</param>
	  /// <returns>The SMTP account entity with loaded form properties.</returns>
	  public SmtpAccountEntity LoadSmtpAccount(SmtpAccountEntity toLoadInto)
    {
      // Setup the server port
      int port;
      // A blank or non-numeric port makes TryParse leave 0, and a typed 0 is treated the same way.
      // Either way the port falls back to 25, so "abc" saves as 25.
      int.TryParse(txtServerPort.Text, out port);
      if (port == 0)
        port = 25;

      toLoadInto.FromAddress = txtFromAddress.Text;
      // When the friendly-name box is hidden, its text is never read and an empty name is stored.
      toLoadInto.FromFriendlyName = txtFromFriendlyName.Visible ? txtFromFriendlyName.Text : "";
      toLoadInto.ServerPort = port;
      toLoadInto.LoginName = txtLoginName.Text;
      // The stored password is kept unless both password boxes hold the same non-empty text.
      // Leaving them blank on an edit therefore keeps the existing password, and when loading into
      // a new entity the password keeps the entity's initial value.
      toLoadInto.Password = !PasswordEntered ? toLoadInto.Password : txtLoginPassword1.Text;
      toLoadInto.ServerName = txtServerName.Text;
      toLoadInto.UseAuthentication = chkUseSmtpAuth.Checked;
      toLoadInto.UseSSL = ddlEncryption.SelectedValue == GlobalStrings.UseSSL;
			toLoadInto.UseTLS = ddlEncryption.SelectedValue == GlobalStrings.UseTLS;
	    return toLoadInto;
    }

		/// <summary>
		/// Loads the properties from the form into the SMTP account entity.
		/// </summary>
		/// <returns>The SMTP account entity with loaded form properties.</returns>
	  public SmtpAccountEntity LoadSmtpAccount()
	  {
		  var entity = new SmtpAccountEntity();
		  return LoadSmtpAccount(entity);
	  }

	  /// <summary>
    /// Set up the form from the SMTP Account.
    /// </summary>
    /// <param name="item">The SMTP Account</param>
    public void SetupForm(SmtpAccountEntity item)
    {
      // Setup the server port
      if (!IsPostBack)
      {
        txtServerPort.Text = "25";
      }

      txtFromAddress.Text = item.FromAddress;
      // A hidden friendly-name box is left untouched, and on save a hidden box stores an empty
      // name.
      if (txtFromFriendlyName.Visible)
      {
        txtFromFriendlyName.Text = item.FromFriendlyName;
      }
      // An unset port of 0 is shown as 25, matching the default used on save.
      txtServerPort.Text = item.ServerPort == 0 ? "25" : item.ServerPort.ToString();
      txtLoginName.Text = item.LoginName;
      txtServerName.Text = item.ServerName;
      chkUseSmtpAuth.Checked = item.UseAuthentication;

			// If both flags are set, SSL is shown, because it is checked first.
			ddlEncryption.SelectedValue = item.UseSSL ? GlobalStrings.UseSSL : item.UseTLS ? GlobalStrings.UseTLS : GlobalStrings.None;
    }

    /// <summary>
    /// Clears the form.
    /// </summary>
    public void ClearForm()
    {
      txtFromAddress.Text = string.Empty;
      txtFromFriendlyName.Text = string.Empty;
      // The port resets to 25, which matches the None encryption selected below.
      txtServerPort.Text = "25";
      txtLoginName.Text = string.Empty;
      txtServerName.Text = string.Empty;
      txtLoginPassword1.Text = string.Empty;
      txtLoginPassword2.Text = string.Empty;
      chkUseSmtpAuth.Checked = false;

			ddlEncryption.SelectedValue = GlobalStrings.None;
    }

		/// <summary>
		/// Gets a value indicating whether the a password has been entered that is not blank.
		/// </summary>
		/// <value><c>true</c> if password entered; otherwise, <c>false</c>.</value>
    public bool PasswordEntered
    {
      // Both boxes must match exactly and must not be empty.
      get { return txtLoginPassword1.Text.EqualsInvariant(txtLoginPassword2.Text) && txtLoginPassword1.Text.Length > 0; }
    }

		/// <summary>
		/// Attempts to connect to the SMTP server and login with the information from the controls.
		/// </summary>
		/// <returns><c>true</c> if the connection and logon are successful; otherwise, <c>false</c>.</returns>
    public bool TestSmtpSettings()
    {
      // This passes an empty string as the fallback password, so an authenticated test only
      // succeeds if a password is typed in both boxes.
      return TestSmtpSettings(string.Empty);
    }
    /// <summary>
    /// Attempts to connect to the SMTP server and login with the information from the controls.
    /// </summary>
    /// <param name="smtpAccountID">The SMTP account ID to get the password from if not in the settings form.</param>
    /// <returns><c>true</c> if the connection and logon are successful; otherwise, <c>false</c>.</returns>
    public bool TestSmtpSettings(int? smtpAccountID)
    {
      SmtpAccountEntity entity = null;
      if (smtpAccountID.HasValue)
      {
        entity = SmtpAccountEntity.Get(smtpAccountID.Value);
      }
      // When no ID is given, or no account is found for it, the test runs with an empty password
      // unless a new one was typed.
      return TestSmtpSettings(entity != null ? entity.Password : string.Empty);
    }
		/// <summary>
		/// Attempts to connect to the SMTP server and login with the information from the controls.
		/// </summary>
		/// <returns><c>true</c> if the connection and logon are successful; otherwise, <c>false</c>.</returns>
    public bool TestSmtpSettings(string password)
    {
      // Password boxes that do not match fail the test at once, without trying to connect.
      if (!txtLoginPassword1.Text.EqualsInvariant(txtLoginPassword2.Text))
        return false;

      int serverPort;
      int.TryParse(txtServerPort.Text, out serverPort);
      // The port defaults to 25 here the same way as on save, so the test and the saved account
      // use the same port.
      if (serverPort == 0)
        serverPort = 25;
      var clientSettings =
        new SmtpClientSessionSettings
        {
          authenticate = chkUseSmtpAuth.Checked,
          authUserName = txtLoginName.Text,
          authPassword = !PasswordEntered ? password : txtLoginPassword1.Text,
          smtpServer = txtServerName.Text,
          smtpServerPort = serverPort,
          senderAddress = txtFromAddress.Text,
					useSSL = ddlEncryption.SelectedValue == GlobalStrings.UseSSL || ddlEncryption.SelectedValue == GlobalStrings.UseTLS
        };
      var session = new SmtpDeliverySession();
      return session.TestSmtpConnection(clientSettings, true);
    }

	  protected void ddlEncryption_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The indexes follow the order in which OnInit adds the items: 0 is None, 1 is SSL and
			// 2 is TLS. Reordering those items changes which port is suggested here.
			switch (ddlEncryption.SelectedIndex)
			{
				case 1:
					// Selecting SSL suggests 465, TLS suggests 587, and anything else suggests 25.
					// This overwrites any port typed earlier.
					txtServerPort.Text = "465";
					break;
				case 2:
					txtServerPort.Text = "587";
					break;
				default:
					txtServerPort.Text = "25";
					break;
			}
		}
  }
}
