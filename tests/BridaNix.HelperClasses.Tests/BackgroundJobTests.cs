using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Events;
using BridaNix.Data.HelperClasses;
using BridaNix.Data.Tests;
using BridaNix.HelperClasses.Email;
using BridaNix.HelperClasses.Events;
using BridaNix.HelperClasses.Reporting;
using BridaNix.HelperClasses.Threads.Processes;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Common.POP3Client;
using EvbeDex.Events;
using EvbeDex.ReportEngine;
using EvbeDex.SmarterMail.Mime;
using Xunit;

namespace BridaNix.HelperClasses.Tests
{
	/// <summary>
	/// The background jobs' work, run once each, with the mail servers of this machine
	/// (.ci/mail-servers: SMTP on 127.0.0.1:2525 delivers to each recipient's mailbox, POP3 on
	/// 127.0.0.1:1110 reads it with the password "helpdesk").
	/// </summary>
	[Collection("database")]
	public class BackgroundJobTests
	{
		private const int SmtpPort = 2525, PopPort = 1110;

		public BackgroundJobTests(DatabaseFixture db) { }

		private static string NewAddress(string name)
		{
			return name + "-" + Guid.NewGuid().ToString("n").Substring(0, 10) + "@example.com";
		}

		private static SmtpAccountEntity Smtp(string from, int port)
		{
			var account = new SmtpAccountEntity { ServerName = "127.0.0.1", ServerPort = port, FromAddress = from, FromFriendlyName = "Help Desk" };
			account.Save();
			return account;
		}

		/// <summary>The messages in the address's mailbox, fetched with the program's own POP3 client.</summary>
		private static List<string> Mailbox(string address)
		{
			string folder = Path.Combine(Path.GetTempPath(), "mailbox-" + Guid.NewGuid().ToString("n"));
			Directory.CreateDirectory(folder);
			try
			{
				new POP3Client(new POP3ClientAccountSettings("127.0.0.1", PopPort, address, "helpdesk"), folder).DoPOPRetrieval();
				return Directory.GetFiles(folder, "*.eml").Select(File.ReadAllText).ToList();
			}
			finally
			{
				Directory.Delete(folder, true);
				File.Delete(folder + ".uidl");
			}
		}

		private static List<string> WaitForMail(string address)
		{
			for (int i = 0; i < 120; i++)
			{
				List<string> mail = Mailbox(address);
				if (mail.Count > 0)
					return mail;
				Thread.Sleep(500);
			}
			throw new Exception("No mail came to " + address);
		}

		private static string NewestSpoolFile()
		{
			return new DirectoryInfo(GlobalSettings.DynamicSiteInfo.SpoolDirectoryOut).GetFiles("*.eml").OrderBy(f => f.LastWriteTimeUtc).Last().FullName;
		}

		private static SmtpSession Deliver(string file, List<string> log)
		{
			var session = new SmtpSession(file);
			session.logException += log.Add;
			session.Start();
			for (int i = 0; i < 300 && !session.IsFinished; i++)
				Thread.Sleep(100);
			Assert.True(session.IsFinished);
			return session;
		}

