namespace BridaNix.MRS.Settings.CustomFields
{
	public partial class frmSearchDefinition
	{
		protected global::EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
		protected global::Telerik.Web.UI.RadTabStrip TabStrip;
		protected global::Telerik.Web.UI.RadTab tabSettings;
		protected global::Telerik.Web.UI.RadTab tabInputs;
		protected global::Telerik.Web.UI.RadTab tabOutputs;
		protected global::Telerik.Web.UI.RadMultiPage MP1;
		protected global::Telerik.Web.UI.RadPageView PageViewQuerySettings;
		protected global::System.Web.UI.UpdatePanel UpdatePanel1;
		protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
		protected global::EvbeDex.HyperControls.TextSetting txtDisplayName;
		protected global::EvbeDex.HyperControls.DropDownSetting ddlQueryType;
		protected global::EvbeDex.HyperControls.MultiLineTextSetting txtSqlConnectionString;
		protected global::EvbeDex.HyperControls.MultiLineTextSetting txtSqlQuery;
		protected global::Telerik.Web.UI.RadPageView PageViewInputs;
		protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer2;
		protected global::EvbeDex.HyperControls.TextSetting txtTitle1;
		protected global::EvbeDex.HyperControls.TextSettingEx txtDisplayName1;
		protected global::EvbeDex.HyperControls.TextCheckBoxSetting txtQueryParameter1;
		protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer3;
		protected global::EvbeDex.HyperControls.TextSetting txtTitle2;
		protected global::EvbeDex.HyperControls.TextSettingEx txtDisplayName2;
		protected global::EvbeDex.HyperControls.TextCheckBoxSetting txtQueryParameter2;
		protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer4;
		protected global::EvbeDex.HyperControls.TextSetting txtTitle3;
		protected global::EvbeDex.HyperControls.TextSettingEx txtDisplayName3;
		protected global::EvbeDex.HyperControls.TextCheckBoxSetting txtQueryParameter3;
		protected global::Telerik.Web.UI.RadPageView PageViewOutputs;
		protected global::System.Web.UI.WebControls.Table OutputFields;
	}
}
