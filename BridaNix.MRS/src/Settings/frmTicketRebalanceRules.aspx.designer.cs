namespace BridaNix.MRS.Settings
{
    public partial class frmTicketRebalanceRules
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnAdd;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnEdit;
        protected global::EvbeDex.Web.Controls.ButtonBarDeleteIcon btnDelete;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
        protected global::EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::EvbeDex.HyperControls.HyperPager HyperPager1;
    }
}
