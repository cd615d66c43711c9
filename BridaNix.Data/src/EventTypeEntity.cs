/*
 * Seeds the stored event types with a fixed catalogue and creates only the entries that are not
 * already present. The EventTypes enum supplies the numeric IDs. EnsureEventTypesCreated pairs
 * each ID with an English name and a "~Events_..." display string in private EventTypeData
 * records, then passes the list to CreateEventTypesFromList. That method loads the existing
 * entities with GetAll, indexes them by EventTypeID, and saves a new EventTypeEntity for each ID
 * it does not find. Existing rows are never changed, so a repeated call adds nothing once every
 * listed ID is stored.
 */
namespace BridaNix.Data
{
    using System.Collections.Generic;

    using CoreLab.MySql;

    /// <summary>
    /// Class that represents a specific EventType
    /// </summary>
    [System.Serializable]
    public class EventTypeEntity : EventTypeEntityBase
    {
        /// <summary>
        /// The numeric values are the EventTypeID keys stored and matched against existing rows,
        /// grouped by area in blocks: 100s user, 200s user-in-group, 1000s KB article, 1100s chat,
        /// 1200s ticket, 1400s canned reply, 1500s news, 1600s general, 1700s chat channel.
        /// Renumbering an existing member does not move its row. The old row stays under the old
        /// ID, and the next seeding call creates a separate row under the new one.
        /// </summary>
        public enum EventTypes
        {
            User_Login = 100,
            User_Logout = 101,
            User_StartAFK = 102,
            User_StopAFK = 103,
            /// <summary>
            /// This block sits at 200–204, apart from the plain user events at 100–103. New members
            /// should take an unused value inside their area's block so they cannot collide with
            /// another area.
            /// </summary>
            UserInGroup_StartReceivingTickets = 200,
            UserInGroup_StopReceivingTickets = 201,
            UserInGroup_StartReceivingChats = 202,
            UserInGroup_StopReceivingChats = 203,
            UserInGroup_HandoffTickets = 204,
            KbArticle_Created = 1000,
            KbArticle_Modified = 1001,
            KbArticle_Reviewed = 1002,
            KbArticle_Deleted = 1003,
            KbArticle_FlaggedForReview = 1004,
            Chat_Started = 1100,
            Chat_Ended = 1101,
            Chat_Transfer = 1102,
            Chat_Deleted = 1103,
            Chat_DisconnectedFromUser = 1104,
            Chat_DisconnectedFromAgent = 1105,
            Chat_AttachedToTicket = 1106,
            Chat_DetachedFromTicket = 1107,
            Chat_IncomingMessage = 1108,
            Chat_OutgoingMessage = 1109,
            Chat_ForcedChat = 1110,
            Chat_AcceptedChat = 1111,
            Chat_ClosedByUser = 1112,
            Chat_ClosedByAgent = 1113,
            Ticket_Created = 1200,
            Ticket_StatusChanged = 1201,
            Ticket_PriorityChanged = 1202,
            Ticket_PinnedToAgent = 1203,
            Ticket_UnpinnedToAgent = 1204,
            Ticket_IncomingMessage = 1205,
            Ticket_OutgoingMessage = 1206,
            Ticket_Viewed = 1207,
            Ticket_Transfer = 1208,
            Ticket_Deleted = 1209,
            Ticket_ForwardSent = 1210,
            CannedReply_Created = 1400,
            CannedReply_Modified = 1401,
            CannedReply_Reviewed = 1402,
            CannedReply_Deleted = 1403,
            CannedReply_FlaggedForReview = 1404,
            CannedReply_InsertedIntoTicket = 1405,
            News_Created = 1500,
            News_Modified = 1501,
            News_Reviewed = 1502,
            News_Deleted = 1503,
            News_FlaggedForReview = 1504,
            General_InvitedChat = 1600,
            General_RejectedChat = 1601,
            General_InviteIgnoredChat = 1602,
            General_VisitorRemoved = 1603,
            General_VisitorPurged = 1604,
            ChatChannel_Joined = 1700,
            ChatChannel_Left = 1701,
            ChatChannel_Invited = 1702
        }

