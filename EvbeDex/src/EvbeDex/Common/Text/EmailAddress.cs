namespace EvbeDex.Common.Text
{
    /// <summary>
    /// One address taken from an address list.
    /// </summary>
    public class EmailAddress
    {
        public EmailAddress(string address)
        {
            Address = address;
        }

        /// <summary>The bare address (local-part@domain).</summary>
        public string Address { get; private set; }
    }
}
