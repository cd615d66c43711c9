namespace BridaNix.MRS.Settings
{
	public partial class frmLicenseManager
	{
		protected EvbeDex.Web.WebControls.MenuContext contextMenu;
		protected EvbeDex.Web.WebControls.MenuBar menuBarLicenseManager;
		protected EvbeDex.Web.WebControls.MenuItem btnActivate;
		protected EvbeDex.Web.WebControls.MenuItem btnReactivate;
		protected EvbeDex.Web.WebControls.MenuItem btnDetails;
		protected EvbeDex.Web.WebControls.MenuItem btnBuyNow;
		protected EvbeDex.Web.WebControls.MenuItem btnTrial;
		protected System.Web.UI.UpdatePanel UP1;
		protected EvbeDex.HyperControls.HyperGrid HyperGrid1;
	}
}
