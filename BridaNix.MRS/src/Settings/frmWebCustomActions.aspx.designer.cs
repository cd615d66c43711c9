namespace BridaNix.MRS.Settings
{
    public partial class frmWebCustomActions
    {
        protected global::EvbeDex.Web.Controls.ButtonBarEditIcon btnEdit;
        protected global::EvbeDex.Web.Controls.ButtonBarDeleteIcon btnDelete;
        protected global::EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
        protected global::EvbeDex.HyperControls.HyperGrid grdCustomLinks;
    }
}
