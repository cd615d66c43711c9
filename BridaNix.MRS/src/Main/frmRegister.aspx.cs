using System;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;

using BridaNix.Data;
using BridaNix.HelperClasses.BusinessLogic;
using EvbeDex.Web.HttpHandlers;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.Main.WebParts;

using EvbeDex.Common.Text;
using EvbeDex.Common.TimeZone;
using TimeZoneInfo = EvbeDex.Common.TimeZone.TimeZoneInfo;
using EvbeDex.Web.Localization;

using RegisterStrings = BridaNix.Data.Strings.Main.frmRegister;

namespace BridaNix.MRS.Main
{
	/// <summary>
	/// frmRegister page for registering users
	/// </summary>
	public class frmRegister : CustomPage
	{
		protected BreadcrumbsPanel BreadcrumbsPanel1;
		protected ImportantLinks ImportantLinks1;
		protected RecentNews RecentNews1;
		protected LiveChatIndicator LiveChatIndicator1;
		protected TipTextPanel TipTextPanel1;
		#region Controls
		/// <summary>
		/// GlobalizedLabel control
		/// </summary>
		protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel7;
		/// <summary>
		///GlobalizedLabel control
		/// </summary>
		protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel6;
		/// <summary>
		///control for UsernameBox
		/// </summary>
		protected TextBox UsernameBox;
		/// <summary>
		///control for GlobalizedLabel1
		/// </summary>
		protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel1;
		/// <summary>
		///control for PasswordBox1
		/// </summary>
		protected TextBox PasswordBox1;
		/// <summary>
		///control for GlobalizedLabel2
		/// </summary>
		protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel2;
		/// <summary>
		///control for PasswordBox2
		/// </summary>
		protected TextBox PasswordBox2;
		/// <summary>
		///control for RememberMeBox
		/// </summary>
		protected EvbeDex.Web.Controls.GlobalizedCheckbox RememberMeBox;
		/// <summary>
		///control for GlobalizedLabel3
		/// </summary>
		protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel3;
		/// <summary>
		///control for EmailBox
		/// </summary>
		protected TextBox EmailBox;
		/// <summary>
		///control for GlobalizedLabel4
		/// </summary>
		protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel4;
		/// <summary>
		///control for RealNameBox
		/// </summary>
		protected TextBox RealNameBox;
		/// <summary>
		/// GlobalizedLabel control
		/// </summary>
		protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel5;
		/// <summary>
		/// TimeZoneList control
		/// </summary>
		protected DropDownList TimeZoneList;
		/// <summary>
		/// CaptchaRow control.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlTableRow CaptchaRow;
		/// <summary>
		/// GlobalizedLabel10 control.
		/// </summary>
		protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel10;
		/// <summary>
		/// imgCaptcha control.
		/// </summary>
		protected System.Web.UI.WebControls.Image imgCaptcha;
		/// <summary>
		/// txtCaptcha control.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtCaptcha;
		/// <summary>
		/// SubmitIcon control.
		/// </summary>
		protected EvbeDex.Web.Controls.SimpleButton SubmitIcon;
		/// <summary>
		/// CancelIcon control.
		/// </summary>
		protected EvbeDex.Web.Controls.SimpleButton CancelIcon;
		#endregion		
		#region Methods

		/// <summary>
		/// Handles the Init event of the page.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			// The list is rebuilt on every request with view state off. Filling it before
			// base.OnInit means its items exist before the posted selection is restored.
			FillTimeZones();
			base.OnInit(e);
		}
		/// <summary>
		/// Event handler for the cancel button
		/// </summary>
		public void CancelIcon_Click(object sender, EventArgs e)
		{
			Response.Redirect("Default.aspx");
		}

		/// <summary>
		/// Handles the Load event of the page.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			Title = GlobalStrings.Register;

			// Registration is only open with the internal login provider and registration enabled.
			if(Global.Settings.DB_LoginProvider != "internal" || !Global.Settings.DB_EnableRegistration)
			{
				Response.Redirect("~/Default.aspx");
			}

			BreadcrumbsPanel1.AddBreadcrumb(GlobalString("~BreadCrumb_Home"), "Default.aspx");
			BreadcrumbsPanel1.AddBreadcrumb(GlobalString("~BreadCrumb_Register"), "");

			UsernameBox.Focus();

