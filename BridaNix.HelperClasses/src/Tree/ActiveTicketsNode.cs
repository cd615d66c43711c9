/*
 * A tree node for active tickets that builds a ticket query context from its parent node's context
 * plus its own level and id, and counts tickets through that context. GetContext starts from an
 * active-status context and copies the parent's ticket context when there is one. It then sets the
 * global flag and the single filter that the level selects.
 */
using System;
using BridaNix.Data;
using BridaNix.HelperClasses.Panel;

namespace BridaNix.HelperClasses.Tree
{
    public class ActiveTicketsNode : CountablePanelTreeNodeBase
    {
        private readonly TicketLevel level;
        private readonly bool isGlobal;
        private readonly int id;

        public ActiveTicketsNode(TicketLevel level, bool isGlobal, int id)
        {
            this.level = level;
            this.id = id;
            this.isGlobal = isGlobal;
        }

        public override NodeContextBase GetContext()
        {
            var context = new TicketNodeContext(Text, false, ID)
            {
                TicketStatus = TicketStatus.Active,
            };

            //// Incorporate parent context
            if (Parent is CountablePanelTreeNodeBase parentNode)
            {
                var parentCtx = parentNode.GetContext();
                if (parentCtx is TicketNodeContext parentTicketCtx)
                {
                    context.CopyFrom(parentTicketCtx);
                }
            }

            // This is set after CopyFrom so that this node's own global flag replaces any value
            // copied from the parent.
            context.Global = isGlobal;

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

                // A queue node filters on the queue placeholder agent instead of its id, so the id
                // is not used at this level.
                case TicketLevel.Queue:
                    context.Queue = true;
                    context.AgentID = UserEntity.User_Queue;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            return context;
        }

        /// <summary>
        /// Counting builds the context again, so each call also rebuilds the parent's context up
        /// the chain.
        /// </summary>
        public override int GetCount()
        {
            return ((TicketNodeContext)GetContext()).GetCount();
        }

        public override string Text
        {
            get { return GetString("@Active"); }
        }

        public override string ImageUrl
        {
            get { return ImagePath("OpenStatus.gif"); }
        }
    }
}
