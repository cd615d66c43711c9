// Stand-in for CassiniDev's request: the HttpWorkerRequest through which ASP.NET reads one request
// of a Connection (verb, URL, query string, headers, cookies, body) and writes its response back
// (status, headers such as Set-Cookie and Location, body, files of the static file handler).
// A folder's default document (default.aspx, index.aspx, default.htm(l), index.htm(l)) is served
// for the folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using Microsoft.Win32.SafeHandles;

namespace CassiniDev
{
    internal class Request : HttpWorkerRequest
    {
        private static readonly string[] DefaultDocuments =
            {"default.aspx", "index.aspx", "default.htm", "default.html", "index.htm", "index.html"};

        // Folders of the site that are never served.
        private static readonly string[] HiddenFolders =
            {"bin", "app_code", "app_data", "app_browsers", "app_globalresources", "app_localresources", "app_webreferences"};

        private readonly Connection _connection;
        private readonly string _appVirtualPath;
        private readonly string _appPhysicalPath;
        private readonly string _verb;
        private readonly string _protocol;
        private readonly string _rawUrl;
        private readonly string _queryString;
        private readonly string _path;
        private readonly string _filePath;
        private readonly string _pathInfo = "";
        private readonly string[] _knownHeaders = new string[RequestHeaderMaximum];
        private readonly List<string[]> _unknownHeaders = new List<string[]>();
        private readonly byte[] _body;

        private int _status = 200;
        private string _statusDescription = "OK";
        private readonly List<string[]> _responseHeaders = new List<string[]>();
        private readonly MemoryStream _responseBody = new MemoryStream();
        private bool _headersSent;
        // Set when the page closes the connection itself (Response.Close); what ASP.NET sends
        // after that goes nowhere, as it would on a closed socket.
        private bool _closed;

        public string RedirectTo { get; }

        /// <summary>The path lies in a folder that is never served, or climbs out with "..".</summary>
        public bool Hidden { get; }

        /// <summary>Set once ASP.NET has taken the request up.</summary>
        public bool Started { get; private set; }

        public Request(Connection connection)
        {
            _connection = connection;
            _appVirtualPath = HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/') + "/";
            _appPhysicalPath = HttpRuntime.AppDomainAppPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            _verb = connection.HttpMethod;
            _protocol = connection.ProtocolVersion;
            _rawUrl = connection.RawUrl;
            _body = connection.Body;
            foreach (var header in connection.GetHeaders())
            {
                int index = GetKnownRequestHeaderIndex(header[0]);
                if (index >= 0)
                    _knownHeaders[index] = header[1];
                else
                    _unknownHeaders.Add(header);
            }

            int question = _rawUrl.IndexOf('?');
            _queryString = question >= 0 ? _rawUrl.Substring(question + 1) : "";
            _path = Uri.UnescapeDataString(question >= 0 ? _rawUrl.Substring(0, question) : _rawUrl);
            _filePath = _path;
            string relative = _path.Length >= _appVirtualPath.Length ? _path.Substring(_appVirtualPath.Length) : "";
            string folder = relative.Split('/')[0];
            Hidden = Array.Exists(HiddenFolders, f => string.Equals(f, folder, StringComparison.OrdinalIgnoreCase)) ||
                     Array.IndexOf(_path.Split('/'), "..") >= 0;

            // The file part of the path ends at the first segment that names a file; what follows
            // is the path info (as in /Service.asmx/Method).
            for (int slash = _path.IndexOf('/', 1); slash > 0; slash = _path.IndexOf('/', slash + 1))
            {
                string prefix = _path.Substring(0, slash);
                if (prefix.LastIndexOf('.') > prefix.LastIndexOf('/') && File.Exists(MapPath(prefix)))
                {
                    _filePath = prefix;
                    _pathInfo = _path.Substring(slash);
                    break;
                }
            }

            string physical = MapPath(_filePath);
            if (_pathInfo.Length == 0 && Directory.Exists(physical))
            {
                if (!_path.EndsWith("/"))
                {
                    RedirectTo = _path + "/" + (question >= 0 ? "?" + _queryString : "");
                    return;
                }
                foreach (string document in DefaultDocuments)
                {
                    string found = FindFile(physical, document);
                    if (found != null)
                    {
                        _filePath = _path + found;
                        _path = _filePath;
                        break;
                    }
                }
            }
        }

        /// <summary>The name in the folder that matches document regardless of case.</summary>
        private static string FindFile(string folder, string document)
        {
            foreach (string file in Directory.GetFiles(folder))
            {
                string name = Path.GetFileName(file);
                if (string.Equals(name, document, StringComparison.OrdinalIgnoreCase)) return name;
            }
            return null;
        }

