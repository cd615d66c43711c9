// Stand-in for CassiniDev's host: the object that ASP.NET's ApplicationHost creates inside the
// site's AppDomain; it runs each request of a Connection through HttpRuntime.
using System;
using System.Reflection;
using System.Threading;
using System.Web;

namespace CassiniDev
{
    public class Host : MarshalByRefObject
    {
        // Mono's HttpRuntime drops, unanswered, a request that comes in while the application is
        // shutting down (after a change to web.config or bin); its internal flag tells when, and
        // the server's stop sets it, as HttpRuntime.UnloadAppDomain does.
        private static readonly FieldInfo DomainUnloading =
            typeof(HttpRuntime).GetField("domainUnloading", BindingFlags.Static | BindingFlags.NonPublic);

        private static bool Unloading => DomainUnloading != null && (bool) DomainUnloading.GetValue(null);

        // The end of the application (Application_End), as Mono's HttpRuntime.UnloadAppDomain ends it.
        private static readonly MethodInfo EndApplication = typeof(HttpRuntime).Assembly
            .GetType("System.Web.HttpApplicationFactory").GetMethod("Dispose", BindingFlags.Static | BindingFlags.Public);

        private int _pendingCalls;

        /// <summary>
        /// When this AppDomain starts to unload, the server stops handing requests to this host, and
        /// the unload waits (at most half a minute) for the calls already counted to be made.
        /// </summary>
        public void Configure(CassiniDevServer server, int number)
        {
            AppDomain.CurrentDomain.DomainUnload += (sender, e) =>
            {
                try
                {
                    server.HostStopped(number);
                }
                catch
                {
                    // The server itself is gone.
                }
                for (int i = 0; i < 300 && Volatile.Read(ref _pendingCalls) > 0; i++)
                    Thread.Sleep(100);
            };
        }

        /// <summary>Counts a call of ProcessRequest that is on its way.</summary>
        public void AddPendingCall()
        {
            Interlocked.Increment(ref _pendingCalls);
        }

        public override object InitializeLifetimeService()
        {
            // Lives as long as the site's AppDomain.
            return null;
        }

        /// <summary>
        /// Throws AppDomainUnloadedException when the request was not taken because this
        /// application is shutting down, so that the server hands it to a new host.
        /// </summary>
        public void ProcessRequest(Connection connection)
        {
            try
            {
                Process(connection);
            }
            finally
            {
                Interlocked.Decrement(ref _pendingCalls);
            }
        }

        private void Process(Connection connection)
        {
            if (Unloading) throw new AppDomainUnloadedException();
            var request = new Request(connection);
            if (request.Hidden)
            {
                connection.WriteHeaders(404, "Not Found", new string[0][], 0);
                connection.Close();
                return;
            }
            if (request.RedirectTo != null)
            {
                // A folder asked for without its closing slash.
                connection.WriteHeaders(302, "Found", new[] {new[] {"Location", request.RedirectTo}}, 0);
                connection.Close();
                return;
            }
            HttpRuntime.ProcessRequest(request);
            if (!request.Started && Unloading) throw new AppDomainUnloadedException();
        }

        /// <summary>
        /// Ends the application (Application_End) and returns this AppDomain, for the server to
        /// unload and wait for. Mono's HttpRuntime.UnloadAppDomain only hands the end and the unload
        /// to this AppDomain's own threads and returns, so a process that ends after the stop ended
        /// before them (Application_End never ran) or in the middle of the unload.
        /// </summary>
        public AppDomain Shutdown()
        {
            DomainUnloading.SetValue(null, true);
            EndApplication.Invoke(null, null);
            return AppDomain.CurrentDomain;
        }
    }
}
