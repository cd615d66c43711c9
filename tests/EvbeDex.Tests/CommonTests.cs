using System;
using System.Collections.Generic;
using System.IO;
using EvbeDex.Common;
using EvbeDex.Common.Logging;
using EvbeDex.Common.RSS;
using EvbeDex.Common.TimeZone;
using EvbeDex.Common.XSS;
using TimeZoneInfo = EvbeDex.Common.TimeZone.TimeZoneInfo;
using Xunit;

// Under Mono the first reads of the configuration (system.net, by WebClient and the mail classes)
// are not safe from two threads at once, so the test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvbeDex.Tests
{
    public class CommonTests
    {
        [Fact]
        public void TextsAreReadByKeyAndMissingKeysBehaveAsTheirMethodsSay()
        {
            Assert.Equal("N/A", ResourceManager.GetGlobalResourceString("@NA"));
            Assert.Equal("{0}: {1}", ResourceManager.GetGlobalResourceString("@PrefixFormatter"));
            // Stored and passed-on keys carry "~" markers that are not part of the key.
            Assert.Equal(ResourceManager.GetGlobalResourceString("TicketStatus_Open"), ResourceManager.GetGlobalResourceString("~TicketStatus_Open"));
            Assert.Equal(ResourceManager.GetGlobalResourceString("Validation_vmIP"), ResourceManager.GetGlobalResourceString("~~Validation_vmIP"));

            Assert.Equal("[@NoSuchText]", ResourceManager.GetGlobalResourceString("@NoSuchText"));
            Assert.Equal("My own field", ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent("My own field"));
            Assert.Equal("N/A", ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent("@NA"));
            Assert.Equal("", ResourceManager.GetGlobalResourceString(null));
        }

        [Fact]
        public void PageKeyWithoutItsOwnEntryFallsBackToTheSharedId()
        {
            Assert.Equal("N/A", ResourceManager.GetGlobalResourceString("Settings.frmNoSuchPage_@NA", "Settings.frmNoSuchPage_"));
            Assert.Equal("[Settings.frmNoSuchPage_Nothing]", ResourceManager.GetGlobalResourceString("Settings.frmNoSuchPage_Nothing", "Settings.frmNoSuchPage_"));
        }

        [Fact]
        public void SanitizeForHtmlRemovesScriptAndKeepsTheRest()
        {
            string html = "<p onclick=\"steal()\">Hi <b>there</b></p><script>alert(1)</script>"
                + "<a href=\" jav&#x61;script:alert(2)\">x</a><img src=\"a.png\" onerror=\"alert(3)\">";
            string clean = XSSHelper.SanitizeForHtml(html);
            Assert.Equal("<p>Hi <b>there</b></p><a>x</a><img src=\"a.png\">", clean);

            Assert.Equal("", "<scr<script>x</script>ipt>alert(1)</script>".SanitizeForHtml().Replace("alert(1)", ""));
            Assert.Equal("Tom & Jerry < 3", XSSHelper.SanitizeForHtml("Tom & Jerry < 3"));
            Assert.Equal("<a href=\"http://example.com/?a=1\">ok</a>", XSSHelper.SanitizeForHtml("<a href='http://example.com/?a=1'>ok</a>"));
        }

        [Fact]
        public void EscapeStringKeepsValuesInsideTheirScriptLiteral()
        {
            Assert.Equal(@"it\'s \""q\"" a\\b\r\nc", TextHelper.EscapeString("it's \"q\" a\\b\r\nc"));
            Assert.Equal(@"<\/script>", TextHelper.EscapeString("</script>"));
            Assert.Equal("</b>", TextHelper.EscapeString("</b>", false));
            Assert.Equal("x\\'); alert(1); //", TextHelper.EscapeString("x'); alert(1); //"));
            Assert.Equal(@"a\'b", "a'b".SanitizeForScript());
            Assert.Equal(@"\x3Cb\x3E", "<b>".SanitizeForScript());
        }

        [Fact]
        public void JoinAndWordBreakHelpers()
        {
            Assert.Equal("1,2,3", TextHelper.JoinStrings(new List<int> { 1, 2, 3 }, ","));
            Assert.Equal("abc<wbr>def<wbr>g", TextHelper.InsertWBRs("abcdefg", 3));
            // Entities count as one character and tags are copied whole.
            Assert.Equal("a&amp;b<wbr>c", TextHelper.InsertWBRs("a&amp;bc", 3));
            Assert.Equal("<a href=\"xxxxxxxx\">ab<wbr>c</a>", TextHelper.InsertWBRsIntoHtml("<a href=\"xxxxxxxx\">abc</a>", 2));
            Assert.Equal("Cafe-Setup-2", SeoUrlHelper.MakeUrlFriendlyString("Café  Setup: 2!"));
        }

        [Fact]
        public void TimeZonesConvertByStoredIndexWithDaylightSaving()
        {
            TimeZoneInfo eastern = TimeZoneImporter.GetValidTimeZone(35, false);
            Assert.Equal(35, eastern.Index);
            Assert.Equal(new DateTime(2024, 7, 1, 8, 0, 0), eastern.ConvertFromUtc(new DateTime(2024, 7, 1, 12, 0, 0)));
            Assert.Equal(new DateTime(2024, 1, 1, 7, 0, 0), eastern.ConvertFromUtc(new DateTime(2024, 1, 1, 12, 0, 0)));
            Assert.Equal(new DateTime(2024, 1, 1, 17, 0, 0), eastern.ConvertToUtc(new DateTime(2024, 1, 1, 12, 0, 0)));

            Assert.Equal(85, TimeZoneImporter.GetValidTimeZone(9999, false).Index);
            Assert.Equal(TimeZoneImporter.GetCurrentTimeZone().Index, TimeZoneImporter.GetValidTimeZone(9999, true).Index);
            Assert.Contains(TimeZoneImporter.ImportDefaults(), z => z.Index == 110);
        }

        [Fact]
        public void FeedItemsAreReadAndTheLocalCopyServesWhenTheUrlFails()
        {
            string dir = Path.Combine(Path.GetTempPath(), "rss-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string source = Path.Combine(dir, "source.xml");
                File.WriteAllText(source, "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>v</title>"
                    + "<item><title>5.2.1</title><description>Fixes</description><pubDate>Tue, 10 Jun 2003 04:00:00 GMT</pubDate></item>"
                    + "<item><title>5.3.0</title><link>http://example.com/5.3</link></item></channel></rss>");
                string local = Path.Combine(dir, "local.xml");

                RSSItem[] items = new RSS(local, new Uri(source).AbsoluteUri).Items;
                Assert.Equal(new[] { "5.2.1", "5.3.0" }, Array.ConvertAll(items, i => i.Title));
                Assert.Equal("Fixes", items[0].Description);
                Assert.Equal(new DateTime(2003, 6, 10, 4, 0, 0), items[0].PubDate);
                Assert.True(File.Exists(local));

                var offline = new RSS(local, new Uri(Path.Combine(dir, "gone.xml")).AbsoluteUri) { RefreshInterval = TimeSpan.Zero };
                Assert.Equal(2, offline.Items.Length);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void LoggerWritesOnlyTheLevelsItIsSetTo()
        {
            string dir = Path.Combine(Path.GetTempPath(), "log-" + Guid.NewGuid().ToString("N"));
            try
            {
                var log = new Logger(dir, "delivery", LogLevels.Normal);
                log.Add("sent", LogLevels.Normal);
                log.Add("smtp chatter", LogLevels.TransactionalDebug);
                log.Flush();
                string text = File.ReadAllText(Directory.GetFiles(dir, "*-delivery.log")[0]);
                Assert.Contains("sent", text);
                Assert.DoesNotContain("chatter", text);
            }
            finally
            {
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ShortFormsOfTimesAndSorting()
        {
            var span = new TimeSpan(3, 3, 30, 12);
            Assert.Equal("75:30", string.Format("{0:timespan}", new TimeSpanExtendedView(span)));
            Assert.Equal("75:30:12", string.Format("{0:timespanwithseconds}", new TimeSpanExtendedView(span, true)));
            Assert.Equal("3.03:30:12", new TimeSpanSecondsOnly(span).ToString());
            Assert.Equal("00:05", new TimeSpanMinutesOnly(new TimeSpan(0, 5, 59)).ToString());
            Assert.Equal("75:30:12", span.ToDurationString(true, false, true));

            var items = new List<Tuple<int, string>> { Tuple.Create(2, "b"), Tuple.Create(1, "z"), Tuple.Create(2, "a") };
            items.Sort(new GenericSorter<Tuple<int, string>>(t => t.Item1, t => t.Item2));
            Assert.Equal("z a b", string.Join(" ", items.ConvertAll(t => t.Item2)));
        }

        [Fact]
        public void InvariantStringComparisonsIgnoreCase()
        {
            Assert.True("ByDepartment".EqualsInvariant("BYDEPARTMENT"));
            Assert.True("Entry Page".ContainsInvariant("PAGE"));
            Assert.False(((string)null).ContainsInvariantSafe("x"));
            Assert.Equal(new[] { "a", "", "b" }, " a ,, b".SplitAndTrim(','));
            Assert.Equal(new[] { "a", "b" }, " a , ,b".SplitAndTrim(StringSplitOptions.RemoveEmptyEntries, ','));
        }
    }
}
