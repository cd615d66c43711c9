using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using BridaNix.MRS.HelperClasses;
namespace BridaNix.Business
{
    /// <summary>
    /// Specialized log to allow things to be logged behind a configuration setting.
    /// </summary>
    public class DeveloperLog
    {
        /// <summary>
        /// Keys that are supported for the developer log
        /// </summary>
        public enum Key
        {
            /// <summary>
            /// Logs everything about the pop download thread
            /// </summary>
            PopDownloadThread,
            /// <summary>
            /// Logs the application start: database check and thread start
            /// </summary>
            AppStartRefactoring,
            /// <summary>
            /// Used by some debug code.. putting names here, or adding new ones, should be done with the
            /// understanding that the code will never be run and they'll never be logged in production.
            /// </summary>
            AlwaysLog
        }

        /// <summary>
        /// Active keys for the log. Each one is a configuration setting in the IIS Manager - if the setting is true, the
        /// related key is added to this list.
        /// </summary>
        protected static Dictionary<DeveloperLog.Key, string> ActiveKeys = new Dictionary<DeveloperLog.Key, string>();

        private static readonly object locker = new object();
        private string FileName { get; set; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DeveloperLog" /> class.
        /// </summary>
        /// <param name="fileNameIn">The file name to log written data to</param>
        protected DeveloperLog(string fileNameIn)
        {
            FileName = fileNameIn;
        }

        /// <summary>
        /// Logs a message in the developer log
        /// </summary>
        /// <param name="key">The key to log under</param>
        /// <param name="text">The text to log</param>
        /// <param name="formatValues">Format values for the text - used with string.Format</param>
        public static void Append(Key key, string text, params object[] formatValues)
        {
            try
            {
                string logName;
                // Only keys present in ActiveKeys are written; any other key is silently dropped,
                // so nothing is logged until a key is added with its file name.
                if (ActiveKeys.TryGetValue(key, out logName))
                {
                    // Date based file naming
                    string dateFileName = string.Format("{0:yyyy.MM.dd}-{1}", DateTime.Now, logName);
                    //Files and directories
                    DeveloperLog logWriter = new DeveloperLog(Path.Combine(GlobalSettings.DynamicSiteInfo.LogDirectory, dateFileName));

                    // The time prefix is added before formatting, so braces in the text are read
                    // as format items; unmatched braces throw and the message is lost to the catch
                    // below.
                    logWriter.AppendDebugLog(DateTime.Now.ToString("HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + " " + text.Trim() + "\r\n", formatValues);
                }
            }
            catch { }
        }

        /// <summary>
        /// Moves the log file to a backup file if the log file is too large
        /// </summary>
        protected void RotateFileIfNeeded()
        {
            try
            {
                lock (locker)
                {
                    // Rotation starts only above 10,000,000 bytes; the move is skipped while the
                    // file is at or under that size.
                    if (File.Exists(FileName) && new FileInfo(FileName).Length > 10000000)
                    {
                        try
                        {
                            // Deleting first keeps only one backup, since File.Move fails if the
                            // target already exists.
                            File.Delete(FileName + ".bak");
                        }
                        catch { }
                        try
                        {
                            // The short pause gives the delete time to settle before the move; if
                            // the move still fails the log just keeps growing.
                            Thread.Sleep(20);
                            File.Move(FileName, FileName + ".bak");
                        }
                        catch { }
                    }
                }
                // Sleeps outside the lock on every call, so each rotation check costs at least 20
                // ms even when no rotation happens.
                Thread.Sleep(20);
            }
            catch { }
        }

        /// <summary>
        /// Appends data to the developer log in a thread safe way
        /// </summary>
        protected void AppendDebugLog(string text, params object[] formatValues)
        {
            try
            {
                // The lock is static, so all developer logs share it, and appends never interleave
                // with a rotation in progress.
                lock (locker)
                {
                    File.AppendAllText(FileName, string.Format(text, formatValues));
                }
            }
            catch { }
        }
    }
}
