/*
 * Countable tree node for global chats: its context asks for active chats flagged global, and
 * GetCount builds a fresh context on every call to take its count.
 */
namespace BridaNix.HelperClasses.Tree
{
    public class GlobalChatsNode : CountablePanelTreeNodeBase
    {
        public override NodeContextBase GetContext()
        {
            return new ChatNodeContext(Text, false)
            {
                Global = true,
                ChatStatus = ChatStatus.Active
            };
        }

        public override int GetCount()
        {
            return ((ChatNodeContext)GetContext()).GetCount();
        }

        public override string Text
        {
            get { return GetString("@GlobalChats"); }
        }

        public override string ImageUrl
        {
            get { return ImagePath("GlobalChats.gif"); }
        }
    }
}
