/*
 * Shows one brand in the tickets panel tree, with the brand's translated name and a count of its
 * active tickets. It expands into Active, Waiting and Closed ticket nodes, followed by one node
 * per department the user may see. GetChildren builds the children on demand, either when the
 * Telerik tree raises an expand event for this node or ahead of time through PreaddChildren.
 * Whether a department is shown depends on the current management user's roles and group
 * memberships.
 */
using System.Collections.Generic;
using System.Linq;
using BridaNix.HelperClasses.Translation;
using BridaNix.Data;
using BridaNix.HelperClasses.Panel;
using BridaNix.MRS.HelperClasses;
using Telerik.Web.UI;

namespace BridaNix.HelperClasses.Tree
{
    public class BrandTicketsNode : CountablePanelTreeNodeBase, IServerSideExpandableTreeNode
    {
        private readonly TicketLevel level;
        private readonly bool isGlobal;
        private readonly int brandId;
        private readonly int? agentId;
        private readonly BrandEntity brand;

        /// <summary>
        /// Chains to the three-argument constructor with a null agent ID, so the brand is loaded
        /// there as well.
        /// </summary>
        public BrandTicketsNode(bool isGlobal, int brandId) : this(isGlobal, brandId, null)
        {
            this.isGlobal = isGlobal;
        }

        public BrandTicketsNode(bool isGlobal, int brandId, int? agentId)
        {
            this.brandId = brandId;
            this.agentId = agentId;
            this.isGlobal = isGlobal;
            // Read once here; Text takes BrandName from this cached entity.
            brand = Data.Caching.BrandCache.GetFromCache(brandId);
        }

        public override NodeContextBase GetContext()
        {
            // Describes the active tickets of this brand, with no department or group set, and
            // carries over the node's global flag.
            return new TicketNodeContext(Text, brandId, null, null, agentId, TicketStatus.Active, false, ID) { Global = isGlobal };    //AgentId is null for non-agent tickets on unassigned tickets
        }

        public override int GetCount()
        {
            // The count comes from a newly built context on each call.
            return ((TicketNodeContext)GetContext()).GetCount();
        }

        public List<Tree.PanelTreeNode> GetChildren()
        {
            var nodes = new List<PanelTreeNode>();

            var departments =
                Data.Caching.DepartmentCache.GetByBrand(brandId);
            var activeTicketsNode = new ActiveTicketsNode(TicketLevel.Brand, isGlobal, brandId) { Parent = this, ContainingTree = ContainingTree, ContainingPage = ContainingPage };
            var waitingTicketsNode = new WaitingTicketsNode(TicketLevel.Brand, isGlobal, brandId) { Parent = this, ContainingTree = ContainingTree, ContainingPage = ContainingPage };
            var closedTicketsNode = new ClosedTicketsNode { Parent = this, ContainingTree = ContainingTree, ContainingPage = ContainingPage };

            // Each ID is made from the node's position before it is added. That gives 0, 1 and 2
            // for the three fixed nodes, and department nodes continue from 3.
            activeTicketsNode.ID = PanelTree.GetNodeID(activeTicketsNode, nodes.Count);
            nodes.Add(activeTicketsNode);

            waitingTicketsNode.ID = PanelTree.GetNodeID(waitingTicketsNode, nodes.Count);
            nodes.Add(waitingTicketsNode);

            closedTicketsNode.ID = PanelTree.GetNodeID(closedTicketsNode, nodes.Count);
            nodes.Add(closedTicketsNode);

            var currentUser = Data.Caching.UserCache.GetSpecificAgent(UserHelper.ManagementUser.UserID);
            foreach (var department in departments)
            {
                // Internal or deleted departments are never shown.
                if (department.IsInternal || department.IsDeleted)
                    continue;

                var accessAllowed = true;

                //If current user is in one of the member groups, or is system admin
                if (department.IsRestrictedToMemberAgents && currentUser != null && Data.Caching.UserInRoleCache.Get(currentUser.UserID, RoleEntity.Role_SystemAdministrator) == null)
                {
                    accessAllowed = false;
                    var groups = Data.Caching.GroupCache.GetByDepartment(department.DepartmentID);
                    foreach (var group in groups)
                    {
                        if (group.IsInternal || group.IsDeleted)
                            continue;
                        if (Data.Caching.UserInGroupCache.GetByGroupAndUserID(group.GroupID, currentUser.UserID) != null)
                        {
                            accessAllowed = true;
                            break;
                        }
                    }
                }

                if (accessAllowed)
                {
                    var departmentTicketsNode = new DepartmentTicketsNode(isGlobal, department.DepartmentID, agentId) { Parent = this, ContainingTree = ContainingTree, ContainingPage = ContainingPage };
                    departmentTicketsNode.ID = PanelTree.GetNodeID(departmentTicketsNode, nodes.Count);
                    nodes.Add(departmentTicketsNode);
                }
            }

            return nodes;
        }

        public void HandleNodeExpandEvent(object sender, RadTreeNodeEventArgs e)
        {
            // The handler may be called for any node in the tree, so it acts only when the
            // expanded node's value equals this node's ID.
            if (e.Node.Value != this.ID)
                return;

            // Children are added before mapping so the mapper can copy them into the RadTreeNode.
            // The expanded state is then set on both the RadTreeNode and this node.
            AddNodes(GetChildren);
            var converter = new PanelTreeRadTreeViewMapper();
            converter.Map(this, e.Node, e.Node.TreeView);
            e.Node.Expanded = true;
            Expanded = e.Node.Expanded;
        }

        /// <summary>
        /// Builds the children in advance, without waiting for an expand event.
        /// </summary>
        public void PreaddChildren()
        {
            AddNodes(GetChildren);
        }

        public override string ImageUrl { get { return ImagePath("Brands.gif"); } }
        public override string Text { get { return TranslationHelper.GetTranslation(brand.BrandName); } }
    }
}
