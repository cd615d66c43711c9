using BridaNix.Data;

namespace BridaNix.HelperClasses.Tree.AgentChats
{
    /// <summary>
    /// Chat rooms that are no longer active; the counterpart of <see cref="ChatRoomActiveNode"/>.
    /// </summary>
    public class ChatRoomInactiveNode : CountablePanelTreeNodeBase
    {
        private readonly bool isGlobal;
        public ChatRoomInactiveNode(bool isGlobal) {
            this.isGlobal = isGlobal;
        }

        public override string Text {
            get { return GlobalStrings.Inactive; }
        }

        public override string ImageUrl {
            get { return ImagePath("ClosedStatus.gif"); }
        }

        public override NodeContextBase GetContext() {
            return new AgentChatContext(Text, ChatChannelPageMode.InactiveChatRoom, isGlobal) {ChannelID = null};
        }

        public override int GetCount() {
            return ((AgentChatContext) GetContext()).GetCount();
        }
    }
}
