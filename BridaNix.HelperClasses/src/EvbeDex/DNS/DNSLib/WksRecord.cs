namespace EvbeDex.DNS.DNSLib
{
	/// <summary>
	/// Well known services record.
	/// </summary>
	public class WksRecord
	{
		public int address;
		public int protocol;
		/// <summary>
		/// Bit map of the ports served, one bit a port.
		/// </summary>
		public byte[] map;

		public WksRecord(int address, int protocol, byte[] map)
		{
			this.address = address;
			this.protocol = protocol;
			this.map = map;
		}
	}
}
