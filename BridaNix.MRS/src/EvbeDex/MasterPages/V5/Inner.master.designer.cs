namespace EvbeDex.MasterPages.V5
{
  public partial class Inner
  {
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    protected global::System.Web.UI.HtmlControls.HtmlForm form;
    protected global::BridaNix.MRS.UserControls.CommonScripts Scripts1;
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl HeaderPanel;
    protected global::EvbeDex.Web.Controls.CustomPageTitle CustomPageTitle1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ButtonRow;
    protected global::System.Web.UI.WebControls.ContentPlaceHolder BPH;
    protected global::System.Web.UI.WebControls.ContentPlaceHolder BrPH;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl SearchRow;
    protected global::System.Web.UI.WebControls.ContentPlaceHolder SPH;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShareInfo;
    protected global::System.Web.UI.WebControls.ContentPlaceHolder ShPH;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl TipTextDiv;
    protected global::System.Web.UI.WebControls.Literal litTipText;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl trTabStrip;
    protected global::System.Web.UI.WebControls.ContentPlaceHolder TPH;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl trTabStripBreak;
    protected global::EvbeDex.Web.Controls.SpacerImage Spacer1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl PTAB;
    protected global::System.Web.UI.WebControls.ContentPlaceHolder MPH;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Footer;
    protected global::System.Web.UI.WebControls.ContentPlaceHolder NavPH;
    protected global::System.Web.UI.WebControls.ContentPlaceHolder CntPH;
    protected global::System.Web.UI.WebControls.ContentPlaceHolder Scripts;
  }
}
