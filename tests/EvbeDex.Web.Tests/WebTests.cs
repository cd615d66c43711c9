using System;
using System.IO;
using EvbeDex.HyperControls.Tests;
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
    }
}
