/*
 * Shows one agent as a tree node. Its icon shows whether the agent has an entry in the agent
 * tracking list, and its context opens that agent's chat status with the global flag given to the
 * constructor.
 */
#region

using BridaNix.Data;
using BridaNix.HelperClasses.Tracking;

#endregion

namespace BridaNix.HelperClasses.Tree.AgentChats
{
	public class IMOnlineAgentNode : CountablePanelTreeNodeBase
	{
		private readonly UserEntity user;
		private readonly bool isGlobal;

		public IMOnlineAgentNode(UserEntity user, bool isGlobal)
		{
			this.user = user;
			this.isGlobal = isGlobal;
		}

		#region Overrides of CountablePanelTreeNodeBase

		public override string Text
		{
			get { return user.DisplayName; }
		}

		public override string ImageUrl
		{
			get
			{
				if(user == null)
					return ImagePath("ClosedStatus.gif");

				// The open icon is used when tracking holds an item for this user ID, and the
				// closed icon otherwise.
				bool exists = AgentTrackingItemList.Get(user.UserID) != null;
				if (exists)
					return ImagePath("OpenStatus.gif");
				return ImagePath("ClosedStatus.gif");
			}
		}

		public override int GetCount()
		{
			return 0;
		}

		public override NodeContextBase GetContext()
		{
			return new AgentChatStatusContext(user.UserID, isGlobal);
		}

		#endregion
	}
}
