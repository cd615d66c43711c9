namespace BridaNix.MRS.Settings
{
    public partial class frmGeneralSettings
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon GetMapKeyIcon;
        protected global::Telerik.Web.UI.RadTabStrip TabStrip;
        protected global::Telerik.Web.UI.RadMultiPage MP1;
        protected global::EvbeDex.HyperControls.TextSetting txtBaseUrl;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlTimeZone;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlLocaleForCurrency;
        protected global::EvbeDex.HyperControls.MultiLineTextSetting txtSupportedFileExts;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlDictionary;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkBusinessHoursEnabled;
        protected global::EvbeDex.HyperControls.CheckBoxListSetting chklistBusinessDays;
        protected global::EvbeDex.Web.Controls.DateTimeSetting DateTimeBusinessHoursStart;
        protected global::EvbeDex.Web.Controls.DateTimeSetting DateTimeBusinessHoursStop;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlSkin;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkAgentSkinOverride;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkEnableAgentChatRooms;
        protected global::EvbeDex.HyperControls.CheckBoxSetting chkEnableAgentIM;
        protected global::EvbeDex.HyperControls.DropDownCheckBoxSetting ddlMapProvider;
        protected global::EvbeDex.HyperControls.TextSetting txtMapUrl;
        protected global::EvbeDex.HyperControls.TextSetting txtMapKey;
    }
}
