using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;

namespace BridaNix.MRS.About
{
    /// <summary>
    /// Display the about for this server.
    /// </summary>
    public partial class About : CustomPage
    {
        /// <summary>
        /// The application version with three components
        /// </summary>
        public string ApplicationFullVersion = ApplicationVersion.ToString(3);

        /// <summary>
        /// Run a page load event.
        /// </summary>
        /// <param name="sender">Object sending this event.</param>
        /// <param name="e">Event arguments.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The culture is added as it stands, for example en-US, to show the link in the user's
            // language.
            SiteLink.NavigateUrl = $"http://www.product-site.example/default.aspx?_prg=ST{ApplicationVersion.ToString(3)}&_camp=3&_lang={System.Threading.Thread.CurrentThread.CurrentCulture}";
            // The trademark entity is removed so the product name shows as plain text next to the
            // version.
            ProductNameAndVersion.Text = ApplicationNameLong.Replace("&#8482;", "") + " " + String.Format(BridaNix.Data.Strings.About.About_.Version, ApplicationFullVersion);
            // Never shows a year before 2007 even if the server clock is set earlier.
            Copy1.Text = String.Format(GlobalStrings.Copyright1, Math.Max(2007, DateTime.Now.Year));
        }
    }
}
