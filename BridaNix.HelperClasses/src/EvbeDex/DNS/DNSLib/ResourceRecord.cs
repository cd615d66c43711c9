using System;
using System.Net.Sockets;

namespace EvbeDex.DNS.DNSLib
{
	/// <summary>
	/// ResourceRecords hold Name, Query Class and Type, Time to Live and some additional data.
	/// This class allows us to access that data.
	/// </summary>
	public class ResourceRecord
	{
		/// <summary>
		/// The record name
		/// </summary>
		public string name = "";

		/// <summary>
		/// Time to Live of the record
		/// </summary>
		public int ttl;

		/// <summary>
		/// Record type
		/// </summary>
		public ResourceRecordType type = ResourceRecordType.A;

		/// <summary>
		/// Record class
		/// </summary>
		public DnsClass classification = DnsClass.IN;

		/// <summary>
		/// Index of the record
		/// </summary>
		public int rDataIndex;

		/// <summary>
		/// Length of the record
		/// </summary>
		public int rDataLength;

		/// <summary>
		/// Initializes a new instance of the <see cref="ResourceRecord"/> class.
		/// </summary>
		public ResourceRecord()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ResourceRecord"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="ttl">The TTL.</param>
		/// <param name="type">The type.</param>
		/// <param name="classification">The classification.</param>
		public ResourceRecord(string name, int ttl, ResourceRecordType type, DnsClass classification)
		{
			// rDataIndex and rDataLength are not set here and stay 0. In parsed records they hold
			// the rdata's offset within the whole packet and its byte count. Question records keep
			// 0 for them and for ttl.
			this.name = name;
			this.ttl = ttl;
			this.type = type;
			this.classification = classification;
		}
	}
}
