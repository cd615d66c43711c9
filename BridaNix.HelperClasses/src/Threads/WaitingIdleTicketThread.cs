/*
 * Runs one background pass that finds open, not-deleted, non-spam tickets flagged not active
 * within a configurable lookback window, and fires a waiting-ticket idle check event for each one.
 * Start launches DoWork on a new thread unless IsProcessing is already true. DoWork sets that flag
 * for the duration of the run, reports a problem if the pass takes over ten minutes or throws, and
 * clears the flag when it finishes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using EvbeDex.Events;
using BridaNix.Data;
using BridaNix.Data.Events;
using BridaNix.Data.SpecialQueries;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses.Threads
{
    public class WaitingIdleTicketThread
    {
        #region Global Vars

        public bool IsProcessing { get; set; }

        #endregion

        #region Constructors

        public WaitingIdleTicketThread()
        {
            IsProcessing = false;
        }
        #endregion

        #region General Methods

        public void Start()
        {
            if (!IsProcessing)
            {
                // A background thread does not keep the process alive, so a pass still running at
                // shutdown is simply abandoned.
                var t = new Thread(DoWork)
                {
                    Name = "WaitingIdleTicketBackgroundThread",
                    IsBackground = true
                };

                t.Start();
            }
        }

        #endregion

        #region Properties

        #endregion

        #region Methods

        public void DoWork()
        {
            try
            {
                IsProcessing = true;

                var waitingTicketsDays = BridaNix.MRS.HelperClasses.GlobalSettings.Settings.DB_WaitingTicketsToProcessDays;
                // With a setting of 7, the search starts 7 days before now. A setting of zero or
                // below uses DateTime.MinValue, so there is no lower date bound.
                var startDate = (waitingTicketsDays > 0)
                                    ? DateTime.UtcNow.AddDays(-BridaNix.MRS.HelperClasses.GlobalSettings.Settings.DB_WaitingTicketsToProcessDays)
                                    : DateTime.MinValue;
                var dateProcessingStart = DateTime.UtcNow;

                var idleSearchParams = new TicketSearchParameters
                                           {
                                               IsActive = false,
                                               IsOpen = true,
                                               IsDeleted = false,
                                               IsSpam = false,
                                               DateStartUTC = startDate,
                                               DateEndUTC = DateTime.MaxValue
                                           };

                int count;
                int currentPage = 0;
                // Page 0 with a page size of int.MaxValue asks for every match in a single page.
                int pageSize = int.MaxValue;

                IList<TicketEntity> list;
                list = TicketLists.AdvancedSearch(idleSearchParams, currentPage, pageSize, out count, null);
                foreach (TicketEntity e in list)
                {
                    var args = e.GetStandardEventSystemArguments(0);
                    // The event key is "T" plus the ticket ID, so ticket 42 fires under "T42".
                    EventRoot.FireEvent("T" + e.TicketID, EvreRaEventTypes.WaitingTicketIdleCheck, "", args);
                }

                // This duration check only runs if the search and every event completed without
                // throwing.
                if (DateTime.UtcNow > dateProcessingStart.AddMinutes(10))
                    ProblemHandler.ReportProblem("The idle waiting ticket check took more than 10 minutes to complete!", true, false);
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Problem with the idle waiting ticket check", true, false);
            }

            // This sits after the catch block, so the flag is cleared after a failed run as well
            // and a later Start can run again.
            IsProcessing = false;
        }
        #endregion
    }
}
