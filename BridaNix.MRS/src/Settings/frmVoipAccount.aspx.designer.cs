namespace BridaNix.MRS.Settings
{
	public partial class frmVoipAccount
	{
		protected global::EvbeDex.Web.Controls.ButtonBarIcon btnCancel;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon btnSave;
		protected global::EvbeDex.HyperControls.HyperTabStrip TabStrip;
		protected global::EvbeDex.HyperControls.HyperTabItem tabOptions;
		protected global::EvbeDex.HyperControls.HyperTabItem tabSip;
		protected global::EvbeDex.HyperControls.HyperTabItem tabStun;
		protected global::EvbeDex.HyperControls.HyperMultiPage MP1;
		protected global::EvbeDex.HyperControls.HyperPageView PageViewOptions;
		protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer5;
		protected global::EvbeDex.HyperControls.DropDownSetting ddlAgent;
		protected global::EvbeDex.HyperControls.DropDownSetting ddlDepartmentOrGroup;
		protected global::EvbeDex.HyperControls.NumberSetting txtPublicCountryCode;
		protected global::EvbeDex.HyperControls.TextSetting txtPublicPhoneNumber;
		protected global::EvbeDex.HyperControls.TextSetting txtPublicExtension;
		protected global::EvbeDex.HyperControls.NumberSetting txtVoipMaxLines;
		protected global::EvbeDex.HyperControls.NumberSetting txtMinCallLogLength;
		protected global::EvbeDex.HyperControls.HyperPageView PageViewSip;
		protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
		protected global::EvbeDex.HyperControls.TextSetting txtVoipUsername;
		protected global::EvbeDex.HyperControls.TextSetting txtVoipPassword;
		protected global::EvbeDex.HyperControls.TextSetting txtSipServer;
		protected global::EvbeDex.HyperControls.NumberSetting txtSipPort;
		protected global::EvbeDex.HyperControls.TextSetting txtSipDomain;
		protected global::EvbeDex.HyperControls.TextSetting txtSipAuthName;
		protected global::EvbeDex.HyperControls.TextSetting txtSipOutboundProxyServer;
		protected global::EvbeDex.HyperControls.NumberSetting txtSipOutboundProxyPort;
		protected global::EvbeDex.HyperControls.CheckBoxSetting chkUseSDP;
		protected global::EvbeDex.HyperControls.HyperPageView PageViewStun;
		protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer2;
		protected global::EvbeDex.HyperControls.TextSetting txtStunServer;
		protected global::EvbeDex.HyperControls.NumberSetting txtStunPort;
	}
}
