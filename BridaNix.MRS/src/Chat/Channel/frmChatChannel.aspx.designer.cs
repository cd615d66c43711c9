namespace BridaNix.MRS.Chat.Channel
{
  public partial class frmChatChannel
  {
    protected global::BridaNix.MRS.UserControls.ChatControls.AgentChatCommonScripts AgentChatCommonScripts1;
    protected global::EvbeDex.Web.Controls.ButtonBarIcon btnLeave;
    protected global::EvbeDex.Web.Controls.ButtonBarIcon btnTranscript;
    protected global::EvbeDex.Web.Controls.ButtonBarIcon btnSearch;
    protected global::EvbeDex.Web.Controls.ButtonBarIcon btnInvite;
    protected global::EvbeDex.Web.Controls.ButtonBarIcon btnRefresh;
    protected global::System.Web.UI.UpdatePanel UpdatePanel6;
    protected global::EvbeDex.Web.Controls.GlobalizedLabel lblSearch;
    protected global::Telerik.Web.UI.RadDateTimePicker RadStartDateTime;
    protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel2;
    protected global::Telerik.Web.UI.RadDateTimePicker RadEndDateTime;
    protected global::EvbeDex.Web.Controls.ButtonBarIcon btnGo;
    protected global::EvbeDex.Web.Controls.ButtonBarIcon btnClear;
    protected global::System.Web.UI.UpdatePanel UpdatePanel3;
    protected global::Telerik.Web.UI.RadTabStrip TabStrip;
    protected global::Telerik.Web.UI.RadTab tabConversation;
    protected global::Telerik.Web.UI.RadTab tabHistory;
    protected global::Telerik.Web.UI.RadTab tabActiveAgents;
    protected global::Telerik.Web.UI.RadTab tabOnlineAgents;
    protected global::System.Web.UI.Timer tmrChannelRefresher;
    protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
    protected global::Telerik.Web.UI.RadWindow GenericWindow;
    protected global::System.Web.UI.UpdatePanel UpdatePanel7;
    protected global::Telerik.Web.UI.RadMultiPage MP1;
    protected global::Telerik.Web.UI.RadPageView PVConversation;
    protected global::BridaNix.MRS.UserControls.ChatControls.AgentChatInterface ChatInterface1;
    protected global::Telerik.Web.UI.RadPageView PVHistory;
    protected global::System.Web.UI.UpdatePanel PUP;
    protected global::BridaNix.MRS.UserControls.ChatControls.AgentChatHistoryInterface AgentChatHistoryInterface1;
    protected global::Telerik.Web.UI.RadPageView PVActiveAgents;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::BridaNix.MRS.UserControls.ChatChannelControls.ChatChannelActiveAgentsGrid ActiveAgentsGrid1;
    protected global::Telerik.Web.UI.RadPageView PVOnlineAgents;
    protected global::EvbeDex.Web.Controls.HyperContextMenu HG2ContextMenu;
    protected global::System.Web.UI.UpdatePanel UpdatePanel2;
    protected global::BridaNix.MRS.UserControls.ChatChannelControls.ChatChannelOnlineAgentsGrid OnlineAgentsGrid1;
  }
}
