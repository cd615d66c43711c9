/*
 * Holds the start-of-authority fields as public values, all set by the constructor.
 */
namespace EvbeDex.DNS.DNSLib
{
	/// <summary>
	/// Start of authority record.
	/// </summary>
	public class SoaRecord
	{
		public string mName = "";
		public string rName = "";
		/// <summary>
		/// Serial and minimum are unsigned, while refresh, retry and expire are signed ints.
		/// </summary>
		public uint serial = 0;
		public int refresh = 0;
		public int retry = 0;
		public int expire = 0;
		public uint minimum = 0;

		public SoaRecord(string mName, string rName, uint serial, int refresh, int retry, int expire, uint minimum)
		{
			this.mName = mName;
			this.rName = rName;
			this.serial = serial;
			this.refresh = refresh;
			this.retry = retry;
			this.expire = expire;
			this.minimum = minimum;
		}
	}
}
