/*
 * Records ticket history rows and reads them back. StoreEvent copies a ticket's current
 * department, group, user, status and priority into a new log row stamped with the current UTC
 * time and saves it. GetByTicketID and GetMostRecentEventByTicketID build parameterised queries on
 * the ticket ID, optionally narrowed to one event type and ordered by event time. Save gives new
 * rows a value from a counter that is static, so it is shared by every instance and thread.
 */
namespace BridaNix.Data
{
    using BridaNix.Data.HelperClasses;
    using BridaNix.Data.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Text;
    using System.Threading;

    [Serializable]
    public class TicketEventLogEntity : TicketEventLogEntityBase
    {
        private static int _NewUniquifier = 0;
        protected static Int16 NewUniquifier
        {
            get
            {
                // Interlocked.Increment returns the new value, so the first call gives 1 and the
                // 10000th gives 0; the modulo keeps the result within Int16 range.
                return (Int16)(Interlocked.Increment(ref _NewUniquifier) % 10000);

            }
        }
        /// <summary>
        /// Returns the filename of the icon that represents this type of event log entry
        /// </summary>
        public string IconFilename
        {
            get
            {
                // Event types without a case here, including unknown IDs, get an empty filename.
                switch ((EventTypeEntity.EventTypes) EventTypeID)
                {
                    case EventTypeEntity.EventTypes.Ticket_StatusChanged:
                        return "red.gif";
                    case EventTypeEntity.EventTypes.Ticket_Transfer:
                        return "Transfer.gif";
                    case EventTypeEntity.EventTypes.Ticket_IncomingMessage:
                        return "Read.gif";
                    case EventTypeEntity.EventTypes.Ticket_OutgoingMessage:
                        return "Read.gif";
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Returns the display name of the event type of this entry
        /// </summary>
        public string Description
        {
            get
            {
                return EventTypeEntity.Get(EventTypeID).DisplayName;
            }
        }

        public override void Save()
        {
            // A Uniquifier that was set explicitly is kept; only new rows still at 0 draw one from
            // the counter. If the counter itself yields 0, the row is saved with 0.
            if (IsNewRow && Uniquifier == 0)
                Uniquifier = NewUniquifier;

            base.Save();
        }

        public static void DeleteByTicketID(int ticketID)
        {
            DataLayerShortcut.ExecuteNonQuery("delete from " + TableName + " where TicketID=@ticketid", 
                new SqlParameter("@ticketid", ticketID));
        }
        public static TicketEventLogEntity StoreEvent(EventTypeEntity.EventTypes eventType, TicketEntity ticket, int UserIDTakingAction, BridaNix.Data.HelperClasses.InterfaceUsedTypes interfaceUsed)
        {
            // A user ID of 0 is recorded as the queue user, so every row names an actor.
            if (UserIDTakingAction == 0)
                UserIDTakingAction = UserEntity.User_Queue;

            var teLog = new TicketEventLogEntity()
                            {
                                EventDateUTC = DateTimeProxy.UtcNow,
                                EventTypeID = (int)eventType,
                                TicketID = ticket.TicketID,
                                UserIDTakingAction = UserIDTakingAction,
                                InterfaceUsed = (int)interfaceUsed,
                                DepartmentID = ticket.DepartmentID,
                                GroupID = ticket.GroupID,
                                UserID = ticket.UserID,
                                TicketStatusID = ticket.TicketStatusID,
                                TicketPriorityID = ticket.TicketPriorityID
                            };

            // Save errors are swallowed so the action being logged goes on; the returned entity
            // may then never have been stored, and the caller cannot tell.
            try
            {
                teLog.Save();
            }
            catch
            {
                //In case of error saving, proceed
            }
            return teLog;
            
        }

        public static List<TicketEventLogEntity> GetByTicketID(int TicketID, EventTypeEntity.EventTypes? eventType, bool descendingOrder)
        {
            var paramList = new List<SqlParameter>();
            var sb = new StringBuilder();
            sb.Append("select * from " + TableName + " where TicketID = @TicketID");
            paramList.Add(new SqlParameter("@TicketID", TicketID));
            // The event-type filter and its parameter are added together, so the SQL text and the
            // parameter list always match.
            if (eventType.HasValue)
            {
                sb.Append(" and EventTypeID = @et");
                paramList.Add(new SqlParameter("@et", (int) eventType.Value));
            }

            // Only the literals "asc" or "desc" are appended, so no caller text reaches the ORDER
            // BY.
            sb.AppendFormat(" order by EventDateUTC {0}", descendingOrder ? "desc" : "asc");

            return GetListFromQuery(sb.ToString(), paramList.ToArray());
        }

        public static TicketEventLogEntity GetMostRecentEventByTicketID(int TicketID, EventTypeEntity.EventTypes? eventType)
        {
            var paramList = new List<SqlParameter>();
            var sb = new StringBuilder();
            sb.Append("select * from " + TableName + " where TicketID = @TicketID");
            paramList.Add(new SqlParameter("@TicketID", TicketID));
            if (eventType.HasValue)
            {
                sb.Append(" and EventTypeID = @et");
                paramList.Add(new SqlParameter("@et", (int)eventType.Value));
            }

            // Descending order puts the newest event first, so the single row asked for by the
            // limit below is the latest one.
            sb.Append(" order by EventDateUTC desc");

            return GetItemFromQuery(Utilities.QueryTools.Limit(sb.ToString(), 1), paramList.ToArray());


        }
    }
}
