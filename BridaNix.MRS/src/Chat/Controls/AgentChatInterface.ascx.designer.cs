namespace BridaNix.MRS.Chat.Controls
{
    public partial class AgentChatInterface
    {
        protected BridaNix.MRS.Common.Controls.CommonScripts Scripts1;
        protected System.Web.UI.UpdatePanel UpdatePanel5;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divChatTranscript;
        protected System.Web.UI.WebControls.Panel lblChatContent;
        protected System.Web.UI.WebControls.TextBox txtReply;
    }
}
