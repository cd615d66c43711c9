using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace EvbeDex.Common.POP3Client
{
    /// <summary>
    /// A synchronous, line-oriented client connection (plain or TLS) for text protocols.
    /// </summary>
    public class ClientConnectionSync : IDisposable
    {
        /// <summary>
        /// Milliseconds to sleep between polls of a plain connection that has no bytes waiting.
        /// </summary>
        public static int NoBytesSleepTime = 10;

        private readonly TcpClient client;
        private readonly Stream stream;
        private readonly bool encrypted;
        private readonly byte[] buffer = new byte[8192];
        private int bufferStart, bufferEnd;

        /// <summary>Milliseconds a read may wait for data before it fails with "Read timeout".</summary>
        public int ReadTimeout = 60000;

        public ClientConnectionSync(string host, int port, bool useSSL)
        {
            client = new TcpClient();
            client.Connect(host, port);
            if (useSSL)
            {
                SslStream ssl = new SslStream(client.GetStream(), false);
                ssl.AuthenticateAsClient(host);
                stream = ssl;
                encrypted = true;
            }
            else
                stream = client.GetStream();
        }

        public void WriteLine(string line)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(line + "\r\n");
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }

        /// <summary>The next line, without its line break, as ISO-8859-1 text (so each byte is one char).</summary>
        public string ReadLine()
        {
            return Encoding.GetEncoding(28591).GetString(ReadLineBytes());
        }

        /// <summary>The bytes of the next line, without its CRLF (or LF).</summary>
        public byte[] ReadLineBytes()
        {
            List<byte> line = new List<byte>();
            while (true)
            {
                if (bufferStart == bufferEnd)
                    Fill();
                byte b = buffer[bufferStart++];
                if (b == '\n')
                {
                    if (line.Count > 0 && line[line.Count - 1] == '\r')
                        line.RemoveAt(line.Count - 1);
                    return line.ToArray();
                }
                line.Add(b);
            }
        }

        private void Fill()
        {
            if (!encrypted)
            {
                // A plain socket is polled: the thread sleeps while nothing has arrived.
                DateTime deadline = DateTime.UtcNow.AddMilliseconds(ReadTimeout);
                while (client.Client.Available == 0)
                {
                    if (client.Client.Poll(0, SelectMode.SelectRead) && client.Client.Available == 0)
                        throw new IOException("Connection closed by the server");
                    if (DateTime.UtcNow > deadline)
                        throw new IOException("Read timeout");
                    Thread.Sleep(NoBytesSleepTime);
                }
            }

            else
                stream.ReadTimeout = ReadTimeout;

            int read;
            try
            {
                read = stream.Read(buffer, 0, buffer.Length);
            }
            catch (IOException ex)
            {
                SocketException socket = ex.InnerException as SocketException;
                if (socket != null && socket.SocketErrorCode == SocketError.TimedOut)
                    throw new IOException("Read timeout", ex);
                throw;
            }
            if (read == 0)
                throw new IOException("Connection closed by the server");
            bufferStart = 0;
            bufferEnd = read;
        }

        public void Dispose()
        {
            stream.Dispose();
            client.Close();
        }
    }
}
