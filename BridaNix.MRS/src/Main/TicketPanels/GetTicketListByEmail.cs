/*
 * Renders a side panel where a customer enters an email address and asks for their ticket list to
 * be mailed to it. The address box is filled from the signed-in user's record on the first
 * request, and a click hands the address to UserEmails.SendUserTicketList, reporting failure or
 * success through the hosting CustomPage. The panel shows only when the current brand has an SMTP
 * account with a server name and a from address, and the global hide setting is off.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;


using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.HelperClasses.Security;
using EvbeDex.Common;
using EvbeDex.Web.Controls;
using EvbeDex.Web.ValidatedControls;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Enums;
using EvbeDex.Web.Localization;
 
namespace BridaNix.MRS.Main.TicketPanels
{
	public class GetTicketListByEmail : WebParts.CustomerSidePanelBase
	{
		protected VTextBox EmailAddressBox = new VTextBox();
		protected SimpleButton SendButton = new SimpleButton();
		
		protected override void OnInit(EventArgs e)
		{
			this.Controls.Add(EmailAddressBox);
			this.Controls.Add(SendButton);
			
			// Set before base.OnInit, so the base panel sees the body class and the controls
			// already added to Controls when it initialises.
			base.BodyClass = "cBody3";
			this.EmailAddressBox.Mode = VTextBox.Modes.Text;
			EmailAddressBox.Button = SendButton;
			SendButton.Text = Strings.Main.TicketPanels.GetTicketListByEmail.SendTickets;
			SendButton.Click += SendButton_Click;
			base.OnInit(e);
		}

		private void SendButton_Click(object sender, EventArgs e)
		{
			string message;
			// On failure the message comes back from SendUserTicketList and is shown unchanged.
			if (!UserEmails.SendUserTicketList(EmailAddressBox.Text, out message))
			{
				((CustomPage)this.Page).ResultFailure = message;
				return;
			}
			else
			{
				((CustomPage)this.Page).ResultSuccess = string.Format(Strings.Main.TicketPanels.GetTicketListByEmail.EmailSent, HttpUtility.HtmlEncode(EmailAddressBox.Text));
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
            // Only on the first request, so a posted address typed by the user is not replaced by
            // the stored one.
            if (!Page.IsPostBack && UserHelper.PortalUser.UserData != null)
            {
                EmailAddressBox.Text = UserHelper.PortalUser.UserData.Email;
            }
			this.Visible = IsAvailable;
			this.Title = Strings.Main.TicketPanels.GetTicketListByEmail.Title;
		}

		private bool IsAvailable
		{
			get
			{
				bool configured = false;
				
				BrandEntity brand = BrandCache.GetCurrentBrandFromContext(HttpContext.Current);
				// A brand with no SMTP account leaves configured false, hiding the panel.
				if (brand.SmtpAccountID != null)
				{
					SmtpAccountEntity smtpAccount = SmtpAccountEntity.Get((int)brand.SmtpAccountID);
					configured = smtpAccount != null && !string.IsNullOrEmpty(smtpAccount.ServerName) && !string.IsNullOrEmpty(smtpAccount.FromAddress);
				}
					
				if (configured)
				{
					// The global hide flag is read only once mail is configured; it can hide the
					// panel but never show it.
					configured = !GlobalSettings.Settings.DB_HideTicketListEmail;
				}
				
				return configured;
			}
		}


		protected override void RenderChildren(HtmlTextWriter writer)
		{
			// The two child controls are rendered inline inside this fixed table, not through the
			// default child rendering.
			writer.Write("<div class='PaddedNoteNoTop'>{0}</div>", Strings.Main.TicketPanels.GetTicketListByEmail.Description);
			writer.Write("<table class='cDataTable'>");
			writer.Write("<tbody>");
			writer.Write("<tr><td class='MedFixedLabel'>{0}</td><td>", GlobalStrings.EmailAddress);
			EmailAddressBox.RenderControl(writer);
			writer.Write("</td></tr>");
			writer.Write("<tr><td class='MedFixedLabel'></td><td>");
			SendButton.RenderControl(writer);
			writer.Write("</td></tr>");
			writer.Write("</tbody></table>");
		}
	}
}
