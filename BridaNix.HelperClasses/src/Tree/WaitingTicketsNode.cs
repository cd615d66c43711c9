/*
 * Represents waiting tickets at one level of the ticket tree. Its context merges in the parent's
 * ticket context, sets the global flag and stores the id in the field that matches the level, and
 * its count comes from that context.
 */
#region

using System;
using BridaNix.HelperClasses.Panel;
using BridaNix.MRS.HelperClasses;

#endregion

namespace BridaNix.HelperClasses.Tree
{
	public class WaitingTicketsNode: CountablePanelTreeNodeBase
	{
		private readonly TicketLevel level;
		private readonly int id;
		private readonly bool isGlobal;

		public WaitingTicketsNode(TicketLevel level, bool isGlobal, int id)
		{
			this.level = level;
			this.id = id;
			this.isGlobal = isGlobal;
		}

		public override NodeContextBase GetContext()
		{
			TicketNodeContext context = new TicketNodeContext(Text, false, ID) { TicketStatus = TicketStatus.Waiting };
			CountablePanelTreeNodeBase parent = Parent as CountablePanelTreeNodeBase;
			if (parent != null)
			{
				NodeContextBase parentContext = parent.GetContext();
				TicketNodeContext ticketParentContext = parentContext as TicketNodeContext;
				if(ticketParentContext != null)
				context.CopyFrom(ticketParentContext);
			}

			// This is assigned after copying from the parent, so this node's flag is the value
			// left in the context.
			context.Global = isGlobal;

			// For example, Department with id 7 sets DepartmentID to 7. Root ignores the id, Queue
			// only sets the flag, and an unlisted level throws.
			switch (level)
			{
				case TicketLevel.Root:
					break;
				case TicketLevel.Brand:
					context.BrandID = id;
					break;
				case TicketLevel.Department:
					context.DepartmentID = id;
					break;
				case TicketLevel.Group:
					context.GroupID = id;
					break;
				case TicketLevel.Agent:
					context.AgentID = id;
					break;
				case TicketLevel.Queue:
					context.Queue = true;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			return context;
		}

		public override int GetCount()
		{
			// Each call builds a new context, so the parent's context is rebuilt for every count.
			return ((TicketNodeContext)GetContext()).GetCount();
		}

		public override string Text
		{
			get { return GetString("@Waiting"); }
		}

		public override string ImageUrl
		{
			get { return ImagePath("WaitingStatus.gif"); }
		}
	}
}
