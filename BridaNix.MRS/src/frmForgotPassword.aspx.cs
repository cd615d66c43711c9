/*
 * Lets a user request a password-reset email. When retrieval is disabled by a global setting, the
 * page shows a notice and leaves only Cancel. Otherwise, on first load it creates a session
 * captcha and can prefill the user name from the id query value. OK checks the captcha and the
 * user name, looks up the user, sends the email, and redirects to the login page. Every validation
 * failure regenerates the captcha, so each retry needs a new answer. Both buttons lead back to
 * Login.aspx.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using BridaNix.Data;
using EvbeDex.Web;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS {
    /// <summary>
    /// Page to request a new password email
    /// </summary>
    public partial class frmForgotPassword : MRS.HelperClasses.CustomPage {
        static bool m_EmailSent = false;

        /// <summary>
        /// Setup page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e) {
            this.Title = GlobalStrings.ForgotPassword;

            // When retrieval is off, the input controls and OK are hidden and focus goes to
            // Cancel. The method returns before any captcha is made.
            if (!GlobalVariables.EnablePasswordRetrieval.Value) { //disabled
                this.GlobalizedLabel1.Text = GlobalStrings.ForgotPasswordNotAvailable;
                this.txtUserName.Visible = false;
                this.GlobalizedLabel2.Visible = false;
                this.txtCaptcha.Visible = false;
                this.imgCaptcha.Visible = false;
                this.btnOk.Visible = false;
                this.btnCancel.Focus();
                return;
            }

            this.GlobalizedLabel1.Text = GlobalStrings.SendPasswordResetEmail;
            // On postback the captcha is not regenerated, so btnOk_Click can still compare the
            // answer against the captcha that was shown.
            if (IsPostBack) return;
            this.txtUserName.Focus();
            m_EmailSent = false;

            Captcha();

            // The id query value only prefills the user-name box on first load.
            var id = Request.QueryString["id"];
            if (!string.IsNullOrEmpty(id)) this.txtUserName.Text = id;
        }

        /// <summary>
        /// Initialize page
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e) {
            this.Load += new System.EventHandler(this.Page_Load);
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            base.OnInit(e);
        }

        /// <summary>
        /// Setup captcha
        /// </summary>
        private void Captcha() {
            // A new captcha is stored in the session before its image URL is built, so the image
            // and the expected answer stay in step. The old answer is cleared from the text box.
            EvbeDex.Web.HttpHandlers.CaptchaImageHandler.RegenerateSessionCaptcha();
            this.imgCaptcha.ImageUrl = EvbeDex.Web.HttpHandlers.CaptchaImageHandler.CaptchaImageUrl();
            this.txtCaptcha.Text = string.Empty;
        }

        /// <summary>
        /// Validate captcha and go back to logon page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnOk_Click(object sender, EventArgs e) {
            if (m_EmailSent) {
                Response.Redirect("Login.aspx", true);
                return;
            }

            string captchaText = this.txtCaptcha.Text;
            // An empty answer fails without a comparison.
            if (string.IsNullOrEmpty(captchaText) || !EvbeDex.Web.HttpHandlers.CaptchaImageHandler.CaptchaMatches(captchaText))
                base.ResultFailure = GlobalStrings.CaptchaTextError;

            //Validate username
            string userName = this.txtUserName.Text.Trim();
            // If both checks fail, this message replaces the captcha message, so only the
            // user-name error is shown.
            if (string.IsNullOrEmpty(userName))
                base.ResultFailure = GlobalStrings.EnterUserName;

            // Any failure issues a new captcha before returning, so the same answer cannot be
            // resent.
            if (!string.IsNullOrEmpty(base.ResultFailure))
            {
                Captcha();
                return;
            }

            //Check username
            UserEntity user = UserEntity.GetByUsername(this.txtUserName.Text);
            // An unknown user and a user with no email address get the same not-found message, and
            // the captcha is regenerated.
            if (user == null || user.Email.IsNullOrEmpty())
            {
                ((CustomPageBase)(CustomPage)this.Page).ResultFailure = GlobalStrings.ErrorUserNotFound;
                Captcha();
                return;
            }
            BridaNix.HelperClasses.BusinessLogic.UserEmails.SendLoginInformationManagement(user.UserID);

            // The passwordSent=true query value is what the login page receives after the email is
            // sent.
            Response.Redirect("Login.aspx?passwordSent=true");
            
        }

        /// <summary>
        /// Cancel and go to logon page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnCancel_Click(object sender, EventArgs e) {
            // Passing true to Redirect ends the response right after the redirect is issued.
            Response.Redirect("Login.aspx", true);
        }
    }
}
