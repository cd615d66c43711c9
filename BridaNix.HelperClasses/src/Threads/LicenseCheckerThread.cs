/*
 * Runs a background loop that checks the product license, stores reminder events, reports usage
 * figures and checks for revocation. Start creates one background thread running Run. Run makes
 * the first check due about 25 seconds after it starts, then wakes every 5 minutes but only does
 * work once nextCheckTime has passed. Each license-type check pushes nextCheckTime forward by a
 * day, or by an hour after a failed lease renewal, so most wake-ups do nothing. Stop clears
 * isRunning, which ends the loop and cuts Sleep short. Results reach users as EventReminderEntity
 * records and the dated activation log.
 */
namespace BridaNix.HelperClasses.Threads
{
	using System;
	using System.IO;

	using BridaNix.Data;
	using EvbeDex.Common.Text;
	using EvbeDex.Licensing;
	using BridaNix.MRS.HelperClasses;
	using static BridaNix.MRS.HelperClasses.GlobalSettings;

	/// <summary>
	/// This class handles the checking for license status in the background
	/// </summary>
	public partial class LicenseCheckerThread
	{
		/// <summary>
		/// Run's first pass sees the check as not yet due and then sleeps 5 minutes, so in practice
		/// the first check runs about 5 minutes after start.
		/// </summary>
		private const int InitialDelay_sec = 25;
		#region Friend Variables
		/// <summary>
		/// Set true by Run and false by Stop; both the loop in Run and Sleep read it.
		/// </summary>
		private bool isRunning;
		private System.Threading.Thread runThread;
		/// <summary>
		/// UTC time after which the next check runs; it stays at MinValue until Run calls
		/// LoadNextCheckTime.
		/// </summary>
		private DateTime nextCheckTime = DateTime.MinValue;

		/// <summary>Raised when the license data has changed.</summary>
		public event LicenseChangedDelegate LicenseChanged;

		#region Nested type: LicenseChangedDelegate
		/// <summary>Raises an event when the license data has changed.</summary>
		public delegate void LicenseChangedDelegate();

		#endregion
		#endregion
		
		/// <summary>
		/// Logs a message to the actiation.log file
		/// </summary>
		/// <param name="operationLog"></param>
		public static void ActivationLogger(string operationLog)
		{
			try
			{
				// One log file per local calendar day, so all entries from the same day are
				// appended to the same file.
				string logName = string.Format("{0:yyyy.MM.dd}-Activation.log", DateTime.Now);
				// Each entry gets a local HH:mm:ss prefix, the trimmed message and a blank line;
				// any I/O error is swallowed, so logging never throws into callers such as
				// CheckLicenseRevocation's catch block.
				File.AppendAllText(Path.Combine(DynamicSiteInfo.LogDirectory, logName), string.Format("{0:HH}:{0:mm}:{0:ss} {1}\r\n\r\n", DateTime.Now, operationLog.Trim()));
			}
			catch
			{ }
		}

		/// <summary>Starts the A3 checker thread which verifies the license periodically</summary>
		public void Start()
		{
			// Only one thread is ever created, because runThread is not cleared by Stop; a later
			// Start call returns here even after the loop has ended.
			if (runThread != null)
			{
				return;
			}
			runThread = new System.Threading.Thread(Run);
			// A background thread does not keep the process alive at shutdown.
			runThread.IsBackground = true;
			runThread.Name = "LicenseCheckerThread";
			runThread.Start();

		}

		/// <summary>Stops the A3 ckecher thread which verifies the license periodically</summary>
		public void Stop()
		{
			isRunning = false;
		}

		private void Run()
		{
			isRunning = true;
			LoadNextCheckTime();
			while (isRunning)
			{
				try
				{
					// Example: Run starts at 12:00:00, so the check becomes due at 12:00:25; the
					// first pass at 12:00:00 skips it, and the pass after the 5-minute sleep at
					// 12:05:00 runs it.
					if (nextCheckTime < DateTime.UtcNow)
					{
						GetNewReminders();
						if (Licensing.IsFreeVersion)
						{
							CheckFreeLicense();
                        }
                        else
                        {
                            // Each branch reschedules nextCheckTime; a purchase type not listed
                            // here leaves it in the past, so the check repeats on every 5-minute
                            // wake-up.
                            switch (Licensing.ProductLicense.LicensePurchaseType)
                            {
                                case LicensePurchaseType.Owned:
                                    CheckOwnedLicense();
                                    break;
                                case LicensePurchaseType.Lease:
                                    CheckLeaseLicense();
                                    break;
                                case LicensePurchaseType.ExpiringTrial:
                                    CheckTrialLicense();
                                    break;
                            }
                            //Expiration notices
                            if (Licensing.ProductLicense.ExpirationDate.Year < 3000 &&
                                (int)Licensing.ProductLicense.ExpirationDate.Subtract(DateTime.Now).TotalDays <= 3 &&
                                (int)Licensing.ProductLicense.ExpirationDate.Subtract(DateTime.Now).TotalDays >= 0)
                            {
                                // Dates in year 3000 or later get no notice; otherwise the
                                // truncated day count must be 0 to 3. Example: 2.6 days left gives
                                // (int)2.6 = 2, which passes, and the body shows 3. A new reminder
                                // is saved on each due check inside the window.
                                EventReminderEntity er = new EventReminderEntity() { UserID = null, BodyText = string.Format(GlobalStrings.Event_LicenseExpirationDesc, Licensing.ProductLicense.LicensePurchaseType, (int)Licensing.ProductLicense.ExpirationDate.Subtract(DateTime.Now).TotalDays + 1), SnoozeTimeUTC = null, Subject = GlobalStrings.Event_LicenseExpiration, TimeOccurredUTC = DateTime.UtcNow };
                                er.Save();
                            }
                        }
						// Statistics and revocation run on every due check, for free and paid
						// licenses alike.
						ReportStats();
						CheckLicenseRevocation();
					}
				}
				catch (Exception)
				{ }
				// All exceptions above are swallowed; if one occurs before nextCheckTime moves
				// forward, the check is retried after this 5-minute sleep.
				Sleep(5);
			}
		}

