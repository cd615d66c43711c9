namespace EvbeDex.DNS.DNSLib
{
	/// <summary>
	/// Address record.
	/// </summary>
	public class ARecord
	{
		/// <summary>
		/// IPv4 address as read from the answer, most significant byte first.
		/// </summary>
		public int address;

		public ARecord(int address)
		{
			this.address = address;
		}
	}
}
