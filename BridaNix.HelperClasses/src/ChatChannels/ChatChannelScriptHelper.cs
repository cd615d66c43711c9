using System;
using System.Text;
using System.Web;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Tracking;

namespace BridaNix.HelperClasses.ChatChannels
{
    /// <summary>
    /// Client script that opens a chat channel window, opens the window for inviting agents into a
    /// channel, or shows an agent the next channel invitation waiting for him.
    /// </summary>
    public static class ChatChannelScriptHelper
    {
        public static string GetChannelPopupScript(int channelId)
        {
            return GetChannelPopupScript(channelId, false);
        }

        /// <summary>
        /// With uniqueWindow each channel opens in a window of its own; otherwise the channel
        /// replaces the one shown in the shared channel window.
        /// </summary>
        public static string GetChannelPopupScript(int channelId, bool uniqueWindow)
        {
            string url = string.Format("{0}Chat/Channel/frmChatChannel.aspx?channelId={1}", WebPath.VirtualAppPath, channelId);
            return string.Format("GenericPopup('{0}', '{1}', 'width=700,height=550,resizable=yes,scrollbars=yes');", url, uniqueWindow ? "chatchannel" + channelId : "chatchannel");
        }

        /// <summary>
        /// Opens the invitation window: relatedNumber is the ticket or chat number for the related
        /// types, userId an agent to preselect.
        /// </summary>
        public static string GetInvitePopupScript(ChatChannelInviteEntity.InvitationTypes type, string relatedNumber = null, string channelId = null, string userId = null)
        {
            var url = new StringBuilder(WebPath.VirtualAppPath + "Modals/frmInviteAgentChat.aspx?mode=");
            switch (type)
            {
                case ChatChannelInviteEntity.InvitationTypes.Public:
                    url.Append("public");
                    break;
                case ChatChannelInviteEntity.InvitationTypes.TicketRelated:
                    url.Append("ticketrelated");
                    if (!string.IsNullOrEmpty(relatedNumber))
                        url.Append("&relatedTicket=").Append(HttpUtility.UrlEncode(relatedNumber));
                    break;
                case ChatChannelInviteEntity.InvitationTypes.ChatRelated:
                    url.Append("chatrelated");
                    if (!string.IsNullOrEmpty(relatedNumber))
                        url.Append("&relatedChat=").Append(HttpUtility.UrlEncode(relatedNumber));
                    break;
                default:
                    url.Append("private");
                    break;
            }
            if (!string.IsNullOrEmpty(channelId))
                url.Append("&channelId=").Append(HttpUtility.UrlEncode(channelId));
            if (!string.IsNullOrEmpty(userId))
                url.Append("&puid=").Append(HttpUtility.UrlEncode(userId));
            return string.Format("GenericPopup('{0}', 'invitechat', 'width=600,height=500,resizable=yes,scrollbars=yes');", url);
        }

        /// <summary>
        /// The pop-up that tells an agent of a channel invitation: accepting opens the channel,
        /// rejecting lets the next invitation through. Empty when the invitation no longer exists.
        /// </summary>
        public static string GetNextInvitationMessageScript(string skin, bool isManagement, string interactId, int chatChannelInviteId)
        {
            ChatChannelInviteEntity invite = ChatChannelInviteEntity.Get(chatChannelInviteId);
            if (invite == null)
                return string.Empty;

            UserEntity from = UserCache.GetByUserID(invite.UserID_From);
            var msg = new TrackMessage()
            {
                Type = TrackMessage.MessageType.Confirmation,
                InteractID = interactId,
                HorizontalAlign = TrackMessage.HAlignType.Center,
                VerticalAlign = TrackMessage.VAlignType.Top,
                VerticalOffset = 200,
                ThemeName = skin,
                ShowFromName = from != null,
                FromName = from != null ? from.DisplayName : string.Empty,
                AvatarIconURL = "AgentIcon.gif",
                ShowAvatar = false,
                ShowFields = false,
                Message = invite.InvitationMessage,
                IsSecureConnection = HttpContext.Current != null && HttpContext.Current.Request.IsSecureConnection,
                Title = GlobalStrings.Invitation
            };
            msg.AcceptButton.Text = GlobalStrings.Accept;
            msg.AcceptButton.OnClick = GetChannelPopupScript(invite.ChatChannelID, true);
            msg.RejectButton.OnClick = "STInjectScript('&inputparameter=resetinvitationstatus', '');";
            return msg.GenerateScript();
        }
    }
}
