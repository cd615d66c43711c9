/*
 * Runs six periodic ticket-maintenance jobs from each DoWork tick: auto-close, auto-delete,
 * auto-purge, spam purge, rebalancing and queue assignment. The jobs run only while the database
 * needs no upgrade and the license is activated. Each job has its own next-run timestamp, and each
 * Run method returns its next due time, from 15 seconds to 60 minutes later. The jobs run in a
 * fixed order, each inside its own try/catch, so a failing job is reported without stopping the
 * ones after it. A failed job keeps its old past timestamp, so it is retried on the next tick.
 */
using System;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.Data.HelperClasses;
using System.Collections.Generic;
using BridaNix.HelperClasses.Email;
using BridaNix.Business.Tickets;

namespace BridaNix.HelperClasses.Threads.Processes
{
    public class TicketWatcherProcess : ThreadProcessBase
    {
        /// <summary>
        /// These are next-due times in UTC, one per job. DateTime.MinValue makes every job due on
        /// the first tick, and because the fields are public, outside code can set them to force or
        /// defer a run.
        /// </summary>
        public DateTime NextAssignTicketDateUTC = DateTime.MinValue;
        public DateTime NextAutoCloseDateUTC = DateTime.MinValue;
        public DateTime NextAutoDeleteDateUTC = DateTime.MinValue;
        public DateTime NextAutoPurgeDateUTC = DateTime.MinValue;
        public DateTime NextAutoPurgeSpamDateUTC = DateTime.MinValue;
        public DateTime NextRebalanceDateUTC = DateTime.MinValue;

        public TicketWatcherProcess(int interval)
            : base(interval)
        {
        }

