namespace BridaNix.MRS.Settings
{
    public partial class frmActiveDepartmentLists
    {
        protected global::EvbeDex.Web.WebControls.MenuBar menuBarActiveDepartmentLists;
        protected global::EvbeDex.Web.WebControls.MenuItem btnRefresh;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
    }
}
