using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace BridaNix.MRS.UserControls
{
    /// <summary>
    /// Drag/drop user control
    /// </summary>
    public partial class DragDrop : System.Web.UI.UserControl
    {
        /// <summary>
        /// Page load event
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
