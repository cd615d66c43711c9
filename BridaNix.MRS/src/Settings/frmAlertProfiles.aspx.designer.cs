namespace BridaNix.MRS.Settings
{
    public partial class frmAlertProfiles
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon NewIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarEditIcon EditIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarDeleteIcon DeleteIcon;
        protected global::EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
    }
}
