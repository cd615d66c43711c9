/*
 * A tree node for one department: its label is the department's translated display name, its count
 * covers active chats for the department and the optional agent, and it expands on the server into
 * child nodes. The department entity is read from DepartmentCache once, in the constructor. The
 * children are an active-chats node, an inactive-chats node, then one GroupChatNode per group of
 * the department, each linked to this node's tree and page.
 */
using System;
using System.Collections.Generic;
using EvbeDex.Web;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Translation;
using Telerik.Web.UI;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Tree
{
    /// <summary>
    /// A chat node that shows active agent groups and total inactive
    /// </summary>
    public class DepartmentChatNode : CountablePanelTreeNodeBase, IServerSideExpandableTreeNode
    {
        /// <summary>
        /// This node never uses the cache provider itself; it is only passed on to each
        /// GroupChatNode child.
        /// </summary>
        private readonly ChatCountCache cacheProvider;
        private readonly int departmentId;
        private readonly int? agentId;
        private readonly bool isGlobal;
        private readonly DepartmentEntity department;

        public DepartmentChatNode(ChatCountCache cacheProvider, bool isGlobal, int departmentId, int? agentId)
        {
            this.cacheProvider = cacheProvider;
            this.departmentId = departmentId;
            this.agentId = agentId;
            this.isGlobal = isGlobal;
            // The department is read once here, so Text for this instance keeps using the entity
            // fetched at construction.
            this.department = DepartmentCache.Get(departmentId);
        }

        public override string Text
        {
            get { return TranslationHelper.GetTranslation(department.DisplayName); }
        }

        public override string ImageUrl
        {
            get { return ImagePath("ByDepartment.gif"); }
        }

        public override NodeContextBase GetContext() 
        {
            // A new context is built on each call, with agentId passed as is, null included.
            // GetCount counts through this context.
            return new ChatNodeContext(this.Text, false) 
            {
                DepartmentID = this.departmentId,
                AgentID = this.agentId,
                ChatStatus = ChatStatus.Active
            };
        }

        public override int GetCount()
        {
            // This shows the number of active chats that match the filters for IM and chat channels for a
            // given department
            return ((ChatNodeContext)GetContext()).GetCount();
        }

        public List<PanelTreeNode> GetChildren()
        {
            List<PanelTreeNode> childNodes = new List<PanelTreeNode>();

            List<GroupEntity> groups = GroupCache.GetByDepartment(departmentId);

            // Create node for active chats that match the filters
            ActiveChatsNode activeNode = new ActiveChatsNode(ChatLevel.Department, this.isGlobal, this.departmentId) 
            { 
                Parent = this, 
                ContainingTree = this.ContainingTree, 
                ContainingPage = this.ContainingPage
            };
            
            // Create node for inactive chats that match the filters
            InactiveChatsNode inactiveNode = new InactiveChatsNode()
            { 
                Parent = this, 
                ContainingTree = this.ContainingTree, 
                ContainingPage = this.ContainingPage
            };

            // Each node ID comes from the number of children already added, so the active node is
            // given index 0, the inactive node 1, and groups follow in GroupCache order. Changing
            // the order changes the IDs.
            activeNode.ID = PanelTree.GetNodeID(activeNode, childNodes.Count);
            childNodes.Add(activeNode);
            inactiveNode.ID = PanelTree.GetNodeID(inactiveNode, childNodes.Count);
            childNodes.Add(inactiveNode);

            foreach (var group in groups)
            {
                GroupChatNode activeNodeForGroup = new GroupChatNode(cacheProvider, isGlobal, group.GroupID, this.agentId)
                { 
                    Parent = this, 
                    ContainingTree = this.ContainingTree, 
                    ContainingPage = this.ContainingPage
                };
                activeNodeForGroup.ID = PanelTree.GetNodeID(activeNodeForGroup, childNodes.Count);
                childNodes.Add(activeNodeForGroup);
            }
            return childNodes;
        }

        #region IServerSideExpandableTreeNode Members

        public void HandleNodeExpandEvent(object sender, RadTreeNodeEventArgs e)
        {
            // Only the node whose ID matches the expanded RadTreeNode's value acts on the event;
            // any other node returns at once.
            if (e.Node.Value != this.ID)
                return;
            // GetChildren is passed as a delegate. After mapping, the expanded state is copied
            // back so this node matches the Telerik node.
            this.AddNodes(this.GetChildren);
            // Replace the contents of the node with the new information
            PanelTreeRadTreeViewMapper mapper = new PanelTreeRadTreeViewMapper();
            mapper.Map(this, e.Node, e.Node.TreeView);
            e.Node.Expanded = true;
            this.Expanded = e.Node.Expanded;
        }

        public void PreaddChildren()
        {
            // This prefetches the list of child nodes
            AddNodes(GetChildren);
        }

        #endregion
    }
}
