using System;
using System.Globalization;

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
            TimeSpan value = ts.Duration();
            string text = string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}", value.Hours, value.Minutes);
            if (value.Days > 0)
                text = value.Days.ToString(CultureInfo.InvariantCulture) + "." + text;
            return ts < TimeSpan.Zero ? "-" + text : text;
        }
    }
}
