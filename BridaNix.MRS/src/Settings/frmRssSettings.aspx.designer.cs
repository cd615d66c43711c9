namespace BridaNix.MRS.Settings {
    
    
    public partial class frmRssSettings {
        
        /// <summary>
        /// contextMenu control.
        /// </summary>
        protected global::EvbeDex.Web.WebControls.MenuContext contextMenu;
        
        /// <summary>
        /// menuBarRssSettings control.
        /// </summary>
        protected global::EvbeDex.Web.WebControls.MenuBar menuBarRssSettings;
        
        /// <summary>
        /// btnSave control.
        /// </summary>
        protected global::EvbeDex.Web.WebControls.MenuItem btnSave;
        
        /// <summary>
        /// groupFeeds control.
        /// </summary>
        protected global::EvbeDex.Web.WebControls.MenuItem groupFeeds;
        
        /// <summary>
        /// btnNew control.
        /// </summary>
        protected global::EvbeDex.Web.WebControls.MenuItem btnNew;
        
        /// <summary>
        /// btnEdit control.
        /// </summary>
        protected global::EvbeDex.Web.WebControls.MenuItem btnEdit;
        
        /// <summary>
        /// btnDelete control.
        /// </summary>
        protected global::EvbeDex.Web.WebControls.MenuItem btnDelete;
        
        /// <summary>
        /// UpdatePanel2 control.
        /// </summary>
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        
        /// <summary>
        /// RSSTabStrip control.
        /// </summary>
        protected global::EvbeDex.HyperControls.HyperTabStrip RSSTabStrip;
        
        /// <summary>
        /// RssSettingsTab control.
        /// </summary>
        protected global::EvbeDex.HyperControls.HyperTabItem RssSettingsTab;
        
        /// <summary>
        /// FeedsTab control.
        /// </summary>
        protected global::EvbeDex.HyperControls.HyperTabItem FeedsTab;
        
        /// <summary>
        /// MP1 control.
        /// </summary>
        protected global::EvbeDex.HyperControls.HyperMultiPage MP1;
        
        /// <summary>
        /// SettingsPageView control.
        /// </summary>
        protected global::EvbeDex.HyperControls.HyperPageView SettingsPageView;
        
        /// <summary>
        /// SettingsUpdatePanel control.
        /// </summary>
        protected global::System.Web.UI.UpdatePanel SettingsUpdatePanel;
        
        /// <summary>
        /// SettingsContainer1 control.
        /// </summary>
        protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        
        /// <summary>
        /// ddlDisplayLocation control.
        /// </summary>
        protected global::EvbeDex.HyperControls.DropDownSetting ddlDisplayLocation;
        
        /// <summary>
        /// txtRssTitle control.
        /// </summary>
        protected global::EvbeDex.HyperControls.TextSettingEx txtRssTitle;
        
        /// <summary>
        /// ChkEnableMaxFeeds control.
        /// </summary>
        protected global::EvbeDex.HyperControls.NumberSetting ChkEnableMaxFeeds;
        
        /// <summary>
        /// ChkEnableMaxTitleChars control.
        /// </summary>
        protected global::EvbeDex.HyperControls.NumberSetting ChkEnableMaxTitleChars;
        
        /// <summary>
        /// ChkEnableMaxDescriptionChars control.
        /// </summary>
        protected global::EvbeDex.HyperControls.NumberSetting ChkEnableMaxDescriptionChars;
        
        /// <summary>
        /// fdRefreshRate control.
        /// </summary>
        protected global::EvbeDex.HyperControls.NumberSetting fdRefreshRate;
        
        /// <summary>
        /// ChkEnableRSS control.
        /// </summary>
        protected global::EvbeDex.HyperControls.CheckBoxSetting ChkEnableRSS;
        
        /// <summary>
        /// ViewPageView control.
        /// </summary>
        protected global::EvbeDex.HyperControls.HyperPageView ViewPageView;
        
        /// <summary>
        /// HyperContextMenu1 control.
        /// </summary>
        protected global::EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
        
        /// <summary>
        /// UpdatePanel1 control.
        /// </summary>
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        
        /// <summary>
        /// hgFeeds control.
        /// </summary>
        protected global::EvbeDex.HyperControls.HyperGrid hgFeeds;
        
        /// <summary>
        /// RefreshButton control.
        /// </summary>
        protected global::System.Web.UI.WebControls.LinkButton RefreshButton;
    }
}
