/*
 * A plain master page that gives content pages its form and one content placeholder. Its load
 * handler does nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Security;
using EvbeDex.Web;

namespace BridaNix.MRS.MasterPages
{
    public class Default : System.Web.UI.MasterPage
    {
        protected HtmlForm form1;
        protected ContentPlaceHolder PH;

        protected void Page_Load(object sender, EventArgs e)
        {
            
         }
    }
}
