/*
 * Holds one agent's chat state: the channels joined, the one being previewed, and a queue of
 * pending invitations with at most one current invitation. InviteToChannel grants permission and
 * enqueues. DequeueNextInviteID promotes the next invite for a channel not yet joined and stores
 * the item through Save, and ResetInvitationStatus clears it. JoinChannel, ToggleAFK and
 * LeaveChannel post system messages to the channel before changing CurrentChannels, and joining
 * and leaving also log an event and fire a notification. Channel lookups go through
 * TryGetParticipation.
 */
using System;
using System.Collections.Generic;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Enums;
using BridaNix.Data.HelperClasses;
using BridaNix.HelperClasses.ChatChannels;
using EvbeDex.Events;
using BridaNix.Data.Events;
using BridaNix.MRS.HelperClasses;
using BridaNix.Business;

namespace BridaNix.HelperClasses.Tracking
{
	[Serializable]
    public class AgentTrackingItem : TrackingItemBase
    {
		public int ID { get; set; }
		public UserEntity User { get; set; }

		/// <summary>
		/// JoinChannel adds an entry only when none exists for that channel ID.
		/// </summary>
		public List<AgentChannelParticipation> CurrentChannels { get; private set; }
		/// <summary>
		/// Within this class it is set only by SetPreviewedChannel, to an entry of CurrentChannels.
		/// It is the same object, so it sees AFK and check-in changes.
		/// </summary>
		public AgentChannelParticipation CurrentPreview { get; set; }
        public Queue<AgentInvitationQueueItem> CurrentInvitations { get; set; }
        /// <summary>
        /// The invitation handed out by DequeueNextInviteID. While it is non-null, no further
        /// invite is dequeued until ResetInvitationStatus clears it.
        /// </summary>
        public AgentInvitationQueueItem CurrentInvitation { get; set; }

		#region Constructors
		
		public AgentTrackingItem(int ID)
		{
			this.ID = ID;

			if (this.CurrentChannels == null)
				CurrentChannels = new List<AgentChannelParticipation>();

            if (CurrentInvitations == null)
                CurrentInvitations = new Queue<AgentInvitationQueueItem>();

            CurrentInvitation = null;
		}

		#endregion


		#region Invitations

		/// <summary>
		/// Checks both the queue and the current invitation, so a channel still counts as invited
		/// after its invite has been dequeued.
		/// </summary>
		public bool HasInviteInQueue(int channelID)
		{
			bool found = false;
			foreach (var item in CurrentInvitations)
			{
				if (item.ChatChannelID == channelID)
				{
					found = true;
					break;
				}
			}

			if (!found && this.CurrentInvitation != null && this.CurrentInvitation.ChatChannelID == channelID)
				found = true;

			return found;
		}

        /// <summary>
        /// Returns silently if the channel or the invite record no longer exists. User must be set,
        /// since its UserID receives the channel permission; the log entry and the event name the
        /// invite's recipient instead.
        /// </summary>
        public void InviteToChannel(AgentInvitationQueueItem queueItem)
        {
            ChatChannelEntity channel = ChatChannelEntity.Get(queueItem.ChatChannelID);
            if (channel == null)
                return;

            ChatChannelInviteEntity invite = ChatChannelInviteEntity.Get(queueItem.ChatChannelInviteID);
            if (invite == null)
                return;

			ChatChannelHelper.CreateChannelPermission(invite.ChatChannelID, this.User.UserID);
            CurrentInvitations.Enqueue(queueItem);
            ChatChannelEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.ChatChannel_Invited, channel, invite.UserID_To, InterfaceUsedTypes.AgentWebInterface, DateTime.UtcNow);

            List<EventArgument> eventArgs = new List<EventArgument>();
            eventArgs.Add(new EventArgumentInt("agentid", invite.UserID_To));
            eventArgs.Add(new EventArgumentString("channelname", channel.ChatChannelName));
            eventArgs.Add(new EventArgumentString("sentmessage", invite.InvitationMessage));
            EventRoot.FireEvent(channel.ChatChannelID, EvreRaEventTypes.ChatAgentInvited, "", eventArgs);
		}

        public void SendInstantMessage(AgentInvitationQueueItem queueItem)
        {
        }

