using System;

namespace EvbeDex.ReportEngine.FileIO
{
    /// <summary>
    /// Makes random file names for the files a report writes into the temporary directory.
    /// </summary>
    public class FileRandomizer
    {
        /// <summary>
        /// The prefix, a dash and 32 random hex digits, without an extension; e.g. "ST-CSV-3f2a...".
        /// </summary>
        public string GenerateFileName(string prefix)
        {
            return prefix + "-" + Guid.NewGuid().ToString("N");
        }
    }
}