        #region ThreadProcessBase Members
        public override void DoWork()
        {
            try
            {
                // When either check fails the tick does nothing and no timestamp moves, so every
                // overdue job runs on the first tick after both conditions hold.
                if (!BridaNix.Data.DatabaseUpgrade.NeedsUpgrade && Licensing.IsLicenseActivated)
                {
                    #region Auto Close
                    try
                    {
                        // The timestamp is only replaced when RunAutoClose returns normally. If it
                        // throws partway, the tickets already closed stay closed and the whole job
                        // repeats on the next tick.
                        if (NextAutoCloseDateUTC <= DateTime.UtcNow)
                            NextAutoCloseDateUTC = RunAutoClose();
                    }
                    catch(Exception exception)
                    {
                        BridaNix.MRS.HelperClasses.ProblemHandler.ReportProblem(exception, "Exception in the Ticket Watcher Thread Process");
                    }
                    #endregion

                    #region Auto Delete
                    try
                    {
                        // Auto-delete is rescheduled 60 minutes out; a throw leaves it due, so it
                        // is retried on the next tick.
                        if (NextAutoDeleteDateUTC <= DateTime.UtcNow)
                            NextAutoDeleteDateUTC = RunAutoDelete();
                    }
                    catch(Exception exception)
                    {
                        BridaNix.MRS.HelperClasses.ProblemHandler.ReportProblem(exception, "Exception in the Ticket Watcher Thread Process");
                    }
                    #endregion

                    #region Auto Purge
                    try
                    {
                        if (NextAutoPurgeDateUTC <= DateTime.UtcNow)
                            NextAutoPurgeDateUTC = RunAutoPurge();
                    }
                    catch(Exception exception)
                    {
                        BridaNix.MRS.HelperClasses.ProblemHandler.ReportProblem(exception, "Exception in the Ticket Watcher Thread Process");
                    }
                    #endregion

                    #region Auto Purge Spam
                    try
                    {
                        if (NextAutoPurgeSpamDateUTC <= DateTime.UtcNow)
                            NextAutoPurgeSpamDateUTC = RunAutoPurgeSpam();
                    }
                    catch(Exception exception)
                    {
                        BridaNix.MRS.HelperClasses.ProblemHandler.ReportProblem(exception, "Exception in the Ticket Watcher Thread Process");
                    }
                    #endregion

                    #region Rebalancing
                    try
                    {
                        // Rebalancing reschedules itself one minute ahead, independent of the
                        // other jobs' timing.
                        if (NextRebalanceDateUTC <= DateTime.UtcNow)
                            NextRebalanceDateUTC = RunRebalance();
                    }
                    catch(Exception exception)
                    {
                        BridaNix.MRS.HelperClasses.ProblemHandler.ReportProblem(exception, "Exception in the Ticket Watcher Thread Process");
                    }
                    #endregion

                    #region Assigning Tickets
                    try
                    {
                        // Assignment runs last, after the close, delete, purge and rebalance jobs
                        // of the same tick.
                        if (NextAssignTicketDateUTC <= DateTime.UtcNow)
                            NextAssignTicketDateUTC = RunAssignTickets();
                    }
                    catch(Exception exception)
                    {
                        BridaNix.MRS.HelperClasses.ProblemHandler.ReportProblem(exception, "Exception in the Ticket Watcher Thread Process");
                    }
                    #endregion
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            catch (Exception exception)
            {
                // This outer handler also covers failures in the NeedsUpgrade and
                // IsLicenseActivated checks themselves.
                BridaNix.MRS.HelperClasses.ProblemHandler.ReportProblem(exception, "Exception in the Ticket Watcher Thread Process");
            }

        }

        /// <summary>
        /// Delegates to TicketRebalance.CheckOnInterval and always returns one minute from now,
        /// even when nothing is rebalanced.
        /// </summary>
        private static DateTime RunRebalance()
        {
            TicketRebalance.CheckOnInterval();
            return DateTime.UtcNow.AddMinutes(1);
        }

        /// <summary>
		/// Reviews each group's tickets in the queue, and assigns them to an available user
		/// </summary>
        private static DateTime RunAssignTickets()
        {
            //Loop through each group
            foreach (GroupEntity groupEntity in GroupCache.GetAll())
            {
                //First check to see if there are any assignable tickets in this group
                TicketCountCacheItem ticketCountCacheItem = TicketCountCache.Instance.GetByGroupAndUser(groupEntity.GroupID, UserEntity.User_Queue);
                // The cached count for the queue user lets a group with no active queued tickets
                // be skipped without loading any tickets. A null cache item is treated the same as
                // zero.
                if (ticketCountCacheItem != null && ticketCountCacheItem.ActiveTickets > 0) //There are assignable tickets, so load and attempt to assign the ones that are active and unresolved
                {
                    //Get all the active unassigned tickets in the queue for the group
                    List<TicketEntity> activeUnassignedTickets = TicketEntity.GetQueuedTickets(groupEntity.GroupID, false);
                    foreach (TicketEntity ticketEntity in activeUnassignedTickets)
                    {
                        // GetBestUser is called afresh for each ticket, after the previous
                        // assignment in this group has been counted below. A null result leaves
                        // that ticket queued until a later run.
                        UserEntity agentUserEntity = TicketAssignments.GetBestUser(groupEntity.GroupID);
                        if (agentUserEntity != null)
                        {
                            TicketAssignments.AssignTicket(ticketEntity, groupEntity.DepartmentID, groupEntity.GroupID, agentUserEntity.UserID, UserEntity.User_Queue, InterfaceUsedTypes.BackgroundProcess);
                            UserInGroupEntity.CountTicketAssigned(groupEntity.GroupID, agentUserEntity.UserID);
                            // The ticket is forwarded to the agent only after it has been assigned
                            // and the assignment counted.
                            TicketHandling.SendForwardToAgent(ticketEntity);
                        }
                    }
                }
            }

            // Assignment is checked again 15 seconds later, whether or not any ticket was
            // assigned.
            return DateTime.UtcNow.AddSeconds(15);
        }

        /// <summary>
        /// Check to see if there are any tickets we need to auto-close
        /// </summary>
        private static DateTime RunAutoClose()
        {
            // The template is loaded once per run and shared by the closing emails of every
            // department.
            EmailTemplateEntity closingTemplateEntity = EmailTemplateEntity.Get("AutoClose");

            foreach (DepartmentEntity deptEntity in DepartmentEntity.GetAll())
            {
                // Deleted and internal departments are skipped. Requiring AutoCloseHours > 0 keeps
                // the cutoff strictly in the past.
                if (deptEntity.AutoCloseEnabled && deptEntity.AutoCloseHours > 0 && deptEntity.IsDeleted == false && deptEntity.IsInternal == false)
                {
                    // For example, with AutoCloseHours = 48 at 12:00 UTC, the cutoff is 12:00 UTC
                    // two days earlier.
                    DateTime cutoff = DateTime.UtcNow.AddHours(-1 * deptEntity.AutoCloseHours);
                    foreach (int ticketID in TicketEntity.GetTicketIDsToAutoClose(cutoff, deptEntity.DepartmentID))
                    {
                        //Load the ticket and mark it as closed.  
                        TicketEntity ticketEntity = TicketEntity.Get(ticketID);
                        // Status 3 is the value this job writes for a closed ticket. The save
                        // passes user 0 together with the background-process interface.
                        ticketEntity.TicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.Closed;
                        ticketEntity.Save(0, InterfaceUsedTypes.BackgroundProcess);

                        // Each close is written to the ticket debug log with the cutoff and the
                        // ticket's idle start, so an unexpected close can be traced.
                        TicketDebugLog.Append("Auto-Close run for ticket number {0} - cutoff {1:G} - ticket waiting since {2:G}", ticketEntity.TicketNumber, cutoff, ticketEntity.IdleStartTimeUTC);

                        if (deptEntity.AutoCloseSendEmailToClient)
                        {
                            // The ticket is already saved as closed before the email is attempted.
                            // A send failure is swallowed, so it neither undoes the close nor
                            // stops the remaining tickets.
                            try
                            {
                                // Send email to let customer know case is closed
                                MailHelper.SendClosingEmail(ticketEntity, closingTemplateEntity, deptEntity);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }

            //Every 10 mins
            return DateTime.UtcNow.AddMinutes(10);
        }

        /// <summary>
        /// Check to see if there are any tickets that need to be auto-deleted (at least seven days old)
        /// </summary>
        private static DateTime RunAutoDelete()
        {
            foreach (DepartmentEntity deptEntity in DepartmentEntity.GetAll())
            {
                // The 7-day minimum is a hard filter: a department set to 6 days is skipped
                // entirely rather than clamped to 7.
                if (deptEntity.AutoDeleteEnabled && deptEntity.AutoDeleteDays >= 7 && deptEntity.IsDeleted == false && deptEntity.IsInternal == false) //Make sure we follow the 7 day minimum rule
                {
                    // For example, with AutoDeleteDays = 30, the cutoff is 30 days before now.
                    DateTime cutoff = DateTime.UtcNow.AddDays(-1 * deptEntity.AutoDeleteDays);
                    // Each ticket is marked through TicketHandling with user 0 and the
                    // background-process interface, one call per ID.
                    foreach (int ticketID in TicketEntity.GetTicketIDsToAutoDelete(cutoff, deptEntity.AutoDeleteIncludeResolvedTickets, deptEntity.DepartmentID))
                        TicketHandling.MarkAsDeleted(ticketID, 0, false, InterfaceUsedTypes.BackgroundProcess);
                }
            }

            //Every 60 mins
            return DateTime.UtcNow.AddMinutes(60);
        }

        /// <summary>
        /// Check to see if there are any auto-purging tickets that we need to mark
        /// </summary>
        private static DateTime RunAutoPurge()
        {
            foreach (DepartmentEntity deptEntity in DepartmentEntity.GetAll())
            {
                // Departments with zero or negative days are skipped, so a zero setting never
                // yields a cutoff of now.
                if (deptEntity.AutoPurgeEnabled && deptEntity.AutoPurgeDays > 0 && deptEntity.IsDeleted == false && deptEntity.IsInternal == false) //Make sure we don't do purges of zero days or we will empty the system
                {
                    DateTime cutoff = DateTime.UtcNow.AddDays(-1 * deptEntity.AutoPurgeDays);
                    // The false argument is the only difference in the query from
                    // RunAutoPurgeSpam, which passes true.
                    foreach (int ticketID in TicketEntity.GetTicketIDsToAutoPurge(cutoff, false, deptEntity.DepartmentID))
                        TicketHandling.PurgeDeletedTicket(ticketID, 0);
                }
            }

            //Every 60 mins
            return DateTime.UtcNow.AddMinutes(60);
        }

        /// <summary>
        /// Follows the same pattern as RunAutoPurge but uses the department's spam flag and spam
        /// days, on its own 60-minute schedule.
        /// </summary>
        private static DateTime RunAutoPurgeSpam()
        {
            foreach (DepartmentEntity deptEntity in DepartmentEntity.GetAll())
            {
                if (deptEntity.AutoPurgeSpamEnabled && deptEntity.AutoPurgeSpamDays > 0 && deptEntity.IsDeleted == false && deptEntity.IsInternal == false) //Make sure we don't do purges of zero days or we will empty the system
                {
                    DateTime cutoff = DateTime.UtcNow.AddDays(-1 * deptEntity.AutoPurgeSpamDays);
                    // Passing true selects the spam set of purge candidates, which are purged one
                    // ID at a time with user 0.
                    foreach (int ticketID in TicketEntity.GetTicketIDsToAutoPurge(cutoff, true, deptEntity.DepartmentID))
                        TicketHandling.PurgeDeletedTicket(ticketID, 0);
                }
            }

            //Every 60 mins
            return DateTime.UtcNow.AddMinutes(60);
        }

        #endregion
    }
}
