namespace EvbeDex.MasterPages.V5
{
	public partial class ChatPopup
	{
		protected global::System.Web.UI.HtmlControls.HtmlHead head1;
		protected global::EvbeDex.Web.Controls.FavIconControl FavIconControl1;
		protected global::System.Web.UI.HtmlControls.HtmlForm form1;
		protected global::System.Web.UI.ScriptManager ScriptManager1;
		protected global::System.Web.UI.WebControls.HyperLink LogoHyperlink;
		protected global::System.Web.UI.WebControls.Image LogoImage2;
		protected global::System.Web.UI.WebControls.Literal CustomerServiceLabel;
		protected global::System.Web.UI.WebControls.ContentPlaceHolder BrPH;
		protected global::System.Web.UI.WebControls.ContentPlaceHolder MPH;
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl ButtonRow;
		protected global::System.Web.UI.WebControls.ContentPlaceHolder BPH;
		protected global::System.Web.UI.WebControls.Label PoweredBy;
		protected global::BridaNix.MRS.UserControls.CommonScripts Scripts1;
		protected global::System.Web.UI.WebControls.ContentPlaceHolder Scripts;
	}
}
