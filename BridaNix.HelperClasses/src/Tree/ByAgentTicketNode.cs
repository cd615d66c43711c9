#region

using System.Collections.Generic;
using System.Linq;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.HelperClasses;

#endregion

namespace BridaNix.HelperClasses.Tree
{
    /// <summary>
    /// Provides ticket level context for cansdk tree.
    /// </summary>
    public class ByAgentTicketNode : PanelTreeNode, ISecurableTreeNode, IServerSideExpandableTreeNode
    {
        #region Class Scope Declarations

        /// <summary>
        /// Provides caching for the ticket counts of the node
        /// </summary>
        private readonly TicketCountCache cacheProvider;

        /// <summary>
        /// Level of the ticket node
        /// </summary>
        private readonly TicketLevel level;

        /// <summary>
        /// Whether the node is global or personal
        /// </summary>
        private readonly bool isGlobal;

        /// <summary>
        /// ID of node
        /// </summary>
        private readonly int id;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new staff ticket node
        /// </summary>
        /// <param name="cacheProvider">Cache provider</param>
        /// <param name="level">Level for the node</param>
        /// <param name="isGlobal">Global vs personal</param>
        /// <param name="id">ID for the node</param>
        public ByAgentTicketNode(TicketCountCache cacheProvider, TicketLevel level, bool isGlobal, int id)
        {
            this.cacheProvider = cacheProvider;
            this.level = level;
            this.id = id;
            this.isGlobal = isGlobal;
        }

        #endregion

        #region Tree Generation

        /// <summary>
        /// Gets the tickets for the node
        /// </summary>
        /// <returns>List of ticket nodes</returns>
        public List<PanelTreeNode> GetChildren()
        {
            var children = new List<PanelTreeNode>();
            Dictionary<int, TicketCountValues> counts = cacheProvider.GetCountsForUsers();

            foreach (var pair in counts)
            {
                // The queue pseudo-user is left out of the per-agent list.
                if (pair.Key == UserEntity.User_Queue)
                {
                    continue;
                }

                var node = new AgentTicketsNode(pair.Key, TicketLevel.Agent, isGlobal, id) 
                    { 
                    Parent = this, ContainingTree = ContainingTree, ContainingPage = ContainingPage 
                    };
                    
                // Count entries whose user cannot be resolved to an agent get no node.
                if (node.Agent == null)
                {
                    continue;
                }


                // IDs are assigned in the order nodes are added, before sorting, so each ID
                // follows its position when added and not its place in the sorted list.
                node.ID = PanelTree.GetNodeID(node, children.Count);

                children.Add(node);
            }

            // Children are shown sorted by display text.
            List<PanelTreeNode> sortedChildren = children.OrderBy(p => p.Text).ToList();

            return sortedChildren;
        }

        /// <summary>
        /// Every expandable node handles the shared expand event, so it acts only when the expanded
        /// node is this one.
        /// </summary>
        public void HandleNodeExpandEvent(object sender, Telerik.Web.UI.RadTreeNodeEventArgs e)
        {
            if (e.Node.Value != ID)
            {
                return;
            }

            AddNodes(GetChildren);

            var nMapper = new PanelTreeRadTreeViewMapper();
            // Maps the newly added children onto the tree control, so they show without a full
            // reload.
            nMapper.Map(this, e.Node, e.Node.TreeView);
            e.Node.Expanded = true;
            Expanded = e.Node.Expanded;
        }

        public void PreaddChildren()
        {
            AddNodes(GetChildren);
        }
        #endregion
                
        /// <summary>
        /// Gets the text of the node
        /// </summary>
        public override string Text
        {
            get { return GetString("@ByUser"); }
        }

        /// <summary>
        /// Gets the icon for display in the tree node
        /// </summary>
        public override string ImageUrl
        {
            get { return ImagePath("ByAgent.gif"); }
        }

        public TreeNodeRoles[] Roles
        {
            get;
            set;
        }
    }
}
