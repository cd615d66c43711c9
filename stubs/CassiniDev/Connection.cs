// Stand-in for CassiniDev's connection: one HttpListener request/response pair, living in the
// server's AppDomain and called from the site's AppDomain through remoting. It hands out the
// request line, headers and body, and writes the status, headers and body that ASP.NET sends.
using System;
using System.IO;
using System.Net;
using System.Runtime.Remoting;

namespace CassiniDev
{
    public class Connection : MarshalByRefObject
    {
        private readonly HttpListenerContext _context;
        private bool _closed;

        public Connection(HttpListenerContext context)
        {
            _context = context;
            var body = new MemoryStream();
            if (context.Request.HasEntityBody)
                context.Request.InputStream.CopyTo(body);
            Body = body.ToArray();
        }

        public override object InitializeLifetimeService()
        {
            // Lives until Close, which disconnects it.
            return null;
        }

        public string HttpMethod => _context.Request.HttpMethod;
        public string RawUrl => _context.Request.RawUrl;
        public string ProtocolVersion => "HTTP/" + _context.Request.ProtocolVersion;
        public string LocalAddress => _context.Request.LocalEndPoint.Address.ToString();
        public int LocalPort => _context.Request.LocalEndPoint.Port;
        public string RemoteAddress => _context.Request.RemoteEndPoint.Address.ToString();
        public int RemotePort => _context.Request.RemoteEndPoint.Port;
        public byte[] Body { get; }

        /// <summary>
        /// Request headers as name/value pairs. The body is read whole, so its length is given as
        /// Content-Length, in place of any chunked transfer encoding.
        /// </summary>
        public string[][] GetHeaders()
        {
            var headers = _context.Request.Headers;
            var result = new System.Collections.Generic.List<string[]>();
            foreach (string name in headers.AllKeys)
            {
                if (string.Equals(name, "Content-Length", StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(name, "Transfer-Encoding", StringComparison.OrdinalIgnoreCase))
                    continue;
                result.Add(new[] {name, headers[name]});
            }
            if (Body.Length > 0 || _context.Request.HasEntityBody)
                result.Add(new[] {"Content-Length", Body.Length.ToString()});
            return result.ToArray();
        }

        /// <summary>
        /// Sends the status line and headers; contentLength is the body's length, or -1 when more
        /// is still to come (then the body goes out chunked).
        /// </summary>
        public void WriteHeaders(int status, string description, string[][] headers, long contentLength)
        {
            var response = _context.Response;
            response.StatusCode = status;
            if (!string.IsNullOrEmpty(description)) response.StatusDescription = description;
            foreach (var header in headers)
            {
                switch (header[0].ToLowerInvariant())
                {
                    case "content-length":
                        contentLength = long.Parse(header[1]);
                        break;
                    case "content-type":
                        response.ContentType = header[1];
                        break;
                    case "transfer-encoding":
                        break;
                    case "connection":
                        if (header[1].Equals("close", StringComparison.OrdinalIgnoreCase)) response.KeepAlive = false;
                        break;
                    case "keep-alive":
                        break;
                    default:
                        response.AppendHeader(header[0], header[1]);
                        break;
                }
            }
            if (contentLength >= 0)
                response.ContentLength64 = contentLength;
            else if (_context.Request.ProtocolVersion >= HttpVersion.Version11)
                response.SendChunked = true;
            else
                response.KeepAlive = false;
        }

        public void Write(byte[] data)
        {
            if (data.Length > 0 && HttpMethod != "HEAD")
                _context.Response.OutputStream.Write(data, 0, data.Length);
        }

        /// <summary>Answers a request that failed outside ASP.NET with a 500.</summary>
        public void Fail(Exception error)
        {
            Console.Error.WriteLine(error);
            try
            {
                _context.Response.StatusCode = 500;
                byte[] text = System.Text.Encoding.UTF8.GetBytes(error.Message);
                _context.Response.ContentType = "text/plain; charset=utf-8";
                _context.Response.ContentLength64 = text.Length;
                Write(text);
            }
            catch
            {
            }
            Close();
        }

        public void Close()
        {
            if (_closed) return;
            _closed = true;
            try
            {
                _context.Response.Close();
            }
            catch
            {
            }
            RemotingServices.Disconnect(this);
        }
    }
}
