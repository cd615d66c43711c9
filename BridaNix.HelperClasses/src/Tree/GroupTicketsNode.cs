/*
 * Builds the panel tree node for one group's tickets. The constructor loads the group from
 * GroupCache for the node's translated name. GetCount reports the group's active tickets, limited
 * to one agent when agentId is set. Expanding the node, or calling PreaddChildren, adds active,
 * waiting and closed ticket subnodes. When no agent is set, it also adds one subnode per group
 * member.
 */
using System;
using System.Collections.Generic;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Business;
using Telerik.Web.UI;
using BridaNix.HelperClasses.Translation;
using BridaNix.HelperClasses.Panel;

namespace BridaNix.HelperClasses.Tree
{
	public class GroupTicketsNode : CountablePanelTreeNodeBase, IServerSideExpandableTreeNode
	{
		private readonly int groupId;
		private readonly int? agentId;
		private readonly bool isGlobal;
		private readonly GroupEntity Group;
		
		public GroupTicketsNode(bool isGlobal, int groupId, int? agentId)
		{
			this.groupId = groupId;
			this.isGlobal = isGlobal;

			this.agentId = agentId;

			this.Group = GroupCache.Get(this.groupId);
		}

		public override NodeContextBase GetContext()
		{
			// Selects active tickets of this group and, when agentId is set, of that agent.
			// GetCount builds a new context on every call.
			return new TicketNodeContext(this.Text, null, null, groupId, agentId, TicketStatus.Active, false, this.ID);
		}

		public override int GetCount()
		{
			return (this.GetContext() as TicketNodeContext).GetCount();
		}
        
		public List<PanelTreeNode> GetChildren()
		{
			List<PanelTreeNode> children = new List<PanelTreeNode>();
			var users = UserCache.GetByGroup(groupId);
			ActiveTicketsNode activeNode = new ActiveTicketsNode(TicketLevel.Group, isGlobal, groupId);
			WaitingTicketsNode waitingNode = new WaitingTicketsNode(TicketLevel.Group, isGlobal, groupId);
			ClosedTicketsNode closedNode = new ClosedTicketsNode();

			activeNode.Parent = waitingNode.Parent = closedNode.Parent = this;
			activeNode.ContainingTree = waitingNode.ContainingTree = closedNode.ContainingTree = this.ContainingTree;
			activeNode.ContainingPage = waitingNode.ContainingPage = closedNode.ContainingPage = this.ContainingPage;

			activeNode.ID = PanelTree.GetNodeID(activeNode, children.Count);
			waitingNode.ID = PanelTree.GetNodeID(waitingNode, children.Count);
			closedNode.ID = PanelTree.GetNodeID(closedNode, children.Count);

			children.Add(activeNode);
			children.Add(waitingNode);
			children.Add(closedNode);

			// Agent subnodes are added only when this node is not already limited to one agent.
			if (agentId == null)
			{
				foreach (var user in users)
				{
					AgentTicketsNode agentNode = new AgentTicketsNode(user.UserID, TicketLevel.Agent, isGlobal, user.UserID);
					agentNode.Parent = this;
					agentNode.ContainingTree = this.ContainingTree;
					agentNode.ContainingPage = this.ContainingPage;

					children.Add(agentNode);
				}
			}

			return children;
		}

		/// <summary>
		/// Acts only when the expanded Telerik node carries this node's ID. It then adds the
		/// children, maps them onto the RadTreeView under that node and marks both the client and
		/// server nodes expanded.
		/// </summary>
		public void HandleNodeExpandEvent(object sender, RadTreeNodeEventArgs e)
		{
			if ((e.Node as ControlItem).Value != this.ID)
				return;

			this.AddNodes(GetChildren);

			var treeMapper = new PanelTreeRadTreeViewMapper();
			treeMapper.Map(this, e.Node, e.Node.TreeView);

			e.Node.Expanded = true;
			this.Expanded = e.Node.Expanded;
		}
        
		public void PreaddChildren()
		{
			this.AddNodes(GetChildren);
		}

		public override string ImageUrl
		{
			get
			{
				return ImagePath("department.gif");
			}
		}
		
		public override string Text
		{
			get
			{
				return TranslationHelper.GetTranslation(this.Group.GroupName);
			}
		}
	}
}
