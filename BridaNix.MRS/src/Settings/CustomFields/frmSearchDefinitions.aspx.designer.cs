namespace BridaNix.MRS.Settings.CustomFields
{
    public partial class frmSearchDefinitions
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon AddSearchIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarEditIcon EditSearchIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarDeleteIcon DeleteSearchIcon;
        protected global::EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
    }
}
