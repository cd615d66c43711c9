using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EvbeDex.Common.Logging;
using EvbeDex.Common.POP3Client;
using EvbeDex.Common.SmtpClient;
using EvbeDex.Common.Text;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.Data.Utilities;
using BridaNix.MRS.HelperClasses;
using MimeKit;
using MimeKit.Utils;

namespace BridaNix.HelperClasses.Email
{
	/// <summary>
	/// Builds outgoing messages and puts them in the outbound spool (DynamicSiteInfo.SpoolDirectoryOut),
	/// where SmtpDeliveryThread picks them up. The x-st-* headers written here are the ones SmtpSession
	/// reads to choose the account and the recipients: x-st-department, x-st-brand, x-st-replyid,
	/// x-st-recipients and x-st-messagetype.
	/// </summary>
	public static class MailHelper
	{
		private static Logger smtpDeliveryLogger, popRetrievalLogger;

		/// <summary>
		/// The daily SMTP delivery log ("{date}-SmtpLog.log" in the log directory).
		/// </summary>
		public static Logger SmtpDeliveryLogger
		{
			get { return smtpDeliveryLogger ?? (smtpDeliveryLogger = new Logger(GlobalSettings.DynamicSiteInfo.LogDirectory, "SmtpLog", LogLevels.High)); }
		}

		/// <summary>
		/// The daily POP retrieval log ("{date}-PopLog.log" in the log directory).
		/// </summary>
		public static Logger PopRetrievalLogger
		{
			get { return popRetrievalLogger ?? (popRetrievalLogger = new Logger(GlobalSettings.DynamicSiteInfo.LogDirectory, "PopLog", LogLevels.High)); }
		}

		#region Addresses

		/// <summary>
		/// The first address found in the text, without any friendly name.
		/// </summary>
		public static string GetEmailAddress(string text)
		{
			return EmailParser.GetEmailAddress(text ?? "");
		}

		/// <summary>
		/// The addresses of the text, each once, joined by "; ".
		/// </summary>
		public static string FormatEmailAddresses(string text)
		{
			return string.Join("; ", ExtractEmailAddresses(text).ToArray());
		}

		/// <summary>
		/// The addresses of the text as a header value: "&lt;a@b&gt;,&lt;c@d&gt;".
		/// </summary>
		public static string GetEmails(string text)
		{
			return string.Join(",", ExtractEmailAddresses(text).Select(a => "<" + a + ">").ToArray());
		}

		/// <summary>
		/// Every address of the given lists, each once (compared without regard to case), in order.
		/// </summary>
		public static List<string> ExtractEmailAddresses(params string[] addressLists)
		{
			List<string> addresses = new List<string>();
			foreach (string list in addressLists)
			{
				if (string.IsNullOrEmpty(list))
					continue;
				foreach (string address in EmailParser.GetEmailAddresses(list))
					AddEmailToList(address, ref addresses);
			}
			return addresses;
		}

		/// <summary>
		/// Adds the address unless the list already holds it (compared without regard to case).
		/// </summary>
		public static void AddEmailToList(string address, ref List<string> list)
		{
			if (string.IsNullOrEmpty(address))
				return;
			address = address.Trim();
			if (!list.Any(a => a.Equals(address, StringComparison.OrdinalIgnoreCase)))
				list.Add(address);
		}

		/// <summary>
		/// The value of the x-st-recipients header: the addresses joined by semicolons.
		/// </summary>
		public static string GetXRecipientHeaderValue(List<string> recipients)
		{
			return string.Join(";", recipients.ToArray());
		}

		/// <summary>
		/// The department's sending address with its friendly name, from its SMTP account.
		/// </summary>
		public static string GetDeptFromAddress(DepartmentEntity dept)
		{
			SmtpAccountEntity account = SmtpAccountEntity.Get(dept.SmtpAccountID);
			if (account == null)
				return string.Empty;
			return StringUtilities.ToFriendlyEmail(account.FromAddress, account.FromFriendlyName);
		}

		#endregion

		#region Body content

