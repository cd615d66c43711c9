/*
 * Lets a mobile user switch one ticket between three statuses and save the choice. On first load
 * the page fills the labels, the ticket header, the back link and the radio buttons from the
 * current Ticket. On save, the checked radio becomes a status word, and UpdateStatus sends the
 * matching status id to TicketsService and updates the Ticket flags. Closing first asks
 * HasRequiredCustomFieldsNotFilled whether it must be refused. Success redirects to the ticket
 * view; failure keeps the user on the page with ResultFailure set.
 */
using System;
using System.Linq;
using System.Web;
using BridaNix.Data;
using BridaNix.MRS.Mobile.HelperClasses;

namespace BridaNix.MRS.Mobile
{
    public partial class TicketStatus : MobilePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup runs only on the first request, so a postback keeps the radio the user picked
            // instead of resetting it from the ticket.
            if (!IsPostBack)
            {
                SetPageTitle(Strings.Mobile.TicketStatus.ChangeStatus);
                SetControlText();
                SetTicketHeader();
                SetBackButtonUrl(string.Format("ViewTicket.aspx?ticketId={0}", TicketId));
                SetStatusOptions();
            }
        }

        private void SetControlText()
        {
            lblActiveLabel.Text = GlobalStrings.Active;
            lblWaitingLabel.Text = GlobalStrings.Waiting;
            lblClosedLabel.Text = GlobalStrings.Closed;
            btnSave.Text = GlobalStrings.Done;
        }

        private void SetStatusOptions()
        {
            // The radios mirror the IsActive/IsOpen pair: active and open is Active, inactive and
            // open is Waiting, inactive and not open is Closed. A ticket that is active but not
            // open checks none of them.
            rdoActive.Checked = Ticket.IsActive && Ticket.IsOpen;
            rdoWaiting.Checked = !Ticket.IsActive && Ticket.IsOpen;
            rdoClosed.Checked = !Ticket.IsActive && !Ticket.IsOpen;
        }

        private void SetTicketHeader()
        {
            // Customer email and subject are HTML-encoded because the labels emit their text as
            // markup; the ticket number goes in as is.
            lblCustomerName.Text = string.Format(GlobalStrings.PrefixFormatter, GlobalStrings.CustomerName, HttpUtility.HtmlEncode(Ticket.CustomerEmailAddress));
            lblTicketNumber.Text = string.Format(GlobalStrings.PrefixFormatter, GlobalStrings.TicketNumber, Ticket.TicketNumber);
            lblSubject.Text = string.Format(GlobalStrings.PrefixFormatter, GlobalStrings.Subject, HttpUtility.HtmlEncode(Ticket.Subject));         
        }

        protected override void OnInit(EventArgs e)
        {
            // Page_Load is attached to the Load event here explicitly, alongside the save button's
            // handler.
            btnSave.Click += new EventHandler(btnSave_Click);
            this.Load += new EventHandler(Page_Load);
            base.OnInit(e);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string newStatus = "";

            if (rdoActive.Checked)
            {
                newStatus = "active";
            }
            else if (rdoWaiting.Checked)
            {
                newStatus = "waiting";
            }
            else // rdoClosed
            {
                // Reached whenever neither Active nor Waiting is checked, so a state with no radio
                // checked also saves as closed.
                newStatus = "closed";
            }

            string failureText = "";
            // On failure the message is shown through ResultFailure and no redirect happens, so
            // the user can choose again.
            if (!UpdateStatus(newStatus, out failureText))
            {
                ResultFailure = failureText;
                return;
            }

            Response.Redirect(string.Format("ViewTicket.aspx?ticketId={0}", TicketId));
        }

        private bool UpdateStatus(string newStatus, out string failureText)
        {
            string[] properties = new string[]{};
            Services2.svcTickets.TicketInfo ticket = Ticket;
            // The prior flags are kept because each case below sets them on the ticket object
            // before the service call, and they must be put back if that call fails.
            bool wasActive = ticket.IsActive, wasOpen = ticket.IsOpen;

            switch (newStatus)
            {
                case "active":
                    properties = new string[] { "ticketstatusid=1" };
                    ticket.IsActive = true;
                    ticket.IsOpen = true;
                    break;
                case "waiting":
                    properties = new string[] { "ticketstatusid=2" };
                    ticket.IsActive = false;
                    ticket.IsOpen = true;
                    break;
                case "closed":
                    // A close is refused before anything is sent when a required custom field is
                    // empty; the ticket flags are still unchanged at this point.
                    if (HasRequiredCustomFieldsNotFilled())
                    {
                        failureText = GlobalStrings.TicketCustomFieldsError;
                        return false;
                    }
                    properties = new string[] { "ticketstatusid=3" };
                    ticket.IsActive = false;
                    ticket.IsOpen = false;
                    break;
            }
            // properties stays empty only for an unrecognised status word; then nothing is sent
            // and the method still reports success.
            if (properties.Length > 0)
            {
                // The cached Ticket is reassigned only after the service call succeeds. The status
                // ids 1, 2 and 3 pair with the IsActive/IsOpen combinations set in each case.
                var setResult = TicketsService.SetTicketProperties(CurrentUser.UserName, CurrentUser.Password, ticket.TicketNumber, properties);
                if (!setResult.Result)
                {
                    ticket.IsActive = wasActive;
                    ticket.IsOpen = wasOpen;
                    HandleWebServiceFailure(setResult.ResultCode, setResult.Message);
                    failureText = setResult.Message;
                    return false;
                }
                Ticket = ticket;
            }

            failureText = "";
            return true;
        }

        private bool HasRequiredCustomFieldsNotFilled()
        {
            // If either service lookup fails, the failure is handled and false is returned, which
            // lets the close go ahead.
            var customFieldResult = TicketsService.GetCustomFieldControls(CurrentUser.UserName, CurrentUser.Password, Ticket.IdDepartment);
            if (!customFieldResult.Result)
            {
                HandleWebServiceFailure(customFieldResult.ResultCode, customFieldResult.Message);
                return false;
            }
            // Only fields that agents can see and must fill before closing are checked.
            var requiredAgentCustomFields = customFieldResult.CustomFields.Where(c => c.IsVisibleToAgents && c.IsRequiredByAgentsToClose).ToArray();

            var ticketCustomFieldResult = TicketsService.GetTicketCustomFieldsList(CurrentUser.UserName, CurrentUser.Password, Ticket.TicketNumber);
            if (!ticketCustomFieldResult.Result)
            {
                HandleWebServiceFailure(ticketCustomFieldResult.ResultCode, ticketCustomFieldResult.Message);
                return false;
            }
            // Each entry is a name=value string split at its first '='; entries without '=' are
            // skipped. For example, "Priority=" against a required field whose DisplayName matches
            // "Priority" returns true, while "Priority=High" does not.
            foreach (var kv in ticketCustomFieldResult.RequestResults)
            {
                var index = kv.IndexOf('=');
                if (index != -1)
                {
                    var cfName = kv.Substring(0, index);
                    var value = kv.Substring(index + 1);
                    if (!value.HasValue())
                    {
                        var customFields = requiredAgentCustomFields.Where(f => f.DisplayName.EqualsInvariant(cfName)).ToArray();
                        if (customFields.Length > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            
            return false;
        }
    }
}
