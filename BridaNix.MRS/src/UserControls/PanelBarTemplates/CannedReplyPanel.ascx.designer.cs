namespace BridaNix.MRS.UserControls.PanelBarTemplates {

	public partial class CannedReplyPanel {
		protected global::EvbeDex.Web.Controls.ScriptBlock ScriptBlock1;
		protected global::EvbeDex.Web.Controls.MiniButtonBar MBB2;
		protected global::Telerik.Web.UI.RadTreeView Nav2;
	}
}
