namespace BridaNix.MRS.Settings
{
    public partial class frmSignatures
    {
        protected global::System.Web.UI.UpdatePanel ButtonUpdatePanel;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon NewIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarEditIcon EditIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarDeleteIcon DeleteIcon;
        protected global::System.Web.UI.UpdatePanel RightButtonUpdatePanel;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon RefreshIcon;
        protected global::System.Web.UI.UpdatePanel MainUpdatePanel;
        protected global::EvbeDex.Web.Controls.HyperContextMenu GridContextMenu;
        protected global::EvbeDex.HyperControls.HyperGrid SignaturesGrid;
    }
}
