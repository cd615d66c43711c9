/*
 * Lists every time log of a ticket or a chat, whichever id is positive, checking the ticket first.
 * Entries appear newest first, each with its duration and running total. Page_Load sets the title,
 * back link, header and button text on the first request only, while Render fetches the logs on
 * every request and writes them as HTML into a literal just before output. Running totals come
 * from a first pass in start-time order and are looked up by log ID in the display pass. The Add
 * button leads to the single time log page for the same ticket or chat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using BridaNix.Data;
using BridaNix.MRS.Mobile.HelperClasses;
using BridaNix.MRS.Services2.WebServicesHelper;

namespace BridaNix.MRS.Mobile
{
    /// <summary>
    /// Page used to view time logs on a ticket
    /// </summary>
    public partial class TimeLogs : MobilePage
    {
        /// <summary>
        /// Initializes the base page
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            btnAddTimeLog.Click += new EventHandler(btnAddTimeLog_Click);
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
                SetPageTitle(GlobalStrings.TimeLogs);
                SetBackButtonUrl();
                SetHeader();
                SetControlText();
            }
        }

        private void SetControlText()
        {
            btnAddTimeLog.Text = GlobalStrings.Add;
        }

        private void SetBackButtonUrl()
        {
            if (TicketId > 0)
            {
                SetBackButtonUrl(string.Format("ViewTicket.aspx?ticketId={0}", TicketId));
            }
            else if (ChatId > 0)
            {
                // An active chat links back to ActiveChat, any other chat to ViewChat.
                string pageName = Chat.IsActive ? "ActiveChat" : "ViewChat";
                SetBackButtonUrl(string.Format("{0}.aspx?ChatId={1}", pageName, ChatId));
            }
        }

        private void SetHeader()
        {
            // Built as raw HTML for a literal, so customer text is HTML-encoded and the <br />
            // separators are not. The header stays empty when neither id is positive.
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

        /// <summary>
        /// Renders all time logs for the chat/ticket
        /// </summary>
        /// <param name="writer">Writes all html properties needed to render all time logs</param>
        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            // Logs are fetched in Render rather than Load, so the list is rebuilt on every
            // request, postbacks included. With neither id positive, the list stays empty and no
            // entries are written.
            var timeLogs = new List<TimeLogInfo>();
            if (TicketId > 0)
            {
                var timeLogsResult = TicketsService.GetTicketTimeLogs(CurrentUser.UserName, CurrentUser.Password, TicketId);
                timeLogs = new List<TimeLogInfo>(timeLogsResult.TimeLogs);
            }
            else if (ChatId > 0)
            {
                var timeLogsResult = ChatsService.GetChatTimeLogs(CurrentUser.UserName, CurrentUser.Password, ChatId);
                timeLogs = new List<TimeLogInfo>(timeLogsResult.TimeLogs);
            }
                      
            // calculate running total duration
            var runningTotals = new Dictionary<int, TimeSpan>();
            TimeSpan runningTotal = TimeSpan.Zero;
            // Totals build up oldest first, so each log's total covers itself plus every log that
            // starts earlier. For example, 09:00-10:00 then 11:00-11:30 gives totals of 1:00 and
            // 1:30.
            foreach (var timeLog in timeLogs.OrderBy(p => p.DateStartUTC))
            {
                TimeSpan durationTime = TimeSpan.Zero;
                // A log whose end is before its start adds zero rather than reducing the total.
                if (timeLog.DateStartUTC <= timeLog.DateEndUTC)
                {
                    durationTime = timeLog.DateEndUTC.Subtract(timeLog.DateStartUTC);
                }

                runningTotal = runningTotal.Add(durationTime);
                // Both loops walk the same list, so every ID looked up during display is stored
                // here. If two logs share an ID, the later-starting one's total wins.
                runningTotals[timeLog.ID] = runningTotal;
            }

            // Add the time logs to the page
            var sb = new StringBuilder();            
            // Display is newest first, so running totals shrink down the page; in the example, the
            // 11:00 log shows first with 1:30.
            foreach (var timeLog in timeLogs.OrderByDescending(p => p.DateStartUTC))
            {
                // Stored times are UTC and are shown in the user's time zone.
                var dateStart = CurrentUser.TimeZoneConverter.ConvertFromUtc(timeLog.DateStartUTC);
                var dateEnd = CurrentUser.TimeZoneConverter.ConvertFromUtc(timeLog.DateEndUTC);

                TimeSpan durationTime = TimeSpan.Zero;
                // Uses the same zero rule as the totals pass; an end equal to the start gives zero
                // in both loops.
                if (timeLog.DateEndUTC > timeLog.DateStartUTC)
                {
                    durationTime = timeLog.DateEndUTC.Subtract(timeLog.DateStartUTC);
                }

                sb.Append("<div class=\"ticketHeaderDiv\">");
                sb.AppendFormat("<span>{0}</span><br />", string.Format(GlobalStrings.PrefixFormatter, GlobalStrings.Subject, HttpUtility.HtmlEncode(timeLog.Subject)));
                sb.AppendFormat("<span>{0}</span><br />", string.Format(GlobalStrings.PrefixFormatter, GlobalStrings.Category, HttpUtility.HtmlEncode(timeLog.CategoryName)));
                sb.AppendFormat("<span>{0}</span><br />", string.Format(GlobalStrings.PrefixFormatter, GlobalStrings.StartDate, dateStart.ToShortDateAndTimeString()));
                sb.AppendFormat("<span>{0}</span><br />", string.Format(GlobalStrings.PrefixFormatter, GlobalStrings.EndDate, dateEnd.ToShortDateAndTimeString()));
                sb.AppendFormat("<span>{0}</span><br />", string.Format(GlobalStrings.PrefixFormatter, GlobalStrings.Duration, durationTime.ToDurationString()));
                sb.AppendFormat("<span>{0}</span><br />", string.Format(GlobalStrings.PrefixFormatter, GlobalStrings.RunningTotal, runningTotals[timeLog.ID].ToDurationString()));
                sb.Append("</div>");
                
                sb.Append("<div class=\"chatDiv\">");
                // Encoding comes before the line-break replacement, so the inserted <br /> tags
                // survive while any other markup in the description is escaped.
                sb.AppendFormat("<span>{0}</span>", HttpUtility.HtmlEncode(timeLog.Description).Replace("\r\n", "<br />"));
                sb.Append("</div><br />");                
            }
            // The literal is filled before base.Render so its HTML is part of this response's
            // output.
            ltrlTimeLogs.Text = sb.ToString();

            base.Render(writer);
        }

        /// <summary>
        /// Handles the Click event of the Button control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void btnAddTimeLog_Click(object sender, EventArgs e)
        {
            // Redirects with the same kind of id this page was opened with; if neither is
            // positive, the click does nothing.
            if (TicketId > 0)
            {
                Response.Redirect(string.Format("TimeLog.aspx?ticketId={0}", TicketId));
            }
            else if (ChatId > 0)
            {
                Response.Redirect(string.Format("TimeLog.aspx?chatId={0}", ChatId));
            }
        }
    }
}
