using Xunit;

namespace EvbeDex.HyperControls.Tests
{
    public class HyperTabStripTests
    {
        [Fact]
        public void ClickingATabRaisesClickedWithThatTab()
        {
            Outcome outcome = PageHost.Host<Scenarios>().TabClick("strip_advanced");
            Assert.True(outcome.Values.ContainsKey("Clicked"));
            Assert.Equal("advanced Advanced", outcome.Values["Clicked"]);
        }
    }
}
