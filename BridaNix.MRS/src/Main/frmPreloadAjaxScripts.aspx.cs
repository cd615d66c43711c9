/*
 * Page that holds a form, script manager and update panel as fields bound from its markup;
 * Page_Load does nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BridaNix.MRS.Main
{
    public class frmPreloadAjaxScripts : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected ScriptManager ScriptManager1;
        protected UpdatePanel UpdatePanel3;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
