using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Text;
using EvbeDex.ReportEngine.Definition;
using EvbeDex.ReportEngine.Rendering;
using Encoder = EvbeDex.Common.Text.Encoder;

namespace EvbeDex.ReportEngine.Mail
{
    #region EmailReportBuilder

    /// <summary>
    /// EvbeDex EmailReportBuilder Class.  Creates the email for the given reports.
    /// </summary>
    public class EmailReportBuilder
    {
        /// <summary>
        /// The image part of the message
        /// </summary>
        private class ChartPart
        {
            /// <summary>
            /// The cid values of the chart
            /// </summary>
            public List<string> cidValues = new List<string>();
        }
        #region Constructor

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public EmailReportBuilder()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// This function will build an html or text email to send out to specified users
        /// </summary>
        /// <param name="ers">EmailReportSettings object with the settings to generate the email</param>
        /// <returns>string</returns>
        public static string BuildReportEmail(EmailReportSettings ers)
        {
            // The boundary is "----=" followed by a GUID with its dashes removed, in upper case,
            // so it is 37 characters and will not turn up in the encoded body.
            string boundary = String.Format("----={0}", Guid.NewGuid().ToString().Replace("-", "").ToUpperInvariant());
            List<ChartPart> chartParts = new List<ChartPart>();
            if (ers.IncludeCharts)
            {
                foreach (Report report in ers.Reports)
                {
                    if (ers.Format.EqualsInvariant("html"))
                    {
                        report.Target = RenderingTargets.HtmlEmail;
                    }
                    else
                    {
                        report.Target = RenderingTargets.Plain;
                    }
                    ChartPart cp = new ChartPart();
                    // Each chart gets a new temporary PNG path, and a content ID whose position
                    // matches the chart's index, so later loops can pair config j with
                    // cidValues[j].
                    for (int i = 0; i < report.UsedDefinition.ChartConfig.Count; i++)
                    {
                        ReportChartConfig chartConfig = report.UsedDefinition.ChartConfig[i];
                        string physicalImagePath = Path.Combine(ReportingEngine.TemporaryDirectory, Guid.NewGuid().ToString("n") + ".png");
                        chartConfig.PhysicalImageUrl = physicalImagePath;
                        string ext = Path.GetExtension(physicalImagePath).Replace(".", "");
                        // String concatenation makes "+ 1" append a digit rather than add. For the
                        // first chart of the first report this gives "1-01", not "1-1".
                        cp.cidValues.Add(String.Format("image{0}.{1}@01C6E4DB.8DCFE2A0", (chartParts.Count + 1) + "-" + cp.cidValues.Count + 1, ext));
                    }
                    chartParts.Add(cp);
                }
                
                // Mark the first report with the email head and the last with the footer
                if (ers.Reports.Count > 0)
                {
                    // These flags are set again per report in WriteHTMLPart, and that setting is
                    // the one Generate sees.
                    ers.Reports[0].LoadEmailHead = true;
                    ers.Reports[ers.Reports.Count - 1].LoadEmailFooter = true;
                }
            }

            StringBuilder sb = new StringBuilder();
            // The parts must go in this order: headers, then setting ImageSrc to "cid:" before the
            // HTML is generated, then the HTML, then the images. Generate renders the charts into
            // the PhysicalImageUrl files that WriteImagesToEmail reads afterwards.
            WriteHeader(sb, ers, boundary);
            if (ers.IncludeCharts)
            {
                for (int i = 0; i < ers.Reports.Count; i++)
                {
                    for (int j = 0; j < ers.Reports[i].UsedDefinition.ChartConfig.Count; j++)
                    {
                        // chartParts lines up with ers.Reports by index only because both loops
                        // walk ers.Reports in the same order.
                        WriteImagePart(ers.Reports[i].UsedDefinition.ChartConfig[j], chartParts[i].cidValues[j]);
                    }
                }
            }
            WriteHTMLPart(sb, boundary, ers);
            if (ers.IncludeCharts)
            {
                for (int i = 0; i < ers.Reports.Count; i++)
                {
                    WriteImagesToEmail(sb, boundary, ers, chartParts[i], i);
                }
            }

            // End email
            sb.AppendLine(String.Format("--{0}--", boundary));

            return sb.ToString();
        }

