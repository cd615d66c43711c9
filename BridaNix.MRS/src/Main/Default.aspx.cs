/*
 * Builds the portal home page for the signed-in user. It refreshes the user's login data and warns
 * a registered user with an unverified email when any portal feature requires verification. It
 * also passes the popular-article window to its web part. On the first request it turns
 * query-string flags into one success message and resends the verification email at most once per
 * two minutes per session. If no other message was set, it finally tells a local agent they are in
 * the portal.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.HelperClasses.Security;
using BridaNix.Data;
using BridaNix.Data.Enums;

namespace BridaNix.MRS.Main
{
	public partial class Default : CustomPage
	{
		protected void Page_Load(object sender, EventArgs e)
		{
            BreadcrumbsPanel1.AddBreadcrumb(GlobalString("~BreadCrumb_Home"), "");

            // Get updated user data for verification check
            UserHelper.PortalUser.RefreshLogin(this.Context, this.User.Identity.Name, false);
            if (UserHelper.PortalUser.UserData != null)
            {
                // The user data is refreshed just above, so this check sees the current
                // verification state.
                if (UserHelper.PortalUser.IsRegisteredUser && UserHelper.PortalUser.UserData.IsEmailVerified == false)
                {
                    // Unverified has an email address
                    if (UserHelper.PortalUser.UserData.Email.HasValue())
                    {
                        // The warning links back here with resend=true, and only when some portal
                        // feature needs verification. Otherwise an unverified user gets no prompt.
                        if (Global.Settings.DB_WebSupportChatSystemRestriction == RolePermissionTypes.VerifiedUsers ||
                            EffectiveRolePermissions.KBRequiresVerification() ||
                            EffectiveRolePermissions.NewsRequiresVerification() ||
                            Global.Settings.DB_WebSupportNewTicketRestriction == RolePermissionTypes.VerifiedUsers || 
                            Global.Settings.DB_WebSupportViewTicketRestriction == RolePermissionTypes.VerifiedUsers)
                        {
                            ResultFailure = String.Format(Data.Strings.Main.Default.VerificationRequired, "default.aspx?resend=true");
                        }
                    }
                }
            }

            // Set on every request, postbacks included.
            KBPopularArticles1.DaysToInclude = Global.Settings.DB_KBPopularArticleDays;

			if (!Page.IsPostBack)
			{
                // The flags are checked in this order, and only the first one equal to "true"
                // produces a message.
                if (Request.QueryString["doneRegistering"] == "true")
                {
                    ResultSuccess = Data.Strings.Main.Default.RegistrationThankYou;
                }
                else if (Request.QueryString["passwordSent"] == "true")
                {
                    ResultSuccess = Data.Strings.Main.Default.PasswordEmailSent;
                }
                else if (Request.QueryString["resend"] == "true")
                {
                    // resend email
                    DateTime lastSent = DateTime.MinValue;
                    // With no timestamp in the session, lastSent stays DateTime.MinValue, so the
                    // gap is huge and the first resend always goes out.
                    if (Session["frmMySettings_LastVerificationEmailSent"] != null)
                    {
                        lastSent = (DateTime)Session["frmMySettings_LastVerificationEmailSent"];
                    }
                    // The gap must be strictly more than two minutes: after a send at 10:00:00, a
                    // retry at 10:02:00 is refused and one at 10:02:01 sends.
                    if ((DateTime.UtcNow - lastSent).TotalMinutes > 2)
                    {
                        UserEmails.SendUserVerificationEmail(UserHelper.PortalUser.UserID);
                        ResultSuccess = Strings.Main.frmMySettings.VerificationSent;
                        // Stamped only after a send, so refused retries do not extend the wait.
                        Session["frmMySettings_LastVerificationEmailSent"] = DateTime.UtcNow;
                    }
                    else
                    {
                        ResultSuccess = Strings.Main.frmMySettings.VerificationCannotBeSentTooSoon;
                    }
                }
                // The agent notice never replaces another message, including the verification
                // warning set earlier.
                if (string.IsNullOrEmpty(ResultSuccess) &&
                    string.IsNullOrEmpty(ResultFailure) &&
                    UserHelper.PortalUser.IsLocalAgent)
                {
                    ResultSuccess = String.Format(Data.GlobalStrings.Login_AgentInPortal, WebPath.VirtualAppPath);
                }
            }
		}
	}
}
