using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Panel;

namespace BridaNix.HelperClasses.Tree
{
    /// <summary>
    /// Active tickets that wait in the queue, unassigned to any agent.
    /// </summary>
    public class TicketsQueueNode : CountablePanelTreeNodeBase
    {
        private readonly TicketCountCache cacheProvider;

        public TicketsQueueNode(TicketCountCache cacheProvider)
        {
            this.cacheProvider = cacheProvider;
        }

        public override NodeContextBase GetContext()
        {
            return new TicketNodeContext(Text, null, null, null, UserEntity.User_Queue, TicketStatus.Active, false, ID)
            {
                Queue = true,
                Global = true
            };
        }

        public override int GetCount()
        {
            TicketCountValues values;
            return cacheProvider.GetCountsForUsers().TryGetValue(UserEntity.User_Queue, out values) ? values.Active : 0;
        }

        public override string Text
        {
            get { return GetString("@Queue"); }
        }

        public override string ImageUrl
        {
            get { return ImagePath("TicketsInQueue.gif"); }
        }
    }
}
