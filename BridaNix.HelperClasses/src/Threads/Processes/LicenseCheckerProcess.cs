using System;
using System.Collections.Generic;
using EvbeDex.Common.Text;
using System.Net;
using System.Reflection;
using EvbeDex.Licensing;
using BridaNix.MRS.HelperClasses;
using System.IO;
using BridaNix.Data;
using GlobalSettings = BridaNix.MRS.HelperClasses.GlobalSettings;
using BridaNix.Data.Caching;

namespace BridaNix.HelperClasses.Threads.Processes
{
    /// <summary>
    /// This process checks the user's license on an interval
    /// </summary>
    public partial class LicenseCheckerProcess : ThreadProcessBase
    {
        /// <summary>
        /// Handlers are kept in the private field fl. They are raised after each lease check,
        /// whether it succeeds or fails.
        /// </summary>
        public delegate void LicenseChangedDelegate();

        private LicenseChangedDelegate fl;
        /// <summary>
        /// Starting five seconds in the past makes the first DoWork call run the full check.
        /// </summary>
        private DateTime nextCheckTime = DateTime.UtcNow.AddSeconds(-5);

        public LicenseCheckerProcess(int interval) 
            : base(interval)
        {
        }

        /// <summary>
        /// Appends one entry to a log file named by the local date in the log directory, for
        /// example "2024.01.31-Activation.log". Each entry is prefixed with the local time as
        /// HH:mm:ss and followed by a blank line. Any write failure is swallowed so logging can
        /// never break a licence check.
        /// </summary>
        public static void ActivationLogger(string operationLog)
        {
            try
            {
                string path = string.Format("{0:" + "yyyy.MM.dd" + "}-Activation.log", DateTime.Now);

                  System.IO.File.AppendAllText(System.IO.Path.Combine(GlobalSettings.DynamicSiteInfo.LogDirectory,path), 
                    string.Format("{0:" + "HH" + "}:{0:" + "mm" + "}:{0:" + "ss" + "} {1}\r\n\r\n", DateTime.Now, operationLog.Trim())
                  );
            }
            catch
            {}
        }

        #region Events
        #region LicenseChanged
        /// <summary>
        /// Occurs after the license level has changed
        /// </summary>
        public event LicenseChangedDelegate LicenseChanged
        {
            // The add and remove accessors are synchronized so that changing fl from several
            // threads cannot lose a handler.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                fl += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                fl -= value;
            }
        }
        #endregion
        #endregion

