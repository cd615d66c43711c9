using System;

namespace EvbeDex.Common
{
    /// <summary>
    /// Shows a time span to the second, without the fraction TimeSpan.ToString adds: "00:05:32",
    /// or "2.03:04:05" once it runs past a day. ts may be changed to add up a total.
    /// </summary>
    public class TimeSpanSecondsOnly
    {
        public TimeSpan ts;

        public TimeSpanSecondsOnly(TimeSpan ts)
        {
            this.ts = ts;
        }

        public override string ToString()
        {
            return ts.ToDurationString(true, true, true);
        }
    }
}
