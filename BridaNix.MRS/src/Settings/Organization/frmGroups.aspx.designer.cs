namespace BridaNix.MRS.Settings.Organization
{
    public partial class frmGroups
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon AddGroupIcon;

        protected global::EvbeDex.Web.Controls.ButtonBarEditIcon btnEdit;

        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnDelete;

        protected global::EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;

        protected global::System.Web.UI.UpdatePanel UpdatePanel1;

        protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
    }
}
