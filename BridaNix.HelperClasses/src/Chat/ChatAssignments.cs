using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using BridaNix.Business;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Enums;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses.Chat
{

    public static class ChatAssignments
    {

        /// <summary>
        /// Gets the best agent for chat assignment
        /// </summary>
        /// <param name="groupId">Group to assign chat</param>
        /// <returns>The user who meets the chat assignment criteria</returns>
        public static UserEntity GetBestAgent(int groupId)
        {
            ChatDistributionMethods method = GlobalSettings.Settings.DB_ChatDistributionMethod;
            IChatAssignment assigner;
            switch (method)
            {
                case ChatDistributionMethods.RoundRobin:
                    assigner = new ChatAssignmentRoundRobin();
                    break;
                case ChatDistributionMethods.CherryPicking:
                    assigner = new ChatAssignmentCherryPicking();
                    break;
                default:
                    assigner = new ChatAssignmentRoundRobin();
                    break;
            }
            return assigner.GetBestAgent(groupId);
        }

        /// <summary>
        /// Gets the list of available users in the specified group with the specified sorting
        /// </summary>
        /// <param name="groupIDs">Group to use as filter for available users</param>
        /// <returns>A list of users who are considered available and in the group</returns>
        public static List<UserInGroupEntity> GetAvailableUserGroups(params int[] groupIDs)
        {
            List<UserInGroupEntity> availUsers = new List<UserInGroupEntity>();

            if (!GlobalSettings.Settings.IsInBusinessHours(DateTime.UtcNow))
            {
                return availUsers;
            }

            Dictionary<int, bool> afkStats = Data.Caching.AFKStatusCache.GetAFKStatuses();
            foreach (UserInGroupEntity uig in UserInGroupCache.GetAll())
            {
                // Only use groups for live chat
                DepartmentEntity uigDepartment = DepartmentCache.GetByGroup(uig.GroupID);
                if (uigDepartment != null && uigDepartment.ChatEnabled && !uigDepartment.IsDeleted && afkStats.GetValueOrDefault(uig.UserID) == false && uig.ChatWeight != 0 && uig.IsActiveForChats)
                {
                    bool useUser = false;
                    if (groupIDs == null || groupIDs.Length == 0)
                    {
                        useUser = true;
                    }
                    else
                    {
                        foreach (int groupId in groupIDs)
                        {
                            if (groupId == uig.GroupID)
                            {
                                useUser = true;
                            }
                        }
                    }
                    if (useUser)
                        availUsers.Add(uig);
                }
            }
            return availUsers;
        }

        /// <summary>
        /// Gets the count of agents who are available for chat assignment in the specified group
        /// </summary>
        /// <param name="groupId">Group to filter for chat availability</param>
        /// <returns>The count of agents</returns>
        public static int GetAvailableAgentCount(int groupId)
        {
            List<UserInGroupEntity> userList = GetAvailableUserGroups(groupId);

            return userList.Count;
        }

        /// <summary>
        /// Gets the count of agents who are available for chat assignment
        /// </summary>
        /// <returns>The count of agents</returns>
        public static int GetAvailableAgentCount()
        {
            List<UserInGroupEntity> userList = GetAvailableUserGroups();

            return userList.Count;
        }

        /// <summary>
        /// Gets the count of agents who are available for chat assignment for the specified ChatImageConfigId
        /// </summary>
        /// <returns>The count of agents</returns>
        public static int GetAvailableAgentCountForChatImageConfig(int ChatImageConfigID, BrandEntity currentBrand)
        {
            List<int> groupIDs = new List<int>();

            if (ChatImageConfigID == 0)
            {
                foreach (DepartmentEntity department in DepartmentCache.GetAll())
                {
                    if (!department.IsDeleted && !department.IsInternal && department.BrandID == currentBrand.BrandID)
                    {
                        foreach (GroupEntity g in GroupCache.GetByDepartment(department.DepartmentID))
                        {
                            if (!g.IsDeleted && !g.IsInternal && g.IsFrontLine)
                            {
                                groupIDs.Add(g.GroupID);
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (DepartmentInChatImageConfigEntity dci in DepartmentInChatImageConfigCache.GetByChatImageConfigID(ChatImageConfigID))
                {
                    DepartmentEntity department = DepartmentCache.Get(dci.DepartmentID);
                    if (!department.IsDeleted && !department.IsInternal)
                    {
                        foreach (GroupEntity g in GroupCache.GetByDepartment(department.DepartmentID))
                        {
                            if (!g.IsDeleted && !g.IsInternal && g.IsFrontLine)
                            {
                                groupIDs.Add(g.GroupID);
                            }
                        }
                    }
                }
            }
            if (groupIDs.Count == 0)
            {
                return 0;
            }
            return GetAvailableUserGroups(groupIDs.ToArray()).Count;
        }
    }

}
