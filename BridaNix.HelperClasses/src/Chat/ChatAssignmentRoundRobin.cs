using System.Collections.Generic;
using System.Linq;
using BridaNix.Data;
using BridaNix.Data.Caching;

namespace BridaNix.HelperClasses.Chat
{
    /// <summary>
    /// Round-robin assignment: among available agents in a group, picks one with spare chat
    /// capacity and whose last chat ended longest ago.
    /// </summary>
    class ChatAssignmentRoundRobin : IChatAssignment
    {
        public UserEntity GetBestAgent(int groupId)
        {
            UserEntity agent = null;
            List<UserInGroupEntity> agentGroups = ChatAssignments.GetAvailableUserGroups(new[] { groupId });
            // Only agents tied at the lowest load ratio are ranked. Among them the agent whose last
            // chat ended longest ago (ChatManager records it at chat end) wins, and OrderBy keeps
            // input order on a tie.
            UserInGroupEntity nextAgent = FindAgentCandidates(agentGroups).OrderBy(p => UserSettingsCache.GetLongSetting(p.UserID, UserSettingEntity.Keys.LastChatEnded)).FirstOrDefault();

            // No candidate means every agent is at or over capacity, or none is available, so null
            // is returned.
            if (nextAgent != null)
            {
                agent = UserCache.GetByUserID(nextAgent.UserID);
            }

            return agent;
        }

        /// <summary>
        /// Returns every agent sharing the lowest active-chats-to-max ratio. Empty when all are
        /// full.
        /// </summary>
        private static List<UserInGroupEntity> FindAgentCandidates(IEnumerable<UserInGroupEntity> inAgents)
        {
            Dictionary<UserInGroupEntity, double> agentRatio = CalculateAgentChatRatios(inAgents);

            List<UserInGroupEntity> lowAgents = new List<UserInGroupEntity>();

            // Starting at 1 means an agent at full capacity (ratio 1) only enters through the
            // equality branch, and the check below then drops it.
            double minRatio = 1;

            foreach (KeyValuePair<UserInGroupEntity, double> pair in agentRatio)
            {
                if (pair.Value < minRatio)
                {
                    minRatio = pair.Value;
                    lowAgents.Clear();
                    lowAgents.Add(pair.Key);
                }
                else if (pair.Value == minRatio)
                {
                    lowAgents.Add(pair.Key);
                }
            }

            // A minimum of 1 or more means even the least-loaded agent has no free slot. Example:
            // 3 chats with max 3 gives a ratio of 1.
            if (minRatio >= 1)
                lowAgents.Clear(); // all are full

            return lowAgents;
        }

        /// <summary>
        /// Maps each agent to active chats divided by max chats. Example: 1 active chat with max 4
        /// gives 0.25.
        /// </summary>
        private static Dictionary<UserInGroupEntity, double> CalculateAgentChatRatios(IEnumerable<UserInGroupEntity> inAgents)
        {
            Dictionary<UserInGroupEntity, double> dict = new Dictionary<UserInGroupEntity, double>();
            Dictionary<int, int> chatCount = GetAgentChatCountDict();

            foreach (UserInGroupEntity agent in inAgents)
            {
                int count = 0;
                if (chatCount.ContainsKey(agent.UserID))
                {
                    count = chatCount[agent.UserID];
                }

                int max = GetMaxChatsAllowedForAgent(agent.UserID);

                // A max of 0 counts as full (ratio 1) instead of dividing by zero.
                dict[agent] = max == 0 ? 1 : (double)count / max;
            }

            return dict;
        }

        /// <summary>
        /// Counts active chats per assigned agent across all sessions. UserID 0 marks an unassigned
        /// chat and is skipped.
        /// </summary>
        private static Dictionary<int, int> GetAgentChatCountDict()
        {
            Dictionary<int, int> chatCountDict = new Dictionary<int, int>();

            var chats = ChatManager.ChatSessions;
            foreach (ChatSession chat in chats)
            {
                if (chat.IsActive && chat.UserID != 0)
                {
                    if (!chatCountDict.ContainsKey(chat.UserID))
                    {
                        chatCountDict[chat.UserID] = 1;
                    }
                    else
                    {
                        chatCountDict[chat.UserID]++;
                    }
                }
            }

            return chatCountDict;
        }

        private static int GetMaxChatsAllowedForAgent(int userID)
        {
            // Defaults to 1 chat when the agent has no MaxChats setting.
            return UserSettingsCache.GetIntSetting(userID, UserSettingEntity.Keys.MaxChats, 1);
        }
    }
}
