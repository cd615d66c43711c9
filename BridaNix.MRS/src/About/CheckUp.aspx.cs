using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace BridaNix.MRS.About
{
    /// <summary>
    /// This is the check up page.
    /// </summary>
    public partial class CheckUp : System.Web.UI.Page
    {
        /// <summary>
        /// Runs on page load.
        /// </summary>
        /// <param name="sender">Object sending this event.</param>
        /// <param name="e">Event arguments.</param>
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
