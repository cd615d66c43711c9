using System;
using System.Globalization;

namespace EvbeDex.Common
{
    /// <summary>
    /// Shows a time span in whole hours and minutes, with hours not wrapped into days, e.g. 75:30
    /// for three days, three hours and thirty minutes; with seconds it is 75:30:12. Used in
    /// report cells, where a total or an average can run past a day. Formatting with
    /// string.Format gives the same text whatever the format item says ("{0}",
    /// "{0:timespan}", "{0:timespanwithseconds}"); the view chosen at construction decides.
    /// </summary>
    public class TimeSpanExtendedView : IFormattable
    {
        private readonly TimeSpan span;
        private readonly bool showSeconds;

        public TimeSpanExtendedView(TimeSpan span)
            : this(span, false)
        {
        }

        public TimeSpanExtendedView(TimeSpan span, bool showSeconds)
        {
            this.span = span;
            this.showSeconds = showSeconds;
        }

        public override string ToString()
        {
            TimeSpan value = span.Duration();
            long hours = (long)Math.Floor(value.TotalHours);
            string text = showSeconds
                ? string.Format(CultureInfo.InvariantCulture, "{0}:{1:00}:{2:00}", hours, value.Minutes, value.Seconds)
                : string.Format(CultureInfo.InvariantCulture, "{0}:{1:00}", hours, value.Minutes);
            return span < TimeSpan.Zero ? "-" + text : text;
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            return ToString();
        }
    }
}
