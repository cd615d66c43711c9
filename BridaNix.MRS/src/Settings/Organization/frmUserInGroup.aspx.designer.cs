namespace BridaNix.MRS.Settings.Organization
{
    public partial class frmUserInGroup
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnSave;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnCancel;
        protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlAgent;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlWeight;
        protected global::EvbeDex.HyperControls.NumberCheckBoxSetting txtMaxTickets;
        protected global::EvbeDex.HyperControls.NumberCheckBoxSetting txtIdleLogoffMinutes;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkIdleHandoff;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkIdleAlertAdmin;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkChatEnabled;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    }
}
