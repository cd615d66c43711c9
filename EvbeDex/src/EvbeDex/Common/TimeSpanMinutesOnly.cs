using System;

namespace EvbeDex.Common
{
    /// <summary>
    /// Shows a time span to the minute: "00:05", or "2.03:04" once it runs past a day. Seconds
    /// are dropped, not rounded.
    /// </summary>
    public class TimeSpanMinutesOnly
    {
        public TimeSpan ts;

        public TimeSpanMinutesOnly(TimeSpan ts)
        {
            this.ts = ts;
        }

        public override string ToString()
        {
            return ts.ToDurationString();
        }
    }
}
