/*
 * Represents one agent as a countable chat tree node, labelled with the agent's user name and
 * given an icon for the agent's active status. Its chat filter starts from the parent node's chat
 * context, if there is one, and is narrowed by this node's level; the node's count comes from that
 * filter. On expand it adds an active-chats child and an inactive-chats child, then maps itself
 * onto the Telerik tree node.
 */
using System;
using System.Collections.Generic;
using BridaNix.Data;
using BridaNix.Data.Caching;
using Telerik.Web.UI;

namespace BridaNix.HelperClasses.Tree
{
    public class AgentChatNode : CountablePanelTreeNodeBase, IServerSideExpandableTreeNode
    {
        private readonly ChatLevel level;
        private readonly int divisionId;
        private readonly int agentId;
        private readonly bool isGlobal;
        private readonly UserEntity agent;

        public AgentChatNode(int agentId, ChatLevel level, bool isGlobal, int divisionId)
        {
            this.agentId = agentId;
            this.level = level;
            this.divisionId = divisionId;
            this.isGlobal = isGlobal;
            agent = UserCache.GetSpecificAgent(agentId);
        }

        /// <summary>
        /// Leaves divisionId at 0; GetContext reads divisionId only for the Brand, Department and
        /// Group levels.
        /// </summary>
        public AgentChatNode(ChatLevel level, bool isGlobal, int agentId)
        {
            this.agentId = agentId;
            this.level = level;
            this.isGlobal = isGlobal;
            agent = UserCache.GetSpecificAgent(agentId);
        }

        public UserEntity Agent
        {
            get { return agent; }
        }

        /// <summary>
        /// Starts from an active-chat context, copies the parent's chat context into it, then
        /// overwrites Global and the one field chosen by level. Example: level Department with
        /// divisionId 7 keeps whatever CopyFrom took from the parent and sets DepartmentID to 7.
        /// Any ChatLevel value not listed in the switch throws ArgumentOutOfRangeException.
        /// </summary>
        public override NodeContextBase GetContext()
        {
            var context = new ChatNodeContext(Text, true) { ChatStatus = ChatStatus.Active };

            var parent = Parent as CountablePanelTreeNodeBase;
            if (parent != null)
            {
                var parentContext = parent.GetContext();
                var chatContext = parentContext as ChatNodeContext;
                if (chatContext != null)
                {
                    context.CopyFrom(chatContext);
                }
            }

            context.Global = isGlobal;
            switch (level)
            {
                case ChatLevel.Brand:
                    context.BrandID = divisionId;
                    break;
                case ChatLevel.Department:
                    context.DepartmentID = divisionId;
                    break;
                case ChatLevel.Group:
                    context.GroupID = divisionId;
                    break;
                case ChatLevel.Agent:
                    context.AgentID = agentId;
                    break;
                case ChatLevel.Root:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return context;
        }

        public override int GetCount()
        {
            return ((ChatNodeContext)GetContext()).GetCount();
        }

        public override string Text
        {
            get { return agent.UserName; }
        }

        public override string ImageUrl
        {
            get
            {
                var activeStatusIndicators = UserInGroupCache.GetActiveStatusIndicators(UserInGroupCache.ActiveStatusFilterType.FilterInactive);
                UserInGroupCache.ActiveStatuses status;
                // Agents absent from the active-status table, which is fetched with inactive
                // entries filtered out, get the Away icon.
                if (!activeStatusIndicators.TryGetValue(agent.UserID, out status))
                    status = UserInGroupCache.ActiveStatuses.Away;
                return ImagePath(UserInGroupCache.IconForActiveStatus(status));
            }
        }

        public List<PanelTreeNode> GetChildren()
        {
            var children = new List<PanelTreeNode>();

            var activeChatsNode = new ActiveChatsNode(ChatLevel.Agent, isGlobal, agentId)
            {
                Parent = this,
                ContainingTree = ContainingTree,
                ContainingPage = ContainingPage
            };

            var inactiveChatNode = new InactiveChatsNode()
            {
                Parent = this,
                ContainingTree = ContainingTree,
                ContainingPage = ContainingPage
            };

            children.Add(activeChatsNode);
            children.Add(inactiveChatNode);

            return children;
        }

        public void HandleNodeExpandEvent(object sender, RadTreeNodeEventArgs e)
        {
            // Only the node whose ID equals the expanded Telerik node's value acts. After adding
            // children it maps the subtree onto that Telerik node and stores Expanded, which the
            // base class keeps in session so the state survives the next page load.
            if (e.Node.Value != ID)
                return;

            AddNodes(GetChildren);

            var mapper = new PanelTreeRadTreeViewMapper();
            mapper.Map(this, e.Node, e.Node.TreeView);
            e.Node.Expanded = true;
            Expanded = e.Node.Expanded;
        }

        public void PreaddChildren()
        {
            AddNodes(GetChildren);
        }
    }
}
