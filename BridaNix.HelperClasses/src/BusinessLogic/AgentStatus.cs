using BridaNix.Data.Caching;

namespace BridaNix.HelperClasses.BusinessLogic
{
    /// <summary>
    /// Class for tracking active and inactive counts for an agent
    /// </summary>
    public class AgentStatus
    {
        #region Member Variables

        /// <summary>
        /// Account with active status
        /// </summary>
        public int ActiveCount;

        /// <summary>
        /// Account with inactive status
        /// </summary>
        public int InactiveCount;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public AgentStatus()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="activeCount">Active count</param>
        /// <param name="inactiveCount">Inactive count</param>
        public AgentStatus(int activeCount, int inactiveCount)
        {
            ActiveCount = activeCount;
            InactiveCount = inactiveCount;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the total number of agents
        /// </summary>
        public int Total
        {
            // Counts groups, not agents, when built by the static helpers below.
            get { return ActiveCount + InactiveCount; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Overrides the default ToString
        /// </summary>
        public override string ToString()
        {
            // Shows as "active/total". Example: 2 active and 1 inactive gives "2/3".
            return string.Format("{0}/{1}", ActiveCount, Total);
        }

        /// <summary>
        /// Gets the active/inactive status for ticket assignment based on the groups the agent is in
        /// </summary>
        /// <param name="userID">UserID of agent</param>
        public static AgentStatus GetTicketStatusByUser(int userID)
        {
            // An agent in no groups yields 0/0.
            AgentStatus status = new AgentStatus();

            foreach (var userInGroup in UserInGroupCache.GetByUserID(userID))
            {
                if (userInGroup.IsActiveForTickets)
                    status.ActiveCount++;
                else
                    status.InactiveCount++;
            }

            return status;
        }

        /// <summary>
        /// Gets the active/inactive status for chat assignment based on the groups the agent is in
        /// </summary>
        /// <param name="userID">UserID of agent</param>
        public static AgentStatus GetChatStatusByUser(int userID)
        {
            // Only groups whose department exists, has chat enabled and is not deleted are
            // counted. Other groups are in neither count.
            AgentStatus status = new AgentStatus();

            foreach (var userInGroup in UserInGroupCache.GetByUserID(userID))
            {
                // DepartmentCache may return null for a group with no department, so it is checked
                // before use.
                var department = DepartmentCache.GetByGroup(userInGroup.GroupID);
                if (department != null && department.ChatEnabled && !department.IsDeleted)
                {
                    if (userInGroup.IsActiveForChats)
                        status.ActiveCount++;
                    else
                        status.InactiveCount++;
                }
            }

            return status;
        }

        #endregion
    }
}
