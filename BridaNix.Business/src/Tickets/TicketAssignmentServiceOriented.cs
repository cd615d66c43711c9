/*
 * Picks the agent in a group with the lightest current load relative to their ticket weight. It
 * keeps members that are active for tickets with a nonzero weight and skips any at their
 * active-ticket cap. It scores the rest as active tickets divided by weight and keeps the lowest
 * score, and ties go to whoever was assigned longest ago. The result is the cached user for that
 * member, or null when no one qualifies.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Text;
using BridaNix.Data.Caching;
using BridaNix.Data;

namespace BridaNix.Business.Tickets
{
    internal class TicketAssignmentServiceOriented : ITicketAssignment
    {
        #region ITicketAssignment interface
        public UserEntity GetBestAgent(int groupId)
        {
            StringBuilder log = new StringBuilder();

            UserEntity selectedAgent = null;
            List<UserInGroupEntity> agents = GetAvailableUserGroups(groupId);

            log.AppendFormat("Attempting Service-Oriented assignment to Group {0} ({1})\r\nAvailable:\r\n", GroupCache.Get(groupId).GroupName, groupId);
            foreach (var agent in agents)
            {
                log.AppendFormat("  {0}: Weight={1} Active={2} MaxTickets={3}\r\n", agent.UserName, agent.TicketWeight, agent.IsActiveForTickets, agent.MaxNewTickets);
            }

            var candidateAgents = FindAgentCandidates(agents);
            log.AppendFormat("Best Candidates:\r\n");
            foreach (var agent in candidateAgents)
            {
                log.AppendFormat("  {0}: Weight={1} Active={2} MaxTickets={3} LastAssigned={4}\r\n", agent.UserName, agent.TicketWeight, agent.IsActiveForTickets, agent.MaxNewTickets, agent.DateLastTicketAssignedUTC);
            }

            // Missing last-assignment times count as DateTime.MinValue, so agents who have never
            // been assigned win a tie.
            var bestCandidate = candidateAgents.OrderBy(p => p.DateLastTicketAssignedUTC.GetValueOrDefault()).FirstOrDefault();
            if (bestCandidate != null)
            {
                log.AppendFormat("Best Candidate:\r\n  {0}\r\n\r\n", bestCandidate.UserName);
                selectedAgent = UserCache.GetByUserID(bestCandidate.UserID);
            }
            else
            {
                log.AppendFormat("Best Candidate:\r\n  None Found\r\n\r\n");
            }

            return selectedAgent;
        }
        #endregion

        #region Private Service Oriented Routing
        static List<UserInGroupEntity> GetAvailableUserGroups(int groupID)
        {
            var availableAgents = new List<UserInGroupEntity>();

            var resultUserInGroups = UserInGroupCache.GetByGroupID(groupID);
            foreach (var userInGroup in resultUserInGroups)
            {
                // Members that are inactive for tickets or carry zero weight are not considered
                // and are not listed in the trace.
                if (userInGroup.TicketWeight != 0 && userInGroup.IsActiveForTickets)
                {
                    availableAgents.Add(userInGroup);
                }
            }

            return availableAgents;
        }


        /// <summary>
        /// Calculates candidates.  Returns user groups of those who has assigned the least overall work.
        /// </summary>
        List<UserInGroupEntity> FindAgentCandidates(IEnumerable<UserInGroupEntity> inAgents)
        {
            // Calc the ratios of assigned tickets to weighted agents.
            var ticketRatios = CalculateAgentTicketRatios(inAgents);

            // Find the lowest ratio and return the user(s) with the lowest ratio.
            var candidateAgents = new List<UserInGroupEntity>();
            // An empty ratio map leaves this list empty, which makes GetBestAgent return null.
            double lowestTicketRatio = double.MaxValue;

            foreach (var agent in ticketRatios)
            {
                if (agent.Value < lowestTicketRatio)
                {
                    lowestTicketRatio = agent.Value;
                    candidateAgents.Clear();
                    candidateAgents.Add(agent.Key);
                }
                else if (agent.Value == lowestTicketRatio)
                {
                    candidateAgents.Add(agent.Key);
                }
            }

            return candidateAgents;
        }

        static Dictionary<UserInGroupEntity, double> CalculateAgentTicketRatios(IEnumerable<UserInGroupEntity> inAgents)
        {
            var ticketRatios = new Dictionary<UserInGroupEntity, double>();
            foreach (var agent in inAgents)
            {
                var maxTickets = GetMaxTicketsAllowedForAgent(agent);
                // A member with no cached ticket count is treated as having zero active tickets.
                var count = TicketCountCache.Instance.GetByGroupAndUser(agent.GroupID, agent.UserID);
                var activeTickets = count == null ? 0 : count.ActiveTickets;
                // Example: 3 active tickets on weight 3 scores 1.0 and 1 active ticket on weight 2
                // scores 0.5, so the second agent is picked. An agent with MaxNewTickets 4 and 4
                // active tickets gets no entry at all. The weight check also keeps negative
                // weights out of the division.
                if (activeTickets < maxTickets && agent.TicketWeight > 0)
                {
                    ticketRatios[agent] = ((double)activeTickets) / ((double)agent.TicketWeight);
                }
            }
            return ticketRatios;
        }

        private static int GetMaxTicketsAllowedForAgent(UserInGroupEntity uig)
        {
            const int MAX_VALUE = int.MaxValue;
            // A MaxNewTickets of 0 means no cap, so int.MaxValue is returned and the cap test
            // passes for any smaller active count.
            return uig.MaxNewTickets != 0 ? uig.MaxNewTickets : MAX_VALUE;
        }
        #endregion
    }
}
