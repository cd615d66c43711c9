namespace BridaNix.MRS.Alerts
{
    public partial class frmNewAlert
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon CancelButton;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon OkButton;
        protected global::System.Web.UI.UpdatePanel MainUpdatePanel;
        protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        protected global::EvbeDex.HyperControls.TextSetting NameTextSetting;
        protected global::EvbeDex.HyperControls.DropDownSetting CategorySetting;
        protected global::EvbeDex.HyperControls.DropDownSetting TypeSetting;
        protected global::EvbeDex.HyperControls.DropDownSetting GroupSetting;
    }
}
