using EvbeDex.Web;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Tree
{
    /// <summary>
    /// Represents an advanced ticket search
    /// </summary>
    public class AdvancedTicketSearchNode : PanelTreeNode, ISecurableTreeNode, INavigableTreeNode
    {
        #region PanelTreeNode Members

        /// <summary>
        /// Gets the URL of the image to display for this node
        /// </summary>
        public override string ImageUrl { get { return ImagePath("Search.gif"); } }

        /// <summary>
        /// Gets the display text for the node
        /// </summary>
        public override string Text { get { return GetString("@AdvancedSearch"); } }

        #endregion

        /// <summary>
        /// Gets the context for this node and any child nodes
        /// </summary>
        /// <returns>The context for this node and child nodes</returns>
        public NodeContextBase GetContext()
        {
            // The node's own ID is handed to the context, and AdvancedSearch is set so the ticket
            // view opens in search mode rather than listing by status.
            return new TicketNodeContext(Text, false, ID) { AdvancedSearch = true };
        }

        #region ISecurableTreeNode members
        /// <summary>
        /// Gets the roles allowed to view this node
        /// </summary>
        public TreeNodeRoles[] Roles { get; set; }

        #endregion
    }
}
