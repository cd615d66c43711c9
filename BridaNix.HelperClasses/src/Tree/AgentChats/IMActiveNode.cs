/*
 * A tree node for active agent instant-message chats; it builds a chat context in active-IM mode
 * with no channel set and counts through it.
 */
using BridaNix.Data;

namespace BridaNix.HelperClasses.Tree.AgentChats
{
    public class IMActiveNode : CountablePanelTreeNodeBase
    {
        private readonly bool isGlobal;

        public IMActiveNode(bool isGlobal)
        {
            this.isGlobal = isGlobal;
        }

        public override string Text
        {
            get { return GlobalStrings.Active; }
        }

        public override string ImageUrl
        {
            get { return ImagePath("OpenStatus.gif"); }
        }

        public override NodeContextBase GetContext()
        {
            var context = new AgentChatContext(Text, ChatChannelPageMode.ActiveIM, isGlobal)
            {
                ChannelID = null
            };

            return context;
        }

        /// <summary>
        /// Each count builds a new context from the current Text and the global flag fixed at
        /// construction.
        /// </summary>
        public override int GetCount()
        {
            return ((AgentChatContext)GetContext()).GetCount();
        }
    }
}
