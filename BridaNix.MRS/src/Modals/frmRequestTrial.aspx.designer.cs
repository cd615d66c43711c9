namespace BridaNix.MRS.Modals
{
    public partial class frmRequestTrial
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnCancel;

        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnNext;

        protected global::System.Web.UI.WebControls.Literal lblNote;
    }
}
