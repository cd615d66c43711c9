/*
 * Records a time log entry for a ticket or a chat, whichever id is positive, checking the ticket
 * first. First load builds the header, the back link, a default one-hour date range and the agent
 * and category lists. The save click validates the fields in order and stops at the first error,
 * which it shows through ResultFailure. It then converts the local dates to UTC, sends the entry
 * to TicketsService or ChatsService, and redirects to the time log list for the same ticket or
 * chat.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.MRS.Mobile.HelperClasses;
using BridaNix.MRS.Services2.svcOrganization;

namespace BridaNix.MRS.Mobile
{
    /// <summary>
    /// Page used to add a time log on a ticket
    /// </summary>
    public partial class TimeLog : MobilePage
    {
        /// <summary>
        /// Initializes the base page
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            btnSave.Click += new EventHandler(btnSave_Click);
            base.OnInit(e);
        }

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                SetPageTitle(GlobalStrings.TimeLog);
                SetBackButtonUrl();
                SetHeader();
                SetControlText();
                SetControlValues();
                FillLists();
            }
        }

        private void SetBackButtonUrl()
        {
            // When neither id is positive, no back link is set.
            if (TicketId > 0)
            {
                SetBackButtonUrl(string.Format("TimeLogs.aspx?ticketId={0}", TicketId));
            }
            else if (ChatId > 0)
            {
                SetBackButtonUrl(string.Format("TimeLogs.aspx?chatId={0}", ChatId));
            }
        }

        private void SetControlText()
        {
            btnSave.Text = GlobalStrings.Save;
            lblSubject.Text = GlobalStrings.Subject;
            lblStartDate.Text = GlobalStrings.StartDate;
            lblEndDate.Text = GlobalStrings.EndDate;
            lblIsBillable.Text = GlobalStrings.MarkAsBillable;
            lblDescription.Text = GlobalStrings.Description;
        }

        private void SetHeader()
        {
            // The header is raw HTML for a literal, so customer-supplied text is HTML-encoded
            // while the <br /> separators are not. With neither id positive, the header is empty.
            StringBuilder sbHeader = new StringBuilder();
            if (TicketId > 0)
            {
                sbHeader.AppendFormat(GlobalStrings.PrefixFormatter, GlobalStrings.CustomerName, HttpUtility.HtmlEncode(Ticket.CustomerEmailAddress));
                sbHeader.Append("<br />");
                sbHeader.AppendFormat(GlobalStrings.PrefixFormatter, GlobalStrings.TicketNumber, Ticket.TicketNumber);
                sbHeader.Append("<br />");
                sbHeader.AppendFormat(GlobalStrings.PrefixFormatter, GlobalStrings.Subject, HttpUtility.HtmlEncode(Ticket.Subject));
                sbHeader.Append("<br />");
            }
            else if (ChatId > 0)
            {
                sbHeader.AppendFormat(GlobalStrings.PrefixFormatter, GlobalStrings.DisplayName, HttpUtility.HtmlEncode(Chat.CustomerDisplayName));
                sbHeader.Append("<br />");
                sbHeader.AppendFormat(GlobalStrings.PrefixFormatter, GlobalStrings.ChatNumber, Chat.ChatNumber);
                sbHeader.Append("<br />");
            }
            ltrlHeader.Text = sbHeader.ToString();
        }

        private void FillLists()
        {
            var agentsResult = OrganizationService.GetAllAgents(CurrentUser.UserName, CurrentUser.Password);
            lstAgent.Items.Clear();
            // The placeholder item has value 0, which the <= 0 checks in btnSave_Click reject, so
            // a real choice is forced.
            lstAgent.Items.Add(GlobalStrings.SelectAnAgent, 0);
            foreach (var agent in agentsResult.Agents)
            {
                // Agents are listed as "DisplayName (UserName)", with their ID as the item value.
                lstAgent.Items.Add(string.Format("{0} ({1})", agent.DisplayName, agent.UserName), agent.ID);
            }

            lstCategory.Items.Clear();
            lstCategory.Items.Add(GlobalStrings.SelectACategory, 0);
            // Categories come from the cached tag list, with deleted tags dropped and the rest
            // sorted by name.
            foreach (var tag in ((CacheArray<int, TagEntity>)TagEntity.Cache).GetAll().Where(p => !p.IsDeleted).OrderBy(p => p.Name))
            {
                lstCategory.Items.Add(tag.Name, tag.TagID);
            }
        }

        private void SetControlValues()
        {
            // Defaults are in the user's own time zone: at 14:30 local time, the start shows 13:30
            // and the end 14:30.
            var localNow = CurrentUser.TimeZoneConverter.ConvertFromUtc(DateTime.UtcNow);
            txtStartDate.Text = localNow.Subtract(new TimeSpan(1, 0, 0)).ToShortDateAndTimeString(); // start an hour ago
            txtEndDate.Text = localNow.ToShortDateAndTimeString(); // now
            
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (txtSubject.Text.IsNullOrEmpty())
            {
                ResultFailure = GlobalStrings.TimeLogSubjectRequired;
                return;
            }

            // Checks run subject, then dates, then agent, then category, and only the first
            // failing one is reported.
            if (txtStartDate.Text.IsNullOrEmpty() || txtEndDate.Text.IsNullOrEmpty())
            {
                ResultFailure = GlobalStrings.TimeLogMissingDateRange;
                return;
            }

            DateTime startDate;
            DateTime endDate;
            // TryParse leaves DateTime.MinValue for text it cannot parse, so the check below also
            // catches unparseable input.
            DateTime.TryParse(txtStartDate.Text, out startDate);
            DateTime.TryParse(txtEndDate.Text, out endDate);
            if (startDate == DateTime.MinValue || startDate == DateTime.MaxValue || endDate == DateTime.MinValue || endDate == DateTime.MaxValue)
            {
                ResultFailure = GlobalStrings.TimeLogInvalidDateRange;
                return;
            }

            // Agent and category are read as ints; the placeholder's 0 or any other non-positive
            // value is refused.
            if (lstAgent.SelectedValueInt() <= 0)
            {
                ResultFailure = GlobalStrings.TimeLogAgentRequired;
                return;
            }

            if (lstCategory.SelectedValueInt() <= 0)
            {
                ResultFailure = GlobalStrings.TimeLogCategoryRequired;
                return;
            }

            if (TicketId > 0)
            {
                // Dates are entered in the user's time zone and converted to UTC before sending.
                TicketsService.AddTicketTimeLog(CurrentUser.UserName, CurrentUser.Password, TicketId, txtSubject.Text, lstAgent.SelectedValueInt(), lstCategory.SelectedValueInt(), txtDescription.Text, CurrentUser.TimeZoneConverter.ConvertToUtc(startDate), CurrentUser.TimeZoneConverter.ConvertToUtc(endDate), chkIsBillable.Checked);

                Response.Redirect(string.Format("TimeLogs.aspx?TicketId={0}", TicketId));
            }
            else if (ChatId > 0)
            {
                ChatsService.AddChatTimeLog(CurrentUser.UserName, CurrentUser.Password, ChatId, txtSubject.Text, lstAgent.SelectedValueInt(), lstCategory.SelectedValueInt(), txtDescription.Text, CurrentUser.TimeZoneConverter.ConvertToUtc(startDate), CurrentUser.TimeZoneConverter.ConvertToUtc(endDate), chkIsBillable.Checked);

                Response.Redirect(string.Format("TimeLogs.aspx?ChatId={0}", ChatId));
            }

            // Reached only when neither id is positive, because the one-argument Response.Redirect
            // calls above end the response.
            Response.Redirect("Default.aspx");
        }
    }
}
