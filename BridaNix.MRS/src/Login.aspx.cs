using System;
using System.IO;
using System.Collections;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using EvbeDex.Web;
using EvbeDex.Web.Localization;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS
{
	/// <summary>
	/// Login aspx page.
	/// </summary>
	public class Login : CustomPage
	{
		/// <summary>
		/// Login header.
		/// </summary>
		protected EvbeDex.Web.Controls.GlobalizedLabel Glbl1;
		
		/// <summary>
		/// Instructions label.
		/// </summary>
		protected EvbeDex.Web.Controls.GlobalizedLabel Glbl2;

		/// <summary>
		/// Username input.
		/// </summary>
		protected TextBox txtUserName;

		/// <summary>
		/// Password label.
		/// </summary>
		protected EvbeDex.Web.Controls.GlobalizedLabel Glbl3;

		/// <summary>
		/// Password input.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtPassword;
		
		/// <summary>
		/// Language label.
		/// </summary>
		protected EvbeDex.Web.Controls.GlobalizedLabel Glbl4;
		/// <summary>
		/// Language drop down.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList LanguageList;
		
		/// <summary>
		/// Enter click button.
		/// </summary>
		protected System.Web.UI.WebControls.ImageButton btnEnterClick;
		
		/// <summary>
		/// Login image button.
		/// </summary>
		protected EvbeDex.Web.Controls.ButtonBarIcon LoginImageButton;
		
		/// <summary>
		/// Help image button.
		/// </summary>
		protected EvbeDex.Web.Controls.ButtonBarIcon HelpImageButton;
		
		/// <summary>
		/// Remember me checkbox.
		/// </summary>
		protected CheckBox chkAutoLogin;
		
		/// <summary>
		/// Error row.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlTableRow trTheError;
		
		/// <summary>
		/// Error text.
		/// </summary>
		protected Label TheError;

		/// <summary>
		/// Raises the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			Title = BridaNix.Data.GlobalStrings.Login;

			txtUserName.Focus();

			// This hidden image button's click runs the same login as the login button. Under IE
			// it is shrunk to zero size.
			btnEnterClick.ImageUrl = WebPath.VirtualAppPath + "s.gif";
			if (Request.Browser.Browser.EqualsInvariant("ie"))
			{
				btnEnterClick.Width = 0;
				btnEnterClick.Height = 0;
			}

			// set the help URL here
			HelpImageButton.NavigateURL = UrlFactory.GetHelpURL("login");

			// Only on the first request. Postbacks are left to the button and language handlers.
			if (!IsPostBack) 
			{
				txtUserName.Focus();
				
				// Set this so that languages can be selected at login
				SetLanguageList(null);

				// Credentials posted from another form under the field names "username" and
				// "password" are copied into the boxes and logged in at once. Both fields must be
				// present.
				string username = Request.Form["username"];
				string password = Request.Form["password"];
				if (username != null && password != null)
				{
					txtUserName.Text = username;
					txtPassword.Text = password;
					LoginImageButton_Click(null, EventArgs.Empty);
				}

				//may have actually logged in, so redirect them now
			    try
			    {
			        // Redirecting a user who is already authenticated is skipped only when
			        // "autologin" is "false", in any letter case. If it is absent or has any other
			        // value, the redirect is allowed.
			        if (Request.QueryString["autologin"] == null || Request.QueryString["autologin"].ToLowerInvariant() != "false")
                    {
                        if (UserHelper.ManagementUser.IsAuthenticated)
                        {
                            string message;
                            // A user signed in by cookie is checked against the license limit
                            // again. If over the limit, the user is logged out and stays here with
                            // the error shown.
                            if (!UserHelper.IsAgentWithinLicenseLimit(UserHelper.ManagementUser.UserData, out message))
                            {
                                UserHelper.ManagementUser.Logout(this.Context);
                                trTheError.Visible = true;
                                TheError.Text = GlobalString(message);
                                return;
                            }

                            // The ticket number is handed to the next page through the session. It
                            // is stored even when the query value is absent.
                            Session["___autoticketnumber"] = Request.QueryString["autoticketnumber"];

                            Response.Redirect("~/Root.aspx");
                        }
			        }
			    }
			    catch (Exception)
			    {
			        // Do nothing.  Redirecting in page load aborts the thread.
			    }
			}
		}


		/// <summary>
		/// Login is clicked.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void LoginImageButton_Click(object sender, System.EventArgs e)
		{
			string message;
			// The license limit is checked for the user with this username before the password is
			// checked at all.
			if (!UserHelper.IsAgentWithinLicenseLimit(UserEntity.GetByUsername(txtUserName.Text), out message))
			{
				TheError.Text = GlobalString(message);
				trTheError.Visible = true;
				return;
			}

			// Check credentials and login
            var user = UserHelper.ManagementUser.Login(HttpContext.Current, txtUserName.Text, txtPassword.Text, chkAutoLogin.Checked, out message);
            if (user == null)
			{
                // The failure message is used as a resource key and shown in the current language.
                TheError.Text = EvbeDex.Common.ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(message);
						trTheError.Visible = true;
				return;
			}

            // Same hand-off of the ticket number as the automatic redirect in Page_Load.
            Session["___autoticketnumber"] = Request.QueryString["autoticketnumber"];
		    RedirectFromLoginPage(CustomPage.RedirectType.Management, user);
		}

		/// <summary>
		/// Changes the language dictionary.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void LanguageList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// The cookie lasts ten years. SetLanguageList reads it back when no language is
				// passed in.
				Response.Cookies.Add(new HttpCookie("SelectedLanguage", LanguageList.SelectedValue){Expires = DateTime.UtcNow.AddYears(10)});
				// If this lookup throws, the cookie has already been written and the remaining
				// steps are skipped.
				EvbeDex.Web.Localization.Translation.CurrentTranslation = EvbeDex.Web.Localization.Translation.GetDictionary()[LanguageList.SelectedValue];
				
				Global.SetLanguage();
				// Rebuilds the list so its texts show in the new language and the chosen item
				// stays selected.
				SetLanguageList(LanguageList.SelectedValue);

				// set the help URL here since the language could have changed
				HelpImageButton.NavigateURL = UrlFactory.GetHelpURL("login");
			}
			catch
			{
			}
		}

		/// <summary>
		/// Enters the click_ click.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Web.UI.ImageClickEventArgs"/> instance containing the event data.</param>
		public void btnEnterClick_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			LoginImageButton_Click(sender, e);
		}

		/// <summary>
		/// Sets the language list (for this page only).
		/// </summary>
		public void SetLanguageList(string sellang) 
		{
			// Builds one item per translation file. The file name before the first dot is the
			// culture name, for example "de" from "de.xml".
			LanguageList.Items.Clear();

			DirectoryInfo di = new DirectoryInfo(WebPath.PhysicalAppPath + @"App_Data/Translations");
			SortedList sl = new SortedList(32);
			foreach(FileInfo fi in di.GetFiles("*.xml"))
			{
				string lcid = fi.Name.Split('.')[0];
				string nativeName = lcid;
				string englishName = lcid;
				try
				{
					// A name that is not a known culture throws here, and both display names stay
					// the raw file prefix.
					CultureInfo ci = new CultureInfo(lcid);
					nativeName = ci.NativeName;
					englishName = ci.EnglishName;
				}
				catch {}

				// For example "de" gives "German - Deutsch". When the two names are equal, only
				// one is shown.
				if (nativeName != englishName) {
					nativeName = string.Format("{0} - {1}", englishName, nativeName);
				}

				// The SortedList orders items by display text. Two files with the same display
				// text make Add throw.
				sl.Add(nativeName, new ListItem(nativeName, lcid));
			}

			// The browser-language item stays selected unless a language cookie is set or a
			// non-empty language is passed in.
			ListItem lItemDefault = new ListItem(BridaNix.Data.Strings.Login.LanguageOfBrowser, "") {Selected = true};
			// Once this is true, later matches are skipped, so at most one item gets selected.
			bool selected = true;
			try {
				if (sellang == null)
				{
					HttpCookie lcid = Request.Cookies["SelectedLanguage"];
					if (lcid != null && lcid.Value.Trim().Length > 0)
					{
						selected = false;
						lItemDefault.Selected = false;
					}
				}
				else if (sellang.Length > 0)
				{
					selected = false;
					lItemDefault.Selected = false;
				}
			} catch {}

			LanguageList.Items.Add(lItemDefault);
			foreach(string key in sl.Keys)
			{
				ListItem li = (ListItem)sl[key];
				if (sellang == null) {
					// When a cookie is set, the item is matched on the current UI culture's full
					// name or its two-letter language name.
					if ((li.Value == Thread.CurrentThread.CurrentUICulture.ToString() || li.Value == Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName) && !selected) {
						selected = true;
						li.Selected = true;
					}
				} else {
					// A language passed in explicitly must match the item value exactly.
					if (li.Value == sellang && !selected) {
						selected = true;
						li.Selected = true;
					}
				}
				LanguageList.Items.Add(li);
			}

            chkAutoLogin.Text = BridaNix.Data.Strings.Login.RememberMe;
		}

		public static object upgradelocker = new object();
	}
}
