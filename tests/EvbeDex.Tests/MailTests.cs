using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using EvbeDex.Common.POP3Client;
using EvbeDex.Common.SmtpClient;
using EvbeDex.Common.Text;
using EvbeDex.Common.TNEF;
using EvbeDex.SmarterMail.Mime;
using Xunit;
using Encoder = EvbeDex.Common.Text.Encoder;

namespace EvbeDex.Tests
{
    public class MailTests : IDisposable
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        private readonly string dir = Path.Combine(Path.GetTempPath(), "mailtests-" + Guid.NewGuid().ToString("n"));

        public MailTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void NonAsciiHeaderIsFoldedIntoEncodedWordsAndDecodesBack()
        {
            // The en dash is not in ISO-8859-1, so the encoder must move to UTF-8.
            string subject = "Grüße aus Köln – ein langer Betreff, der über mehrere Zeilen gefaltet werden muss";
            EncodedResult result = Encoder.EncodeHeaderString(subject, Latin1, "Subject: ");

            Assert.Equal(65001, result.encoding.CodePage);
            Assert.True(result.text.All(c => c < 128));
            string[] lines = result.text.Split(new[] { "\r\n" }, StringSplitOptions.None);
            Assert.True(lines.Length > 1);
            Assert.True(("Subject: " + lines[0]).Length <= 76);
            Assert.All(lines.Skip(1), l => Assert.True(l.StartsWith(" ") && l.Length <= 76));
            Assert.Equal(subject, Encoder.DecodeHeaderString(result.text));

            // A name placed inside quotes is not folded, and stays in the requested charset.
            EncodedResult name = Encoder.EncodeHeaderString("Jörg Müller", Latin1, "From: \"", false);
            Assert.StartsWith("=?iso-8859-1?Q?", name.text);
            Assert.DoesNotContain("\r\n", name.text);
            Assert.Equal("Jörg Müller", Encoder.DecodeHeaderString(name.text));
        }

        [Fact]
        public void BodyIsSentAsItIsWhenAsciiAndQuotedPrintableOtherwise()
        {
            EncodedResult ascii = Encoder.EncodeBodyString("Hello,\r\nplain text.", Latin1);
            Assert.Equal(EncodedResult.TransferEncodings.SevenBit, ascii.transferEncoding);
            Assert.Equal("Hello,\r\nplain text.", ascii.text);

            string body = "Preis: 5 € \r\n" + new string('x', 70) + "=ü" + new string('y', 30) + "\r\nEnde ";
            EncodedResult qp = Encoder.EncodeBodyString(body, Latin1);
            Assert.Equal(EncodedResult.TransferEncodings.QP, qp.transferEncoding);
            Assert.Equal(65001, qp.encoding.CodePage);
            Assert.All(qp.text.Split(new[] { "\r\n" }, StringSplitOptions.None), l => Assert.True(l.Length <= 76 && !l.EndsWith(" ")));

            byte[] input = Encoding.ASCII.GetBytes(qp.text);
            var decoder = new MimeKit.Encodings.QuotedPrintableDecoder();
            byte[] output = new byte[decoder.EstimateOutputLength(input.Length)];
            int length = decoder.Decode(input, 0, input.Length, output);
            Assert.Equal(body, qp.encoding.GetString(output, 0, length));
        }

        [Fact]
        public void AddressListEntriesThatAreNotMailboxesComeBackAsNull()
        {
            string list = "\"Doe, John\" <john@example.com>; not an address, =?utf-8?Q?J=C3=B6rg?= <joerg@example.com>";

            List<EmailAddress> entries = EmailParser.GetEmailAddressesFromString(list);
            Assert.Equal(3, entries.Count);
            Assert.Equal("john@example.com", entries[0].Address);
            Assert.Null(entries[1]);
            Assert.Equal("joerg@example.com", entries[2].Address);

            Assert.Equal(new[] { "john@example.com", "joerg@example.com" }, EmailParser.GetEmailAddresses(list));
            Assert.Equal("Jörg", EmailParser.GetEmailFriendlyNameEncoded("=?utf-8?Q?J=C3=B6rg?= <joerg@example.com>"));
            Assert.True(EmailParser.IsValidEmail("Support <help@example.com>"));
            Assert.False(EmailParser.IsValidEmail("help@localhost"));
        }

