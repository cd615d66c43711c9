namespace BridaNix.MRS.Chat
{
  public partial class frmChatTranscript
  {
    protected global::BridaNix.MRS.Main.WebParts.TipTextPanel TipText1;
    protected global::System.Web.UI.WebControls.Literal ChatTextLabel;
    protected global::System.Web.UI.WebControls.Literal PrintLiteral;
  }
}