		private static int ClosedPort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		/// <summary>
		/// A spooled ticket reply goes out through its department's SMTP account and the reply is
		/// marked delivered; when the server cannot be reached, the reply is marked failed with the
		/// error and a raw copy, and the spool file stays for the delivery thread's retries.
		/// </summary>
		[Fact]
		public void TicketReply_IsDeliveredThroughTheDepartmentAccount_AndAFailureKeepsItsSpoolFile()
		{
			PopAccountEntity pop = MailRetrievalTests.Account();
			string desk = NewAddress("desk"), customer = NewAddress("customer");
			SmtpAccountEntity account = Smtp(desk, SmtpPort);
			DepartmentEntity dept = DepartmentEntity.Get(pop.DepartmentID);
			dept.SmtpAccountID = account.SmtpAccountID;
			dept.Save();
			MailRetrievalTests.Import(pop, customer, "Printer jammed", "Paper everywhere.");
			TicketEntity ticket = TicketEntity.GetListFromQuery("select * from " + TicketEntity.TableName + " where Subject = 'Printer jammed'").Single();
			TicketMessageEntity message = TicketMessageEntity.GetByTicket(ticket.TicketID, false).Single();

			MailHelper.AddMessageToSpool(ticket.TicketNumber, message.TicketMessageID.ToString(), dept, customer, desk, "Printer jammed", "", "", "Open the tray.", false, null, MessageType.TicketReply);
			var log = new List<string>();
			Assert.True(Deliver(NewestSpoolFile(), log).SuccessfullyDelivered, string.Join("\n", log));
			Assert.Equal((int)MessageDeliveryStatus.Success, TicketMessageEntity.GetByTicketMessageID(message.TicketMessageID).DeliveryStatus);
			string mail = WaitForMail(customer).Single();
			Assert.Contains("Subject: [" + ticket.TicketNumber + "] Printer jammed", mail);
			Assert.Contains("Open the tray.", mail);
			Assert.DoesNotContain("x-st-", mail);

			account.ServerPort = ClosedPort();
			account.Save();
			MailHelper.AddMessageToSpool(ticket.TicketNumber, message.TicketMessageID.ToString(), dept, customer, desk, "Printer jammed", "", "", "Second try.", false, null, MessageType.TicketReply);
			string file = NewestSpoolFile();
			Assert.False(Deliver(file, log).SuccessfullyDelivered);
			TicketMessageEntity failed = TicketMessageEntity.GetByTicketMessageID(message.TicketMessageID);
			Assert.Equal((int)MessageDeliveryStatus.Failed, failed.DeliveryStatus);
			Assert.NotEmpty(failed.LastDeliveryError);
			Assert.NotEqual(0, failed.FileIDRawContent);
			Assert.True(File.Exists(file));
			File.Delete(file);
		}