			if(!IsPostBack)
			{
                // The captcha is generated only on first load. The submit check uses this row's
                // visibility.
                CaptchaRow.Visible = Global.Settings.DB_RequireCaptchaForRegistration;
				CaptchaImageHandler.RegenerateSessionCaptcha();
				imgCaptcha.ImageUrl = CaptchaImageHandler.CaptchaImageUrl();
			}
		}

		/// <summary>
		/// Populates the list of time zones
		/// </summary>
		private void FillTimeZones()
		{
			TimeZoneInfo defaultZone = UserHelper.GetDefaultTimeZone();

			TimeZoneList.EnableViewState = false;
			TimeZoneList.Items.Clear();
			foreach (TimeZoneInfo zone in TimeZoneImporter.ImportDefaults())
			{
				ListItem item = new ListItem(zone.DisplayName, zone.Index.ToString());
				if (zone.Index == defaultZone.Index)
					item.Selected = true;
				TimeZoneList.Items.Add(item);
			}
		}

		/// <summary>
		/// Event handler for the save button
		/// </summary>
		public void SubmitIcon_Click(object sender, EventArgs e)
		{
			// Whitespace-only input counts as empty. PasswordBox2 is covered by the match check
			// further down.
			if (RealNameBox.Text.Trim().Length == 0 || UsernameBox.Text.Trim().Length == 0 || EmailBox.Text.Trim().Length == 0 || PasswordBox1.Text.Trim().Length == 0)
			{
				ResultFailure = RegisterStrings.Error_MustEnterAllFields;
				return;
			}

			// Every parsed address is checked, and one department POP address is enough to reject
			// the form.
			var emails = EmailParser.GetEmailAddressesWithRegex(EmailBox.Text);
			if (emails.Count == 0)
			{
				ResultFailure = RegisterStrings.Error_EmailInvalid;
				return;
			}
			foreach (var email in emails)
			{
				if (TicketHandling.IsADepartmentPOPEmail(email))
				{
					ResultFailure = RegisterStrings.Error_EmailInvalid;
					return;
				}
			}

			UserEntity existUser = UserEntity.GetByUsername(UsernameBox.Text.Trim(), false);

			if (existUser != null)
			{
				ResultFailure = RegisterStrings.Error_UsernameInUse;
				return;
			}

			// The in-use check uses the trimmed raw text, not the parsed addresses.
			existUser = UserEntity.GetByEmail(EmailBox.Text.Trim());

			if (existUser != null)
			{
				ResultFailure = RegisterStrings.Error_EmailInUse;
				return;
			}

			// The passwords are compared untrimmed, although the emptiness check trimmed them.
			if (PasswordBox1.Text != PasswordBox2.Text)
			{
				ResultFailure = GlobalStrings.ErrorPasswordMatch;
				return;
			}

            if (CaptchaRow.Visible && !CaptchaImageHandler.CaptchaMatches(txtCaptcha.Text))
            {
                // A wrong answer gets a fresh captcha, so each image can be answered only once.
                CaptchaImageHandler.RegenerateSessionCaptcha();
                imgCaptcha.ImageUrl = CaptchaImageHandler.CaptchaImageUrl();
                ResultFailure = RegisterStrings.Error_FailedCaptcha;
                txtCaptcha.Text = "";
                txtCaptcha.Focus();
                return;
            }

			UserEntity newUser = new UserEntity();
			newUser.DisplayName = RealNameBox.Text.Trim();
			newUser.UserName = UsernameBox.Text.Trim();
			newUser.AuthenticationType = (int)UserEntity.AuthenticationTypeEntityEnum.BridaNix;
			newUser.PasswordFormat = (int)UserEntity.UserPasswordFormat.Plaintext;
			newUser.Password = PasswordBox1.Text;
			newUser.Email = EmailBox.Text.Trim();
			newUser.Language = Translation.CurrentTranslation.LanguageCode;

			// The value is the zone Index string written by FillTimeZones.
			newUser.TimeZone = int.Parse(TimeZoneList.SelectedValue);

			// Save must come first so UserID is assigned before the role row and the verification
			// email use it.
			newUser.Save();

			UserInRoleEntity userInRole = new UserInRoleEntity();
			userInRole.UserID = newUser.UserID;
			userInRole.RoleID = RoleEntity.Role_RegisteredUser;
			userInRole.Save();

			UserEmails.SendUserVerificationEmail(newUser.UserID);

			// RememberMeBox decides whether the auth cookie persists.
			FormsAuthentication.SetAuthCookie(newUser.UserName, RememberMeBox.Checked);

			// Redirect to the top of the support center
			Response.Redirect("Default.aspx?doneRegistering=true");
		}
		#endregion
	}
}
