/*
 * Builds one search-result row for a ticket: a table row with a single cell holding a linked
 * subject, a plain-text snippet of the first message, and a status and start-date line. TheTicket
 * comes through the constructor. Callers may set TicketStatuses, NavigateTarget and CustomerSide
 * before OnInit, which reads them to build the link and label the status. When no statuses are
 * given, OnInit fills them from the cache.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;

using EvbeDex.Common;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Email;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Main.TicketPanels
{
	public class TicketResultRow : PlaceHolder
	{
		public TicketEntity TheTicket;
		public Dictionary<int, TicketStatusEntity> TicketStatuses;
		public string NavigateTarget;
		public bool CustomerSide = true;

		private static Regex rxAngles = new Regex(@"(?:^>\s.*$)", RegexOptions.Compiled | RegexOptions.Multiline);

		public TicketResultRow(TicketEntity TheTicketIn)
		{
			TheTicket = TheTicketIn;
			// The control ID includes the ticket ID, so rows for different tickets on one page get
			// distinct IDs.
			ID = "TicketResultRow" + TheTicketIn.TicketID;
		}

		public string NavUrl
		{
			get
			{
				// Customer links carry the URL-encoded email address and the ticket's verification
				// hash; the staff link opens the ticket page as a popup with replies hidden.
				if (CustomerSide)
					return string.Format(WebPath.VirtualAppPath + "Main/frmTicket.aspx?ticketid={0}&email={1}&h={2}", TheTicket.TicketID, HttpUtility.UrlEncode(MailHelper.FormatEmailAddresses(TheTicket.CustomerEmailAddress)), TheTicket.VerificationHash);
				return string.Format(WebPath.VirtualAppPath + "Tickets/frmTicket.aspx?ticketid={0}&showreply=false&popup=true", TheTicket.TicketID);
			}
		}

		public string ConvertedSubject
		{
			get
			{
				if (TheTicket.Subject.Trim().Length == 0)
					return GlobalStrings.NoSubject;
				return HttpUtility.HtmlEncode(TheTicket.Subject);
			}
		}

		public string BodySnippet()
		{
			List<TicketMessageEntity> tmes = TicketMessageEntity.GetByTicket(TheTicket.TicketID, false);
			if (tmes.Count == 0)
				return "";

			bool isTruncated, alteredStuff;
			string body = HtmlConverter.HtmlToPlainText(tmes[0].GetBodyContentTrimmed(10000, out isTruncated, out alteredStuff));
			if (string.IsNullOrEmpty(body) || body.Trim().Length == 0)
				body = GlobalStrings.NoText;
			// Length is tested before line breaks are removed and again after, so the
			// 256-character cut happens only when both counts exceed it. For example, a
			// 300-character body with 50 CRLF pairs shrinks to 200 and is kept whole.
			bool tooLong = body.Length > 256;
			body = body.Replace("\r\n", "").Replace("\r", "").Replace("\n", "");
			if (tooLong && body.Length > 256)
				body = body.Substring(0, 256) + "...";
			// Encoding comes after the cut, so the limit and ellipsis apply to plain text, and the
			// encoded string can be longer than 259 characters.
			body = HttpUtility.HtmlEncode(body);

			// A truncated body takes precedence over an altered one. Either way, a link to the
			// full message body is appended after encoding so its markup survives.
			if (isTruncated)
				body = body + "<br/><br/>" + string.Format(GlobalStrings.TicketTruncated, "<a href='" + BridaNix.HelperClasses.UrlFactory.GetTicketBodyUrl(tmes[0].TicketMessageID, TheTicket.TicketNumber) + "' target='_blank'>", "</a>");
			else if (alteredStuff)
				body = body + "<br/><br/>" + string.Format(GlobalStrings.TicketAltered, "<a href='" + BridaNix.HelperClasses.UrlFactory.GetTicketBodyUrl(tmes[0].TicketMessageID, TheTicket.TicketNumber) + "' target='_blank'>", "</a>");


			return body;
		}


		protected override void OnInit(EventArgs e)
		{
			if (TicketStatuses == null)
				TicketStatuses = TicketStatusCache.GetDictionary();

			// Add the top row.
			TableCell c;
			TableRow row = new TableRow
			{
				VerticalAlign = VerticalAlign.Top
			};
			Controls.Add(row);

			// Target for navigation.
			string target = !string.IsNullOrEmpty(NavigateTarget) ? " target=\"" + NavigateTarget + "\" " : "";

			// Add the body.
			c = new TableCell();
			c.CssClass = "Content";
			StringBuilder s = new StringBuilder();

			// The ticket's status ID must be a key in TicketStatuses, otherwise the dictionary
			// lookup throws.
			TicketStatusEntity tse = TicketStatuses[TheTicket.TicketStatusID];
			if (tse.IsOpen && tse.IsActive)
				s.AppendFormat("<div class='statusopen'>{0}</div> / ", GlobalStrings.Open);
			else if (tse.IsOpen && !tse.IsActive)
				s.AppendFormat("<div class='statuswaiting'>{0}</div> / ", ResourceManager.GetGlobalResourceString("~TicketStatus_WaitingForCustomer"));
			else
				s.AppendFormat("<div class='statusclosed'>{0}</div> / ", ResourceManager.GetGlobalResourceString("~TicketStatus_Closed"));

			s.AppendFormat("{0} {1:D} {1:t}", GlobalStrings.Started, UserHelper.PortalUser.TimeZone.ConvertFromUtc(TheTicket.DateOpenedUTC));

			c.Text = string.Format("<div class='Subject'><a href='{3}'{4}>{0}</a></div><div class='Description'>{1}</div><div class='Info'>{2}</div>", ConvertedSubject, BodySnippet(), s, NavUrl, target);
			row.Cells.Add(c);
			EnableViewState = false;
			base.OnInit(e);
		}
	}
}
