namespace EvbeDex.MasterPages.V5
{
    public partial class Error
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::EvbeDex.Web.Controls.FavIconControl FavIcon1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel Glbl6;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder MPH;
        protected global::BridaNix.MRS.UserControls.CommonScripts Scripts1;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder Scripts;
    }
}
