/*
 * Represents one chat channel as a countable tree node that opens the channel's popup on the
 * client. Its label comes from the channel name, its context opens the chat room for that channel
 * id, and its count is the number of current agent tracking entries found for the channel.
 */
using System;
using BridaNix.Data;
using BridaNix.HelperClasses.ChatChannels;
using BridaNix.HelperClasses.Panel;
using BridaNix.HelperClasses.Tracking;

namespace BridaNix.HelperClasses.Tree.AgentChats
{
    public class ChatRoomNode : CountablePanelTreeNodeBase, IClientSideNode
    {
        private readonly ChatChannelEntity chatChannel;
        private readonly bool isGlobal;

        public ChatRoomNode(ChatChannelEntity chatChannel, bool isGlobal)
        {
            this.chatChannel = chatChannel;
            this.isGlobal = isGlobal;
        }

        public override string Text
        {
            get
            {
                // Names beginning with @ are treated as resource keys and looked up through
                // GetString; other names are shown as stored.
                if (chatChannel.ChatChannelName.StartsWith("@"))
                {
                    return GetString(chatChannel.ChatChannelName);
                }
                return chatChannel.ChatChannelName;
            }
        }

        public override string ImageUrl { get { return ImagePath("ChatsInQueue.gif"); } }

        public string ClientSideCommand
        {
            get { return ChatChannelScriptHelper.GetChannelPopupScript(chatChannel.ChatChannelID, true); }
        }

        public override NodeContextBase GetContext()
        {
            return new AgentChatContext(Text, ChatChannelPageMode.OpenChatRoom, isGlobal) { ChannelID = chatChannel.ChatChannelID };
        }

        public override int GetCount()
        {
            return AgentTrackingItemList.GetCurrent(AgentTrackingItemList.SearchType.Inner, chatChannel.ChatChannelID).Count;
        }
    }
}
