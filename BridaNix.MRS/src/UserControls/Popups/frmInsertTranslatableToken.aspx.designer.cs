namespace BridaNix.MRS.UserControls.Popups
{
  public partial class frmInsertTranslatableToken
  {
    protected global::EvbeDex.Web.Controls.ButtonBarIcon CloseIcon;
    protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
  }
}
