namespace BridaNix.MRS {
    public partial class frmForgotPassword {
        protected global::EvbeDex.HyperControls.HyperButton btnOk;
        protected global::EvbeDex.HyperControls.HyperButton btnCancel;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel1;
        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel2;
        protected global::System.Web.UI.WebControls.TextBox txtUserName;
        protected global::System.Web.UI.WebControls.Image imgCaptcha;
        protected global::System.Web.UI.WebControls.TextBox txtCaptcha;
    }
}
