using System;
using System.IO;
using Telerik.Web.UI;
using System.Net;
using EvbeDex.Common;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Email;
using System.Collections;


namespace BridaNix.MRS.HelperClasses
{
	/// <summary>
	/// Class to handle problems (email/log file)
	/// </summary>
	public class ProblemHandler
	{
		//used to lock file so multiple threads don't write at same time
		private static readonly object FileLocker = new object();

		/// <summary>
		/// Empty means not yet resolved; each getter fills its cache on first successful lookup and
		/// reuses it after that.
		/// </summary>
		private static string _DnsName = string.Empty;
		private static string _IP = string.Empty;

		public static string IP
		{
			get
			{
				if (_IP.Length == 0)
				{
					// Takes the first address the host entry lists. A lookup failure is not caught
					// here, and nothing is cached, so the next call tries again.
					_IP = Dns.GetHostEntry(System.Environment.MachineName).AddressList[0].ToString();
				}

				return _IP;
			}
		}

		public static string DnsName
		{
			get
			{
				if (_DnsName.Length == 0)
				{
					try
					{
						// Prefers the fully qualified name and falls back to the bare host name.
						// Failures are swallowed, so an empty result stays uncached and is retried
						// on the next call.
						_DnsName = Dns.GetHostEntry(Dns.GetHostName()).HostName;
					}
					catch
					{
					}
				}
				else
				{
					return _DnsName;
				}
				if (_DnsName.Length == 0)
				{
					try
					{
						_DnsName = Dns.GetHostName();
					}
					catch
					{
					}
				}
				return _DnsName;
			}
		}

		#region Methods

		/// <summary>
		/// Shorter forms used by callers: the problem is logged, and e-mailed only when asked.
		/// </summary>
		public static void ReportProblem(Exception ex)
		{
			// These overloads always log.
			ReportProblem(ex, string.Empty, true, false);
		}

		public static void ReportProblem(Exception ex, string note)
		{
			ReportProblem(ex, note, true, false);
		}

		public static void ReportProblem(Exception ex, string note, bool email)
		{
			ReportProblem(ex, note, true, email);
		}

		public static void ReportProblem(string ErrorText)
		{
			ReportProblem(ErrorText, true, false);
		}

		public static void ReportProblem(Exception ex, string note, bool log, bool email)
		{
			ReportProblem(ex, note, null, log, email);
		}

		/// <summary>
		/// Sends a description of the error to the alert email address
		/// specified in the settings.
		/// </summary>
		/// <param name="ex">General exception that describes the error to be reported.</param>
		/// <param name="note">A note placed before the exception details.</param>
		/// <param name="attachments">Files attached to the email.</param>
		/// <param name="log">If described in the errorlog, true.</param>
		/// <param name="email">If emailed, true.</param>
		public static void ReportProblem(Exception ex, string note, FileInfo[] attachments, bool log, bool email)
		{
			// Thread aborts are dropped entirely: they are neither logged nor emailed.
			if (!(ex is System.Threading.ThreadAbortException))
			{
				ReportProblem(String.Format("{0}\r\n{1}\r\n{2}", note, ex.Message, ex), attachments, log, email);
			}
		}


		/// <summary>
		/// The basic problem reporting method
		/// </summary>
		/// <param name="ErrorText">A string that describes the problem.</param>
		/// <param name="log">If described in the errorlog, true.</param>
		/// <param name="email">If emailed, true.</param>
		public static void ReportProblem(string ErrorText, bool log, bool email)
		{
			ReportProblem(ErrorText, null, log, email);
		}

