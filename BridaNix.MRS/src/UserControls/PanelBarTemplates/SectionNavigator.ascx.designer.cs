namespace BridaNix.MRS.UserControls.PanelBarTemplates {

	public partial class SectionNavigator {
		protected global::Telerik.Web.UI.RadTreeView Nav;
		protected global::EvbeDex.Web.Controls.ScriptBlock ScriptBlock1;
	}
}
