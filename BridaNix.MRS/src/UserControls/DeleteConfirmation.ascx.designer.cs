namespace BridaNix.MRS.UserControls {
    public partial class DeleteConfirmation {
        protected global::System.Web.UI.WebControls.Literal HeaderText;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Button;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon CancelButton;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon SaveButton;
    }
}
