namespace BridaNix.MRS.Settings
{
    public partial class frmActiveAgentLists
    {
        protected global::System.Web.UI.UpdatePanel upTabs;
        protected global::EvbeDex.HyperControls.HyperTabStrip tabStripMain;
        protected global::EvbeDex.HyperControls.HyperTabItem tabActive;
        protected global::EvbeDex.HyperControls.HyperTabItem tabInactive;
        protected global::EvbeDex.Web.WebControls.MenuContext contextMenu1;
        protected global::EvbeDex.Web.WebControls.MenuContext contextMenu2;
        protected global::EvbeDex.Web.WebControls.MenuBar menuBarActiveAgentLists;
        protected global::EvbeDex.Web.WebControls.MenuItem btnEdit;
        protected global::EvbeDex.Web.WebControls.MenuItem btnEdit2;
        protected global::EvbeDex.Web.WebControls.MenuItem btnRefresh;
        protected global::EvbeDex.HyperControls.HyperMultiPage mpDashboard;
        protected global::EvbeDex.HyperControls.HyperPageView pvActive;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
        protected global::EvbeDex.HyperControls.HyperPageView pvInactive;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::EvbeDex.HyperControls.HyperGrid HyperGrid2;
        protected global::BridaNix.MRS.Common.Controls.DeleteConfirmation DC1;
    }
}
