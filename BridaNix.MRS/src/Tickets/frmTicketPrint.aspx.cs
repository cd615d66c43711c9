/*
 * Shows one ticket as a print-ready page and opens the browser's print dialog. Page_Load reads the
 * ticket id from the query string, then either fills the labels and ticket controls or switches to
 * the no-data view. It also marks the ticket read for the current management user. On first load
 * it enables tmr1 and schedules window.print(); any later postback disables the timer and closes
 * the window.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web.Controls;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.MRS.UserControls;
using BridaNix.MRS.UserControls.TicketControls;
using EvbeDex.MasterPages.V5;
using EvbeDex.Web.HttpHandlers;

namespace BridaNix.MRS.Tickets
{
	public partial class frmTicketPrint : CustomPage
	{
        #region Fields

        /// <summary>
        /// Stays 0 when the ticketID query value is absent, and int.TryParse also sets it to 0 for
        /// a non-numeric value, so TicketEntityBase.Get then receives 0.
        /// </summary>
        public int TicketID;
        protected TicketEntity TheTicket;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
		{
            CommonCssHandler.RegisterCommonCssFile(this, "Preview_Print");
            ((Inner)Master).HideTitleBar = true;

            if (Request.QueryString["ticketID"] != null)
                int.TryParse(Request.QueryString["ticketID"], out TicketID);

            TheTicket = TicketEntityBase.Get(TicketID);
            if (TheTicket != null)
            {
                mvDataViews.ActiveViewIndex = 0;
                lblTicketNumber.Text = TheTicket.TicketNumber;
                lblEmail.Text = BridaNix.HelperClasses.Email.MailHelper.FormatEmailAddresses(TheTicket.CustomerEmailAddress);

                // The read flag is recorded for every viewer, but only the ticket's own user
                // stamps HoldStartReadUTC and saves the ticket.
                TicketReadFlagEntity.Add(UserHelper.ManagementUser.UserID, TicketID);               
                if (TheTicket.UserID == UserHelper.ManagementUser.UserID)
                {
                    TheTicket.HoldStartReadUTC = DateTime.UtcNow;
                    TheTicket.Save(UserHelper.ManagementUser.UserID, BridaNix.Data.HelperClasses.InterfaceUsedTypes.AgentWebInterface);
                }

                TicketViewer1.LoadData(TheTicket, 0, TicketViewer.VisibilityFlags.Emails, default(TicketViewer.VisibilityFlags), TicketViewer.VisibilityFlags.Resolutions);
                TicketDetailsPanel1.LoadData(TheTicket);

                // Custom fields are filled only on the first request, while the viewer and details
                // panel reload on every request.
                if (!IsPostBack)
                    TicketCustomFields1.LoadFromTicket(TheTicket.TicketID);
            }
            else
            {
                mvDataViews.ActiveViewIndex = 1;
                lblTicketNumber.Text = GlobalStrings.NA;
                lblEmail.Text = GlobalStrings.NA;
            }

            if (!IsPostBack)
            {
                tmr1.Enabled = true;
                // The 100 ms delay starts printing just after onload rather than inside it.
                ScriptManager.RegisterStartupScript(Page, GetType(), "PrintWindow", "window.onload = function() { setTimeout('window.print();',100); };", true);
            }
            else
            {
                tmr1.Enabled = false;
                ScriptManager.RegisterClientScriptBlock(Page, GetType(), "CloseWindow", "window.close(); window.onload = function() { window.close();};", true);
            }
        }

        #endregion Methods
	}
}
