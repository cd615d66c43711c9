/*
 * Holds the settings for emailing reports: the sender name and address, the To and CC recipient
 * arrays, the subject, body and format strings, a flag for including charts, the list of reports
 * and a CSS file path. It has no logic of its own; the constructor gives every value an empty
 * default so none starts as null.
 */
using System.Net.Mail;
using System.Collections.Generic;
using System.Web.UI;

namespace EvbeDex.ReportEngine.Mail
{
    /// <summary>
    /// Settings object for the EmailReportInfo that holds every setting specifiable by
    /// the developer. This object is a publicly accessible object.
    /// </summary>
    public class EmailReportSettings
    {
        private string fromName;
        private string from;
        private string[] to;
        private string[] cc;
        private string subject;
        private string body;
        private string format;
        private bool includeCharts;
        private List<Report> reports;
        /// <summary>
        /// Set where it is declared instead of in the constructor; it still starts as an empty
        /// string.
        /// </summary>
        private string cssFilePath = "";

        public EmailReportSettings()
        {
            fromName = "";
            from = "";
            // Zero-length arrays rather than null, so code that loops over the recipients finds
            // none.
            to = new string[0];
            cc = new string[0];
            subject = "";
            body = "";
            format = "";
            includeCharts = false;
            reports = new List<Report>();
        }

        public string FromName
        {
            get { return fromName; }
            set { fromName = value; }
        }

        public string From
        {
            get { return from; }
            set { from = value; }
        }

        public string[] To
        {
            get { return to; }
            // Stores the caller's array itself, so later edits to that array show through here.
            set { to = value; }
        }

        public string[] CC
        {
            get { return cc; }
            set { cc = value; }
        }

        public string Subject
        {
            get { return subject; }
            set { subject = value; }
        }

        public string Body
        {
            get { return body; }
            set { body = value; }
        }

        public string Format
        {
            get { return format; }
            set { format = value; }
        }

        public bool IncludeCharts
        {
            get { return includeCharts; }
            set { includeCharts = value; }
        }

        public List<Report> Reports
        {
            get { return reports; }
            // Keeps the caller's list instance, so adding to either list changes both.
            set { reports = value; }
        }

        public string CssFilePath
        {
            get { return cssFilePath; }
            set { cssFilePath = value; }
        }
    }
}