		/// <summary>
		/// Gets the event notifications from the activation server which are used for advisory warnings
		/// </summary>
		public static void GetNewReminders()
		{
			try
			{
				// Random.Next(0, 50) returns 0 to 49, so the request goes to one of 50 numbered
				// hosts.
				string uri = string.Format("https://a{0}.vendor.example/Activation.asmx", new Random().Next(0, 50));
				string appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName(false).Version.ToString(3);
				GetData.GetDataResult res = GetData.GetTrackData(uri, Licensing.CurrentLicenseKey, Environment.MachineName, appVersion, false);

				if (res.IsSuccessful)
				{
					foreach (EvbeDex.Licensing.GetData.GetDataReminder reminder in res.Reminders)
					{
						// The stored ID list makes each server reminder become a local reminder
						// only once across checks.
						if (!MRS.HelperClasses.GlobalSettings.Settings.DB_ExternallyFiredReminderIDs.Contains(reminder.ReminderID))
						{
							try
							{
								new EventReminderEntity() { UserID = null, SnoozeTimeUTC = null, TimeOccurredUTC = DateTime.UtcNow, Subject = reminder.subject, BodyText = reminder.body }.Save();
							}
							catch
							{ }
							// The ID is recorded even when saving the reminder failed, so that
							// reminder is not retried; settings are saved once per new reminder.
							MRS.HelperClasses.GlobalSettings.Settings.DB_ExternallyFiredReminderIDs.Add(reminder.ReminderID);
							MRS.HelperClasses.GlobalSettings.Settings.Save(SettingsLocation.Database);
						}
					}
				}
			}
			catch
			{ }
		}

		private static void CheckLicenseRevocation()
		{
			try
			{
				// The host name embeds the current license key, and its DNS TXT records are
				// checked below.
				string url = "LK" + Licensing.CurrentLicenseKey + ".LKRL.vendor.example";
				string[] ips = GetTxtRecords(url);

				foreach (string ip in ips)
				{
					// A WARN match only alerts the admin and keeps scanning; a REVOKE match clears
					// the keys and stops at once.
					if (Encryption.Verify("WARN" + Licensing.CurrentLicenseKey, ip))
					{
						AlertAdmin();
					}

					if (Encryption.Verify("REVOKE" + Licensing.CurrentLicenseKey, ip))
					{
						ActivationLogger("License deactivated due to revocation");
						AlertAdmin();
						Licensing.CurrentLicenseKey = "";
						Licensing.CurrentActivationKey = "";
						// Runs after both keys are cleared, so the displayed edition name is
						// computed from the cleared license.
						RefreshApplicationFriendlyName();
						return;
					}
				}


			}
			catch (Exception exc)
			{
				ActivationLogger(exc.ToString());
			}
		}

		/// <summary>
		/// Refreshes the version identifiers
		/// </summary>
		public static void RefreshApplicationFriendlyName()
		{
			CustomPage.ApplicationFriendlyName = GetAppNameResource();
		}

		/// <summary>
		/// Gets the application resource for the application name based on the license
		/// </summary>
		/// <returns></returns>
		public static string GetAppNameResource()
		{
			// Enterprise is tested before Professional, so Enterprise wins if both flags are true;
			// anything else falls back to the free edition resource.
			if (Licensing.IsEnterprise)
				return "@BridaNix_Enterprise_Edition";
			else if (Licensing.IsProfessional)
				return "@BridaNix_Professional_Edition";
			else
				return "@BridaNix_Free_Edition";
		}

		/// <summary>
		/// Gets the DNS server IPs
		/// </summary>
		/// <returns></returns>
		public static string[] GetDns()
		{
			System.Collections.Generic.List<string> ip = new System.Collections.Generic.List<string>();
			System.Net.IPHostEntry iphe = System.Net.Dns.Resolve("ns1.vendor.example");

			foreach (System.Net.IPAddress a in iphe.AddressList)
			{
				ip.Add(a.ToString());
			}

			return ip.ToArray();
		}

