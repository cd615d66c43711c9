namespace BridaNix.MRS.KnowledgeBase
{
  public partial class frmKBComment
  {
    protected global::EvbeDex.Web.WebControls.MenuBar menuBarKBComment;
    protected global::EvbeDex.Web.WebControls.MenuItem btnEdit;
    protected global::EvbeDex.Web.WebControls.MenuItem btnOpen;
    protected global::EvbeDex.Web.WebControls.MenuItem btnApprove;
    protected global::EvbeDex.Web.WebControls.MenuItem btnBlock;
    protected global::EvbeDex.Web.WebControls.MenuItem btnDelete;
    protected global::EvbeDex.Web.WebControls.MenuItem btnClose;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::EvbeDex.Web.Controls.TiledItem tiledDetails;
    protected global::EvbeDex.Web.Controls.TiledItem tiledBodyText;
    protected global::System.Web.UI.WebControls.LinkButton lnkRefresh;
  }
}
