namespace EvbeDex.DNS.DNSLib
{
	/// <summary>
	/// Host information record.
	/// </summary>
	public class HInfoRecord
	{
		/// <summary>
		/// Both values are stored as given in the record.
		/// </summary>
		public string cpu = "";
		public string os = "";

		public HInfoRecord(string cpu, string os)
		{
			this.cpu = cpu;
			this.os = os;
		}
	}
}
