using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net;
using System.Net.Sockets;

namespace EvbeDex.DNS.DNSLib
{
    /// <summary>
    /// A Dns Query is used to create the 
    /// bytes to pass to the dns server
    /// to request information about a domain
    /// </summary>
    public class DnsQuery
    {
        public string name = "";
        public QueryType type = QueryType.A;
        public DnsClass _class = DnsClass.IN;

            /// <summary>
            /// A new query used to query a domain name
            /// </summary>
        public DnsQuery()
        {
        }

        /// <summary>
        /// This method constructs the bytes used to query a dns server
        /// for information
        /// </summary>
        /// <param name="id">The id of this query</param>
        /// <returns>Bytes to be passed to the dns server</returns>
        public byte[] GetQueryBytes(int id)
        {
            // Each dot-separated label is written as a length byte followed by its ASCII bytes.
            // For example, "a.com" becomes 1 'a' 3 'c' 'o' 'm' 0. A trailing dot gives an empty
            // label, which ends the name early.
            string[] names = name.Split(new char[] { '.' });
            DnsHeader header = new DnsHeader();
            byte[] headerBytes = DnsHeader.GetStandardQueryHeaderBytes(id, 1);
            // The buffer is a fixed 512 bytes, the classic DNS UDP limit, and the whole buffer is
            // returned, padding included. Long names overflow it, and a label over 255 bytes wraps
            // its length byte.
            byte[] dns = new byte[512];
            byte[] tempbytes;
            int pos = 0;
            headerBytes.CopyTo(dns, pos);
            pos += headerBytes.Length;
            for (int i = 0; i < names.Length; i++)
            {
                dns[pos++] = (byte)names[i].Length;
                tempbytes = System.Text.Encoding.ASCII.GetBytes(names[i]);
                tempbytes.CopyTo(dns, pos);
                pos += tempbytes.Length;
            }
            // This zero byte ends the name. The next pairs are the 16-bit big-endian type and
            // class, and only the low byte of each is written.
            dns[pos++] = 0x00;
            dns[pos++] = 0x00;
            dns[pos++] = (byte)this.type;
            dns[pos++] = 0x00;
            dns[pos++] = (byte)this._class;
            return dns;
        }

        /// <summary>
        /// Returns the mx query bytes for a given domain
        /// </summary>
        /// <param name="id"></param>
        /// <param name="domainName"></param>
        /// <returns></returns>
        public static byte[] GetMXQueryBytes(int id, string domainName)
        {
            string[] names = domainName.Split(new char[] { '.' });
            byte[] headerBytes = DnsHeader.GetStandardQueryHeaderBytes(id, 1);
            byte[] dns = new byte[512];
            byte[] tempbytes;
            int pos = 0;
            headerBytes.CopyTo(dns, pos);
            pos += headerBytes.Length;
            for (int i = 0; i < names.Length; i++)
            {
                dns[pos++] = (byte)names[i].Length;
                tempbytes = System.Text.Encoding.ASCII.GetBytes(names[i]);
                tempbytes.CopyTo(dns, pos);
                pos += tempbytes.Length;
            }
            dns[pos++] = 0x00;
            dns[pos++] = 0x00;
            dns[pos++] = 0x0f;  // MX Lookup
            dns[pos++] = 0x00;
            // Class 1 is IN, the same as DnsQuery's default class.
            dns[pos++] = 0x01;
            return dns;
        }
    }
}
