/*
 * Turns a named timeframe into an inclusive reporting range. Each range runs from midnight on its
 * first day to one millisecond before midnight after its last day. Today's date comes from the
 * management user's time zone rather than UTC. Quarter ranges depend on the Quarters array built
 * in the constructor, so any replacement array must keep the same four ascending quarter starts.
 */
using System;
using System.Globalization;

namespace BridaNix.HelperClasses.Reporting
{
    /// <summary>
    ///  The centralized date range helper class for reporting
    /// </summary>
    public class DateRangeHelper
    {
        /// <summary>
        /// Creates a new Date Range helper object
        /// </summary>
        public DateRangeHelper()
        {
            //Set all the defaults
            DTStart = new DateTime();
            // Both bounds stay at DateTime.MinValue until SetDateRange assigns them.
            DTEnd = new DateTime();
            // Quarter starts are January, April, July and October 1 of the current UTC year. The
            // strings are parsed as month/day/year under the invariant culture.
            Quarters = new DateTime[] { DateTime.Parse("1/1/" + DateTime.UtcNow.Year, CultureInfo.InvariantCulture), DateTime.Parse("4/1/" + DateTime.UtcNow.Year, CultureInfo.InvariantCulture), DateTime.Parse("7/1/" + DateTime.UtcNow.Year, CultureInfo.InvariantCulture), DateTime.Parse("10/1/" + DateTime.UtcNow.Year, CultureInfo.InvariantCulture) };
        }

        /// <summary>
        /// Takes the current UTC instant, shifts it to the management user's zone and drops the
        /// time, so every range is anchored to that user's calendar day.
        /// </summary>
        private static DateTime LocalDate
        {
            get
            {
                return MRS.HelperClasses.UserHelper.ManagementUser.TimeZone.ConvertFromUtc(DateTime.UtcNow).Date;
            }
        }

        /// <summary>
        /// The start date of the range
        /// </summary>
        public DateTime DTStart { get; set; }

        /// <summary>
        /// The end date of the range
        /// </summary>
        public DateTime DTEnd { get; set; }

        /// <summary>
        /// The start dates for the timeframe quarters
        /// </summary>
        public DateTime[] Quarters { get; set; }

