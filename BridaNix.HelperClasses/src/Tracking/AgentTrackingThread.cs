namespace BridaNix.HelperClasses.Tracking
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Web;

    using BridaNix.Data;
    using BridaNix.Data.Caching;
    using BridaNix.HelperClasses.ChatChannels;
    using BridaNix.MRS.HelperClasses;

    #endregion Using Directives

    /// <summary>
    /// This class contains the thread that checks for agents appearing to have gone idle and disconnect
    /// </summary>
    public class AgentTrackingThread
    {
        #region Constructors

        #endregion

        #region Static Members

        /// <summary>Starts the agent tracking update thread.</summary>
        public static void StartUpdateThread()
        {
            // Background thread so it never keeps the worker process alive at shutdown.
            var t = new Thread(UpdateThread) 
            {
                Name = "AgentTrackingUpdateThread", 
                IsBackground = true
            };

            t.Start();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Thread that checks on whether or not agents have timed out
        /// </summary>
        private static void UpdateThread()
        {
            while (true)
            {
                // Agents are checked every 5 seconds, so the 60- and 25-second limits below can be
                // exceeded by up to that interval.
                Thread.Sleep(5000);
                // A copy of the current list is checked so removals and saves during the pass do
                // not alter the collection being iterated.
                CheckForActivity(new List<AgentTrackingItem>(AgentTrackingItemList.GetCurrent()));
            }
        }

        /// <summary>
        /// Checks for whether or not an agent is making asynch requests and if they have taken enough time off, writes them off as idle and destroys their objects
        /// </summary>
        /// <param name="agentItem">Agent Item to check for activity for</param>
        private static void CheckForActivity(AgentTrackingItem agentItem)
        {
            CheckForActivity(new List<AgentTrackingItem> { agentItem });
        }

        /// <summary>
        /// Checks for whether or not a collection of agents is making asynch requests and if they have taken enough time off, writes them off as idle and destroys their objects
        /// </summary>
        /// <param name="agentItems">Agent Items to check for activity</param>
        private static void CheckForActivity(List<AgentTrackingItem> agentItems)
        {
            var agentsToRemove = new List<int>();

            try
            {
                DateTime now = DateTime.UtcNow;

                foreach (AgentTrackingItem agentItem in agentItems)
                {
                    // 60 seconds
                    if (now.Subtract(agentItem.LastAsyncHitDateUTC).TotalSeconds >= 60)
                    {
                        // Pending invites to an agent silent for 60 seconds or more are marked
                        // Ignored with the check time, so inviters stop waiting.
                        var invites = ChatChannelInviteEntity.GetByUserID_To(agentItem.User.UserID);
                        foreach (ChatChannelInviteEntity invite in invites)
                        {
                            if (invite.InviteStatusType == ChatChannelInviteEntity.InviteStatusTypes.Sent)
                            {
                                invite.InviteStatusType = ChatChannelInviteEntity.InviteStatusTypes.Ignored;
                                invite.DateRespondedUTC = now;
                                invite.Save();
                            }
                        }

                        // Removal is deferred to the end of the pass so the list is not changed
                        // while it is being walked.
                        agentsToRemove.Add(agentItem.User.UserID);
                    }

                    if (agentItem.CurrentChannels.Count > 0)
                    {
                        var needToSave = false;
                        var participations = agentItem.CurrentChannels;
                        foreach (AgentChannelParticipation p in participations)
                        {
                            var channel = ChatChannelEntity.Get(p.ChannelID);
                            if (channel == null)
                            {
                                //End if agent has a channel that no longer exists.
                                agentItem.LeaveChannel(p.ChannelID);
                                needToSave = true;
                                continue;
                            }

                            // 25 seconds
                            if (now.Subtract(p.LastAsyncCheckUTC).TotalSeconds >= 25)
                            {
                                // An agent silent in a channel for 25 seconds or more leaves it
                                // even if still active elsewhere in the application.
                                agentItem.LeaveChannel(p.ChannelID);
                                needToSave = true;

                                // Check to see if we need to close this channel
                                if (AgentTrackingItemList.GetCurrent(
                                    AgentTrackingItemList.SearchType.Inner,
                                    channel.ChatChannelID).Count == 0)
                                {
                                    // Only short-lived channels that are still open are closed
                                    // once the last agent leaves; persistent rooms stay open when
                                    // empty.
                                    if (channel.IsShortLivedChannel && !channel.IsInactive)
                                    {
                                        ChatChannelEntity.CloseChatChannel(channel.ChatChannelID);
                                    }
                                }
                            }
                        }

                        if (needToSave)
                        {
                            // The agent item is saved only when a channel was left, avoiding a
                            // write on every 5-second pass.
                            agentItem.Save();
                        }
                    }
                }

                // Agents removed here were already marked idle above; any exception earlier skips
                // this step and the whole pass retries in 5 seconds.
                AgentTrackingItemList.RemoveList(agentsToRemove);
            }
            catch
            {
            }
        }

        #endregion Methods
    }

    /// <summary>
    /// Storable object for the <see cref="AgentInvitationQueueCache">AgentInvitationQueueCache</see> class.
    /// </summary>
    [Serializable]
    public class AgentInvitationQueueItem
    {
        #region Properties

        /// <summary>
        /// Gets or Sets an integer value that uniquely identifies a ChatChannel Invite.
        /// </summary>
        public int ChatChannelInviteID { get; set; }

        /// <summary>
        /// Gets or Sets an integer value that uniquely identifies a ChatChannel.
        /// </summary>
        public int ChatChannelID { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AgentInvitationQueueItem" /> class.
        /// </summary>
        public AgentInvitationQueueItem()
        {
            this.ChatChannelInviteID = 0;
            this.ChatChannelID = 0;
        }
        #endregion Constructors
    }

}
