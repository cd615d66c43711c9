using EvbeDex.Web;

namespace BridaNix.HelperClasses.Tree {
    
    /// <summary>
    /// Active Groups Tree Node
    /// </summary>
    public class ActiveTicketGroupsNode : PanelTreeNode {
        
        #region Form Overrides
        
        /// <summary>
        /// Gets the form url
        /// </summary>
        public override string NavigateUrl {
            get {
                // mode=ticket picks the ticket variant of the shared active-group list page.
                return WebPath.VirtualAppPath + "Settings/frmActiveGroupLists.aspx?mode=ticket";
            }
        }
        
        /// <summary>
        /// Gets the form image
        /// </summary>
        public override string ImageUrl {
            get {
                return ImagePath("AllContacts.gif");
            }
        }
        
        /// <summary>
        /// Gets the form title
        /// </summary>
        public override string Text {
            get {
                return GetString("Settings.frmActiveGroupLists_TitleTicket");
            }
        }
        
        #endregion
    }
}
