/*
 * Turns an agent's per-group availability for tickets and chats on or off, and pulls queued
 * tickets to an agent. Each setter works on cached UserInGroupEntity rows and changes only rows
 * whose flag differs from the requested value. It saves those rows, logs a start or stop event and
 * clears UserInGroupCache. Ticket changes then call TicketRebalance to activate or deactivate the
 * agent, and activation also recounts the group's ticket assignments. Chat changes also store the
 * user's current AFK setting and log no event while the user is AFK. The all-groups chat and
 * ticket overloads also record the new status through UserTimingEntity.SetCurrentStatus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BridaNix;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.HelperClasses;
using BridaNix.Data.SpecialQueries;
using BridaNix.Business;
using BridaNix.Business.Tickets;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses.BusinessLogic
{
    /// <summary>
    /// Methods to handle the users.  Basically the main member functions should be to handle
    /// activating, deactivating, and looking at queues.
    /// </summary>
    public class UserHandling
    {
        #region Ticket and chat methods...

        /// <summary>
        /// Upates whether an agent isactivefortickets
        /// </summary>
        public static void SetReceivingTickets(int departmentID, int groupID, int userID, bool receiving)
        {
            // A user who is not in the group is ignored, apart from the final cache clear.
            UserInGroupEntity userInGroup = UserInGroupCache.GetByGroupAndUserID(groupID, userID);
            if (userInGroup != null)
            {
                // Nothing is saved, logged or rebalanced when the flag already has the requested
                // value, so repeating a call with the same value only clears the cache.
                if (userInGroup.IsActiveForTickets != receiving)
                {
                    userInGroup.IsActiveForTickets = receiving;
                    userInGroup.Save();

                    if (receiving == true)
                        UserEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.UserInGroup_StartReceivingTickets, userID, userID, departmentID, groupID);
                    else
                        UserEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.UserInGroup_StopReceivingTickets, userID, userID, departmentID, groupID);

                    // Cleared before the rebalance and recount run, so any lookups they make
                    // through UserInGroupCache are not served from entries cached before the save.
                    UserInGroupCache.Clear();

                    if (receiving)
                    {
                        TicketRebalance.CheckOnAgentActivate(userInGroup.GroupID, userInGroup.UserID);

                        UserInGroupEntity.RecalculateTicketAssignmentCounts(userInGroup.GroupID);
                    }
                    else
                    {
                        TicketRebalance.CheckOnAgentDeactivate(userInGroup.GroupID, userInGroup.UserID);
                    }
                }
            }
            // Cleared again on every path, including when the user is not in the group or nothing
            // changed.
            UserInGroupCache.Clear();
        }


        /// <summary>
        /// Upates whether an agent is active for Tickets for ALL of a user's groups.
        /// </summary>
        public static void SetReceivingTickets(int userID, bool receiving)
        {
            // Each of the user's group memberships is handled separately with the same change
            // test, so only groups whose ticket flag differs are saved, logged and rebalanced.
            foreach (UserInGroupEntity userInGroup in UserInGroupCache.GetByUserID(userID))
            {
                if (userInGroup.IsActiveForTickets != receiving)
                {
                    userInGroup.IsActiveForTickets = receiving;
                    userInGroup.Save();

                    if (receiving == true)
                        UserEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.UserInGroup_StartReceivingTickets, userID, userID, userInGroup.DepartmentID, userInGroup.GroupID);
                    else
                        UserEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.UserInGroup_StopReceivingTickets, userID, userID, userInGroup.DepartmentID, userInGroup.GroupID);


                    // Unlike the single-group overload, this version records the new status for
                    // each changed group. It passes both flags and the user's AFK setting, which
                    // is false when unset.
                    UserTimingEntity.SetCurrentStatus(userID, userInGroup.DepartmentID, userInGroup.GroupID, userInGroup.IsActiveForTickets, userInGroup.IsActiveForChats, UserSettingsCache.GetBoolSetting(userID, UserSettingEntity.Keys.AFK, false));

                    // Cleared inside the loop for each changed group, before that group's
                    // rebalance.
                    UserInGroupCache.Clear();

                    if (receiving)
                    {
                        TicketRebalance.CheckOnAgentActivate(userInGroup.GroupID, userInGroup.UserID);
                        UserInGroupEntity.RecalculateTicketAssignmentCounts(userInGroup.GroupID);
                    }
                    else
                    {
                        TicketRebalance.CheckOnAgentDeactivate(userInGroup.GroupID, userInGroup.UserID);
                    }
                }
            }
            UserInGroupCache.Clear();
        }

        /// <summary>
        /// Upates whether an agent is active for chats
        /// </summary>
        public static void SetReceivingChats(int departmentID, int groupID, int userID, bool receiving)
        {
            //Need to check the user's Afk settings, because it might be off and we have to turn it on so we don't recieve chats.
            bool isAfk = BridaNix.Data.Caching.UserSettingsCache.GetBoolSetting(userID, UserSettingEntity.Keys.AFK, false);
            
            UserInGroupEntity userInGroup = UserInGroupCache.GetByGroupAndUserID(groupID, userID);
            if (userInGroup != null)
            {
                if (userInGroup.IsActiveForChats != receiving)
                {
                    userInGroup.IsActiveForChats = receiving;
                    // The AFK flag is copied onto the membership only when the chat flag changes;
                    // an unchanged row keeps its stored IsAfk.
                    userInGroup.IsAfk = isAfk;
                    userInGroup.Save();

                    // While the user is AFK the chat flag is still saved, but no start or stop
                    // event is logged.
                    if (isAfk == false)
                    {
                        if (receiving == true)
                            UserEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.UserInGroup_StartReceivingChats, userID, userID, departmentID, groupID);
                        else
                            UserEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.UserInGroup_StopReceivingChats, userID, userID, departmentID, groupID);
                    }
                }
            }
            UserInGroupCache.Clear();
        }

        /// <summary>
        /// Upates whether an agent is active for chats for ALL of a user's groups.
        /// </summary>
        public static void SetReceivingChats(int userID, bool receiving)
        {
            // Read once before the loop and applied to every changed group.
            bool isAfk = BridaNix.Data.Caching.UserSettingsCache.GetBoolSetting(userID, UserSettingEntity.Keys.AFK, false);

            foreach (UserInGroupEntity userInGroup in UserInGroupCache.GetByUserID(userID))
            {
                if (userInGroup.IsActiveForChats != receiving)
                {
                    userInGroup.IsActiveForChats = receiving;
                    userInGroup.IsAfk = isAfk;
                    userInGroup.Save();

                    if (isAfk == false)
                    {
                        if (receiving == true)
                            UserEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.UserInGroup_StartReceivingChats, userID, userID, userInGroup.DepartmentID, userInGroup.GroupID);
                        else
                            UserEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.UserInGroup_StopReceivingChats, userID, userID, userInGroup.DepartmentID, userInGroup.GroupID);
                    }

                    // Records the status for each changed group using the AFK value read above.
                    // This method makes no TicketRebalance call, since the ticket flag is not
                    // touched.
                    UserTimingEntity.SetCurrentStatus(userID, userInGroup.DepartmentID, userInGroup.GroupID, userInGroup.IsActiveForTickets, userInGroup.IsActiveForChats, isAfk);
                }
            }

            UserInGroupCache.Clear();
        }

        /// <summary>
        /// Upates whether an agent is active for both chats and tickets for ALL of a user's groups.
        /// </summary>
        public static void SetReceivingAll(int userID, bool receiving)
        {
            bool isAfk = BridaNix.Data.Caching.UserSettingsCache.GetBoolSetting(userID, UserSettingEntity.Keys.AFK, false);

            foreach (UserInGroupEntity userInGroup in UserInGroupCache.GetByUserID(userID))
            {
                // Both differences are captured before the flags are overwritten, because
                // afterwards both would always equal receiving. They decide which events and which
                // rebalancing follow.
                bool chatChanged = userInGroup.IsActiveForChats != receiving;
                bool ticketChanged = userInGroup.IsActiveForTickets != receiving;
                // Example: chats are on, tickets are off and receiving is true. Then chatChanged
                // is false and ticketChanged is true, so the row is saved and only a ticket start
                // event is logged. The agent is then activated for tickets and the group is
                // recounted.
                if (chatChanged || ticketChanged)
                {
                    userInGroup.IsActiveForChats = receiving;
                    userInGroup.IsActiveForTickets = receiving;
                    userInGroup.IsAfk = isAfk;
                    userInGroup.Save();

                    // Chat events follow the same AFK rule as in SetReceivingChats.
                    if (chatChanged && isAfk == false)
                    {
                        if (receiving == true)
                            UserEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.UserInGroup_StartReceivingChats, userID, userID, userInGroup.DepartmentID, userInGroup.GroupID);
                        else
                            UserEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.UserInGroup_StopReceivingChats, userID, userID, userInGroup.DepartmentID, userInGroup.GroupID);
                    }

                    if (ticketChanged == true)
                    {
                        // IsActiveForTickets already equals receiving here, so this picks the same
                        // branch as testing receiving would.
                        if (userInGroup.IsActiveForTickets == true)
                            UserEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.UserInGroup_StartReceivingTickets, userID, userID, userInGroup.DepartmentID, userInGroup.GroupID);
                        else
                            UserEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.UserInGroup_StopReceivingTickets, userID, userID, userInGroup.DepartmentID, userInGroup.GroupID);
                    }

                    UserTimingEntity.SetCurrentStatus(userID, userInGroup.DepartmentID, userInGroup.GroupID, userInGroup.IsActiveForTickets, userInGroup.IsActiveForChats, isAfk);

                    UserInGroupCache.Clear();

                    // Rebalancing runs only when the ticket flag changed; a change to chats alone
                    // triggers none.
                    if (receiving == true && ticketChanged)
                    {
                        TicketRebalance.CheckOnAgentActivate(userInGroup.GroupID, userInGroup.UserID);

                        UserInGroupEntity.RecalculateTicketAssignmentCounts(userInGroup.GroupID);
                    }
                    else if (ticketChanged)
                    {
                        TicketRebalance.CheckOnAgentDeactivate(userInGroup.GroupID, userInGroup.UserID);
                    }
                }
            }

            UserInGroupCache.Clear();
        }
        #endregion

        #region Grab Queued Ticket/Chat
        /// <summary>
        /// Assigns queued tickets of a group to an agent, up to the agent's limit of new tickets.
        /// </summary>
        /// <param name="agentId">Agent to get ticket for</param>
        /// <param name="groupId">Group to get ticket from</param>
        public static void GetTicketsFromQueue(int agentId, int groupId)
        {
            GroupEntity group = GroupCache.Get(groupId);
            UserInGroupEntity userGroup = UserInGroupCache.GetByGroupAndUserID(groupId, agentId);
            // Membership is required, and a non-member causes an exception rather than a silent
            // return.
            if(userGroup == null)
                throw new Exception("Cannot activate an agent to a group that agent does not belong to");

            // With a ticket weight of zero or below, the method returns without assigning
            // anything.
            if (userGroup.TicketWeight <= 0)
                return;

            //if MaxNewTickets is disabled, set to some high value (int.MaxValue)
            int assignmentLimit = userGroup.MaxNewTickets == 0 ? int.MaxValue : userGroup.MaxNewTickets;

            UserEntity agent = UserCache.GetByUserID(agentId);

            List<TicketEntity> unassignedTickets = TicketEntity.GetQueuedTickets(groupId, false);

            // Queued tickets are assigned in the order GetQueuedTickets returns them. Each
            // assignment is followed by TicketHandling.SendForwardToAgent for that ticket.
            foreach (TicketEntity ticket in unassignedTickets)
            {
                // The active count is read from TicketCountCache on every pass and no local
                // counter is kept, so the limit check depends on that cache showing each new
                // assignment. A missing cache entry counts as zero. Example: a limit of 3 with a
                // cached count of 3 stops the loop before any assignment. A MaxNewTickets of 0
                // gives int.MaxValue, so only the end of the queue stops the loop.
                TicketCountCacheItem counts = TicketCountCache.Instance.GetByGroupAndUser(userGroup.GroupID, userGroup.UserID);
                int currentAssignedCount = counts == null ? 0 : counts.ActiveTickets;

                if (currentAssignedCount >= assignmentLimit)
                    break;

                // The assignment is recorded as made by the management user through the agent web
                // interface.
                TicketAssignments.AssignTicket(ticket, group.DepartmentID, group.GroupID, agent.UserID, UserHelper.ManagementUser.UserID, InterfaceUsedTypes.AgentWebInterface);
                TicketHandling.SendForwardToAgent(ticket);
            }
        }

        /// <summary>
        /// Checks that an agent belongs to the group whose chat queue is requested.
        /// </summary>
        /// <param name="agentId">Agent to get chat for</param>
        /// <param name="groupId">Group to get chat from</param>
        public static void GetChatsFromQueue(int agentId, int groupId)
        {
            // Only checks membership. A non-member causes an exception, and for a member the
            // method returns without taking any chat.
            UserInGroupEntity userGroup = UserInGroupCache.GetByGroupAndUserID(groupId, agentId);
            if (userGroup == null)
                throw new Exception("Cannot activate an agent to a group that agent does not belong to");
        }
        #endregion
    }
}
