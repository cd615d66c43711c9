namespace BridaNix.MRS.Settings
{
    public partial class frmLanguage
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
        protected global::System.Web.UI.UpdatePanel up1;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlLanguage;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlSubLanguage;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkDefaultLanguage;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkVisible;
    }
}