        #region DoWork()
        public override void DoWork()
        {
            try
            {
                //Check to see if the date has passed to check the license again
                if (nextCheckTime < DateTime.UtcNow)
                {
                    //Check for any new reminders
                    GetNewReminders();

                    //Check the license type and properly check it
                    if (Licensing.IsFreeVersion)
                        CheckFreeLicense();
                    else
                    {
                        // Each branch pushes nextCheckTime forward. A purchase type not listed
                        // here leaves the time in the past, so the whole block runs again on every
                        // tick.
                        switch (Licensing.ProductLicense.LicensePurchaseType)
                        {
                            case LicensePurchaseType.Owned:
                                CheckOwnedLicense();
                                break;
                            case LicensePurchaseType.Lease:
                                CheckLeaseLicense();
                                break;
                            case LicensePurchaseType.Trial:
                                CheckTrialLicense();
                                break;
                        }

                        //Check for any license expiration reminders
                        if (Licensing.ProductLicense.ExpirationDate.Year < 3000)
                        {
                            // The cast truncates toward zero, so any time from now up to 3.99 days
                            // ahead counts as 0 to 3 days. A licence expiring later today gives 0
                            // and is shown as 1 day left because of the +1. A new reminder is
                            // saved on every run while this holds.
                            if ((int)Licensing.ProductLicense.ExpirationDate.Subtract(DateTime.Now).TotalDays <= 3 && (int)Licensing.ProductLicense.ExpirationDate.Subtract(DateTime.Now).TotalDays >= 0)
                            {
                                // The reminder is saved with a null UserID, the same as every
                                // other reminder this class creates.
                                EventReminderEntity newReminder = new EventReminderEntity() 
                                    { 
                                        UserID = null, 
                                        BodyText = string.Format(GlobalStrings.Event_LicenseExpirationDesc, Licensing.ProductLicense.LicensePurchaseType.ToString(), ((int)Licensing.ProductLicense.ExpirationDate.Subtract(DateTime.Now).TotalDays) + 1), //need to add one since we want to know the last full day a license is good
                                        SnoozeTimeUTC = null, 
                                        Subject = GlobalStrings.Event_LicenseExpiration, 
                                        TimeOccurredUTC = DateTime.UtcNow 
                                    };
                                newReminder.Save();
                            }
                        }
                    }

                    //Report the stats as needed
                    ReportStats();

                    //Check to see if the current key is on the blacklist - ONLY DONE IF THE LICENSE IS STILL VALID
                    CheckKeyRevocation();
                }
            }
            catch (Exception)
            {
                //This can happen if there is no internet connection or if we can't talk to the server.  We will keep using the current license
            }
        }
        #endregion
        #region GetNewReminers()
        /// <summary>
        /// Gets any additional reminders from the activation server
        /// </summary>
        public static void GetNewReminders()
        {
            try
            {
                // site for activation
                string activationRootUrl = string.Format("https://a{0}.activation.example/Activation.asmx", new Random().Next(0, 50));
                //This is the version of the software.
                string sttVersion = Assembly.GetExecutingAssembly().GetName(false).Version.ToString(3);

                GetData.GetDataResult result = GetData.GetTrackData(activationRootUrl, Licensing.CurrentLicenseKey, System.Environment.MachineName, sttVersion, false);

                if (result.IsSuccessful)
                {
                    foreach (GetData.GetDataReminder reminder in result.Reminders)
                    {
                        //Check to see if we have pulled this reminder down yet
                        if (!GlobalSettings.Settings.DB_ExternallyFiredReminderIDs.Contains(reminder.ReminderID))
                        {
                            // The reminder ID is recorded even when saving fails, so a reminder
                            // that keeps failing is never fetched and retried forever.
                            try //only try this once - don't let failures get us into an infinite loop
                            {
                                EventReminderEntity newReminder = new EventReminderEntity()
                                { 
                                    UserID = null, 
                                    SnoozeTimeUTC = null, 
                                    TimeOccurredUTC = DateTime.UtcNow,
                                    Subject = reminder.subject,
                                    BodyText =  reminder.body
                                };
                                newReminder.Save(); 
                            }
                            catch {}
                            // The settings are saved after each new ID, so reminders already
                            // handled stay recorded even if a later one throws.
                            GlobalSettings.Settings.DB_ExternallyFiredReminderIDs.Add(reminder.ReminderID);
                            GlobalSettings.Settings.Save(GlobalSettings.SettingsLocation.Database);
                        }
                    }
                }
            }
            catch
            {
                //Eat the exception because any errors will be lost in the queuing system
            }
        }
        #endregion
        private static void CheckKeyRevocation()
        {
            try
            {
                //See if this license key has been blacklisted.
                string blackListSubdomain = "LK" + Licensing.CurrentLicenseKey + ".LKRL.license-check.example";
                // TXT records are read from a host name built from the current key. A record only
                // takes effect if it verifies against "WARN" or "REVOKE" plus that key.
                string[] blacklistRecords = GetTxtRecords(blackListSubdomain);
                foreach (string record in blacklistRecords)
                {
                        
                    if (Encryption.Verify("WARN" + Licensing.CurrentLicenseKey, record))
                        AlertAdmin();

                    // REVOKE clears both keys and refreshes the displayed edition name, then
                    // returns, so later records are not checked. WARN only creates an admin
                    // reminder.
                    if (Encryption.Verify("REVOKE" + Licensing.CurrentLicenseKey, record))
                    {
                        ActivationLogger("License deactivated due to revocation");

                        //Alert the admin
                        AlertAdmin();

                        //Deactivate the product
                        Licensing.CurrentLicenseKey = "";
                        Licensing.CurrentActivationKey = "";
                        RefreshApplicationFriendlyName();

                        //break the loop
                        return;
                    }
                }
            }
            catch(Exception revocationCheckEx)
            {
                ActivationLogger(revocationCheckEx.ToString());
                //This can happen if there is no internet connection or if we can't talk to the server.  We will keep using the current license
            }
        }

