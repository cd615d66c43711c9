/*
 * Manages a chat channel's lifecycle through two nullable timestamps: DateInactiveUTC marks it
 * closed or inactive, and DateDeletedUTC marks a soft delete. Close, delete and recover load the
 * channel by ID, change those timestamps and save it, doing nothing when no channel has that ID.
 * Purge removes the row outright. Every Save through this class clears the channel cache.
 */
using System;

namespace BridaNix.Data
{
	/// <summary>
	/// An object representing the Web.ChatChannel
	/// table in the database.
	/// </summary>
    [Serializable]
    public class ChatChannelEntity : ChatChannelEntityBase
    {
		#region Constructors

		/// <summary>
        /// Empty constructor.  Sets default property values.
        /// </summary>
        public ChatChannelEntity()
        {
            IsEnabled = true;
        }

        /// <summary>
        /// Derived from the timestamps: a channel with a DateInactiveUTC value is inactive, and one
        /// with DateDeletedUTC is deleted.
        /// </summary>
        public bool IsInactive
        {
            get { return DateInactiveUTC.HasValue; }
        }

        public bool IsDeleted
        {
            get { return DateDeletedUTC.HasValue; }
        }

        public static void CloseChatChannel(int chatChannelID)
        {
            ChatChannelEntity chatChannelEntity = ChatChannelEntity.Get(chatChannelID);
            if (chatChannelEntity != null)
            {
                // One timestamp is shared by the channel's closing time and the system message, so
                // both record the same moment.
                var dateUtc = DateTime.UtcNow;
                chatChannelEntity.DateInactiveUTC = dateUtc;
                chatChannelEntity.Save();

                // A message with no user and the system sender type records in the channel that
                // the session ended.
                var messageEntity = new ChatChannelMessageEntity
                {
                    ChatChannelID = chatChannelEntity.ChatChannelID,
                    IsHTML = false,
                    DateSubmittedUTC = dateUtc,
                    UserID = null,
                    TextSubmitted = GlobalStrings.AgentChat_SessionEnded,
                    ChatSenderType = (int)ChatChannelMessageEntity.ChatSenderTypes.FromSystem,
                };
                messageEntity.Save();
            }
        }

        public static void DeleteChatChannel(int chatChannelID)
        {
            ChatChannelEntity chatChannelEntity = ChatChannelEntity.Get(chatChannelID);
            if (chatChannelEntity != null)
            {
                chatChannelEntity.DateInactiveUTC = DateTime.UtcNow;
                chatChannelEntity.DateDeletedUTC = DateTime.UtcNow;
                chatChannelEntity.Save();
            }
        }

        /// <summary>
        /// Unlike DeleteChatChannel, which only sets timestamps, this removes the record and so
        /// cannot be recovered.
        /// </summary>
        public static void PurgeChatChannel(int chatChannelID)
        {
            ChatChannelEntity.Delete(chatChannelID);
        }

        public static void RecoverChatChannel(int chatChannelID)
        {
            ChatChannelEntity chatChannelEntity = ChatChannelEntity.Get(chatChannelID);
            // Channels that are not soft-deleted are left as they are.
            if (chatChannelEntity != null && chatChannelEntity.IsDeleted)
            {
                // Recovered short-lived channels stay inactive, while other channels become active
                // again.
                if (!chatChannelEntity.IsShortLivedChannel)
                    chatChannelEntity.DateInactiveUTC = null;
                
                chatChannelEntity.DateDeletedUTC = null;
                chatChannelEntity.Save();
            }
        }

        public override void Save()
        {
            base.Save();
            BridaNix.Data.Caching.ChatChannelCache.Clear();
        }
        #endregion
    }
}
