/*
 * Pushes a broadcast message into the in-memory tracking items of agents and users who are
 * currently tracked, according to the message's audience flags. Users are narrowed to one WhosOn
 * filter's users when WhosOnFilterID has a value.
 */
using System.Collections.Generic;
using BridaNix.Data;
using BridaNix.HelperClasses.Tracking;

namespace BridaNix.HelperClasses.Broadcast
{
    public class BroadcastManager
    {
        public static void AddMessage(BroadcastMessageEntity item)
        {
            List<TrackingItemBase> trackingItems = new List<TrackingItemBase>();

            // The three flags reduce to two tests. Agents are targeted whenever IsForAgents is
            // true, and users whenever IsForUsers is true. A message with both flags reaches both
            // groups, and one with neither reaches nobody.
            bool addToAgents = item.IsForAgents && item.IsForUsers;
            bool addToAgentsNoUsers = item.IsForAgents;
            bool addToUsersNoAgents = item.IsForUsers;

            if (addToAgents || addToAgentsNoUsers)
            {
                //Add to just the agent tracked items
                foreach (var AgentTrackingItem in AgentTrackingItemList.GetCurrent())
                    AgentTrackingItem.AddMessage(item);
            }

            if (addToAgents || addToUsersNoAgents)
            {
                List<UserTrackingItem> trackingUserItems = new List<UserTrackingItem>();

                //Only grab the filtered user items if the filter item id is set.
                if (item.WhosOnFilterID != null)
                    trackingUserItems.AddRange(UserTrackingItemList.GetCurrent(item.WhosOnFilterID.Value));
                else
                    trackingUserItems.AddRange(UserTrackingItemList.GetCurrent());

                foreach (var UserItem in trackingUserItems)
                    UserItem.AddMessage(item);
            }
        }
    }
}
