/*
 * Runs a background loop that logs agents out of groups after they have been idle too long. After
 * an initial 20-second wait it repeats every Delay_sec seconds, and it does nothing while the
 * database needs an upgrade or the license is not activated. Each pass loads the last activity
 * time of all agents in one call, then checks each cached agent's group memberships. A qualifying
 * membership stops the agent receiving tickets there, and can also hand off tickets and mail an
 * alert. Failures in a pass are reported and the loop carries on.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.HelperClasses;
using EvbeDex.Licensing;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.Email;
using BridaNix.HelperClasses.BusinessLogic;

namespace BridaNix.HelperClasses.Threads
{
    public class AutoLogoutThread
    {
        /// <summary>
        /// Seconds between passes; the constructor value replaces this default.
        /// </summary>
        public int Delay_sec = 60;
        /// <summary>
        /// Seconds to wait before the first pass.
        /// </summary>
        public int InitialDelay_sec = 20;
        public Thread WorkerThread;

        public AutoLogoutThread(int delay_sec)
        {
            Delay_sec = delay_sec;
        }

        public void Start()
        {
            WorkerThread = new Thread(DoWork)
                           {
                               Name = "AutoLogoutThread",
                               IsBackground = true
                           };
            WorkerThread.Start();
        }

        private void DoWork()
        {
            // Wait a bit before making first checks to allow server and database to startup
            Thread.Sleep(InitialDelay_sec * 1000); // wait a bit

            while (true)
            {
                try
                {
                    if (DatabaseUpgrade.NeedsUpgrade == false && Licensing.IsLicenseActivated == true)
                    {
                        Dictionary<int, DateTime> lastActives = UserWebSessionEntity.GetLastActiveDateForAllAgents();

                        DateTime lastActive;
                        foreach (UserEntity user in UserCache.GetAllAgents())
                        {
                            // An agent missing from the dictionary gets DateTime.MinValue from
                            // TryGetValue, so their idle time is counted from that date and is far
                            // above any limit.
                            lastActives.TryGetValue(user.UserID, out lastActive);
                            CheckAndLogoutAgent(user, lastActive);
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    // ignore this one - it's just the thread aborting
                }
                catch (Exception ex)
                {
                    MRS.HelperClasses.ProblemHandler.ReportProblem(ex,"General failure in auto-logout thread", true, false);
                }
                // The sleep is outside the try, so a failed pass still waits the full delay before
                // the next one.
                Thread.Sleep(Delay_sec * 1000);
            }
        }

        private static void CheckAndLogoutAgent(UserEntity user, DateTime lastactivedate)
        {
            foreach (UserInGroupEntity uig in UserInGroupCache.GetByUserID(user.UserID))
            {
                // Idle time is the same for every membership of the agent and is truncated to
                // whole minutes.
                int minutesIdle = (int)(DateTime.UtcNow - lastactivedate).TotalMinutes;
                // A limit of 0 or less turns auto-logout off for that membership. The test is
                // strictly greater: with a limit of 30, an agent idle 30 minutes stays logged in
                // and one idle 31 minutes is logged out.
                if (uig.IsActiveForTickets && minutesIdle > uig.IdleLogoffMinutes && uig.IdleLogoffMinutes > 0)
                {
                    // Log out the agent
                    UserHandling.SetReceivingTickets(uig.DepartmentID, uig.GroupID, user.UserID, false);

                    // Handoff any non-pinned tickets
                    if (uig.IdleShouldHandoff)
                    {
                        // Redistribution is given the group of this membership, the one the agent
                        // was just taken out of.
                        GroupEntity group = GroupCache.Get(uig.GroupID);
                        TicketHandling.RedistributeTickets(
                            user.UserID,
                            group,
                            InterfaceUsedTypes.AutoLogoutThread,
                            false
                            );
                    }

                    // Send Alerts
                    if (uig.IdleShouldAlertAdmin) {
                        // The alert uses the configured alert address. Its text names the group
                        // and the limit, and it mentions the handoff only when IdleShouldHandoff
                        // is set.
                        string fromaddress = GlobalSettings.Settings.DB_Alert_FromAddress;

                        MailHelper.SendWithSettings(
                            "",
                            "",
                            fromaddress,
                            fromaddress,
                            string.Format("Auto-logout completed for agent {0}", user.DisplayName),
                            "",
                            "",
                            string.Format("The agent {0} ({1}) has been idle in the group {2} for over {3} minutes and has been automatically logged out.  {4}", user.DisplayName, user.UserName,
                                GroupCache.Get(uig.GroupID).GroupName, uig.IdleLogoffMinutes,
                                uig.IdleShouldHandoff ? "The non-pinned tickets assigned to this agent have been handed off back to the group." : ""),
                            false,
                            new System.IO.FileInfo[]{},
                            MessageType.Alert);
                    }
                }
            }
        }
    }
}
