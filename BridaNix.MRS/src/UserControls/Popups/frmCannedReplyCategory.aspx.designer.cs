namespace BridaNix.MRS.UserControls.Popups {

	public partial class frmCannedReplyCategory {
		protected global::System.Web.UI.WebControls.Label InjectScript;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;
		protected global::EvbeDex.HyperControls.TextSetting txtTitle;
		protected global::EvbeDex.HyperControls.DropDownSetting ddlParentCategory;
	}
}
