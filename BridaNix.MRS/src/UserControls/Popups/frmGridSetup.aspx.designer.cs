namespace BridaNix.MRS.UserControls.Popups {

	public partial class frmGridSetup {
		protected global::EvbeDex.Web.Controls.ButtonBarIcon btnDefaults;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon btnCancel;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon btnOK;
		protected global::System.Web.UI.WebControls.LinkButton lnkRefreshGrid;
		protected global::System.Web.UI.UpdatePanel UpdatePanel1;
		protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
	}
}
