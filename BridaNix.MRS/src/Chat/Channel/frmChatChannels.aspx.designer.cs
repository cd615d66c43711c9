namespace BridaNix.MRS.Chat.Channel
{
  public partial class frmChatChannels
  {
    protected global::EvbeDex.Web.Controls.ButtonBarIcon btnNew;
    protected global::EvbeDex.Web.Controls.ButtonBarIcon btnJoin;
    protected global::EvbeDex.Web.Controls.ButtonBarIcon btnView;
    protected global::EvbeDex.Web.Controls.ButtonBarEditIcon btnEdit;
    protected global::EvbeDex.Web.Controls.ButtonBarDeleteIcon btnDelete;
    protected global::EvbeDex.Web.Controls.ButtonBarDeleteIcon btnPurge;
    protected global::EvbeDex.Web.Controls.ButtonBarIcon btnUndelete;
    protected global::EvbeDex.Web.Controls.ButtonBarIcon btnRefresh;
    protected global::EvbeDex.Web.Controls.HyperTextBox txtSearchString;
    protected global::System.Web.UI.WebControls.DropDownList ddSearchType;
    protected global::EvbeDex.Web.Controls.ButtonBarIcon btnGo;
    protected global::EvbeDex.Web.Controls.ButtonBarIcon btnClear;
    protected global::EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
    protected global::System.Web.UI.Timer tmrAutoGridUpdater;
    protected global::BridaNix.MRS.UserControls.ChatChannelControls.ChatChannelGrid ChatGrid;
    protected global::EvbeDex.HyperControls.HyperPager HyperPager1;
  }
}
