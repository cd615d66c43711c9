using System.Threading;

namespace BridaNix.HelperClasses.Tracking
{
    public class UserTrackingItemThread
    {
        private Thread t;

        /// <summary>
        /// Each pass sleeps 10 ms and adds 10 to each counter, and a task runs on the pass after
        /// its counter reaches its interval. DNS lookup runs every second pass, the update every 51
        /// passes, and the activity check every 1001 passes. Time spent in the tasks is not
        /// counted.
        /// </summary>
        private const int msIntervalActivity = 10000;
        private const int msIntervalLookup = 10;
        private const int msIntervalClean = 500;

        private int msElapsedActivity;
        private int msElapsedLookup;
        private int msElapsedClean;

        private bool IsRunning;

        public void Start()
        {
            IsRunning = true;

            t = new Thread(ThreadFunction);
            t.Name = "UserTrackingItemThread";
            t.IsBackground = true; // This needs to be here otherwise the AppDomain will NOT die when the asp.net worker unloads it

            t.Start();
        }

        /// <summary>
        /// Stop only clears the flag. The loop exits at the start of its next pass, and the thread
        /// is not joined.
        /// </summary>
        public void Stop()
        {
            t = null;
            IsRunning = false;
        }

        private void ThreadFunction()
        {
            int sleepTime = msIntervalLookup;

            do
            {
                // Exceptions are swallowed so the loop keeps running. A task that throws skips the
                // tasks after it in that pass and, since its counter is not reset, runs again on
                // the next pass; the pass still sleeps first.
                try
                {
                    if (!IsRunning) break;

                    if (msElapsedClean >= msIntervalClean)
                    {
                        UserTrackingItemList.UpdateItems();
                        msElapsedClean = 0;
                    }
                    else
                        msElapsedClean += sleepTime;
                    
                    if (msElapsedLookup >= msIntervalLookup)
                    {
                        UserTrackingItemList.LookupDNS();
                        msElapsedLookup = 0;
                    }
                    else
                        msElapsedLookup += sleepTime;

                    if (msElapsedActivity >= msIntervalActivity)
                    {
                        UserTrackingItemList.CheckOnlineActivity();
                        msElapsedActivity = 0;
                    }
                    else
                        msElapsedActivity += sleepTime;
                }
                catch { }

                Thread.Sleep(sleepTime);
            } while (true);
        }
    }
}
