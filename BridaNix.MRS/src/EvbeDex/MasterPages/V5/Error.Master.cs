/*
 * Registers the shared CSS bundle, selected by the semicolon-separated key list, through
 * CommonCssHandler each time a page using this master page loads.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EvbeDex.Web.HttpHandlers;
using BridaNix.HelperClasses;
using BridaNix.MRS.UserControls;

namespace EvbeDex.MasterPages.V5
{
    public partial class Error : CustomMasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            CommonCssHandler.RegisterCommonCssFile(this, "ST3;SV5;temp;Telerik");
        }
    }
}
