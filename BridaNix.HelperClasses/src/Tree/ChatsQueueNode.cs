/*
 * A tree node for chats waiting in the queue; its context asks for active chats assigned to the
 * queue placeholder agent, with IsGlobal copied in.
 */
namespace BridaNix.HelperClasses.Tree
{
    public class ChatsQueueNode : CountablePanelTreeNodeBase
    {
        public ChatsQueueNode()
        {
            // The node defaults to non-global; callers may set IsGlobal after construction, since
            // it is read each time a context is built.
            IsGlobal = false;
        }

        public bool IsGlobal { get; set; }

        public override NodeContextBase GetContext()
        {
            return new ChatNodeContext(Text, false)
            {
                Queue = true,
                AgentID = Data.UserEntity.User_Queue,
                ChatStatus = ChatStatus.Active,
                Global = IsGlobal
            };
        }

        public override int GetCount()
        {
            return ((ChatNodeContext)GetContext()).GetCount();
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
