/*
 * Deleted agent chats split into chat rooms (0) and instant messages (1).
 */
namespace BridaNix.HelperClasses.Tree.AgentChats
{
    public enum DeletedAgentChatType
    {
        ChatRooms = 0,
        InstantMessages = 1
    }
}
