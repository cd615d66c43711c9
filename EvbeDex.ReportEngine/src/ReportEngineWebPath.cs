using System.Globalization;
using System.Web;

namespace EvbeDex.ReportEngine
{
    /// <summary>
    /// The web locations of the application that report links and chart images point to, taken
    /// from the current request; e.g. "/MYApp/", "/MYApp/App_Themes/" and
    /// "http://www.mydomain.example/MYApp/". Outside a request the last application path seen is
    /// used ("" before any request).
    /// </summary>
    public static class ReportEngineWebPath
    {
        private static string lastVirtualAppPath = "";

        /// <summary>
        /// "/MYApp/", always ending in a slash
        /// </summary>
        public static string VirtualAppPath
        {
            get
            {
                if (HttpContext.Current == null)
                    return lastVirtualAppPath;
                string path = HttpContext.Current.Request.ApplicationPath;
                if (!path.StartsWith("/"))
                    path = "/" + path;
                if (!path.EndsWith("/"))
                    path += "/";
                lastVirtualAppPath = path;
                return path;
            }
        }

        /// <summary>
        /// "/MYApp/App_Themes/"
        /// </summary>
        public static string VirtualSkinPath
        {
            get { return VirtualAppPath + "App_Themes/"; }
        }

        /// <summary>
        /// "http://www.mydomain.example/MYApp/"; the port is left out when it is 80.
        /// </summary>
        public static string HttpAbsoluteRootPath
        {
            get
            {
                if (HttpContext.Current == null)
                    return VirtualAppPath;
                HttpRequest request = HttpContext.Current.Request;
                string port = request.Url.Port != 80 ? ":" + request.Url.Port.ToString(CultureInfo.InvariantCulture) : "";
                return (request.IsSecureConnection ? "https://" : "http://") + request.Url.Host + port + VirtualAppPath;
            }
        }
    }
}
