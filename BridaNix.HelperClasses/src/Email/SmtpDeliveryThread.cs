/*
 * Runs one background worker that delivers outgoing mail files from the outbound spool directory.
 * Start creates the thread, and Stop clears the isRunning flag that each loop in DoWork checks.
 * After a startup delay and a write-and-delete probe of the spool directory, DoWork repeats
 * LoadSpoolMessages then DoMessageDelivery, pausing about five seconds between passes.
 * LoadSpoolMessages keeps spoolMessageDict and spoolMessageList in step, retiring finished or
 * exhausted messages and queuing new .eml files. DoMessageDelivery hands each due message to the
 * session pool and stores the returned session on the message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BridaNix.MRS.HelperClasses;
using static BridaNix.MRS.HelperClasses.GlobalSettings;
using System.Threading;
using EvbeDex.Common.Logging;

namespace BridaNix.HelperClasses.Email
{
    /// <summary>
    /// Worker thread to perform SMTP message delivery and extension triggers.
    /// </summary>
    public class SmtpDeliveryThread
    {
        /// <summary>
        /// Every delivery attempt goes through this pool; while the pool refuses a message,
        /// DoMessageDelivery waits and asks again each second.
        /// </summary>
        readonly SmtpDeliverySessionPool deliverySessionPool = new SmtpDeliverySessionPool(10);
        readonly object runThreadLockObj = new object();
        /// <summary>
        /// Keyed by SpoolMessage.GetHashKey so a spool file already queued is not queued twice;
        /// each entry has a matching entry in spoolMessageList, and LoadSpoolMessages adds and
        /// removes the two together.
        /// </summary>
        readonly Dictionary<string, SpoolMessage> spoolMessageDict = new Dictionary<string, SpoolMessage>();
        readonly List<SpoolMessage> spoolMessageList = new List<SpoolMessage>();

        const int InitialDelay_sec = 5;
        /// <summary>
        /// Written by DoWork and Stop and read by every loop in DoWork; once it is cleared, the
        /// worker ends after its current sleep or delivery wait.
        /// </summary>
        bool isRunning;
        Thread runThread;

        private void deliverySession_logEvent(string logLine)
        {
            // Each line is flushed straight away, separately from the periodic 15-second flush in
            // DoWork.
            MailHelper.SmtpDeliveryLogger.Add(logLine, LogLevels.Normal);
            MailHelper.SmtpDeliveryLogger.Flush();
        }

        public void Start()
        {
            lock (runThreadLockObj)
            {
                // Checking IsAlive as well as the flag catches a thread told to stop that has not
                // yet left DoWork, so a quick Stop then Start does not run two workers.
                if (isRunning || (runThread != null && runThread.IsAlive))
                {
                    deliverySession_logEvent("SMTP Service already running: " + isRunning + " - " + runThread);
                }
                else
                {
                    deliverySession_logEvent("Starting SMTP Service");
                    // A background thread does not keep the process alive when it shuts down.
                    runThread = new Thread(DoWork)
                                    {
                                        IsBackground = true,
                                        Name = "SmtpDeliveryThread"
                                    };
                    runThread.Start();
                }
            }
        }

        public void Stop()
        {
            lock (runThreadLockObj)
            {
                deliverySession_logEvent("Stopping SMTP Service");
                // Only clears the flag and does not join the thread; DoWork notices within one 50
                // ms slice of its main-loop pause, or after the current 15-minute wait if the
                // spool probe is failing.
                isRunning = false;
            }
        }

        private void DoWork()
        {
            // Set on the worker thread itself, so until this line runs, Start can see the worker
            // only through runThread.IsAlive.
            isRunning = true;
            DateTime flushLogsAfter = DateTime.MinValue;
            
            // Waits InitialDelay_sec, five seconds, before touching the spool.
            System.Threading.Thread.Sleep(InitialDelay_sec * 1000);
            
            try
            {
                //Check for permissions on spool directory
                if (!Directory.Exists(DynamicSiteInfo.SpoolDirectoryOut))
                {
                    try { Directory.CreateDirectory(DynamicSiteInfo.SpoolDirectoryOut); }
                    catch { }
                }
                bool spoolSuccess = false;
                // Retries until a probe file can be written and then deleted, or until Stop is
                // called; each failure is reported and followed by a 15-minute wait.
                while (spoolSuccess == false && isRunning)
                {
                    bool failed = false;
                    string filename = Guid.NewGuid().ToString("n") + ".deleteme";
                    try
                    {
                        string filepath = Path.Combine(DynamicSiteInfo.SpoolDirectoryOut, filename);
                        
                        File.WriteAllText(filepath, "This file is a test of the outbound spool permissions.  It may be deleted.");
                        // The probe counts as passed only when the file is gone 750 ms after
                        // File.Delete returned.
                        Thread.Sleep(250);
                        File.Delete(filepath);
                        Thread.Sleep(750);
                        if (!File.Exists(filepath))
                        {
                            spoolSuccess = true;
                        }
                        else
                        {
                            ProblemHandler.ReportProblem("Problem Starting Outbound Spool - Check NTFS permissions for " + DynamicSiteInfo.SpoolDirectoryOut + "\r\n");
                            failed = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        ProblemHandler.ReportProblem(ex, "Problem Starting Outbound Spool - Check NTFS permissions for " + DynamicSiteInfo.SpoolDirectoryOut + "\r\n");
                        failed = true;
                    }
                    if (failed) Thread.Sleep(15 * 60 * 1000); // 15 minutes;
                }
                try
                {
                    // Clears probe files left behind by earlier rounds, including failed ones;
                    // errors here are ignored.
                    var di = new DirectoryInfo(DynamicSiteInfo.SpoolDirectoryOut);
                    var files = di.GetFiles("*.deleteme");
                    foreach (var fi in files)
                        fi.Delete();
                }
                catch { }
                
                while (isRunning)
                {
                    try
                    {
                        LoadSpoolMessages();
                        DoMessageDelivery();
                    }
                    catch (Exception handledException)
                    {
                        ProblemHandler.ReportProblem(handledException);
                    }

                    // Sleeps in 100 slices of 50 ms, about five seconds, so Stop is noticed within
                    // 50 ms instead of after the whole pause.
                    for (int i = 0; i < 100; i++)
                    {
                        if (!isRunning) break;
                        Thread.Sleep(50);
                    }

                    try
                    {
                        // flushLogsAfter starts at DateTime.MinValue, so the first pass flushes;
                        // after that the log is flushed at most once every 15 seconds.
                        if (flushLogsAfter < DateTime.UtcNow)
                        {
                            MailHelper.SmtpDeliveryLogger.Flush();
                            flushLogsAfter = DateTime.UtcNow.AddSeconds(15);
                        }
                    }
                    catch (Exception handledException)
                    {
                        deliverySession_logEvent(handledException.ToString());
                        ProblemHandler.ReportProblem(handledException);
                    }
                }
            }
            catch (Exception ex)
            {
                // Anything that escapes the inner handlers ends the worker; clearing isRunning
                // lets Start launch a new one once this thread has exited.
                deliverySession_logEvent(ex.ToString());
                isRunning = false;
            }
            finally
            {
                deliverySession_logEvent("SMTP Service Stopped");
                MailHelper.SmtpDeliveryLogger.Flush();
            }
        }

        /// <summary>
        /// Load any new message in spool (minus messages already being attempted) into the active delivery list.
        /// Remove any finished (successful) deliveries from the $spool directory.
        /// </summary>
        private void LoadSpoolMessages()
        {
            // Paths deleted in this call, so the rescan below does not queue them again. Each path
            // is added before File.Delete, so a file whose delete throws is also skipped in this
            // pass.
            List<string> messagesActuallyRemoved = new List<string>();

            // Remove messages that have been tried to be sent and which no longer exist
            for (int i = spoolMessageList.Count - 1; i >= 0; i--)
            {
                // The loop runs backwards so RemoveAt(i) does not shift entries not yet visited.
                // Only messages whose session has finished and whose nextRetryTime has passed are
                // settled here.
                SpoolMessage sm = spoolMessageList[i];
                if (sm.deliverySession != null &&
                    sm.deliverySession.IsFinished &&
                    sm.nextRetryTime < DateTime.UtcNow)
                {
                    bool remove = false;

                    if (sm.deliverySession.SuccessfullyDelivered)
                    {
                        // Message actually sent
                        remove = true;
                    }
                    else
                    {
                        // A failure is counted once: its session is dropped and nextRetryTime set
                        // 10 minutes ahead, when DoMessageDelivery starts a new attempt. Five
                        // failed attempts move the file to the failed folder.
                        sm.deliveryAttempts++;
                        if (sm.deliveryAttempts < 5)
                        {
                            sm.nextRetryTime = DateTime.UtcNow.AddMinutes(10);
                            sm.deliverySession = null;
                        }
                        else
                        {
                            // The copy is made first; the spool file itself is deleted in the
                            // remove branch below.
                            CopyFileToFailedFolder(sm.filePath);
                            remove = true;
                        }
                    }
                    if (remove)
                    {
                        try
                        {
                            messagesActuallyRemoved.Add(sm.filePath);
                            File.Delete(sm.filePath);
                        }
                        catch (Exception ex)
                        {
                            ProblemHandler.ReportProblem(ex, "Cannot delete message " + sm.filePath);
                        }

                        try
                        {
                            // Removes the message from both collections so they stay in step;
                            // index i is still valid because the loop runs from the end.
                            string hash = sm.GetHashKey();
                            if (spoolMessageDict.ContainsKey(hash)) spoolMessageDict.Remove(hash);
                            spoolMessageList.RemoveAt(i);
                        }
                        catch { }
                    }
                }
            }

            // Get all messages in the spool and add them to the internal collections
            String outpath = DynamicSiteInfo.SpoolDirectoryOut;
            System.IO.DirectoryInfo directoryInfo = new System.IO.DirectoryInfo(outpath);
            // Only top-level .eml files are spool messages; subfolders and .deleteme probe files
            // are not matched.
            System.IO.FileInfo[] spoolFiles = directoryInfo.GetFiles("*.eml", System.IO.SearchOption.TopDirectoryOnly);
            // With a positive delay, files newer than the cutoff wait for a later pass: with a
            // 30-second delay, a file created 10 seconds ago is skipped now and picked up once it
            // is 30 seconds old.
            if (GlobalSettings.Settings.DB_EmailDeliveryDelay > 0)
            {
                var cutoffDate = DateTime.UtcNow.AddSeconds(-1 * GlobalSettings.Settings.DB_EmailDeliveryDelay);
                spoolFiles = spoolFiles.Where(f => f.CreationTimeUtc <= cutoffDate).ToArray();
            }

            foreach (var file in spoolFiles)
            {
                if (!messagesActuallyRemoved.Contains(file.FullName))
                {
                    SpoolMessage tempmsg = new SpoolMessage(file.FullName);
                    // Each scan builds a SpoolMessage for every file, but only one with a new hash
                    // key is queued; a file already queued keeps its existing entry, attempt count
                    // and session.
                    if (!spoolMessageDict.ContainsKey(tempmsg.GetHashKey()))
                    {
                        deliverySession_logEvent("Queuing " + file.FullName + " for delivery");

                        spoolMessageDict[tempmsg.GetHashKey()] = tempmsg;
                        spoolMessageList.Add(tempmsg);
                    }
                }
            }
        }

        /// <summary>
        /// Copies rather than moves the file; the folder creation and the copy each swallow their
        /// errors, and the caller deletes the original.
        /// </summary>
        static void CopyFileToFailedFolder(string filePath)
        {
            var fileName = Path.GetFileName(filePath);
            var failedPath = Path.Combine(DynamicSiteInfo.SpoolDirectoryOutFailed, fileName);
            try { Directory.CreateDirectory(DynamicSiteInfo.SpoolDirectoryOutFailed); }
            catch { }

            try { File.Copy(filePath, failedPath); }
            catch { }

            
        }

        private void DoMessageDelivery()
        {
            // Skips messages whose session is still running and, below, those still waiting out
            // nextRetryTime.
            foreach (SpoolMessage msg in spoolMessageList)
            {
                if (msg.deliverySession == null || msg.deliverySession.IsFinished)
                {
                    if (msg.nextRetryTime > DateTime.UtcNow) continue;
                    // The pool returns the session through the out parameter, straight into the
                    // message's field. While the pool returns false the loop retries every second,
                    // which holds up the rest of the list; clearing isRunning ends the wait.
                    while (isRunning && deliverySessionPool.RequestMessageDelivery(msg.filePath, out msg.deliverySession) == false)
                        System.Threading.Thread.Sleep(1000);
                }
            }
        }
    }
}
