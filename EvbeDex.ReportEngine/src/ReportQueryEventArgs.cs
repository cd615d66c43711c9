using System;

namespace EvbeDex.ReportEngine
{
    /// <summary>
    /// Eventargs for the query data event, raised before a report is rendered so that a
    /// subscriber can fill the report's data table.
    /// </summary>
    public class ReportQueryEventArgs : EventArgs
    {
        public ReportQueryEventArgs(Report report)
        {
            DataReport = report;
        }

        /// <summary>
        /// The report whose DT the subscriber fills
        /// </summary>
        public Report DataReport { get; set; }
    }
}
