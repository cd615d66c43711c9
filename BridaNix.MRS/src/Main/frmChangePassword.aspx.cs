/*
 * Lets a user who arrives through a link carrying an id and a hash set a new password. Page_Load
 * runs on every request, postbacks included. It looks up the user by id in UserEntity.Cache,
 * checks the link's hash against the user's VerificationHash and keeps the user in CurrentUser. A
 * missing value or a mismatch sends the browser to Default.aspx with passwordChange=false.
 * Submit_Click relies on that CurrentUser, checks the form and saves.
 */
using System;
using System.Web.UI.WebControls;
using EvbeDex.Web.Controls;
using EvbeDex.Web.ValidatedControls;
using BridaNix.Data;
using BridaNix.MRS.Main.WebParts;
using BridaNix.Data.Strings.Main;
using frmChangePasswordStrings = BridaNix.Data.Strings.Main.frmChangePassword;

namespace BridaNix.MRS.Main
{
    public class frmChangePassword : CustomPortalPage
    {

        #region Control Variable Definitions

        protected RecentNews RecentNews1;
        protected PageTitle PageTitle1;
        protected Label InstructionsLabel;
        protected GlobalizedLabel GlobalizedLabel3;
        protected VTextBox UserName;
        protected GlobalizedLabel GlobalizedLabel1;
        protected VTextBox NewPassword;
        protected GlobalizedLabel GlobalizedLabel2;
        protected VTextBox ConfirmPassword;
        protected PortalButton SubmitIcon;
        protected PortalButton CancelIcon;

        #endregion

        /// <summary>
        /// Set by Page_Load on each request and read by Submit_Click; it is not carried from one
        /// request to the next.
        /// </summary>
        private UserEntity CurrentUser { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.ChangePassword;
            BreadCrumb.AddBreadcrumb(GlobalString("~BreadCrumb_Home"), "Default.aspx");
            BreadCrumb.AddBreadcrumb(GlobalString("@ChangePassword"), "");

            InstructionsLabel.Text = frmChangePasswordStrings.Instructions;

            string qsHash = Request.QueryString["h"];
            // Convert.ToInt32 gives 0 when id is absent, so such a link takes the redirect branch;
            // a non-numeric id throws instead.
            int qsId = Convert.ToInt32(Request.QueryString["id"]);
            if (qsId != 0 && !qsHash.IsNullOrEmpty())
            {
                CurrentUser = UserEntity.Cache.Get(qsId);
                if (CurrentUser == null)
                    Response.Redirect("Default.aspx?passwordChange=false");
            }
            else
            {
                Response.Redirect("Default.aspx?passwordChange=false");
            }
            if (CurrentUser != null)
            {
                string h = CurrentUser.VerificationHash;
                // The comparison ignores case, so a hash sent in upper case still matches one
                // stored in lower case.
                if (h.ToLowerInvariant() != qsHash.ToLowerInvariant())
                {
                    Response.Redirect("Default.aspx?passwordChange=false");
                    return;
                }
            }
            else
                Response.Redirect("Default.aspx?passwordChange=false");
        }

        public void Submit_Click(Object sender, EventArgs e)
        {
            string newPass = NewPassword.Text.Trim();
            string confirmPass = ConfirmPassword.Text.Trim();

            // Both fields are trimmed first, so "secret " and "secret" count as equal.
            if (newPass != confirmPass)
            {
                ResultFailure = GlobalStrings.PasswordChangeError;
                return;
            }
            string oldpass = CurrentUser.Password;
            CurrentUser.Password = newPass;
            // If the assignment leaves Password as it was, the new password counts as the old one
            // and the change is rejected.
            if (oldpass == CurrentUser.Password)
            {
                ResultFailure = GlobalStrings.PasswordChangeError;
                return;
            }

            // The typed user name must match the linked account, ignoring case; Save is reached
            // only once all three checks pass.
            if (CurrentUser.UserName.ToLowerInvariant() != UserName.Text.Trim().ToLowerInvariant())
            {
                ResultFailure = GlobalStrings.PasswordChangeError;
                return;
            }

            CurrentUser.Save();

            Response.Redirect("Default.aspx?passwordChange=true");
        }

        public void Cancel_Click(Object sender, EventArgs e)
        {
            Response.Redirect("Default.aspx");
        }
    }
}
