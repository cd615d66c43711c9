namespace EvbeDex.Common.SmtpClient
{
    /// <summary>
    /// One envelope recipient (RCPT TO) of a delivery.
    /// </summary>
    public class Recipient
    {
        public Recipient(string address)
        {
            Address = address;
        }

        public string Address { get; private set; }
    }
}
