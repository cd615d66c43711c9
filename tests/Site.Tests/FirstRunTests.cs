using System;
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// The first run (database setup on MariaDB, schema, setup wizard) is walked by the site fixture;
    /// here the accounts it made sign in.
    /// </summary>
    [Collection("Site")]
    public class FirstRunTests
    {
        private readonly SiteFixture site;

        public FirstRunTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// A wrong password is refused; the administrator's new one opens the main screen on the
        /// management section's tree, and a section chosen on the top bar brings its own tree.
        /// </summary>
        [Fact]
        public void TheAdministratorSignsIn()
        {
            using (var browser = new Browser(site.Server.Root))
            {
                browser.Get("/Root.aspx");
                Assert.Equal("/Login.aspx", browser.Path);
                browser.Post("LoginImageButton", "txtUserName", "admin", "txtPassword", "admin");
                Assert.Equal("/Login.aspx", browser.Path);
                Assert.Matches("id=\"\\w*TheError\">Login Failure<", browser.Html);

                browser.Post("LoginImageButton", "txtUserName", "admin", "txtPassword", SiteFixture.AdminPassword);
                Assert.Equal("/Root.aspx", browser.Path);
                // The side bar's management tree, whose nodes open pages in the main frame.
                Assert.Matches("id=\"\\w*_ManageNav\"", browser.Html);
                Assert.Contains("UpdateFrame(", browser.Html);

                // A section chosen on the top bar (posted back as "section|page") brings its own tree.
                browser.Post("lnkUpdate", "__EVENTARGUMENT", "Settings|");
                Assert.Contains("/Settings/frmGeneralSettings.aspx", browser.Html);
                Assert.DoesNotContain("/WhosOn/frmWhosOn.aspx", browser.Html);
            }
        }

        /// <summary>
        /// A browser signed in as the agent signs in on the login page as the administrator, and
        /// is then the administrator.
        /// </summary>
        [Fact]
        public void TheAdministratorSignsInWhereTheAgentWasSignedIn()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                Assert.Contains("<span class=\"HeaderUserName\">" + SiteFixture.Agent + "</span>", browser.Html);
                browser.Get("/Login.aspx?autologin=false");
                browser.Post("LoginImageButton", "txtUserName", "admin", "txtPassword", SiteFixture.AdminPassword);
                Assert.Equal("/Root.aspx", browser.Path);
                Assert.Contains("<span class=\"HeaderUserName\">admin</span>", browser.Html);
            }
        }

        /// <summary>
        /// A system administrator other than the first one runs the setup wizard again to its end,
        /// and is not then signed in as the first administrator.
        /// </summary>
        [Fact]
        public void AnotherSystemAdministratorRunsTheWizardAsHimself()
        {
            string name = "keeper" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (var admin = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                admin.Get("/Settings/frmUser.aspx?mode=user");
                admin.Post("SaveIcon", "txtUsername_SettingText", name, "txtPassword1_SettingText", "Keeper-1",
                    "txtPassword2_SettingText", "Keeper-1", "chklistRoles_SettingCheckBox$2", "3");
                Assert.Equal("/Settings/frmUsers.aspx", admin.Path);
            }
            using (var browser = site.SignIn(name, "Keeper-1"))
            {
                RunTheWizard(browser);
                browser.Get("/Main/Default.aspx");
                Assert.DoesNotContain("<b>admin</b>", browser.Html);
            }
        }

        /// <summary>
        /// The setup wizard, run again to its end and opened once more, starts over from its first
        /// step instead of reopening its last one (which applies the settings).
        /// </summary>
        [Fact]
        public void TheWizardOpenedAgainAfterItsEndStartsOver()
        {
            using (var browser = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                RunTheWizard(browser);
                browser.Get("/Settings/frmSetupWizard.aspx");
                Assert.True(SiteFixture.Shown(browser.Html, "PageViewLicensing"));
            }
        }

        /// <summary>Opens the setup wizard and takes Next on each of its steps until it leads to the main screen.</summary>
        private static void RunTheWizard(Browser browser)
        {
            browser.Get("/Settings/frmSetupWizard.aspx");
            browser.Scripted = true;
            for (int i = 0; i < 12 && browser.Path == "/Settings/frmSetupWizard.aspx"; i++)
            {
                Assert.DoesNotContain("TipTextFailure", browser.Html);
                browser.Post("NextIcon");
            }
            Assert.Equal("/Root.aspx", browser.Path);
        }
    }
}