		/// <summary>
		/// The delivery thread, started as the site starts it, counts a message that its department's
		/// server did not take as one failed attempt, and once its retry time has passed sends it
		/// again, through the mended account, and takes it out of the spool.
		/// </summary>
		[Fact]
		public void DeliveryThread_SendsAFailedMessageAgainAfterItsRetryTime()
		{
			PopAccountEntity pop = MailRetrievalTests.Account();
			string desk = NewAddress("desk"), customer = NewAddress("customer");
			SmtpAccountEntity account = Smtp(desk, ClosedPort());
			DepartmentEntity dept = DepartmentEntity.Get(pop.DepartmentID);
			dept.SmtpAccountID = account.SmtpAccountID;
			dept.Save();
			MailHelper.AddMessageToSpool("", "", dept, customer, desk, "Second chance", "", "", "Sent on the retry.", false, null, MessageType.TicketReply);
			string file = NewestSpoolFile();
			var delivery = new SmtpDeliveryThread();
			var queued = (List<SpoolMessage>)typeof(SmtpDeliveryThread).GetField("spoolMessageList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(delivery);
			delivery.Start();
			try
			{
				SpoolMessage message = null;
				for (int i = 0; i < 600 && (message == null || message.deliveryAttempts == 0); i++)
				{
					Thread.Sleep(100);
					message = queued.ToArray().FirstOrDefault(m => m != null && m.filePath == file);
				}
				Assert.Equal(1, message.deliveryAttempts);

				account.ServerPort = SmtpPort;
				account.Save();
				message.nextRetryTime = DateTime.UtcNow;
				Assert.Contains("Sent on the retry.", WaitForMail(customer).Single());
				for (int i = 0; i < 300 && File.Exists(file); i++)
					Thread.Sleep(100);
				Assert.False(File.Exists(file));
				Assert.Equal(1, message.deliveryAttempts);
			}
			finally
			{
				delivery.Stop();
			}
		}

		/// <summary>
		/// An agent idle past the group's limit is taken off tickets, and the administrator is told
		/// by mail sent directly through the administrator's SMTP settings, to and from the default
		/// brand's account address.
		/// </summary>
		[Fact]
		public void AutoLogout_TakesAnIdleAgentOffTickets_AndMailsTheBrandAddress()
		{
			PopAccountEntity pop = MailRetrievalTests.Account();
			GroupEntity group = GroupCache.GetFrontLineGroup(pop.DepartmentID);
			string name = "idle" + Guid.NewGuid().ToString("n").Substring(0, 8);
			var agent = new UserEntity { UserName = name, DisplayName = name, Email = name + "@example.com" };
			agent.Save();
			new UserInRoleEntity { UserID = agent.UserID, RoleID = RoleEntity.Role_Agent }.Save();
			new UserInGroupEntity
			{
				DepartmentID = group.DepartmentID, GroupID = group.GroupID, UserID = agent.UserID, TicketWeight = 1,
				IsActiveForTickets = true, IdleLogoffMinutes = 5, IdleShouldAlertAdmin = true
			}.Save();
			UserCache.Clear();
			UserInGroupCache.Clear();

			string admin = NewAddress("admin");
			BrandEntity brand = BrandEntity.GetDefaultBrand();
			brand.SmtpAccountID = Smtp(admin, SmtpPort).SmtpAccountID;
			brand.Save();
			BrandCache.Clear();
			GlobalSettings.Settings.SmtpServer = "127.0.0.1";
			GlobalSettings.Settings.SmtpPort = SmtpPort;
			GlobalSettings.Settings.AlertEmailAddress = "alerts@example.com";

			new AutoLogoutProcess(0).DoWork();

			Assert.False(UserInGroupEntity.GetByUserID(agent.UserID).Single().IsActiveForTickets);
			string mail = WaitForMail(admin).Single();
			Assert.Contains("Subject: Auto-logout completed for agent " + name, mail);
			Assert.Contains("From: Help Desk <" + admin + ">", mail);
		}

		/// <summary>
		/// The cleaner purges messages that the importer set aside in an account's failed folder
		/// once they are older than the setting's days, and leaves newer ones.
		/// </summary>
		[Fact]
		public void Cleaner_PurgesOldMessagesFromTheAccountsFailedFolders()
		{
			string failed = Path.Combine(GlobalSettings.DynamicSiteInfo.SpoolDirectory, "IN-" + new Random().Next(100000, 999999), "Failed");
			Directory.CreateDirectory(failed);
			string old = Path.Combine(failed, "old.eml"), recent = Path.Combine(failed, "recent.eml");
			File.WriteAllText(old, "Subject: old\r\n\r\n");
			File.WriteAllText(recent, "Subject: recent\r\n\r\n");
			DateTime longAgo = DateTime.UtcNow.AddDays(-GlobalSettings.Settings.DB_AutoDeleteFailedEmailDays - 1);
			File.SetCreationTimeUtc(old, longAgo);
			File.SetLastWriteTimeUtc(old, longAgo);

			new CleanerProcess(0).DoWork();

			Assert.False(File.Exists(old));
			Assert.True(File.Exists(recent));
		}

		/// <summary>
		/// The ticket watcher closes a ticket that has waited for the customer longer than its
		/// department's auto-close hours and spools the closing mail, and hands a queued ticket to
		/// the group's active agent.
		/// </summary>
		[Fact]
		public void TicketWatcher_AutoClosesWithItsMail_AndAssignsQueuedTickets()
		{
			PopAccountEntity pop = MailRetrievalTests.Account();
			string desk = NewAddress("desk");
			DepartmentEntity dept = DepartmentEntity.Get(pop.DepartmentID);
			dept.SmtpAccountID = Smtp(desk, SmtpPort).SmtpAccountID;
			dept.AutoCloseEnabled = true;
			dept.AutoCloseHours = 2;
			dept.AutoCloseSendEmailToClient = true;
			dept.Save();
			MailRetrievalTests.Import(pop, "waiting@example.com", "Waiting ticket", "Any news?");
			TicketEntity waiting = TicketEntity.GetListFromQuery("select * from " + TicketEntity.TableName + " where Subject = 'Waiting ticket'").Single();
			waiting.TicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.WaitingForCustomer;
			waiting.Save(0, InterfaceUsedTypes.BackgroundProcess);
			DataLayerShortcut.ExecuteNonQuery("update " + TicketEventLogEntity.TableName + " set EventDateUTC = @old where TicketID = @id",
				new System.Data.SqlClient.SqlParameter("@old", DateTime.UtcNow.AddHours(-3)), new System.Data.SqlClient.SqlParameter("@id", waiting.TicketID));

			// Imported while no agent was active, the second ticket waits in the queue.
			MailRetrievalTests.Import(pop, "queued@example.com", "Queued ticket", "Hello?");
			TicketEntity queued = TicketEntity.GetListFromQuery("select * from " + TicketEntity.TableName + " where Subject = 'Queued ticket'").Single();
			Assert.Equal(UserEntity.User_Queue, queued.UserID);
			GroupEntity group = GroupCache.GetFrontLineGroup(pop.DepartmentID);
			string name = "active" + Guid.NewGuid().ToString("n").Substring(0, 8);
			var agent = new UserEntity { UserName = name, DisplayName = name, Email = name + "@example.com" };
			agent.Save();
			new UserInGroupEntity { DepartmentID = group.DepartmentID, GroupID = group.GroupID, UserID = agent.UserID, TicketWeight = 1, IsActiveForTickets = true }.Save();
			UserCache.Clear();
			UserInGroupCache.Clear();
			int spooled = Directory.CreateDirectory(GlobalSettings.DynamicSiteInfo.SpoolDirectoryOut).GetFiles("*.eml").Length;

			new TicketWatcherProcess(0).DoWork();

			Assert.Equal((int)TicketStatusEntity.TicketStatusTypes.Closed, TicketEntity.Get(waiting.TicketID).TicketStatusID);
			Assert.Equal(spooled + 1, Directory.GetFiles(GlobalSettings.DynamicSiteInfo.SpoolDirectoryOut, "*.eml").Length);
			var closing = new MimeReader(NewestSpoolFile());
			Assert.Equal("waiting@example.com", closing.Header["x-st-recipients"].Trim());
			Assert.Equal(agent.UserID, TicketEntity.Get(queued.TicketID).UserID);
		}

		/// <summary>
		/// A hook on new tickets with the agent alert action gives the agent a pop-up reminder and
		/// spools an alert mail to the address of the agent's default alert profile.
		/// </summary>
		[Fact]
		public void Events_ANewTicketAlertsTheAgent_WithAReminderAndAMail()
		{
			string name = "alerted" + Guid.NewGuid().ToString("n").Substring(0, 8), address = NewAddress("alerted");
			var agent = new UserEntity { UserName = name, DisplayName = name, Email = address };
			agent.Save();
			new EventProfileEntity { UserID = agent.UserID, Name = "Default", IsDefaultProfile = true, DoPopup = true, DoEmail = true, EmailAddress = address }.Save();

			string folder = Path.Combine(Path.GetTempPath(), "events-" + Guid.NewGuid().ToString("n"));
			EventActionHelper.SetupEventActions();
			EventRoot.Setup(folder, (text, level) => { });
			try
			{
				EventAction possible = EventRoot.eventManager.GetAction("AlertUserAction");
				var action = new EventAction(possible.Key, possible.ResourceID) { ConstraintKey = possible.ConstraintKey };
				action.Inputs.Add(new ActionInput("@EventInput_Owner", "alertowner", agent.UserID.ToString(), true));
				action.Inputs.Add(new ActionInput("@EventInput_EmailFrom", "alertfrom", "alerts@example.com"));
				action.Inputs.Add(new ActionInput("@EventInput_EmailSubject", "alertsubject", "New ticket in"));
				action.Inputs.Add(new ActionInput("@EventInput_EmailBody", "alertbody", "A ticket came in."));
				var hook = new EventHook { Guid = Guid.NewGuid().ToString("n"), Name = "new tickets", EventGuid = (int)EvreRaEventTypes.Ticket_Created, Owner = agent.UserID.ToString() };
				hook.SetActions(new List<EventAction> { action });
				hook.SetConditions(new List<EventCondition>());
				EventRoot.AddEventHook(hook);

				MailRetrievalTests.Import(MailRetrievalTests.Account(), "someone@example.com", "Alert me", "New.");

				EventReminderEntity reminder = EventReminderEntity.GetActiveRemindersForUser(agent.UserID).Single();
				Assert.Equal("New ticket in", reminder.Subject);
				var mail = new MimeReader(NewestSpoolFile());
				Assert.Equal(address, mail.Header["x-st-recipients"].Trim());
				Assert.Equal("alert", mail.Header["x-st-messagetype"].Trim());
			}
			finally
			{
				EventRoot.eventManager = null;
				Directory.Delete(folder, true);
			}
		}

		/// <summary>
		/// The reply action on a ticket whose customer address holds no valid recipient sends
		/// nothing, and the reply it keeps in the conversation is not shown as delivered.
		/// </summary>
		[Fact]
		public void Events_AReplyActionThatSendsNothingIsNotShownAsDelivered()
		{
			PopAccountEntity pop = MailRetrievalTests.Account();
			DepartmentEntity dept = DepartmentEntity.Get(pop.DepartmentID);
			dept.SmtpAccountID = Smtp(NewAddress("desk"), SmtpPort).SmtpAccountID;
			dept.Save();
			MailRetrievalTests.Import(pop, "dana@example.com", "Nobody to answer", "Please reply.");
			TicketEntity ticket = TicketEntity.GetListFromQuery("select * from " + TicketEntity.TableName + " where Subject = 'Nobody to answer'").Single();
			ticket.CustomerEmailAddress = "unknown";
			ticket.Save(UserEntity.User_Queue, InterfaceUsedTypes.BackgroundProcess);

			var inputs = new List<ActionInput> { new ActionInput("", "emailbody", "We are on it.") };
			var args = new List<EventArgument> { new EventArgumentInt("departmentid", dept.DepartmentID), new EventArgumentInt("ticketid", ticket.TicketID) };
			Assert.False(EventActionHelper.TicketSendReplyEmailAction(0, inputs, args, null));
			Assert.DoesNotContain(TicketMessageEntity.GetByTicket(ticket.TicketID, false), m => m.ToCustomer && m.DeliveryStatus == (int)MessageDeliveryStatus.Success);
		}

		/// <summary>
		/// A due e-mailed report is spooled to its recipients, with the report of its custom report's
		/// item (the site's own definitions, filled by its report queries), and its next date moved
		/// on; the delivery thread's session sends it through the default brand's account.
		/// </summary>
		[Fact]
		public void Reporting_SendsADueEmailReport()
		{
			string to = NewAddress("manager");
			BrandEntity brand = BrandEntity.GetDefaultBrand();
			brand.SmtpAccountID = Smtp(NewAddress("reports"), SmtpPort).SmtpAccountID;
			brand.Save();
			BrandCache.Clear();
			string definitions = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(BackgroundJobTests).Assembly.Location), "../../../../BridaNix.MRS/src/App_Data/Definitions"));
			ReportingEngine.AddDataItems(Path.Combine(definitions, "Config/DataItems.xml"));
			ReportingEngine.AddGlobalDefaults(Path.Combine(definitions, "Config/DataDefaults.xml"));
			ReportingEngine.AddReportFromConfig(Path.Combine(definitions, "XmlFilesToLoad.txt"));
			ReportingEngine.OnQueryData -= ReportQuery.ReportEngine_OnQueryData;
			ReportingEngine.OnQueryData += ReportQuery.ReportEngine_OnQueryData;
			var custom = new CustomReportEntity { UserID = UserEntity.User_PrimaryAdmin, DisplayName = "Daily", DateRange = "Yesterday" };
			custom.Save();
			new CustomReportItemEntity { CustomReportID = custom.CustomReportID, ReportItemGuid = new Guid("8d2f6b4a1c3e4f5a9b0c7d8e6f1a2b3c"), GroupBy = "Group", MaxRows = 10, SortBy = "Default|A", DisplayOrder = 0 }.Save();
			var report = new EmailReportEntity
			{
				UserID = UserEntity.User_PrimaryAdmin, IsEnabled = true, FrequencyType = (int)EmailReportEntity.FrequencyTypes.Daily, CustomReportID = custom.CustomReportID, IsHtml = true,
				DateNextSendUTC = DateTime.UtcNow.AddMinutes(-1), EmailTo = to, EmailCc = "", EmailSubject = "Daily figures", EmailBody = "Here they are."
			};
			report.Save();

