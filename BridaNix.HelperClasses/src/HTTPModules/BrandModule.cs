using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses.HTTPModules
{
    /// <summary>
    /// Stores the current brand in the session for page requests
    /// </summary>
    public class BrandModule : IHttpModule
    {
        /// <summary>
        /// This function initializes and wraps the supplied context in the module
        /// </summary>
        /// <param name="context">The context to wrap in the module</param>
        public void Init(HttpApplication context)
        {
            // Runs after session state is loaded, which is the earliest point the session can be
            // written.
            context.PostAcquireRequestState += context_PostAcquireRequestState;
        }

        /// <summary>
        /// This function is called after the request state has been passed on to the invoking handler
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void context_PostAcquireRequestState(object sender, EventArgs e)
        {
            // Only Web Forms pages need the brand; images, scripts and handlers are skipped.
            if (!Path.GetExtension(HttpContext.Current.Request.PhysicalPath).EndsWith(".aspx", StringComparison.InvariantCulture))
                return;

            // Skipped while the database needs upgrading, since brand data may not be readable
            // yet.
            if (Data.DatabaseUpgrade.NeedsUpgrade)
                return;

            var session = HttpContext.Current.Session;
            // Requests whose handler has no session state get no brand.
            if (session == null)
                return;

            // Without enterprise functionality only the default brand applies; otherwise the brand
            // is resolved from the request.
            if (!Licensing.HasEnterpriseFunctionality)
            {
                var brand = Data.Caching.BrandCache.DefaultBrand();
                // 0 is stored when no brand is found, so the session key is always set for a
                // processed page.
                session["CurrentBrand"] = brand != null ? brand.BrandID : 0;
            }
            else
            {
                var brand = Data.Caching.BrandCache.GetCurrentBrandFromContext(HttpContext.Current);
                session["CurrentBrand"] = brand != null ? brand.BrandID : 0;
            }
        }

        /// <summary>
        /// Implements the IHttpModule interface
        /// </summary>
        public void Dispose()
        {
        }
    }
}