		private const string ForwardSuffixFormat = "##- [{0}] -##";
		private static readonly Regex rexForwardSuffixHtml = new Regex(@"<div class=""ForwardSuffix"">.*?</div>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		private static readonly Regex rexForwardSuffixText = new Regex(@"##- \[[^\]]*\] -##");

		/// <summary>
		/// Appends the ticket number mark to a message forwarded to an agent, so that the agent's
		/// answer can be routed back to the ticket and the mark taken out again.
		/// </summary>
		public static string AppendForwardSuffixToHtmlBody(string html, string ticketNumber)
		{
			return html + "<br/><div class=\"ForwardSuffix\">" + string.Format(ForwardSuffixFormat, ticketNumber) + "</div>";
		}

		public static string StripForwardSuffixLinkFromHtml(string html)
		{
			return rexForwardSuffixText.Replace(rexForwardSuffixHtml.Replace(html ?? "", ""), "");
		}

		public static string StripForwardSuffixLinkFromPlainText(string text)
		{
			return rexForwardSuffixText.Replace(text ?? "", "");
		}

		/// <summary>
		/// A reply to an existing ticket is cut where the quoted copy of the earlier messages starts
		/// (the first of the break lines in TicketMessageEntity.DB_EmailBreakLines); a new ticket
		/// keeps its whole body.
		/// </summary>
		public static string TrimBodyContent(string body, bool isNewTicket)
		{
			return TicketMessageEntity.TrimBodyContentHtml((body ?? "").Trim(), isNewTicket).Trim();
		}

		#endregion

		#region Spooling

		public static void AddMessageToSpool(string ticketNumber, string replyID, string to, string from, string subject, string cc, string bcc, string body, bool isHtml, FileInfo[] attachments)
		{
			AddMessageToSpool(ticketNumber, replyID, null, null, to, from, subject, cc, bcc, body, isHtml, attachments, MessageType.Admin);
		}

		public static void AddMessageToSpool(string ticketNumber, string replyID, DepartmentEntity dept, string to, string from, string subject, string cc, string bcc, string body, bool isHtml, TicketAttachmentEntity[] attachments, MessageType messageType)
		{
			FileInfo[] files = attachments == null ? null : attachments.Select(a => new FileInfo(AttachmentStore.GetFullPhysicalPathCurrent(a))).ToArray();
			string[] names = attachments == null ? null : attachments.Select(a => a.FileNameOriginal).ToArray();
			WriteToSpool(ticketNumber, replyID, null, dept, to, from, subject, cc, bcc, body, isHtml, files, names, messageType);
		}

		public static void AddMessageToSpool(string ticketNumber, string replyID, BrandEntity brand, string to, string from, string subject, string cc, string bcc, string body, bool isHtml, FileInfo[] attachments, MessageType messageType)
		{
			AddMessageToSpool(ticketNumber, replyID, brand, null, to, from, subject, cc, bcc, body, isHtml, attachments, messageType);
		}

		public static void AddMessageToSpool(string ticketNumber, string replyID, BrandEntity brand, DepartmentEntity dept, string to, string from, string subject, string cc, string bcc, string body, bool isHtml, FileInfo[] attachments, MessageType messageType)
		{
			WriteToSpool(ticketNumber, replyID, brand, dept, to, from, subject, cc, bcc, body, isHtml, attachments, null, messageType);
		}

		/// <summary>
		/// Spools a message that is already written out (headers and body), such as an e-mailed
		/// report, for the given recipients.
		/// </summary>
		public static void AddMessageToSpool(string ticketNumber, string replyID, string rawMessage, MessageType messageType, string toAddresses)
		{
			string headers = RoutingHeaders(replyID, null, null, ExtractEmailAddresses(toAddresses), messageType)
				.Aggregate("", (s, h) => s + h.Key + ": " + h.Value + "\r\n");
			string path = NewSpoolFileName();
			File.WriteAllText(path, headers + rawMessage);
		}

		/// <summary>
		/// Builds the message and sends it at once through the SMTP server of the global settings,
		/// without the spool. Throws when the server does not take it.
		/// </summary>
		public static void SendWithSettings(string ticketNumber, string replyID, string to, string from, string subject, string cc, string bcc, string body, bool isHtml, FileInfo[] attachments, MessageType messageType)
		{
			GlobalSettings settings = GlobalSettings.Settings;
			MimeMessage message = BuildMessage(ticketNumber, replyID, null, null, to, from, subject, cc, bcc, body, isHtml, attachments, null, messageType);
			string path = Path.Combine(GlobalSettings.DynamicSiteInfo.TempDirectory, Guid.NewGuid().ToString("n") + ".eml");
			Directory.CreateDirectory(GlobalSettings.DynamicSiteInfo.TempDirectory);
			try
			{
				message.WriteTo(path);
				SmtpClientSessionSettings sessionSettings = new SmtpClientSessionSettings
				{
					senderAddress = settings.AlertEmailAddress,
					smtpServer = settings.SmtpServer,
					smtpServerPort = settings.SmtpPort == 0 ? 25 : settings.SmtpPort,
					authenticate = settings.EnableSmtpAuth,
					authUserName = settings.SmtpAuthUserName,
					authPassword = settings.SmtpAuthPassword,
					useSSL = settings.SmtpUseSSL
				};
				foreach (string address in ExtractEmailAddresses(to, cc, bcc))
					sessionSettings.recipientList.Add(new Recipient(address));

				SmtpDeliverySession session = new SmtpDeliverySession();
				session.SendFile(sessionSettings, path);
				if (!session.messageAccepted)
					throw new Exception("The SMTP server did not accept the message: " + session.FailureText);
			}
			finally
			{
				try { File.Delete(path); }
				catch { }
			}
		}

		private static void WriteToSpool(string ticketNumber, string replyID, BrandEntity brand, DepartmentEntity dept, string to, string from, string subject, string cc, string bcc, string body, bool isHtml, FileInfo[] attachments, string[] attachmentNames, MessageType messageType)
		{
			MimeMessage message = BuildMessage(ticketNumber, replyID, brand, dept, to, from, subject, cc, bcc, body, isHtml, attachments, attachmentNames, messageType);
			message.WriteTo(NewSpoolFileName());
		}

		private static string NewSpoolFileName()
		{
			string spool = GlobalSettings.DynamicSiteInfo.SpoolDirectoryOut;
			Directory.CreateDirectory(spool);
			return Path.Combine(spool, Guid.NewGuid().ToString("n") + ".eml");
		}

		private static List<KeyValuePair<string, string>> RoutingHeaders(string replyID, BrandEntity brand, DepartmentEntity dept, List<string> recipients, MessageType messageType)
		{
			var headers = new List<KeyValuePair<string, string>>();
			if (dept != null)
				headers.Add(new KeyValuePair<string, string>("x-st-department", dept.DepartmentID.ToString()));
			if (brand != null)
				headers.Add(new KeyValuePair<string, string>("x-st-brand", brand.BrandID.ToString()));
			long reply;
			if (long.TryParse(replyID, out reply) && reply > 0)
				headers.Add(new KeyValuePair<string, string>("x-st-replyid", reply.ToString()));
			headers.Add(new KeyValuePair<string, string>("x-st-recipients", GetXRecipientHeaderValue(recipients)));
			headers.Add(new KeyValuePair<string, string>("x-st-messagetype", messageType.ToString().ToLowerInvariant()));
			return headers;
		}

		/// <summary>
		/// A ticket message carries its ticket number in brackets in the subject, which is how an
		/// answer finds its ticket again (TicketEntity.ParseOutTicketNumber).
		/// </summary>
		private static MimeMessage BuildMessage(string ticketNumber, string replyID, BrandEntity brand, DepartmentEntity dept, string to, string from, string subject, string cc, string bcc, string body, bool isHtml, FileInfo[] attachments, string[] attachmentNames, MessageType messageType)
		{
			subject = subject ?? "";
			if (!string.IsNullOrEmpty(ticketNumber) && messageType == MessageType.TicketReply && subject.IndexOf("[" + ticketNumber + "]", StringComparison.OrdinalIgnoreCase) == -1)
				subject = string.Format("[{0}] {1}", ticketNumber, subject);

			MimeMessage message = new MimeMessage();
			foreach (var header in RoutingHeaders(replyID, brand, dept, ExtractEmailAddresses(to, cc, bcc), messageType))
			{
				// Written as they stand: SmtpSession reads the raw values, and MimeKit would encode a long one.
				Header field = new Header(header.Key, "");
				field.SetRawValue(System.Text.Encoding.UTF8.GetBytes(" " + header.Value + "\r\n"));
				message.Headers.Add(field);
			}

			InternetAddressList fromList;
			if (InternetAddressList.TryParse(from ?? "", out fromList) && fromList.Count > 0)
				message.From.AddRange(fromList);
			foreach (string address in ExtractEmailAddresses(to))
				message.To.Add(MailboxAddress.Parse(address));
			foreach (string address in ExtractEmailAddresses(cc))
				message.Cc.Add(MailboxAddress.Parse(address));
			message.Subject = subject;
			message.Date = DateTimeOffset.Now;
			message.MessageId = MimeUtils.GenerateMessageId();

			System.Text.Encoding encoding = GlobalSettings.Settings.EmailTextEncoding;
			body = body ?? "";
			TextPart text = new TextPart("plain");
			text.SetText(encoding, isHtml ? HtmlConverter.HtmlToPlainText(body) : body);
			MimeEntity content = text;
			if (isHtml)
			{
				TextPart html = new TextPart("html");
				html.SetText(encoding, body);
				content = new MultipartAlternative { text, html };
			}

			if (attachments != null && attachments.Length > 0)
			{
				Multipart mixed = new Multipart("mixed") { content };
				for (int i = 0; i < attachments.Length; i++)
				{
					if (!attachments[i].Exists)
						continue;
					MimePart part = new MimePart(MimeTypes.GetMimeType(attachments[i].Name))
					{
						Content = new MimeContent(new MemoryStream(File.ReadAllBytes(attachments[i].FullName))),
						ContentDisposition = new ContentDisposition(ContentDisposition.Attachment),
						ContentTransferEncoding = ContentEncoding.Base64,
						FileName = attachmentNames != null && i < attachmentNames.Length ? attachmentNames[i] : attachments[i].Name
					};
					mixed.Add(part);
				}
				content = mixed;
			}
			message.Body = content;
			return message;
		}

		#endregion

		#region Messages

		/// <summary>
		/// Sends a department's message (such as a notice about a failed forward) from the
		/// department's own address.
		/// </summary>
		public static void SendDepartmentMail(string ticketNumber, string replyID, DepartmentEntity dept, string to, string cc, string bcc, string subject, string body, bool isHtml)
		{
			AddMessageToSpool(ticketNumber, replyID, dept, to, GetDeptFromAddress(dept), subject, cc, bcc, body, isHtml, null, MessageType.TicketReply);
		}

		/// <summary>
		/// Tells the customer that the ticket was closed, with the AutoClose template.
		/// </summary>
		public static void SendClosingEmail(TicketEntity ticket, EmailTemplateEntity template, DepartmentEntity dept)
		{
			string subject = template.Subject.Replace("[%TicketNumber%]", ticket.TicketNumber).Replace("[%Subject%]", ticket.Subject);
			string body = template.Body.Replace("[%TicketNumber%]", ticket.TicketNumber).Replace("[%Subject%]", ticket.Subject);
			AddMessageToSpool(ticket.TicketNumber, "", dept, ticket.CustomerEmailAddress, GetDeptFromAddress(dept), subject, null, null, body, template.IsHtml, null, MessageType.TicketReply);
		}

		/// <summary>
		/// Answers a message that was sent to a ticket that is closed and locked.
		/// </summary>
		public static void SendTicketPermaClosedAutoResponse(DepartmentEntity dept, string to, string subject)
		{
			SendTemplateAutoResponse(EmailTemplateEntity.Get("MessageRejectedPermaClosed"), dept, to, subject);
		}

		/// <summary>
		/// Answers a message that would open a new ticket where the department takes none by e-mail.
		/// </summary>
		public static void SendNoEmailSubmissionsAutoResponse(DepartmentEntity dept, string to, string subject)
		{
			SendTemplateAutoResponse(EmailTemplateEntity.Get("NoEmailSubmissions"), dept, to, subject);
		}

		private static void SendTemplateAutoResponse(EmailTemplateEntity template, DepartmentEntity dept, string to, string subject)
		{
			string newSubject = template.Subject.Replace("[%SUBJECT%]", subject);
			string body = template.Body.Replace("[%SUBJECT%]", template.IsHtml ? System.Web.HttpUtility.HtmlEncode(subject) : subject);
			AddMessageToSpool("", "", dept, to, GetDeptFromAddress(dept), newSubject, null, null, body, template.IsHtml, null, MessageType.TicketReply);
		}

		#endregion

		/// <summary>
		/// Logs in to a POP3 server and out again. On failure, errors is "couldnotconnect" when the
		/// server cannot be reached and "loginfailed" when it refuses the account.
		/// </summary>
		public static bool TestPopConnection(string server, string userName, string password, int port, bool useSSL, out string errors)
		{
			errors = "";
			ClientConnectionSync connection;
			try
			{
				connection = new ClientConnectionSync(server, port, useSSL) { ReadTimeout = 15000 };
			}
			catch (Exception)
			{
				errors = "couldnotconnect";
				return false;
			}
			using (connection)
			{
				try
				{
					if (!connection.ReadLine().StartsWith("+OK"))
					{
						errors = "couldnotconnect";
						return false;
					}
					connection.WriteLine("USER " + userName);
					bool ok = connection.ReadLine().StartsWith("+OK");
					if (ok)
					{
						connection.WriteLine("PASS " + password);
						ok = connection.ReadLine().StartsWith("+OK");
					}
					connection.WriteLine("QUIT");
					if (!ok)
						errors = "loginfailed";
					return ok;
				}
				catch (Exception ex)
				{
					errors = ex.Message;
					return false;
				}
			}
		}
	}
}
