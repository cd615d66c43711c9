namespace BridaNix.MRS.UserControls.ChatControls
{
    public partial class AgentChatInterface
    {
        protected CommonScripts Scripts1;
        protected FlashSoundControl flashSoundPlayer;
        protected global::Telerik.Web.UI.RadSpell spellChecker;
        protected global::System.Web.UI.HtmlControls.HtmlTable tblActiveChat;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell MainChatInterface;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ChatArea;
        protected global::System.Web.UI.WebControls.Label lblChatContent;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::EvbeDex.Web.Controls.TextToolbar ChatToolBar;
        protected global::EvbeDex.Web.Controls.TextToolbarIcon tbSpellCheck;
        protected global::System.Web.UI.WebControls.TextBox txtReply;
        protected global::EvbeDex.Web.Controls.SimpleButton btnSendReply;
    }
}