        /// <summary>
        /// Builds a MailMessage with the same content as BuildReportEmail. The chart images go
        /// with the body as related parts under the content IDs its cid: sources name.
        /// </summary>
        public static MailMessage BuildMailMessage(EmailReportSettings ers)
        {
            string boundary = String.Format("----={0}", Guid.NewGuid().ToString().Replace("-", "").ToUpperInvariant());
            MailMessage mm = new MailMessage();
            foreach (string to in ers.To)
            {
                mm.To.Add(to);
            }
            mm.From = new MailAddress(ers.From);
            // Only the encoded text of the header is kept. The "Subject: " prefix is passed in so
            // the encoder can take its length into account.
            mm.Subject = Encoder.EncodeHeaderString(ers.Subject, Encoding.UTF8, "Subject: ").text;
            if (ers.CC != null && ers.CC.Length > 0)
            {
                foreach (string cc in ers.CC)
                {
                    mm.CC.Add(cc);
                }
            }
            mm.IsBodyHtml = ers.Format.EqualsInvariant("html");

            List<ChartPart> chartParts = new List<ChartPart>();
            if (ers.IncludeCharts)
            {
                foreach (Report report in ers.Reports)
                {
                    ChartPart cp = new ChartPart();
                    for (int i = 0; i < report.UsedDefinition.ChartConfig.Count; i++)
                    {
                        ReportChartConfig chartConfig = report.UsedDefinition.ChartConfig[i];
                        string physicalImagePath = Path.Combine(ReportingEngine.TemporaryDirectory, Guid.NewGuid().ToString("n") + ".png");
                        chartConfig.PhysicalImageUrl = physicalImagePath;
                        string ext = Path.GetExtension(physicalImagePath).Replace(".", "");
                        cp.cidValues.Add(String.Format("image{0}.{1}@01C6E4DB.8DCFE2A0", (chartParts.Count + 1) + "-" + cp.cidValues.Count + 1, ext));
                    }
                    chartParts.Add(cp);
                }
            }

            if (ers.IncludeCharts)
            {
                for (int i = 0; i < ers.Reports.Count; i++)
                {
                    for (int j = 0; j < ers.Reports[i].UsedDefinition.ChartConfig.Count; j++)
                    {
                        WriteImagePart(ers.Reports[i].UsedDefinition.ChartConfig[j], chartParts[i].cidValues[j]);
                    }
                }
            }

            List<LinkedResource> images = new List<LinkedResource>();
            for (int i = 0; i < ers.Reports.Count; i++)
            {
                if (ers.Format.EqualsInvariant("html"))
                {
                    ers.Reports[i].Target = RenderingTargets.HtmlEmail;
                }
                else
                {
                    ers.Reports[i].Target = RenderingTargets.Plain;
                }
                // When there is a single report it is both first and last, so it keeps the head
                // and also gets the footer.
                if (i == 0)
                {
                    ers.Reports[i].Description = ers.Body;
                    ers.Reports[i].LoadEmailHead = true;
                    ers.Reports[i].LoadEmailFooter = false;
                }
                if (i == ers.Reports.Count - 1)
                {
                    ers.Reports[i].LoadEmailFooter = true;
                    ers.Reports[i].LoadEmailHead = (i == 0);
                }
                ers.Reports[i].CssLoader.Path = ers.CssFilePath;
                if (!ers.IncludeCharts)
                {
                    // Charts are cleared from the definition itself, so the caller's report loses
                    // its chart configs for good.
                    ers.Reports[i].UsedDefinition.ChartConfig.Clear();
                }
                // Generate must run before the image file is opened below, because it writes the
                // PNG to PhysicalImageUrl.
                mm.Body += ers.Reports[i].Generate();
                mm.Body += "<br /><br />";
                // As in WriteImagesToEmail, a report with no data rows draws no chart images.
                for (int j = 0; j < ers.Reports[i].UsedDefinition.ChartConfig.Count && ers.IncludeCharts && ers.Reports[i].DT.Rows.Count > 0; j++)
                {
                    ReportChartConfig chart = ers.Reports[i].UsedDefinition.ChartConfig[j];
                    string cid = chartParts[i].cidValues[j];
                    string ext = Path.GetExtension(chart.PhysicalImageUrl).Replace(".", "");
                    // Each chart goes with the body as a related part under its content ID.
                    LinkedResource image = new LinkedResource(chart.PhysicalImageUrl, "image/" + ext);
                    image.ContentId = cid;
                    images.Add(image);
                }
            }
            if (images.Count > 0)
            {
                AlternateView view = AlternateView.CreateAlternateViewFromString(mm.Body, Encoding.UTF8, mm.IsBodyHtml ? "text/html" : "text/plain");
                foreach (LinkedResource image in images)
                {
                    view.LinkedResources.Add(image);
                }
                mm.AlternateViews.Add(view);
            }

            return mm;
        }

