using System;

namespace EvbeDex.Common.TimeZone
{
    /// <summary>
    /// A time zone as users and settings choose it: stored by its Index (the Windows time zone
    /// index, e.g. 35 for Eastern Time), shown by its DisplayName, and converting times to and
    /// from UTC with the daylight saving rules of the zone.
    /// </summary>
    [Serializable]
    public class TimeZoneInfo
    {
        private readonly System.TimeZoneInfo zone;

        public TimeZoneInfo(int index, string displayName, System.TimeZoneInfo zone)
        {
            Index = index;
            DisplayName = displayName;
            this.zone = zone;
        }

        /// <summary>
        /// The number under which the zone is stored with users and settings.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// The name shown in lists, e.g. "(GMT-05:00) Eastern Time (US and Canada)".
        /// </summary>
        public string DisplayName { get; private set; }

        /// <summary>
        /// The id of the system time zone the conversions use.
        /// </summary>
        public string Id
        {
            get { return zone.Id; }
        }

        /// <summary>
        /// The local time in this zone at the UTC time given. The kind of the argument is not
        /// looked at: it is taken as UTC.
        /// </summary>
        public DateTime ConvertFromUtc(DateTime utc)
        {
            DateTime value = DateTime.SpecifyKind(utc, DateTimeKind.Utc);
            return DateTime.SpecifyKind(System.TimeZoneInfo.ConvertTimeFromUtc(value, zone), DateTimeKind.Unspecified);
        }

        /// <summary>
        /// The UTC time of a local time in this zone. A time that does not exist locally (skipped
        /// when the clocks go forward) is taken with the offset in force before the change.
        /// </summary>
        public DateTime ConvertToUtc(DateTime local)
        {
            DateTime value = DateTime.SpecifyKind(local, DateTimeKind.Unspecified);
            if (zone.IsInvalidTime(value))
                return DateTime.SpecifyKind(value - zone.GetUtcOffset(value.AddHours(-3)), DateTimeKind.Utc);
            return System.TimeZoneInfo.ConvertTimeToUtc(value, zone);
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
