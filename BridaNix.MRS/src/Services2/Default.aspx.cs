/*
 * Fills the page's literal with documentation generated from the web services in the executing
 * assembly, rooted at the application's "Services2/" path. View state is off for the literal
 * because its text is regenerated on every load.
 */
using System;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web;
using EvbeDex.Web.Utility;

namespace BridaNix.MRS.Services2
{
    public partial class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            txtDescription.EnableViewState = false;
            txtDescription.Text =
                WebServiceDocumentation.GenerateDocumentation(
                    System.Reflection.Assembly.GetExecutingAssembly(),
                    WebPath.HttpAbsoluteRootPath + "Services2/",
                    null);
        }
    }
}