		/// <summary>
		/// The basic problem reporting method
		/// </summary>
		/// <param name="ErrorText">A string that describes the problem.</param>
		/// <param name="attachments"></param>
		/// <param name="log">If described in the errorlog, true.</param>
		/// <param name="email">If emailed, true.</param>
		public static void ReportProblem(string ErrorText, FileInfo[] attachments, bool log, bool email)
		{
			// Lower-cased once for case-insensitive matching. The shutdown check below uses the
			// original text, so that one match is case-sensitive.
			string errorLower = ErrorText.ToLowerInvariant();

			/*
			 * Sometimes we don't want to be emailed
			 */

			if (email)
			{
				// With the "errorsonly" setting, a requested email goes out only when there are
				// attachments.
				if(attachments == null || attachments.Length == 0)
				{
					if (GlobalSettings.Settings.EmailErrorReporting == "errorsonly")
					{
						email = false;
					}
				}
			}

			if (errorLower.IndexOf("incoming ticket not found in database") > -1)
			{
				email = false;
			}
			else if (errorLower.IndexOf("failed to remove admin link from incoming forward reply") > -1)
			{
				//already sending email notification
				email = false;
			}
			else if (errorLower.IndexOf("could not access 'cdo.message' object.") > -1)
			{
				//already sending email notification
				email = false;
			}
			else if (errorLower.IndexOf("sql test results") > -1)
			{
				//this is no email worthy...don't flood
				email = false;
			}
			else if (ErrorText.IndexOf("SHUTDOWN is in progress.") > -1)
			{
				//this happens during shutdown and it is unnecessary
				email = false;
			}
			else if (errorLower.IndexOf("failed to load tickets in search ticket page") > -1 &&
					 errorLower.IndexOf("timeout expired. the timeout period elapsed prior to completion of the operation") > -1)
			{
				//this happens too many times...don't spam
				email = false;
			}
			else if (errorLower.IndexOf("exception of type system.stackoverflowexception was thrown.") > -1)
			{
				//many false negatives...don't send
				email = false;
			}


			UserEntity user = null;
			try
			{
				user = UserHelper.ManagementUser.UserData;
				if (user == null)
					user = UserHelper.PortalUser.UserData;
			}
			catch
			{
			}
			string userName = "N/A";
			if (user != null)
				userName = String.Format("{0} ({1})", user.UserName, user.DisplayName);


			// The key is taken before the timestamp and agent are prepended, so repeats of the
			// same text share one throttle entry.
			string errorKey = ErrorText;

			//Added time to logged exceptions
			ErrorText = String.Format("[{0}]\r\nAgent: {1}\r\n\r\n{2}\r\n\r\n", DateTime.Now.ToString("yyyy-MM-dd h:mm:ss tt", System.Globalization.DateTimeFormatInfo.InvariantInfo), userName, ErrorText);

			if (log)
			{
				try
				{
					lock (FileLocker)
					{
						// One file per local day, named yyyy.MM.dd-Errors.log.
						string logFile = String.Format("{0:yyyy.MM.dd}-Errors.log", DateTime.Now);
						logFile = Path.Combine(GlobalSettings.DynamicSiteInfo.LogDirectory, logFile);

						using (StreamWriter sw = new StreamWriter(logFile, true))
						{
							sw.Write(String.Format("=====================\r\n{0}\r\n", System.Web.HttpUtility.HtmlEncode(ErrorText)));
							sw.Close();
						}
					}
				}
				catch
				{
					// A failed log write forces an email, even if the caller or the filters above
					// turned it off. The throttling below still applies.
					email = true;
					ErrorText = "FAILED TO WRITE THE FOLLOWING MESSAGE TO THE LOG FILE:\r\n\r\n" + ErrorText;
				}
			}

			// if error was reported in the last 15 minutes, skip email reporting
			if (email)
			{
				object lastReported;
				object lastAnyReported;

				lock (htExceptions.SyncRoot)
				{
					// The table is case-insensitive, so texts that differ only in case throttle
					// each other.
					lastReported = htExceptions[errorKey];
				}

				if (lastReported != null)
				{
					TimeSpan ts = DateTime.UtcNow.Subtract((DateTime) lastReported);

					if (ts.TotalMinutes < 15)
					{
						email = false;
					}
				}
					
				// If an error was reported within the last minute, suppress any messages
				lock (htExceptions.SyncRoot)
				{
					// The empty-string key holds the time of the last email of any kind. This caps
					// alerts at one per minute overall.
					lastAnyReported = htExceptions[string.Empty];
				}

				if (lastAnyReported != null)
				{
					TimeSpan ts = DateTime.UtcNow.Subtract((DateTime)lastAnyReported);

					if (ts.TotalMinutes < 1)
					{
						email = false;
					}
				}
			}
			if (!email)
				return;

			// Times are recorded only when an email is about to go out, so suppressed reports
			// never extend a window.
			lock (htExceptions.SyncRoot)
			{
				htExceptions[errorKey] = DateTime.UtcNow;
				htExceptions[string.Empty] = DateTime.UtcNow;
			}

			ErrorText = String.Format("The following problem occured on the server '{0}' ({1}) at {2}:\r\n\r\n{3}",
				DnsName,
				Dns.GetHostEntry(System.Environment.MachineName).AddressList[0],
				DateTime.Now.ToString().ToLowerInvariant(),
				System.Web.HttpUtility.HtmlEncode(ErrorText));

			try
			{
				MailHelper.SendWithSettings("", "", GlobalSettings.Settings.AlertEmailAddress, GlobalSettings.Settings.AlertEmailAddress, "BridaNix Problem (" + DnsName + ")", null, null, ErrorText, false, attachments, MessageType.Admin);
			}
			catch
			{
				// email is likely to be broken if it failed to report an error
				// so attempt to send via the spool if possible
				try
				{
					// If the fallback also fails, the error is ignored, so a mail failure never
					// escapes this method.
					MailHelper.AddMessageToSpool("", "", GlobalSettings.Settings.AlertEmailAddress, GlobalSettings.Settings.AlertEmailAddress, "BridaNix Problem (" + DnsName + ")", null, null, ErrorText, false, null);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Email exceptions
		/// </summary>
		public static Hashtable htExceptions = System.Collections.Specialized.CollectionsUtil.CreateCaseInsensitiveHashtable();

		#endregion //End of Methods
	}

}
