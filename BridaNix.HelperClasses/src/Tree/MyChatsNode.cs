/*
 * Tree node for one agent's active chats, labelled with a localized string and a chats icon.
 */
namespace BridaNix.HelperClasses.Tree
{
    public class MyChatsNode : CountablePanelTreeNodeBase
    {
        private readonly int agentId;

        public MyChatsNode(int agentId)
        {
            this.agentId = agentId;
        }

        /// <summary>
        /// Filters only by agent and the Active status; no brand or global scope is set.
        /// </summary>
        public override NodeContextBase GetContext()
        {
            return new ChatNodeContext(Text, false)
                       {
                           AgentID = agentId,
                           ChatStatus = ChatStatus.Active,
                       };
        }

        /// <summary>
        /// Builds a new context on each call and returns that context's count.
        /// </summary>
        public override int GetCount()
        {
            return ((ChatNodeContext) GetContext()).GetCount();
        }

        public override string Text
        {
            get { return GetString("@MyChats"); }
        }
        public override string ImageUrl
        {
            get { return ImagePath("MyChats.gif"); }
        }
    }
}
