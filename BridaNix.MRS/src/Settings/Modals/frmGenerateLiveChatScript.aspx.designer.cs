namespace BridaNix.MRS.Settings.Modals
{
    public partial class frmGenerateLiveChatScript
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnGenerate;

        protected global::EvbeDex.Web.Controls.ButtonBarIcon CloseIcon;

        protected global::System.Web.UI.UpdatePanel UpdatePanel1;

        protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer1;

        protected global::EvbeDex.HyperControls.DropDownSetting ddlBrands;

        protected global::EvbeDex.HyperControls.DropDownSetting ddlScriptType;

        protected global::EvbeDex.HyperControls.CheckBoxSetting chkUseSSL;

        protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer2;

        protected global::EvbeDex.HyperControls.SettingsHeader header1;

        protected global::EvbeDex.HyperControls.MultiLineTextSetting txtHead;

        protected global::EvbeDex.HyperControls.MultiLineTextSetting txtImage;

        protected global::EvbeDex.HyperControls.SettingsHeader SettingsHeader1;
    }
}
