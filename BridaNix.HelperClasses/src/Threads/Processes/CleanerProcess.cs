/*
 * Housekeeping work item that deletes old files from the spool, temp, log and raw-content folders
 * and checks an RSS version feed for updates. DoWork runs CleanAll at most once every
 * FrequencySeconds, and CleanAll calls each cleaner in a fixed order. Most cleaners keep their own
 * static next-run time, so each runs on its own schedule: raw content and logs every 10 minutes,
 * failed emails hourly, versions daily. The temp folder has no schedule of its own and is swept on
 * every CleanAll. Nearly every step swallows its exceptions, so one failing file or folder does
 * not stop the rest.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using EvbeDex.Common.RSS;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;


namespace BridaNix.HelperClasses.Threads.Processes
{
    public class CleanerProcess : ThreadProcessBase
    {
        public const string VersionUpdateURL = "http://updates.example/bridanix/STVersions.xml";

        /// <summary>
        /// DoWork runs CleanAll only when at least this many seconds have passed since LastRun.
        /// </summary>
        private readonly int FrequencySeconds = 30;
        public bool CleanerEnabled = true;

        /// <summary>
        /// These schedule fields are static and start at MinValue, so each cleaner runs on the
        /// first CleanAll and all instances share one schedule.
        /// </summary>
        static DateTime nextFailedEmailCleaning = DateTime.MinValue;
        static DateTime nextLogCleaning = DateTime.MinValue;
        static DateTime nextRawContentCleaning = DateTime.MinValue;
        static DateTime nextVersionUpdate = DateTime.MinValue;

        /// <summary>
        /// Feed object built on first use and then reused by every later VersionRSSFeed read.
        /// </summary>
        private static RSS versionRSSFeed;
		private DateTime LastRun = DateTime.MinValue;

        public CleanerProcess(int interval)
			: base(interval)
		{

        }
        
        /// <summary>
        /// Returns the feed items, or an empty array if building or reading the feed throws; a null
        /// feed after a failure is retried on the next read.
        /// </summary>
        public static RSSItem[] VersionRSSFeed
        {
            get
            {
                RSSItem[] rssItems = new RSSItem[] { };
                try
                {
                    if (versionRSSFeed == null)
                    {

                        string localfilename = Path.Combine(GlobalSettings.DynamicSiteInfo.TempDirectory, "STVersions.xml");
                        string xmlURL = VersionUpdateURL;

                        versionRSSFeed = new RSS(localfilename, xmlURL);
                    }
                    rssItems = versionRSSFeed.Items;
                }
                catch
                {
                }
                return rssItems;
            }
        }   


        /// <summary>
        /// LastRun starts at MinValue, so the first enabled call cleans at once; LastRun is set
        /// only after CleanAll returns.
        /// </summary>
        public override void DoWork()
        {
            try
            {
                if (!CleanerEnabled)
                    return;
                //Clean ever x seconds
                if (LastRun.AddSeconds(FrequencySeconds) <= DateTime.UtcNow)
                {
                    CleanAll();
                    LastRun = DateTime.UtcNow;
                }
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Cleaner error detected");
            }
        }

        /// <summary>
        /// Each cleaner checks its own next-run time, so most calls return early from all but
        /// CleanTempFolder.
        /// </summary>
        private static void CleanAll()
        {   
            CleanRawContentFolder();
            CleanTempFolder();
            CleanFailedEmails();
            CleanLogs();
            CheckNewVersions();
        }

        private static void CleanLogs()
        {
            if (DateTime.UtcNow < nextLogCleaning)
                return;
            // The next run is set before the work, so a failure still waits the full 10 minutes
            // before retrying.
            nextLogCleaning = DateTime.UtcNow.AddMinutes(10);

            try
            {
                // When deletion is switched off in the settings, the 10-minute timer has already
                // advanced, so the setting is checked again next time.
                if (GlobalSettings.Settings.DB_DeleteLogDaysEnabled == false)
                    return;

                int spanDays = GlobalSettings.Settings.DB_DeleteLogDays;

                // With 30 days, a file must have been last written and created before now minus 30
                // days to be deleted.
                DateTime dateExpired = DateTime.UtcNow.AddDays(-1 * spanDays);
                DirectoryInfo di = new DirectoryInfo(GlobalSettings.DynamicSiteInfo.LogDirectory);
                foreach (FileSystemInfo fsi in di.GetFileSystemInfos())
                {
                    // The folder's description file is kept; the lower-casing makes the match
                    // ignore case.
                    if (fsi.Name.ToLowerInvariant() == "aboutthisfolder.txt")
                        continue;

                    // No reason to check the size
                    if (fsi.LastWriteTimeUtc >= dateExpired)
                        continue;

                    if (fsi.CreationTimeUtc >= dateExpired)
                        continue;

                    try
                    {
                        // Hidden, system and directory entries are never deleted, so subfolders
                        // are left in place.
                        if ((fsi.Attributes & (FileAttributes.Hidden | FileAttributes.System | FileAttributes.Directory)) == 0)
                            fsi.Delete();
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        private static void CleanFailedEmails()
        {
            if (DateTime.UtcNow < nextFailedEmailCleaning)
                return;
            // Hourly schedule, set before the work as in CleanLogs.
            nextFailedEmailCleaning = DateTime.UtcNow.AddHours(1);

            try
            {
                int spanDays = GlobalSettings.Settings.DB_AutoDeleteFailedEmailDays;
                // With 7 days, an .eml file must be both written and created more than 7 days ago
                // to be removed.
                DateTime dateExpired = DateTime.UtcNow.AddDays(-spanDays);

                // Purge old inbound failed emails
                try
                {
                    // The importer moves them to each account's IN-{id}\Failed folder.
                    foreach (DirectoryInfo di in new DirectoryInfo(GlobalSettings.DynamicSiteInfo.SpoolDirectory).GetDirectories("IN-*").Select(d => new DirectoryInfo(Path.Combine(d.FullName, "Failed"))))
                    if (di.Exists)
                    {
                        // Only .eml files are looked at, and unlike the log and temp sweeps no
                        // attributes are checked here.
                        foreach (FileSystemInfo fsi in di.GetFileSystemInfos("*.eml"))
                        {
                            if (fsi.LastWriteTimeUtc >= dateExpired)
                                continue;

                            if (fsi.CreationTimeUtc >= dateExpired)
                                continue;

                            try
                            {
                                fsi.Delete();
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch
                {
                }

                // Purge old outbound failed emails
                try
                {
                    // Outbound failures live in one shared folder under the spool rather than per
                    // account.
                    DirectoryInfo di = new DirectoryInfo(Path.Combine(GlobalSettings.DynamicSiteInfo.SpoolDirectory, "Out\\Failed"));
                    if (di.Exists)
                    {
                        foreach (FileSystemInfo fsi in di.GetFileSystemInfos("*.eml"))
                        {
                            if (fsi.LastWriteTimeUtc >= dateExpired)
                                continue;

                            if (fsi.CreationTimeUtc >= dateExpired)
                                continue;

                            try
                            {                                
                                fsi.Delete();
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

		private static void CleanTempFolder()
		{
			try
			{
				// Temp entries are kept until both their write and creation times are over 30
				// minutes old.
				DateTime dateExpired = DateTime.UtcNow.AddMinutes(-30);
				DirectoryInfo di = new DirectoryInfo(GlobalSettings.DynamicSiteInfo.TempDirectory);
				foreach (FileSystemInfo fsi in di.GetFileSystemInfos())
				{
					if (fsi.Name.ToLowerInvariant() == "aboutthisfolder.txt")
						continue;

					// No reason to check the size
					if (fsi.LastWriteTimeUtc >= dateExpired)
						continue;

					if (fsi.CreationTimeUtc >= dateExpired)
						continue;

					try
					{
						if ((fsi.Attributes & (FileAttributes.Hidden | FileAttributes.System | FileAttributes.Directory)) == 0)
							fsi.Delete();
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
		}

        /// <summary>
        /// Sees whether the feed lists a newer release for this major version; when it is newer
        /// than the last version recorded, it records it in the database settings and creates a
        /// dashboard reminder.
        /// </summary>
        private static void CheckNewVersions()
        {
            // Only check once per day
            if (DateTime.UtcNow < nextVersionUpdate)
                return;
            // Scheduled before the work, so a failed check waits a full day.
            nextVersionUpdate = DateTime.UtcNow.AddDays(1);

            try
            {
                RSSItem latestItem = null;
                RSSItem latestItemMatchingThisVersion = null;

                // See if there is a newer version.
                if (CheckForNewVersion(ref latestItem, ref latestItemMatchingThisVersion))
                {
                    // Check to see if this is a new version - we only show the "new version found" message when the major/minor version numbers change
                    string oldVersion = GlobalSettings.Settings.DB_LastVersionUpdated;
                    // With no stored version, the comparison starts from 1.0.0.
                    if (String.IsNullOrEmpty(oldVersion))
                        oldVersion = "1.0.0";
                    // Raising oldV to the running product version means a release at or below what
                    // is installed never triggers a reminder.
                    Version oldV = new Version(oldVersion);

                    // Check assembly version of this running service so we don't have to keep updating the default "oldversion" setting
                    if (oldV < ProductNameAndVersion.ProductVersion)
                        oldV = ProductNameAndVersion.ProductVersion;

                    // Non-null here, because CheckForNewVersion returns true only when it found a
                    // matching item.
                    Version newVersion = new Version(latestItemMatchingThisVersion.Title);
                    if (newVersion > oldV)
                    {
                        // Storing the announced version stops the same release being reported
                        // again: running 3.2 with feed 3.4.0 stores 3.4.0, and the next day 3.4.0
                        // is not greater than oldV.
                        GlobalSettings.Settings.DB_LastVersionUpdated = newVersion.ToString(3);
                        GlobalSettings.Settings.Save(GlobalSettings.SettingsLocation.Database);

                        // Create the "event" for the dashboard
                        EventReminderEntity reminder = new EventReminderEntity() {
                                                        UserID = null,
                                                        BodyText = latestItemMatchingThisVersion.Description,
                                                        SnoozeTimeUTC = null,
                                                        Subject = GlobalStrings.Event_NewVersion,
                                                        TimeOccurredUTC = DateTime.UtcNow
                                                    };
                        // The reminder has no UserID and no snooze time.
                        reminder.Save();
                    }
                }
                return;
            }
            catch
            {
            }
        }

        private static bool CheckForNewVersion(ref RSSItem latestItem, ref RSSItem latestItemMatchingThisVersion)
        {
            // By default, identify that we don't have the latest version
            bool isNewerVersionAvailable = false;

            try
            {
                // Get current version & major version
                Version latestVersion = null;
                Version latestVersionMatchingThisVersion = null;
                Version thisVersion = Assembly.GetExecutingAssembly().GetName(false).Version;
                int major = thisVersion.Major;

                // Loop through the feed
                RSSItem[] rssFeed = VersionRSSFeed;
                // Each entry is compared against the best found so far, so the result does not
                // depend on the order in which the feed lists them.
                for (int i = rssFeed.Length - 1; i >= 0; i--)
                {
                    // A title that is not a version string throws, which ends the scan and returns
                    // false.
                    Version feedVersion = new Version(rssFeed[i].Title);

                    // Only check for versions that are greater or equal to the current assembly version
                    if (feedVersion >= thisVersion)
                    {
                        // See if this is the "most recent version" found in the update feed
                        if (latestVersion == null || latestVersion < feedVersion)
                        {
                            // Set the most recent
                            latestItem = rssFeed[i];
                            latestVersion = feedVersion;
                        }

                        // If we find an update that matches our major version, list that
                        if (feedVersion.Major == major)
                        {
                            if (latestVersionMatchingThisVersion == null || latestVersionMatchingThisVersion < feedVersion)
                            {
                                latestItemMatchingThisVersion = rssFeed[i];
                                latestVersionMatchingThisVersion = feedVersion;
                            }
                        }
                    }
                }

                // Return true if the most recent version on the update feed is a more recent version than what is currently installed.
                return (latestVersionMatchingThisVersion != null && latestVersionMatchingThisVersion > thisVersion);
            }
            catch
            {
            }
            // Reached only when an exception was caught; it is still false then.
            return isNewerVersionAvailable;
        }
        
        /// <summary>
        /// Removes raw .eml files past their lifespan, then trims the rest to the file-count and
        /// total-size limits from the settings.
        /// </summary>
        private static void CleanRawContentFolder()
        {
            if (DateTime.UtcNow < nextRawContentCleaning)
                return;
            // Ten-minute schedule, set before the work.
            nextRawContentCleaning = DateTime.UtcNow.AddMinutes(10);

            try
            {
                int spanDays = GlobalSettings.Settings.DB_RawContentFileLifespan;
                int maxFiles = GlobalSettings.Settings.DB_RawContentMaxFiles;
                // A size of 100 MB gives 100 * 1024 * 1024 = 104857600 bytes; the math is done in
                // long.
                long maxTotalFileSize = (long)GlobalSettings.Settings.DB_RawContentMaxTotalSpaceMB * 1024 * 1024;

                // Age rule as elsewhere: both write and creation time must be older than spanDays
                // days.
                DateTime dateExpired = DateTime.UtcNow.AddDays(-spanDays);
                DirectoryInfo di = new DirectoryInfo(GlobalSettings.DynamicSiteInfo.RawContentDirectory);
                if (!di.Exists)
                    return;

                // Delete any files that are older than the Date Limit
                foreach (FileSystemInfo fsi in di.GetFileSystemInfos("*.eml"))
                {
                    if (fsi.LastWriteTimeUtc >= dateExpired)
                        continue;

                    if (fsi.CreationTimeUtc >= dateExpired)
                        continue;

                    try
                    {
                        fsi.Delete();
                        continue;
                    }
                    catch
                    {
                    }
                }

                // Delete any files above the quantity, or totaling over the amount of disk space
                long totalsize = 0;
                int n = 0;

                // Files are listed again after the age purge and sorted newest first, so the
                // limits below keep the most recent files.
                IOrderedEnumerable<FileInfo> files = di.GetFiles("*.eml").OrderByDescending(f => f.CreationTimeUtc);
                // A limit of zero turns that limit off; with both off, no file is removed for
                // quota.
                if (maxFiles > 0 || maxTotalFileSize > 0)
                {
                    foreach (FileInfo sf in files)
                    {
                        n++;
                        totalsize += sf.Length;
                        // The running total still counts files once they are deleted, so after it
                        // passes the cap every older file is deleted too: with a 100 MB cap and
                        // files of 40, 40 and 40 MB, the totals are 40, 80 and 120, so the oldest
                        // is removed.
                        if ((maxFiles > 0 && n >= maxFiles) || (maxTotalFileSize > 0 && totalsize > maxTotalFileSize))
                        {
                            // This message should be deleted.
                            try
                            {
                                sf.Delete();
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
