/*
 * Holds the domain name that a pointer record points to.
 */
namespace EvbeDex.DNS.DNSLib
{
	/// <summary>
	/// Pointer record.
	/// </summary>
	public class PtrRecord
	{
		public string domainName = "";

		public PtrRecord(string domainName)
		{
			this.domainName = domainName;
		}
	}
}
