/*
 * Builds and queues notification e-mails for the site's current brand or a ticket's department:
 * login details, account verification links, survey offers and a list of tickets sent to an
 * address. Each method loads an e-mail template by name and fills in its placeholders from user,
 * ticket and brand data. It takes the sender from the SMTP account of the brand or department and
 * hands the result to MailHelper.AddMessageToSpool instead of sending directly. Brand lookups read
 * HttpContext.Current, so these methods expect to run inside a web request. The ticket-list method
 * also uses HttpRuntime.Cache to limit each address to one request per ten minutes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Web;

using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Utilities;

using BridaNix.HelperClasses.Caching;
using BridaNix.HelperClasses.Email;

using BridaNix.MRS.HelperClasses;

using EvbeDex.Common.Text;

namespace BridaNix.HelperClasses.BusinessLogic
{

	/// <summary>
	/// Handles e-mail sending logic to help isolate the individual
	/// pages from the actual e-mail sending
	/// </summary>
	public class UserEmails
	{

		/// <summary>
		/// Fills the "ForgotLogin" template with the user's name, password, the site URL and the
		/// brand name, then queues it to the user's address; any exception is caught and discarded,
		/// so the caller gets no result.
		/// </summary>
		public static void SendLoginInformation(int UserID)
		{
			try
			{
				BrandEntity currentBrand = BrandCache.GetCurrentBrandFromContext(HttpContext.Current);
				// A brand without an SMTP account gets no e-mail, and the method returns quietly.
				if (!currentBrand.SmtpAccountID.HasValue)
				{
					return;
				}

				SmtpAccountEntity sa = SmtpAccountEntity.Get(currentBrand.SmtpAccountID.Value);
				UserEntity ue = UserEntity.Get(UserID);
				EmailTemplateEntity et = EmailTemplateEntity.Get("ForgotLogin");
				string webPath = BridaNix.MRS.HelperClasses.GlobalSettings.Settings.FullWebPath + "Main/Default.aspx"; 
				// Bracketed placeholders are replaced before bare ones. For example, with the
				// brand name "Support", "[%COMPANY%]" becomes "Support"; replacing "%COMPANY%"
				// first would leave "[Support]".
				string Body = et.Body.Replace("[%USERNAME%]",ue.UserName).Replace("[%PASSWORD%]",ue.Password).Replace("[%SITEURL%]",webPath).Replace("[%COMPANY%]",currentBrand.BrandName).Replace("%USERNAME%", ue.UserName).Replace("%PASSWORD%", ue.Password).Replace("%SITEURL%", webPath).Replace("%COMPANY%", currentBrand.BrandName);
				string Subject = et.Subject.Replace("[%USERNAME%]", ue.UserName).Replace("[%PASSWORD%]", ue.Password).Replace("[%SITEURL%]", webPath).Replace("[%COMPANY%]", currentBrand.BrandName).Replace("%USERNAME%", ue.UserName).Replace("%PASSWORD%", ue.Password).Replace("%SITEURL%", webPath).Replace("%COMPANY%", currentBrand.BrandName);
				string fromEmail = StringUtilities.ToFriendlyEmail(sa.FromAddress, sa.FromFriendlyName);

				MailHelper.AddMessageToSpool(string.Empty, string.Empty, currentBrand, ue.Email, fromEmail, Subject, null, null, Body, et.IsHtml, null, MessageType.Alert);
			}
			catch
			{}
		}

		/// <summary>
		/// Offers a survey for a particular ticket
		/// </summary>
		public static void SendSurveyOffer(int ticketId, string surveyUrl) 
		{
			EmailTemplateEntity emailTemplate = EmailTemplateEntity.Get("offersurveyafterticket");
			TicketEntity ticket = TicketEntity.Get(ticketId);
			DepartmentEntity department = DepartmentCache.Get(ticket.DepartmentID);
			SmtpAccountEntity smtpAccount = SmtpAccountEntity.Get(department.SmtpAccountID);
			// An empty friendly name falls back to the bare from-address.
			string fromEmail = smtpAccount.FromFriendlyName!=String.Empty ? StringUtilities.ToFriendlyEmail(smtpAccount.FromAddress, smtpAccount.FromFriendlyName) : smtpAccount.FromAddress;
			// The survey link is always an HTML anchor, which matches the true isHtml flag passed
			// when spooling.
			string body = emailTemplate.Body.Replace("[%SurveyUrl%]", String.Format("<a href='{0}'>{1}</a>", surveyUrl, Data.GlobalStrings.ClickHere));
			string subject = emailTemplate.Subject.Replace("[%TicketNumber%]", ticket.TicketNumber).Replace("[%TicketSubject%]", ticket.Subject);
			try
			{
				// Nothing is queued when the department's account has no from-address; exceptions
				// from queuing are reported, not rethrown.
				if(fromEmail!=String.Empty)
					MailHelper.AddMessageToSpool(ticket.TicketNumber, null, null, department, ticket.CustomerEmailAddress, fromEmail, subject, null, null, body, true, new FileInfo[]{}, MessageType.Feedback);
			}
			catch(Exception ex)
			{
				BridaNix.MRS.HelperClasses.ProblemHandler.ReportProblem(ex, "Error sending survey e-mail", true, true);
			}
		}

		/// <summary>
		/// Fills the "CustomerEmailVerification" template with a link built from the user ID,
		/// creation ticks and user name, then queues it; as in SendLoginInformation, any exception
		/// is caught and discarded.
		/// </summary>
		public static void SendUserVerificationEmail(int UserID)
		{
			try
			{
				BrandEntity currentBrand = BrandCache.GetCurrentBrandFromContext(HttpContext.Current);
				if (!currentBrand.SmtpAccountID.HasValue)
				{
					return;
				}

				SmtpAccountEntity sa = SmtpAccountEntity.Get(currentBrand.SmtpAccountID.Value);
				UserEntity ue = UserEntity.Get(UserID);
				EmailTemplateEntity et = EmailTemplateEntity.Get("CustomerEmailVerification");
				// Tagging the kind as UTC leaves Ticks unchanged, so the link carries the stored
				// creation time's tick count.
				DateTime crDate = new DateTime(ue.DateCreatedUTC.Ticks, DateTimeKind.Utc);
				// For user 42 the query value is "42_", then the tick count, "_", and the
				// URL-encoded user name.
				string link = BridaNix.MRS.HelperClasses.GlobalSettings.Settings.FullWebPath + "Main/frmVerifyAccount.aspx?vv=" + UserID + "_" + crDate.Ticks + "_" + HttpUtility.UrlEncode(ue.UserName);
				// HTML templates get a clickable anchor; plain-text templates get the bare URL.
				if (et.IsHtml)
				{
					link = string.Format("<a href=\"{0}\" target=\"_blank\">{0}</a>", link);
				}

				EvbeDex.Common.TimeZone.TimeZoneInfo tz = UserHelper.GetUsersTimeZone(ue);
				// DATE and TIME are the current moment in the user's time zone, as a short date
				// ("d") and a short time ("t"). Unlike the body, the subject has no LINK
				// placeholder.
				string Body = et.Body.Replace("[%DATE%]", tz.ConvertFromUtc(DateTime.UtcNow).ToString("d")).Replace("[%TIME%]", tz.ConvertFromUtc(DateTime.UtcNow).ToString("t")).Replace("[%USERNAME%]", ue.UserName).Replace("[%EMAIL%]", ue.Email).Replace("[%LINK%]", link).Replace("%DATE%", tz.ConvertFromUtc(DateTime.UtcNow).ToString("d")).Replace("%TIME%", tz.ConvertFromUtc(DateTime.UtcNow).ToString("t")).Replace("%USERNAME%", ue.UserName).Replace("%EMAIL%", ue.Email).Replace("%LINK%", link);
				string Subject = et.Subject.Replace("[%DATE%]", tz.ConvertFromUtc(DateTime.UtcNow).ToString("d")).Replace("[%TIME%]", tz.ConvertFromUtc(DateTime.UtcNow).ToString("t")).Replace("[%USERNAME%]", ue.UserName).Replace("[%EMAIL%]", ue.Email).Replace("%DATE%", tz.ConvertFromUtc(DateTime.UtcNow).ToString("d")).Replace("%TIME%", tz.ConvertFromUtc(DateTime.UtcNow).ToString("t")).Replace("%USERNAME%", ue.UserName).Replace("%EMAIL%", ue.Email);
				string fromEmail = StringUtilities.ToFriendlyEmail(sa.FromAddress, sa.FromFriendlyName);

				MailHelper.AddMessageToSpool(string.Empty, string.Empty, currentBrand, ue.Email, fromEmail, Subject, null, null, Body, et.IsHtml, null, MessageType.Alert);
			}
			catch
			{ }
		}

		/// <summary>
		/// Returns true only once the list is queued; every false return sets ErrorMsg to a
		/// user-facing message.
		/// </summary>
		public static bool SendUserTicketList(string EmailAddress, out string ErrorMsg)
		{
			ErrorMsg = string.Empty;

			if (!EmailParser.IsValidEmail(EmailAddress))
			{
				ErrorMsg = Data.GlobalStrings.InvalidEmail;
				return false;
			}

			BrandEntity currentBrand = BrandCache.GetCurrentBrandFromContext(HttpContext.Current);
			if (!currentBrand.SmtpAccountID.HasValue)
			{
				ErrorMsg = Data.GlobalStrings.ErrorNoSmtpSettings;
				return false;
			}

			SmtpAccountEntity sa = SmtpAccountEntity.Get(currentBrand.SmtpAccountID.Value);
			// The key is per raw address, so a request for the same address within ten minutes is
			// refused.
			string cacheName = "UserEmails.GetTickets:" + EmailAddress;
			if (HttpRuntime.Cache[cacheName] != null)
			{
				ErrorMsg = Strings.Main.TicketPanels.GetTicketListByEmail.ErrorAlreadySent;
				return false;
			}

			try
			{
				EmailTemplateEntity emailTemplate = EmailTemplateEntity.Get("GetTickets");
				string Subject = emailTemplate.Subject;
				List<TicketEntity> tickets = TicketEntity.GetByFromEmail(EmailAddress.Trim());

				// Keeps tickets with no department (ID of zero or less) or whose department
				// belongs to the current brand. The query is deferred, so Count() and the loop
				// below each run the filter again.
				IEnumerable<TicketEntity> tix = from p in tickets
				                                where p.DepartmentID <= 0 || DepartmentCache.Get(p.DepartmentID).BrandID.Equals(currentBrand.BrandID)
				                                select p;
				StringBuilder ticketText = new StringBuilder();
				StringBuilder ticketHtml = new StringBuilder();

				// A lookup with no matches also sets the throttle key, which limits repeated
				// probing of one address.
				if (tix.Count() == 0)
				{
					ErrorMsg = string.Format(Strings.Main.TicketPanels.GetTicketListByEmail.ErrorNoneFound, EmailAddress);
					HttpRuntime.Cache.Insert(cacheName, true, null, DateTime.UtcNow.AddMinutes(10.0D), System.Web.Caching.Cache.NoSlidingExpiration);
					return false;
				}

				ticketHtml.Append("<table cellspacing=\"0\" cellpadding=\"4\" border=\"0\" style=\"font: 9pt 'arial unicode ms',arial;\">");
				foreach (TicketEntity t in tix)
				{
					// A ticket that fails to format is skipped, and the other tickets are still
					// listed.
					try
					{
						string sOpen = "[" + Data.GlobalStrings.Open + "]";
						string sClosed = "[" + Data.GlobalStrings.Closed + "]";
                        string ticketUrl = string.Format("{0}/Main/frmTicket.aspx?ticketnumber={1}&email={2}&h={3}", EvbeDex.Web.WebPath.HttpAbsoluteRootPathNS, t.TicketNumber, HttpUtility.UrlEncode(EmailAddress.Trim()), t.VerificationHash);
						TicketStatusEntity ts = TicketStatusCache.Get(t.TicketStatusID);
						// Text lines read number, date, status and subject, then the link on its
						// own line, with a blank line between tickets.
						ticketText.AppendFormat("{0}: {2} {4} {1}\r\n{3}\r\n\r\n", t.TicketNumber, t.DecodedSubject, UserHelper.PortalUser.TimeZone.ConvertFromUtc(t.DateOpenedUTC).ToShortDateString(), ticketUrl, ts.IsOpen ? sOpen : sClosed);
						ticketHtml.AppendFormat("<tr><td nowrap><a target=\"_new\" href=\"{3}\" style=\"font: 9pt 'courier new';\">{0}</a></td><td nowrap>{2}</td><td style='text-align: center;' nowrap>{4}</td><td>{1}</td></tr>", t.TicketNumber, t.DecodedSubject, UserHelper.PortalUser.TimeZone.ConvertFromUtc(t.DateOpenedUTC).ToShortDateString(), ticketUrl, ts.IsOpen ? sOpen : sClosed);
					}
					catch
					{/* eat it */}
				}
				ticketHtml.Append("</table>");
				string EmailTo = EmailAddress.Trim();
				// Unlike the other methods, this one uses only the bare from-address, with no
				// friendly name.
				string fromEmail = sa.FromAddress;
				// The template's IsHtml flag decides whether the HTML table or the plain-text list
				// replaces the placeholder.
				string EmailBody = emailTemplate.Body.Replace("[%TicketList%]", emailTemplate.IsHtml ? ticketHtml.ToString() : ticketText.ToString());

				MailHelper.AddMessageToSpool(string.Empty, string.Empty, currentBrand, EmailTo, fromEmail, Subject, null, null, EmailBody, emailTemplate.IsHtml, null, MessageType.Alert);
				// The throttle key is set only after queuing succeeds; if queuing throws, a retry
				// is allowed at once.
				HttpRuntime.Cache.Insert(cacheName, true, null, DateTime.UtcNow.AddMinutes(10.0D), System.Web.Caching.Cache.NoSlidingExpiration);

				return true;
			}
			catch (Exception ex)
			{
				ErrorMsg = Strings.Main.TicketPanels.GetTicketListByEmail.ErrorProblemSending;
				ProblemHandler.ReportProblem(ex, "GetTickets failed", true, false);
			}
			return false;
		}
	}
}