        /// <summary>
        /// Sets the date range based on the timeframe parameter
        /// </summary>
        /// <param name="parameter">The parameter to use for determining the DTStart and DTEnd dates</param>
        public void SetDateRange(string parameter)
        {
            // Matching ignores case, and any unrecognised name falls to the default case. The
            // parameter must not be null, because calling ToUpperInvariant on it would throw.
            switch (parameter.ToUpperInvariant())
            {
                case "TODAY":
                    DTStart = LocalDate;
                    // Midnight tomorrow minus one millisecond gives 23:59:59.999 today, which is
                    // the end bound used by most cases.
                    DTEnd = LocalDate.Date.Date.AddDays(1).AddMilliseconds(-1);
                    break;

                case "YESTERDAY":
                    DTStart = LocalDate.AddDays(-1);
                    DTEnd = LocalDate.Date.Date.AddMilliseconds(-1);
                    break;

                case "LAST7DAYS":
                    // Six days back plus today makes seven calendar days, including today.
                    DTStart = LocalDate.AddDays(-6);
                    DTEnd = LocalDate.AddDays(1).AddMilliseconds(-1);
                    break;

                case "LAST30DAYS":
                    DTStart = LocalDate.AddDays(-29);
                    DTEnd = LocalDate.AddDays(1).AddMilliseconds(-1);
                    break;

                case "WEEKTODATE":
                    DTStart = LocalDate;
                    // Steps back one day at a time until reaching Sunday. If today is Sunday, the
                    // range starts today.
                    while (DTStart.DayOfWeek != DayOfWeek.Sunday)
                        DTStart = DTStart.AddDays(-1);
                    DTEnd = LocalDate.AddDays(1).AddMilliseconds(-1);
                    break;

                case "MONTHTODATE":
                    DTStart = LocalDate;
                    DTStart = new DateTime(DTStart.Year, DTStart.Month, 1);
                    DTEnd = LocalDate.Date.Date.AddDays(1).AddMilliseconds(-1);
                    break;

                case "QUARTERTODATE":
                    // The quarter starts are ascending, so the last one on or before today wins.
                    // For example, a day in May picks April 1.
                    for (int i = 0; i < Quarters.Length; i++)
                    {
                        if (LocalDate >= Quarters[i])
                            DTStart = Quarters[i];
                    }
                    DTEnd = LocalDate.Date.Date.AddDays(1).AddMilliseconds(-1);
                    break;

                case "YEARTODATE":
                    DTStart = LocalDate;
                    DTStart = new DateTime(DTStart.Year, 01, 01);
                    DTEnd = LocalDate.Date.Date.AddDays(1).AddMilliseconds(-1);
                    break;

                case "LASTWEEK":
                    DTStart = LocalDate;
                    DTEnd = LocalDate.Date.Date.AddDays(1).AddMilliseconds(-1);
                    // The end keeps its 23:59:59.999 time while walking back to Sunday. Stepping
                    // one more day lands on the previous Saturday, and the start walks from that
                    // date back to Sunday, giving the last full Sunday-to-Saturday week. If today
                    // is Sunday, the range is the week that ended yesterday.
                    while (DTEnd.DayOfWeek != DayOfWeek.Sunday)
                        DTEnd = DTEnd.AddDays(-1);
                    DTEnd = DTEnd.AddDays(-1);
                    DTStart = DTEnd.Date;
                    while (DTStart.DayOfWeek != DayOfWeek.Sunday)
                        DTStart = DTStart.AddDays(-1);
                    break;

                case "LASTMONTH":
                    DTStart = LocalDate;
                    DTEnd = LocalDate.AddDays(1).AddMilliseconds(-1);
                    // A January date rolls back to December of the prior year.
                    if (DTStart.Month == 1)
                    {
                        DTStart = new DateTime(DTStart.Year - 1, 12, 1);
                    }
                    else
                    {
                        DTStart = new DateTime(DTStart.Year, (DTStart.Month - 1), 1);
                    }
                    // DTEnd is set at the end of the last day of the previous month.
                    DTEnd = new DateTime(DTStart.Year, DTStart.Month, DateTime.DaysInMonth(DTStart.Year, DTStart.Month)).AddDays(1).AddMilliseconds(-1);
                    break;

                case "LASTQUARTER":
                    // Every quarter start on or before today overwrites the range, so the latest
                    // match decides it. In May, the first pass gives October 1 to December 31, and
                    // the April pass replaces it with January 1 to one millisecond before April 1.
                    for (int i = 0; i < Quarters.Length; i++)
                    {
                        if (LocalDate >= Quarters[i])
                        {
                            if (Quarters[i].Month < 4 && Quarters.Length >= 3)
                            {
                                DTStart = new DateTime(Quarters[3].Year - 1, Quarters[3].Month, Quarters[3].Day);
                            }
                            else
                            {
                                DTStart = Quarters[i - 1];
                            }
                            DTEnd = Quarters[i].AddMilliseconds(-1);
                        }
                    }
                    break;

                case "LASTYEAR":
                    DTStart = LocalDate;
                    DTEnd = LocalDate.AddMilliseconds(-1);
                    // The year is read from today's local date before it is replaced.
                    DTStart = new DateTime(DTStart.Year - 1, 01, 01);
                    // DTEnd is set at the end of December 31 of the previous year.
                    DTEnd = new DateTime(DTStart.Year, 12, 31).AddDays(1).AddMilliseconds(-1);
                    break;

                default:
                    // The default range runs from seven days ago through the end of yesterday, and
                    // excludes today.
                    DTStart = LocalDate.AddDays(-7);
                    DTEnd = LocalDate.AddMilliseconds(-1);
                    break;
            }
        }
    }
}
