/*
 * Gives each browser a lasting tracking id kept in a cookie that expires thirty years after it is
 * set.
 */
using System;
using System.Web;

namespace BridaNix.HelperClasses.Security
{
    public class SiteTrackingVisitorInfo
    {
        public string
            TrackingGuid = "";

        public static SiteTrackingVisitorInfo GetInstance(HttpContext context)
        {
            SiteTrackingVisitorInfo ret = new SiteTrackingVisitorInfo();
            HttpCookie staticCookie = context.Request.Cookies["siteuidut"];

            // An empty cookie value counts as missing, so it gets a new id.
            if (staticCookie != null && !string.IsNullOrEmpty(staticCookie.Value))
            {
                ret.TrackingGuid = staticCookie.Value;
            }
            else
            {
                // Format "n" writes the GUID as 32 hex digits without hyphens.
                ret.TrackingGuid = Guid.NewGuid().ToString("n");
                HttpCookie cookie = new HttpCookie("siteuidut")
                                        {
                                            Expires = DateTime.UtcNow.AddYears(30),
                                            Value = ret.TrackingGuid
                                        };
                context.Response.Cookies.Add(cookie);
            }
            return ret;
        }
    }
}
