/*
 * Stores a mail exchanger host and its preference; IP looks up the host's first address on demand,
 * and CompareTo orders records by ascending preference.
 */
using System;

namespace EvbeDex.DNS.DNSLib
{
	/// <summary>
	/// Mail exchanger record, sorted by preference.
	/// </summary>
	public class MxRecord : IComparable
	{
		public string exchange = "";
        public int preference = 0;

		private string ip = "";
		public string IP
		{
			get
			{
				// An empty value means unresolved, so a failed or addressless lookup is tried
				// again on the next read.
				if (ip.Length == 0)
				{
					try
					{
						System.Net.IPHostEntry ipHost = System.Net.Dns.GetHostEntry(this.exchange);
						if (ipHost.AddressList.Length > 0)
							ip = ipHost.AddressList[0].ToString();
					}
					catch {}
				}
				return ip;
			}
			set
			{
				ip = value;
			}
		}

		public MxRecord(string exchange, int preference)
		{
			this.exchange = exchange;
			this.preference = preference;
		}


		public int CompareTo(object obj)
		{
			MxRecord mxObj = (MxRecord)obj;
			return preference - mxObj.preference;
		}
	}
}