        /// <summary>
        /// This is an immutable seed record used only to feed CreateEventTypesFromList. It carries
        /// the three values copied onto a new EventTypeEntity when its ID is missing from storage.
        /// </summary>
        private struct EventTypeData
        {
            public readonly string DisplayName;
            public readonly string EnglishName;
            public readonly int EventTypeID;

            /// <summary>
            /// The argument order is English name first, then display name. The catalogue passes
            /// the readable text second and the "~Events_..." string third, and both end up in the
            /// matching fields.
            /// </summary>
            public EventTypeData(EventTypes eventType, string englishName, string displayName)
            {
                // The enum is stored as its underlying int, so for example
                // EventTypes.Ticket_Created becomes 1200. That number is the key compared against
                // stored rows.
                this.EventTypeID = (int)eventType;
                this.EnglishName = englishName;
                this.DisplayName = displayName;
            }
        }

        /// <summary>
        /// This is the public entry point, and it is safe to call repeatedly because only missing
        /// IDs are inserted. An enum member with no entry in the list below never gets a stored
        /// row. Changing a name here does not update a row that already exists, because existing
        /// IDs are skipped entirely.
        /// </summary>
        public static void EnsureEventTypesCreated()
        {
            // List order has no effect, since matching is done by ID. The dictionary is not
            // updated after a save, so a duplicated ID in this list would cause a second Save
            // attempt for that ID within the same call.
            CreateEventTypesFromList(new List<EventTypeData>
                {
                       new EventTypeData(EventTypes.User_Login, "User Login", "~Events_User_Login"),
                       new EventTypeData(EventTypes.User_Logout, "User Logout", "~Events_User_Logout"),
                       new EventTypeData(EventTypes.User_StartAFK, "User AFK on", "~Events_User_StartAFK"),
                       new EventTypeData(EventTypes.User_StopAFK, "User AFK off", "~Events_User_StopAFK"),
                       new EventTypeData(EventTypes.UserInGroup_StartReceivingTickets, "Start Receiving Tickets", "~Events_UserInGroup_StartReceivingTickets"),
                       new EventTypeData(EventTypes.UserInGroup_StopReceivingTickets, "Stop Receiving Tickets", "~Events_UserInGroup_StopReceivingTickets"),
                       new EventTypeData(EventTypes.UserInGroup_StartReceivingChats, "Start Receiving Chats", "~Events_UserInGroup_StartReceivingChats"),
                       new EventTypeData(EventTypes.UserInGroup_StopReceivingChats, "Stop Receiving Chats", "~Events_UserInGroup_StopReceivingChats"),
                       new EventTypeData(EventTypes.UserInGroup_HandoffTickets, "Handoff Tickets", "~Events_UserInGroup_HandoffTickets"),
                       new EventTypeData(EventTypes.KbArticle_Created, "KB Article Created", "~Events_KbArticle_Created"),
                       new EventTypeData(EventTypes.KbArticle_Modified, "KB Article Modified", "~Events_KbArticle_Modified"),
                       new EventTypeData(EventTypes.KbArticle_Reviewed, "KB Article Reviewed", "~Events_KbArticle_Reviewed"),
                       new EventTypeData(EventTypes.KbArticle_Deleted, "KB Article Deleted", "~Events_KbArticle_Deleted"),
                       new EventTypeData(EventTypes.KbArticle_FlaggedForReview, "KB Article Flagged for Review", "~Events_KbArticle_FlaggedForReview"),
                       new EventTypeData(EventTypes.Chat_Started, "Chat Started", "~Events_Chat_Started"),
                       new EventTypeData(EventTypes.Chat_Ended, "Chat Ended", "~Events_Chat_Ended"),
                       new EventTypeData(EventTypes.Chat_Transfer, "Chat Transfer", "~Events_Chat_Transfer"),
                       new EventTypeData(EventTypes.Chat_Deleted, "Chat Deleted", "~Events_Chat_Deleted"),
                       new EventTypeData(EventTypes.Chat_DisconnectedFromUser, "Chat Disconnected From User", "~Events_Chat_DisconnectedFromUser"),
                       new EventTypeData(EventTypes.Chat_DisconnectedFromAgent, "Chat Disconnected From Agent", "~Events_Chat_DisconnectedFromAgent"),
                       new EventTypeData(EventTypes.Chat_AttachedToTicket, "Chat Attached To Ticket", "~Events_Chat_AttachedToTicket"),
                       new EventTypeData(EventTypes.Chat_DetachedFromTicket, "Chat Detached From Ticket", "~Events_Chat_DetachedFromTicket"),
                       new EventTypeData(EventTypes.Chat_IncomingMessage, "Chat Incoming Message", "~Events_Chat_IncomingMessage"),
                       new EventTypeData(EventTypes.Chat_OutgoingMessage, "Chat Outgoing Message", "~Events_Chat_OutgoingMessage"),
                       new EventTypeData(EventTypes.Chat_ForcedChat, "Chat Forced", "~Events_WhosOn_ForcedChat"),
                       new EventTypeData(EventTypes.Chat_AcceptedChat, "Chat Accepted", "~Events_WhosOn_AcceptedChat"),
                       new EventTypeData(EventTypes.Chat_ClosedByUser, "Chat Closed by User", "~Events_Chat_ClosedByUser"),
                       new EventTypeData(EventTypes.Chat_ClosedByAgent, "Chat Closed by Agent", "~Events_Chat_ClosedByAgent"),
                       new EventTypeData(EventTypes.Ticket_Created, "Ticket Created", "~Events_Ticket_Created"),
                       new EventTypeData(EventTypes.Ticket_StatusChanged, "Ticket Status Changed", "~Events_Ticket_StatusChanged"),
                       new EventTypeData(EventTypes.Ticket_PriorityChanged, "Ticket Priority Changed", "~Events_Ticket_PriorityChanged"),
                       new EventTypeData(EventTypes.Ticket_PinnedToAgent, "Ticket Pinned", "~Events_Ticket_PinnedToAgent"),
                       new EventTypeData(EventTypes.Ticket_UnpinnedToAgent, "Ticket Unpinned", "~Events_Ticket_UnpinnedToAgent"),
                       new EventTypeData(EventTypes.Ticket_IncomingMessage, "Ticket Incoming Message", "~Events_Ticket_IncomingMessage"),
                       new EventTypeData(EventTypes.Ticket_OutgoingMessage, "Ticket Outgoing Message", "~Events_Ticket_OutgoingMessage"),
                       new EventTypeData(EventTypes.Ticket_Viewed, "Ticket Viewed", "~Events_Ticket_Viewed"),
                       new EventTypeData(EventTypes.Ticket_Transfer, "Ticket Transfer", "~Events_Ticket_Transfer"),
                       new EventTypeData(EventTypes.Ticket_Deleted, "Ticket Deleted", "~Events_Ticket_Deleted"),
                       new EventTypeData(EventTypes.Ticket_ForwardSent, "Ticket Forward Sent", "~Events_Ticket_ForwardSent"),
                       new EventTypeData(EventTypes.CannedReply_Created, "Canned Reply Created", "~Events_CannedReply_Created"),
                       new EventTypeData(EventTypes.CannedReply_Modified, "Canned Reply Modified", "~Events_CannedReply_Modified"),
                       new EventTypeData(EventTypes.CannedReply_Reviewed, "Canned Reply Reviewed", "~Events_CannedReply_Reviewed"),
                       new EventTypeData(EventTypes.CannedReply_Deleted, "Canned Reply Deleted", "~Events_CannedReply_Deleted"),
                       new EventTypeData(EventTypes.CannedReply_FlaggedForReview, "Canned Reply Flagged for Review", "~Events_CannedReply_FlaggedForReview"),
                       new EventTypeData(EventTypes.CannedReply_InsertedIntoTicket, "Canned Reply Inserted into Ticket", "~Events_CannedReply_InsertedIntoTicket"),
                       new EventTypeData(EventTypes.News_Created, "News Item Created", "~Events_News_Created"),
                       new EventTypeData(EventTypes.News_Modified, "News Item Modified", "~Events_News_Modified"),
                       new EventTypeData(EventTypes.News_Reviewed, "News Item Reviewed", "~Events_News_Reviewed"),
                       new EventTypeData(EventTypes.News_Deleted, "News Item Deleted", "~Events_News_Deleted"),
                       new EventTypeData(EventTypes.News_FlaggedForReview, "News Item Flagged for Review", "~Events_News_FlaggedForReview"),
                       new EventTypeData(EventTypes.General_InvitedChat, "Chat Invited", "~Events_WhosOn_Invited"),
                       new EventTypeData(EventTypes.General_RejectedChat, "Chat Rejected", "~Events_WhosOn_InviteRejected"),
                       new EventTypeData(EventTypes.General_InviteIgnoredChat, "Chat Invitation Ignored", "~Events_WhosOn_InviteIgnored"),
                       new EventTypeData(EventTypes.General_VisitorRemoved, "Visitor Removed", "~Events_WhosOn_VisitorRemoved"),
                       new EventTypeData(EventTypes.General_VisitorPurged, "Visitor Purged", "~Events_WhosOn_VisitorPurged"),
                       new EventTypeData(EventTypes.ChatChannel_Joined, "Chat Channel Joined", "~Events_ChatChannel_Joined"),
                       new EventTypeData(EventTypes.ChatChannel_Left, "Chat Channel Left", "~Events_ChatChannel_Left"),
                       new EventTypeData(EventTypes.ChatChannel_Invited, "Chat Channel Invited", "~Events_ChatChannel_Invited"),
                });
        }

