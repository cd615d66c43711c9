/*
 * Holds one site binding's host header, IP address and port, with no validation.
 */
using System.Net;

namespace BridaNix.Data.DynamicConfiguration
{
    public class DynamicSiteBinding
    {
        public string HostHeader { get; set; }
        public IPAddress IPAddress { get; set; }
        public int Port { get; set; }
    }
}
