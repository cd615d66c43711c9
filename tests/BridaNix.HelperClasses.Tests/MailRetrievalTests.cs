using System;
using System.IO;
using System.Linq;
using System.Text;
using BridaNix.Data.Tests;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Email;
using BridaNix.MRS.HelperClasses;
using EvbeDex.SmarterMail.Mime;
using MimeKit.Tnef;
using Xunit;

namespace BridaNix.HelperClasses.Tests
{
	/// <summary>
	/// Messages that the POP download left in an account's inbound spool (IN-{account}), taken in by
	/// the mail import thread's work for the account.
	/// </summary>
	[Collection("database")]
	public class MailRetrievalTests
	{
		public MailRetrievalTests(DatabaseFixture db) { }

		internal static PopAccountEntity Account()
		{
			var dept = new DepartmentEntity { DepartmentID = DepartmentEntity.GetNewDepartmentID(), DisplayName = "Mail desk", TicketsEnabled = true, BrandID = BrandEntity.GetDefaultBrand().BrandID };
			dept.Save();
			new GroupEntity { DepartmentID = dept.DepartmentID, GroupID = GroupEntity.GetNewGroupID(), GroupName = "Mail line", IsFrontLine = true }.Save();
			var pop = new PopAccountEntity { DepartmentID = dept.DepartmentID, ServerName = "pop.example.com", ServerPort = 110, LoginName = "desk", AllowNewTickets = true, IsEnabled = true };
			pop.Save();
			return pop;
		}

		/// <summary>Spools the message for the account and runs the import; the problems it reports are returned.</summary>
		internal static string Import(PopAccountEntity pop, string from, string subject, string body, string contentType = "text/plain; charset=us-ascii")
		{
			string spool = Path.Combine(GlobalSettings.DynamicSiteInfo.SpoolDirectory, "IN-" + pop.PopAccountID);
			Directory.CreateDirectory(spool);
			string file = Path.Combine(spool, Guid.NewGuid().ToString("n") + ".eml");
			File.WriteAllText(file, "From: " + from + "\r\nTo: desk@example.com\r\nSubject: " + subject + "\r\nMessage-ID: <" + Guid.NewGuid().ToString("n") + "@example.com>\r\n" +
				"Date: Mon, 2 Mar 2020 10:00:00 +0000\r\nMIME-Version: 1.0\r\nContent-Type: " + contentType + "\r\n\r\n" + body + "\r\n");
			// Written a minute ago: files younger than the delivery delay wait for the next round.
			File.SetCreationTimeUtc(file, DateTime.UtcNow.AddMinutes(-1));
			File.SetLastWriteTimeUtc(file, DateTime.UtcNow.AddMinutes(-1));
			int failures;
			string problems = new EmlFileImportThread().ImportFromEmail(pop, out failures);
			Assert.Equal(0, failures);
			Assert.False(File.Exists(file), problems);
			return problems;
		}

		[Fact]
		public void EmailMessage_BecomesANewTicketWithTheMessage()
		{
			PopAccountEntity pop = Account();
			Import(pop, "Ann Customer <ann@example.com>", "Printer on fire", "The printer in room 4 is on fire.");

			TicketEntity ticket = TicketEntity.GetListFromQuery("select * from " + TicketEntity.TableName + " where Subject = 'Printer on fire'").Single();
			Assert.Equal(pop.DepartmentID, ticket.DepartmentID);
			Assert.Contains("ann@example.com", ticket.CustomerEmailAddress);
			Assert.Equal((int)TicketStatusEntity.TicketStatusTypes.Open, ticket.TicketStatusID);
			TicketMessageEntity message = TicketMessageEntity.GetByTicket(ticket.TicketID, false).Single();
			Assert.Contains("room 4 is on fire", message.BodyText);
			Assert.Equal(TicketMessageEntity.Direction_FromCustomer, message.MessageDirection);
		}

