using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// The site's background jobs against the mail servers of this machine (.ci/mail-servers):
    /// SMTP on 127.0.0.1:2525 delivers each message to its recipient's mailbox, and POP3 on
    /// 127.0.0.1:1110 reads that mailbox for any address with the password "helpdesk". The setup
    /// wizard's support department is pointed at them through its rows, as its settings pages would.
    /// </summary>
    [Collection("Site")]
    public class MailTests
    {
        private const string Host = "127.0.0.1";
        private const int SmtpPort = 2525, PopPort = 1110;
        private const string PopPassword = "helpdesk";
        private readonly SiteFixture site;

        public MailTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// A customer's mail on the department's POP account becomes a ticket (downloaded by the POP
        /// thread, taken in by the import thread). An answer to that ticket once it is closed and
        /// locked is refused, and the refusal goes back to the customer through the spool, the
        /// delivery thread and the department's SMTP account. The ticket gets indexed.
        /// </summary>
        [Fact]
        public void MailOnThePopAccountBecomesATicketAndARefusalGoesBack()
        {
            string id = Guid.NewGuid().ToString("n").Substring(0, 10);
            string desk = "desk-" + id + "@example.com", customer = "customer-" + id + "@example.com";
            object dept = site.Server.Scalar("SELECT DepartmentID FROM st_Departments WHERE DisplayName = 'Support Department'");
            site.Server.Scalar("UPDATE st_SmtpAccounts SET ServerName = '" + Host + "', ServerPort = " + SmtpPort + ", FromAddress = '" + desk + "', UseAuthentication = 0, UseSSL = 0" +
                " WHERE SmtpAccountID = (SELECT SmtpAccountID FROM st_Departments WHERE DepartmentID = " + dept + ")");
            // Checked on every round of the POP thread (an import frequency of 0 minutes).
            site.Server.Scalar("INSERT INTO st_PopAccounts (DepartmentID, ServerName, ServerPort, LoginName, LoginPassword, ImportFrequencyMinutes, IsEnabled, AllowNewTickets, UseSSL)" +
                " VALUES (" + dept + ", '" + Host + "', " + PopPort + ", '" + desk + "', '" + PopPassword + "', 0, 1, 1, 0)");

            Send(customer, desk, "Printer " + id + " on fire", "The printer in room " + id + " is on fire.");
            string ticket = Convert.ToString(WaitFor("SELECT TicketID FROM st_Tickets WHERE Subject = 'Printer " + id + " on fire'", 120));
            Assert.Equal(dept, site.Server.Scalar("SELECT DepartmentID FROM st_Tickets WHERE TicketID = " + ticket));
            // The import saves the ticket before its message.
            Assert.Contains("room " + id + " is on fire", Convert.ToString(WaitFor("SELECT BodyText FROM st_TicketMessages WHERE TicketID = " + ticket, 60)));
            string number = Convert.ToString(site.Server.Scalar("SELECT TicketNumber FROM st_Tickets WHERE TicketID = " + ticket));

            // Closed and locked (PermanentlyClosed): an answer is not added, the customer is told.
            site.Server.Scalar("UPDATE st_Tickets SET TicketStatusID = 4 WHERE TicketID = " + ticket);
            Send(customer, desk, "RE: [" + number + "] Printer " + id + " on fire", "Still burning.");
            string refusal = null;
            for (int i = 0; i < 120 && refusal == null; i++)
            {
                Thread.Sleep(1000);
                refusal = Retrieve(customer).Find(m => m.Contains("Subject:"));
            }
            Assert.True(refusal != null, "No mail came back to the customer\n" + site.Server.Log);
            Assert.Matches("From: .*" + desk, refusal);
            Assert.Contains("closed and locked", refusal);
            Assert.Equal(1L, Convert.ToInt64(site.Server.Scalar("SELECT COUNT(*) FROM st_TicketMessages WHERE TicketID = " + ticket)));

            // Meanwhile the indexing thread has taken the new ticket's message in.
            WaitFor("SELECT TicketID FROM st_SearchTokensInTickets WHERE TicketID = " + ticket + " LIMIT 1", 60);
        }

        private static void Send(string from, string to, string subject, string body)
        {
            using (var smtp = new SmtpClient(Host, SmtpPort))
                smtp.Send(new MailMessage(from, to, subject, body));
        }

        /// <summary>The messages in the mailbox, read over POP3 and left there.</summary>
        private static List<string> Retrieve(string address)
        {
            var messages = new List<string>();
            using (var client = new TcpClient(Host, PopPort))
            using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
            using (var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                Func<string, string> command = c =>
                {
                    if (c != null)
                        writer.WriteLine(c);
                    string reply = reader.ReadLine();
                    Assert.StartsWith("+OK", reply);
                    return reply;
                };
                command(null);
                command("USER " + address);
                command("PASS " + PopPassword);
                int count = int.Parse(command("STAT").Split(' ')[1]);
                for (int i = 1; i <= count; i++)
                {
                    command("RETR " + i);
                    var message = new StringBuilder();
                    for (string line = reader.ReadLine(); line != "."; line = reader.ReadLine())
                        message.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                    messages.Add(message.ToString());
                }
                command("QUIT");
            }
            return messages;
        }

        private object WaitFor(string sql, int seconds)
        {
            for (int i = 0; i < seconds; i++)
            {
                object value = site.Server.Scalar(sql);
                if (value != null && value != DBNull.Value)
                    return value;
                Thread.Sleep(1000);
            }
            throw new Exception("Nothing came of: " + sql + "\n" + site.Server.Log);
        }
    }
}
