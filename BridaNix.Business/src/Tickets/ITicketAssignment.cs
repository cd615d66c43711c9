using BridaNix.Data;
namespace BridaNix.Business.Tickets
{
    /// <summary>
    /// Provides support for assigning tickets to agents
    /// </summary>
    internal interface ITicketAssignment
    {
        /// <summary>
        /// Gets the best agent within the specified group
        /// </summary>
        /// <param name="groupId">The id of the group to find the best agent within</param>
        /// <returns>The agent calcualted as the best for the specified group, or null if no agents are available</returns>
        UserEntity GetBestAgent(int groupId);
    }
}
