/*
 * Sends scheduled email reports from a background thread. Start launches LoopThreadFunc, which
 * waits a minute and ends for good if enterprise functionality is absent; otherwise it polls every
 * minute. When no database upgrade is pending, the license is activated and
 * NextEmailReportCheckDateUTC has passed, RunEmailReports sends each due, enabled report, sets
 * that report's next send time in its owner's time zone, and returns a time 15 minutes later for
 * the next check. CreateReports sets the reporting window from the report's frequency, and
 * SendEmailReport builds the mail settings and hands them to ReportHelper.
 */
namespace BridaNix.HelperClasses.Threads
{
	using System;
	using System.Collections.Generic;

	using BridaNix.Data;
	using EvbeDex.Common.TimeZone;
	using EvbeDex.ReportEngine;
	using EvbeDex.ReportEngine.Mail;
	using EvbeDex.Web;
	using BridaNix.HelperClasses.Reporting;
	using BridaNix.MRS.HelperClasses;
	using TimeZoneInfo = EvbeDex.Common.TimeZone.TimeZoneInfo;

	/// <summary>
	/// Thread class which handles periodic tasks such as sending email reports
	/// </summary>
	public class ReportingThread
	{
		private const int LoopWaitSeconds = 60;
		public System.Threading.Thread WorkerThread;

		/// <summary>
		/// Starts the thread
		/// </summary>
		public void Start()
		{
			// Each call creates and starts a new thread and replaces the stored reference.
			WorkerThread = new System.Threading.Thread(LoopThreadFunc);
			WorkerThread.Name = "ReportingThread";
			WorkerThread.IsBackground = true;
			WorkerThread.Start();
		}

		/// <summary>
		/// Keeps track of DateTime (UTC) to run the email reports on
		/// </summary>
		public DateTime NextEmailReportCheckDateUTC = DateTime.MinValue;

		/// <summary>
		/// Code to be run in the background thread
		/// </summary>
		public void LoopThreadFunc()
		{
			System.Threading.Thread.Sleep(1000 * LoopWaitSeconds);

			// Checked only once; without enterprise functionality the thread exits and reports
			// never run.
			if (!CustomPage.HasEnterpriseFunctionality)
			{
				return;
			}

			while (true)
			{
				try
				{
					if (!DatabaseUpgrade.NeedsUpgrade && Licensing.IsLicenseActivated && NextEmailReportCheckDateUTC <= DateTime.UtcNow)
					{
						// The returned time keeps reports from being checked more than once every
						// 15 minutes; if RunEmailReports throws, the date is unchanged and the
						// check is retried a minute later.
						NextEmailReportCheckDateUTC = RunEmailReports();
					}
				}
				// this will be thrown when the Website is stopped
				catch (System.Threading.ThreadAbortException) { }
				catch (Exception ex)
				{
					// Other errors are reported and the loop continues.
					ProblemHandler.ReportProblem(ex, "Exception in Reporting Thread", true, false);
				}

				System.Threading.Thread.Sleep(1000 * LoopWaitSeconds);
			}
		}

		private static DateTime RunEmailReports()
		{
			foreach (EmailReportEntity rpt in EmailReportEntityBase.GetAll("DateNextSendUTC"))
			{
				if (!rpt.IsEnabled) continue;
				// A report is skipped until DateNextSendWithMin is earlier than the current UTC
				// time.
				if (rpt.DateNextSendWithMin >= DateTime.UtcNow) continue; //Not ready to send
				UserEntity user = Data.Caching.UserCache.GetByUserID(rpt.UserID);
				TimeZoneInfo tz = UserHelper.GetUsersTimeZone(user);
				SendEmailReport(rpt, tz);
				// SendEmailReport catches its own errors, so the schedule advances even when
				// sending failed and the report is not resent at once.
				rpt.DateNextSendUTC = rpt.GetNextReportDateUTC(tz);
				rpt.Save();
			}
			return DateTime.UtcNow.AddMinutes(15); //Check again in 15 min
		}

		private static void SendEmailReport(EmailReportEntity rpt, TimeZoneInfo tz)
		{
			try
			{
				EmailReportSettings settings = new EmailReportSettings
				{
					Body = rpt.EmailBody,
					From = MRS.HelperClasses.GlobalSettings.Settings.DB_Alert_FromAddress,
					FromName = MRS.HelperClasses.GlobalSettings.Settings.DB_Alert_FromName,
					CC = ParseAddresses(rpt.EmailCc),
					IncludeCharts = rpt.ShowCharts,
					Subject = rpt.EmailSubject,
					To = ParseAddresses(rpt.EmailTo),
					Format = rpt.IsHtml ? "html" : "plain",
					Reports = CreateReports(rpt, tz),
					CssFilePath = EvbeDex.Web.WebPath.PhysicalAppPath + "App_Themes\\Horizon\\CSS\\SV5_Reports.css"
				};
				
				// To and CC are merged into one semicolon-separated list for ReportHelper.
				System.Collections.Generic.List<string> allEmails = new System.Collections.Generic.List<string>(settings.To);
				allEmails.AddRange(settings.CC);

				ReportHelper.SendEmailReport(settings, String.Join(";", allEmails.ToArray()));
			}
			catch (Exception exc)
			{
				ProblemHandler.ReportProblem(exc, "Problem sending scheduled email report to " + rpt.EmailTo, true, false);
			}
		}

		private static string[] ParseAddresses(string emails)
		{
			return EvbeDex.Common.Text.EmailParser.GetEmailAddressesWithRegex(emails).ToArray();
		}

		private static List<Report> CreateReports(EmailReportEntity rpt, TimeZoneInfo tz)
		{
			ReportConsoleEventArgs reportArgs = new ReportConsoleEventArgs();
			switch (rpt.FrequencyType)
			{
				case 1: // daily
					// Example: local Wednesday 10:00 gives a window from Tuesday 00:00 to
					// Wednesday 00:00.
					DateTime endTime = tz.ConvertFromUtc(DateTime.UtcNow).Date;
					DateTime startTime = endTime.AddDays(-1);
					reportArgs.DTStart = startTime;
					reportArgs.DTStop = endTime;
					break;

				case 2: // weekly
					endTime = tz.ConvertFromUtc(DateTime.UtcNow).Date;
					// Walks back to the latest Sunday, or stays on today if it is Sunday. Example:
					// Wednesday goes back to Sunday, and the window starts the Sunday before that.
					while (endTime.DayOfWeek != DayOfWeek.Sunday)
					{
						endTime = endTime.AddDays(-1);
					}
					startTime = endTime.AddDays(-7);
					reportArgs.DTStart = startTime;
					reportArgs.DTStop = endTime;
					break;

				case 3: // monthly
					endTime = tz.ConvertFromUtc(DateTime.UtcNow).Date;
					// Example: any day in March gives a window from 1 February to 1 March.
					endTime = new DateTime(endTime.Year, endTime.Month, 1);
					startTime = endTime.AddMonths(-1);
					reportArgs.DTStart = startTime;
					reportArgs.DTStop = endTime;
					break;
			}
			// For any other FrequencyType, reportArgs keeps the dates it was constructed with.
			return ReportHelper.CreateCustomReportList(rpt.CustomReportID, reportArgs, "Horizon", true);
		}
	}
}
