namespace EvbeDex.Common.SmtpClient
{
    /// <summary>
    /// How an SMTP session ended.
    /// </summary>
    public enum SmtpSessionCompletionStatus
    {
        NotStarted,
        Success,
        ConnectionFailed,
        ConnectionTimeout,
        AuthenticationFailed,
        /// <summary>The server refused the sender, every recipient or the message.</summary>
        Rejected,
        Error
    }
}
