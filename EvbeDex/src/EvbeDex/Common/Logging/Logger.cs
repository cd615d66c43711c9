using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace EvbeDex.Common.Logging
{
    /// <summary>
    /// A daily text log, such as the SMTP delivery or POP retrieval log. Add queues a line with
    /// its time; Flush appends the queued lines to "{Directory}/{date}-{FilePrefix}.log" (e.g.
    /// "2024.05.01-delivery.log"). Safe to use from several threads.
    /// </summary>
    public class Logger
    {
        private readonly object locker = new object();
        private readonly List<string> pending = new List<string>();

        public Logger(string directory, string filePrefix, LogLevels level)
        {
            Directory = directory;
            FilePrefix = filePrefix;
            Level = level;
        }

        public string Directory { get; set; }
        public string FilePrefix { get; set; }

        /// <summary>
        /// The most detailed level written; None turns the log off.
        /// </summary>
        public LogLevels Level { get; set; }

        /// <summary>
        /// Queues line when its level is within Level. Lines reach the file on Flush, and
        /// also once more than 500 are waiting.
        /// </summary>
        public void Add(string line, LogLevels level)
        {
            if (level == LogLevels.None || level > Level)
                return;
            bool flush;
            lock (locker)
            {
                pending.Add(string.Format(CultureInfo.InvariantCulture, "{0:HH:mm:ss} {1}", DateTime.Now, line));
                flush = pending.Count > 500;
            }
            if (flush)
                Flush();
        }

        /// <summary>
        /// Appends the queued lines to today's file. A failed write drops them rather than let
        /// logging stop the work that is being logged.
        /// </summary>
        public void Flush()
        {
            lock (locker)
            {
                if (pending.Count == 0)
                    return;
                try
                {
                    System.IO.Directory.CreateDirectory(Directory);
                    string file = Path.Combine(Directory, DateTime.Now.ToString("yyyy.MM.dd", CultureInfo.InvariantCulture) + "-" + FilePrefix + ".log");
                    var sb = new StringBuilder();
                    foreach (string line in pending)
                        sb.Append(line).Append("\r\n");
                    File.AppendAllText(file, sb.ToString());
                }
                catch (Exception)
                {
                }
                pending.Clear();
            }
        }
    }
}
