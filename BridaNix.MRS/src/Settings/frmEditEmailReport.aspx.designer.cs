namespace BridaNix.MRS.Settings
{
    public partial class frmEditEmailReport
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
        protected global::System.Web.UI.UpdatePanel UP1;
        protected global::BridaNix.MRS.UserControls.EmailReport EmailForm;
    }
}
