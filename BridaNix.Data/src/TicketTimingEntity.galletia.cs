/*
 * Tracks how long a ticket stays in each state by keeping an open timing row, one with no end
 * time, that holds the ticket's current department, group, user, status, priority and
 * response-time flags. SetCurrentStatus closes the open row and starts a new one when the open row
 * is at least two seconds old; otherwise it rewrites the open row in place.
 */
namespace BridaNix.Data
{
    using System;
    using System.Data.SqlClient;
    using BridaNix.Data.Utilities;

    [Serializable]
    public class TicketTimingEntity : TicketTimingEntityBase
    {
        public static void SetCurrentStatus(TicketEntity ticket, bool CountInResponseTime, bool CountInInitialResponseTime)
        {
            DateTime providedTimingTime = DateTimeProxy.UtcNow;

            TicketTimingEntity timing = TicketTimingEntity.GetMostRecentByTicketID(ticket.TicketID);
            if (timing != null)
            {
                TimeSpan elapsed = providedTimingTime - timing.TimingStartUTC;
                // Example: an open row started 1.5 s ago is reused and overwritten. One started 90
                // s ago gets its end time set and ElapsedSeconds 90, with fractions truncated.
                // Because of Math.Abs, a start 2 s or more in the future also closes the row.
                if (Math.Abs(elapsed.TotalSeconds) >= 2.0)
                {
                    timing.TimingEndUTC = providedTimingTime;
                    timing.ElapsedSeconds = (int)(timing.TimingEndUTC - timing.TimingStartUTC).TotalSeconds;
                    timing.Save();
                    timing = null;
                }
            }

            if (timing == null)
            {
                timing = new TicketTimingEntity();
                // The new row starts at the same timestamp that closed the previous one, so
                // consecutive timings meet with no gap.
                timing.TimingStartUTC = providedTimingTime;
                timing.TicketID = ticket.TicketID;
                timing.ElapsedSeconds = 0L;
            }

            timing.DepartmentID = ticket.DepartmentID;
            timing.GroupID = ticket.GroupID;
            timing.UserID = ticket.UserID;
            timing.TicketStatusID = ticket.TicketStatusID;
            timing.TicketPriorityID = ticket.TicketPriorityID;
            timing.CountInResponseTime = CountInResponseTime;
            timing.CountInInitialResponseTime = CountInInitialResponseTime;
            timing.Save();
        }

        public static TicketTimingEntity GetMostRecentByTicketID(int ticketID)
        {
            // Returns an open row for the ticket, one whose TimingEndUTC is null, limited to one
            // row, or null when none is open.
            return TicketTimingEntity.GetItemFromQuery(
                QueryTools.Limit(string.Format("select * from {0} where  TicketID = @tid and TimingEndUTC is null",
                TicketTimingEntity.TableName), 1), new SqlParameter("@tid", ticketID));
        }
    }
}
