/*
 * Confirms a user's email address from a verification link on the first request to the page. The
 * link data comes either from one "vv" value holding user ID, creation-time value and email, or
 * from the separate "un", "uid" and "vrfy" values. The user is loaded by ID. The email must equal
 * the user name, and the time value must match the account's creation time. On a match the account
 * is marked verified and saved, and the user and role caches are cleared. A missing user, a
 * mismatch or an exception shows the not-verified message.
 */
using System;
using System.Web.UI.WebControls;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.Main.WebParts;
using BridaNix.Data;
using BridaNix.Data.Caching;
using static BridaNix.Data.Strings.Main;
using EvbeDex.Web.Controls;

namespace BridaNix.MRS.Main
{
	/// <summary>
	/// Summary description for frmVerifyAccount.
	/// </summary>
	public class frmVerifyAccount : CustomPage
	{
		protected BreadcrumbsPanel BreadcrumbsPanel1;
		protected TipTextPanel TipTextPanel1;
		protected GlobalizedLabel GlobalizedLabel7;
		protected Label VerificationResultsLabel;
		protected SimpleButton ContinueIcon;

		protected void Page_Load(object sender, EventArgs e)
		{
			BreadcrumbsPanel1.AddBreadcrumb(GlobalString("~BreadCrumb_Home"), "Default.aspx");
			BreadcrumbsPanel1.AddBreadcrumb(GlobalString("~BreadCrumb_VerifyAccount"), "");

			// Put user code to initialize the page here
			if (!IsPostBack)
			{
				try
				{
					string emailAddress = "";
					int userId = 0;
					long creationDateBin = 0;
					bool isNew = false;

					string newFormVerify = Request.QueryString["vv"];
					if (!string.IsNullOrEmpty(newFormVerify))
					{
						string[] split = newFormVerify.Split(new char[] { '_' }, 3);
						if (split.Length == 3)
						{
							// A failed parse leaves 0. Any three-part value sets isNew, so the
							// separate query values are then ignored.
							Int32.TryParse(split[0], out userId);
							Int64.TryParse(split[1], out creationDateBin);
							emailAddress = split[2];
							isNew = true;
						}
					}

					if (!isNew)
					{
						emailAddress = Request.QueryString["un"];
						Int32.TryParse(Request.QueryString["uid"], out userId);
						Int64.TryParse(Request.QueryString["vrfy"], out creationDateBin);
					}

					UserEntity user = UserCache.GetByUserID(userId);
					if (user == null)
					{
						ProblemHandler.ReportProblem(string.Format("User {0} not found in verification page", Request.QueryString["uid"]), true, false);
						VerificationResultsLabel.Text = Data.Strings.Main.frmVerifyAccount.AccountNotVerified;
						return;
					}

					// Rebuilding with UTC kind from the stored ticks keeps ToFileTimeUtc from
					// applying a local-to-UTC shift.
					DateTime cmpTime = new DateTime(user.DateCreatedUTC.Ticks, DateTimeKind.Utc);
					if (emailAddress.EqualsInvariant(user.UserName))
					{
						// The link value is accepted either as a Windows file time or as raw ticks
						// of the creation time.
						if (cmpTime.ToFileTimeUtc() == creationDateBin || cmpTime.Ticks == creationDateBin)
						{
							// An already verified account still reaches the cache clearing below,
							// but nothing is saved.
							if (user.IsEmailVerified)
							{
								VerificationResultsLabel.Text = Data.Strings.Main.frmVerifyAccount.AccountAlreadyVerified;
							}
							else
							{
								VerificationResultsLabel.Text = Data.Strings.Main.frmVerifyAccount.AccountVerified;
								user.IsEmailVerified = true;
								user.Save();
							}

							UserHelper.ClearUserCache(user.UserName);
							HelperClasses.Providers.STRoleProvider.ClearRoleCache(user.UserName);

							return;
						}
					}
					// Reached when the email or the time value does not match.
					VerificationResultsLabel.Text = Data.Strings.Main.frmVerifyAccount.AccountNotVerified;
				}
				catch (Exception ex)
				{
					ProblemHandler.ReportProblem(ex, "Problem in verification", true, false);
					VerificationResultsLabel.Text = Data.Strings.Main.frmVerifyAccount.AccountNotVerified;
				}
			}
		}


		protected void VerificationContinueButton_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Default.aspx");
		}
	}
}
