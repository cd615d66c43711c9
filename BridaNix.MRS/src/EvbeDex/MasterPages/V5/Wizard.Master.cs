/*
 * Master page for wizard-style pages. It registers the shared stylesheets on load and, just before
 * rendering, shows or hides a tip box depending on whether the content page supplies tip text. The
 * content page is cast to CustomPage, so the tip logic expects the hosting page to derive from it.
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
using BridaNix.MRS.HelperClasses;

namespace EvbeDex.MasterPages.V5
{
    public class Wizard : BridaNix.HelperClasses.CustomMasterPage
    {
        protected HtmlHead Head1;
        protected EvbeDex.Web.Controls.FavIconControl FavIcon1;
        protected BridaNix.MRS.UserControls.CommonScripts Scripts1;
        protected ContentPlaceHolder Scripts;
        protected HtmlForm form1;
        protected ScriptManager ScriptManager2;
        protected EvbeDex.Web.Controls.CustomPageTitle CustomPageTitle1;
        protected UpdatePanel UpdatePanel1;
        protected HtmlGenericControl TipTextDiv;
        protected Literal litTipText;
        protected UpdatePanel UpdatePanel2;
        protected ContentPlaceHolder LPH;
        protected ContentPlaceHolder MPH;
        protected ContentPlaceHolder BPH;
        protected ContentPlaceHolder BrPH;
        protected Literal lblCopyright;

        protected void Page_Load(object sender, EventArgs e)
        {
            CommonCssHandler.RegisterCommonCssFile(this, "ST3;SV5;temp;Telerik");
        }

        protected override void OnPreRender(EventArgs e)
        {
            // Null and empty tip text are treated alike: both hide the div, so no blank box is
            // rendered.
            if (!string.IsNullOrEmpty((Page as CustomPage).TipTextNoImage))
            {
                litTipText.Text = (Page as CustomPage).TipTextNoImage;
                TipTextDiv.Visible = true;
            }
            else
            {
                TipTextDiv.Visible = false;
            }
            // Visibility is settled before base.OnPreRender raises the PreRender event for this
            // master.
            base.OnPreRender(e);
        }
    }
}
