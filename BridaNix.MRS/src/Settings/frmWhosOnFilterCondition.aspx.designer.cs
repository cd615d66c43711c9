namespace BridaNix.MRS.Settings
{
    public partial class frmWhosOnFilterCondition
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnAdd;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnCancel;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        protected global::EvbeDex.HyperControls.DropDownSetting ddWhosOnField;
        protected global::EvbeDex.HyperControls.DropDownSetting ddWhosOnOperator;
        protected global::EvbeDex.HyperControls.TextSetting txtTextValue;
        protected global::EvbeDex.HyperControls.TimeFrameSetting tfTimeValue;
        protected global::EvbeDex.Web.Controls.DateTimeSetting dtDateValue;
    }
}
