// Stand-in for CassiniDev's host: the object that ASP.NET's ApplicationHost creates inside the
// site's AppDomain; it runs each request of a Connection through HttpRuntime.
using System;
using System.Reflection;
using System.Web;

namespace CassiniDev
{
    public class Host : MarshalByRefObject
    {
        // Mono's HttpRuntime drops, unanswered, a request that comes in while the application is
        // shutting down (after a change to web.config or bin); its internal flag tells when.
        private static readonly PropertyInfo DomainUnloading =
            typeof(HttpRuntime).GetProperty("DomainUnloading", BindingFlags.Static | BindingFlags.NonPublic);

        private static bool Unloading => DomainUnloading != null && (bool) DomainUnloading.GetValue(null);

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

        public void Shutdown()
        {
            HttpRuntime.UnloadAppDomain();
        }
    }
}
