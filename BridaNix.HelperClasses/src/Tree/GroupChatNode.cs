using System.Collections.Generic;
using BridaNix.Data;
using BridaNix.Data.Caching;

namespace BridaNix.HelperClasses.Tree
{
    #region Using Directives

    using System;
    using System.Linq;

    using BridaNix.Data;
    using BridaNix.HelperClasses.ChatChannels;
    using BridaNix.HelperClasses.Languages;
    using BridaNix.HelperClasses.Translation;

    using Telerik.Web.UI;

    #endregion Using Directives

    /// <summary>
    /// Tree node listing the chats of a single group.
    /// </summary>
    public class GroupChatNode : CountablePanelTreeNodeBase, IServerSideExpandableTreeNode
    {
        #region Fields

        /// <summary>
        /// Chat count cache
        /// </summary>
        private readonly ChatCountCache cacheProvider;

        /// <summary>
        /// Group ID
        /// </summary>
        private readonly int groupId;

        /// <summary>
        /// ID of the agent who is dealing with the chat
        /// </summary>
        private readonly int? agentID;

        /// <summary>
        /// Is for all groups
        /// </summary>
        private readonly bool isGlobal;

        /// <summary>
        /// Group this chat node represents
        /// </summary>
        private readonly GroupEntity group;
        
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cacheProvider" />
        /// <param name="isGlobal" />
        /// <param name="groupId">Group for which to get the chats</param>
        /// <param name="agentID">Agent referring the chats</param>
        public GroupChatNode(ChatCountCache cacheProvider, bool isGlobal, int groupId, int? agentID)
        {
            this.cacheProvider = cacheProvider;
            this.groupId = groupId;
            this.agentID = agentID;
            this.isGlobal = isGlobal;
            // The group is looked up once here, so Text shows the name as cached at construction;
            // later renames of the group are not picked up by this node.
            this.group = GroupCache.Get(groupId);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Format function for this node.
        /// </summary>
        /// <returns>NodeContextBase</returns>
        public override NodeContextBase GetContext()
        {
            // Always scoped to active chats of this group, and to the agent when one was given; a
            // null agentID leaves the context unfiltered by agent.
            return new ChatNodeContext(this.Text, false)
            {
                GroupID = this.groupId,
                AgentID = this.agentID,
                ChatStatus = ChatStatus.Active
            };
        }

        /// <summary>
        /// Get chat count for a given level
        /// </summary>
        /// <returns>Chat count</returns>
        public override int GetCount()
        {
            // The count comes from the same context that GetContext builds, so the badge and the
            // page link always describe the same set of chats.
            return ((ChatNodeContext)this.GetContext()).GetCount();
        }

        /// <summary>
        /// Returns all the children of this node.
        /// </summary>
        /// <returns>PanelTreeNode List of our children.</returns>
        public List<PanelTreeNode> GetChildren()
        {
            var children = new List<PanelTreeNode>();
            // Agents are fetched before the fixed nodes are built but are only used when no agent
            // filter is set.
            var agents = UserCache.GetByGroup(this.groupId);

            var readNode = new ActiveChatsNode(ChatLevel.Group, this.isGlobal, this.groupId)
            {
                Parent = this,
                ContainingTree = this.ContainingTree,
                ContainingPage = this.ContainingPage
            };

            var waitingNode = new InactiveChatsNode()
            {
                Parent = this,
                ContainingTree = this.ContainingTree,
                ContainingPage = this.ContainingPage
            };

            // Node IDs depend on position in the list, so the active node must stay first and the
            // waiting node second; reordering these adds would change the IDs of every child.
            readNode.ID = PanelTree.GetNodeID(readNode, children.Count);
            children.Add(readNode);

            waitingNode.ID = PanelTree.GetNodeID(waitingNode, children.Count);
            children.Add(waitingNode);

            // When the node is already scoped to one agent, the per-agent breakdown is skipped,
            // leaving only the active and waiting nodes.
            if (this.agentID == null)
                foreach (UserEntity a in agents)
                {
                    AgentChatNode node = new AgentChatNode(a.UserID, ChatLevel.Agent, this.isGlobal, this.groupId)
                    {
                        Parent = this,
                        ContainingTree = this.ContainingTree,
                        ContainingPage = this.ContainingPage
                    };

                    // Each agent node takes its ID from the current list length, so agents are
                    // numbered from 2 onward in the order UserCache returns them.
                    node.ID = PanelTree.GetNodeID(node, children.Count);
                    children.Add(node);
                }
            return children;
        }

        /// <summary>
        /// Handles the node's expand event when it is clicked.
        /// This does all of the work to set the node's children in the UI and in the cache
        /// </summary>
        /// <param name="sender">Object calling the event</param>
        /// <param name="e">Arguments to use</param>
        public void HandleNodeExpandEvent(object sender, RadTreeNodeEventArgs e)
        {
            // If the expanded node isn't this node, we don't need to do anything
            if (e.Node.Value != this.ID) 
                return;

            // Reset our children
            this.AddNodes(this.GetChildren);

            // Map out the node and add it to the tree
            var mapper = new PanelTreeRadTreeViewMapper();
            // Mapping happens after AddNodes so the freshly built children are what gets written
            // into the RadTreeView.
            mapper.Map(this, e.Node, e.Node.TreeView);

            // The UI node is forced open and the model's Expanded flag is copied from it so both
            // stay in step on the next postback.
            e.Node.Expanded = true;
            Expanded = e.Node.Expanded;
        }

        /// <summary>
        /// add this node's child nodes
        /// </summary>
        public void PreaddChildren()
        {
            // Builds the same children as an expand click, letting the tree be rendered already
            // populated without a server round trip.
            this.AddNodes(this.GetChildren);
        }
        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets the text of this node that is displayed in the UI.
        /// </summary>
        public override string Text
        {
            get
            {
                // Group names may hold @@token@@ keys, so they pass through translation before
                // display.
                return TranslationHelper.GetTranslation(this.group.GroupName);
            }
        }

        /// <summary>
        /// The relative URL for the image that should be displayed for this node in the UI.
        /// </summary>
        public override string ImageUrl
        {
            get
            {
                return this.ImagePath("department.gif");
            }
        }

        #endregion Properties
    }
}
