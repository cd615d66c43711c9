/*
 * Eight chat page modes numbered 1 to 8, covering chat rooms and IMs, with NA last.
 */
namespace BridaNix.HelperClasses.Tree.AgentChats
{
    public enum ChatChannelPageMode
    {
        OpenChatRoom = 1,
        ActiveChatRoom = 2,
        InactiveChatRoom = 3,
        DeletedChatRoom = 4,
        DeletedIMs = 5,
        ActiveIM = 6,
        InactiveIM = 7,
        NA = 8
    }
}
