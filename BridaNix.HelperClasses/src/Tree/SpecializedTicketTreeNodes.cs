using BridaNix.Data;
using BridaNix.HelperClasses.Panel;

namespace BridaNix.HelperClasses.Tree
{
    /// <summary>
    /// Closed ticket node
    /// </summary>
    public class ClosedTicketsNode : PanelTreeNode, ISecurableTreeNode, INavigableTreeNode
    {
        /// <summary>
        /// Gets the context represented by this tree node
        /// </summary>
        /// <returns>The context</returns>
        public NodeContextBase GetContext()
        {
            // New context
            TicketNodeContext context = new TicketNodeContext(Text, false, ID) {TicketStatus = TicketStatus.Closed};

            // Passed in status becomes the parent
            INavigableTreeNode parentNode = Parent as INavigableTreeNode;
            // Without a navigable parent, the node filters on Closed status alone.
            if (parentNode != null)
            {
                NodeContextBase nodeContextBase = parentNode.GetContext();
                TicketNodeContext nodeContext = nodeContextBase as TicketNodeContext;
                if (nodeContext != null)
                {
                    // copy the parent
                    context.CopyFrom(nodeContext);
                }
            }

            return context;
        }

        /// <summary>
        /// Gets or sets acceptable roles that can see this node
        /// </summary>
        public TreeNodeRoles[] Roles { get; set; }

        /// <summary>
        /// Gets the text for this node
        /// </summary>
        public override string Text
        {
            get { return GetString("@Closed"); }
        }

        /// <summary>
        /// Gets the icon for this node
        /// </summary>
        public override string ImageUrl
        {
            get { return ImagePath("ClosedStatus.gif"); }
        }
    }

    /// <summary>
    /// Spam ticket node
    /// </summary>
    public class SpamTicketsNode : PanelTreeNode, ISecurableTreeNode, INavigableTreeNode
    {
        /// <summary>
        /// Gets the context represented by this tree node
        /// </summary>
        /// <returns>The context</returns>
        public NodeContextBase GetContext()
        {
            // Spam tickets are filtered as both spam and deleted. A null agentID leaves the filter
            // unscoped to any one agent.
            TicketNodeContext context = new TicketNodeContext(Text, false, ID) { Spam = true, Deleted = true, AgentID = agentID };

            return context;
        }

        /// <summary>
        /// Gets or sets acceptable roles that can see this node
        /// </summary>
        public TreeNodeRoles[] Roles { get; set; }

        /// <summary>
        /// Gets the text for this node
        /// </summary>
        public override string Text
        {
            get { return GetString("@SpamTickets"); }
        }

        /// <summary>
        /// Gets the icon for this node
        /// </summary>
        public override string ImageUrl
        {
            get { return ImagePath("anti-spam.gif"); }
        }

        /// <summary>
        /// Null when built through the parameterless constructor.
        /// </summary>
        readonly int? agentID;

        /// <summary>
        /// Constructor
        /// </summary>
        public SpamTicketsNode() : this(null)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="agentID">Agent ID owner</param>
        public SpamTicketsNode(int? agentID)
        {
            this.agentID = agentID;
        }
    }
}
