using BridaNix.Data;

namespace BridaNix.HelperClasses.Chat
{
    /// <summary>
    /// Set of functions to assign chat channels
    /// </summary>
    interface IChatAssignment
    {
        /// <summary>
        /// Gets the agent who is most likely to be able to handle a chat for this department
        /// </summary>
        /// <param name="groupId">Group Id</param>
        /// <returns>The agent user who has the least active chats in the specified department</returns>
        UserEntity GetBestAgent(int groupId);
    } // IChatAssignment
}
