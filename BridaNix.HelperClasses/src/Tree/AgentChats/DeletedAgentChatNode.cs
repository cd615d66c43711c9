/*
 * Tree node for one of two groupings of deleted agent chats, picked by the enum value given to the
 * constructor. That one stored value decides both the label the node shows and the page mode of
 * the context it opens, while the icon is the same for every grouping.
 */
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses.Tree.AgentChats
{
    /// <summary>
    /// Agent Chat node for deleted chat rooms or instant messages
    /// </summary>
    public class DeletedAgentChatNode : PanelTreeNode, INavigableTreeNode
    {
        private readonly DeletedAgentChatType deleteType;


        /// <summary>
        /// Instantiates a new instance of the class
        /// </summary>
        /// <param name="deleteType"></param>
        public DeletedAgentChatNode(DeletedAgentChatType deleteType)
        {
            this.deleteType = deleteType;
        }

        public override string Text
        {
            get
            {
                switch (deleteType)
                {
                    case DeletedAgentChatType.ChatRooms:
                        return GlobalStrings.DeletedChatRooms;
                    case DeletedAgentChatType.InstantMessages:
                        return GlobalStrings.DeletedInstantMessages;
                    default:
                        // Any enum value other than the two listed gives an empty label.
                        return string.Empty;
                }
            }
        }

        public override string ImageUrl
        {
            get { return ImagePath("delete.gif"); }
        }

        public NodeContextBase GetContext()
        {
            // ChatRooms maps to the DeletedChatRoom mode and every other value maps to DeletedIMs;
            // the context title reuses Text, so an unlisted value also gets an empty title.
            return new AgentChatContext(Text, deleteType == DeletedAgentChatType.ChatRooms ? ChatChannelPageMode.DeletedChatRoom : ChatChannelPageMode.DeletedIMs, true) { ChannelID = null };
        }
    }
}
