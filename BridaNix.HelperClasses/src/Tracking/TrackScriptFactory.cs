/*
 * Produces the site-tracking JavaScript. GenerateScript builds the HTML snippet a page embeds; the
 * snippet loads the script from ST.ashx or STM.ashx and then calls a tracking function. The first
 * SendScript overload reads the TrackScripting.js template through the ASP.NET cache and fills its
 * placeholders with the visitor's tracking GUID, the callback settings and the handler name. The
 * second overload writes a given script unchanged. Both end by closing the response stream, so
 * nothing more can be written to the response afterwards.
 */
using System;
using System.Text;
using System.IO;
using System.Web;
using BridaNix.HelperClasses.Security;
using BridaNix.Business;
using static BridaNix.MRS.HelperClasses.GlobalSettings;

namespace BridaNix.HelperClasses.Tracking
{
    public class TrackScriptFactory
    {
        public static string GenerateScript(string virtualPageText, bool isManagement, bool isHttps)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<!-- BridaNix -->");
            string fullWebPath = "";
            if (!isHttps)
                fullWebPath = Settings.FullWebPath.Replace("https://", "http://");
            else
                fullWebPath = Settings.FullWebPath.Replace("http://", "https://");
            string trackFunctionText = "TrackPage();";
            // Blank or whitespace-only text tracks the real page; any other text is
            // JavaScript-escaped and passed to TrackVirtualPage.
            if (virtualPageText.Trim().Length > 0)
                trackFunctionText = "TrackVirtualPage('" + HttpUtility.JavaScriptStringEncode(virtualPageText) + "');";
            sb.AppendLine("<script language=\"javascript\" type=\"text/javascript\" src=\"" + fullWebPath + 
                (isManagement ? "STM.ashx" : "ST.ashx") + "?scriptonly=true\">");
            sb.AppendLine("</script>");
            sb.AppendLine("<script language=\"javascript\" type=\"text/javascript\">");
            // The try block makes the snippet fail silently in the browser if the loaded script
            // did not define BridaNixObject.
            sb.AppendLine("try {");
            sb.AppendLine("var strack_portal = new BridaNixObject(\"" + fullWebPath + "\");");
            sb.AppendLine("strack_portal." + trackFunctionText + " }");            
            sb.AppendLine("catch (err) { }");
            sb.AppendLine("</script>");
            sb.AppendLine("<!-- /BridaNix -->");
            return sb.ToString();
        }

        public static void SendScript(HttpContext context, bool isManagement)
        {
            context.Response.ContentType = "text/javascript";

            Stream outStream = context.Response.OutputStream;

            SiteTrackingVisitorInfo stvi = SiteTrackingVisitorInfo.GetInstance(context);
            try
            {
                string strPath = "~/App_Data/Javascript/Optional/TrackScripting.js";
                
                string buffer = context.Cache[strPath] as string; //Cache may be null.
                if (buffer == null)
                {                    
                    buffer = File.ReadAllText(context.Server.MapPath(strPath));
                    // The template is cached for 15 minutes absolute and is dropped sooner if the
                    // file on disk changes.
                    context.Cache.Insert(strPath, buffer, new System.Web.Caching.CacheDependency(context.Server.MapPath(strPath)), DateTime.UtcNow.AddMinutes(15), System.Web.Caching.Cache.NoSlidingExpiration);
                }
                context.Request.QueryBool("isAgentTracking");
                
                buffer = buffer.Replace("#VISTORIDCOOKIEVALUE#", stvi.TrackingGuid);
                buffer = buffer.Replace("#CALLBACKINTERVALVALUE#", Settings.DB_WhosOnlineCallbackIntervalMS.ToString());
                // For management scripts this placeholder gets 0 instead of the idle setting.
                buffer = buffer.Replace("#STOPCALLBACKAFTERMS#", isManagement ? "0" : Settings.DB_WhosOnlineEmptyIdleMS.ToString());
                buffer = buffer.Replace("#HANDLERVALUE#", isManagement ? "STM.ashx" : "ST.ashx");

                // Disposing the writer flushes the written text into the output stream and closes
                // it.
                using (StreamWriter writer = new StreamWriter(outStream))
                {                    
                    writer.Write(buffer);
                    writer.Close();
                }               
            }
            finally
            {
                outStream.Flush();
                outStream.Close();
            }
        }

        public static void SendScript(HttpContext context, string script)
        {
            context.Response.ContentType = "text/javascript";

            Stream outStream = context.Response.OutputStream;

            try
            {

                using (StreamWriter writer = new StreamWriter(outStream))
                {
                    writer.Write(script);
                    writer.Close();
                }
            }
            finally
            {
                outStream.Flush();
                outStream.Close();
            }
        }
    }
}
