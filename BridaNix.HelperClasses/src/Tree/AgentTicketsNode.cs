/*
 * Represents one agent in a ticket panel tree. The node shows the agent's user name, an icon for
 * whether the agent is active in all groups, and a ticket count. Its filter context inherits the
 * parent's ticket context and then adds the global flag and the division or agent ID for its
 * level, and the count is taken from that context. When expanded on the server, or preadded, the
 * node creates active, waiting and closed ticket children.
 */
namespace BridaNix.HelperClasses.Tree
{
	using System;
	using System.Collections.Generic;
	using Data;
	using Data.Caching;
	using Panel;
	using Telerik.Web.UI;

	public class AgentTicketsNode : CountablePanelTreeNodeBase, IServerSideExpandableTreeNode
	{
		private readonly TicketLevel level;
		private readonly bool isGlobal;
		private readonly int divisionId;
		private readonly int agentId;
		private readonly UserEntity agent;

		public AgentTicketsNode( bool isGlobal, int agentId )
		{
			this.agentId = agentId;
			this.isGlobal = isGlobal;

			agent = UserCache.GetSpecificAgent(this.agentId);
		}

		public AgentTicketsNode( int agentId, TicketLevel level, bool isGlobal, int divisionId )
			: this( isGlobal, agentId )
		{
			this.level = level;
			this.divisionId = divisionId;
			this.isGlobal = isGlobal;
		}

		public override NodeContextBase GetContext()
		{
			// Settings applied after CopyFrom take precedence over the parent's, so Global and the
			// level's ID reflect this node. The parent's GetContext may in turn ask its own
			// parent, so filters build up down the chain.
			var context = new TicketNodeContext( Text, true, ID )
			              {
			              	TicketStatus = TicketStatus.Active,
			              };
			var countableParent = Parent as CountablePanelTreeNodeBase;
			if (countableParent != null)
			{
				var parentContext = countableParent.GetContext();
				var ticketParentContext = parentContext as TicketNodeContext;
				if ( ticketParentContext != null )
				{
					context.CopyFrom( ticketParentContext );
				}
			}

			context.Global = isGlobal;
			// Root adds no filter. Brand, Department and Group use divisionId, Agent uses agentId,
			// and any other level throws.
			switch (level)
			{
				case TicketLevel.Root:
					break;
				case TicketLevel.Brand:
					context.BrandID = divisionId;
					break;
				case TicketLevel.Department:
					context.DepartmentID = divisionId;
					break;
				case TicketLevel.Group:
					context.GroupID = divisionId;
					break;
				case TicketLevel.Agent:
					context.AgentID = agentId;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			return context;
		}

		public override int GetCount()
		{
			return ((TicketNodeContext)GetContext()).GetCount();
		}

		public UserEntity Agent { get { return agent; } }


		public override string Text { get { return agent.UserName; } }

		public override string ImageUrl
		{
			get
			{
				var statuses = UserInGroupCache.GetActiveStatusIndicators(UserInGroupCache.ActiveStatusFilterType.ActiveInAll);
				UserInGroupCache.ActiveStatuses status;
				// An agent missing from the active-in-all list gets the not-active icon.
				if (!statuses.TryGetValue(agent.UserID, out status))
				{
					status = UserInGroupCache.ActiveStatuses.NotActive;
				}
				return ImagePath( UserInGroupCache.IconForActiveStatus( status ) );
			}
		}

		public List<PanelTreeNode> GetChildren()
		{
			List<PanelTreeNode> toReturn = new List<PanelTreeNode>();

			ActiveTicketsNode activeNode = new ActiveTicketsNode( TicketLevel.Agent, isGlobal, agentId ) { Parent = this, ContainingTree = ContainingTree, ContainingPage = ContainingPage };
            WaitingTicketsNode waitingNode = new WaitingTicketsNode( TicketLevel.Agent, isGlobal, agentId ) { Parent = this, ContainingTree = ContainingTree, ContainingPage = ContainingPage };
            ClosedTicketsNode closedNode = new ClosedTicketsNode() { Parent = this, ContainingTree = ContainingTree, ContainingPage = ContainingPage };

			// Each index is read before the matching Add, so the children get positions 0, 1 and
			// 2.
			activeNode.ID = PanelTree.GetNodeID( activeNode, toReturn.Count );
			toReturn.Add( activeNode );
			waitingNode.ID = PanelTree.GetNodeID( waitingNode, toReturn.Count );
			toReturn.Add( waitingNode );
			closedNode.ID = PanelTree.GetNodeID( closedNode, toReturn.Count );
			toReturn.Add( closedNode );

			return toReturn;
		}

		#region IServerSideExpandableTreeNode Members

		public void HandleNodeExpandEvent(object sender, RadTreeNodeEventArgs e)
		{
			// The handler acts only when the expanded node is this one, matched by ID.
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
			 AddNodes( GetChildren );
		}

		#endregion

	}
}
