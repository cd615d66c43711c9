namespace BridaNix.MRS.UserControls.Popups
{
    public partial class frmConfirmation
    {
        protected global::System.Web.UI.WebControls.Label lblConfirmation;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnOK;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnCancel;
    }
}
