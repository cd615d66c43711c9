namespace BridaNix.MRS.Modals
{
    public partial class frmInviteAgentChat
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnCancel;

        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnSend;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divNoAgentsArea;

        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSelectedAgentNotAvailable;

        protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel2;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAgentInvitationArea;

        protected global::EvbeDex.HyperControls.DropDownSetting ddAgent;

        protected global::EvbeDex.HyperControls.TextSetting lblNoAgents;

        protected global::EvbeDex.HyperControls.TextSetting lblPredefinedRecipient;

        protected global::EvbeDex.HyperControls.TextSetting lblExisting;

        protected global::EvbeDex.HyperControls.TextSetting lblRelatedChat;

        protected global::EvbeDex.HyperControls.TextSetting lblRelatedtTicket;

        protected global::EvbeDex.HyperControls.MultiLineTextSetting txtMessage;
    }
}
