/*
 * On each interval run, takes the active short-lived chat channels from the cache and closes every
 * one whose inner agent-tracking lookup by channel ID finds no current items, re-checking the
 * channel's short-lived flag first.
 */
using System.Collections.Generic;
using EvbeDex.Events;
using BridaNix.Data.Events;
using BridaNix.Data.Caching;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Threads.Processes
{
    public class ChannelCleanupProcess : ThreadProcessBase
    {
        //Constructor
        public ChannelCleanupProcess(int interval) : base(interval) { }

        //Methods
        public override void DoWork()
        {
            List<ChatChannelEntity> channels = ChatChannelCache.GetAllActiveShortLived();
            foreach (ChatChannelEntity channel in channels)
            {
                if (channel.IsShortLivedChannel && HelperClasses.Tracking.AgentTrackingItemList.GetCurrent(HelperClasses.Tracking.AgentTrackingItemList.SearchType.Inner, channel.ChatChannelID).Count == 0)
                    ChatChannelEntity.CloseChatChannel(channel.ChatChannelID);
            }
        }
    }
}
