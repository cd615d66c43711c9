using System;
using System.Collections.Generic;
using System.Linq;

namespace BridaNix.Data.Caching
{
    /// <summary>
    /// Holds every user-in-group row for a short while, so group and user lookups read one list.
    /// Any save or delete of a membership clears it.
    /// </summary>
    public static class UserInGroupCache
    {
        private const string cachekey = "Data.Caching.UserInGroupCache";

        /// <summary>When a membership last changed (the cache was last cleared), in UTC.</summary>
        public static DateTime LastChanged { get; private set; } = DateTime.UtcNow;

        public static void Clear()
        {
            CacheObject.ClearStartingWith(cachekey);
            LastChanged = DateTime.UtcNow;
        }

        public static List<UserInGroupEntity> GetAll()
        {
            var list = CacheObject.Get(cachekey) as List<UserInGroupEntity>;
            if (list == null)
            {
                list = UserInGroupEntity.GetAll();
                CacheObject.Add(cachekey, list, 300);
            }
            // A copy, so callers can't change the cached list.
            return new List<UserInGroupEntity>(list);
        }

        public static List<UserInGroupEntity> GetByGroupID(int groupID)
        {
            return GetAll().FindAll(p => p.GroupID == groupID);
        }

        public static List<UserInGroupEntity> GetByUserID(int userID)
        {
            return GetAll().FindAll(p => p.UserID == userID);
        }

        /// <summary>The user's membership of the group, or null when the user is not in it.</summary>
        public static UserInGroupEntity GetByGroupAndUserID(int groupID, int userID)
        {
            return GetAll().Find(p => p.GroupID == groupID && p.UserID == userID);
        }

        /// <summary>The memberships in which the user is an administrator of the group.</summary>
        public static List<UserInGroupEntity> GetAdminGroupsByUser(int userID)
        {
            return GetAll().FindAll(p => p.UserID == userID && p.IsGroupAdmin);
        }

        /// <summary>An agent's state across the groups they belong to, as the navigation icons show it.</summary>
        public enum ActiveStatuses
        {
            Unknown,
            Offline,
            NotActive,
            ActiveSome,
            Active,
            Away
        }

        /// <summary>
        /// Which memberships count: Global and DateLoggedOut count an agent active in a group for
        /// tickets or chats, ActiveInAll for tickets, FilterInactive for chats and leaves out agents
        /// active in no group. All but ActiveInAll show an agent marked away (AFK) as Away.
        /// </summary>
        public enum ActiveStatusFilterType
        {
            Global,
            ActiveInAll,
            FilterInactive,
            DateLoggedOut
        }

        /// <summary>The status of each agent with a membership, by user ID.</summary>
        public static Dictionary<int, ActiveStatuses> GetActiveStatusIndicators(ActiveStatusFilterType filter)
        {
            var statuses = new Dictionary<int, ActiveStatuses>();
            foreach (var memberships in GetAll().GroupBy(p => p.UserID))
            {
                int total = memberships.Count();
                int active = memberships.Count(p => filter == ActiveStatusFilterType.ActiveInAll ? p.IsActiveForTickets
                    : filter == ActiveStatusFilterType.FilterInactive ? p.IsActiveForChats
                    : p.IsActiveForTickets || p.IsActiveForChats);
                if (active == 0 && filter == ActiveStatusFilterType.FilterInactive)
                    continue;
                ActiveStatuses status = active == 0 ? ActiveStatuses.NotActive : active == total ? ActiveStatuses.Active : ActiveStatuses.ActiveSome;
                if (active > 0 && filter != ActiveStatusFilterType.ActiveInAll && UserSettingsCache.GetBoolSetting(memberships.Key, UserSettingEntity.Keys.AFK, false))
                    status = ActiveStatuses.Away;
                statuses[memberships.Key] = status;
            }
            return statuses;
        }

        /// <summary>The icon file for a status, as the active group lists draw them.</summary>
        public static string IconForActiveStatus(ActiveStatuses status)
        {
            switch (status)
            {
                case ActiveStatuses.Active:
                    return "AgentStatusActiveAll.gif";
                case ActiveStatuses.ActiveSome:
                    return "AgentStatusActiveSome.gif";
                case ActiveStatuses.Away:
                    return "AgentStatusAFK.gif";
                default:
                    return "AgentStatusInactive.gif";
            }
        }
    }
}
