using BridaNix.Data.HelperClasses;

namespace BridaNix.Data.Enums
{
    /// <summary>
    /// Methods of distributing incoming chats among agents.
    /// </summary>
    public enum ChatDistributionMethods
    {
        /// <summary>
        /// Chats are spread evenly between all agents in the rotation.
        /// </summary>
        RoundRobin,
        /// <summary>
        /// Chats are sent to a single agent, who is the first in the rotation.
        /// </summary>
        CherryPicking,
    }
}
