using System;
using System.Net;
using System.Net.Sockets;
using BridaNix.HelperClasses;

namespace EvbeDex.DNS.DNSLib
{
	/// <summary>
	/// DnsLookup sends a Dns Query to a server and return a DnsAnswer object
	/// It utilizes the other classes in EvbeDex.DNS.DNSLib: DnsHeader, DnsQuery, and DnsAnswer.
	/// </summary>
	public class DnsLookup
	{		
		public static string[] dnsServers = new string[0];
		public static bool useDnsCache = false;

		private static int id = 100;
		public static int Id
		{
			get
			{
				if (id >= ushort.MaxValue)
				{
					id = 100;
				}
				return id++;
			}
		}		

		public DnsLookup()
		{
		}

		/// <summary>
		/// Sends a Dns query to the specified primary dns server
		/// </summary>
		/// <param name="name">The hostname to look up</param>
		/// <param name="type">The Type of information being requested ex: MX</param>
		/// <returns>A DnsAnswer that represents the Dns Response.</returns>
		public DnsAnswer QueryDnsServer(string name, QueryType type)
		{
			DnsQuery q = new DnsQuery();
			q.name = name;
			q.type = type;
			return QueryDnsServer(q);
		}

		/// <summary>
		/// Sends a Dns query to the specified primary dns server
		/// </summary>
		/// <param name="query">The Query object containing the query data</param>
		/// <returns>A DnsAnswer that represents the Dns Response.</returns>
		public DnsAnswer QueryDnsServer(DnsQuery query)
		{
			int id = DnsLookup.Id;
			byte[] queryPacket = query.GetQueryBytes(id);
			byte[] record = QueryDnsServer(dnsServers[0], queryPacket);
			
			DnsAnswer resolved = new DnsAnswer(record);
			return resolved;
		}

		/// <summary>
		/// Sends a Dns query to the specified dns server ip
		/// </summary>
		/// <param name="dnsServerIp">The ip address of the Dns Server to query</param>
		/// <param name="queryData">The raw data which gets sent to the dns server</param>
		/// <returns>A byte array that represents a Dns Response.</returns>		
		public byte[] QueryDnsServer(string dnsServerIp, byte[] queryData)
		{
			byte[] receiveData = new byte[512];

			try
			{
				EndPoint EPdnsServer = new IPEndPoint(IPAddress.Parse(dnsServerIp), 53);

				Socket connection = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				connection.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 2000);
				try
				{
					connection.SendTo(queryData, EPdnsServer);
					connection.ReceiveFrom(receiveData, ref EPdnsServer);
				}
				catch (SocketException se)
				{
					// retry after timeout...one time only
					if (se.SocketErrorCode == SocketError.TimedOut)
					{
						connection.SendTo(queryData, EPdnsServer);
						connection.ReceiveFrom(receiveData, ref EPdnsServer);
					}
				}
				finally
				{
					connection.Close();
				}
			}
			catch //squelch
			{
			}

			return receiveData;
		}
	}
}
