using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using EvbeDex.Common.POP3Client;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Business;

namespace BridaNix.HelperClasses.Email
{
    /// <summary>
    /// This thread handles the background job of periodically downloading messages from the POP accounts
    /// </summary>
    public class PopDownloadThread
    {
        private const int InitialDelay_sec = 12;
        private readonly int SecondsBetweenChecks;
        private Thread WorkerThread;
        /// <summary>
        /// Keyed by PopAccountID; an account missing from the map counts as never imported, so it
        /// is checked on the first pass.
        /// </summary>
        private readonly Dictionary<int, DateTime> DateLastImportsUtc = new Dictionary<int, DateTime>();

        public PopDownloadThread(int delay_sec)
        {
            ClientConnectionSync.NoBytesSleepTime = 1;
            SecondsBetweenChecks = delay_sec;
        }

        public void Start()
        {
            DeveloperLog.Append(DeveloperLog.Key.PopDownloadThread, "Starting pop download thread");
            this.WorkerThread = new Thread(new ThreadStart(ThreadFunction))
            {
                Name = "POPDownload",
                IsBackground = true
            };
            this.WorkerThread.Start();
        }

        /// <summary>
        /// Runs until the thread ends; any exception escaping the loop stops all POP checking until
        /// the thread is started again.
        /// </summary>
        private void ThreadFunction()
        {
            try
            {
                // Waits InitialDelay_sec (12 s, so 12000 ms) before the first pass.
                Thread.Sleep(InitialDelay_sec * 1000);
                DeveloperLog.Append(DeveloperLog.Key.PopDownloadThread, "Started pop download thread");
                Pop_OnLogEvent("POP Thread Started");

                //POP DOWNLOAD LOOP
                while (true)
                {
                    // Checking is skipped entirely while the database needs an upgrade or the
                    // license is not activated, but the loop keeps sleeping and retrying.
                    if (!DatabaseUpgrade.NeedsUpgrade && Licensing.IsLicenseActivated)
                        DoPopImport();
                    else
                        Pop_OnLogEvent("Database needs upgraded or license needs activated");

                    //write any log items to the log
                    MailHelper.PopRetrievalLogger.Flush();

                    // SecondsBetweenChecks is only the loop tick; each account's own
                    // ImportFrequencyMinutes decides whether it is actually checked on a given
                    // tick.
                    Thread.Sleep(1000 * this.SecondsBetweenChecks);
                }
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "problem in POP Import thread");
            }
            finally
            {
                Pop_OnLogEvent("POP Thread Terminated");
                //write any log items to the log
                MailHelper.PopRetrievalLogger.Flush();
            }
            DeveloperLog.Append(DeveloperLog.Key.PopDownloadThread, "Pop download thread aborted");
        }

        private void DoPopImport()
        {
            try
            {
                DeveloperLog.Append(DeveloperLog.Key.PopDownloadThread, "Looping through pop accounts");
                foreach (PopAccountEntity pop in PopAccountEntity.GetAll())
                    CheckPopAccount(pop);
                
                //write any developer log items to the log
                MailHelper.PopRetrievalLogger.Flush();
            }
            catch (ThreadAbortException)
            {
                //do nothing
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Exception in POP Import Routine");
            }
        }

