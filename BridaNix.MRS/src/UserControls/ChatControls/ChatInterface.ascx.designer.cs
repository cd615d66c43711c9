namespace BridaNix.MRS.UserControls.ChatControls
{
    public partial class ChatInterface
    {
        protected CommonScripts Scripts1;
        protected global::System.Web.UI.WebControls.Literal GoogleTranslateSection;
        protected global::Telerik.Web.UI.RadSpell spellChecker;
        protected global::Telerik.Web.UI.RadSpell coSpellChecker;
        protected global::System.Web.UI.HtmlControls.HtmlTable tblCompletedChat;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trCompletedChatTranscript;
        protected global::System.Web.UI.WebControls.Literal lblCompletedChatContent2;
        protected global::System.Web.UI.WebControls.Literal lblCompletedCoChatContent;
        protected global::System.Web.UI.HtmlControls.HtmlTable tblActiveChat;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell MainChatInterface;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ChatArea;
        protected global::System.Web.UI.WebControls.Label lblChatContent;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::EvbeDex.Web.Controls.TextToolbar ChatToolBar;
        protected global::EvbeDex.Web.Controls.TextToolbarIcon tbCannedReply;
        protected global::EvbeDex.Web.Controls.TextToolbarIcon tbSpellCheck;
        protected global::EvbeDex.Web.Controls.TextToolbarIcon tbToggleHtml;
        protected global::System.Web.UI.WebControls.TextBox txtReply;
        protected global::EvbeDex.Web.Controls.SimpleButton btnSendReply;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell CoChatInterface;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl CoChatArea;
        protected global::System.Web.UI.WebControls.Label lblCoChatContent;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::EvbeDex.Web.Controls.TextToolbar CoChatToolBar;
        protected global::EvbeDex.Web.Controls.TextToolbarIcon tbCoSpellCheck;
        protected global::System.Web.UI.WebControls.TextBox cotxtReply;
        protected global::EvbeDex.Web.Controls.SimpleButton cobtnSendReply;
        protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
        protected global::Telerik.Web.UI.RadWindow ResponsesWindow;
        protected global::System.Web.UI.WebControls.HiddenField hdnVal;
        protected global::System.Web.UI.WebControls.HiddenField hdnChatNumber;
        protected global::System.Web.UI.WebControls.HiddenField hdnChatParticipantSlot;
        protected global::System.Web.UI.WebControls.HiddenField hdnIsQueue;
    }
}
