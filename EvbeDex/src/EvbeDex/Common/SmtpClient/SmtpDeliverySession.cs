using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using MailKit;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;

namespace EvbeDex.Common.SmtpClient
{
    public delegate void SmtpLogDelegate(string logLine);

    /// <summary>
    /// Delivers a message file to an SMTP server (through MailKit) and records how it went.
    /// </summary>
    public class SmtpDeliverySession
    {
        /// <summary>The name this machine gives in EHLO; shared by every session.</summary>
        public static string hostName = "localhost";

        public event SmtpLogDelegate logEvent;

        /// <summary>Whether the server accepted the message after DATA.</summary>
        public bool messageAccepted;

        /// <summary>The recipients refused at RCPT TO (or not valid addresses).</summary>
        public int rejectedRecipientCount;

        public SmtpSessionCompletionStatus completionStatus = SmtpSessionCompletionStatus.NotStarted;

        private readonly StringBuilder failures = new StringBuilder();

        /// <summary>What went wrong, one line a problem; empty when nothing did.</summary>
        public string FailureText
        {
            get { return failures.ToString().Trim(); }
        }

        /// <summary>
        /// Sends the message file to the settings' recipients. The spool's own routing fields
        /// (x-st-*) are left out of the message sent.
        /// </summary>
        public void SendFile(SmtpClientSessionSettings settings, string filePath)
        {
            try
            {
                MimeMessage message;
                using (FileStream stream = File.OpenRead(filePath))
                    message = MimeMessage.Load(stream);

                List<Header> spoolFields = new List<Header>();
                foreach (Header field in message.Headers)
                {
                    if (field.Field.StartsWith("x-st-", StringComparison.OrdinalIgnoreCase))
                        spoolFields.Add(field);
                }
                foreach (Header field in spoolFields)
                    message.Headers.Remove(field);

                List<MailboxAddress> recipients = new List<MailboxAddress>();
                foreach (Recipient recipient in settings.recipientList)
                {
                    MailboxAddress mailbox;
                    if (MailboxAddress.TryParse(recipient.Address, out mailbox))
                        recipients.Add(mailbox);
                    else
                        RecipientRejected(recipient.Address, "not a valid address");
                }
                if (recipients.Count == 0)
                {
                    Fail(SmtpSessionCompletionStatus.Rejected, "No recipients to deliver " + filePath + " to");
                    return;
                }

                using (DeliveryClient client = new DeliveryClient(this))
                {
                    Open(client, settings);
                    string response = client.Send(message, MailboxAddress.Parse(settings.senderAddress), recipients);
                    messageAccepted = true;
                    completionStatus = SmtpSessionCompletionStatus.Success;
                    Log("Message accepted: " + response);
                    client.Disconnect(true);
                }
            }
            catch (Exception ex)
            {
                Failed(ex);
            }
        }

        /// <summary>
        /// Connects and, when the settings ask for it, logs in. With <paramref name="testSender"/> the
        /// server is also asked whether it takes the settings' sender address (MAIL FROM, then RSET).
        /// </summary>
        public bool TestSmtpConnection(SmtpClientSessionSettings settings, bool testSender = false)
        {
            try
            {
                using (DeliveryClient client = new DeliveryClient(this))
                {
                    Open(client, settings);
                    if (testSender && !client.TrySender(settings.senderAddress))
                    {
                        Fail(SmtpSessionCompletionStatus.Rejected, "Sender " + settings.senderAddress + " refused");
                        return false;
                    }
                    client.Disconnect(true);
                }
                completionStatus = SmtpSessionCompletionStatus.Success;
                return true;
            }
            catch (Exception ex)
            {
                Failed(ex);
                return false;
            }
        }

        private void Open(DeliveryClient client, SmtpClientSessionSettings settings)
        {
            if (!string.IsNullOrEmpty(hostName))
                client.LocalDomain = hostName;

            SecureSocketOptions options = SecureSocketOptions.None;
            if (settings.useSSL)
                options = settings.smtpServerPort == 465 ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.StartTls;

            Log(string.Format("Connecting to {0}:{1}", settings.smtpServer, settings.smtpServerPort));
            client.Connect(settings.smtpServer, settings.smtpServerPort, options);
            if (settings.authenticate)
            {
                client.Authenticate(settings.authUserName ?? "", settings.authPassword ?? "");
                Log("Authenticated as " + settings.authUserName);
            }
        }

        private void RecipientRejected(string address, string reason)
        {
            rejectedRecipientCount++;
            failures.AppendLine(string.Format("Recipient {0} rejected: {1}", address, reason));
            Log(string.Format("Recipient {0} rejected: {1}", address, reason));
        }

        private void Failed(Exception ex)
        {
            // A failure after the message was accepted (at QUIT, say) does not undo the delivery.
            if (messageAccepted)
            {
                Log("After delivery: " + ex.Message);
                return;
            }

            SmtpSessionCompletionStatus status;
            if (IsTimeout(ex))
                status = SmtpSessionCompletionStatus.ConnectionTimeout;
            else if (ex is AuthenticationException)
                status = SmtpSessionCompletionStatus.AuthenticationFailed;
            else if (ex is SmtpCommandException)
                status = SmtpSessionCompletionStatus.Rejected;
            else if (ex is SocketException || ex is IOException || ex is SmtpProtocolException || ex is SslHandshakeException || ex is ServiceNotConnectedException)
                status = SmtpSessionCompletionStatus.ConnectionFailed;
            else
                status = SmtpSessionCompletionStatus.Error;

            SmtpCommandException command = ex as SmtpCommandException;
            Fail(status, command != null ? string.Format("{0} ({1})", command.Message, (int)command.StatusCode) : ex.Message);
        }

        private void Fail(SmtpSessionCompletionStatus status, string text)
        {
            completionStatus = status;
            failures.AppendLine(text);
            Log(status + ": " + text);
        }

        private static bool IsTimeout(Exception ex)
        {
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                SocketException socket = e as SocketException;
                if (e is TimeoutException || (socket != null && socket.SocketErrorCode == SocketError.TimedOut))
                    return true;
            }
            return false;
        }

        private void Log(string line)
        {
            SmtpLogDelegate handler = logEvent;
            if (handler != null)
                handler(line);
        }

        /// <summary>
        /// MailKit's client, told to go on past refused recipients (they are counted) and able to
        /// ask about a sender address on its own.
        /// </summary>
        private class DeliveryClient : MailKit.Net.Smtp.SmtpClient
        {
            private readonly SmtpDeliverySession session;

            public DeliveryClient(SmtpDeliverySession session)
            {
                this.session = session;
            }

            protected override void OnRecipientNotAccepted(MimeMessage message, MailboxAddress mailbox, SmtpResponse response)
            {
                session.RecipientRejected(mailbox.Address, string.Format("{0} {1}", (int)response.StatusCode, response.Response));
            }

            public bool TrySender(string address)
            {
                SmtpResponse response = SendCommand("MAIL FROM:<" + MailboxAddress.Parse(address).Address + ">");
                SendCommand("RSET");
                return response.StatusCode == SmtpStatusCode.Ok;
            }
        }
    }
}
