/*
 * Implements the chat assignment contract by returning no agent (null) for any group id.
 */
using BridaNix.Data;
using BridaNix.Data.Caching;

namespace BridaNix.HelperClasses.Chat
{
    class ChatAssignmentCherryPicking : IChatAssignment
    {
        public UserEntity GetBestAgent(int groupId)
        {
            return null;
        }
    }
}
