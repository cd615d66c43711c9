namespace BridaNix.MRS.UserControls.Popups
{
    public partial class frmTransferTicket
    {
        protected global::System.Web.UI.WebControls.Label InjectScript;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon CancelButton;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon SaveButton;
        protected global::System.Web.UI.UpdatePanel UpdatePanelTarget;
        protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlTransferToGroup;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlTransferToAgent;
        protected global::EvbeDex.HyperControls.DropDownCheckBoxSetting txtNewStatus;
        protected global::EvbeDex.HyperControls.MultiLineTextSetting txtTransferNote;
    }
}
