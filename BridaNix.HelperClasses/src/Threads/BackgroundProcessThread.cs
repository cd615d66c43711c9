/*
 * Base for a named background worker thread. Start launches a new background thread that runs the
 * delegate a subclass supplies through TS, resetting Status, PercentageDone and shouldAbort first.
 * Stop only raises shouldAbort, so it takes effect only if the running code reads that flag. Abort
 * raises the flag, waits one second, then aborts the thread.
 */
using System.Threading;


namespace BridaNix.HelperClasses.Threads
{
    public class BackgroundProcessThread
    {

        #region Member Vars
        /// <summary>
        /// Static, so one lock serialises Start across every instance of every subclass.
        /// </summary>
        protected static object threadlocker = new object();

        protected string Name = "BackgroundThread";
        public ThreadPriority Priority = ThreadPriority.Normal;
        public string Status = "";
        protected int _percentageDone = 0;
        protected bool shouldAbort = false;

        protected Thread thd;

        #endregion

        #region Constructor/Destructor
        protected BackgroundProcessThread()
        {
        }
        #endregion

        #region Properties
        public virtual int PercentageDone
        {
            get
            {
                return _percentageDone;
            }
            set
            {
                // Interlocked.Exchange keeps writes atomic when the worker thread and a caller
                // both set progress.
                Interlocked.Exchange(ref _percentageDone, value);
            }
        }

        public bool Running
        {
            get
            {
                return this.thd != null && this.thd.IsAlive;
            }
        }

        protected virtual ThreadStart TS
        {
            // Subclasses override this to supply their work; the default runs DoNothing, so the
            // thread ends at once.
            get { return new ThreadStart(this.DoNothing); }
        }

        #endregion

        #region Methods
        protected void DoNothing()
        {
        }
        public void Start()
        {
            // Ensure not run twice
            lock (threadlocker)
            {
                // A live thread makes Start return without changes, so a second Start never starts
                // a second copy.
                if (this.Running)
                    return;

                this.Status = "";
                PercentageDone = 0;

                shouldAbort = false;

                thd = new Thread(this.TS);
                thd.IsBackground = true;
                thd.Name = this.Name;

                thd.Priority = Priority;
                thd.Start();
            }
        }

        public void Stop()
        {
            shouldAbort = true;
        }

        public void Abort()
        {
            shouldAbort = true;
            // The one-second pause gives the thread a chance to see shouldAbort and end before it
            // is aborted.
            Thread.Sleep(1000);
            if (thd != null)
                thd.Abort();
        }
        #endregion
    }
}
