/*
 * Tree node for one department's tickets, labelled with the department's translated display name
 * from the cache. Its count comes from a ticket context for that department's active tickets and
 * the optional agent. Children are built on demand: active, waiting and closed ticket nodes first,
 * then one node per group in the department. Each child gets an ID from its position in the list.
 * Children are added either when a server-side expand event matches this node's ID or ahead of
 * time through PreaddChildren.
 */
using System.Collections.Generic;

using BridaNix.Data;
using BridaNix.Data.Enums;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Panel;
using BridaNix.HelperClasses.Security;
using BridaNix.HelperClasses.Translation;

using Telerik.Web.UI;

namespace BridaNix.HelperClasses.Tree
{
    #region DepartmentTickets

    public class DepartmentTicketsNode : CountablePanelTreeNodeBase, IServerSideExpandableTreeNode
    {
        private readonly int departmentId;
        private readonly int? agentId;
        private readonly bool isGlobal;
        readonly DepartmentEntity _Department;

        public override string Text => TranslationHelper.GetTranslation(_Department.DisplayName);

        public DepartmentTicketsNode(bool isGlobal, int departmentId, int? agentId)
        {
            this.departmentId = departmentId;
            this.agentId = agentId;
            this.isGlobal = isGlobal;
            // Looked up once here; Text reads this entity each time, and GetContext uses Text.
            _Department = BridaNix.Data.Caching.DepartmentCache.Get(departmentId);
        }

        public override NodeContextBase GetContext()
        {
            // The context carries the translated name, department, optional agent, active status
            // and this node's ID.
            return new TicketNodeContext(Text, null, departmentId, null, agentId, TicketStatus.Active, false, ID);
        }

        public override int GetCount()
        {
            // A fresh context is built on each call and asked for its count.
            return ((TicketNodeContext)GetContext()).GetCount();
        }

        #region Methods

        public override string ImageUrl => ImagePath("ByDepartment.gif");

        public List<PanelTreeNode> GetChildren()
        {
            List<PanelTreeNode> list = new List<PanelTreeNode>();

            List<GroupEntity> groups = BridaNix.Data.Caching.GroupCache.GetByDepartment(departmentId);

            ActiveTicketsNode active = new ActiveTicketsNode(TicketLevel.Department, isGlobal, departmentId)
            {
                Parent = this,
                ContainingTree = ContainingTree,
                ContainingPage = ContainingPage
            };

            WaitingTicketsNode waiting = new WaitingTicketsNode(TicketLevel.Department, isGlobal, departmentId)
            {
                Parent = this,
                ContainingTree = ContainingTree,
                ContainingPage = ContainingPage
            };

            ClosedTicketsNode closed = new ClosedTicketsNode
            {
                Parent = this,
                ContainingTree = ContainingTree,
                ContainingPage = ContainingPage
            };

            // IDs come from list.Count before each Add. The fixed nodes take positions 0, 1 and 2,
            // and groups follow from 3, so the ID step and the Add must stay paired and in this
            // order.
            active.ID = PanelTree.GetNodeID(active, list.Count);
            list.Add(active);
            waiting.ID = PanelTree.GetNodeID(waiting, list.Count);
            list.Add(waiting);
            closed.ID = PanelTree.GetNodeID(closed, list.Count);
            list.Add(closed);

            // Only group nodes receive the agent filter; the active and waiting nodes get the
            // department and global flag, and the closed node gets neither.
            foreach (GroupEntity group in groups)
            {
                GroupTicketsNode node = new GroupTicketsNode(isGlobal, group.GroupID, agentId)
                {
                    Parent = this,
                    ContainingTree = ContainingTree,
                    ContainingPage = ContainingPage
                };
                node.ID = PanelTree.GetNodeID(node, list.Count);
                list.Add(node);
            }

            return list;
        }

        public void HandleNodeExpandEvent(object sender, RadTreeNodeEventArgs e)
        {
            // The handler ignores events for other nodes by comparing the clicked node's value
            // with this node's ID.
            if ((string)e.Node.Value != ID)
                return;

            // Children are attached to this node first, then the mapper copies them onto the
            // Telerik node before it is marked expanded.
            AddNodes(GetChildren);

            PanelTreeRadTreeViewMapper mapper = new PanelTreeRadTreeViewMapper();
            mapper.Map(this, e.Node, e.Node.TreeView);
            e.Node.Expanded = true;
            Expanded = e.Node.Expanded;
        }

        /// <summary>
        /// Adds the same children without any expand event or Telerik mapping.
        /// </summary>
        public void PreaddChildren()
        {
            AddNodes(GetChildren);
        }

        #endregion
    }
    #endregion
}
