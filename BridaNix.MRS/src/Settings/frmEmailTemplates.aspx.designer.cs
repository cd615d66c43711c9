namespace BridaNix.MRS.Settings
{
    public partial class frmEmailTemplates
    {
        protected global::EvbeDex.Web.Controls.ButtonBarEditIcon btnEdit;
        protected global::EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
        protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
    }
}
