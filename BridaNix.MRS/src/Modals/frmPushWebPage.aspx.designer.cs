namespace BridaNix.MRS.Modals
{
    public partial class frmPushWebPage
    {
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnCancel;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnSend;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::EvbeDex.HyperControls.TextSetting txtUrl;
        protected global::System.Web.UI.WebControls.Literal InjectScript;
    }
}
