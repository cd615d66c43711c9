using System;
using System.Globalization;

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
            TimeSpan value = ts.Duration();
            string text = string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}", value.Hours, value.Minutes, value.Seconds);
            if (value.Days > 0)
                text = value.Days.ToString(CultureInfo.InvariantCulture) + "." + text;
            return ts < TimeSpan.Zero ? "-" + text : text;
        }
    }
}
