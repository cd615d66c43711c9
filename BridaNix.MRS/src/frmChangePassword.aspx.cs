using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using BridaNix.Data;
using BridaNix.HelperClasses.BusinessLogic;

namespace BridaNix.MRS {
    /// <summary>
    /// New and forgotten passwords page
    /// </summary>
    public partial class frmChangePassword : MRS.HelperClasses.CustomPage {
        /// <summary>
        /// Whether the password is being changed from an emailed hash or from existing password
        /// </summary>
        private bool passwordResetFromEmail {
            get;
            set;
        }

        /// <summary>
        /// Current user reference
        /// </summary>
        private UserEntity CurrentUser {
            get;
            set;
        }

        /// <summary>
        /// Initialize the page
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e) {
            this.SaveTextImageButton.Click += new System.EventHandler(this.SaveTextImageButton_Click);
            base.OnInit(e);
        }

        /// <summary>
        /// Page load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e) {
            // This flag is not kept across requests. On postback it becomes true again only when
            // the h branch below runs.
            if (!IsPostBack) {
                this.passwordResetFromEmail = false;
            }

            this.Title = GlobalStrings.ChangePassword;
            this.lblWelcomeMessage.Text = GlobalStrings.PasswordExplanation;

            string h = Request.QueryString["h"];
            // The user is reloaded from the User query value on every request. A missing or
            // non-positive value leads to the login redirect.
            int userID = GetQueryInt("User");
            if (userID > 0) {
                this.CurrentUser = UserEntity.GetByUserID(userID);
            }

            if (this.CurrentUser == null) {
                // Response.Redirect with one argument ends the response, so the code below does
                // not run.
                Response.Redirect("Login.aspx");
                return;
            }
            // The key joins the prefix and the user ID, e.g. PasswordRequirementsText42 for user
            // 42. A value means this user was sent here to set a new password.
            object passwordRequirementsText = Session[string.Concat("PasswordRequirementsText", this.CurrentUser.UserID)];

            // A hash that differs from the user's verification hash is rejected unless the session
            // entry exists.
            if (!h.IsNullOrEmpty() && this.CurrentUser.VerificationHash != h && passwordRequirementsText == null) {
                Response.Redirect("Login.aspx?passwordSent=false");
            } else if (h.HasValue()) {
                this.txtOldPassword.Visible = false;
                this.passwordResetFromEmail = true;
                this.lblWelcomeMessage.Text = GlobalStrings.PasswordExplanationFromEmail;
            }

            this.lblUsername.Text = this.CurrentUser.UserName;

            // Without the session entry or a hash, the page is not offered.
            if (passwordRequirementsText == null && h.IsNullOrEmpty()) {
                //User logged in but not creating new pw. Redirect back to login page.
                Response.Redirect("Login.aspx");
            }
        }

        /// <summary>
        /// Save and move to the logon page or failure page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void SaveTextImageButton_Click(object sender, EventArgs e) {
            if (!this.ValidateSettings()) return;

            // With a hash in the query, the strength check is told to override the old password.
            bool overrideOldPassword = !Request.QueryString["h"].IsNullOrEmpty();

            // The old password is compared only when the change did not come from an email link.
            if (!this.passwordResetFromEmail && this.CurrentUser.Password != this.txtOldPassword.Text) {
                this.ResultFailure = GlobalStrings.PasswordChangeError;
                return;
            }

            string requirements;
            if (!BridaNix.HelperClasses.Security.PasswordStrength.CheckForPasswordRequirements(this.CurrentUser.UserName, this.CurrentUser.Password, this.txtNewPassword.Text, out requirements, overrideOldPassword)) {
                this.ResultFailure = BridaNix.HelperClasses.Security.PasswordStrength.GetRequirementsText(requirements);
                return;
            }

            this.CurrentUser.Password = this.txtNewPassword.Text.Trim();
            this.CurrentUser.Save();
            // Clear it
            Session[string.Concat("PasswordRequirementsText", this.CurrentUser.UserID)] = null;
            // The user name is URL-encoded so the login page can prefill it.
            Response.Redirect(string.Format("Login.aspx?username={0}", Server.UrlEncode(CurrentUser.UserName)));
        }
    }
}
