/*
 * Abstract periodic work item: holds an Interval and an ElapsedTime counter for callers to manage,
 * while subclasses supply DoWork.
 */
namespace BridaNix.HelperClasses.Threads.Processes
{
	public abstract class ThreadProcessBase
	{
        public int Interval
        {
            get;
            set;
        }

        public int ElapsedTime
        {
            get;
            set;
        }

        public void ResetElapsedTime()
        {
            ElapsedTime = 0;
        }

        public ThreadProcessBase(int interval)
        {
            Interval = interval;
            // A new item starts with zero elapsed time.
            ResetElapsedTime();
        }

		public abstract void DoWork();
	}
}
