/*
 * Asks the user to confirm deleting the ticket named in the TicketId query value. On confirmation
 * it marks the ticket deleted by setting its isdeleted property through the tickets service. The
 * delete permission is checked on the first load and again on the click; without it the user is
 * sent to Navigation.aspx.
 */
using BridaNix.HelperClasses.Security;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.Data.Enums;
using BridaNix.MRS.Mobile.HelperClasses;
using System;
using System.Linq;
using System.Web;

namespace BridaNix.MRS.Mobile
{
    public partial class TicketDelete : MobilePage
    {
        /// <summary>
        /// If the base license check redirects, the response ends before Page_Load or the click
        /// handler can run.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            btnDelete.Click += btnDelete_Click;
            Load += Page_Load;
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Only runs on the first load. A postback from btnDelete is not rechecked here; the
                // click handler checks again.
                if (!CanDelete())
                {
                    Response.Redirect(string.Format("Navigation.aspx", TicketId));
                }
                SetPageTitle(Data.Strings.Mobile.TicketDelete.ConfirmDeletion);
                btnDelete.Text = GlobalStrings.Delete;
                SetTicketHeader();
                SetBackButtonUrl(string.Format("ViewTicket.aspx?ticketId={0}", TicketId));
            }

            lblConfirmation.Text = Data.Strings.Mobile.TicketDelete.ConfirmMessage;
        }

        private void SetTicketHeader()
        {
            lblCustomerName.Text = string.Format(GlobalStrings.PrefixFormatter, GlobalStrings.CustomerName, HttpUtility.HtmlEncode(Ticket.CustomerEmailAddress));
            lblTicketNumber.Text = string.Format(GlobalStrings.PrefixFormatter, GlobalStrings.TicketNumber, Ticket.TicketNumber);
            lblSubject.Text = string.Format(GlobalStrings.PrefixFormatter, GlobalStrings.Subject, HttpUtility.HtmlEncode(Ticket.Subject));
        }

        void btnDelete_Click(object sender, EventArgs e)
        {
            if (!CanDelete())
            {
                Response.Redirect(string.Format("Navigation.aspx", TicketId));
                return;
            }
            var properties = new[] { "isdeleted=true" };
            // Ticket is loaded again on this postback from the TicketId query value, because the
            // cached ticket lasts only one request.
            TicketsService.SetTicketProperties(CurrentUser.UserName, CurrentUser.Password, Ticket.TicketNumber, properties);
            Response.Redirect(string.Format("Navigation.aspx", TicketId));
        }

        /// <summary>
        /// Role ID 0 is skipped. The user may delete if any remaining role grants TicketDelete in
        /// the Tickets area; an empty role list gives false.
        /// </summary>
        bool CanDelete()
        {
            return CurrentUser.Roles.Where(r => r != 0).Any(roleId => EffectiveRolePermissions.HasPermission(roleId, RolePermissionsArea.Tickets, RolePageActionPermissionTypes.TicketDelete));
        }
    }
}