        [Fact]
        public void MultipartMessageWithAttachmentIsParsedAndReadFromItsFile()
        {
            string file = Path.Combine(dir, "in.eml");
            File.WriteAllText(file,
                "From: =?utf-8?Q?J=C3=B6rg?= <joerg@example.com>\r\n" +
                "Subject: =?iso-8859-1?Q?Gr=FC=DFe?=\r\n" +
                "MIME-Version: 1.0\r\n" +
                "Content-Type: multipart/mixed; boundary=\"b1\"\r\n\r\n" +
                "--b1\r\nContent-Type: multipart/alternative; boundary=\"b2\"\r\n\r\n" +
                "--b2\r\nContent-Type: text/plain; charset=iso-8859-1\r\nContent-Transfer-Encoding: quoted-printable\r\n\r\n" +
                "Gr=FC=DFe aus K=F6ln\r\n" +
                "--b2\r\nContent-Type: text/html; charset=utf-8\r\n\r\n<p>hi</p>\r\n" +
                "--b2--\r\n" +
                "--b1\r\nContent-Type: application/octet-stream\r\n" +
                "Content-Disposition: attachment; filename*=utf-8''r%C3%A9sum%C3%A9.bin\r\n" +
                "Content-Transfer-Encoding: base64\r\n\r\nAAECAwQF/w==\r\n" +
                "--b1--\r\n", Encoding.ASCII);

            MimePart message = new MimeParser(file).Parse();
            Assert.Equal(new FileInfo(file).Length, message.Size);
            Assert.Equal("Grüße", message.DecodedHeaderValue("subject"));
            Assert.Equal("Jörg <joerg@example.com>", message.DecodedHeaderValue("From"));

            List<MimePart> parts = message.GetLinearPartList();
            Assert.Equal(3, parts.Count);
            Assert.True(parts[0].IsPrimaryPlainTextPart);
            Assert.Equal("Grüße aus Köln", parts[0].DecodeText(parts[0].ReadPartData(file)));
            Assert.True(parts[1].IsPrimaryHtmlPart);

            MimePart attachment = parts[2];
            Assert.False(attachment.IsPrimaryPlainTextPart || attachment.IsPrimaryHtmlPart);
            Assert.True(attachment.HasFilename && attachment.IsMarkedAsAttachment);
            Assert.Equal("résumé.bin", attachment.Header["content-disposition"]["filename"]);
            Assert.Equal("application/octet-stream", attachment.Header["content-type"].PrimaryValue);
            Assert.Equal(new byte[] { 0, 1, 2, 3, 4, 5, 255 }, attachment.ReadPartData(file));
        }

        [Fact]
        public void SpoolFileIsDeliveredAndRefusedRecipientsAreCounted()
        {
            string file = Path.Combine(dir, "out.eml");
            File.WriteAllText(file,
                "From: support@example.com\r\nTo: customer@example.com\r\nSubject: reply\r\n" +
                "x-st-recipients: customer@example.com, nobody@example.com\r\nx-st-department: 3\r\n" +
                "MIME-Version: 1.0\r\nContent-Type: text/plain\r\n\r\nHello\r\n.a line starting with a dot\r\n");

            List<string> envelope = new List<string>();
            StringBuilder data = new StringBuilder();
            using (LocalServer server = new LocalServer(1, (r, w) =>
            {
                w.WriteLine("220 test ESMTP");
                string line;
                while ((line = r.ReadLine()) != null)
                {
                    string cmd = line.ToUpperInvariant();
                    if (cmd.StartsWith("EHLO"))
                        w.WriteLine("250 test");
                    else if (cmd.StartsWith("MAIL FROM") || cmd.StartsWith("RCPT TO"))
                    {
                        envelope.Add(line);
                        w.WriteLine(line.Contains("nobody@") ? "550 5.1.1 no such user" : "250 ok");
                    }
                    else if (cmd == "DATA")
                    {
                        w.WriteLine("354 go on");
                        while ((line = r.ReadLine()) != ".")
                            data.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                        w.WriteLine("250 queued as 1");
                    }
                    else if (cmd == "QUIT")
                    {
                        w.WriteLine("221 bye");
                        break;
                    }
                    else
                        w.WriteLine("250 ok");
                }
            }))
            {
                SmtpClientSessionSettings settings = new SmtpClientSessionSettings
                {
                    smtpServer = "127.0.0.1",
                    smtpServerPort = server.Port,
                    senderAddress = "support@example.com",
                    recipientList = { new Recipient("customer@example.com"), new Recipient("nobody@example.com") }
                };
                SmtpDeliverySession session = new SmtpDeliverySession();
                session.SendFile(settings, file);
                server.Finish();

                Assert.True(session.messageAccepted);
                Assert.Equal(SmtpSessionCompletionStatus.Success, session.completionStatus);
                Assert.Equal(1, session.rejectedRecipientCount);
                Assert.Contains("nobody@example.com", session.FailureText);
            }

            Assert.Equal(new[] { "MAIL FROM:<support@example.com>", "RCPT TO:<customer@example.com>", "RCPT TO:<nobody@example.com>" },
                envelope.Select(e => e.Split(' ')[0] + " " + e.Split(' ')[1]).ToArray());
            Assert.Contains("Subject: reply", data.ToString());
            Assert.Contains("\r\n.a line starting with a dot\r\n", data.ToString());
            Assert.DoesNotContain("x-st-", data.ToString());
        }