        /// <summary>
        /// This function decides whether or not it is time to check for mail for a pop account and then kicks off the process to do so if it is time
        /// </summary>
        /// <param name="pop">The pop account to see if it is time to check</param>
        private void CheckPopAccount(PopAccountEntity pop)
        {
            DeveloperLog.Append(DeveloperLog.Key.PopDownloadThread, "Checking pop account {0}", pop.DepartmentName);
            // A DepartmentID of 0 is treated like a disabled account.
            if (!pop.IsEnabled || pop.DepartmentID == 0)
            {
                DeveloperLog.Append(DeveloperLog.Key.PopDownloadThread, "Pop account disabled for {0}", pop.DepartmentName);
                return;
            }

            DateTime lastImport;
            if (!this.DateLastImportsUtc.TryGetValue(pop.PopAccountID, out lastImport))
                lastImport = DateTime.MinValue;
            // With lastImport at DateTime.MinValue the difference is huge, so a never-imported
            // account always passes; with a 5 minute frequency and a last import 3 minutes ago it
            // is skipped.
            if (DateTime.UtcNow.Subtract(lastImport).TotalMinutes < pop.ImportFrequencyMinutes)
            {
                DeveloperLog.Append(DeveloperLog.Key.PopDownloadThread, "Not time to import {0} yet - last importutc {1}", pop.DepartmentName, lastImport.ToLongTimeString());
                return;
            }

            // Stays null if a return happens before the import, but the finally below still
            // records the attempt time.
            string log = null;
            try
            {
                DepartmentEntity dept = DepartmentCache.Get(pop.DepartmentID);
                if (dept == null || dept.IsDeleted || dept.IsInternal)
                {
                    DeveloperLog.Append(DeveloperLog.Key.PopDownloadThread, "Department is deleted or internal {0}", pop.DepartmentName);
                    return;
                }
                GroupEntity group = GroupCache.GetFrontLineGroup(dept.DepartmentID);
                if (group == null || group.IsDeleted || group.IsInternal)
                {
                    DeveloperLog.Append(DeveloperLog.Key.PopDownloadThread, "No front line group for {0}", pop.DepartmentName);
                    return;
                }

                Pop_OnLogEvent("Starting POP import for {0}", pop.DepartmentName);
                int problemsEncountered = 0;
                problemsEncountered = PopDownloadThread.DoPopImportForAccount(pop, dept, out log);

                Pop_OnLogEvent(log);
                if (problemsEncountered > 0)
                {
                    //report the account here
                    bool helpDeskContact = log.IndexOf("Read timeout") == -1;
                    string problemDescription = String.Format("BridaNix POP Importer could not download from {0} (server {1} ({3})\r\n\r\n{2}", pop.LoginName, pop.ServerName, log.Replace("<br>", "\r\n"), pop.ServerPort);
                    ProblemHandler.ReportProblem(problemDescription, true, helpDeskContact);
                }
            }
            finally
            {
                // Recorded even when the import fails or the department or group is rejected, so a
                // failing account waits a full ImportFrequencyMinutes before it is retried.
                this.DateLastImportsUtc[pop.PopAccountID] = DateTime.UtcNow;
            }
        }

       
        /// <summary>
        /// This function does the work of loging into the pop account and retreiving the mail into the account's downloading folder.
        /// </summary>
        /// <param name="pop">The pop account to download the mail from</param>
        /// <param name="dept">The department associated with this pop account</param>
        /// <param name="log">An output string that holds the 'status' of the operation that can then be recorded somewhere</param>
        /// <returns>Then number of problems encounterd when doing the pop retrieval</returns>
        private static int DoPopImportForAccount(PopAccountEntity pop, DepartmentEntity dept, out string log)
        {
            StringBuilder logBuilder = new StringBuilder();
            int problemsEncountered = 0;

            try
            {
                DeveloperLog.Append(DeveloperLog.Key.PopDownloadThread, "Beginning import for {0}", pop.DepartmentName);
                //create folder
                string store = Path.Combine(GlobalSettings.DynamicSiteInfo.SpoolDirectory, string.Format("IN-{0}\\downloading", pop.PopAccountID));
                if (!Directory.Exists(store))
                    Directory.CreateDirectory(store);

                DeveloperLog.Append(DeveloperLog.Key.PopDownloadThread, "Directory created {0} - {1}", pop.DepartmentName, store);

                POP3ClientAccountSettings popSettings = new POP3ClientAccountSettings(pop.ServerName, pop.ServerPort, pop.LoginName, pop.Password);
                popSettings.deleteOption = POP3ClientAccountSettings.DeleteOptions.doNotDelete;
                popSettings.useAPOP = false;
                popSettings.UseSSL = pop.UseSSL;

                PopUserData userData = new PopUserData()
                {
                    dept = dept,
                    sb = logBuilder,
                    dup = EmlFileImportThread.DupEmailChecker
                };

                POP3Client popClient = new POP3Client(popSettings, store);
                popClient.UserData = userData;

                // Attach event handlers and download messages
                popClient.logEvent += Pop_OnLogEvent;
                popClient.sessionCompletedEvent += new SessionCompletedEvent(Pop_OnSessionCompleted);

                try
                {
                    // Failures inside the retrieval are reported here but not counted in
                    // problemsEncountered, so only setup failures such as folder creation trigger
                    // the account report.
                    popClient.DoPOPRetrieval();
                }
                catch (Exception ex)
                {
                    ProblemHandler.ReportProblem(ex, "Could not download messages");
                }
            }
            catch (Exception ex)
            {
                DeveloperLog.Append(DeveloperLog.Key.PopDownloadThread, "Exception for {0} - {1}", pop.DepartmentName, ex.ToString());
                problemsEncountered++;
                logBuilder.AppendLine("UNHANDLED EXCEPTION:\r\n" + ex.ToString());
            }

            log = logBuilder.ToString();

            DeveloperLog.Append(DeveloperLog.Key.PopDownloadThread, "Done with department import {0}", pop.DepartmentName);
            return problemsEncountered;
        }
        
        /// <summary>
        /// Moves the finished downloads from the "downloading" subfolder to its parent. For
        /// "...\IN-7\downloading", k points at "download" and Substring(0, k - 1) drops the
        /// backslash, giving "...\IN-7".
        /// </summary>
        private static void Pop_OnSessionCompleted(POP3Client popClient)
        {
            string storeFolder = popClient.StoreFolder.Trim();
            int k = storeFolder.IndexOf("download");
            if (k == -1)
                return;

            // Move all the files to the other folder
            string destFolder = storeFolder.Substring(0, k - 1);
            foreach (string s in Directory.GetFiles(storeFolder))
            {
                try
                {
                    string fileName = Path.GetFileName(s);
                    string newFilename = Path.Combine(destFolder, fileName);
                    File.Move(s, newFilename);
                }
                catch
                {
                    // Try again later
                }
            }
        }

        private static void Pop_OnLogEvent(string logLine)
        {
            // Masks the password of a PASS command before it is written to the log; text before
            // the command is kept, everything after it is replaced.
            int j = logLine.IndexOfInvariant("CMD: PASS ");
            if (j == 0)
                MailHelper.PopRetrievalLogger.Add("CMD: PASS *********", EvbeDex.Common.Logging.LogLevels.High);
            else if (j != -1)
                MailHelper.PopRetrievalLogger.Add(logLine.Substring(0, j) + "CMD: PASS *********", EvbeDex.Common.Logging.LogLevels.High);
            else
                MailHelper.PopRetrievalLogger.Add(logLine, EvbeDex.Common.Logging.LogLevels.High);
        }

        private static void Pop_OnLogEvent(string logLine, params object[] objs)
        {
            Pop_OnLogEvent(String.Format(logLine, objs));
        }
    }
}
