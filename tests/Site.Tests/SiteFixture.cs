using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// One site for every test of the assembly: SeldeLin serving a copy of the site on a fresh
    /// database, taken through its first run as a new administrator would (database setup, schema,
    /// setup wizard with one agent in the support department). Each test signs in and makes its own data.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        public const string AdminPassword = "Secret-1";
        public const string Agent = "agent1";
        public const string AgentPassword = "Agent-1";

        public readonly SiteServer Server;

        public SiteFixture()
        {
            Server = new SiteServer();
            try
            {
                FirstRun();
            }
            catch (Exception e)
            {
                string log = Server.Log;
                Server.Dispose();
                throw new Exception(e.Message + "\n--- server log ---\n" + log, e);
            }
        }

        public void Dispose()
        {
            Server.Dispose();
        }

        /// <summary>A browser signed in on the login page with the given account.</summary>
        public Browser SignIn(string user, string password)
        {
            var browser = new Browser(Server.Root);
            browser.Get("/Login.aspx");
            browser.Post("LoginImageButton", "txtUserName", user, "txtPassword", password);
            Assert.Equal("/Root.aspx", browser.Path);
            return browser;
        }

        private void FirstRun()
        {
            using (var browser = new Browser(Server.Root))
            {
                browser.Get("/");
                Assert.Equal("/Settings/frmDatabaseWizard.aspx", browser.Path);

                // The database type list posts back on change; then the MySQL boxes are shown.
                browser.Post("DatabaseType", "DatabaseType", "MYSQL");
                browser.Post("SaveIcon",
                    "mysqlServerName", SiteServer.DbHost,
                    "mysqlDatabaseName", Server.Database,
                    "mysqlUsername", SiteServer.DbUser,
                    "mysqlPassword", SiteServer.DbPassword,
                    "mysqlDatabasePrefix", "st_");
                Assert.DoesNotContain("TipTextFailure", browser.Html);
                Assert.True(File.Exists(Path.Combine(Server.SiteFolder, "App_Data", "Config", "SystemSettings.xml")));

                // The progress page polls with its timer until the upgrade is done, then goes on
                // to the main screen, which sends a visitor who has not signed in to the login.
                // Until the upgrade thread has ended, pages send the visitor to Upgrading.aspx,
                // which reloads the page it was for.
                for (int i = 0; i < 300 && (browser.Path == "/Settings/frmDatabaseWizard.aspx" || browser.Path == "/Upgrading.aspx"); i++)
                {
                    Assert.DoesNotContain("TipTextFailure", browser.Html);
                    Thread.Sleep(1000);
                    if (browser.Path == "/Upgrading.aspx")
                        browser.Get(WebUtility.HtmlDecode(Regex.Match(browser.Html, "url=([^\"]+)").Groups[1].Value));
                    else
                        browser.Post("UpdateTimer1");
                }
                Assert.Equal("/Login.aspx", browser.Path);
                Assert.NotNull(Server.Scalar("SELECT SettingValue FROM st_GlobalSettings WHERE SettingCategory = 'Database' AND SettingName = 'Schema Version'"));
                // The upgrade thread makes the first administrator when it has finished.
                for (int i = 0; i < 60 && Server.Scalar("SELECT UserName FROM st_Users WHERE UserName = 'admin'") == null; i++)
                    Thread.Sleep(1000);
                Assert.Equal("admin", Server.Scalar("SELECT UserName FROM st_Users WHERE UserName = 'admin'"));
                // The licence check runs: without a key this is the free edition.
                Assert.Contains("Free Edition", browser.Html);

                // The first administrator signs in with the default password and is sent to the
                // setup wizard, which asks for a new one, then for the agents and their passwords
                // (Next posted as a browser's script posts it).
                browser.Post("LoginImageButton", "txtUserName", "admin", "txtPassword", "admin");
                Assert.Equal("/Settings/frmSetupWizard.aspx", browser.Path);
                browser.Scripted = true;
                browser.Post("NextIcon");
                browser.Post("NextIcon", "txtAdminPassword1_SettingText", AdminPassword, "txtAdminPassword2_SettingText", AdminPassword);
                for (int i = 0; i < 12 && browser.Path == "/Settings/frmSetupWizard.aspx"; i++)
                {
                    Assert.DoesNotContain("TipTextFailure", browser.Html);
                    if (Shown(browser.Html, "PageViewAgents"))
                        browser.Post("NextIcon", "txtAgentUsernames_SettingText", Agent);
                    else if (Shown(browser.Html, "PageViewAgentsInGroups"))
                        browser.Post("NextIcon", "txtAgentPassword1_SettingText", AgentPassword, "txtAgentPassword2_SettingText", AgentPassword);
                    else
                        browser.Post("NextIcon");
                }
                Assert.Equal("/Root.aspx", browser.Path);
                Assert.Equal("1", Convert.ToString(Server.Scalar("SELECT SettingValue FROM st_GlobalSettings WHERE SettingCategory = 'Database' AND SettingName = 'WizardVersionCompleted'")));
                Assert.Equal(Agent, Server.Scalar("SELECT UserName FROM st_Users WHERE UserName = '" + Agent + "'"));
            }
        }

        /// <summary>Whether the page view of the given ID is the one shown (the others are hidden).</summary>
        internal static bool Shown(string html, string id)
        {
            return Regex.IsMatch(html, "id=\"\\w*_" + id + "\"(?![^>]*display:\\s*none)");
        }
    }

    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }
}
