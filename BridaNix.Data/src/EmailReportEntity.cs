using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
    /// <summary>
    /// An object representation of the BridaNix.dbo.EmailReports table.
    /// </summary>
    [Serializable]
    public class EmailReportEntity : EmailReportEntityBase
    {
        #region Enums

        /// <summary>
        /// Defines how often the report is sent.
        /// </summary>
        public enum FrequencyTypes
        {
            /// <summary>
            /// The report will never be sent.
            /// </summary>
            Disabled = 0,

            /// <summary>
            /// The report will be sent daily.
            /// </summary>
            Daily = 1,

            /// <summary>
            /// The report will be sent weekly.
            /// </summary>
            Weekly = 2,

            /// <summary>
            /// The report will be sent monthly.
            /// </summary>
            Monthly = 3
        }
        #endregion

        /// <summary>
        /// Gets the next report date with minimum of 0001-01-01 instead of null.
        /// </summary>
        public DateTime DateNextSendWithMin
        {
            get
            {
                // Disabled reports, and reports whose frequency is Disabled, both report
                // DateTime.MinValue, so callers always get a value that sorts before any real send
                // date and never need a null check.
                if (IsEnabled && FrequencyType != (int)FrequencyTypes.Disabled)
                return DateNextSendUTC;
                return DateTime.MinValue;
            }
        }
        
        #region Database Operations

        /// <summary>
        /// Gets a list of the emails reports for the specified user.
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static List<EmailReportEntity> GetByUser(int userid)
        {
            // The user id is passed as a parameter. Only the table name is joined into the SQL
            // text.
            List<EmailReportEntity> list = GetListFromQuery("select * from " + TableName + " where UserID = @userid order by EmailSubject",
                    new SqlParameter("@userid", userid));

            return list;
        }

        /// <summary>
        /// Deletes the report.
        /// </summary>
        /// <param name="EmailReportID"></param>
        public static void Delete(int EmailReportID)
        {
            EmailReportEntityBase.Delete(EmailReportID);
        }     
        #endregion

        /// <summary>
        /// Gets the date the next email should be sent in UTC.
        /// </summary>
        /// <param name="tz">The time zone of the report.</param>
        /// <returns></returns>
        public DateTime GetNextReportDateUTC(EvbeDex.Common.TimeZone.TimeZoneInfo tz)
        {
            // MinValue is what the method returns for a disabled report. It is also returned when
            // FrequencyType matches no case below, including Disabled, because the switch has no
            // default.
            DateTime nextReportDateUTC = DateTime.MinValue;
            if (!IsEnabled)
                return nextReportDateUTC;

            //Get the current date in the report's time zone
            DateTime dateNextSend = tz.ConvertFromUtc(DateTime.UtcNow);

            switch (FrequencyType)
            {
                // Example: a local time of Tuesday 15:00 gives Wednesday 02:00 local, which is
                // then converted to UTC. A daily report is always scheduled for tomorrow, never
                // for later today.
                case (int)FrequencyTypes.Daily: //Send Daily
                    //Add a day, and convert the hour to 2 AM
                    nextReportDateUTC = dateNextSend.AddDays(1).Date.AddHours(2);

                    //Convert the report date to UTC timezone from the local timezone
                    nextReportDateUTC = tz.ConvertToUtc(nextReportDateUTC);

                    break;
                case (int)FrequencyTypes.Weekly: //Send Weekly
                    //Get next sunday
                    nextReportDateUTC = dateNextSend.AddDays(1);
                    // The search starts from tomorrow, so on a Sunday the result is the following
                    // Sunday, seven days out, even before 02:00. The loop runs at most seven
                    // times.
                    while (nextReportDateUTC.DayOfWeek != DayOfWeek.Sunday)
                        nextReportDateUTC = nextReportDateUTC.AddDays(1);

                    //Convert the hour to 2 AM
                    nextReportDateUTC = nextReportDateUTC.Date.AddHours(2);

                    //Convert the report date to UTC timezone from the local timezone
                    nextReportDateUTC = tz.ConvertToUtc(nextReportDateUTC);

                    break;
                case (int)FrequencyTypes.Monthly: //Send Monthly
                    //Get next report date by advancing time and moving to the beginning of the month
                    nextReportDateUTC = tz.ConvertFromUtc(DateTime.UtcNow);
                    // The date is built on day 1 first and only then moved forward a month, so the
                    // day of the month never overflows. For example, the 31st still gives the 1st
                    // of next month at 02:00 local, and December rolls over to January of the next
                    // year.
                    nextReportDateUTC = new DateTime(nextReportDateUTC.Year, nextReportDateUTC.Month, 1, 2, 0, 0).AddMonths(1);

                    //Convert the report date to UTC timezone from the local timezone
                    nextReportDateUTC = tz.ConvertToUtc(nextReportDateUTC);

                    break;
            }
            return nextReportDateUTC;
        }
    }
}
