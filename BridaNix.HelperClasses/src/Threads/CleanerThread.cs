/*
 * Runs a background thread that periodically deletes old files and checks for new product
 * versions. Start launches the loop, which waits InitialDelay_sec and then polls every second,
 * calling CleanAll once FrequencySeconds have passed since the last completed run. Stop clears the
 * Running flag so the loop ends after its current iteration. CleanAll runs five tasks in order,
 * and all but the temp-folder cleanup keep their own static next-run time, so they run less often
 * than the loop itself. Each task wraps its work in its own try, so one failing folder does not
 * stop the rest.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using EvbeDex.Common.RSS;
using BridaNix.Data;
using EvbeDex.Licensing;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses.Threads
{
    public class CleanerThread
    {
        public const string VersionUpdateURL = "http://updates.vendor.example/versions/STVersions.xml";
        /// <summary>
        /// Created on the first successful read of VersionRSSFeed and reused afterwards.
        /// </summary>
        private static RSS versionRSSFeed = null;

        /// <summary>
        /// Returns the entries of the version feed, building the feed object on first use from a
        /// copy path in the temp directory and the update URL. Any exception during creation or
        /// reading yields an empty array. A failed creation leaves the field null, so the next read
        /// tries again.
        /// </summary>
        public static RSSItem[] VersionRSSFeed
        {
            get
            {
                RSSItem[] items = new RSSItem[0];
                try
                {
                    if (versionRSSFeed == null)
                    {
                        string localstoragepath = Path.Combine(GlobalSettings.DynamicSiteInfo.TempDirectory, "STVersions.xml");
                        string url = VersionUpdateURL;

                        versionRSSFeed = new RSS(localstoragepath, url);
                    }
                    items = versionRSSFeed.Items;
                }
                catch
                {
                    // Just return the blank item set.
                }
                return items;
            }
        }

        /// <summary>
        /// Default interval in seconds; the only constructor always overwrites it.
        /// </summary>
        private readonly int FrequencySeconds = 30;
        /// <summary>
        /// When false, the loop keeps polling each second but skips all cleaning until the flag is
        /// set back to true.
        /// </summary>
        public bool CleanerEnabled = true;
        public int InitialDelay_sec = 18;

        // Private members
        private bool Running;
        /// <summary>
        /// MinValue makes the first check due right after the initial delay.
        /// </summary>
        private DateTime LastRun = DateTime.MinValue;

        public CleanerThread(int checkFrequencySeconds)
        {
            this.FrequencySeconds = checkFrequencySeconds;
        }

        public void Start()
        {
            // Running is set before the thread starts so the loop condition holds on its first
            // check.
            Running = true;
            t = new Thread(CleanerThreadFunc);
            t.IsBackground = true;
            t.Name = "CleanerThread";
            t.Start();
        }

        public void Stop()
        {
            // The loop reads the flag only at its next check, so a clean already in progress
            // finishes first; dropping the reference does not stop the thread.
            Running = false;
            t = null;
        }

        /// <summary>
        /// Static next-run times for the throttled tasks, shared by every CleanerThread instance;
        /// MinValue makes each task due on its first call.
        /// </summary>
        private static DateTime nextRawContentCleaning = DateTime.MinValue;
        private static DateTime nextLogCleaning = DateTime.MinValue;
        private static DateTime nextFailedEmailCleaning = DateTime.MinValue;
        private static DateTime nextVersionUpdate = DateTime.MinValue;

        private void CleanerThreadFunc()
        {
            // Wait a bit to perform the first cleaning to not IO lock the server right at startup once it's running
            Thread.Sleep(InitialDelay_sec * 1000);
            while (Running)
            {
                Thread.Sleep(1000);
                try
                {
                    if (CleanerEnabled == false)
                        continue;

                    // Example: with FrequencySeconds 30 and a run that ended at 10:00:00, the next
                    // run starts on the first one-second tick at or after 10:00:30. LastRun is set
                    // after CleanAll, so the interval counts from the end of a run, and a run that
                    // throws is tried again on the next tick.
                    if (LastRun.AddSeconds(FrequencySeconds) <= DateTime.UtcNow)
                    {
                        CleanAll();
                        LastRun = DateTime.UtcNow;
                    }
                }
                catch (Exception ex)
                {
                    ProblemHandler.ReportProblem(ex, "Cleaner error detected", true, false);
                }
            }
        }

        private Thread t;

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
            // The next time is set before the work, so a failure or a disabled setting still waits
            // 10 minutes before the next check.
            nextLogCleaning = DateTime.UtcNow.AddMinutes(10);

            try
            {
                if (GlobalSettings.Settings.DB_DeleteLogDaysEnabled == false)
                    return;

                // A file is deleted only when both its last write and its creation fall before the
                // cutoff. With 30 days, a file created 40 days ago but written to 2 days ago is
                // kept.
                var cutoff = DateTime.UtcNow.AddDays(GlobalSettings.Settings.DB_DeleteLogDays * -1);
                DirectoryInfo dir = new DirectoryInfo(GlobalSettings.DynamicSiteInfo.LogDirectory);

                foreach (var fi in dir.GetFileSystemInfos())
                {
                    if (fi.Name.ToLowerInvariant() == "aboutthisfolder.txt")
                        continue; // Documentation file doesn't get cleaned

                    if (fi.LastWriteTimeUtc >= cutoff)
                        continue;

                    if (fi.CreationTimeUtc >= cutoff)
                        continue;

                    try
                    {
                        // Hidden, system and directory entries are skipped, so subfolders are left
                        // in place.
                        if ((fi.Attributes & (FileAttributes.Hidden | FileAttributes.System | FileAttributes.Directory)) == 0)
                        {
                            // Only delete normal files
                            fi.Delete();
                        }
                    }
                    catch
                    {
                        // Just don't worry about this one
                    }
                }
            }
            catch
            {
                // squelch everything
            }
        }

        private static void CleanFailedEmails()
        {
            if (DateTime.UtcNow < nextFailedEmailCleaning)
                return;
            nextFailedEmailCleaning = DateTime.UtcNow.AddHours(1);

            try
            {
                int setting = GlobalSettings.Settings.DB_AutoDeleteFailedEmailDays;
                // A setting of 0 puts the cutoff at the current moment, so every file written and
                // created before this run qualifies.
                var cutoff = DateTime.UtcNow.AddDays(-setting);

                // Process incoming emails
                try
                {
                    // The incoming and outgoing failed-mail folders have separate try blocks, so
                    // an error in one does not skip the other. Only .eml files are considered,
                    // with no attribute check.
                    DirectoryInfo dir = new DirectoryInfo(Path.Combine(GlobalSettings.DynamicSiteInfo.SpoolDirectory, "In-Failed"));
                    if (dir.Exists)
                    {
                        foreach (var fi in dir.GetFileSystemInfos("*.eml"))
                        {
                            if (fi.LastWriteTimeUtc >= cutoff)
                                continue;

                            if (fi.CreationTimeUtc >= cutoff)
                                continue;

                            try
                            {
                                fi.Delete();
                            }
                            catch
                            {
                            }

                        }
                    }
                }
                catch { }

                // Clean outgoing email files
                try
                {
                    // Same age rule as the incoming folder, and a missing folder is simply
                    // skipped.
                    DirectoryInfo subdir = new DirectoryInfo(Path.Combine(GlobalSettings.DynamicSiteInfo.SpoolDirectory, @"Out\Failed"));

                    if (subdir.Exists)
                    {
                        foreach (var fi in subdir.GetFileSystemInfos("*.eml"))
                        {
                            if (fi.LastWriteTimeUtc >= cutoff)
                                continue;

                            if (fi.CreationTimeUtc >= cutoff)
                                continue;

                            try
                            {
                                fi.Delete();
                            }
                            catch
                            {
                            }

                        }
                    }
                }
                catch { }
            }
            catch { }
        }

        /// <summary>
        /// Has no next-run throttle, so it runs on every CleanAll pass. The fixed 30-minute cutoff
        /// removes any entry older than half an hour by both write and creation time, apart from
        /// hidden, system and directory entries and the documentation file.
        /// </summary>
        private static void CleanTempFolder()
        {
            try
            {
                var cutoff = DateTime.UtcNow.AddMinutes(-30);
                DirectoryInfo dir = new DirectoryInfo(GlobalSettings.DynamicSiteInfo.TempDirectory);

                foreach (var fi in dir.GetFileSystemInfos())
                {
                    if (fi.Name.ToLowerInvariant() == "aboutthisfolder.txt")
                        continue; // Documentation file doesn't get cleaned

                    if (fi.LastWriteTimeUtc >= cutoff)
                        continue;

                    if (fi.CreationTimeUtc >= cutoff)
                        continue;

                    try
                    {
                        if ((fi.Attributes & (FileAttributes.Hidden | FileAttributes.System | FileAttributes.Directory)) == 0)
                        {
                            // Only delete normal files
                            fi.Delete();
                        }
                    }
                    catch
                    {
                        // just don't worry about it
                    }
                }
            }
            catch
            {
            }
        }

        private static void CheckNewVersions()
        {
            if (DateTime.UtcNow < nextVersionUpdate)
                return;
            // Set before the check, so even a failed or empty feed is not read again for another
            // day.
            nextVersionUpdate = DateTime.UtcNow.AddDays(1);

            try
            {
                RSSItem latestItem = null;
                RSSItem latestItemMatchingThisVersion = null;

                // Stops unless the feed holds a version newer than the running assembly within the
                // same major version.
                if (CheckForNewVersion(ref latestItem, ref latestItemMatchingThisVersion) == false)
                    return;

                string lastKnownVersion = GlobalSettings.Settings.DB_LastVersionUpdated;
                if (string.IsNullOrEmpty(lastKnownVersion))
                    lastKnownVersion = "1.0.0";
                // The installed version is the larger of the stored last-announced version (1.0.0
                // when unset) and the running product version. Example: product 3.2.0, stored
                // 3.4.1 and newest matching feed item 3.5.0 give an announcement and store 3.5.0.
                // The next day 3.5.0 is not greater than 3.5.0, so it is not announced again.
                Version installedVersion = new Version(lastKnownVersion);
                if (installedVersion < EvbeDex.Web.Controls.ProductNameAndVersion.ProductVersion)
                    installedVersion = EvbeDex.Web.Controls.ProductNameAndVersion.ProductVersion;

                Version latestVersion = new Version(latestItemMatchingThisVersion.Title);

                if (latestVersion > installedVersion)
                {
                    // The version is saved to the database before the event is created, keeping
                    // only its first three components.
                    GlobalSettings.Settings.DB_LastVersionUpdated = latestVersion.ToString(3);
                    GlobalSettings.Settings.Save(GlobalSettings.SettingsLocation.Database);

                    // A reminder event with no user and no snooze carries the feed item's
                    // description as its body.
                    EventReminderEntity notifyEvent = new EventReminderEntity
                    {
                        UserID = null,
                        BodyText = latestItemMatchingThisVersion.Description,
                        SnoozeTimeUTC = null,
                        Subject = GlobalStrings.Event_NewVersion,
                        TimeOccurredUTC = DateTime.UtcNow
                    };
                    notifyEvent.Save();
                }
            }
            catch
            {
            }
        }

        private static bool CheckForNewVersion(ref RSSItem latestItem, ref RSSItem latestItemMatchingThisVersion)
        {
            try
            {
                Version latestVersionFound = null;
                Version latestVersionFoundMatchingThisVersion = null;
                Version currentVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName(false).Version;
                int currentVersionMajor = currentVersion.Major;
                RSSItem[] verItems = VersionRSSFeed;
                for (int i = verItems.Length - 1; i >= 0; i--)
                {
                    Version itemVersion = new Version(verItems[i].Title);
                    if (itemVersion < currentVersion)
                        continue;   // This item is older than our current version

                    if (latestVersionFound == null || latestVersionFound < itemVersion)
                    {
                        // This is the newest found version
                        latestItem = verItems[i];
                        latestVersionFound = itemVersion;
                    }

                    if (itemVersion.Major == currentVersionMajor)
                    {
                        // If this is the latest version found that matches our major version, store it
                        if (latestVersionFoundMatchingThisVersion == null || latestVersionFoundMatchingThisVersion < itemVersion)
                        {
                            latestItemMatchingThisVersion = verItems[i];
                            latestVersionFoundMatchingThisVersion = itemVersion;
                        }
                    }
                }
                // Only return true if a newer version was found
                return (latestVersionFoundMatchingThisVersion != null && latestVersionFoundMatchingThisVersion > currentVersion);
            }
            catch
            {
            }
            return false;
        }

        private static void CleanRawContentFolder()
        {
            if (DateTime.UtcNow < nextRawContentCleaning)
                return;
            // Throttled to once every 10 minutes, set before the work so that errors do not cause
            // immediate retries.
            nextRawContentCleaning = DateTime.UtcNow.AddMinutes(10);

            try
            {
                int setting = GlobalSettings.Settings.DB_RawContentFileLifespan;
                int maxFiles = GlobalSettings.Settings.DB_RawContentMaxFiles;
                // Megabytes are converted to bytes, for example 50 becomes 52,428,800. The
                // multiply is done in long, so large values do not overflow.
                long maxDataBytes = (long)GlobalSettings.Settings.DB_RawContentMaxTotalSpaceMB * 1024 * 1024;
                // First pass: delete .eml files whose write and creation times are both older than
                // the lifespan in days.
                var cutoff = DateTime.UtcNow.AddDays(-setting);

                DirectoryInfo dir = new DirectoryInfo(GlobalSettings.DynamicSiteInfo.RawContentDirectory);
                // A missing raw content folder ends the method and skips both passes.
                if (dir.Exists == false)
                    return;
                foreach (var fi in dir.GetFileSystemInfos("*.eml"))
                {
                    if (fi.LastWriteTimeUtc >= cutoff)
                        continue;

                    if (fi.CreationTimeUtc >= cutoff)
                        continue;

                    try
                    {
                        fi.Delete();
                    }
                    catch
                    {
                    }
                }

                // Do another pass to delete files over the configured maximums for this step (though maxFiles and maxDataBytes should usually be set to 0, meaning do nothing)
                long totalsize = 0;
                int totalcount = 0;
                // Files are sorted newest first by creation time, so the limits keep the newest
                // files and delete older ones.
                var sortedFiles = (from f in dir.GetFiles("*.eml")
                                   orderby f.CreationTimeUtc descending
                                   select f);
                if (maxFiles > 0 || maxDataBytes > 0)
                {
                    foreach (var fi in sortedFiles)
                    {
                        totalcount++;
                        totalsize += fi.Length;

                        // Count and size include files already deleted in this loop, so once a
                        // limit is reached every older file goes too. Example: with maxFiles 100
                        // the newest 99 are kept and the 100th onward are deleted. With a 50 MB
                        // limit and files of 30, 15 and 10 MB, the third pushes the total to 55
                        // MB, and it and all older files are deleted.
                        if ((maxFiles > 0 && totalcount >= maxFiles) || (maxDataBytes > 0 && totalsize > maxDataBytes))
                        {
                            try
                            {
                                fi.Delete();
                            }
                            catch
                            {
                                // Couldn't delete the file
                            }
                        }
                    }
                }
            }
            catch
            {
                // squelch everything
            }
        }
    }
}
