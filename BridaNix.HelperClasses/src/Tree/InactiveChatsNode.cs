/*
 * Builds a tree node for inactive chats. Its context starts with inactive status and then takes on
 * the parent's chat context when the parent is navigable and returns one.
 */
#region

using BridaNix.HelperClasses.Panel;

#endregion

namespace BridaNix.HelperClasses.Tree
{
	public class InactiveChatsNode : PanelTreeNode, INavigableTreeNode
	{
		public NodeContextBase GetContext()
		{
			ChatNodeContext context = new ChatNodeContext(Text, false) { ChatStatus = ChatStatus.Inactive };
			INavigableTreeNode parent = Parent as INavigableTreeNode;
			if (parent != null)
			{
				NodeContextBase parentContext = parent.GetContext();
				ChatNodeContext chatParentContext = parentContext as ChatNodeContext;
				// A parent context that is not a ChatNodeContext is ignored, which leaves only the
				// inactive status and text.
				if(chatParentContext != null)
				context.CopyFrom(chatParentContext);
			}

			return context;
		}

		#region Overrides of PanelTreeNode

		public override string ImageUrl
		{
			get { return ImagePath("ClosedStatus.gif"); }
		}

		public override string Text
		{
			get { return GetString("@Inactive"); }
		}

		#endregion
	}
}
