namespace BridaNix.MRS.UserControls.WhosOnControls
{
  public partial class WhosOnInvitationSummary
  {
    protected global::EvbeDex.Web.Controls.GlobalizedLabel lblTYPEChatStatus;
    protected global::System.Web.UI.WebControls.Label lblChatStatus;
    protected global::EvbeDex.Web.Controls.GlobalizedLabel lblTYPEChatInvitesAccepted;
    protected global::System.Web.UI.WebControls.Label lblChatInvitesAccepted;
    protected global::EvbeDex.Web.Controls.GlobalizedLabel lblTYPEChatsForced;
    protected global::System.Web.UI.WebControls.Label lblChatInvitesForced;
    protected global::EvbeDex.Web.Controls.GlobalizedLabel lblTYPEChatInvitesRejected;
    protected global::System.Web.UI.WebControls.Label lblChatInvitesRejected;
    protected global::EvbeDex.Web.Controls.GlobalizedLabel lblTYPEChatInvitesIgnored;
    protected global::System.Web.UI.WebControls.Label lblChatInvitesIgnored;
    protected global::EvbeDex.Web.Controls.GlobalizedLabel lblTYPEChatInvitesSent;
    protected global::System.Web.UI.WebControls.Label lblChatInvitesSent;
    protected global::EvbeDex.Web.Controls.GlobalizedLabel lblTYPELastChatDate;
    protected global::System.Web.UI.WebControls.Label lblLastChatDate;
    protected global::EvbeDex.Web.Controls.GlobalizedLabel lblTYPEFirstChatDate;
    protected global::System.Web.UI.WebControls.Label lblFirstChatDate;
    protected global::EvbeDex.Web.Controls.GlobalizedLabel lblTYPEInvitationLastSent;
    protected global::System.Web.UI.WebControls.Label lblInviteLastSentDate;
    protected global::EvbeDex.Web.Controls.GlobalizedLabel lblTYPELastAgentToChat;
    protected global::System.Web.UI.WebControls.Label lblLastAgentToChat;
    protected global::EvbeDex.Web.Controls.GlobalizedLabel lblTYPELastGroupToChat;
    protected global::System.Web.UI.WebControls.Label lblLastGroupToChat;
    protected global::EvbeDex.Web.Controls.GlobalizedLabel lblTYPELastDepartmentToChat;
    protected global::System.Web.UI.WebControls.Label lblLastDepartmentToChat;
  }
}