        /// <summary>
        /// Works in two passes. The first pass builds an ID-to-entity map of what is already
        /// stored. The second walks the requested list and inserts only the IDs absent from that
        /// map. Each insert is independent, so one failing entry does not stop the rest.
        /// </summary>
        private static void CreateEventTypesFromList(List<EventTypeData> events)
        {
            // This read is outside any try block, so an exception from GetAll propagates to the
            // caller and nothing is inserted.
            var eventTypes = GetAll();
            var dictionary = new Dictionary<int, EventTypeEntity>();

            // The indexer assignment is used instead of Add, so several stored rows sharing one
            // EventTypeID do not throw. The last one read simply wins, and only the key's presence
            // matters afterwards.
            foreach (var eventType in eventTypes)
                dictionary[eventType.EventTypeID] = eventType;

            foreach (var setting in events)
            {
                // This check compares IDs only. An existing row with a different English or
                // display name counts as present and is left as it is.
                if (!dictionary.ContainsKey(setting.EventTypeID))
                {
                    // Any exception from building or saving this one entity is swallowed, and the
                    // loop moves on to the next entry. The missing ID is retried on the next call,
                    // because it will still be absent from what GetAll returns.
                    try
                    {
                        // The object initializer copies the seed values onto the entity's own
                        // properties. EventTypeID keeps the enum's number, so the stored key
                        // matches what later lookups by EventTypes value will use.
                        var newEventType = new EventTypeEntity
                                      {
                                          EventTypeID = setting.EventTypeID,
                                          DisplayName = setting.DisplayName,
                                          EnglishName = setting.EnglishName
                                      };
                        // Each new entity is persisted on its own as soon as it is built, so
                        // entries saved before a later failure stay stored.
                        newEventType.Save();
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
