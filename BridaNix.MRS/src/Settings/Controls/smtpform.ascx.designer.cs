namespace BridaNix.MRS.Settings.Controls
{
  public partial class SMTPForm
  {
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
    protected global::EvbeDex.HyperControls.SettingsHeader DefaultEmailSetupHeader;
    protected global::EvbeDex.HyperControls.TextSetting txtFromAddress;
    protected global::EvbeDex.HyperControls.TextSetting txtFromFriendlyName;
    protected global::EvbeDex.HyperControls.TextSetting txtServerName;
    protected global::EvbeDex.HyperControls.DropDownSetting ddlEncryption;
    protected global::EvbeDex.HyperControls.NumberSetting txtServerPort;
    protected global::EvbeDex.HyperControls.CheckBoxSetting chkUseSmtpAuth;
    protected global::EvbeDex.HyperControls.TextSetting txtLoginName;
    protected global::EvbeDex.HyperControls.PasswordSetting txtLoginPassword1;
    protected global::EvbeDex.HyperControls.PasswordSetting txtLoginPassword2;
  }
}