		private static void AlertAdmin()
		{
			try
			{
				string subject = GlobalStrings.LicenseConflictSubject;
				string body = GlobalStrings.LicenseConflictMessage;
				body = body + "\r\n\r\n" + GlobalStrings.ContactEvbeDex;
				// A null UserID gives the reminder no owning user.
				EventReminderEntity er = new EventReminderEntity { UserID = null, BodyText = body, SnoozeTimeUTC = null, Subject = subject, TimeOccurredUTC = DateTime.UtcNow };
				er.Save();
			}
			catch
			{ }
		}

		private static void ReportStats()
		{
			try
			{
				ConnectionString cs = ConnectionString.Parse(MRS.HelperClasses.GlobalSettings.Settings.ConnectionString);
				int count = UserEntity.GetActivatedAgentCount();
				// Server and database names are upper-cased before sending.
				string server = cs.DataSource.ToUpperInvariant();
				string database = cs.InitialCatalog.ToUpperInvariant();
				string fs = Environment.MachineName;
				int depts = Data.Caching.DepartmentCache.GetAll().Count;
				int groups = Data.Caching.GroupCache.GetAll().Count;
				string key = Licensing.ProductLicense.LicenseKey;
				string appVersion = CustomPage.ApplicationVersion.ToString(3);

				if (Licensing.IsFreeVersion)
				{
					ActivationLogger(string.Format("Checking license restrictions for Free Edition"));
				}
				else
				{
					ActivationLogger(string.Format("Checking license restrictions for {0}", Licensing.CurrentLicenseKey));
				}

				// Any failure in gathering or sending is swallowed, so Run still goes on to the
				// revocation check.
				DailyStats.SendTrackData(UrlFactory.ActivationUrl, depts, groups, count, key, fs, server, database, MRS.HelperClasses.GlobalSettings.Settings.DBPrefix, appVersion, Licensing.CurrentActivationKey);
			}
			catch
			{ }
		}

		private void CheckLeaseLicense()
		{
			bool isLease = (Licensing.ProductLicense.LicensePurchaseType == LicensePurchaseType.Lease);
			if (isLease && nextCheckTime < DateTime.UtcNow)
			{
				try
				{
					// A successful renewal moves the next check a day ahead; a failure retries in
					// an hour.
					bool activated = CheckLeaseStatus();
					if (activated)
					{
						nextCheckTime = DateTime.UtcNow.AddDays(1);
					}
					else
					{
						nextCheckTime = DateTime.UtcNow.AddHours(1);
					}
					SaveNextCheckTime();
				}
				finally
				{
					// Raised from finally, so subscribers are notified whether renewal succeeded,
					// failed or threw.
					if (LicenseChanged != null)
					{
						LicenseChanged();
					}
				}
			}
		}
		private void CheckFreeLicense()
		{
			nextCheckTime = DateTime.UtcNow.AddDays(1);
			SaveNextCheckTime();
		}

		private void CheckOwnedLicense()
		{
			nextCheckTime = DateTime.UtcNow.AddDays(1);
			SaveNextCheckTime();
		}

		private void CheckTrialLicense()
		{
			nextCheckTime = DateTime.UtcNow.AddDays(1);
			SaveNextCheckTime();
		}

		private void LoadNextCheckTime()
		{
			nextCheckTime = DateTime.UtcNow.AddSeconds(InitialDelay_sec);
		}

		private void SaveNextCheckTime()
		{
		}

		private static bool CheckLeaseStatus()
		{
			bool activated = false;
			string result;
			// Up to three attempts, stopping at the first success; each outcome overwrites
			// LastActivationResult, so it holds the last attempt's result.
			for (int i = 0; i < 3; i++)
			{
				try
				{
					ActivationLogger(string.Format("Checking lease license - try {0} - {1}", (i + 1), Licensing.CurrentLicenseKey));
					activated = ActivationHelper.ActivateLease(Licensing.CurrentLicenseKey,  out result);
					if (activated)
					{
						ActivationLogger("Success");
						GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.General, "LastActivationResult", "Success");
						break;
					}

					// An empty result is replaced with a connection-failure message, so the log
					// and the setting never show a bare "Failed: ".
					if (result.Length == 0)
						result = "Failed to connect to Vendorco activation server.";
					ActivationLogger("Failed: " + result);
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.General, "LastActivationResult", string.Format("Error: {0}", result));
				}
				catch (Exception exc)
				{
					GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.General, "LastActivationResult", string.Format("Error: {0}", exc.Message));
					result = string.Format("Error: {0}", exc.Message);
					ActivationLogger(result);
				}
			}
			// False only when all three attempts failed or threw.
			return activated;
		}

		private void Sleep(int minutes)
		{
			// Sleeps in 1-second steps so Stop takes effect quickly; 5 minutes gives 300 steps.
			int seconds = minutes * 60;
			for (int i = 0; i < seconds; i++)
			{
				// After Stop, the remaining iterations skip the sleep, so the method returns
				// almost at once.
				if (!isRunning)
					continue;
				System.Threading.Thread.Sleep(1000);
			}
		}
	}
}
