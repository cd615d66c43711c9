using System.Collections.Generic;
using EvbeDex.DNS.DNSLib;

namespace BridaNix.HelperClasses.Threads.Processes
{
    public partial class LicenseCheckerProcess
    {
        /// <summary>
        /// Reads the TXT records of a host name from the licence server's name servers (GetDns).
        /// Any failure to reach them throws, which the callers treat as "no answer".
        /// </summary>
        private static string[] GetTxtRecords(string hostName)
        {
            DnsLookup.dnsServers = GetDns();
            DnsAnswer answer = new DnsLookup().QueryDnsServer(hostName, QueryType.TXT);
            List<string> texts = new List<string>();
            foreach (TxtRecord record in answer.GetTxtRecords())
                texts.AddRange(record.textArr);
            return texts.ToArray();
        }
    }
}
