namespace BridaNix.MRS.Settings
{
    public partial class frmLiveChatLink
    {
        protected global::EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon btnGenerate;
        protected global::Telerik.Web.UI.RadMenu GenerateMenu;
        protected global::Telerik.Web.UI.RadMenuItem GenerateMenuItem;
        protected global::Telerik.Web.UI.RadMenuItem RadMenuItem1;
        protected global::Telerik.Web.UI.RadMenuItem RadMenuItem2;
        protected global::EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
        protected global::Telerik.Web.UI.RadTabStrip TabStrip;
        protected global::Telerik.Web.UI.RadTab tabOptions;
        protected global::Telerik.Web.UI.RadTab tabChatOnline;
        protected global::Telerik.Web.UI.RadTab tabChatOffline;
        protected global::Telerik.Web.UI.RadMultiPage MP1;
        protected global::Telerik.Web.UI.RadPageView pvOptions;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::EvbeDex.HyperControls.TextSetting txtItemTitle;
        protected global::EvbeDex.HyperControls.NumberSetting txtRefreshRate;
        protected global::EvbeDex.HyperControls.CheckBoxListSetting chklistDepartments;
        protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        protected global::EvbeDex.HyperControls.SettingsHeader header1;
        protected global::EvbeDex.HyperControls.MultiLineTextSetting txtHead;
        protected global::EvbeDex.HyperControls.MultiLineTextSetting txtImage;
        protected global::EvbeDex.HyperControls.SettingsHeader SettingsHeader1;
        protected global::Telerik.Web.UI.RadPageView pvOnline;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer2;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlOnlineDisplayAs;
        protected global::EvbeDex.HyperControls.TextSetting txtOnlineImageUrl;
        protected global::EvbeDex.HyperControls.TextSettingEx txtOnlineDescription;
        protected global::EvbeDex.HyperControls.TextSetting txtOnlineUrl;
        protected global::EvbeDex.HyperControls.TextSetting txtOnlineCssClass;
        protected global::Telerik.Web.UI.RadPageView pvOffline;
        protected global::System.Web.UI.UpdatePanel UpdatePanel3;
        protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer3;
        protected global::EvbeDex.HyperControls.DropDownSetting ddlOfflineDisplayAs;
        protected global::EvbeDex.HyperControls.TextSetting txtOfflineImageUrl;
        protected global::EvbeDex.HyperControls.TextSettingEx txtOfflineDescription;
        protected global::EvbeDex.HyperControls.TextSetting txtOfflineUrl;
        protected global::EvbeDex.HyperControls.TextSetting txtOfflineTarget;
        protected global::EvbeDex.HyperControls.TextSetting txtOfflineCssClass;
    }
}
