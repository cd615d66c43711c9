namespace EvbeDex.Common.POP3Client
{
    /// <summary>
    /// The mailbox a <see cref="POP3Client"/> retrieves from.
    /// </summary>
    public class POP3ClientAccountSettings
    {
        public enum DeleteOptions
        {
            /// <summary>Messages stay on the server; ones already retrieved are skipped by their UIDL.</summary>
            doNotDelete,
            deleteAfterDownload
        }

        public string serverName;
        public int serverPort;
        public string loginName;
        public string password;
        public DeleteOptions deleteOption = DeleteOptions.deleteAfterDownload;
        /// <summary>Log in with APOP (when the server's greeting offers it) instead of USER/PASS.</summary>
        public bool useAPOP;
        public bool UseSSL;

        public POP3ClientAccountSettings(string serverName, int serverPort, string loginName, string password)
        {
            this.serverName = serverName;
            this.serverPort = serverPort;
            this.loginName = loginName;
            this.password = password;
        }
    }
}
