using System;
using System.Collections;

namespace EvbeDex.DNS.DNSLib
{
	/// <summary>
	/// Summary description for DnsResponse.
	/// </summary>
	public class DnsAnswer
	{
        /// <summary>
        /// The DNS response header.
        /// </summary>
        /// <value>The header.</value>
        private DnsHeader header;

        /// <summary>
        /// Gets the DNS response header.
        /// </summary>
        /// <value>The header.</value>
        public DnsHeader Header
        {
            get
            {
                // Parsing is deferred until the first property read. Parse fills the header and
                // all four sections together, so every getter tests header rather than its own
                // field.
                if (header == null)
                    Parse();
                return header;
            }
        }

        /// <summary>
        /// Queries.
        /// </summary>
        /// <value>The queries.</value>
        private ResourceRecord[] queries;

        /// <summary>
        /// Gets the queries.
        /// </summary>
        /// <value>The queries.</value>
        public ResourceRecord[] Queries
        {
            get
            {
                if (header == null)
                    Parse();
                return queries;
            }
        }

        /// <summary>
        /// Answers.
        /// </summary>
        /// <value>The answers.</value>
        private ResourceRecord[] answers;

        /// <summary>
        /// Gets the answers.
        /// </summary>
        /// <value>The answers.</value>
        public ResourceRecord[] Answers
        {
            get
            {
                if (header == null)
                    Parse();
                return answers;
            }
        }

        /// <summary>
        /// Name servers.
        /// </summary>
        /// <value>The name servers.</value>
        private ResourceRecord[] nameServers;

        /// <summary>
        /// Gets the name servers.
        /// </summary>
        /// <value>The name servers.</value>
        public ResourceRecord[] NameServers
        {
            get
            {
                if (header == null)
                    Parse();
                return nameServers;
            }
        }

        /// <summary>
        /// Addtl records.
        /// </summary>
        /// <value>The addtl records.</value>
        private ResourceRecord[] addtlRecords;

        /// <summary>
        /// Gets the addtl records.
        /// </summary>
        /// <value>The addtl records.</value>
        public ResourceRecord[] AddtlRecords
        {
            get
            {
                if (header == null)
                    Parse();
                return addtlRecords;
            }
        }

        /// <summary>
        /// Packets.
        /// </summary>
        /// <value>The packets.</value>
        private byte[][] packets;

