
/*
 * Records who made a chat entry request: the IP constructor marks a client and leaves agentId at
 * zero, while the agent constructor marks an agent and leaves customerIp empty.
 */
namespace BridaNix.HelperClasses.Chat
{
    public class ChatEntryRequester
    {
        public int agentId = 0;
        public string customerIp = "";
        public ChatEntryUserType requesterType = ChatEntryUserType.Agent;

        public ChatEntryRequester(string customerIpIn)
        {
            requesterType = ChatEntryUserType.Client;
            customerIp = customerIpIn;
        }

        public ChatEntryRequester(int agentIdIn)
        {
            requesterType = ChatEntryUserType.Agent;
            agentId = agentIdIn;
        }
    }
}
