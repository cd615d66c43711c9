namespace BridaNix.MRS.Settings
{
	public partial class frmBroadcastMessage
	{
		protected global::EvbeDex.Web.Controls.ButtonBarIcon btnSave;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon btnCancel;
		protected global::System.Web.UI.UpdatePanel UpdatePanel1;
		protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
		protected global::EvbeDex.HyperControls.TextSetting txtName;
		protected global::EvbeDex.HyperControls.DropDownSetting ddlRecipients;
		protected global::EvbeDex.HyperControls.DropDownSetting ddlBrand;
		protected global::EvbeDex.HyperControls.DropDownSetting ddlFilter;
		protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer2;
		protected global::EvbeDex.HyperControls.MultiLineTextSetting txtMessage;
	}
}
