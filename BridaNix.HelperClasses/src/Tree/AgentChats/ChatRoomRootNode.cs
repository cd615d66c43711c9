using EvbeDex.Web;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Tree.AgentChats
{
    /// <summary>
    /// Provides a node tree root for the chat rooms
    /// </summary>
    public class ChatRoomRootNode : PanelTreeNode, ISecurableTreeNode, INavigableTreeNode
    {
        /// <summary>
        /// Held for the node's lifetime and passed into every context it builds, so the same root
        /// class can serve both global and non-global chat views.
        /// </summary>
        private readonly bool isGlobal;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ChatRoomRootNode"/> class
        /// </summary>
        /// <param name="isGlobal">Is Node for Global Chat</param>
        public ChatRoomRootNode(bool isGlobal)
        {
            this.isGlobal = isGlobal;
        }

        #endregion

        #region Properties

        #region ISecurableTreeNode members

        /// <summary>
        /// Gets the roles allowed to view this node
        /// </summary>
        public TreeNodeRoles[] Roles { get; set; }

        #endregion

        #region PanelTreeNode Members

        /// <summary>
        /// Gets the URL of the image to display for this node
        /// </summary>
        public override string ImageUrl { get { return ImagePath("ChatsInQueue.gif"); } }

        /// <summary>
        /// Gets the display text for the node
        /// </summary>
        public override string Text { get { return GetString("@ByChatRoom"); } }

        #endregion

        #endregion

        /// <summary>
        /// Gets the context for this node and any child nodes
        /// </summary>
        /// <returns>The context for this node and child nodes</returns>
        public NodeContextBase GetContext()
        {
            // Text is the localized display label, so the context title always matches what the
            // tree shows for this node.
            return new AgentChatContext(Text, ChatChannelPageMode.ActiveChatRoom, isGlobal);
        }
    }
}