			new ReportingProcess(0).DoWork();

			Assert.True(EmailReportEntity.Get(report.EmailReportID).DateNextSendUTC > DateTime.UtcNow);
			var log = new List<string>();
			Assert.True(Deliver(NewestSpoolFile(), log).SuccessfullyDelivered, string.Join("\n", log));
			string mail = WaitForMail(to).Single();
			Assert.Contains("Subject: Daily figures", mail);
			Assert.Contains("New Ticket Sources", mail.Replace("=\r\n", ""));
		}

		/// <summary>
		/// A new ticket by mail is answered by the department's auto-responder with the ticket
		/// number, delivered through the department's account; a bounce naming the ticket becomes a
		/// note on it instead of a message.
		/// </summary>
		[Fact]
		public void PopImport_AutoRespondsToANewTicket_AndABounceBecomesANote()
		{
			PopAccountEntity pop = MailRetrievalTests.Account();
			string desk = NewAddress("desk"), customer = NewAddress("customer");
			var responder = new AutoResponderEntity { Body = "We have your ticket [#TICKETNUMBER#].", IsHtml = false, KbSearchMaxResults = 5 };
			responder.Save();
			DepartmentEntity dept = DepartmentEntity.Get(pop.DepartmentID);
			dept.SmtpAccountID = Smtp(desk, SmtpPort).SmtpAccountID;
			dept.AutoResponderID = responder.AutoResponderID;
			dept.IsAutoResponderEnabled = true;
			dept.Save();

			MailRetrievalTests.Import(pop, customer, "Screen flickers", "It flickers.");
			TicketEntity ticket = TicketEntity.GetListFromQuery("select * from " + TicketEntity.TableName + " where Subject = 'Screen flickers'").Single();
			var log = new List<string>();
			Assert.True(Deliver(NewestSpoolFile(), log).SuccessfullyDelivered, string.Join("\n", log));
			string answer = WaitForMail(customer).Single();
			Assert.Contains("Subject: re: [" + ticket.TicketNumber + "] Screen flickers", answer);
			Assert.Contains("We have your ticket [" + ticket.TicketNumber + "].", answer);

			MailRetrievalTests.Import(pop, "", "Undeliverable: [" + ticket.TicketNumber + "] Screen flickers", "Your message could not be delivered.");
			Assert.Single(TicketMessageEntity.GetByTicket(ticket.TicketID, false));
			Assert.Single(TicketCommentEntity.GetByTicketIDWithSecondaries(ticket.TicketID), c => c.CommentText.Contains("rawcontent"));
		}

		/// <summary>
		/// The ticket indexer takes a new ticket's message in, and a ticket search finds it by a
		/// word of its body.
		/// </summary>
		[Fact]
		public void Indexing_ANewTicketIsFoundBySearch()
		{
			string word = new string(Guid.NewGuid().ToString("n").Where(char.IsLetter).Take(4).Select(c => (char)(c - 'a' + 'k')).ToArray()) + "quokka";
			MailRetrievalTests.Import(MailRetrievalTests.Account(), "reader@example.com", "Odd animal", "A " + word + " sits on my keyboard.");
			TicketEntity ticket = TicketEntity.GetListFromQuery("select * from " + TicketEntity.TableName + " where Subject = 'Odd animal'").Last();
			Assert.Empty(Searching.SearchHelper.SearchTickets(word, 10, false, DateTime.MinValue, DateTime.MaxValue));

			// The indexer leaves tickets alone for 30 seconds while their messages are written.
			DataLayerShortcut.ExecuteNonQuery("update " + TicketEntity.TableName + " set IdleStartTimeUTC = @old where TicketID = @id",
				new System.Data.SqlClient.SqlParameter("@old", DateTime.UtcNow.AddMinutes(-1)), new System.Data.SqlClient.SqlParameter("@id", ticket.TicketID));
			var indexer = new Indexing.TicketIndexer();
			for (int i = 0; i < 20 && indexer.Next(); i++)
			{
			}

			Assert.Contains(ticket.TicketID, Searching.SearchHelper.SearchTickets(word, 10, false, DateTime.MinValue, DateTime.MaxValue).Select(r => r.TicketID));
		}
	}
}
