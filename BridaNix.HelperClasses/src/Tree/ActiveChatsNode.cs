/*
 * Provides the tree node for active chats, turning its place in the chat tree into a
 * ChatNodeContext filter. GetContext creates a context with Active status and the node's text,
 * copies the parent node's chat context into it when the parent yields one, then applies this
 * node's global flag and narrows the filter by level using the division id. GetCount rebuilds that
 * context on every call and returns the context's own count.
 */
using System;
using BridaNix.Data;
using BridaNix.HelperClasses.Panel;

namespace BridaNix.HelperClasses.Tree
{
    /// <summary>
    /// Active Chats Node
    /// </summary>
    public class ActiveChatsNode : CountablePanelTreeNodeBase
    {
        /// <summary>
        /// Selects which context field divisionId fills in GetContext; Root adds no id, and Queue
        /// sets the queue user in place of divisionId.
        /// </summary>
        private readonly ChatLevel chatLevel;
        private readonly bool isGlobal;
        private readonly int divisionId;

        /// <summary>
        /// Gets the context represented by this tree node
        /// </summary>
        /// <returns>The context</returns>
        public override NodeContextBase GetContext()
        {
            // New context
            ChatNodeContext context = new ChatNodeContext(Text, false) { ChatStatus = ChatStatus.Active };

            // Passed in status becomes the parent
            CountablePanelTreeNodeBase parentNode = Parent as CountablePanelTreeNodeBase;
            if (parentNode != null)
            {
                NodeContextBase nodeContextBase = parentNode.GetContext();
                ChatNodeContext nodeContext = nodeContextBase as ChatNodeContext;
                if (nodeContext != null)
                {
                    // copy the parent
                    context.CopyFrom(nodeContext);
                }
            }

            // Assigned after the parent copy, so this node's flag is the final value whatever the
            // parent context carried.
            context.Global = isGlobal;

            switch (chatLevel)
            {
                case ChatLevel.Root:
                    break;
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
                    context.AgentID = divisionId;
                    break;
                case ChatLevel.Queue:
                    context.Queue = true;
                    context.AgentID = UserEntity.User_Queue;
                    break;
                default:
                    // A ChatLevel with no case here, such as an out-of-range cast value, throws
                    // instead of yielding a context.
                    throw new ArgumentOutOfRangeException();
            }

            return context;
        }

        public override int GetCount()
        {
            return ((ChatNodeContext)GetContext()).GetCount();
        }

        /// <summary>
        /// Gets the text for this node
        /// </summary>
        public override string Text
        {
            get { return GetString("@Active"); }
        }

        /// <summary>
        /// Gets the icon for this node
        /// </summary>
        public override string ImageUrl
        {
            get { return ImagePath("OpenStatus.gif"); }
        }

        public ActiveChatsNode(ChatLevel chatLevel, bool isGlobal, int divisionId)
        {
            this.chatLevel = chatLevel;
            this.divisionId = divisionId;

            this.isGlobal = isGlobal;
        }
    }
}
