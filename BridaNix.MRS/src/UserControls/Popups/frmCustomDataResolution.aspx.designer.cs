namespace BridaNix.MRS.UserControls.Popups {
    public partial class frmCustomDataResolution {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnCancel;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnSave;
        protected global::EvbeDex.HyperControls.SettingsHeader head1;
        protected global::System.Web.UI.WebControls.Table tblCustomFieldConflicts;
        protected global::System.Web.UI.WebControls.HiddenField hdnDynamicControls;
        protected global::System.Web.UI.WebControls.Label lblOutput;
    }
}