        #region Supporting Methods
        #region RefreshApplicationFriendlyName()
        /// <summary>
        /// refresh the application name to display the proper license type - this is used when the app loads and a new license is activated
        /// </summary>
        public static void RefreshApplicationFriendlyName()
        {
            CustomPage.ApplicationFriendlyName = GetAppNameResource();
        }
        #endregion
        #region GetAppNameResource()
        /// <summary>
        /// This is a helper method for getting the proper string resource to display as the application type
        /// </summary>
        public static string GetAppNameResource()
        {
            // Enterprise is tested before Professional. Anything that is neither shows the Free
            // edition resource.
            if (Licensing.IsEnterprise)
                return "@BridaNix_Enterprise_Edition";
            else if (Licensing.IsProfessional)
                return "@BridaNix_Professional_Edition";
            else
                return "@BridaNix_Free_Edition";
        }
        #endregion
        #region GetDns()
        /// <summary>
        /// Returns the standard DNS server addresses for the license server
        /// </summary>
        public static string[] GetDns()
        {
            List<string> hostAddresses = new List<string>();
            // Dns.Resolve is marked obsolete in .NET. It returns every address found for this
            // host.
            IPHostEntry hostInfo = Dns.Resolve("ns1.license-server.example");
            foreach (IPAddress adr in hostInfo.AddressList)
                hostAddresses.Add(adr.ToString());
            return hostAddresses.ToArray();
        }
        #endregion 
        #region AlertAdmin()
        /// <summary>
        /// Subroutine for alerting the Administrator of the license issue.
        /// </summary>
        private static void AlertAdmin()
        {
            //Create in a reminder in BridaNix.
            try
            {
                string subject = GlobalStrings.LicenseConflictSubject;
                string body = GlobalStrings.LicenseConflictMessage;
                body += "\r\n\r\n" + GlobalStrings.ContactEvbeDex;
                EventReminderEntity reminder = new EventReminderEntity()
                {
                    UserID = null,
                    BodyText = body,
                    SnoozeTimeUTC = null,
                    Subject = subject,
                    TimeOccurredUTC = DateTime.UtcNow
                };
                reminder.Save();
            }
            catch
            {
            }
        }
        #endregion
        #region ReportStats()
        /// <summary>
        /// Gathers counts, server and database names (both upper-cased) and keys, and sends them to
        /// the activation URL. Every failure, including a bad connection string, is swallowed.
        /// </summary>
        private static void ReportStats()
        {
            try
            {
                //get the required data
                ConnectionString cs = ConnectionString.Parse(GlobalSettings.Settings.ConnectionString);
                int activatedAgentCount = UserEntity.GetActivatedAgentCount();
                string serverName = cs.DataSource.ToUpperInvariant();
                string dbName = cs.InitialCatalog.ToUpperInvariant();
                string machineName = Environment.MachineName;
                int departmentCount = DepartmentCache.GetAll().Count;
                int groupCount = GroupCache.GetAll().Count;
                string key = Licensing.ProductLicense.LicenseKey;
                string appVersion = CustomPage.ApplicationVersion.ToString(3);
                if (Licensing.IsFreeVersion)
                    ActivationLogger(String.Format("Checking license restrictions for Free Edition"));
                else
                    ActivationLogger(String.Format("Checking license restrictions for {0}", Licensing.CurrentLicenseKey));
                //Collect the stats 
                DailyStats.SendTrackData(
                    UrlFactory.ActivationUrl,
                    departmentCount,
                    groupCount,
                    activatedAgentCount,
                    key,
                    machineName,
                    serverName,
                    dbName,
                    GlobalSettings.Settings.DBPrefix,
                    appVersion,
                    Licensing.CurrentActivationKey);
            }
            catch
            {
            }
        }
        #endregion
        #region CheckLeaseLicense()

