namespace BridaNix.MRS.ChatChannels
{
    public partial class frmChatChannels
    {
        protected EvbeDex.Web.WebControls.MenuContext contextMenu;
        protected EvbeDex.Web.WebControls.MenuBar menuBarChatChannels;
        protected EvbeDex.Web.WebControls.MenuItem btnNew;
        protected EvbeDex.Web.WebControls.MenuItem menuActions;
        protected EvbeDex.Web.WebControls.MenuItem btnSelectAll;
        protected EvbeDex.Web.WebControls.MenuItem menuView;
        protected EvbeDex.Web.WebControls.MenuItem btnColumns;
        protected EvbeDex.Web.WebControls.MenuItem btnDelete;
        protected EvbeDex.Web.WebControls.MenuItem btnRefresh;
        protected System.Web.UI.HtmlControls.HtmlAnchor altSearchBarParent;
        protected BridaNix.MRS.Common.Controls.SearchBar SearchBox;
        protected EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected System.Web.UI.Timer tmrAutoGridUpdater;
        protected BridaNix.MRS.ChatChannels.Controls.ChatChannelGrid ChatGrid;
    }
}
