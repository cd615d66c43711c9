using System;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

namespace EvbeDex.Web.HttpHandlers
{
    internal class TreeviewImageHandler : HttpHandlerBase, IReadOnlySessionState, IRequiresSessionState
    {
        // Serves tree view images from the current theme's 16x16 image folder.

        public override void HandleRequest(HttpContext context)
        {
            string image = context.Request.QueryString["i"];
            // Rejecting separators and drive colons keeps the name inside the theme's 16x16
            // folder. A missing "i" returns an empty response.
            if (image == null || image.IndexOfAny(new[] { '\\', '/', ':' }) >= 0)
                return;
            // The theme comes from session. The handler only reads session, so it declares
            // read-only session state.
            string filename = WebPath.PhysicalSkinPath + context.Session["Theme"] + "\\Images\\16x16\\" + image;
            if (File.Exists(filename))
                context.Response.WriteFile(filename);
        }

        /// <summary>
        /// Checks the parameters on the querystring against the expected params and ensures that the method can be executed
        /// </summary>
        /// <param name="context">The web context to use, which includes the querystrings and any session/user data passed</param>
        /// <returns>a bool telling the HttpHandler method whether or not the server has validated the request parameters and can therefore move to handling the request</returns>
        public override bool ValidateParameters(HttpContext context)
        {
            return true;
        }

        /// <summary>
        /// A public boolean propery used to denote whether this page uses authentication or not
        /// </summary>
        /// <returns>bool that is set as True if the page uses authentication and should go through the checks, False displays the page without going throught the authentication checking</returns>
        public override bool RequiresAuthentication
        {
            get { return false; }
        }

        public override string ContentMimeType
        {
            get
            {
                // Throws when "i" is missing. Any name not ending in ".gif" is served as PNG.
                if (HttpContext.Current.Request.QueryString["i"].EndsWithInvariant(".gif"))
                    return "image/gif";
                else
                    return "image/png";
            }
        }

        public override void SetResponseCachePolicy(HttpCachePolicy cache)
        {
            cache.SetCacheability(HttpCacheability.Public);
            // Images are cached publicly for a year, so a changed theme image needs a new file
            // name to show up.
            cache.SetExpires(DateTime.UtcNow.AddDays(365));
        }
    }
}
