namespace BridaNix.MRS.Mobile
{
    public partial class Manifest
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