        /// <summary>
        /// Returns null when the queue is empty or an invitation is already current. Invites for
        /// channels already joined are deleted and skipped. Example: with queue [A, B], where A's
        /// channel is joined and B's is not, A is deleted, B is dequeued and the loop stops. B then
        /// becomes current, the item is saved and B's invite ID is returned. If every invite is
        /// skipped, the queue ends empty and null is returned.
        /// </summary>
        public int? DequeueNextInviteID()
        {
            if (CurrentInvitations.Count == 0)
                return null;

            if (CurrentInvitation != null)
                return null;

            AgentInvitationQueueItem queueItem = CurrentInvitations.Dequeue();
			AgentChannelParticipation dummy = new AgentChannelParticipation();
			bool valid = true;
			while (queueItem != null && this.TryGetParticipation(queueItem.ChatChannelID, out dummy))
			{
				valid = false;
				// A failed delete is ignored, so the stale invite is still dropped from the queue.
				try
				{
					ChatChannelInviteEntity.DeleteInvite(queueItem.ChatChannelInviteID);
				}
				catch(Exception)
				{
					// Do nothing, invite was already deleted
				}

				if (CurrentInvitations.Count > 0)
				{
					queueItem = CurrentInvitations.Dequeue();
					valid = true;
				}
				else
				{
					queueItem = null;
				}
			}
			
			if(queueItem == null || !valid)
				return null;

			CurrentInvitation = queueItem;

            Save();

            return queueItem.ChatChannelInviteID;
        }

		#endregion

		#region Participation

		/// <summary>
		/// Does nothing for an unknown channel or one already joined, so repeated calls post no
		/// duplicate join message. The participation is added last, so if saving the message or
		/// logging throws, the agent is not recorded as joined.
		/// </summary>
		public void JoinChannel(int channelID)
		{
			AgentChannelParticipation part = new AgentChannelParticipation();
			DateTime now = DateTime.UtcNow;
			ChatChannelEntity channel = ChatChannelEntity.Get(channelID);

			if (channel == null)
				return;
			
			if (this.TryGetParticipation(channelID, out part))
				return;
			
			ChatChannelMessageEntity entity = new ChatChannelMessageEntity();
			entity.ChatChannelID = channelID;
			entity.DateSubmittedUTC = now;
			entity.IsHTML = false;
			entity.UserID = null;
			entity.TextSubmitted = string.Format(GlobalStrings.UserJoinedChannel, ChatChannelHelper.GetFormattedDisplayName(this.User));
			entity.ChatSenderType = (int)ChatChannelMessageEntity.ChatSenderTypes.FromSystem;
			entity.Save();

            // The log entry and the event carry UserHelper.CurrentUser's ID, while the message
            // text uses this item's User.
            ChatChannelEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.ChatChannel_Joined, channel, UserHelper.CurrentUser.UserID, InterfaceUsedTypes.AgentWebInterface, now);

            List<EventArgument> eventArgs = new List<EventArgument>();
            eventArgs.Add(new EventArgumentInt("agentid", UserHelper.CurrentUser.UserID));
            eventArgs.Add(new EventArgumentString("channelname", channel.ChatChannelName));
            EventRoot.FireEvent(channelID, EvreRaEventTypes.ChatAgentJoinedChannel, "", eventArgs);

			part.ChannelID = channelID;
			part.LastAsyncCheckUTC = now;
			part.FirstJoinedUTC = now;
            part.IsAfk = UserSettingsCache.GetBoolSetting(ID, default(UserSettingEntity.Keys), false);
			
