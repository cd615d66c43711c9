/*
 * A label that renders a beta disclaimer only when the static ShowMessage flag is on, the beta
 * license is active and unexpired, and the request host contains a fixed domain. In every other
 * case it writes nothing, not even the label's own text. ShowMessage is static, so one setting
 * applies to every request in the application domain.
 */
namespace BridaNix.MRS.UserControls.Common
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    using EvbeDex.Web.Controls;

    using BridaNix.Data;
    using BridaNix.MRS.HelperClasses;

    public class BetaDisclaimerControl : Label
    {
        public static bool IsBetaMode
        {
            get
            {
                // The expiration is compared with UtcNow, so it is treated as a UTC time.
                return Licensing.BetaMode && Licensing.BetaExpiration > DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Because the field is static, setting it once affects every page that renders this
        /// control.
        /// </summary>
        public static bool ShowMessage = false;

        protected override void Render(HtmlTextWriter writer)
        {
            if (!ShowMessage)
                return;
            if (!IsBetaMode)
                return;
            if (Page.Request.Url.Host.IndexOfInvariant("evbedex.com") == -1)
                return;
            // When no CssClass is set, the default class is used.
            if (string.IsNullOrEmpty(CssClass))
                writer.Write("<div class='betaDisclaimer'>");
            else
                writer.Write("<div class='{0}'>", CssClass);
            writer.Write(GlobalStrings.BetaDisclaimer);
            if (Page.Request.Url.Host.IndexOfInvariant("evbedex.com") != -1)
            {
                writer.Write(
                    " <a href='mailto:bugs@evbedex.com?subject=BridaNix {0} BETA - Suggestions and Bugs'>Help Improve BridaNix</a>", ProductNameAndVersion.ProductVersion.ToString(3));
            }
            writer.Write("</div>");
        }
    }
}