        [Fact]
        public void ConnectionTestLogsInAndFailsWhenTheSenderIsRefused()
        {
            string credentials = null;
            using (LocalServer server = new LocalServer(1, (r, w) =>
            {
                w.WriteLine("220 test ESMTP");
                string line;
                while ((line = r.ReadLine()) != null)
                {
                    if (line.StartsWith("EHLO"))
                    {
                        w.WriteLine("250-test");
                        w.WriteLine("250 AUTH PLAIN");
                    }
                    else if (line.StartsWith("AUTH PLAIN"))
                    {
                        credentials = Encoding.UTF8.GetString(Convert.FromBase64String(line.Substring(11)));
                        w.WriteLine("235 2.7.0 ok");
                    }
                    else if (line.StartsWith("MAIL FROM"))
                        w.WriteLine("553 5.7.1 sender not allowed");
                    else if (line == "QUIT")
                    {
                        w.WriteLine("221 bye");
                        break;
                    }
                    else
                        w.WriteLine("250 ok");
                }
            }))
            {
                SmtpDeliverySession session = new SmtpDeliverySession();
                bool passed = session.TestSmtpConnection(new SmtpClientSessionSettings
                {
                    smtpServer = "127.0.0.1",
                    smtpServerPort = server.Port,
                    senderAddress = "help@example.com",
                    authenticate = true,
                    authUserName = "agent",
                    authPassword = "pw"
                }, true);
                server.Finish();

                Assert.False(passed);
                Assert.Equal("\0agent\0pw", credentials);
                Assert.Equal(SmtpSessionCompletionStatus.Rejected, session.completionStatus);
            }
        }

        [Fact]
        public void DeliveryToAServerThatIsNotThereFailsWithAReason()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            string file = Path.Combine(dir, "out.eml");
            File.WriteAllText(file, "From: a@example.com\r\nSubject: x\r\n\r\nbody\r\n");
            SmtpDeliverySession session = new SmtpDeliverySession();
            session.SendFile(new SmtpClientSessionSettings
            {
                smtpServer = "127.0.0.1",
                smtpServerPort = port,
                senderAddress = "a@example.com",
                recipientList = { new Recipient("b@example.com") }
            }, file);

