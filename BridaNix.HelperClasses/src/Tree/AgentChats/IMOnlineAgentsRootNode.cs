/*
 * Root tree node for online agents. Its children come from ChatChannelHelper.GetOnlineAgentNodes,
 * using the node's global flag. Children are added either at once through PreaddChildren or on
 * demand when the server-side expand event fires for this node. In the second case they are then
 * mapped onto the RadTreeNode. GetContext gives an AgentChatContext built from the node's text,
 * with no channel set.
 */
using System.Collections.Generic;

using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.ChatChannels;
using EvbeDex.Common;
using BridaNix.Data;
using BridaNix.Data.SpecialQueries;
using Telerik.Web.UI;
using System.Web.UI;

namespace BridaNix.HelperClasses.Tree.AgentChats
{
    public class IMOnlineAgentsRootNode : PanelTreeNode, ISecurableTreeNode, INavigableTreeNode, IServerSideExpandableTreeNode
    {
        private readonly bool isGlobal;

        /// <summary>
        /// The node that lists the online agents
        /// </summary>
        /// <param name="isGlobal">True if this node is global</param>
        public IMOnlineAgentsRootNode(bool isGlobal)
        {
            this.isGlobal = isGlobal;
        }

        /// <summary>
        /// Create the context for this node.
        /// </summary>
        /// <returns>New context</returns>
        public NodeContextBase GetContext()
        {
            return new AgentChatContext(Text, ChatChannelPageMode.NA, isGlobal)
            {
                ChannelID = null
            };
        }

        public override string Text
        {
            get { return GetString("@ByUser"); }
        }

        public override string ImageUrl
        {
            get { return ImagePath("ByAgent.gif"); }
        }

        public TreeNodeRoles[] Roles { get; set; }

        public List<PanelTreeNode> GetChildren()
        {
            return ChatChannelHelper.GetOnlineAgentNodes(this, isGlobal);
        }

        public void HandleNodeExpandEvent(object sender, RadTreeNodeEventArgs e)
        {
            // The handler compares the expanded RadTreeNode's Value with this node's ID and
            // returns for any other node.
            if (e.Node.Value != this.ID) return;
            // GetChildren is passed as a delegate, so the online agent list is read when AddNodes
            // calls it.
            AddNodes(GetChildren);

            PanelTreeRadTreeViewMapper maper = new PanelTreeRadTreeViewMapper();
            // Maps the newly added children into the existing RadTreeNode so they appear in the
            // tree view.
            maper.Map(this, e.Node, e.Node.TreeView);
            e.Node.Expanded = true;
            // Keeps this node's Expanded flag in step with the RadTreeNode it was shown as.
            this.Expanded = e.Node.Expanded;
        }

        public void PreaddChildren()
        {
            AddNodes(GetChildren);
        }
    }
}
