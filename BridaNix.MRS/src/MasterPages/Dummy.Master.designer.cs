namespace BridaNix.MRS.MasterPages
{
	public partial class Dummy
	{
		protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
		protected global::System.Web.UI.HtmlControls.HtmlForm form1;
		protected global::System.Web.UI.WebControls.ContentPlaceHolder BPH;
		protected global::System.Web.UI.WebControls.ContentPlaceHolder BrPH;
		protected global::System.Web.UI.WebControls.ContentPlaceHolder TPH;
		protected global::System.Web.UI.WebControls.ContentPlaceHolder MPH;
		protected global::System.Web.UI.WebControls.ContentPlaceHolder RPH;
		protected global::System.Web.UI.WebControls.ContentPlaceHolder NavPH;
		protected global::System.Web.UI.WebControls.ContentPlaceHolder CntPH;
		protected global::System.Web.UI.WebControls.ContentPlaceHolder FPH;
		protected global::System.Web.UI.WebControls.ContentPlaceHolder M2PH;
		protected global::System.Web.UI.WebControls.ContentPlaceHolder SPH;
		protected global::System.Web.UI.WebControls.ContentPlaceHolder Scripts;
	}
}
