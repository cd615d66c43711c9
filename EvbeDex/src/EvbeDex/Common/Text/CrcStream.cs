using System;
using System.IO;

namespace EvbeDex.Common.Text
{
    /// <summary>
    /// A stream that passes reads and writes through to another stream and keeps the CRC-32
    /// (IEEE 802.3) of the bytes written.
    /// </summary>
    public class CrcStream : Stream
    {
        private static readonly uint[] table = MakeTable();

        private readonly Stream stream;
        private uint writeCrc = 0xFFFFFFFF;

        public CrcStream(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>The CRC-32 of every byte written so far.</summary>
        public uint WriteCrc
        {
            get { return writeCrc ^ 0xFFFFFFFF; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return stream.Read(buffer, offset, count);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            stream.Write(buffer, offset, count);
            writeCrc = Update(writeCrc, buffer, offset, count);
        }

        public override bool CanRead { get { return stream.CanRead; } }
        public override bool CanSeek { get { return stream.CanSeek; } }
        public override bool CanWrite { get { return stream.CanWrite; } }
        public override long Length { get { return stream.Length; } }

        public override long Position
        {
            get { return stream.Position; }
            set { stream.Position = value; }
        }

        public override void Flush()
        {
            stream.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return stream.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            stream.SetLength(value);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                stream.Dispose();
            base.Dispose(disposing);
        }

        private static uint Update(uint crc, byte[] buffer, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++)
                crc = table[(crc ^ buffer[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }

        private static uint[] MakeTable()
        {
            uint[] t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                t[n] = c;
            }
            return t;
        }
    }
}
