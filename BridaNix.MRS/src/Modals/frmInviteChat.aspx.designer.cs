namespace BridaNix.MRS.Modals
{
    public partial class frmInviteChat
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnCancel;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnSend;
        protected global::EvbeDex.HyperControls.TextSetting txtSendingMethod;
        protected global::EvbeDex.HyperControls.TextSetting txtRecipients;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlAvailableGroups;
        protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        protected global::EvbeDex.HyperControls.MultiLineTextSetting txtMessage;
        protected global::System.Web.UI.WebControls.Literal InjectScript;
    }
}
