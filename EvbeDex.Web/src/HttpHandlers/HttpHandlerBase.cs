using System.Net;
using System.Web;

namespace EvbeDex.Web.HttpHandlers
{
    /// <summary>
    /// Base of the site's HTTP handlers. A request sets the cache policy, is refused with 400 when
    /// its parameters are not valid and with 403 when it needs a signed-in user and has none,
    /// then gets the handler's content type and is handed to HandleRequest.
    /// </summary>
    public abstract class HttpHandlerBase : IHttpHandler
    {
        public abstract void HandleRequest(HttpContext context);

        public abstract bool ValidateParameters(HttpContext context);

        public abstract bool RequiresAuthentication { get; }

        public abstract string ContentMimeType { get; }

        public abstract void SetResponseCachePolicy(HttpCachePolicy cache);

        public virtual bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext context)
        {
            SetResponseCachePolicy(context.Response.Cache);

            if (!ValidateParameters(context))
            {
                Respond(context, HttpStatusCode.BadRequest);
                return;
            }

            if (RequiresAuthentication && (context.User == null || !context.User.Identity.IsAuthenticated))
            {
                RespondForbidden(context);
                return;
            }

            if (!string.IsNullOrEmpty(ContentMimeType))
                context.Response.ContentType = ContentMimeType;

            HandleRequest(context);
        }

        protected void RespondFileNotFound(HttpContext context)
        {
            Respond(context, HttpStatusCode.NotFound);
        }

        protected void RespondForbidden(HttpContext context)
        {
            Respond(context, HttpStatusCode.Forbidden);
        }

        private static void Respond(HttpContext context, HttpStatusCode code)
        {
            context.Response.Clear();
            context.Response.StatusCode = (int)code;
            context.Response.SuppressContent = true;
        }
    }
}
