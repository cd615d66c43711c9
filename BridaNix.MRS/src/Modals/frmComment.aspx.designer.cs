namespace BridaNix.MRS.Modals
{
    public partial class frmComment
    {
        protected global::System.Web.UI.WebControls.Label InjectScript;

        protected global::EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;

        protected global::EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;

        protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer1;

        protected global::EvbeDex.HyperControls.DropDownSetting ddlCommentType;

        protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer2;

        protected global::EvbeDex.HyperControls.MultiLineTextSetting txtNote;
    }
}
