/*
 * Fills the labels of a Who's On visitor panel from a tracking snapshot passed to Setup; Page_Load
 * does nothing, so the labels keep their declared values until the host calls Setup. The session
 * start is converted from UTC to server local time and shown as a short time. Idle time and
 * duration are formatted through TimeSpanSecondsOnly, and each visitor text field goes through
 * ToStringOrNA and then HtmlEncode.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BridaNix.Data;

namespace BridaNix.MRS.UserControls.WhosOnControls
{
    /// <summary>
    /// Controls Who's On visitor display
    /// </summary>
    public partial class WhosOnVisitor : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Setup the control with visitor information
        /// </summary>
        public void Setup(BridaNix.HelperClasses.Tracking.UserTrackingPreviewItem currentSnapshot)
        {
            //Starttime is display as the start of the last tracked session
            DateTime startTime = currentSnapshot.Visitor.FirstHitDateUTC.ToLocalTime();
            // "{0:t}" is the current culture's short time pattern, e.g. "2:05 PM" in en-US, so the
            // date part is dropped.
            string startTimeDisplay = string.Format("{0:t}", startTime);            
            lblSessionStarted.Text = startTimeDisplay.ToStringOrNA();
            lblIdle.Text = new EvbeDex.Common.TimeSpanSecondsOnly(currentSnapshot.LastIdle).ToString().ToStringOrNA();
            lblDuration.Text = new EvbeDex.Common.TimeSpanSecondsOnly(currentSnapshot.LastDuration).ToString().ToStringOrNA();     
            
            // Each visitor field is HTML-encoded after ToStringOrNA, so whatever text that call
            // yields is encoded as well; the time labels above are formatted here and are not
            // encoded.
            lblUsername.Text = HttpUtility.HtmlEncode(currentSnapshot.Visitor.CustomerUsername.ToStringOrNA());
            lblEmail.Text = HttpUtility.HtmlEncode(currentSnapshot.Visitor.CustomerEmail.ToStringOrNA());
            lblFullName.Text = HttpUtility.HtmlEncode(currentSnapshot.Visitor.CustomerDisplayName.ToStringOrNA());
            lblBrowser.Text = HttpUtility.HtmlEncode(currentSnapshot.Visitor.Browser.ToStringOrNA());
            lblOperatingSystem.Text = HttpUtility.HtmlEncode(currentSnapshot.Visitor.OS.ToStringOrNA());
            lblLanguageLocale.Text = HttpUtility.HtmlEncode(currentSnapshot.Visitor.LanguageFull.ToStringOrNA());
            lblCountry.Text = HttpUtility.HtmlEncode(currentSnapshot.Visitor.Country.ToStringOrNA());
            lblRegion.Text = HttpUtility.HtmlEncode(currentSnapshot.Visitor.Region.ToStringOrNA());
            lblCity.Text = HttpUtility.HtmlEncode(currentSnapshot.Visitor.City.ToStringOrNA());            
            lblHostName.Text = HttpUtility.HtmlEncode(currentSnapshot.Visitor.ResolvedHostName.ToStringOrNA());
            lblHostDomain.Text = HttpUtility.HtmlEncode(currentSnapshot.Visitor.ResolvedHostRoot.ToStringOrNA());
        }
    }
}
