namespace BridaNix.MRS.Settings
{
    public partial class frmAlertProfile
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
        protected global::EvbeDex.HyperControls.TextSetting txtProfileName;
        protected global::EvbeDex.HyperControls.TextCheckBoxSetting txtEmailAddresses;
        protected global::EvbeDex.HyperControls.TextCheckBoxSetting txtSmsAddresses;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkEnableReminder;
    }
}
