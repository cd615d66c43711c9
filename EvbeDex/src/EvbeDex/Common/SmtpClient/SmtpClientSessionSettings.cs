using System.Collections.Generic;

namespace EvbeDex.Common.SmtpClient
{
    /// <summary>
    /// The server, account and envelope of one SMTP session.
    /// </summary>
    public class SmtpClientSessionSettings
    {
        public List<Recipient> recipientList = new List<Recipient>();
        /// <summary>The envelope sender (MAIL FROM).</summary>
        public string senderAddress = "";
        public string smtpServer = "";
        public int smtpServerPort = 25;
        public bool authenticate;
        public string authUserName = "";
        public string authPassword = "";
        /// <summary>Encrypt the session: TLS from the start on port 465, STARTTLS on any other port.</summary>
        public bool useSSL;
    }
}