			this.CurrentChannels.Add(part);
		}

		/// <summary>
		/// Only a channel the agent participates in can become the preview. Otherwise
		/// CurrentPreview keeps its old value.
		/// </summary>
		public void SetPreviewedChannel(int channelID)
		{
			AgentChannelParticipation part = new AgentChannelParticipation();
			DateTime now = DateTime.UtcNow; ;
			ChatChannelEntity channel = ChatChannelEntity.Get(channelID);

			if (channel == null)
				return;
			
			if (!this.TryGetParticipation(channelID, out part))
				return;

			this.CurrentPreview = part;
		}

		public bool IsPreview(int channelID)
		{
			return CurrentPreview != null && CurrentPreview.ChannelID == channelID;
		}

		/// <summary>
		/// Posts an away or back message on every call, even if IsAfk already holds the requested
		/// value, then sets the flag on the stored entry.
		/// </summary>
		public void ToggleAFK(int channelID, bool afkValue)
		{
			AgentChannelParticipation agentChannel = new AgentChannelParticipation();
			int index = -1;
			DateTime now = DateTime.UtcNow;
			ChatChannelEntity channel = ChatChannelEntity.Get(channelID);

			if (channel == null)
				return;
			
			if (!this.TryGetParticipation(channelID, out agentChannel, out index))
				return;
			
			ChatChannelMessageEntity entity = new ChatChannelMessageEntity();
			entity.ChatChannelID = channelID;
			entity.DateSubmittedUTC = DateTime.UtcNow;
			entity.IsHTML = false;
			entity.UserID = null;
			string message = string.Format(afkValue ? GlobalStrings.UserWentAway : GlobalStrings.UserCameBack, ChatChannelHelper.GetFormattedDisplayName(this.User));
			entity.TextSubmitted = message;
			entity.ChatSenderType = (int)ChatChannelMessageEntity.ChatSenderTypes.FromSystem;
			entity.Save();

			this.CurrentChannels[index].IsAfk = afkValue;
		}

		/// <summary>
		/// Records the time of the agent's last poll of the channel. Unknown channels are ignored.
		/// </summary>
		public void ChannelCheckIn(int channelID)
		{
			int index = -1;
			AgentChannelParticipation agentChannel = new AgentChannelParticipation();
			
			if (!this.TryGetParticipation(channelID, out agentChannel, out index))
				return;
			
			this.CurrentChannels[index].LastAsyncCheckUTC = DateTime.UtcNow;
		}

		/// <summary>
		/// Records when the agent last sent a message in the channel. Unknown channels are ignored.
		/// </summary>
		public void ChannelMessageCheckIn(int channelID)
		{
			int index = -1;
			AgentChannelParticipation agentChannel = new AgentChannelParticipation();
			
			if (!this.TryGetParticipation(channelID, out agentChannel, out index))
				return;
			
			this.CurrentChannels[index].LastMessageSentUTC = DateTime.UtcNow;
		}

		/// <summary>
		/// Mirrors JoinChannel: it posts a left message, logs and fires the left event, then
		/// removes the entry found by TryGetParticipation.
		/// </summary>
		public void LeaveChannel(int channelID)
		{
			AgentChannelParticipation part = new AgentChannelParticipation();
			ChatChannelEntity channel = ChatChannelEntity.Get(channelID);

			if (channel == null)
				return;
			
			if (!this.TryGetParticipation(channelID, out part))
				return;
			
			DateTime now = DateTime.UtcNow;
			
			ChatChannelMessageEntity entity = new ChatChannelMessageEntity();
			entity.ChatChannelID = channelID;
			entity.DateSubmittedUTC = now;
			entity.IsHTML = false;
			entity.UserID = null;
			entity.TextSubmitted = string.Format(GlobalStrings.UserLeftChannel, ChatChannelHelper.GetFormattedDisplayName(this.User));
			entity.ChatSenderType = (int)ChatChannelMessageEntity.ChatSenderTypes.FromSystem;
			entity.Save();

            ChatChannelEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.ChatChannel_Left, channel, UserHelper.CurrentUser.UserID, InterfaceUsedTypes.AgentWebInterface, now);

            List<EventArgument> eventArgs = new List<EventArgument>();
            eventArgs.Add(new EventArgumentInt("agentid", UserHelper.CurrentUser.UserID));
            eventArgs.Add(new EventArgumentString("channelname", channel.ChatChannelName));
            EventRoot.FireEvent(channelID, EvreRaEventTypes.ChatAgentLeftChannel, "", eventArgs);

			this.CurrentChannels.Remove(part);
		}
		
		public bool TryGetParticipation(int channelID, out AgentChannelParticipation partToGet)
		{
			int index = -1;
			return this.TryGetParticipation(channelID, out partToGet, out index);
		}
		
		/// <summary>
		/// A linear search that returns the first entry with the channel ID. On a miss it returns
		/// false, index -1 and a new empty participation rather than null.
		/// </summary>
		public bool TryGetParticipation(int channelID, out AgentChannelParticipation partToGet, out int index)
		{
			bool found = false;
			index = -1;
			partToGet = new AgentChannelParticipation() ;
			for (int i = 0;i < this.CurrentChannels.Count;i ++)
			{
				AgentChannelParticipation part = this.CurrentChannels[i];
				if (part.ChannelID == channelID)
				{
					partToGet = part;
					index = i;
					found = true;
					break;
				}
			}
			
			return found;
		}

		#endregion

		#region Utility

		public void ResetInvitationStatus()
		{
			this.CurrentInvitation = null;
            Save();
		}

		/// <summary>
		/// Stores the whole item through AgentTrackingItemList. The channel and AFK methods here
		/// don't call it themselves.
		/// </summary>
		public void Save()
		{
			AgentTrackingItemList.Save(this);
		}

		#endregion
	}
}
