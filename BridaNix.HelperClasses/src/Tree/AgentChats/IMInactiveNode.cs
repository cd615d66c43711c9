/*
 * A tree node labelled with the translated "Inactive" text and a closed-status icon. Its context
 * selects inactive IM chats with no channel, using the node's global flag. GetCount builds a fresh
 * context on each call and returns that context's count.
 */
using EvbeDex.Web;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Translation;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Tree.AgentChats
{
    /// <summary>
    /// A chat node that shows inactive IM chats
    /// </summary>
    public class IMInactiveNode : CountablePanelTreeNodeBase
    {
        private readonly bool isGlobal;

        public IMInactiveNode(bool isGlobal)
        {
            this.isGlobal = isGlobal;
        }

        public override string Text
        {
            get { return GlobalStrings.Inactive; }
        }

        public override string ImageUrl
        {
            get { return ImagePath("ClosedStatus.gif"); }
        }

        public override NodeContextBase GetContext()
        {
            return new AgentChatContext(this.Text, ChatChannelPageMode.InactiveIM, this.isGlobal) { ChannelID = null };
        }

        public override int GetCount()
        {
            return ((AgentChatContext)GetContext()).GetCount();
        }
    }
}
