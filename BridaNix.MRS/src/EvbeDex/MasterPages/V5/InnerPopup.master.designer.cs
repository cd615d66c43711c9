namespace EvbeDex.MasterPages.V5
{
  public partial class InnerPopup
  {
    protected System.Web.UI.HtmlControls.HtmlHead head1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected BridaNix.MRS.UserControls.CommonScripts Scripts1;
    protected System.Web.UI.ScriptManager ScriptManager;
    protected System.Web.UI.HtmlControls.HtmlGenericControl trTabStrip;
    protected System.Web.UI.WebControls.ContentPlaceHolder TPH;
    protected System.Web.UI.HtmlControls.HtmlGenericControl trTabStripBreak;
    protected EvbeDex.Web.Controls.SpacerImage Spacer1;
    protected System.Web.UI.HtmlControls.HtmlGenericControl TipTextDiv;
    protected System.Web.UI.WebControls.Literal litTipText;
    protected System.Web.UI.HtmlControls.HtmlGenericControl PopupDisplay;
    protected System.Web.UI.HtmlControls.HtmlGenericControl Padding;
    protected System.Web.UI.WebControls.ContentPlaceHolder MPH;
    protected System.Web.UI.HtmlControls.HtmlGenericControl Button;
    protected System.Web.UI.WebControls.ContentPlaceHolder BPH;
    protected System.Web.UI.WebControls.ContentPlaceHolder BrPH;
    protected System.Web.UI.WebControls.ContentPlaceHolder Scripts;
  }
}
