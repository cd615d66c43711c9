using System;
using System.IO;
using System.Web.Services;
using System.Xml.Serialization;
using EvbeDex.Common.ExtensionMethods;
using EvbeDex.HyperControls.Tests;
using EvbeDex.Web.HyperControlsEx;
using EvbeDex.Web.Utility;
using EvbeDex.Web.WebServices;
using Xunit;

namespace EvbeDex.Web.Tests
{
    public class WebTests
    {
        [Fact]
        public void TempResourceHandlerServesAllowedFilesAndRefusesTheRest()
        {
            string folder = Path.Combine(Path.GetTempPath(), "temp-resources-" + Guid.NewGuid().ToString("n"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "report.csv"), "a,b");
            File.WriteAllText(Path.Combine(folder, "tool.exe"), "MZ");
            WebScenarios host = PageHost.Host<WebScenarios>();

            HandlerResult served = host.TempResource(folder, "file=report.csv");
            Assert.Equal(200, served.Status);
            Assert.Equal("text/csv", served.ContentType);
            Assert.Equal("a,b", served.Body);

            Assert.Equal(403, host.TempResource(folder, "file=tool.exe").Status);
            Assert.Equal(404, host.TempResource(folder, "").Status);
        }

        [Fact]
        public void MenuPostbackRaisesTheItemsClickAndReadsBackCheckItems()
        {
            var seen = PageHost.Host<WebScenarios>().MenuPostback();
            Assert.Equal("refresh", seen["Click"]);
            Assert.Equal("refresh", seen["Clicked"]);
            Assert.Equal("True", seen["Checked"]);
            Assert.Contains("type='checkbox'", seen["Html"]);
            Assert.Contains("checked='checked'", seen["Html"]);
        }

        [Fact]
        public void TempResourceHandlerAnswersNotFoundForAMissingFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), "temp-resources-" + Guid.NewGuid().ToString("n"));
            Directory.CreateDirectory(folder);

            Assert.Equal(404, PageHost.Host<WebScenarios>().TempResource(folder, "file=gone.png").Status);
        }

        [Fact]
        public void ScriptHandlerKeepsNonAsciiText()
        {
            string body = PageHost.Host<WebScenarios>().JavaScript("Greeting", "var hello = 'Gr\u00fc\u00dfe, caf\u00e9';");

            Assert.Contains("var hello = 'Gr\u00fc\u00dfe, caf\u00e9';", body);
        }

        [Fact]
        public void ScriptHandlerCachesPubliclyOnlyLinksThatCarryAChangeMarker()
        {
            WebScenarios host = PageHost.Host<WebScenarios>();
            host.JavaScript("Chat", "var chat = 1;");

            Assert.Contains("public", host.JavaScriptHeaders("guid=1A_1&fileMask=Chat"));
            Assert.DoesNotContain("public", host.JavaScriptHeaders("fileMask=Chat"));
        }

        [Fact]
        public void ProductListEntriesCarryTheirProductNames()
        {
            string xml = "<MasterProductInfo xmlns=\"http://www.vendor.example/services/\"><ProductName>BridaNix</ProductName><ProductID>7</ProductID></MasterProductInfo>";
            MasterProductInfo product = (MasterProductInfo)new XmlSerializer(typeof(MasterProductInfo), "http://www.vendor.example/services/").Deserialize(new StringReader(xml));

            Assert.Equal("BridaNix", product.DisplayName);
        }

        [Fact]
        public void HyperTextBoxWithoutAButtonIsStillRendered()
        {
            string html = PageHost.Host<WebScenarios>().HyperTextBoxAlone();

            Assert.Contains("name=\"txtSearch\"", html);
        }

        [Fact]
        public void LinksConvertedToPlainTextStandOnTheirOwnLines()
        {
            Assert.Equal("\r\nHome\r\n - x.htm\r\n", HtmlConverter.HtmlToPlainTextWithAConvert("<a href=\"x.htm\">Home</a>"));
            Assert.Equal("\r\nHome\r\n - x.htm\r\n", HtmlConverter.EmbeddableHtmlToPlainTextWithAConvert("<a href=\"x.htm\">Home</a>"));
        }

        public class NamedRow
        {
            public string Name { get; set; }
        }

        [Fact]
        public void TranslatedColumnShowsADashForANullValue()
        {
            HGTranslatedColumn column = new HGTranslatedColumn("Name", "Name") { DashOnEmpty = true };

            Assert.Equal("-", column.RenderedString(new NamedRow(), "grid", 0));
        }

        public struct SampleResult
        {
            [WSD("Whether it worked.")]
            public bool Result;
            [WSD("Where the ticket went.", "Open,Closed")]
            public string Status;
        }

        [WebService(Description = "Ticket tools.")]
        public class svcSample : WebService
        {
            [WebMethod(Description = "Moves a ticket.")]
            [WebMethodInput("ticketNumber", "The ticket's number.")]
            public SampleResult[] MoveTicket(string ticketNumber, [WSDOptional("A note.")] string note) { return null; }

            public void NotAWebMethod() { }
        }

        [WebService]
        public class svcInternal : WebService
        {
            [WebMethod]
            public int Ping() { return 0; }
        }

        [Fact]
        public void ServiceReferenceDescribesTheDescribedServicesTheirMethodsAndTypes()
        {
            string html = WebServiceDocumentation.GenerateDocumentation(typeof(WebTests).Assembly, "http://host/Services2/", null);

            Assert.Contains("<a href=\"http://host/Services2/svcSample.asmx\">svcSample</a>", html);
            Assert.Contains("<p>Ticket tools.</p>", html);
            Assert.Contains("<p>Moves a ticket.</p>", html);
            Assert.Contains("<tr><td>ticketNumber</td><td>string</td><td>The ticket's number.</td></tr>", html);
            Assert.Contains("<tr><td>note</td><td>string</td><td>(optional) A note.</td></tr>", html);
            Assert.Contains("<p>Returns: <a href=\"#t-SampleResult\">SampleResult</a>[]</p>", html);
            Assert.Contains("<tr><td>Result</td><td>bool</td><td>Whether it worked.</td></tr>", html);
            Assert.Contains("Where the ticket went.<ul><li>Open</li><li>Closed</li></ul>", html);
            Assert.DoesNotContain("NotAWebMethod", html);
            Assert.DoesNotContain("svcInternal", html);
        }
    }
}
