namespace BridaNix.MRS.Settings {
    
    
    public partial class frmTag {
        
        /// <summary>
        /// CancelIcon control.
        /// </summary>
        protected global::EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
        
        /// <summary>
        /// SaveIcon control.
        /// </summary>
        protected global::EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;
        
        /// <summary>
        /// MainUpdatePanel control.
        /// </summary>
        protected global::System.Web.UI.UpdatePanel MainUpdatePanel;
        
        /// <summary>
        /// SettingsContainer1 control.
        /// </summary>
        protected global::EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        
        /// <summary>
        /// txtTagName control.
        /// </summary>
        protected global::EvbeDex.HyperControls.TextSetting txtTagName;
    }
}
