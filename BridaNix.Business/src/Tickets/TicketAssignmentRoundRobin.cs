/*
 * Picks the agent in a group who should get the next ticket by weighing each agent's recent
 * assignments against their ticket weight. GetBestAgent takes the group members that are active
 * for tickets and have a nonzero weight, then drops those at their active-ticket cap. Of the rest,
 * it keeps the ones with the lowest ratio of recent assignments to weight. Among those tied agents
 * it takes the one assigned longest ago and returns the matching cached user, or null when no one
 * qualifies. Each step is also written to a per-day debug log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data.Caching;
using EvbeDex.Common;
using BridaNix.Data;
using System.Globalization;

namespace BridaNix.Business.Tickets
{
    internal class TicketAssignmentRoundRobin : ITicketAssignment
    {
        public const bool ASSIGNMENT_LOGGING = true;

        #region ITicketAssignment Interface
        public UserEntity GetBestAgent(int groupId)
        {
            // The name uses the local date, so each day's assignments go to one log file.
            string logFileName = string.Format("{0:yyyy.MM.dd}-TicketAssignments.log", DateTime.Now);
            string logPath = Path.Combine(GlobalSettings.DynamicSiteInfo.LogDirectory, logFileName);
            TicketAssignmentDebugLog log = new TicketAssignmentDebugLog(logPath);

            StringBuilder output = new StringBuilder();
            UserEntity selectedAgent = null;

            output.AppendFormat(CultureInfo.InvariantCulture, "Attempting Round Robin assignment to Group {0} ({1})\r\nAvailable:\r\n", GroupCache.Get(groupId).GroupName, groupId);

            var agents = GetAvailableUserGroups(groupId);
            foreach (var agent in agents)
            {
                output.AppendFormat(CultureInfo.InvariantCulture, "  {0}: Weight={1} Active={2} MaxTickets={3}\r\n", agent.UserName, agent.TicketWeight, agent.IsActiveForTickets, agent.MaxNewTickets);
            }

            output.Append("Best Candidates:\r\n");
            var candidateAgents = FindAgentCandidates(agents);
            foreach (var agent in candidateAgents)
            {
                output.AppendFormat(CultureInfo.InvariantCulture, "  {0}: Weight={1} Active={2} MaxTickets={3} LastAssigned={4}\r\n", agent.UserName, agent.TicketWeight, agent.IsActiveForTickets, agent.MaxNewTickets, agent.DateLastTicketAssignedUTC);
            }
            // A null last-assignment time becomes DateTime.MinValue, so an agent who has never
            // been assigned sorts ahead of everyone else in the tie.
            var bestCandidate = candidateAgents.OrderBy(p => p.DateLastTicketAssignedUTC.GetValueOrDefault()).FirstOrDefault();
            if (bestCandidate != null)
            {
                output.AppendFormat(CultureInfo.InvariantCulture, "Best Candidate:\r\n  {0}\r\n\r\n", bestCandidate.UserName);
                selectedAgent = UserCache.GetByUserID(bestCandidate.UserID);
            }
            else
            {
                output.Append("Best Candidate:\r\n  None Found\r\n\r\n");
            }

            log.RotateFileIfNeeded();
            log.AppendDebugLog(output.ToString());

            return selectedAgent;
        }
        #endregion



        #region Private Round Robin Related Stuff
        private static List<UserInGroupEntity> GetAvailableUserGroups(int groupID)
        {
            var availableAgents = new List<UserInGroupEntity>();

            var resultUserInGroups = UserInGroupCache.GetByGroupID(groupID);
            foreach (var userInGroup in resultUserInGroups)
            {
                // A member with zero weight, or one not active for tickets, stays out of both the
                // trace and the ratio step.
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
        static List<UserInGroupEntity> FindAgentCandidates(IEnumerable<UserInGroupEntity> inAgents)
        {
            // Calc the ratios of assigned tickets to weighted agents.
            var ticketRatios = CalculateAgentTicketRatios(inAgents);

            // Find the lowest ratio and return the user(s) with the lowest ratio.
            var candidateAgents = new List<UserInGroupEntity>();
            // Starting at double.MaxValue lets the first ratio become the low, and an empty ratio
            // map yields an empty list, so GetBestAgent picks no one.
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
                // Use the most recent tickets, compared against their weight
                var recentTickets = agent.RecentTicketAssignments;
                var maxTickets = GetMaxTicketsAllowedForAgent(agent);
                var count = TicketCountCache.Instance.GetByGroupAndUser(agent.GroupID, agent.UserID);
                var activeTickets = count == null ? 0 : count.ActiveTickets;
                // An agent whose active tickets have reached the cap gets no entry in the map, so
                // they cannot be a candidate. Example: weights 2 and 1 with 4 and 1 recent
                // assignments give ratios 2.0 and 1.0, so the second agent wins. The weight test
                // also keeps negative weights out of the division, even though they pass the
                // availability filter.
                if (activeTickets < maxTickets && agent.TicketWeight > 0)
                {
                    ticketRatios[agent] = ((double)recentTickets) / ((double)agent.TicketWeight);
                }
            }
            return ticketRatios;
        }

        private static int GetMaxTicketsAllowedForAgent(UserInGroupEntity uig)
        {
            const int MAX_VALUE = int.MaxValue;
            // A MaxNewTickets of 0 means no cap, because int.MaxValue is above any realistic
            // active count. With a cap of 5 and 5 active tickets, the agent is skipped.
            return uig.MaxNewTickets != 0 ? uig.MaxNewTickets : MAX_VALUE;
        }
        #endregion
    }
}
