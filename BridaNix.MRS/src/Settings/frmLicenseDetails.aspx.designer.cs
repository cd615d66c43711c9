namespace BridaNix.MRS.Settings
{
	public partial class frmLicenseDetails
	{
		protected EvbeDex.Web.WebControls.MenuBar menuBarLicenseDetails;
		protected EvbeDex.Web.WebControls.MenuItem btnBuyNow;
		protected EvbeDex.Web.WebControls.MenuItem btnTrial;
		protected EvbeDex.Web.WebControls.MenuItem btnMoreInfo;
		protected EvbeDex.Web.WebControls.MenuItem btnCancel;
		protected System.Web.UI.UpdatePanel UP1;
		protected EvbeDex.HyperControls.SettingsContainer scDetails;
		protected EvbeDex.HyperControls.TextSetting lblLicenseKey;
		protected EvbeDex.HyperControls.TextSetting lblFeature;
		protected EvbeDex.HyperControls.TextSetting lblStatus;
		protected EvbeDex.HyperControls.TextSetting lblExpiration;
		protected EvbeDex.HyperControls.TextSetting lblLimits;
		protected EvbeDex.HyperControls.TextSetting lblTrial;
	}
}