        /// <summary>
        /// Initializes a new instance of the <see cref="DnsAnswer"/> class.
        /// </summary>
        /// <param name="packets"></param>
        public DnsAnswer(byte[][] packets)
		{
			// The array is kept as given, and this class only ever reads element 0.
			this.packets = packets;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="DnsAnswer"/> class.
        /// </summary>
        /// <param name="packet">The packet.</param>
        public DnsAnswer(byte[] packet)
        {
            // A single datagram is wrapped so the rest of the class can always read packets[0].
            packets = new byte[1][];
            packets[0] = packet;
        }

        /// <summary>
        /// Parses the DNS response into its various sections.
        /// </summary>
        public void Parse()
        {
            // We only worry about the first datagram, other datagrams can't use a compression offset!		
            byte[] data = packets[0];
            int index = 12; // We assume that the header is always 12 bytes
            header = DnsHeader.Parse(data);
            // Any response code other than NoError throws before any section is read, with the
            // code's name as the message.
            if (header.responseCode != DnsResponseCode.NoError)
                throw new Exception(header.responseCode.ToString());

            // The sections sit back to back, so each call must start at the index the previous one
            // returned. The order must stay question, answer, name server, additional. Question
            // entries are read with query=true because they carry no TTL or data fields.
            index = GetResourceRecords(data, index, (int)header.queryCount, true, out queries);
            index = GetResourceRecords(data, index, (int)header.answerCount, false, out answers);
            index = GetResourceRecords(data, index, (int)header.nameServerCount, false, out nameServers);
            GetResourceRecords(data, index, (int)header.addtlRecordsCount, false, out addtlRecords);
        }

        /// <summary>
        /// Gets any CNAME resource records that we found.
        /// </summary>
        /// <value>The CName records.</value>
        /// <returns>An <see cref="Array"/> of <see cref="CNameRecord"/> objects.</returns>
        public CNameRecord[] GetCNameRecords()
        {
            ArrayList cNameRecords = new ArrayList();
            byte[] data = packets[0];
            // Reading Answers triggers Parse if needed. Only the answer section is searched;
            // records in the name server and additional sections are not returned.
            foreach (ResourceRecord answer in Answers)
            {
                if (answer.type == ResourceRecordType.CName)
                {
                    // rDataIndex is an offset into the whole packet, so the name can follow
                    // compression pointers back into earlier parts of it.
                    int index = answer.rDataIndex;
                    string cNameName;
                    GetName(data, index, 0, out cNameName);
                    cNameRecords.Add(new CNameRecord(cNameName));
                }
            }

            return (CNameRecord[])cNameRecords.ToArray(typeof(CNameRecord));
        }

        /// <summary>
        /// Gets any HINFO resource records that we found.
        /// </summary>
        /// <value>The HINFO records.</value>
        /// <returns>An <see cref="Array"/> of <see cref="HInfoRecord"/> objects.</returns>
        public HInfoRecord[] GetHInfoRecords()
        {
            ArrayList hInfoRecords = new ArrayList();
            byte[] data = packets[0];
            string cpu = "", os = "";
            foreach (ResourceRecord answer in Answers)
            {
                if (answer.type == ResourceRecordType.HINFO)
                {
                    // HINFO data is two length-prefixed ASCII strings. For a length byte of 3 at
                    // index, the text is the 3 bytes after it, and the second length byte is at
                    // index + 4.
                    int index = answer.rDataIndex;
                    byte[] chars = new byte[(int)data[index]];
                    Array.Copy(data, index + 1, chars, 0, (int)data[index]);
                    cpu = System.Text.Encoding.ASCII.GetString(chars);
                    index += data[index] + 1;
                    chars = new byte[(int)data[index]];
                    Array.Copy(data, index + 1, chars, 0, (int)data[index]);
                    os = System.Text.Encoding.ASCII.GetString(chars);
                    hInfoRecords.Add(new HInfoRecord(cpu, os));
                }
            }

            return (HInfoRecord[])hInfoRecords.ToArray(typeof(HInfoRecord));
        }

        /// <summary>
        /// Gets any MX resource records that we found
        /// </summary>
        /// <value>The MX records.</value>
        /// <returns>An <see cref="Array"/> of <see cref="MxRecord"/> objects.</returns>
        public MxRecord[] GetMxRecords()
        {
            ArrayList mxRecords = new ArrayList();
            byte[] data = packets[0];
            foreach (ResourceRecord answer in Answers)
            {
                if (answer.type == ResourceRecordType.MX)
                {
                    int index = answer.rDataIndex;
                    // MX data is a 16-bit big-endian preference followed by the exchange name, so
                    // the name starts 2 bytes in. Bytes 0,10 give preference 10.
                    int preference = Get16bitInt(data, index);
                    string mxName;
                    GetName(data, index + 2, 0, out mxName);
                    mxRecords.Add(new MxRecord(mxName, preference));
                }
            }

            // ArrayList.Sort compares the elements through IComparable, so the resulting order is
            // whatever MxRecord's comparison defines.
            mxRecords.Sort();
            return (MxRecord[])mxRecords.ToArray(typeof(MxRecord));
        }

        /// <summary>
        /// Get NS resource records that we found
        /// </summary>
        /// <value>The nameserver records.</value>
        /// <returns>An <see cref="Array"/> of <see cref="NsRecord"/> objects.</returns>
        public NsRecord[] GetNsRecords()
        {
            ArrayList nsRecords = new ArrayList();
            byte[] data = packets[0];
            foreach (ResourceRecord answer in Answers)
            {
                if (answer.type == ResourceRecordType.NS)
                {
                    int index = answer.rDataIndex;
                    string nsName;
                    GetName(data, index, 0, out nsName);
                    nsRecords.Add(new NsRecord(nsName));
                }
            }

            return (NsRecord[])nsRecords.ToArray(typeof(NsRecord));
        }

        /// <summary>
        /// Get PTR resource records that we found
        /// </summary>
        /// <value>The pointer records.</value>
        /// <returns>An <see cref="Array"/> of <see cref="PtrRecord"/> objects.</returns>
        public PtrRecord[] GetPtrRecords()
        {
            ArrayList ptrRecords = new ArrayList();
            byte[] data = packets[0];
            foreach (ResourceRecord answer in Answers)
            {
                if (answer.type == ResourceRecordType.PTR)
                {
                    int index = answer.rDataIndex;
                    string ptrName;
                    GetName(data, index, 0, out ptrName);
                    ptrRecords.Add(new PtrRecord(ptrName));
                }
            }

            return (PtrRecord[])ptrRecords.ToArray(typeof(PtrRecord));
        }

        /// <summary>
        /// Gets any SOA records that we've found
        /// </summary>
        /// <value>The SOA records.</value>
        /// <returns>An <see cref="Array"/> of <see cref="SoaRecord"/> objects.</returns>
        public SoaRecord[] GetSoaRecords()
        {
            ArrayList soaRecords = new ArrayList();
            byte[] data = packets[0];
            foreach (ResourceRecord answer in Answers)
            {
                if (answer.type == ResourceRecordType.SOA)
                {
                    int index = answer.rDataIndex;
                    string originServer, responsible;
                    uint serial, minTTL;
                    int refresh, retry, expireLimit;

                    // SOA data is two names followed by five 32-bit big-endian values. GetName
                    // returns the offset just past the name as stored here, where a compression
                    // pointer counts as 2 bytes, so the fixed fields are read from that offset.
                    index = GetName(data, index, 0, out originServer);
                    index = GetName(data, index, 0, out responsible);
                    // Serial and minimum TTL are read unsigned, while refresh, retry and expire
                    // are read as signed ints from the same 4-byte layout.
                    serial = GetUInt(data, index);
                    index += 4;
                    refresh = GetInt(data, index);
                    index += 4;
                    retry = GetInt(data, index);
                    index += 4;
                    expireLimit = GetInt(data, index);
                    index += 4;
                    minTTL = GetUInt(data, index);
                    index += 4;
                    soaRecords.Add(new SoaRecord(originServer, responsible, serial, refresh, retry, expireLimit, minTTL));
                }
            }

            return (SoaRecord[])soaRecords.ToArray(typeof(SoaRecord));
        }

        /// <summary>
        /// Gets the TXT records that we found.
        /// </summary>
        /// <value>The TXT records.</value>
        /// <returns>An <see cref="Array"/> of <see cref="TxtRecord"/> objects.</returns>
        public TxtRecord[] GetTxtRecords()
        {
            ArrayList txtRecords = new ArrayList();
            byte[] data = packets[0];
            foreach (ResourceRecord answer in Answers)
            {
                if (answer.type == ResourceRecordType.TXT)
                {
                    int index = answer.rDataIndex;
                    // The first rdata byte is the length of the string that follows it.
                    int length = data[index];
                    byte[] chars;
                    ArrayList txts = new ArrayList();
                    txts.Clear();
                    // The post-increment moves index past the length byte after the comparison.
                    // Only this first string of the rdata is added to the record.
                    if (index++ < answer.rDataIndex + answer.rDataLength)
                    {
                        chars = new byte[length];
                        Array.Copy(data, index, chars, 0, length);
                        txts.Add(System.Text.Encoding.ASCII.GetString(chars));
                    }
                    txtRecords.Add(new TxtRecord((string[])txts.ToArray(typeof(string))));
                }
            }

            return (TxtRecord[])txtRecords.ToArray(typeof(TxtRecord));
        }

        /// <summary>
        /// Gets any A records that we found.
        /// </summary>
        /// <value>The A records.</value>
        /// <returns>An <see cref="Array"/> of <see cref="ARecord"/> objects.</returns>
        public ARecord[] GetARecords()
        {
            ArrayList aRecords = new ArrayList();
            byte[] data = packets[0];
            foreach (ResourceRecord answer in Answers)
            {
                if (answer.type == ResourceRecordType.A)
                {
                    int index = answer.rDataIndex;
                    // The four address bytes are packed big-endian with the first octet highest.
                    // Bytes 192,0,2,1 give 0xC0000201, which is negative as an int.
                    int address = GetInt(data, index);
                    aRecords.Add(new ARecord(address));
                }
            }

            return (ARecord[])aRecords.ToArray(typeof(ARecord));
        }

        /// <summary>
        /// Gets any WKS resource records that we found.
        /// </summary>
        /// <value>The WKS records.</value>
        /// <returns>An <see cref="Array"/> of <see cref="WksRecord"/> objects.</returns>
        public WksRecord[] GetWksRecords()
        {
            ArrayList wksRecords = new ArrayList();
            byte[] data = packets[0];
            foreach (ResourceRecord answer in Answers)
            {
                if (answer.type == ResourceRecordType.WKS)
                {
                    int index = answer.rDataIndex;
                    // WKS data is a 4-byte address, a 1-byte protocol, and a bitmap filling the
                    // rest of the rdata.
                    int address = GetInt(data, index);
                    int protocol = (int)data[index + 4];
                    index += 5;
                    // The bitmap length is rDataLength - 5. Rdata shorter than 5 bytes makes this
                    // negative, and the allocation throws.
                    byte[] map = new byte[answer.rDataLength - 5];
                    Array.Copy(data, index, map, 0, answer.rDataLength - 5);
                    wksRecords.Add(new WksRecord(address, protocol, map));
                }
            }

            return (WksRecord[])wksRecords.ToArray(typeof(WksRecord));
        }

        /// <summary>
        /// Parses a DNS response's data and converts it into an array of <see cref="ResourceRecord"/> objects.
        /// </summary>
        /// <param name="data">The un-parsed response.</param>
        /// <param name="index">The index of the first record.</param>
        /// <param name="count">The total number of records.</param>
        /// <param name="query">Is this a query, or a response.</param>
        /// <param name="resourceRecords">Output <see cref="Array"/> of <see cref="ResourceRecord"/> objects.</param>
        /// <returns>The index position after extracting the <see cref="ResourceRecord"/> objects.</returns>
        private int GetResourceRecords(byte[] data, int index, int count, bool query, out ResourceRecord[] resourceRecords)
        {
            ArrayList list = new ArrayList();
            // A count of 0 yields an empty array and returns index unchanged.
            for (int i = 0; i < count; i++)
            {
                ResourceRecord resourceRecord;
                index = GetResourceRecord(data, index, query, out resourceRecord);
                list.Add(resourceRecord);
            }

            resourceRecords = (ResourceRecord[])list.ToArray(typeof(ResourceRecord));
            return index;
        }

        /// <summary>
        /// Parses a DNS response's data and converts it into a single <see cref="ResourceRecord"/> object.
        /// </summary>
        /// <param name="data">The un-parsed response.</param>
        /// <param name="index">The index of the first record.</param>
        /// <param name="query">Is this a query, or a response.</param>
        /// <param name="resourceRecord">Output resource record.</param>
        /// <returns>The index position after extracting the <see cref="ResourceRecord"/> object.</returns>
        /// <remarks>
        /// <example>
        /// This method should only be used if you know for sure th whether this RR is a query, or a reply.
		/// </example>
        /// </remarks>
        private int GetResourceRecord(byte[] data, int index, bool query, out ResourceRecord resourceRecord)
        {
            resourceRecord = new ResourceRecord();
            string name = "";
            index = GetName(data, index, 0, out name);
            // Type and class are each 16-bit big-endian, so bytes 0,1 give 1.
            int type = (int)data[index++] << 8;
            type += (int)data[index++];
            int classification = (int)data[index++] << 8;
            classification += (int)data[index++];
            resourceRecord.name = name;
            resourceRecord.type = (ResourceRecordType)type;
            resourceRecord.classification = (DnsClass)classification;
            // Question entries end after type and class, so their ttl, rDataIndex and rDataLength
            // keep their defaults.
            if (query) // We're parsing a query RR
                return index;

            // Otherwise we are parsing a reply RR.
            int ttl = (int)data[index++] << 24;
            // The TTL is 32-bit big-endian, so bytes 0,0,14,16 give 3600. A set top bit makes ttl
            // negative.
            ttl += (int)data[index++] << 16;
            ttl += (int)data[index++] << 8;
            ttl += (int)data[index++];
            int dataLength = (int)data[index++] << 8;
            dataLength += (int)data[index++];
            // The rdata is not decoded here. Only its packet offset and length are kept, and index
            // jumps past it to the next record; the Get*Records methods decode it later from these
            // two fields.
            int dataIndex = index;
            index += dataLength;
            resourceRecord.ttl = ttl;
            resourceRecord.rDataLength = dataLength;
            resourceRecord.rDataIndex = dataIndex;
            return index; // Return the index to the next thing we should be parsing.
        }

        /// <summary>
        /// Deciphers a compressed name in a DNS response.
        /// </summary>
        /// <param name="data">The un-parsed response.</param>
        /// <param name="index">The index of the first record.</param>
        /// <param name="depth">Recursion depth.</param>
        /// <param name="name">Output name.</param>
        /// <returns>The index position after extracting the name</returns>
        private int GetName(byte[] data, int index, int depth, out string name)
        {
            name = "";
            // Each compression pointer adds one level. More than 10 nested pointers, including a
            // pointer loop, throws instead of recursing without end.
            if (depth > 10)
                throw new Exception("Resursive depth for extracting an rr name has been exceeded.");

            string label;
            // label lengths will never have the two high order bits set.
            int labelLength = data[index++];
            while (labelLength != 0)
            {
                if ((labelLength & 0xc0) == 0xc0) // Detect compression
                {
                    // A compressed label, use the XXX `offset' to get the rest 
                    // and then return, as this is the end of the name.
                    // Build the 2 byte pointer by masking out the top two bits and shifting left 8
                    int offset = (labelLength & 0x3F) << 8;
                    // Add the next byte to the offset.
                    offset += (int)data[index++];
                    // The 14-bit offset counts from the start of the packet. Bytes 0xC0,0x0C give
                    // offset 12, the first byte after the header.
                    GetName(data, offset, depth + 1, out label);
                    name += label;
                    // The returned index is just past the 2-byte pointer, not the pointed-to name,
                    // because the name at this position ends with the pointer.
                    return index;
                }
                else
                {
                    label = System.Text.Encoding.ASCII.GetString(data, index, labelLength);
                    index += labelLength;
                }
                labelLength = data[index++];
                // A dot is added only when another label follows, so the name has no trailing dot,
                // and a lone zero byte yields an empty name. A label "a" followed by a pointer to
                // "b.c" yields "a.b.c".
                if (labelLength > 0)
                    name += label + ".";
                else
                    name += label;
            }
            return index;
        }

        /// <summary>
        /// Extracts 32 bit unsigned integers from a y byte array.
        /// </summary>
        /// <param name="data">Array of bytes.</param>
        /// <param name="index">Index to the first byte.</param>
        /// <returns><see cref="System.UInt32"/>.</returns>
        private uint GetUInt(byte[] data, int index)
        {
            uint value;
            // Same big-endian layout as GetInt, read unsigned, so bytes 0,0,1,0 give 256.
            value = (uint)data[index++] << 24;
            value += (uint)data[index++] << 16;
            value += (uint)data[index++] << 8;
            value += (uint)data[index++];
            return value;
        }

        /// <summary>
        /// Extracts 32 bit integers from a byte array.
        /// </summary>
        /// <param name="data">Array of bytes.</param>
        /// <param name="index">Index to the first byte.</param>
        /// <returns><see cref="System.Int32"/>.</returns>
        private int GetInt(byte[] data, int index)
        {
            int value;
            // A first byte of 128 or more makes the result negative.
            value = (int)data[index++] << 24;
            value += (int)data[index++] << 16;
            value += (int)data[index++] << 8;
            value += (int)data[index++];
            return value;
        }

        /// <summary>
        /// Extracts 16 bit integers from a byte array.
        /// </summary>
        /// <param name="data">Array of bytes.</param>
        /// <param name="index">Index to the first byte.</param>
        /// <returns><see cref="System.Int32"/>.</returns>
        private int Get16bitInt(byte[] data, int index)
        {
            int value;
            // Big-endian, so bytes 1,2 give 258.
            value = (int)data[index++] << 8;
            value += (int)data[index++];
            return value;
        }
	}
}
