using System;
using System.Collections.Generic;
using System.Threading;

namespace EvbeDex.Indexing
{
    /// <summary>
    /// The primary class used to start and stop indexing.  Indexing should be performed on a background thread to minimize noticeable performance.
    /// </summary>
    public class Engine
    {
        /// <summary>
        /// An error handler delegate for indexing errors that occur
        /// </summary>
        /// <param name="message">The error message that needs to be handled</param>
        public delegate void IndexErrorHandler(string message);
        /// <summary>
        /// Event that's fired whenever all records have been updated
        /// </summary>
        public event EventHandler AllRecordsUpdated;
        /// <summary>
        /// Event used to log events that happen inside the engine
        /// </summary>
        public event EventHandler Log;
        /// <summary>
        /// Event used to handle any indexing errors that occur.
        /// </summary>
        public event IndexErrorHandler IndexingError;

        /// <summary>
        /// Gets/sets a list of the indexers that are a part of this engine.  Each indexer will access a different data source
        /// </summary>
        public List<IIndexer> Indexers { get; set; }
        /// <summary>
        /// Gets/sets the count of all records contained in all indexes managed by this engine.
        /// </summary>
        public long Count { get; set; }

        #region Local Variables
        private Thread thd;
        private bool isRunning;
        private readonly object locker = new object();
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Engine"/> class
        /// </summary>
        public Engine()
        {
            Indexers = new List<IIndexer>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Engine"/> class
        /// </summary>
        /// <param name="indexer">One or more indexers to manage</param>
        public Engine(params IIndexer[] indexer)
        {
            Indexers = new List<IIndexer>();
            if (indexer != null && indexer.Length > 0)
            {
                Indexers.AddRange(indexer);
            }
        }

        /// <summary>
        /// Starts processing on a background thread if not already running
        /// </summary>
        public void Start()
        {
            // The check outside the lock skips locking on repeat calls; the second check inside
            // the lock stops two racing callers from starting two threads.
            if (isRunning)
                return;
            lock (locker)
            {
                if (isRunning)
                    return;
                isRunning = true;
                var thd = new Thread(new ThreadStart(this.ThreadFunc));
                thd.IsBackground = true;
                thd.Name = "IndexerThread";
                this.thd = thd;
                this.thd.Start();
            }
        }

        /// <summary>
        /// Terminates execution, if running.
        /// </summary>
        public void Stop()
        {
            // Stop only clears the flag, so the loop ends after its current pass or sleep; up to
            // 30 seconds may pass if it is in the error back-off, and the thread is not joined.
            lock (locker)
            {
                isRunning = false;
                thd = null;
            }
        }

        private void ThreadFunc()
        {
            if (Log != null)
                Log("Starting indexing engine", null);
            DateTime lastCountTime = DateTime.UtcNow;
            bool allDone = true; // assume the best
            while (isRunning && thd == Thread.CurrentThread)
            {
                try
                {
                    // Count is reset every pass but refilled only when recounting, so between
                    // recounts it reads zero.
                    Count = 0;
                    // Recounting happens at most every five seconds while every indexer is idle,
                    // but on every pass while any indexer still has work.
                    if (!allDone || lastCountTime.AddSeconds(5) < DateTime.UtcNow) // only update every 5 seconds to prevent locking when not needed
                    {
                        lastCountTime = DateTime.UtcNow;
                        foreach (IIndexer indexer in Indexers)
                        {
                            // Suspended indexers are skipped both when counting and when
                            // processing, so their records are left out of Count.
                            if (indexer.SuspendUntilUTC != null && indexer.SuspendUntilUTC > DateTime.UtcNow)
                                continue;
                            Count += indexer.Count;
                        }
                    }
                    allDone = true;
                    foreach (IIndexer indexer in Indexers)
                    {
                        if (Log != null)
                            Log("Checking " + indexer.GetType().ToString(), null);
                        if (indexer.SuspendUntilUTC != null && indexer.SuspendUntilUTC > DateTime.UtcNow)
                        {
                            if (Log != null)
                                Log(" - Not ready yet", null);
                            continue;
                        }
                        if (Log != null)
                            Log(" - Processing", null);
                        // Any indexer returning true keeps the loop going without the five-second
                        // sleep.
                        if (indexer.Next())
                        {
                            allDone = false;
                        }
                    }
                    if (allDone)
                    {
                        if (Log != null)
                        {
                            Log("All records updated", null);
                        }
                        OnAllRecordsUpdated();
                        Thread.Sleep(5000); // If there was nothing to do, then sleep for 5 seconds to prevent thrashing.
                    }
                }
                catch (ThreadAbortException)
                {
                    // Ignore
                }
                catch (Exception ex)
                {
                    if (IndexingError != null)
                        IndexingError(ex.ToString());
                    if (Log != null)
                        Log(ex.ToString(), null);
                    // After an error the loop waits 30 seconds so a repeatedly failing indexer
                    // cannot flood the error handlers.
                    Thread.Sleep(30000);
                }
            }
        }

        private void OnAllRecordsUpdated()
        {
            if (AllRecordsUpdated != null)
                AllRecordsUpdated(null, EventArgs.Empty);
        }

    }

}
