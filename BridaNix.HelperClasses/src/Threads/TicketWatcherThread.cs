/*
 * Runs a background loop that does scheduled ticket maintenance: auto-close, auto-delete, purging
 * of deleted tickets and of spam, rebalancing, and assignment of queued tickets. After a 60-second
 * start-up wait it wakes every 5 seconds. Only while no database upgrade is pending and the
 * license is activated, it runs each job whose next-run time has passed. Each job returns its own
 * next-run time, which the loop stores in the matching public field; intervals range from 15
 * seconds for assignment to 60 minutes for deletion and purging. Each job sits in its own try
 * block, so a failure in one is reported without stopping the others.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BridaNix.Business.Tickets;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.HelperClasses;
using EvbeDex.Licensing;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.Email;
using BridaNix.HelperClasses.BusinessLogic;

namespace BridaNix.HelperClasses.Threads
{
    public class TicketWatcherThread
    {
        private const int LoopWaitSeconds = 5;

        /// <summary>
        /// All start at MinValue, so every job runs on the first eligible pass. A job that throws
        /// does not update its field and is tried again on the next 5-second pass.
        /// </summary>
        public DateTime NextAutoCloseDateUTC = DateTime.MinValue;
        public DateTime NextAutoDeleteDateUTC = DateTime.MinValue;
        public DateTime NextAutoPurgeDateUTC = DateTime.MinValue;
        public DateTime NextAutoPurgeSpamDateUTC = DateTime.MinValue;
        public DateTime NextRebalanceDateUTC = DateTime.MinValue;
        public DateTime NextAssignTicketDateUTC = DateTime.MinValue;

        public Thread WorkerThread;
        public void Start()
        {
            WorkerThread = new Thread(LoopThreadFunc)
                          {
                              Name = "WatcherThread",
                              IsBackground = true
                          };
            WorkerThread.Start();
        }

        public void LoopThreadFunc()
        {
            // Wait a bit before starting watcher to allow server and database to finish startup first
            Thread.Sleep(60000);

            while (true)
            {
                try
                {
                    if (DatabaseUpgrade.NeedsUpgrade == false && Licensing.IsLicenseActivated == true)
                    {
                        // Auto Close
                        try
                        {
                            if (NextAutoCloseDateUTC <= DateTime.UtcNow) NextAutoCloseDateUTC = RunAutoClose();
                        }
                        catch (Exception ex)
                        {
                            ProblemHandler.ReportProblem(ex, "Exception in Ticket Watcher Thread", true, false);
                        }

                        // Auto Delete
                        try
                        {
                            if (NextAutoDeleteDateUTC <= DateTime.UtcNow) NextAutoDeleteDateUTC = RunAutoDelete();
                        }
                        catch (Exception ex)
                        {
                            ProblemHandler.ReportProblem(ex, "Exception in Ticket Watcher Thread", true, false);
                        }

                        // Auto Purge
                        try
                        {
                            if (NextAutoPurgeDateUTC <= DateTime.UtcNow) NextAutoPurgeDateUTC = RunAutoPurge();
                        }
                        catch (Exception ex)
                        {
                            ProblemHandler.ReportProblem(ex, "Exception in Ticket Watcher Thread", true, false);
                        }

                        // Auto Purge Spam
                        try
                        {
                            if (NextAutoPurgeSpamDateUTC <= DateTime.UtcNow) NextAutoPurgeSpamDateUTC = RunAutoPurgeSpam();
                        }
                        catch (Exception ex)
                        {
                            ProblemHandler.ReportProblem(ex, "Exception in Ticket Watcher Thread", true, false);
                        }

                        // Rebalance
                        try
                        {
                            if (NextRebalanceDateUTC <= DateTime.UtcNow) NextRebalanceDateUTC = RunRebalance();
                        }
                        catch (Exception ex)
                        {
                            ProblemHandler.ReportProblem(ex, "Exception in Ticket Watcher Thread", true, false);
                        }

                        // Assign Tickets
                        try
                        {
                            if (NextAssignTicketDateUTC <= DateTime.UtcNow) NextAssignTicketDateUTC = RunAssignTickets();
                        }
                        catch (Exception ex)
                        {
                            ProblemHandler.ReportProblem(ex, "Exception in Ticket Watcher Thread", true, false);
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    // ignore this one - it's just the thread aborting
                }
                catch (Exception ex)
                {
                    ProblemHandler.ReportProblem(ex, "Exception in Ticket Watcher Thread", true, false);
                }
                // Waits the same 5 seconds whether the pass did work, was skipped or failed.
                Thread.Sleep(LoopWaitSeconds * 1000);
            }
        }

        /// <summary>
        /// Delegates to the rebalance check and schedules the next one a minute later.
        /// </summary>
        private static DateTime RunRebalance()
        {
            TicketRebalance.CheckOnInterval();
            return DateTime.UtcNow.AddMinutes(1);
        }

        /// <summary>
        /// Assigns queued tickets group by group, every 15 seconds.
        /// </summary>
        private static DateTime RunAssignTickets()
        {
            foreach (GroupEntity group in GroupCache.GetAll())
            {
                // The cached count for the queue user avoids loading tickets for groups with
                // nothing queued; a missing count or zero active tickets skips the group.
                var count = TicketCountCache.Instance.GetByGroupAndUser(group.GroupID, UserEntity.User_Queue);
                if (count != null && count.ActiveTickets > 0)
                {
                    var tickets = TicketEntity.GetQueuedTickets(group.GroupID, false);

                    foreach (TicketEntity ticket in tickets)
                    {
                        // The best user is asked for again for each ticket. When none is returned,
                        // the ticket stays queued and is retried on a later pass.
                        UserEntity user = TicketAssignments.GetBestUser(group.GroupID);
                        if (user != null)
                        {
                            // Assignment comes first, then CountTicketAssigned for the group and
                            // user, then the alerts and the forward, all for the same ticket.
                            TicketAssignments.AssignTicket(ticket, group.DepartmentID,
                                                                   group.GroupID, user.UserID, UserEntity.User_Queue,
                                                                   InterfaceUsedTypes.WatcherThread);
                            UserInGroupEntity.CountTicketAssigned(group.GroupID, user.UserID);
                            TicketHandling.SendAlertsIfNeeded(ticket);
                            TicketHandling.SendForwardToAgent(ticket);
                        }
                    }
                }
            }
            return DateTime.UtcNow.AddSeconds(15);
        }

        /// <summary>
        /// Loads the AutoClose email template once per run, closes idle tickets in each qualifying
        /// department, and schedules the next run 10 minutes later.
        /// </summary>
        private static DateTime RunAutoClose()
        {
            // Get the email template
            EmailTemplateEntity template = EmailTemplateEntity.Get("AutoClose");
            foreach (DepartmentEntity department in DepartmentEntity.GetAll())
            {
                // Deleted or internal departments are skipped, as are departments with an hour
                // limit of 0 or less.
                if (department.AutoCloseEnabled && department.AutoCloseHours > 0 && department.IsDeleted == false && department.IsInternal == false)
                {
                    // Example: AutoCloseHours 72 gives a cutoff three days before now;
                    // GetTicketIDsToAutoClose decides which tickets qualify against it.
                    DateTime cutoffDate = DateTime.UtcNow.AddHours(department.AutoCloseHours * -1);

                    List<int> OpenTicketsToClose = TicketEntity.GetTicketIDsToAutoClose(cutoffDate, department.DepartmentID);

                    foreach (int ticketid in OpenTicketsToClose)
                    {
                        TicketEntity theTicket = TicketEntity.Get(ticketid);
                        // Each ticket is loaded one at a time, given status ID 3 and saved. The
                        // run is then logged with the cutoff and the ticket's idle start time.
                        theTicket.TicketStatusID = 3;
                        theTicket.Save(0, InterfaceUsedTypes.WatcherThread);
                        TicketDebugLog.Append(
                            "Auto-Close run for ticket number {0} - cutoff {1:G} - ticket waiting since {2:G}",
                            theTicket.TicketNumber, cutoffDate, theTicket.IdleStartTimeUTC);
                        if (department.AutoCloseSendEmailToClient)
                        {
                            try
                            {
                                // A failed closing email is ignored, so the loop carries on with
                                // the remaining tickets.
                                MailHelper.SendClosingEmail(theTicket.TicketNumber, template);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            return DateTime.UtcNow.AddMinutes(10);
        }

        private static DateTime RunAutoDelete()
        {
            foreach (DepartmentEntity department in DepartmentEntity.GetAll())
            {
                // A retention of fewer than 7 days disables auto-delete for the department, as
                // does a deleted or internal department. Example: 30 days gives a cutoff 30 days
                // before now.
                if (department.AutoDeleteEnabled && department.AutoDeleteDays >= 7 && department.IsDeleted == false && department.IsInternal == false)
                {
                    DateTime cutoffDate = DateTime.UtcNow.AddDays(department.AutoDeleteDays * -1);
                    List<int> OpenTicketsToDelete = TicketEntity.GetTicketIDsToAutoDelete(cutoffDate, department.AutoDeleteIncludeResolvedTickets, department.DepartmentID);

                    foreach (int ticketid in OpenTicketsToDelete)
                    {
                        // Tickets are marked as deleted one at a time rather than removed.
                        TicketHandling.MarkAsDeleted(ticketid, 0, false, InterfaceUsedTypes.WatcherThread);
                    }
                }
            }
            return DateTime.UtcNow.AddMinutes(60);
        }

        private static DateTime RunAutoPurge()
        {
            foreach (DepartmentEntity department in DepartmentEntity.GetAll())
            {
                if (department.AutoPurgeEnabled && department.AutoPurgeDays > 0 && department.IsDeleted == false && department.IsInternal == false)
                {
                    DateTime cutoffDate = DateTime.UtcNow.AddDays(department.AutoPurgeDays * -1);
                    // RunAutoPurgeSpam makes the same call with true and its own day setting.
                    List<int> OpenTicketsToPurge = TicketEntity.GetTicketIDsToAutoPurge(cutoffDate, false, department.DepartmentID);

                    foreach (int ticketid in OpenTicketsToPurge)
                    {
                        TicketHandling.PurgeDeletedTicket(ticketid, 0);
                    }
                }
            }
            return DateTime.UtcNow.AddMinutes(60);
        }

        private static DateTime RunAutoPurgeSpam()
        {
            // Every exception is caught here, so failures do not reach the loop's reporting, and
            // the next run is still set 60 minutes ahead.
            try
            {
                foreach (DepartmentEntity department in DepartmentEntity.GetAll())
                {
                    if (department.AutoPurgeSpamEnabled && department.AutoPurgeSpamDays > 0 &&
                                department.IsDeleted == false && department.IsInternal == false)
                    {
                        DateTime cutoffDate = DateTime.UtcNow.AddDays(department.AutoPurgeSpamDays * -1);
                        List<int> OpenTicketsToPurge = TicketEntity.GetTicketIDsToAutoPurge(cutoffDate, true, department.DepartmentID);

                        foreach (int ticketid in OpenTicketsToPurge)
                        {
                            TicketHandling.PurgeDeletedTicket(ticketid, 0);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return DateTime.UtcNow.AddMinutes(60);
        }
    }
}
