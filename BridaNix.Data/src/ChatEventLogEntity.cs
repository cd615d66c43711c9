using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using System.Threading;
using BridaNix.Data.HelperClasses;
using BridaNix.Data.Utilities;

namespace BridaNix.Data
{
    /// <summary>
    /// Entity class which represents the entity 'ChatEventLog'.
    /// </summary>
    [Serializable]
    public class ChatEventLogEntity : ChatEventLogEntityBase
    {
        /// <summary>
        /// Shared by every instance and every thread, so the counter is only touched through
        /// Interlocked.
        /// </summary>
        private static int _NewUniquifier;
        protected static System.Int16 NewUniquifier
        {
            // The remainder keeps the value between 0 and 9999, so the cast to Int16 never
            // overflows. Once the counter wraps past int.MaxValue the remainder goes negative,
            // down to -9999.
            get { return (System.Int16)(Interlocked.Increment(ref _NewUniquifier) % 10000); }
        }

        /// <summary> The icon filename for the event tyoe of this event</summary>
        public string IconFilename
        {
            get
            {
                switch ((EventTypeEntity.EventTypes)EventTypeID)
                {
                    case EventTypeEntity.EventTypes.Chat_Ended:
                    case EventTypeEntity.EventTypes.Chat_DisconnectedFromUser:
                    case EventTypeEntity.EventTypes.Chat_DisconnectedFromAgent:
                        return "red.gif";
                    case EventTypeEntity.EventTypes.Chat_Transfer:
                        return "Transfer.gif";
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary> The description of the event for this event</summary>
        public string Description
        {
            get { return EventTypeEntity.Get(EventTypeID).DisplayName; }
        }

        /// <summary> Saves the data in memory to a databse. Creates an insert/update and uniquifies the row first automatically</summary>
        public override void Save()
        {
            // A uniquifier is assigned only to a new row that doesn't have one yet, so a value set
            // by the caller is kept. A counter result of 0 leaves the row at 0.
            if (IsNewRow && (Uniquifier == 0))
            {
                // Every 10000th call yields 0 again, so two rows can share a value once the
                // counter has gone round.
                Uniquifier = NewUniquifier;
            }
            base.Save();
        }

        /// <summary>
        /// Stores chat event information for the given chat and event type. This is kept separate from the chat event datastore so that the two can be archived independently. This allows for reports/lists one of the event types quicker as the datasets won't be so large.
        /// </summary>
        /// <param name="eventType">Type of event that is being stored</param>
        /// <param name="chat">Chat for which the event is being stored. The chat object will not be refreshed as part of the storing, so make sure its upto date before calling the method.</param>
        /// <param name="UserIDTakingAction">User which is taking the event's action</param>
        /// <param name="interfaceUsed">Interface tool allowing the user to perform the action</param>
        /// <returns>Event all saved</returns>
        public static ChatEventLogEntity StoreEvent(EventTypeEntity.EventTypes eventType, ChatEntity chat, int UserIDTakingAction, HelperClasses.InterfaceUsedTypes interfaceUsed)
        {
            // A user id of 0 is recorded as the queue user rather than stored as 0.
            if (UserIDTakingAction == 0) UserIDTakingAction = UserEntity.User_Queue;

            ChatEventLogEntity chatEvent = new ChatEventLogEntity()
            {
                EventDateUTC = DateTimeProxy.UtcNow,
                EventTypeID = (int)eventType,
                ChatID = chat.ChatID,
                UserIDTakingAction = UserIDTakingAction,
                InterfaceUsed = (int)interfaceUsed,
                DepartmentID = chat.DepartmentID,
                GroupID = chat.GroupID,
                UserID = chat.UserID
            };

            // Exceptions in logging should be ignored
            try
            {
                // Any failure to save is swallowed. The caller still gets the entity back, but it
                // may never have been written.
                chatEvent.Save();
            }
            catch { }

            return chatEvent;
        }

        /// <summary> Retrieves all of the ChatEventLog rows in the database for the given chat</summary>
        /// <param name="ChatID">Chat to retrieve the event log entries for</param>
        /// <param name="eventType">Type of event to retrieve</param>
        /// <param name="descendingOrder">If true, will sort items by newest to oldest</param>
        public static List<ChatEventLogEntity> GetByChatID(int ChatID, EventTypeEntity.EventTypes? eventType, bool descendingOrder)
        {
            List<SqlParameter> parms = new List<SqlParameter>();

            StringBuilder builder = new StringBuilder();
            // Only the table name is concatenated into the SQL text. The chat id and event type go
            // in as parameters.
            builder.Append("select * from " + ChatEventLogEntity.TableName + " where ChatID = @ChatID");
            parms.Add(new SqlParameter("@ChatID", ChatID));

            if (eventType.HasValue)
            {
                builder.Append(" and EventTypeID = @et");
                parms.Add(new SqlParameter("@et", (int)eventType.Value));
            }

            // Both branches insert a fixed keyword, so no caller text reaches the ORDER BY clause.
            builder.AppendFormat(" order by EventDateUTC {0}", (descendingOrder ? "desc" : "asc"));

            return ChatEventLogEntity.GetListFromQuery(builder.ToString(), parms.ToArray());
        }

        /// <summary> Retrieves all of the ChatEventLog rows in the database for the given chat, filtered by the given type (if provided)</summary>
        /// <param name="ChatID">Chat to retrieve the event log entries for</param>
        /// <param name="eventType">If not null, will filter the search by only event logs matching the chat and of the given event type</param>
        /// <returns>Returns the most recent event</returns>
        public static ChatEventLogEntity GetMostRecentEventByChatID(int ChatID, EventTypeEntity.EventTypes? eventType)
        {
            List<SqlParameter> parms = new List<SqlParameter>();

            StringBuilder builder = new StringBuilder();
            builder.Append("select * from " + ChatEventLogEntity.TableName + " where ChatID = @ChatID");
            parms.Add(new SqlParameter("@ChatID", ChatID));

            if (eventType.HasValue)
            {
                builder.Append(" and EventTypeID = @et");
                parms.Add(new SqlParameter("@et", (int)eventType.Value));
            }

            builder.Append(" order by EventDateUTC desc");

            // The query is cut to a single row, the newest by EventDateUTC. What comes back when
            // the chat has no matching events depends on GetItemFromQuery.
            return GetItemFromQuery(QueryTools.Limit(builder.ToString(), 1), parms.ToArray());
        }
    }
}
