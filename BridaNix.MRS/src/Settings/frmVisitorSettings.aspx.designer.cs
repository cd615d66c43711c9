namespace BridaNix.MRS.Settings
{
    public partial class frmVisitorSettings
    {
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkEnableLogin;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkEnableRegistration;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkRequireRegistrationCaptcha;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkUsersCanChangeEmail;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkUsersCanChangePasswords;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkUsersCanChangeDisplayName;
        protected global::EvbeDex.HyperControls.NumberSetting txtStaleDays;
        protected global::EvbeDex.HyperControls.NumberSetting txtPopularKBDays;
    }
}
