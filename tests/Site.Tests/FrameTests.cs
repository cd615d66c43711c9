using System.Text.RegularExpressions;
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
        /// opened from its header, shows its tree; a panel keeps its own tree whatever section, and
        /// whatever panel at its place, came before.
        /// </summary>
        [Fact]
        public void EachSectionShowsItsPanelsWithTheirTrees()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                Panels(browser, "UserWorkspace", "WorkspaceNav", "AgentChatsNav", "WhosOnNav");
                // The news panel stands where Who's On stood open.
                Panels(browser, "Content", "Nav", "Nav2", "Nav");
                Assert.Contains("/Content/frmNewsItems.aspx", browser.Html);
                Assert.DoesNotContain("/WhosOn/", browser.Html);
                // The events panel stands where the canned replies' stood, and the other way round.
                Panels(browser, "Reports", "Nav", "EventsTV");
                Assert.Contains("/Alerts/frmAlerts.aspx?level=user", browser.Html);
                Assert.DoesNotContain("/Content/frmCannedReplies.aspx", browser.Html);
                Panels(browser, "Content", "Nav", "Nav2");
                Assert.Contains("/Content/frmCannedReplies.aspx", browser.Html);
                Assert.DoesNotContain("/Alerts/frmAlerts.aspx", browser.Html);
            }
            using (var browser = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                Panels(browser, "AdminManage", "ManageNav", "ManageIMNav", "AgentChatsNav", "ManageWhosOnNav");
                Panels(browser, "Settings", "Nav", "SurveyNav");
                Panels(browser, "Reports", "Nav", "EventsTV");
                Panels(browser, "Settings", "Nav");
                Panels(browser, "AdminManage", "ManageNav");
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

        /// <summary>
        /// The agent's chats panel shows the active and the inactive chat rooms beside the rooms
        /// by name (whose node links to the active ones too).
        /// </summary>
        [Fact]
        public void TheAgentsChatsPanelShowsTheChatRooms()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                Panels(browser, "UserWorkspace", "WorkspaceNav", "AgentChatsNav");
                Assert.Equal(2, Regex.Matches(browser.Html, "frmChatChannels\\.aspx\\?mode=activepersistent").Count);
                Assert.Contains("frmChatChannels.aspx?mode=inactivepersistent", browser.Html);
            }
        }
    }
}