        private void CheckLeaseLicense()
        {
            bool leaseLicense = Licensing.ProductLicense.LicensePurchaseType == LicensePurchaseType.Lease;

            //Check to see if we are supposed to do lease checking . . . if we are get the lease status and handle the return and adjust the next check time
            if (leaseLicense && nextCheckTime < DateTime.UtcNow)
            {
                bool success = false;
                
                try
                {
                    // A failed check retries after one hour and a success waits one day. If
                    // CheckLeaseStatus throws, nextCheckTime is left unchanged, but the finally
                    // block still raises the event.
                    success = CheckLeaseStatus();

                    //The lease has failed, retry in an hour
                    if (!success)
                        nextCheckTime = DateTime.UtcNow.AddHours(1);
                    else
                        nextCheckTime = DateTime.UtcNow.AddDays(1); //This is a good license, wait a day
                }
                finally
                {
                    if(fl != null)
                        fl.Invoke();
                }
            }
        }
        #endregion
        #region CheckFreeLicense()
        /// <summary>
        /// Occurs if we are using the free license
        /// </summary>
        private void CheckFreeLicense()
        {
            // The free, owned and trial licence types need no server call and simply wait one day.
            this.nextCheckTime = DateTime.UtcNow.AddDays(1);
        }
        #endregion
        #region CheckOwnedLicense()
        /// <summary>
        /// Occurs if the owner has purchased an edition and is owning the system
        /// </summary>
        private void CheckOwnedLicense()
        {
            this.nextCheckTime = DateTime.UtcNow.AddDays(1);
        }
        #endregion
        #region CheckTrialLicense()
        /// <summary>
        /// Occurs if the license key is still a trial
        /// </summary>
        private void CheckTrialLicense()
        {
            this.nextCheckTime = DateTime.UtcNow.AddDays(1);
        }
        #endregion

        private static bool CheckLeaseStatus()
        {
            bool success = false;

            // Tries up to three times and stops at the first success. Each attempt writes
            // LastActivationResult, so the stored value reflects the last attempt.
            for (int i = 0; i < 3; i++)
            {
                string errorMsg;

                try
                {
                    //Activation logger
                    ActivationLogger(String.Format("Checking lease license - try {0} - {1}", i+1, Licensing.CurrentLicenseKey));

                    //Attempt to check the lease
                    success = ActivationHelper.ActivateLease(Licensing.CurrentLicenseKey, out errorMsg);

                    //If the check succeeded, skip out
                    if (success)
                    {
                        ActivationLogger("Success");
                        GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Licensing, "LastActivationResult", "Success");
                        break;
                    }
                    
                    // An empty error message is treated as a connection failure so that the log
                    // and the stored setting are never blank.
                    if (errorMsg.Length == 0)
                        errorMsg = "Failed to connect to EvbeDex activation server.";

                    ActivationLogger("Failed: " + errorMsg);
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Licensing, "LastActivationResult", string.Format(@"Error: {0}", errorMsg));
                }
                catch (Exception ex)
                {
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Licensing, "LastActivationResult", string.Format(@"Error: {0}", ex.Message));
                    errorMsg = String.Format(@"Error: {0}", ex.Message);
                    ActivationLogger(errorMsg);
                }
            }

            return success;
        }
        #endregion


    }
}
