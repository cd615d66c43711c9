// Stand-in for CassiniDev's CassiniDevServer: listens with System.Net.HttpListener on an address
// and port, and hands each request to a Host that ASP.NET (System.Web.Hosting.ApplicationHost)
// creates in the site's own AppDomain. A host whose AppDomain was unloaded (ASP.NET restarts the
// application when web.config or bin changes) is created again; a host tells the server when its
// AppDomain starts to unload, and no request is handed to it after that (Mono crashes on a call
// into an AppDomain it is freeing). Stopping the server ends the application and unloads its
// AppDomain before it returns.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Threading;
using System.Web.Hosting;

namespace CassiniDev
{
    public class CassiniDevServer : MarshalByRefObject
    {
        private readonly object _lock = new object();
        private HttpListener _listener;
        private Host _host;
        private int _hostNumber;
        private string _physicalPath;
        private string _virtualPath;

        /// <summary>
        /// Serves the site in applicationPath at http://address:port/virtualPath; hostName, when
        /// given, is the host name the listener answers to instead of the address.
        /// </summary>
        public void StartServer(string applicationPath, IPAddress ipAddress, int port, string virtualPath, string hostName)
        {
            _physicalPath = Path.GetFullPath(applicationPath);
            _virtualPath = virtualPath.EndsWith("/") ? virtualPath : virtualPath + "/";
            string host = hostName;
            if (string.IsNullOrEmpty(host))
            {
                if (ipAddress.Equals(IPAddress.Any) || ipAddress.Equals(IPAddress.IPv6Any))
                    host = "+";
                else if (ipAddress.AddressFamily == AddressFamily.InterNetworkV6)
                    host = "[" + ipAddress + "]";
                else
                    host = ipAddress.ToString();
            }
            _listener = new HttpListener();
            _listener.Prefixes.Add("http://" + host + ":" + port + _virtualPath);
            // The listener answers only to the host names of its prefixes: on the loopback address
            // it answers to "localhost" too.
            if (string.IsNullOrEmpty(hostName) && IPAddress.IsLoopback(ipAddress))
                _listener.Prefixes.Add("http://localhost:" + port + _virtualPath);
            _listener.Start();
            try
            {
                GetHost();
            }
            catch
            {
                _listener.Close();
                throw;
            }
            new Thread(Listen) {IsBackground = true, Name = "CassiniDev"}.Start(_listener);
        }

        public override object InitializeLifetimeService()
        {
            // Called back by its hosts for as long as they live.
            return null;
        }

        /// <summary>Called by the host of the given number when its AppDomain starts to unload.</summary>
        public void HostStopped(int number)
        {
            lock (_lock)
            {
                if (_hostNumber == number) _host = null;
            }
        }

        public void StopServer()
        {
            if (_listener != null)
            {
                _listener.Close();
                _listener = null;
            }
            lock (_lock)
            {
                try
                {
                    // Returns once the site's AppDomain is unloaded, so that the process may end.
                    // (Called as _host.Shutdown(): C# compiles "_host?.Shutdown()" to a call that
                    // Mono runs here instead of in the host's AppDomain.)
                    if (_host != null) AppDomain.Unload(_host.Shutdown());
                }
                catch
                {
                }
                _host = null;
            }
        }

        private void Listen(object state)
        {
            var listener = (HttpListener) state;
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch
                {
                    continue;
                }
                ThreadPool.QueueUserWorkItem(Process, context);
            }
        }

        private void Process(object state)
        {
            Connection connection = null;
            try
            {
                connection = new Connection((HttpListenerContext) state);
                Host host = GetHost(true);
                try
                {
                    host.ProcessRequest(connection);
                }
                catch (Exception e) when (e is AppDomainUnloadedException || e is RemotingException)
                {
                    // The site's AppDomain was unloaded since the last request: start it again.
                    lock (_lock)
                    {
                        if (_host == host) _host = null;
                    }
                    GetHost(true).ProcessRequest(connection);
                }
            }
            catch (Exception e)
            {
                if (connection != null) connection.Fail(e);
            }
        }

        /// <summary>The host, made when there is none; forCall counts a call that the caller makes next.</summary>
        private Host GetHost(bool forCall = false)
        {
            lock (_lock)
            {
                if (_host == null)
                {
                    CopyToBin();
                    _host = (Host) ApplicationHost.CreateApplicationHost(typeof(Host), _virtualPath, _physicalPath);
                    _host.Configure(this, ++_hostNumber);
                }
                if (forCall) _host.AddPendingCall();
                return _host;
            }
        }

        /// <summary>
        /// The site's AppDomain loads assemblies from the site's bin folder only, so this assembly
        /// (which holds Host) is copied there when it is missing or differs.
        /// </summary>
        private void CopyToBin()
        {
            string source = typeof(Host).Assembly.Location;
            string bin = Path.Combine(_physicalPath, "bin");
            string target = Path.Combine(bin, Path.GetFileName(source));
            if (File.Exists(target) && new FileInfo(target).Length == new FileInfo(source).Length &&
                File.GetLastWriteTimeUtc(target) >= File.GetLastWriteTimeUtc(source))
                return;
            Directory.CreateDirectory(bin);
            File.Copy(source, target, true);
        }
    }
}
