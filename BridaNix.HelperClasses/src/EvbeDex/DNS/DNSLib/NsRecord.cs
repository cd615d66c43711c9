namespace EvbeDex.DNS.DNSLib
{
	/// <summary>
	/// Name server record.
	/// </summary>
	public class NsRecord
	{
		/// <summary>
		/// Host name of the name server.
		/// </summary>
		public string domainName = "";

		public NsRecord(string domainName)
		{
			this.domainName = domainName;
		}
	}
}
