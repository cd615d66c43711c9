using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Web.ValidatedControls;
using System.Web.UI.WebControls.WebParts;


namespace BridaNix.MRS.Main.WebParts
{
    /// <summary>
    /// Customer login side panel.
    /// </summary>
    public class CustomerLogin : CustomerSidePanelBase
    {
        /// <summary>
        /// Email Address input.
        /// </summary>
        protected VTextBox EmailAddressBox;

        /// <summary>
        /// Login button.
        /// </summary>
        protected SimpleButton LoginButton;

        /// <summary>
        /// Logout button
        /// </summary>
        protected LinkButton LogoutButton;

        /// <summary>
        /// MyAccount
        /// </summary>
        protected LinkButton MyAccountButton;

        /// <summary>
        /// Password input.
        /// </summary>
        protected VTextBox PasswordBox;

        /// <summary>
        /// Remember Me checkbox.
        /// </summary>
        protected CheckBox RememberMeCheckbox;

        /// <summary>
        /// Gets or sets a value indicating whether [allow auto focus].
        /// </summary>
        /// <value><c>true</c> if [allow auto focus]; otherwise, <c>false</c>.</value>
        public bool AllowAutoFocus = true;

        /// <summary>
        /// Overrides OnInit
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // View state is off for the whole part and for each child below. Values are read from
            // the posted form on every request.
            this.EnableViewState = false;
        }

        /// <summary>
        /// Initializes the controls.
        /// </summary>
        protected override void CreateChildControls()
        {
            this.Title = BridaNix.Data.Strings.Main.WebParts.CustomerLogin.Title;
            // Login button
            this.LoginButton = new SimpleButton();
            // The remember-me key handler posts back with the target "LoginButton", not this ID.
            // OnLoad checks for that literal, so the two strings must stay in sync.
            this.LoginButton.ID = "CustomerLoginBtn";

            // Email address input
            this.EmailAddressBox = new VTextBox();
            this.EmailAddressBox.Mode = VTextBox.Modes.Text;
            this.EmailAddressBox.AutoCompleteType = AutoCompleteType.Email;
            this.EmailAddressBox.EnableViewState = false;
            this.EmailAddressBox.Button = this.LoginButton;
            this.Controls.Add(this.EmailAddressBox);

            // Password input
            this.PasswordBox = new VTextBox();
            this.PasswordBox.Mode = VTextBox.Modes.Password;
            this.PasswordBox.AutoCompleteType = AutoCompleteType.Disabled;
            this.PasswordBox.TextMode = TextBoxMode.Password;
            this.PasswordBox.EnableViewState = false;
            this.PasswordBox.Button = this.LoginButton;
            this.Controls.Add(this.PasswordBox);

            // Remember Me checkbox
            this.RememberMeCheckbox = new CheckBox();
            this.RememberMeCheckbox.Text = BridaNix.Data.Strings.Main.WebParts.CustomerLogin.RememberMe;
            this.RememberMeCheckbox.EnableViewState = false;
            // A key press on the checkbox raises a postback targeting "LoginButton", which OnLoad
            // turns into a login call.
            this.RememberMeCheckbox.Attributes.Add("OnKeyPress", "return EnterHandler(event, function(){ __doPostBack('LoginButton', ''); });");
            this.Controls.Add(this.RememberMeCheckbox);


            this.LoginButton.ResourceIDGlobal = "@Login";
            this.LoginButton.Click += this.LoginButton_Click;
            this.LoginButton.EnableViewState = false;
            this.Controls.Add(this.LoginButton);

            this.MyAccountButton = new LinkButton();
            this.MyAccountButton.Text = BridaNix.Data.GlobalStrings.Preferences;
            this.MyAccountButton.Click += this.MyAccountButton_Click;
            this.MyAccountButton.EnableViewState = false;
            this.Controls.Add(this.MyAccountButton);

            this.LogoutButton = new LinkButton();
            this.LogoutButton.Text = BridaNix.Data.GlobalStrings.Logout;
            this.LogoutButton.Click += this.LogoutButton_Click;
            this.LogoutButton.EnableViewState = false;
            this.Controls.Add(this.LogoutButton);
            base.CreateChildControls();
        }

        /// <summary>
        /// Handles the Click event of the LogoutButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void LogoutButton_Click(object sender, EventArgs e)
        {
			UserHelper.PortalUser.Logout(this.Context);
            System.Web.Security.FormsAuthentication.RedirectToLoginPage();
        }

        /// <summary>
        /// Handles the Click event of the MyAccountButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void MyAccountButton_Click(object sender, EventArgs e)
        {
            this.Context.Response.Redirect(WebPath.VirtualAppPath + "Main/frmMySettings.aspx");
        }

