using System;
using System.Collections.Generic;
using System.Web.Script.Services;
using System.Web.Services;
using BridaNix.Data;
using BridaNix.HelperClasses.ChatChannels;
using BridaNix.HelperClasses.Tracking;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Services
{
    /// <summary>
    /// Script service that the agents' chat channel windows poll (the AgentChatInterface control in
    /// Chat/Channel/frmChatChannel and frmChatChannelPreview): the channel's conversation, and the
    /// agent's own lines, which are kept as the channel's messages (ChatChannelMessageEntity, as the
    /// invitation's first line and the join and leave notices are). Only agents the channel lets in
    /// reach it.
    /// </summary>
    [WebService(Namespace = "http://services.example/Products/BridaNix/Services/svcAgentChat")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [ScriptService]
    public class svcAgentChat : WebService
    {
        /// <summary>Messages of the channel the window shows: the last ones, as the transcript writes them.</summary>
        const int MessagesShown = 200;

        public class ChannelUpdate
        {
            public bool IsActive;
            /// <summary>The channel's newest message; the window sends it back with its next poll.</summary>
            public int LastMessageID;
            /// <summary>The conversation, given only when a message came after the one the window sent.</summary>
            public string ChatHtml;
        }

        private static bool MayUse(ChatChannelEntity channel)
        {
            return channel != null && UserHelper.ManagementUser.IsLocalAgent && ChatChannelHelper.HasAccess(channel.ChatChannelID, UserHelper.ManagementUser.UserID);
        }

        [WebMethod(EnableSession = true), ScriptMethod]
        public ChannelUpdate UpdateChannel(int channelId, int lastMessageId)
        {
            var update = new ChannelUpdate { LastMessageID = lastMessageId };
            ChatChannelEntity channel = ChatChannelEntity.Get(channelId);
            if (!MayUse(channel))
                return update;

            update.IsActive = channel.IsEnabled && !channel.IsInactive && !channel.IsDeleted;
            AgentTrackingItem self = AgentTrackingItemList.Get(UserHelper.ManagementUser.UserID);
            if (self != null)
            {
                self.ChannelCheckIn(channelId);
                self.Save();
            }

            List<ChatChannelMessageEntity> last = ChatChannelMessageEntity.GetByLastXMessages(channelId, 1);
            update.LastMessageID = last.Count == 0 ? 0 : last[0].ChatChannelMessageID;
            if (update.LastMessageID != lastMessageId)
                update.ChatHtml = new ChatChannelTranscript(channelId, false) { StartUTC = DateTime.MinValue, EndUTC = DateTime.MaxValue, LastRowsToRetrieve = MessagesShown }.Get();
            return update;
        }

        [WebMethod(EnableSession = true), ScriptMethod]
        public void SubmitChannelMessage(int channelId, string text)
        {
            ChatChannelEntity channel = ChatChannelEntity.Get(channelId);
            if (!MayUse(channel) || channel.IsInactive || channel.IsDeleted || string.IsNullOrEmpty(text) || text.Trim().Length == 0)
                return;

            new ChatChannelMessageEntity
            {
                ChatChannelID = channelId,
                DateSubmittedUTC = DateTime.UtcNow,
                TextSubmitted = text.Trim(),
                UserID = UserHelper.ManagementUser.UserID,
                IsHTML = false,
                ViewRestriction = (int)BridaNix.Data.HelperClasses.ChatViewRestriction.None,
                ChatSenderType = (int)ChatChannelMessageEntity.ChatSenderTypes.FromAgent
            }.Save();

            AgentTrackingItem self = AgentTrackingItemList.Get(UserHelper.ManagementUser.UserID);
            if (self != null)
            {
                self.ChannelMessageCheckIn(channelId);
                self.Save();
            }
        }
    }
}
