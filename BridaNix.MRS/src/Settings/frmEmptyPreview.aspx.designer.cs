namespace BridaNix.MRS.Settings
{
	public partial class frmEmptyPreview
	{
		protected global::EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel1;
	}
}