            Assert.False(session.messageAccepted);
            Assert.Equal(SmtpSessionCompletionStatus.ConnectionFailed, session.completionStatus);
            Assert.NotEqual("", session.FailureText);
        }

        [Fact]
        public void PopRetrievalStoresEachMessageOnceWhenLeftOnTheServer()
        {
            string[] messages = { "Subject: one\r\n\r\nbody one\r\n.dot line\r\n", "Subject: two\r\n\r\nbody two\r\n" };
            List<string> commands = new List<string>();
            using (LocalServer server = new LocalServer(2, (r, w) =>
            {
                w.WriteLine("+OK ready <1.2@test>");
                string line;
                while ((line = r.ReadLine()) != null)
                {
                    commands.Add(line);
                    string[] cmd = line.Split(' ');
                    if (cmd[0] == "UIDL")
                    {
                        w.WriteLine("+OK");
                        w.WriteLine("1 uid-a");
                        w.WriteLine("2 uid-b");
                        w.WriteLine(".");
                    }
                    else if (cmd[0] == "RETR")
                    {
                        w.WriteLine("+OK");
                        string message = messages[int.Parse(cmd[1]) - 1];
                        foreach (string l in message.Substring(0, message.Length - 2).Split(new[] { "\r\n" }, StringSplitOptions.None))
                            w.WriteLine(l.StartsWith(".") ? "." + l : l);
                        w.WriteLine(".");
                    }
                    else
                    {
                        w.WriteLine("+OK");
                        if (cmd[0] == "QUIT")
                            break;
                    }
                }
            }))
            {
                string store = Path.Combine(dir, "IN-1", "downloading");
                Directory.CreateDirectory(store);
                POP3ClientAccountSettings settings = new POP3ClientAccountSettings("127.0.0.1", server.Port, "user", "secret");
                settings.deleteOption = POP3ClientAccountSettings.DeleteOptions.doNotDelete;

                List<string> log = new List<string>();
                int completed = 0;
                for (int run = 0; run < 2; run++)
                {
                    POP3Client client = new POP3Client(settings, store);
                    client.logEvent += log.Add;
                    client.sessionCompletedEvent += c => completed++;
                    client.DoPOPRetrieval();
                }
                server.Finish();

                Assert.Equal(2, completed);
                Assert.Contains("CMD: PASS secret", log);
                string[] files = Directory.GetFiles(store, "*.eml");
                Assert.Equal(2, files.Length);
                Assert.Equal(messages.OrderBy(m => m), files.Select(File.ReadAllText).OrderBy(m => m));
                Assert.Equal(2, commands.Count(c => c.StartsWith("RETR")));
                Assert.DoesNotContain(commands, c => c.StartsWith("DELE"));
            }
        }

        [Fact]
        public void WinmailDatAttachmentsAreExtracted()
        {
            byte[] content = Encoding.ASCII.GetBytes("attached file content");
            MemoryStream tnef = new MemoryStream();
            BinaryWriter w = new BinaryWriter(tnef);
            w.Write(0x223E9F78);
            w.Write((ushort)1);
            Action<byte, int, byte[]> attribute = (level, id, data) =>
            {
                w.Write(level);
                w.Write(id);
                w.Write(data.Length);
                w.Write(data);
                w.Write((ushort)data.Sum(b => b));
            };
            attribute(1, 0x00089006, BitConverter.GetBytes(0x00010000));          // attTnefVersion
            attribute(1, 0x00069007, new byte[] { 0xE4, 0x04, 0, 0, 0, 0, 0, 0 }); // attOemCodepage 1252
            attribute(2, 0x00069002, new byte[] { 1, 0, 0xFF, 0xFF, 0xFF, 0xFF, 0, 0, 0, 0, 0, 0, 0, 0 }); // attAttachRenddata
            attribute(2, 0x00018010, Encoding.ASCII.GetBytes("notes.txt\0"));       // attAttachTitle
            attribute(2, 0x0006800F, content);                                      // attAttachData

            TnefFile file = TnefFile.ParseFromWinmailData(tnef.ToArray());

            Assert.Single(file.Attachments);
            Assert.Equal(content, file.Attachments[0].Data);
        }

        /// <summary>
        /// A loopback server that runs the given dialogue for a number of connections in turn.
        /// </summary>
        private sealed class LocalServer : IDisposable
        {
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly Thread thread;
            private Exception failure;

            public LocalServer(int sessions, Action<StreamReader, StreamWriter> dialogue)
            {
                listener.Start();
                thread = new Thread(() =>
                {
                    try
                    {
                        for (int i = 0; i < sessions; i++)
                        {
                            using (TcpClient client = listener.AcceptTcpClient())
                            {
                                NetworkStream stream = client.GetStream();
                                dialogue(new StreamReader(stream, Latin1), new StreamWriter(stream, Latin1) { NewLine = "\r\n", AutoFlush = true });
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                }) { IsBackground = true };
                thread.Start();
            }

            public int Port
            {
                get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
            }

            /// <summary>Waits for the dialogues to end and rethrows what went wrong in them.</summary>
            public void Finish()
            {
                Assert.True(thread.Join(20000), "server dialogue did not end");
                if (failure != null)
                    throw new Exception("server dialogue failed", failure);
            }

            public void Dispose()
            {
                listener.Stop();
            }
        }
    }
}
