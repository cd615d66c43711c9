using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using EvbeDex.Common.Text;
using EvbeDex.Web.ValidatedControls;

using BridaNix.Data;
using BridaNix.Data.Utilities;

using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.Main.WebParts;

namespace BridaNix.MRS.Main.TicketPanels
{
	/// <summary>
	/// A panel for customers to look up tickets by ticket number and email address
	/// </summary>
	public class TicketLookupBox : CustomerSidePanelBase
	{
		protected VTextBox TicketNumberBox = new VTextBox();
		protected VTextBox EmailAddressBox = new VTextBox();
		protected EvbeDex.Web.Controls.SimpleButton SearchButton = new EvbeDex.Web.Controls.SimpleButton();

        #region Events
        /// <summary>
		/// Initializes the search box
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e)
		{
			// Child controls are added during Init so they exist before postback data is loaded
			// and Click fires.
			Controls.Add(TicketNumberBox);
			Controls.Add(EmailAddressBox);
			Controls.Add(SearchButton);
			TicketNumberBox.Mode = VTextBox.Modes.TicketNumber;
			TicketNumberBox.Button = SearchButton;
			BodyClass = "cBody3";
			EmailAddressBox.Mode = VTextBox.Modes.Text;
			EmailAddressBox.Button = SearchButton;
			SearchButton.Text = GlobalStrings.Search;
			SearchButton.Click += SearchButton_Click;
			base.OnInit(e);
		}

		/// <summary>
		/// Searches for a ticket
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SearchButton_Click(object sender, EventArgs e)
		{
			// Check server side to validate the email address
            if (!EmailParser.IsValidEmail(EmailAddressBox.Text.Trim()))
            {

				(Page as CustomPage).ResultFailure = GlobalStrings.InvalidEmail; 
                return;
            }

			// Get the ticket entity
			TicketEntity ticket = TicketEntity.GetByTicketNumber(TicketNumberBox.Text.Trim());
			// Missing tickets and mismatched emails show the same not-found message, so a response
			// cannot confirm which ticket numbers exist.
			if (ticket == null)
			{
				(Page as CustomPage).ResultFailure = BridaNix.Data.Strings.Main.TicketPanels.TicketLookupBox.ErrorNotFound;
                return;
            }
			
			// Check if the email address matches
			string[] email = StringUtilities.ParseOutEmailAddresses(ticket.CustomerEmailAddress);
			bool found = false;
			foreach (string e1 in email)
			{
				if (e1.ToLowerInvariant().Trim() == EmailAddressBox.Text.Trim().ToLowerInvariant()) // check if the customer cc'ed is same as the one finding the ticket
					found = true;

            }
            if (!found)
            {
				(Page as CustomPage).ResultFailure = BridaNix.Data.Strings.Main.TicketPanels.TicketLookupBox.ErrorNotFound;
				return;
			}
			// The ticket page receives the ID, the URL-encoded email and the ticket's verification
			// hash.
			Page.Response.Redirect(string.Format("frmTicket.aspx?ticketid={0}&email={1}&h={2}", ticket.TicketID, HttpUtility.UrlEncode(EmailAddressBox.Text), ticket.VerificationHash));
        }
        #endregion

        #region Methods
        /// <summary>
		/// Loads in predifined settings for a logged in user
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			Title = BridaNix.Data.Strings.Main.TicketPanels.TicketLookupBox.Title;
			// Prefilled only on first load so a posted value typed by the user is not overwritten.
			if (!Page.IsPostBack)
			{
				if (UserHelper.PortalUser.UserData != null)
					EmailAddressBox.Text = UserHelper.PortalUser.UserData.Email; // Fill the user login in with the logged in user's info
			}
		}

		/// <summary>
		/// Renders the form
		/// </summary>
		protected override void RenderChildren(HtmlTextWriter writer)
		{
			// Description
			writer.Write("<div class='PaddedNoteNoTop'>{0}</div>", BridaNix.Data.Strings.Main.TicketPanels.TicketLookupBox.Description);

			// Search Box
			writer.Write("<table class='cDataTable'>");
			writer.Write("<tbody>");
			writer.Write("<tr><td class='MedFixedLabel'>{0}</td><td>", GlobalStrings.TicketNumber);
			TicketNumberBox.RenderControl(writer);
			writer.Write("</td></tr>");
			writer.Write("<tr><td class='MedFixedLabel'>{0}</td><td>", GlobalStrings.EmailAddress);
			EmailAddressBox.RenderControl(writer);
			writer.Write("</td></tr>");
			writer.Write("<tr><td class='MedFixedLabel'></td><td>");
			SearchButton.RenderControl(writer);
			writer.Write("</td></tr>");
			writer.Write("</tbody></table>");
		}
        #endregion
    }
}
