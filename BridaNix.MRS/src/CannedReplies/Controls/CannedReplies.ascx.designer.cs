namespace BridaNix.MRS.CannedReplies.Controls
{
    public partial class CannedReplies
    {
        protected System.Web.UI.WebControls.Literal HeaderText;
        protected EvbeDex.Web.WebControls.MenuContext contextMenu;
        protected EvbeDex.Web.WebControls.MenuBar menuCannedRepliesActions;
        protected EvbeDex.Web.WebControls.MenuItem menuActions;
        protected EvbeDex.HyperControls.HyperTreeView treeView;
        protected EvbeDex.Web.Controls.ScriptBlock ScriptBlock1;
    }
}
