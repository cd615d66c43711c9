#region

using System;
using System.Collections.Generic;
using EvbeDex.Common.Text;
using EvbeDex.ReportEngine;
using EvbeDex.ReportEngine.Mail;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Reporting;
using BridaNix.MRS.HelperClasses;
using TimeZoneInfo = EvbeDex.Common.TimeZone.TimeZoneInfo;

#endregion

namespace BridaNix.HelperClasses.Threads.Processes
{
    /// <summary>
    /// A process for sending scheduled email reports
    /// </summary>
    public  class ReportingProcess : ThreadProcessBase
    {
        #region Class Scope Declarations

        /// <summary>
        /// The next time to check the email reports
        /// </summary>
        public DateTime NextEmailReportCheckDateUTC = DateTime.MinValue;

        #endregion
        
        /// <summary>
        ///   Creates a new instance of the ReportingProcess
        /// </summary>
        /// <param name = "interval">Milleseconds between queue processing</param>
        public  ReportingProcess(int interval)
            : base(interval)
        {
        }

        #region Thread Management

        /// <summary>
        /// Performs one iteration of checking for email reports
        /// </summary>
        public override void DoWork()
        {
            // Reports are only sent when enterprise features are available; otherwise the work is
            // skipped.
            if (!CustomPage.HasEnterpriseFunctionality)
                return;

            try
            {
                // Check just for email reports that need sending
                if (DatabaseUpgrade.NeedsUpgrade || !Licensing.IsLicenseActivated)
                    return;

                // Between checks the thread wakes on its interval but does no database work.
                if (NextEmailReportCheckDateUTC <= DateTime.UtcNow)
                    NextEmailReportCheckDateUTC = RunEmailReports();
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Exception in Reporting Thread Process");
            }
        }
        #endregion

        #region Email Reports

        /// <summary>
        /// Checks for any email reports pending send
        /// </summary>
        /// <returns>Next time to check</returns>
        static DateTime RunEmailReports()
        {
            var reports = EmailReportEntityBase.GetAll("DateNextSendUTC");
            foreach (EmailReportEntity report in reports)
            {
                // A report that is due is sent once per check, and its next date is moved forward
                // only after the send attempt. Reports for missing or deleted users are never
                // advanced and stay due.
                if (report.IsEnabled && report.DateNextSendWithMin < DateTime.UtcNow)
                {
                    var user = UserCache.GetByUserID(report.UserID);
                    if (user != null && !user.IsDeleted)
                    {
                        var tz = UserHelper.GetUsersTimeZone(user);
                        // SendEmailReport catches its own errors, so a failed send still moves the
                        // next date forward and the report is not retried until the next scheduled
                        // date.
                        SendEmailReport(report, tz);

                        report.DateNextSendUTC = report.GetNextReportDateUTC(tz);
                        report.Save();
                    }
                }
            }

            // Check again in 15 mins after we finish
            return DateTime.UtcNow.AddMinutes(15);
        }

        /// <summary>
        /// Sends an email report
        /// </summary>
        /// <param name="rpt">Report information</param>
        /// <param name="tz">Timezone for the user</param>
        static void SendEmailReport(EmailReportEntity rpt, TimeZoneInfo tz)
        {
            try
            {
                var defaultBrand = BrandCache.DefaultBrand();
                // With no SMTP account on the default brand every report is skipped quietly, yet
                // its next send date is still moved forward.
                if (defaultBrand.SmtpAccountID == null)
                {
                    return;
                }

                var smtpAccount = SmtpAccountEntity.Get(defaultBrand.SmtpAccountID.Value);
                var settings = new EmailReportSettings
                              {
                                  Body = rpt.EmailBody,
                                  From = smtpAccount.FromAddress,
                                  FromName = smtpAccount.FromFriendlyName,
                                  CC = ParseAddresses(rpt.EmailCc),
                                  IncludeCharts = rpt.ShowCharts,
                                  Subject = rpt.EmailSubject,
                                  To = ParseAddresses(rpt.EmailTo),
                                  Format = rpt.IsHtml ? "html" : "plain",
                                  Reports = CreateReports(rpt, tz),
                                  CssFilePath = WebPath.PhysicalAppPath + "App_Themes\\Horizon\\CSS\\SV5_Reports.css"
                              };

                // The combined To and CC list is passed separately, separated by semicolons.
                var emails = new List<string>(settings.To);
                emails.AddRange(settings.CC);
                ReportHelper.SendEmailReport(settings, String.Join(";", emails.ToArray()), rpt.UserID);
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Problem sending scheduled email report to " + rpt.EmailTo);
            }
        }

        /// <summary>
        /// Parses email addresses from an email address line
        /// </summary>
        /// <param name="emails">Email address line</param>
        /// <returns>List of email address</returns>
        private static string[] ParseAddresses(string emails)
        {
            return EmailParser.GetEmailAddressesWithRegex(emails).ToArray();
        }

        /// <summary>
        /// Creates a report with the provided information
        /// </summary>
        /// <param name="rpt">Information for the report</param>
        /// <param name="tz">Timezone for the user</param>
        /// <returns>A report defined by the parameters</returns>
        private static List<Report> CreateReports(EmailReportEntity rpt, TimeZoneInfo tz)
        {
            DateTime end, start;
            var e = new ReportConsoleEventArgs();
            switch (rpt.FrequencyType)
            {
                case (int)EmailReportEntity.FrequencyTypes.Daily:
                    var now = tz.ConvertFromUtc(DateTime.UtcNow);
                    end = now.Date;
                    // Covers the whole previous day in the user's time zone. Example: now is 10
                    // Mar 09:00, so the range is 9 Mar 00:00 to 10 Mar 00:00.
                    start = end.AddDays(-1);
                    e.StartDate = start;
                    e.EndDate = end;
                    break;
                case (int)EmailReportEntity.FrequencyTypes.Weekly:
                    now = tz.ConvertFromUtc(DateTime.UtcNow);
                    end = now.Date;
                    // Steps back to the most recent Sunday, which is today if today is Sunday,
                    // then covers the seven days before it.
                    while (end.DayOfWeek != DayOfWeek.Sunday)
                        end = end.AddDays(-1);
                    start = end.AddDays(-7);
                    e.StartDate = start;
                    e.EndDate = end;
                    break;
                case (int)EmailReportEntity.FrequencyTypes.Monthly:
                    now = tz.ConvertFromUtc(DateTime.UtcNow);
                    end = now.Date;
                    // Covers the whole previous calendar month. Example: now is 15 Apr, so the
                    // range is 1 Mar to 1 Apr.
                    end = new DateTime(end.Year, end.Month, 1);
                    start = end.AddMonths(-1);
                    e.StartDate = start;
                    e.EndDate = end;
                    break;
            }

            e.TimeZone = tz;
            return ReportHelper.CreateCustomReportList(rpt.CustomReportID, e, "Horizon", true);
        }
        #endregion
    }
}
