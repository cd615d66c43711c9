using System.Web;

using EvbeDex.Web.HttpHandlers;
using EvbeDex.Web;

namespace BridaNix.MRS.HelperClasses.HTTPHandlers
{
    /// <summary>
    /// This class is used to return the SiteTrackingManage javascript.
    /// </summary>
    public class SiteTrackingManageHandler : HttpHandlerBase
    {
        /// <summary>
        /// This should be a binary image mime type.
        /// </summary>
        public override string ContentMimeType {
            // Served as an image type although script may be written, apparently so the request
            // works from an image tag.
            get { return "image/gif"; }
        }

        /// <summary>
        /// Handles the logic for sending the SiteTracking.js to the client. Checks the necessary parameters
        /// to see if it should track or not.
        /// </summary>
        /// <param name="context">The current context in whic hthe request was made.</param>
        public override void HandleRequest(HttpContext context) {
            // Defaults to enabled when the setting is absent; when disabled the response body is
            // empty.
            if (!GlobalSettings.GetAppSetting("EnableWhosOnAdminTracking", true)) {
                return;
            }
            
            try {
                // Only the exact lowercase "true" enables each flag; any other value, or no value,
                // counts as false.
                var scriptonly = (context.Request.QueryString["scriptonly"] ?? "") == "true";
                if (scriptonly) {
                    BridaNix.HelperClasses.Tracking.TrackScriptFactory.SendScript(context, true);
                    return;
                }
                
                var firstRun = (context.Request.QueryString["firstrun"] ?? "") == "true";
                // Defaults to "1" when no visitor id is sent.
                var visitorId = context.Request.QueryString["visitorId"] ?? "1";
                var interactId = context.Request.QueryString["interactId"] ?? "";
                // Tracking runs only for a management user flagged as a local agent, and every
                // exception is swallowed so the client never sees an error.
                if (UserHelper.ManagementUser.IsLocalAgent)
                    BridaNix.HelperClasses.Tracking.AgentTrackingHelper.TrackLocalAgent(context, true, firstRun, visitorId, interactId);
            }
            catch {}
        }

        /// <summary>
        /// Checks to see if authentication is required.
        /// </summary>
        public override bool RequiresAuthentication {
            // Anonymous callers are allowed; the local-agent check above limits what they can
            // trigger.
            get { return false; }
        }

        /// <summary>
        /// Validates the parameters.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>Whether the parameters are valid.</returns>
        public override bool ValidateParameters(HttpContext context) {
            return true;
        }

        /// <summary>
        /// The tracking answers change on every call, so none is cached.
        /// </summary>
        public override void SetResponseCachePolicy(HttpCachePolicy cache) {
            cache.SetCacheability(HttpCacheability.NoCache);
        }
    }
}
