using BridaNix.Data;

namespace BridaNix.HelperClasses.Tree.AgentChats
{
    /// <summary>
    /// This is an active chat room
    /// </summary>
    public class ChatRoomActiveNode : CountablePanelTreeNodeBase
    {
        private readonly bool isGlobal;
        /// <summary>
        /// This constructor
        /// </summary>
        /// <param name="isGlobal">Indicates if is global</param>
        public ChatRoomActiveNode(bool isGlobal) {
            this.isGlobal = isGlobal;
        }

        #region Tree View Methods

        /// <summary>
        /// This returns the text
        /// </summary>
        public override string Text {
            // A fixed label rather than a resource key.
            get { return GlobalStrings.Active; }
        }

        /// <summary>
        /// This returns the image url path
        /// </summary>
        public override string ImageUrl {
            get { return ImagePath("OpenStatus.gif"); }
        }

        /// <summary>
        /// This gets the context
        /// </summary>
        /// <returns>The NodeContextBase</returns>
        public override NodeContextBase GetContext() {
            // A null ChannelID means the context is not tied to a single room; isGlobal decides
            // which rooms are counted.
            return new AgentChatContext(Text, ChatChannelPageMode.ActiveChatRoom, isGlobal) {ChannelID = null};
        }

        /// <summary>
        /// This gets the count
        /// </summary>
        /// <returns>The count</returns>
        public override int GetCount() {
            // The count comes from a newly built context each time and is not cached by this node.
            return ((AgentChatContext) GetContext()).GetCount();
        }
        #endregion
    }
}
