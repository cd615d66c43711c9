using System.Globalization;
using System.IO;
using BridaNix.MRS.HelperClasses;
using System.Threading;
using BridaNix.Data;
namespace BridaNix.Business.Tickets
{
    /// <summary>
    /// Turns on thread safe debug logging of the ticket assignment processes
    /// </summary>
    public class TicketAssignmentDebugLog
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TicketAssignmentDebugLog" /> class.
        /// </summary>
        /// <param name="fileNameIn">The file name to log written data to</param>
        public TicketAssignmentDebugLog(string fileNameIn)
        {
            FileName = fileNameIn;
        }

        /// <summary>
        /// Gets or sets the file name to log written data to
        /// </summary>
        private string FileName { get; set; }

        /// <summary>
        /// Moves the log file to a backup file if the log file is too large
        /// </summary>
        public void RotateFileIfNeeded()
        {
            // When the configuration option is off, the method returns at once and never touches
            // the file.
            if (!GlobalSettings.WebConfigOption_EnableTicketAssignmentDebugLogging) return;

            try
            {
                lock (locker)
                {
                    // Same 10,000,000 byte limit as the developer log; one .bak file is kept and
                    // replaced each time.
                    if (File.Exists(FileName) && new FileInfo(FileName).Length > 10000000)
                    {
                        try
                        {
                            File.Delete(FileName + ".bak");
                        }
                        catch { }
                        try
                        {
                            Thread.Sleep(20);
                            File.Move(FileName, FileName + ".bak");
                        }
                        catch { }
                    }
                }
                // This pause runs outside the lock on every call, even when no rotation was
                // needed.
                Thread.Sleep(20);
            }
            catch { }
        }

        /// <summary>
        /// Appends data to the ticket assignment log in a thread safe way
        /// </summary>
        public void AppendDebugLog(string text, params object[] formatItems)
        {
            if (!GlobalSettings.WebConfigOption_EnableTicketAssignmentDebugLogging) return;
            try
            {
                // Formatting uses the invariant culture, so numbers and dates read the same on any
                // server; a malformed format string is swallowed.
                lock (locker) { File.AppendAllText(FileName, string.Format(CultureInfo.InvariantCulture, text, formatItems)); }
            }
            catch { }
        }

        /// <summary>
        /// This lock is separate from the developer log's, so the two logs never block each other.
        /// </summary>
        private static readonly object locker = new object();
    }
}
