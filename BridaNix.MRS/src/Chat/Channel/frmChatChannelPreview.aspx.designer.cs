namespace BridaNix.MRS.Chat.Channel
{
  public partial class frmChatChannelPreview
  {
    protected global::EvbeDex.Web.Controls.ButtonBarIcon btnTranscript;
    protected global::EvbeDex.Web.Controls.ButtonBarIcon btnRefresh;
    protected global::System.Web.UI.UpdatePanel UpdatePanel6;
    protected global::Telerik.Web.UI.RadDateTimePicker RadStartDateTime;
    protected global::Telerik.Web.UI.RadDateTimePicker RadEndDateTime;
    protected global::EvbeDex.Web.Controls.ButtonBarIcon btnGo;
    protected global::EvbeDex.Web.Controls.ButtonBarIcon btnClear;
    protected global::System.Web.UI.UpdatePanel UpdatePanel3;
    protected global::Telerik.Web.UI.RadTabStrip TabStrip;
    protected global::Telerik.Web.UI.RadTab tabConversation;
    protected global::Telerik.Web.UI.RadTab tabHistory;
    protected global::Telerik.Web.UI.RadTab tabActiveAgents;
    protected global::System.Web.UI.Timer tmrChannelRefresher;
    protected global::System.Web.UI.UpdatePanel UpdatePanel7;
    protected global::Telerik.Web.UI.RadMultiPage MP1;
    protected global::BridaNix.MRS.UserControls.ChatControls.AgentChatInterface ChatInterface1;
    protected global::System.Web.UI.UpdatePanel PUP;
    protected global::BridaNix.MRS.UserControls.ChatControls.AgentChatHistoryInterface AgentChatHistoryInterface1;
    protected global::BridaNix.MRS.UserControls.ChatChannelControls.ChatChannelActiveAgentsGrid ActiveAgentsGrid1;
  }
}