        /// <summary>
        /// Writes the header for the Email.
        /// </summary>
        /// <param name="sb">StringBuilder to write the header to</param>
        /// <param name="ers">EmailReportSettings</param>
        /// <param name="boundary">Required multipart boundary</param>
        private static void WriteHeader(StringBuilder sb, EmailReportSettings ers, string boundary)
        {
            // Any part that is empty is left out. For example, FromName "Ann" with From "a@b"
            // gives "\"Ann\" <a@b>", and From alone gives "<a@b>".
            string from = String.Format("{0}{2}{1}",
                ers.FromName.Length > 0 ? "\"" + ers.FromName + "\"" : "",
                ers.From.Length > 0 ? "<" + ers.From + ">" : "",
                ers.From.Length > 0 && ers.FromName.Length > 0 ? " " : "");
            sb.AppendLine(String.Format("From: {0}", from));
            for (int i = 0; i < ers.To.Length; i++)
            {
                string name = "    ";
                string comma = ",";
                if (i == 0)
                    name = "To: ";
                if (i == ers.To.Length - 1)
                    comma = "";
                // Each address after the first goes on an indented continuation line, and every
                // line except the last ends with a comma.
                sb.AppendLine(String.Format("{1}<{0}>{2}", ers.To[i], name, comma));
            }
            // CC is used without a null check here, unlike in BuildMailMessage.
            for (int i = 0; i < ers.CC.Length; i++)
            {
                string name = "    ";
                string comma = ",";
                if (i == 0)
                    name = "CC: ";
                if (i == ers.CC.Length - 1)
                    comma = "";
                sb.AppendLine(String.Format("{1}<{0}>{2}", ers.CC[i], name, comma));
            }
            sb.AppendLine(String.Format("Subject: {0}", Encoder.EncodeHeaderString(ers.Subject, Encoding.UTF8, "Subject: ").text));
            sb.AppendLine("Date: " + EmailReportBuilder.GetRFC822Date());
            sb.AppendLine("Mime-Version: 1.0");
            sb.AppendLine("Message-ID: <" + Guid.NewGuid().ToString("n") + "@emailReports>");

            sb.AppendLine("Content-Type: multipart/related;");
            sb.AppendLine(String.Format("        boundary=\"{0}\"", boundary));
            // The blank line ends the top-level headers. The body starts with the first boundary.
            sb.Append("\r\n");
        }

        /// <summary>
        /// Write the HTML part of the message
        /// </summary>
        /// <param name="sb">StringBuilder object to write to</param>
        /// <param name="boundary">Required boundary to write with each email section</param>
        /// <param name="ers">EmailReportSettings to write from</param>
        private static void WriteHTMLPart(StringBuilder sb, string boundary, EmailReportSettings ers)
        {
            sb.AppendLine(String.Format("--{0}", boundary));
            // Format is put into the MIME subtype as is, for example "html" gives text/html.
            sb.AppendLine("Content-Type: text/" + ers.Format.ToLowerInvariant() + ";");
            sb.AppendLine("        charset=\"utf-8\"");
            sb.AppendLine("Content-Transfer-Encoding: quoted-printable");
            sb.Append("\r\n");

            if (ers.Reports.Count > 0)
            {
                for (int i = 0; i < ers.Reports.Count; i++)
                {
                    if (ers.Format.EqualsInvariant("html"))
                    {
                        ers.Reports[i].Target = RenderingTargets.HtmlEmail;
                    }
                    else
                    {
                        ers.Reports[i].Target = RenderingTargets.Plain;
                    }

                    // Determine if this is the first or last report
                    if (ers.Reports.Count == 1)
                    {
                        ers.Reports[i].Description = ers.Body;
                        ers.Reports[i].LoadEmailHead = true;
                        ers.Reports[i].LoadEmailFooter = true;
                    }
                    else if (i == 0)
                    {
                        ers.Reports[i].Description = ers.Body;
                        ers.Reports[i].LoadEmailHead = true;
                        ers.Reports[i].LoadEmailFooter = false;
                    }
                    else if (i == ers.Reports.Count - 1)
                    {
                        ers.Reports[i].LoadEmailFooter = true;
                        ers.Reports[i].LoadEmailHead = false;
                    }
                    else
                    {
                        ers.Reports[i].LoadEmailFooter = false;
                        ers.Reports[i].LoadEmailHead = false;
                    }
                    ers.Reports[i].CssLoader.Path = ers.CssFilePath;
                    if (!ers.IncludeCharts)
                    {
                        ers.Reports[i].UsedDefinition.ChartConfig.Clear();
                    }
                    EncodeAndWriteHTML(sb, ers.Reports[i].Generate());
                    if (ers.Format.EqualsInvariant("html"))
                    {
                        // Separators are quoted-printable encoded too, so they follow the same
                        // line rules as the report text.
                        EncodeAndWriteHTML(sb, "<br /><br />");
                    }
                    else
                    {
                        EncodeAndWriteHTML(sb, "\r\n");
                    }
                }
            }
            else
            {
                // With no reports, a translated error text goes out in place of the body.
                EncodeAndWriteHTML(sb, ReportingEngine.GetErrorText(ReportingEngine.Translate("@NoReportItems")));
            }
        }

