using System;
using System.Data.SqlClient;

using System.Web.UI;
using System.Web.UI.WebControls;

using BridaNix.MRS.UserControls;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using BridaNix.HelperClasses.BusinessLogic;
using Caching = BridaNix.Data.Caching;

namespace BridaNix.MRS.Main
{
	/// <summary>
	/// Forgot password aspx page.
	/// </summary>
	public class frmForgotPassword : CustomPage
	{
		/// <summary>
		/// Breadcrumbs panel.
		/// </summary>
		protected WebParts.BreadcrumbsPanel BreadcrumbsPanel1;
		
		/// <summary>
		/// Important links panel.
		/// </summary>
		protected WebParts.ImportantLinks ImportantLinks1;
		
		/// <summary>
		/// Recent news panel.
		/// </summary>
		protected WebParts.RecentNews RecentNews1;

	    /// <summary>
	    /// Live chat indicator panel.
	    /// </summary>
	    protected WebParts.LiveChatIndicator LiveChatIndicator1;
		
		/// <summary>
		/// Tip text panel.
		/// </summary>
		protected WebParts.TipTextPanel TipTextPanel1;
		
		/// <summary>
		/// Forgot Password label.
		/// </summary>
		protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel2;
		
		/// <summary>
		/// Instructions label.
		/// </summary>
		protected Label InstructionsLabel;
		
		/// <summary>
		/// Email label.
		/// </summary>
		protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel1;
		
		/// <summary>
		/// Email input.
		/// </summary>
		protected EvbeDex.Web.ValidatedControls.VTextBox EmailBox;
		
		/// <summary>
		/// Submit button.
		/// </summary>
		protected EvbeDex.Web.Controls.SimpleButton SubmitIcon;

		/// <summary>
		/// Cancel button.
		/// </summary>
		protected EvbeDex.Web.Controls.SimpleButton CancelIcon;

		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			BrandEntity brand = Caching.BrandCache.GetCurrentBrandFromContext(this.Context);
            // Uses the brand's own SMTP account when one is set, otherwise the default brand
            // settings.
            SmtpAccountEntity smtpSettings = brand.SmtpAccountID == null ? Caching.BrandCache.GetDefaultBrandSmtpSettings() : SmtpAccountEntity.Get((int)brand.SmtpAccountID);
			BreadcrumbsPanel1.AddBreadcrumb(this.GlobalString("~BreadCrumb_Home"), "Default.aspx");
			// An empty URL marks the last crumb, the current page.
			BreadcrumbsPanel1.AddBreadcrumb(this.GlobalString("~BreadCrumb_ForgotPassword"), "");
			
			string exampleAddress = BridaNix.Data.GlobalStrings.ExampleAtExample;
			if (smtpSettings != null && !string.IsNullOrEmpty(smtpSettings.FromAddress))
			{
				// The @ becomes an HTML entity. The browser still renders it as @.
				exampleAddress = smtpSettings.FromAddress.Replace("@", "&#64;");
			}
			// The instructions format string receives the address as {0}.
			InstructionsLabel.Text = string.Format(BridaNix.Data.Strings.Main.frmForgotPassword.Instructions, exampleAddress);

			EmailBox.Focus();
		}

		/// <summary>
		/// Results are submitted
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		public void Submit_Click(object sender, System.EventArgs e)
		{
			// The user is looked up by the trimmed email. With no match, an error is shown and no
			// email is sent.
			UserEntity user = UserEntity.GetByEmail(EmailBox.Text.Trim());

			if (user == null)
			{
				ResultFailure = BridaNix.Data.Strings.Main.frmForgotPassword.ErrorUserNotFound;
				return;
			}
            
			// Sends the login details to the account found, not to the text typed in.
			UserEmails.SendLoginInformation(user.UserID);

			// The passwordSent=true flag tells the home page that the email was sent.
			Response.Redirect("Default.aspx?passwordSent=true");
		}

        /// <summary>
		/// Home is requested.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        public void Cancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Default.aspx");
		}
	}
}
