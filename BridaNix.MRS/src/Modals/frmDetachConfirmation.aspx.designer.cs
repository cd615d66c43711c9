namespace BridaNix.MRS.Modals
{
    public partial class frmDetachConfirmation
    {
        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.Label InjectScript;

        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnCancel;

        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnOK;

        protected global::System.Web.UI.WebControls.Literal txtNote;
    }
}
