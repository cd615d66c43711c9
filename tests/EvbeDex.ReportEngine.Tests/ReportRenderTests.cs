using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;
using EvbeDex.ReportEngine.Mail;
using EvbeDex.ReportEngine.Rendering;
using MimeKit;
using Xunit;

namespace EvbeDex.ReportEngine.Tests
{
    /// <summary>
    /// The two jobs of the engine: a report shown on the Reports screen (HTML table and chart image)
    /// and the same report e-mailed by the scheduled report thread.
    /// </summary>
    public class ReportRenderTests
    {
        private static readonly object[][] Rows =
        {
            new object[] { "Ann", 100, 5, 30, 1 },
            new object[] { "Bob", 200, 12, 75, 2 },
            new object[] { "Cy", 300, 7, 120, 3 },
            new object[] { "Di", 400, 3, 45, 4 },
        };

        [Fact]
        public void ReportScreen_RendersTheTableSortedAndCutWithFootersAndTheChartImage()
        {
            Report rpt = Engine.GetReport(Engine.AgentsId, Engine.Agents(Rows));
            rpt.Target = RenderingTargets.Html;
            string html = rpt.Generate();

            Assert.Contains("<span class=\"ReportTitle\">Agent activity</span>", html);
            Assert.Contains("<th style=\"text-align: left\" class=\"lc\">Agent</th>", html);
            Assert.DoesNotContain(">Hidden<", html);
            // Sorted on Tickets descending and cut at DefaultRows (2): Bob, then Cy.
            Assert.True(html.IndexOf(">Bob<") < html.IndexOf(">Cy<"));
            Assert.DoesNotContain(">Ann<", html);
            Assert.Contains("<td style=\"text-align: right\" class=\"rc\">1:15</td>", html);

            // Totals run over every row, each under its own column although a hidden column comes
            // first; the other-items footer sums the rows past the cut.
            string totals = Segment(html, "FooterTotal");
            Assert.Contains(">27</td>", totals);
            Assert.Contains(">4:30</td>", totals);
            Assert.DoesNotContain("1000", totals);
            string others = Segment(html, "FooterOther");
            Assert.Contains("Others (2)", others);
            Assert.Contains(">8</td>", others);

            string file = Engine.ChartFiles(html).Single();
            Assert.Contains("<img width=\"400px\" height=\"200px\" src=\"TempResourceHandler.ashx?file=" + Path.GetFileName(file) + "\" class=\"ChartImage\" />", html);
            using (Bitmap image = new Bitmap(file))
            {
                Assert.Equal(new Size(400, 200), image.Size);
                Assert.True(CountPixels(image, c => c.B > 150 && c.R < 120) > 100, "the bars are drawn in the series colour");
            }
        }

        [Fact]
        public void EmailedReport_IsAMimeMessageWithTheHtmlReportAndItsChartInline()
        {
            string css = Path.Combine(Engine.Folder, "reports.css");
            File.WriteAllText(css, ".ReportTitle { color: #123456; }");
            Report rpt = Engine.GetReport(Engine.AgentsId, Engine.Agents(Rows));
            EmailReportSettings ers = new EmailReportSettings
            {
                From = "reports@example.com",
                FromName = "Reports",
                To = new[] { "ann@example.com", "bob@example.com" },
                Subject = "Weekly report",
                Body = "Here is the weekly report.",
                Format = "html",
                IncludeCharts = true,
                CssFilePath = css,
            };
            ers.Reports.Add(rpt);

            string mail = EmailReportBuilder.BuildReportEmail(ers);
            MimeMessage message = MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(mail)));

            Assert.Equal("reports@example.com", message.From.Mailboxes.Single().Address);
            Assert.Equal(new[] { "ann@example.com", "bob@example.com" }, message.To.Mailboxes.Select(m => m.Address));
            Assert.Equal("Weekly report", message.Subject);
            Assert.True(mail.Split('\n').All(l => l.TrimEnd('\r').Length <= 76), "no line passes 76 characters");

            string html = message.HtmlBody;
            Assert.StartsWith("<html><head>", html.Trim());
            Assert.Contains(".ReportTitle { color: #123456; }", html);
            Assert.Contains("Here is the weekly report.", html);
            Assert.Contains(">Bob<", html);
            Assert.Contains("<div class=\"ReportFooter\">", html);

            MimePart image = message.BodyParts.OfType<MimePart>().Single(p => p.ContentType.MediaType == "image");
            Assert.Contains("src=\"cid:" + image.ContentId + "\"", html);
            MemoryStream png = new MemoryStream();
            image.Content.DecodeTo(png);
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.ToArray().Take(4));
        }

        [Fact]
        public void MailMessage_CarriesTheChartAsARelatedImagePart()
        {
            Report rpt = Engine.GetReport(Engine.AgentsId, Engine.Agents(Rows));
            EmailReportSettings ers = new EmailReportSettings { From = "reports@example.com", To = new[] { "ann@example.com" }, Subject = "Weekly report", Format = "html", IncludeCharts = true };
            ers.Reports.Add(rpt);
            string folder = Path.Combine(Engine.Folder, Guid.NewGuid().ToString("n"));
            Directory.CreateDirectory(folder);

            using (MailMessage mm = EmailReportBuilder.BuildMailMessage(ers))
                new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = folder }.Send(mm);
            MimeMessage message = MimeMessage.Load(Directory.GetFiles(folder).Single());

            MimePart image = message.BodyParts.OfType<MimePart>().Single(p => p.ContentType.MediaType == "image");
            Assert.Contains("src=\"cid:" + image.ContentId + "\"", message.HtmlBody);
            Assert.DoesNotContain("Content-ID", message.HtmlBody);
        }

        [Fact]
        public void MailMessage_OfAReportWithNoRowsIsBuiltWithoutChartImages()
        {
            EmailReportSettings ers = new EmailReportSettings { From = "reports@example.com", To = new[] { "ann@example.com" }, Subject = "Weekly report", Format = "html", IncludeCharts = true };
            ers.Reports.Add(Engine.GetReport(Engine.AgentsId, Engine.Agents()));

            using (MailMessage mm = EmailReportBuilder.BuildMailMessage(ers))
                Assert.Empty(mm.AlternateViews);
        }

        /// <summary>The table row that carries the given footer class.</summary>
        private static string Segment(string html, string footerClass)
        {
            int at = html.IndexOf("class=\"" + footerClass);
            Assert.True(at >= 0, footerClass + " row is rendered");
            return html.Substring(at, html.IndexOf("</tr>", at) - at);
        }

        private static int CountPixels(Bitmap image, Func<Color, bool> test)
        {
            int count = 0;
            for (int x = 0; x < image.Width; x++)
                for (int y = 0; y < image.Height; y++)
                    if (test(image.GetPixel(x, y)))
                        count++;
            return count;
        }
    }
}
