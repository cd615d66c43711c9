/*
 * Transfers one ticket to a group, optionally to a single agent, with a new status and a comment,
 * and can pin it to that agent. The group and department come from the query string, read once
 * through cached properties. On the first request the page fills the status and agent lists, the
 * labels and the ticket header. The Done click posts back and calls the tickets service to
 * transfer, then sets the pin property if asked. It redirects only when every service call
 * succeeded.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BridaNix.MRS.Mobile.HelperClasses;
using EvbeDex.Web;
using BridaNix.Data;
using SmarterSite.Data.Upgrade;
using BridaNix.MRS.Services2.svcOrganization;
using BridaNix.MRS.Services2.svcTickets;

namespace BridaNix.MRS.Mobile
{
    public partial class TransferTicket : MobilePage
    {
        /// <summary>
        /// A value of -1 means not read yet, and it also stands in when QueryInt finds no usable
        /// groupId.
        /// </summary>
        private int _groupId = -1;
        private int GroupId
        {
            get
            {
                if (_groupId == -1)
                    _groupId = Request.QueryInt("groupId") ?? -1;
                return _groupId;
            }
        }

        private int _departmentId = -1;
        private int DepartmentId
        {
            get
            {
                if (_departmentId == -1)
                    _departmentId = Request.QueryInt("departmentId") ?? -1;
                return _departmentId;
            }
        }

        #region Events

        #region Init

        /// <summary>
        /// Both handlers are attached here, on every request, so that Page_Load runs and a postback
        /// raised by the Done button reaches btnDoTransfer_Click.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            btnDoTransfer.Click += btnDoTransfer_Click;

            Load += Page_Load;
            base.OnInit(e);
        }

        #endregion

        #region Page Load

        protected void Page_Load(object sender, EventArgs e)
        {
            // The lists are filled only on the first request, because FillAgentList clears its
            // items; refilling on a postback would reset the agent and status chosen before the
            // click handler reads them.
            if (!IsPostBack)
            {
                FillLists();
                // The back link returns to group selection for this ticket, and
                // page=transferticket tells that page which flow it serves.
                SetBackButtonUrl(String.Format("SelectGroup.aspx?ticketId={0}&page=transferticket", TicketId));
                SetPageTitle(GlobalStrings.Transfer);
                SetTicketHeader();
                SetControlText();
                SetControlValues();
            }
        }

        private void SetControlText()
        {
            lblTicketNumberLabel.Text = GlobalStrings.TicketNumber;
            lblPinTicketLabel.Text = Strings.Menu.Ticket_PinTicket;
            lblCommentLabel.Text = GlobalStrings.TransferComment;
            btnDoTransfer.Text = GlobalStrings.Done;
            
            lblDepartmentLabel.Text = GlobalStrings.Department;
            lblGroupLabel.Text = GlobalStrings.Group;
        }

        private void SetControlValues()
        {
            lblTicketNumber.Text = Ticket.TicketNumber;
            // Names are HTML-encoded because the labels render their text as markup.
            var department = GetDepartment(DepartmentId);
            var group = GetGroup(GroupId);

            lblDepartment.Text = HttpUtility.HtmlEncode(department.Name);
            lblGroup.Text = HttpUtility.HtmlEncode(group.Name);
        }

        private void SetTicketHeader()
        {
            // The email address and subject are encoded, but the ticket number is inserted as
            // given.
            lblCustomerName.Text = String.Format(GlobalStrings.PrefixFormatter, GlobalStrings.CustomerName, HttpUtility.HtmlEncode(Ticket.CustomerEmailAddress));
            lblTicketNumberHeader.Text = String.Format(GlobalStrings.PrefixFormatter, GlobalStrings.TicketNumber, Ticket.TicketNumber);
            lblSubject.Text = String.Format(GlobalStrings.PrefixFormatter, GlobalStrings.Subject, HttpUtility.HtmlEncode(Ticket.Subject));
        }

        #endregion

        #region PreRender

        #endregion

        private void FillLists()
        {
            FillStatusList();
            FillAgentList();
        }

        private void FillAgentList()
        {
            // Item value "0" is the auto-assign choice, and the agents of the selected group
            // follow it; if the service call fails, only auto-assign remains and the failure is
            // handed to HandleWebServiceFailure.
            lstAgents.Items.Clear();
            lstAgents.Items.Add(String.Format(GlobalStrings.PrefixFormatter, GlobalStrings.Agent, GlobalStrings.AutoAssign), "0");
            var list = OrganizationService.GetAgentsForGroup(CurrentUser.UserName, CurrentUser.Password, GroupId);
            if (list.Result)
            {
                foreach (var agent in list.Agents)
                    lstAgents.Items.Add(String.Format(GlobalStrings.PrefixFormatter, GlobalStrings.Agent, agent.DisplayName), agent.ID);
            }
            else
                HandleWebServiceFailure(list.ResultCode, list.Message);


        }

        /// <summary>
        /// The lowercase values are passed unchanged to TransferTicket as the new status.
        /// </summary>
        private void FillStatusList()
        {
            lstStatus.Items.Add(GlobalStrings.Active, "active");
            lstStatus.Items.Add(GlobalStrings.Waiting, "waiting");
            lstStatus.Items.Add(GlobalStrings.Closed, "closed");
        }

        #endregion

        #region Actions

        #region Click Events

        /// <summary>
        /// A selected value that does not parse as an integer ends the click silently, with no
        /// transfer; agent 0 means auto-assign.
        /// </summary>
        private void btnDoTransfer_Click(object sender, EventArgs e)
        {
            int agentId;
            if (!int.TryParse(lstAgents.SelectedValue, out agentId))
                return;
            var result = TicketsService.TransferTicket(CurrentUser.UserName, CurrentUser.Password, Ticket.TicketNumber, GroupId, agentId, txtComment.Text, lstStatus.SelectedValue);
            // The transfer call has no pin field, so the pin is set through the ticket properties
            // afterwards; as in the transfer pop-up, only a chosen agent (not auto-assign) is pinned.
            if (result.Result && chkPinTicket.Checked && agentId != 0)
                result = TicketsService.SetTicketProperties(CurrentUser.UserName, CurrentUser.Password, Ticket.TicketNumber, new[] { "IsPinnedToAgent=true" });
            // The result here comes from either the transfer or the pin call, so a pin failure is
            // reported even though the transfer already succeeded.
            if (!result.Result)
            {
                HandleWebServiceFailure(result.ResultCode, result.Message);
                return;
            }
            Response.Redirect(String.Format("Navigation.aspx?message=transfersuccess", Ticket.ID));
        }
        

        #endregion

        #region Data Retrieval

        #endregion

        #endregion
    }

}
