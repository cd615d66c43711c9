namespace BridaNix.MRS.Tasks
{
    public partial class frmRecurringTasks
    {
        protected global::EvbeDex.Web.WebControls.MenuContext contextMenu;
        protected global::EvbeDex.Web.WebControls.MenuBar menuBarRecurringTasks;
        protected global::EvbeDex.Web.WebControls.MenuItem btnNew;
        protected global::EvbeDex.Web.WebControls.MenuItem btnEdit;
        protected global::EvbeDex.Web.WebControls.MenuItem btnDelete;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
        protected global::System.Web.UI.WebControls.LinkButton RefreshButton;
    }
}
