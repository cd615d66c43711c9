using System;

namespace EvbeDex.ReportEngine
{
    /// <summary>
    /// Eventargs for report generated
    /// </summary>
    public class ReportGeneratedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor for report generated eventargs
        /// </summary>
        /// <param name="report"></param>
        public ReportGeneratedEventArgs(Report report)
        {
            // The rendered text is copied when the event args are built, so later changes to the
            // report's RenderedText do not show up in GeneratedText.
            GeneratedText = report.RenderedText;
            GeneratedReport = report;
        }

        /// <summary>
        /// The report generated
        /// </summary>
        public Report GeneratedReport { get; set; }

        /// <summary>
        /// The generated text from the report
        /// </summary>
        public string GeneratedText { get; set; }
    }
}
