/*
 * Master page for login screens that, on load, registers a shared set of stylesheets and fills a
 * literal with the link markup returned by InterfaceItems.GetPipedContentLinks.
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
using BridaNix.HelperClasses.Interface;

namespace EvbeDex.MasterPages.V5
{
    public class Login : CustomMasterPage
    {
        protected HtmlHead Head1;
        protected EvbeDex.Web.Controls.FavIconControl FavIcon1;
        protected HtmlForm form1;
        protected EvbeDex.Web.Controls.GlobalizedLabel Glbl6;
        protected ContentPlaceHolder MPH;
        protected Literal DynamicLinks;
        protected BridaNix.MRS.UserControls.CommonScripts Scripts1;
        protected ContentPlaceHolder Scripts;

        protected override void OnLoad(EventArgs e)
        {
            // The style names go in as one semicolon-separated string, and the Wizard master page
            // registers the same list.
            CommonCssHandler.RegisterCommonCssFile(this, "ST3;SV5;temp;Telerik");
            DynamicLinks.Text = InterfaceItems.GetPipedContentLinks();
        }
    }
}