        /// <summary>
        /// Handles the Click event of the LoginButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void LoginButton_Click(object sender, EventArgs e)
        {
            // With no email entered, nothing happens and no error is shown.
            if (EmailAddressBox.Text.Trim().Length == 0)
            {
                return;
            }

            string message;
            // The license limit is checked before the password. The error goes to the host page,
            // which must be a CustomPage.
            if (!UserHelper.IsAgentWithinLicenseLimit(UserEntity.GetByUsername(EmailAddressBox.Text.Trim()), out message))
            {
                ((CustomPage)this.Page).ResultFailure = GlobalString(message);
                return;
            }

			// The email is trimmed but the password is passed exactly as typed.
			var user = UserHelper.PortalUser.Login(System.Web.HttpContext.Current, EmailAddressBox.Text.Trim(), PasswordBox.Text, RememberMeCheckbox.Checked, out message);
            if (user == null)
            {
                ((CustomPage)this.Page).ResultFailure = EvbeDex.Common.ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(message);
				return;
            }
			((CustomPage)this.Page).RedirectFromLoginPage(CustomPage.RedirectType.Portal, user);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Web.UI.Control.Load"></see> event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.EventArgs"></see> object that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            // The boxes read below are made in CreateChildControls, which has not run yet on a
            // first request.
            EnsureChildControls();
            // With portal login disabled the part is hidden, but the rest of OnLoad still runs.
            if (!Global.Settings.DB_EnablePortalLogin)
            {
                this.Visible = false;
            }

            if (this.Visible)
            {
                // The forgot-password link and focus apply only to visitors who are not signed in.
                if (!(this.Page.User != null && this.Page.User.Identity != null && this.Page.User.Identity.IsAuthenticated))
                {
                    // The internal provider links to the local page. Other providers use the
                    // configured URL, and no link is shown when it is empty.
                    if (Global.Settings.DB_LoginProvider == "internal")
                    {
                        RightHeaderText = string.Format("<a class='smallheaderlink' href='frmForgotPassword.aspx'>{0}</a>", BridaNix.Data.Strings.Main.WebParts.CustomerLogin.ForgotPassword);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(Global.Settings.DB_ForgotPasswordUrl))
                        {
                            RightHeaderText = string.Format("<a class='smallheaderlink' href='{1}'>{0}</a>", BridaNix.Data.Strings.Main.WebParts.CustomerLogin.ForgotPassword, Global.Settings.DB_ForgotPasswordUrl);
                        } 
                    }

                    if (this.AllowAutoFocus)
                    {
                        // An email already present, for example after a failed attempt, moves
                        // focus to the password.
                        if (EmailAddressBox.Text.Trim().Length == 0)
                        {
                            EmailAddressBox.Focus();
                        }
                        else
                        {
                            PasswordBox.Focus();
                        }
                    }
                }
            }

            base.OnLoad(e);

            // PostBack raised by the remember me checkbox
            if (HttpContext.Current.Request.Form["__EVENTTARGET"] != null && HttpContext.Current.Request.Form["__EVENTTARGET"] == "LoginButton")
            {
                LoginButton_Click(null, null);
                return;
            }

            string username = this.Context.Request.Form["username"];
            string password = this.Context.Request.Form["password"];
            // Credentials posted from an external form with these field names log in directly, but
            // only when portal login is enabled.
            if (Global.Settings.DB_EnablePortalLogin && username != null && password != null)
            {
                EmailAddressBox.Text = username;
                PasswordBox.Text = password;
                LoginButton_Click(null, null);
            }
        }

        /// <summary>
        /// Renders the children.
        /// </summary>
        /// <param name="writer">The <see cref="T:System.Web.UI.HtmlTextWriter"/> used to write the content to the client.</param>
        protected override void RenderChildren(HtmlTextWriter writer)
        {
            // The markup is written by hand, so the children are rendered only in the places
            // chosen here.
            writer.Write("<table class='cDataTable'>");
            writer.Write("<tbody>");
            if (this.Page.User != null && this.Page.User.Identity != null && this.Page.User.Identity.IsAuthenticated)
            {
                // User is logged in

                writer.Write("<tr><td>{0}</td></tr>", BridaNix.Data.Strings.Main.WebParts.CustomerLogin.LoggedInAs);
                writer.Write("<tr><td><div class=\"UserNameLogin\"><b>{0}</b></div></td></tr>", this.Page.User.Identity.Name);
                writer.Write("<tr><td><div class='fr'>");
                // The preferences link appears only for a portal user who is not a local agent,
                // has user data and has a non-zero user ID.
                if (!UserHelper.PortalUser.IsLocalAgent && UserHelper.PortalUser.UserData != null && UserHelper.PortalUser.UserID != 0)
                {
                    this.MyAccountButton.RenderControl(writer);
                    writer.Write(" | ");
                }

                this.LogoutButton.RenderControl(writer);
                writer.Write("</div></td></tr>");
            } 
            else
            {
                // User not logged in
                writer.Write("<tr><td class='Label'>{0}</td><td>", BridaNix.Data.GlobalStrings.Username);
                this.EmailAddressBox.RenderControl(writer);
                writer.Write("</td></tr>");

                writer.Write("<tr><td class='Label'>{0}</td><td>", BridaNix.Data.GlobalStrings.Password);
                this.PasswordBox.RenderControl(writer);
                writer.Write("</td></tr>");

                writer.Write("<tr><td class='Label'>&nbsp;</td><td>");
                this.RememberMeCheckbox.RenderControl(writer);
                writer.Write("</td></tr>");

                writer.Write("<tr><td class='Label'>&nbsp;</td><td>");
                this.LoginButton.RenderControl(writer);
                writer.Write("</td></tr>");
            }

            writer.Write("</tbody></table>");
        }
    }
}
