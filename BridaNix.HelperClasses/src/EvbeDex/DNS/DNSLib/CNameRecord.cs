namespace EvbeDex.DNS.DNSLib
{
	/// <summary>
	/// Canonical name record.
	/// </summary>
	public class CNameRecord
	{
		/// <summary>
		/// Target name this alias points to.
		/// </summary>
		public string domainName = "";

		public CNameRecord(string domainName)
		{
			this.domainName = domainName;
		}
	}
}