        public override string GetAppPath() => _appVirtualPath.Length > 1 ? _appVirtualPath.TrimEnd('/') : "/";
        public override string GetAppPathTranslated() => _appPhysicalPath;
        public override string GetUriPath() => _path;
        public override string GetFilePath() => _filePath;
        public override string GetFilePathTranslated() => MapPath(_filePath);
        public override string GetPathInfo() => _pathInfo;
        public override string GetRawUrl() => _rawUrl;
        public override string GetQueryString() => _queryString;
        public override byte[] GetQueryStringRawBytes() => Encoding.UTF8.GetBytes(_queryString);
        public override string GetHttpVerbName() => _verb;
        public override string GetHttpVersion() => _protocol;
        public override string GetProtocol() => "http";
        public override bool IsSecure() => false;

        // Mono's HttpResponse frames a flushed body in chunks itself unless the gateway is CGI;
        // the listener does the chunking here, so the gateway says CGI.
        public override string GetServerVariable(string name) => name == "GATEWAY_INTERFACE" ? "CGI/1.1" : null;
        public override string GetLocalAddress() => _connection.LocalAddress;
        public override int GetLocalPort() => _connection.LocalPort;
        public override string GetRemoteAddress() => _connection.RemoteAddress;
        public override int GetRemotePort() => _connection.RemotePort;

        public override string GetServerName()
        {
            string host = _knownHeaders[HeaderHost];
            if (string.IsNullOrEmpty(host)) return GetLocalAddress();
            int colon = host.LastIndexOf(':');
            return colon > 0 && host.IndexOf(']') < colon ? host.Substring(0, colon) : host;
        }

        public override string MapPath(string virtualPath)
        {
            string relative = virtualPath ?? "";
            if (relative.StartsWith(_appVirtualPath, StringComparison.OrdinalIgnoreCase))
                relative = relative.Substring(_appVirtualPath.Length);
            else if (relative + "/" == _appVirtualPath)
                relative = "";
            relative = relative.TrimStart('/').Replace('/', Path.DirectorySeparatorChar);
            return Path.Combine(_appPhysicalPath, relative);
        }

        public override string GetKnownRequestHeader(int index) => _knownHeaders[index];

        public override string GetUnknownRequestHeader(string name)
        {
            foreach (var header in _unknownHeaders)
                if (string.Equals(header[0], name, StringComparison.OrdinalIgnoreCase)) return header[1];
            return null;
        }

        public override string[][] GetUnknownRequestHeaders() => _unknownHeaders.ToArray();

        // The whole body is read before the request starts.
        public override byte[] GetPreloadedEntityBody() => _body;
        public override int GetPreloadedEntityBodyLength() => _body.Length;
        public override bool IsEntireEntityBodyIsPreloaded() => true;
        public override int GetTotalEntityBodyLength() => _body.Length;
        public override int ReadEntityBody(byte[] buffer, int size) => 0;

        public override void SendStatus(int statusCode, string statusDescription)
        {
            _status = statusCode;
            _statusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            if (!_headersSent) _responseHeaders.Add(new[] {name, value});
        }

        public override void SendCalculatedContentLength(int contentLength)
        {
            SendUnknownResponseHeader("Content-Length", contentLength.ToString());
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            _responseBody.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var file = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                SendFromStream(file, offset, length);
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            using (var file = new FileStream(new SafeFileHandle(handle, false), FileAccess.Read))
                SendFromStream(file, offset, length);
        }

        private void SendFromStream(Stream file, long offset, long length)
        {
            if (length < 0) length = file.Length - offset;
            file.Seek(offset, SeekOrigin.Begin);
            var buffer = new byte[64 * 1024];
            while (length > 0)
            {
                int read = file.Read(buffer, 0, (int) Math.Min(buffer.Length, length));
                if (read <= 0) break;
                _responseBody.Write(buffer, 0, read);
                length -= read;
            }
        }

        public override void SetEndOfSendNotification(EndOfSendNotification callback, object extraData)
        {
            Started = true;
            base.SetEndOfSendNotification(callback, extraData);
        }

        public override void FlushResponse(bool finalFlush)
        {
            Started = true;
            if (_closed)
                return;
            if (!_headersSent)
            {
                _connection.WriteHeaders(_status, _statusDescription, _responseHeaders.ToArray(),
                    finalFlush ? _responseBody.Length : -1);
                _headersSent = true;
            }
            if (_responseBody.Length > 0)
            {
                _connection.Write(_responseBody.ToArray());
                _responseBody.SetLength(0);
            }
        }

        public override bool HeadersSent() => _headersSent;
        public override bool IsClientConnected() => !_closed;

        public override void CloseConnection()
        {
            _closed = true;
            _connection.Close();
        }

        public override void EndOfRequest()
        {
            if (!_closed)
                _connection.Close();
        }
    }
}