		[Fact]
		public void MailRules_RepliesJoinTheirTicketAndSpooledMailKeepsItsRecipients()
		{
			PopAccountEntity pop = Account();
			Import(pop, "bob@example.com", "Login fails", "I cannot log in.");
			TicketEntity ticket = TicketEntity.GetListFromQuery("select * from " + TicketEntity.TableName + " where Subject = 'Login fails'").Single();

			// A message naming the ticket number in its subject is added to that ticket.
			Import(pop, "Bob <bob@example.com>", "RE: [" + ticket.TicketNumber + "] Login fails", "Still failing.");
			Assert.Equal(new[] { "I cannot log in.", "Still failing." }, TicketMessageEntity.GetByTicket(ticket.TicketID, false).Select(m => m.BodyText));
			Assert.Equal(2, TicketEntity.Get(ticket.TicketID).ReplyCountIn);

			// Mail spooled for many recipients carries each of them in the routing header, as the
			// delivery session reads it.
			string[] to = Enumerable.Range(1, 8).Select(i => "customer.number" + i + "@example.com").ToArray();
			string outbox = GlobalSettings.DynamicSiteInfo.SpoolDirectoryOut;
			int before = Directory.Exists(outbox) ? Directory.GetFiles(outbox, "*.eml").Length : 0;
			MailHelper.AddMessageToSpool(ticket.TicketNumber, "", string.Join(", ", to), "desk@example.com", "Your login", "", "", "Try again now.", false, null);
			string spooled = new DirectoryInfo(outbox).GetFiles("*.eml").OrderBy(f => f.LastWriteTimeUtc).Last().FullName;
			Assert.Equal(before + 1, Directory.GetFiles(outbox, "*.eml").Length);
			Assert.Equal(to, new MimeReader(spooled).Header["x-st-recipients"].Trim().Split(';'));
		}

		[Fact]
		public void EmailMessage_FollowsTheNewTicketRuleOfTheAccountItCameIn()
		{
			// The department's first account takes no new tickets; its second one does.
			PopAccountEntity closed = Account();
			closed.AllowNewTickets = false;
			closed.Save();
			var open = new PopAccountEntity { DepartmentID = closed.DepartmentID, ServerName = "pop.example.com", ServerPort = 110, LoginName = "sales", AllowNewTickets = true, IsEnabled = true };
			open.Save();
			Import(open, "carl@example.com", "Scanner jams", "The scanner jams on every page.");

			Assert.Single(TicketEntity.GetListFromQuery("select * from " + TicketEntity.TableName + " where Subject = 'Scanner jams'"));
		}

		[Fact]
		public void WinmailDatAttachment_KeepsTheNamesOfTheFilesItHolds()
		{
			// A TNEF stream holding two files, each with its title and data.
			var tnef = new MemoryStream();
			var w = new BinaryWriter(tnef);
			w.Write(0x223E9F78);
			w.Write((ushort)1);
			Action<TnefAttributeTag, byte[]> attr = (tag, value) => { w.Write((byte)TnefAttributeLevel.Attachment); w.Write((int)tag); w.Write(value.Length); w.Write(value); w.Write((ushort)value.Sum(b => b)); };
			foreach (string name in new[] { "plan.txt", "notes.txt" })
			{
				attr(TnefAttributeTag.AttachRenderData, new byte[14]);
				attr(TnefAttributeTag.AttachTitle, Encoding.ASCII.GetBytes(name + "\0"));
				attr(TnefAttributeTag.AttachData, Encoding.ASCII.GetBytes("Content of " + name));
			}
			Import(Account(), "erin@example.com", "Forwarded files", "--b\r\nContent-Type: text/plain\r\n\r\nSee the files.\r\n--b\r\n" +
				"Content-Type: application/ms-tnef; name=\"winmail.dat\"\r\nContent-Disposition: attachment; filename=\"winmail.dat\"\r\nContent-Transfer-Encoding: base64\r\n\r\n" +
				Convert.ToBase64String(tnef.ToArray()) + "\r\n--b--", "multipart/mixed; boundary=\"b\"");

			TicketEntity ticket = TicketEntity.GetListFromQuery("select * from " + TicketEntity.TableName + " where Subject = 'Forwarded files'").Single();
			Assert.Equal(new[] { "notes.txt", "plan.txt" }, TicketAttachmentEntity.GetByTicketID(ticket.TicketID).Select(a => a.FileNameOriginal).OrderBy(n => n));
		}

	}
}
