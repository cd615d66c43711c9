using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.SqlClient;
using BridaNix.Data.Caching;
using BridaNix.Data;


namespace BridaNix.Business.Tickets
{
    /// <summary>
    /// Weighted-workload assignment picks the agent whose share of the group's open tickets is
    /// lowest relative to that agent's share of the logged-in ticket weight.
    /// </summary>
    internal class TicketAssignmentEvreRa2 : ITicketAssignment
    {
        #region Private Variables

        static readonly Random rand = new Random();

        #endregion

        #region ITicketAssignment interface
        public UserEntity GetBestAgent(int groupId)
        {
            List<UserEntity> inAgents = UserEntity.GetActiveByGroup(groupId);

            // Get out early if there are no agents in the group.
            if (inAgents.Count == 0)
                return null;

            // There is only one, no need to get fancy.
            if (inAgents.Count == 1)
                return inAgents[0];

            // From here on, we know that there are at least two agents, and need
            // to select from them.

            List<UserEntity> candidateAgents = new List<UserEntity>(inAgents.Count);
            // Starting at double.MaxValue makes the first agent's ratio always become the current
            // low.
            double lowestAgentRatio = double.MaxValue;

            foreach (var agent in inAgents)
            {
                var agentRatio = GetUserRatio(agent.UserID, groupId);
                // Ties are kept by exact double equality, so agents with identical counts and
                // weights all stay candidates.
                if (agentRatio < lowestAgentRatio)
                {
                    // If we have a new low, clear out anything in the list and set new low.
                    candidateAgents.Clear();
                    candidateAgents.Add(agent);
                    lowestAgentRatio = agentRatio;
                }
                else if (agentRatio == lowestAgentRatio)
                {
                    candidateAgents.Add(agent);
                }
            }

            if (candidateAgents.Count == 0)
                return null;
            if (candidateAgents.Count == 1)
                return candidateAgents[0];

            // Here, there are multiple candidates.  Select the candidate with the earliest presence time.
            DateTime minTime = DateTime.MaxValue;
            UserEntity selectedAgent = null;
            foreach (UserEntity agent in candidateAgents)
            {
                DateTime lastPresenceTime = DateTime.MinValue;

                if (lastPresenceTime < minTime)
                {
                    minTime = lastPresenceTime;
                    selectedAgent = agent;
                }
            }

            // Last check, if no agent was selected, randomly return a candidate. 
            return selectedAgent ?? candidateAgents[rand.Next(candidateAgents.Count)];
        }
        #endregion

        #region BestAgent Helpers

        /// <summary>
        /// Get the ratio of the user's current workload to their workload capacity
        /// </summary>
        /// <param name="userId">User to whose ratio to retrieve</param>
        /// <param name="groupId">Which Group the user's capacity is with regards to</param>
        /// <returns>A ratio of the current load to the user's max load.</returns>
        static double GetUserRatio(int userId, int groupId)
        {
            // The +1 counts the ticket about to be assigned, so an idle agent still gets a nonzero
            // share and weight decides between them. Example: 2 open tickets become 3, out of 10
            // in the group, which is 0.3. A weight of 1 out of 4 is 0.25. The ratio is 0.3 / 0.25
            // = 1.2.
            double userOpenTickets = GetUserOpenTickets(userId, groupId) + 1;
            double totalOpenTickets = GetTotalOpenGroupTickets(groupId);
            double userWeight = GetUserWeight(userId, groupId);
            double totalLoggedInWeight = GetTotalLoggedInGroupWeight(groupId);

            // An agent without weight takes no share of the load, so it never wins.
            if (userWeight == 0)
                return double.PositiveInfinity;
            // With no open tickets or no weight in the group the ratio is 0.0, and the agents tie.
            if (totalOpenTickets != 0 && userWeight != 0 && totalLoggedInWeight != 0)
                return (userOpenTickets / totalOpenTickets) / (userWeight / totalLoggedInWeight);
            else
                return 0.0;
        }

        static int GetUserWeight(int userId, int groupId)
        {
            // The cache result is dereferenced directly, so every active agent is expected to have
            // a membership entry for this group.
            UserInGroupEntity uig = UserInGroupCache.GetByGroupAndUserID(groupId, userId);
            return uig.TicketWeight;
        }

        /// <summary>
        /// Get the count of the user's active group tickets.
        /// </summary>
        /// <param name="userId">The user whose active tickets you wish to count</param>
        /// <param name="groupId">The group within which to count</param>
        /// <returns>The number of active tickets for the user in the given group</returns>
        static int GetUserOpenTickets(int userId, int groupId)
        {
            // Counts only the user's undeleted tickets in this group whose status is both open and
            // active.
            var query = "select count(*) as count from " + TicketEntityBase.TableName + " T inner join " + TicketStatusEntityBase.TableName + " TS on T.TicketStatusID = TS.TicketStatusID where T.UserID = @userid and T.GroupID = @groupid and TS.IsOpen = 1 and TS.IsActive = 1 and T.IsDeleted = 0";
            return DataLayerShortcut.ExecuteScalar(query, new SqlParameter("@userid", userId), new SqlParameter("@groupid", groupId));
        }
        /// <summary>
        /// Get the count of all active tickets in the group
        /// </summary>
        /// <param name="groupId">The group whose active tickets you wish to count</param>
        /// <returns>The count of all active tickets in the group</returns>
        static int GetTotalOpenGroupTickets(int groupId)
        {
            // Unlike the per-user count, this counts only tickets owned by group members who are
            // active for tickets.
            var query = "SELECT COUNT(T.TicketNumber) AS ncount FROM " + TicketEntityBase.TableName + " T inner join " + TicketStatusEntityBase.TableName + " TS on T.TicketStatusID = TS.TicketStatusID INNER JOIN " + UserInGroupEntityBase.TableName + " UinG ON T.UserID = UinG.UserID AND T.GroupID = UinG.GroupID\r\n\t\t\t\tWHERE (TS.IsOpen = 1) AND (TS.IsActive = 1) and (T.IsDeleted = 0) AND (UinG.IsActiveForTickets = 1) AND (T.GroupID = @groupid)";
            return DataLayerShortcut.ExecuteScalar(query, new SqlParameter("@groupid", groupId));
        }
        /// <summary>
        /// Get the sum of the weights of all logged in agents in the group.
        /// </summary>
        /// <param name="groupId">The group within which to sum the logged in agent weights</param>
        /// <returns>The total of the logged in agent weights</returns>
        static int GetTotalLoggedInGroupWeight(int groupId)
        {
            // Weight is summed only over members active for tickets in this group.
            return DataLayerShortcut.ExecuteScalar("select sum(TicketWeight) AS total from " + UserInGroupEntityBase.TableName + " where (IsActiveForTickets = 1) and (GroupID = @groupid)", new SqlParameter("@groupid", groupId));
        }
        #endregion
    }
}