        /// <summary>
        /// Write the image to the email in the proper attachment form
        /// </summary>
        /// <param name="chart">ReportChartConfig to gain information from about the config</param>
        /// <param name="cid">Content ID of the image</param>
        private static void WriteImagePart(ReportChartConfig chart, string cid)
        {
            // Only charts that have a file path get a cid: source, and the HTML generated
            // afterwards points at the inline image part.
            if (chart != null && chart.PhysicalImageUrl != "")
            {
                chart.ImageSrc = "cid:" + cid;
            }
        }

        /// <summary>
        /// Write the image in proper base64 form to the email
        /// </summary>
        /// <param name="sb">StringBuilder to write to</param>
        /// <param name="boundary">Required boundary to write with each email section</param>
        /// <param name="ers">EmailReportSettings</param>
        /// <param name="cp">ChartPart object to write from</param>
        /// <param name="i">int representing the EmailReportSettings index</param>
        private static void WriteImagesToEmail(StringBuilder sb, string boundary, EmailReportSettings ers, ChartPart cp, int i)
        {
            // 54 bytes is a multiple of 3, so each block encodes to exactly 72 base64 characters
            // with no padding until the final block.
            int BLOCK_SIZE = 54;
            for (int j = 0; j < ers.Reports[i].UsedDefinition.ChartConfig.Count; j++)
            {
                // Charts for reports with no data rows are skipped, so their images are never
                // attached.
                if (ers.Reports[i].DT.Rows.Count > 0)
                {
                    ReportChartConfig chart = ers.Reports[i].UsedDefinition.ChartConfig[j];
                    string cid = cp.cidValues[j];
                    try
                    {
                        using (BinaryReader br = new BinaryReader(File.OpenRead(chart.PhysicalImageUrl)))
                        {
                            int index = cid.LastIndexOf('@');
                            // The part name is the content ID without the "@..." domain part, for
                            // example "image1-01.png".
                            string name = cid.Substring(0, index);
                            string ext = Path.GetExtension(chart.PhysicalImageUrl).Replace(".", "");
                            sb.AppendLine(String.Format("--{0}", boundary));
                            sb.AppendLine(String.Format("Content-Type: image/{0};", ext));
                            sb.AppendLine(String.Format("        name=\"{0}\"", name));
                            sb.AppendLine("Content-Transfer-Encoding: base64");
                            sb.AppendLine(String.Format("Content-ID: <{0}>", cid));
                            sb.Append("\r\n");
                            byte[] data = br.ReadBytes(BLOCK_SIZE);
                            while (data.Length > 0)
                            {
                                string base64 = Convert.ToBase64String(data);
                                sb.AppendLine(base64);
                                data = br.ReadBytes(BLOCK_SIZE);
                            }
                            sb.Append("\r\n");
                        }
                    }
                    catch { }
                }
            }
        }
        #endregion

        #region Helper Functions

        /// <summary>
        /// Writes the current date
        /// </summary>
        /// <param name="date">DateTime date to write to email</param>
        /// <returns>string representing the date</returns>
        public static string GetEnglishDate(DateTime date)
        {
            // Built from fixed English names so the date does not depend on the current culture,
            // for example "Tue, 5 Mar 2024 14:03:09".
            return String.Format("{0}, {1} {2} {3}",
        GetEnglishDay(date),
        date.Day,
        GetEnglishMonth(date),
        date.ToString(@"yyyy HH\:mm\:ss"));
        }

        /// <summary>
        /// Gets the current day of the week
        /// </summary>
        /// <param name="date">DateTime object to get the date from</param>
        /// <returns>string representing the day of the week</returns>
        private static string GetEnglishDay(DateTime date)
        {
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    return "Mon";
                case DayOfWeek.Tuesday:
                    return "Tue";
                case DayOfWeek.Wednesday:
                    return "Wed";
                case DayOfWeek.Thursday:
                    return "Thu";
                case DayOfWeek.Friday:
                    return "Fri";
                case DayOfWeek.Saturday:
                    return "Sat";
                case DayOfWeek.Sunday:
                    return "Sun";
                default:
                    // The default branch cannot be reached, because DayOfWeek has only these seven
                    // values.
                    return "Mon";
            }
        }

