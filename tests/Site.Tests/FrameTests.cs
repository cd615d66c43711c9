using Xunit;

namespace Site.Tests
{
    /// <summary>The main screen's frame: each section of the top bar brings its side panels.</summary>
    [Collection("Site")]
    public class FrameTests
    {
        private readonly SiteFixture site;

        public FrameTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// The agent's and the administrator's sections each show their panels, and each panel,
        /// opened from its header, shows its tree.
        /// </summary>
        [Fact]
        public void EachSectionShowsItsPanelsWithTheirTrees()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                Panels(browser, "UserWorkspace", "WorkspaceNav", "AgentChatsNav", "WhosOnNav");
                Panels(browser, "Content", "Nav", "Nav2", "Nav");
                Panels(browser, "Reports", "Nav", "EventsTV");
            }
            using (var browser = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                Panels(browser, "AdminManage", "ManageNav", "ManageIMNav", "AgentChatsNav", "ManageWhosOnNav");
                Panels(browser, "Settings", "Nav", "SurveyNav");
            }
        }

        /// <summary>Chooses the section on the top bar, then opens its panels one after another.</summary>
        private static void Panels(Browser browser, string section, params string[] trees)
        {
            browser.Post("lnkUpdate", "__EVENTARGUMENT", section + "|");
            for (int i = 0; i < trees.Length; i++)
            {
                if (i > 0)
                    browser.Post("PB", "__EVENTARGUMENT", i.ToString());
                Assert.Matches("id=\"\\w*_" + trees[i] + "\"", browser.Html);
            }
        }
    }
}
