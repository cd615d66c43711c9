/*
 * Designer for CommonScripts that returns an empty string as its design-time HTML, so the control
 * draws nothing on the design surface.
 */
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Drawing.Design;

using System.ComponentModel.Design;

using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls
{
    public class CommonScriptsDesigner : ControlDesigner
    {
        public override string GetDesignTimeHtml()
        {                       
            return "";            
        }
    }
}