        /// <summary>
        /// Gets the current month
        /// </summary>
        /// <param name="date">DateTime object to get the date from</param>
        /// <returns>string representing the month</returns>
        private static string GetEnglishMonth(DateTime date)
        {
            switch (date.Month)
            {
                case 1:
                    return "Jan";
                case 2:
                    return "Feb";
                case 3:
                    return "Mar";
                case 4:
                    return "Apr";
                case 5:
                    return "May";
                case 6:
                    return "Jun";
                case 7:
                    return "Jul";
                case 8:
                    return "Aug";
                case 9:
                    return "Sep";
                case 10:
                    return "Oct";
                case 11:
                    return "Nov";
                case 12:
                    return "Dec";
                default:
                    // Month is always 1 to 12 for a DateTime, so the default branch cannot be
                    // reached.
                    return "Jan";
            }
        }

        /// <summary>
        /// Encode an HTML Line and write it to the email
        /// </summary>
        /// <param name="sb">StringBuilder to write to</param>
        /// <param name="htmlLine">The html line to encode and write to the email</param>
        private static void EncodeAndWriteHTML(StringBuilder sb, string htmlLine)
        {
            string encode = EncodeToQuotedPrintable(htmlLine, Encoding.UTF8);
            sb.Append(encode);
        }

        /// <summary>
        /// Gets the date in RFC822 Format
        /// </summary>
        /// <returns>string representing RFC822 format date</returns>
        private static string GetRFC822Date()
        {
            TimeSpan ts = System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
            // Only Hours carries the sign. For UTC−03:30 this gives "-0330", and for +05:45 it
            // gives "+0545".
            string offset = String.Format("{0:d2}{1:d2}", ts.Hours, Math.Abs(ts.Minutes));
            // A negative offset that is less than an hour, such as −00:30, formats as "0030" and
            // gets a "+" prefix.
            if (!offset.StartsWith("-"))
                offset = "+" + offset;
            return String.Format("{0} {1}", EmailReportBuilder.GetEnglishDate(DateTime.Now), offset);
        }

        #region Character Filtering

        /// <summary>
        /// This function will encode the input string to quoted printable for the email
        /// </summary>
        /// <param name="input">The input string to encode to quoted printable</param>
        /// <param name="encoding">The encoding to use for the input string encoding</param>
        /// <returns>string</returns>
        public static string EncodeToQuotedPrintable(string input, Encoding encoding)
        {
            // Lines are wrapped so that each line, with its trailing "=" soft break, stays within
            // 76 characters.
            const int maxLineLength = 75;
            StringBuilder builder = new StringBuilder(input.Length * 3);
            StringBuilder currentLine = new StringBuilder(maxLineLength + 5);
            int currentLineMaxLength = maxLineLength;
            char[] buff = new char[1];

            foreach (char c in input)
            {
                buff[0] = c;
                // The encoding works one char at a time, so a surrogate pair is encoded as two
                // separate halves.
                byte[] charData = encoding.GetBytes(buff);

                string encodedString = "";

                // Handle newlines
                if (c == '\n')
                {
                    // LF becomes a hard CRLF break, and a lone CR is dropped.
                    builder.Append(currentLine.ToString());
                    builder.Append("\r\n");
                    currentLine.Length = 0;
                    currentLineMaxLength = maxLineLength;
                }
                else if (c != '\r')
                {
                    foreach (Byte b in charData)
                    {
                        // Tab, space and printable ASCII pass through unchanged, except "=" (61),
                        // which must be escaped. All other bytes become "=XX".
                        if ((b == 9) || (b == 32) ||
                            ((b >= 33) && (b <= 60)) ||
                            ((b >= 62) && (b <= 126)))
                        {
                            // A tab or space can end a line here without being encoded.
                            encodedString += (char)b;
                        }
                        else
                        {
                            encodedString += "=" + b.ToString("X2");
                        }
                    }
                }

                // If we are going past the max length if we add this word, put it on the next line
                if (currentLine.Length + encodedString.Length + 1 > currentLineMaxLength)
                {
                    builder.Append(currentLine.ToString());
                    builder.Append("=\r\n");
                    currentLine.Length = 0;
                    currentLineMaxLength = maxLineLength;
                }

                currentLine.Append(encodedString);
            }

            // If we have anything left over, add it
            if (currentLine.Length > 0)
            {
                builder.Append(currentLine.ToString());
            }
            // The output always ends with CRLF, so separate encoded chunks never join on one line.
            builder.Append("\r\n");

            return builder.ToString();
        }
        #endregion

   #endregion
    }

    #endregion
}
