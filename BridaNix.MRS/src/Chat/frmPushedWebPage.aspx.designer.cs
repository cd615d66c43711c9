namespace BridaNix.MRS.Chat
{
	public partial class frmPushedWebPage
	{
		protected global::System.Web.UI.ScriptManager scriptManager;
		protected global::System.Web.UI.WebControls.LinkButton btnClose;
		protected global::EvbeDex.Web.Controls.TabControlPanel tabWPContainer;
		protected global::System.Web.UI.WebControls.Label lblFooterInfo;
		protected global::System.Web.UI.WebControls.Literal InjectScript;
		protected global::System.Web.UI.UpdatePanel UpdatePanel1;
	}
}
