namespace BridaNix.MRS.Settings {
    
    
    public partial class frmTags {
        
        /// <summary>
        /// contextMenu control.
        /// </summary>
        protected global::EvbeDex.Web.WebControls.MenuContext contextMenu;
        
        /// <summary>
        /// menuBarTags control.
        /// </summary>
        protected global::EvbeDex.Web.WebControls.MenuBar menuBarTags;
        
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
        /// UpdatePanel1 control.
        /// </summary>
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        
        /// <summary>
        /// HyperGrid1 control.
        /// </summary>
        protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
        
        /// <summary>
        /// RefreshButton control.
        /// </summary>
        protected global::System.Web.UI.WebControls.LinkButton RefreshButton;
    }
}
