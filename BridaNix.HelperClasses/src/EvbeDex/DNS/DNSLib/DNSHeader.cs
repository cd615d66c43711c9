using System.Net.Sockets;
using System.Net;

namespace EvbeDex.DNS.DNSLib
{
	/// <summary>
	/// Holds information about a Dns request that was sent or received.
	/// 
	/// For the actual byte level packet, see:
	/// http://www.faqs.org/rfcs/rfc1035.html
	/// </summary>
	public class DnsHeader
	{
		public int id;
		public bool query = true;
		public DnsOpCode opcode;
		public bool authoritativeAnswer;
		public bool truncation;
		public bool recursionDesired;
		public bool recursionAvailable;
		public DnsResponseCode responseCode;
		public int queryCount;
		public int answerCount;
		public int nameServerCount;
		public int addtlRecordsCount;
		
		//QR	Opcode	AA	TC	RD	RA	Z	RCODE
		private const byte qrMask = 0x80; //128
		private const byte opCodeMask = 0x78; //0111 1000
		private const byte aaMask = 0x04; //4
		private const byte tcMask = 0x02; //2
		private const byte rdMask = 0x01; //1
		private const byte raMask = 0x80; //128
		private const byte zMask = 0x70; //0111 0000
		private const byte rCodeMask = 0x0F; //15

		/// <summary>
		/// Returns the byte array that represents the standard 12 bytes in a dns packet
		/// </summary>
		/// <param name="id">The Id of the packet.</param>
		/// <param name="qCount">The number of Dns queries in this packet</param>
		/// <returns>A byte array that represents the header bytes of a query</returns>
		public static byte[] GetStandardQueryHeaderBytes(int id, int qCount)
		{
			byte[] buff = new byte[12];

			//identifier
			buff[0] = (byte) (id >> 8);
			// Written big-endian; only the low 16 bits are kept. For example, 0x1234 becomes bytes
			// 0x12, 0x34.
			buff[1] = (byte) (id);

			//first part of flags
			buff[2] = 0x01;

			//second part of flags
			buff[3] = 0x00;

			//the query count
			buff[4] = (byte) (qCount >> 8);
			// Query count is big-endian too. The answer, authority and additional counts are left
			// at zero.
			buff[5] = (byte) (qCount);

			//all zero
			for (int i = 6; i < 12; i++)
				buff[i] = 0x00;

			return buff;
		}


		/// <summary>
		/// Parses the bytes from a Dns response to get the standard 12 bytes in the response packet
		/// </summary>
		/// <param name="bytes">Raw data from the response packet</param>
		/// <returns>A DnsHeader object that has all of the properties of the real packet header in it.</returns>
		public static DnsHeader Parse(byte[] bytes)
		{
			DnsHeader header = new DnsHeader();

			// Input shorter than the 12-byte header yields null rather than a partial header.
			if (bytes.Length < 12)
				return null;

				//identifier
			int b = bytes[0];
			int c = bytes[1];
			header.id = (b << 8) + c;

				//QR	Opcode	AA	TC	RD	RA	Z	RCODE
				//1		4		1	1	1	1	3	4

			//first part of flags
				//QR	Opcode	AA	TC	RD
			header.query = ((bytes[2] & qrMask) != qrMask);
			try
			{
				header.opcode = (DnsOpCode) (bytes[2] & opCodeMask);
			}
			catch
			{
				
			}
			header.authoritativeAnswer = ((bytes[2] & aaMask) == aaMask);
			header.truncation = ((bytes[2] & tcMask) == tcMask);
			header.recursionDesired = ((bytes[2] & rdMask) == rdMask);

				//second part of flags
					//RA	Z		RCODE
			header.recursionAvailable = ((bytes[3] & raMask) == raMask);

				//Response code
			try
			{
				// RCODE is the low 4 bits of byte 3. The Z bits are not read.
				header.responseCode = (DnsResponseCode) (bytes[3] & rCodeMask);
			}
			catch
			{
				
			}


				//query entries
			b = bytes[4];
			c = bytes[5];
			// Each count is a big-endian 16-bit value in the range 0–65535. For example, 0x01,
			// 0x02 gives 258.
			header.queryCount = (b << 8) + c;

				//answer entries
			b = bytes[6];
			c = bytes[7];
			header.answerCount = (b << 8) + c;

				//name server entries
			b = bytes[8];
			c = bytes[9];
			header.nameServerCount = (b << 8) + c;

				//additional records
			b = bytes[10];
			c = bytes[11];
			header.addtlRecordsCount = (b << 8) + c;

			return header;
		}
	}
}
