using System.Collections.Generic;
using System.Linq;
using BridaNix.Data;
using BridaNix.Data.Caching;
using Telerik.Web.UI;

namespace BridaNix.HelperClasses.Tree {

	/// <summary>
	/// Tree node to show <see cref="AgentChatNode"/> for each agent
	/// </summary>
	public class ByAgentChatNode : PanelTreeNode, ISecurableTreeNode, IServerSideExpandableTreeNode {

		/// <summary>
		/// Creates a new <see cref="ByAgentChatNode"/>
		/// </summary>
		/// <param name="cacheProvider">The <see cref="ChatCountCache"/> used to build the counts</param>
		/// <param name="isGlobal">True if containing a ChatCountCache that represents all chats being handled (for a super-user agent)</param>
		public ByAgentChatNode(ChatCountCache cacheProvider, bool isGlobal) {
			
			this.cacheProvider = cacheProvider;
			this.isGlobal = isGlobal;
		}

		private readonly ChatCountCache cacheProvider;
		private readonly bool isGlobal;

		/// <summary>
		/// Gets all the child nodes to this node
		/// </summary>
		/// <returns></returns>
		public List<PanelTreeNode> GetChildren() {
			
			List<PanelTreeNode> rootNode = new List<PanelTreeNode>();
			var counts = cacheProvider.GetCountsForUsers();
			AgentChatNode agentNode;
			foreach (var count in counts) {
				// The queue pseudo-user has counts in the cache but is not an agent, so it never
				// gets a child node.
				if (count.Key == UserEntity.User_Queue)
					continue;

				agentNode = new AgentChatNode(ChatLevel.Agent, isGlobal, count.Key) {
					Parent = this,
					ContainingTree = ContainingTree,
					ContainingPage = ContainingPage
				};

				if (agentNode.Agent != null) {	// when agent is no longer valid, don't show
					// The ID comes from the position in insertion order. The list is then
					// re-sorted by Text, so IDs do not follow display order.
					agentNode.ID = PanelTree.GetNodeID(agentNode, rootNode.Count);
					rootNode.Add(agentNode);
				}
			}

			// Children are ordered by display name, not by the order the cache returned them.
			return rootNode.OrderBy(p => p.Text).ToList();
		}

		/// <summary>
		/// Handle the node expand event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void HandleNodeExpandEvent(object sender, RadTreeNodeEventArgs e) {
			
			// This handler is called for every expanded node, so it acts only when the expanded
			// node's value matches this node's ID.
			if (((ControlItem)e.Node).Value != ID)
				return;
			
			// Children must be added before mapping, or the mapper has nothing to copy into the
			// RadTreeNode.
			this.AddNodes(GetChildren);
			var mapper = new PanelTreeRadTreeViewMapper();
			mapper.Map(this, e.Node, e.Node.TreeView);
			e.Node.Expanded = true;
			// Keeps this node's expanded state in step with the Telerik node so later renders show
			// it open.
			this.Expanded = e.Node.Expanded;
		}
		/// <summary>
		/// Preadd or pre-expand children
		/// </summary>
		public void PreaddChildren() {
			
			this.AddNodes(GetChildren);
		}

		/// <summary>
		/// The text displayed to the end-user
		/// </summary>
		public override string Text {
			get {
				return GetString("@ByUser");
			}
		}

		/// <summary>
		/// The image to the left of the text
		/// </summary>
		public override string ImageUrl {
			get {
				return ImagePath("ByAgent.gif");
			}
		}

		/// <summary>
		/// The access roles for this node
		/// </summary>
		public TreeNodeRoles[] Roles {
			get;
			set;
		}
	}
}
