using System;
using System.Text;
using BridaNix.HelperClasses.ChatChannels;
using BridaNix.HelperClasses.Tracking;
using EvbeDex.Web;

namespace BridaNix.HelperClasses.Tree.AgentChats
{
    /// <summary>
    /// Node context specifier for the <see cref="AgentChatNode">AgentChatNode</see> class.
    /// </summary>
    [Serializable]
    public class AgentChatContext : NodeContextBase
    {
        /// <summary>
        /// Whether the context covers all groups
        /// </summary>
        private readonly bool isGlobal;

        /// <summary>
        /// Mode
        /// </summary>
        private readonly ChatChannelPageMode mode;


        /// <summary>
        /// Gets the chat channel ID, if one exists
        /// </summary>
        public int? ChannelID { get; set; }

        /// <summary>
        /// Gets or sets the no count text.
        /// </summary>
        /// <value>The no count text.</value>
        public string NoCountText { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="noCountText">Text to use for this node</param>
        /// <param name="isGlobal">Whether this is a global chat</param>
        /// <param name="mode">Mode for the context</param>
        public AgentChatContext(string noCountText, ChatChannelPageMode mode, bool isGlobal)
        {
            // Mode and the global flag are fixed at construction; only ChannelID and NoCountText
            // can change later.
            this.NoCountText = noCountText;
            this.mode = mode;
            this.isGlobal = isGlobal;
        }

        /// <summary>
        /// Gets a url for this context
        /// </summary>
        /// <returns>String version of the url to use</returns>
        public override string GetUrl()
        {
            var url = new StringBuilder();
            // Every URL is rooted at the application's virtual path, so each case below appends a
            // path relative to it.
            url.Append(WebPath.VirtualAppPath);

            switch (this.mode)
            {
                case ChatChannelPageMode.ActiveIM:
                    url.Append("Chat/Channel/frmChatChannels.aspx?mode=adhocactive");
                    break;
                case ChatChannelPageMode.InactiveIM:
                    url.Append("Chat/Channel/frmChatChannels.aspx?mode=adhocinactive");
                    break;
                case ChatChannelPageMode.DeletedIMs:
                    url.Append("Chat/Channel/frmChatChannels.aspx?mode=deletedims");
                    break;
                case ChatChannelPageMode.DeletedChatRoom:
                    url.Append("Chat/Channel/frmChatChannels.aspx?mode=deletedpersistent");
                    break;
                case ChatChannelPageMode.OpenChatRoom:
                    // An open chat room needs a channel to link to; without ChannelID there is no
                    // valid page, so an empty string is returned instead of a broken link.
                    if (this.ChannelID != null)
                    {
                        url.AppendFormat("Chat/Channel/frmChatChannel.aspx?channelId={0}", this.ChannelID.Value);
                    }
                    else
                    {
                        return string.Empty;
                    }
                    break;
                case ChatChannelPageMode.ActiveChatRoom:
                    url.Append("Chat/Channel/frmChatChannels.aspx?mode=activepersistent");
                    break;
                case ChatChannelPageMode.InactiveChatRoom:
                    url.Append("Chat/Channel/frmChatChannels.aspx?mode=inactivepersistent");
                    break;
                // NA means the node has no page; callers get an empty string rather than an
                // exception.
                case ChatChannelPageMode.NA:
                    return string.Empty;
                default:
                    // Any mode added to ChatChannelPageMode without a case here fails loudly
                    // instead of producing a wrong link.
                    throw new ArgumentOutOfRangeException();
            }

            // The global flag is appended as a second query parameter, which relies on every path
            // above already containing a "?".
            if (this.isGlobal)
            {
                url.Append("&isGlobal=true");
            }

            return url.ToString();
        }

        /// <summary>
        /// Gets the number of sessions active, since the current session must always be included
        /// and each individual ChatRoom chat counts for a session.
        /// </summary>
        /// <returns>Int number of chats.</returns>
        public int GetCount()
        {
            // Only ActiveIM and an open chat room with a known channel produce a count; all other
            // modes report 0.
            if (this.mode == ChatChannelPageMode.ActiveIM)
                return ChatChannelHelper.GetChatChannels(ChatChannelHelper.Mode.ActiveIM, this.isGlobal).Count;

            if (this.ChannelID != null && this.mode == ChatChannelPageMode.OpenChatRoom)
            {
                // For a chat room the count is the number of agents currently tracked inside that
                // channel, not the number of messages or chats.
                return AgentTrackingItemList.GetCurrent(AgentTrackingItemList.SearchType.Inner, this.ChannelID.Value).Count;
            }

            return 0;
        }
    }
}
