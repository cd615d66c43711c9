namespace BridaNix.MRS.Common.Controls
{
    public partial class DeleteConfirmation
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon CancelButton;

        protected global::EvbeDex.Web.Controls.ButtonBarIcon SaveButton;

        protected global::System.Web.UI.WebControls.Literal HeaderText;
    }
}
