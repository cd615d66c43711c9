using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Site.Tests
{
    public class FirstRunTests
    {
        /// <summary>
        /// The first run: with no settings file the site sends the visitor to its database setup;
        /// MySQL settings are tested, saved and the schema made by the upgrade, with the first
        /// administrator; the administrator signs in to the setup wizard, gives a password and
        /// finishes it; then a wrong password is refused and the new one opens the main screen
        /// with its navigation tree.
        /// </summary>
        [Fact]
        public void SetupOnMariaDbThenTheAdministratorSignsIn()
        {
            using (var server = new SiteServer())
            {
                try
                {
                    Walk(server);
                }
                catch (Exception e)
                {
                    throw new Exception(e.Message + "\n--- server log ---\n" + server.Log, e);
                }
            }
        }

        private static void Walk(SiteServer server)
        {
            using (var browser = new Browser(server.Root))
            {
                browser.Get("/");
                Assert.Equal("/Settings/frmDatabaseWizard.aspx", browser.Path);

                // The database type list posts back on change; then the MySQL boxes are shown.
                browser.Post("DatabaseType", "DatabaseType", "MYSQL");
                browser.Post("SaveIcon",
                    "mysqlServerName", SiteServer.DbHost,
                    "mysqlDatabaseName", server.Database,
                    "mysqlUsername", SiteServer.DbUser,
                    "mysqlPassword", SiteServer.DbPassword,
                    "mysqlDatabasePrefix", "st_");
                Assert.DoesNotContain("TipTextFailure", browser.Html);
                Assert.True(File.Exists(Path.Combine(server.SiteFolder, "App_Data", "Config", "SystemSettings.xml")));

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
                Assert.NotNull(server.Scalar("SELECT SettingValue FROM st_GlobalSettings WHERE SettingCategory = 'Database' AND SettingName = 'Schema Version'"));
                // The upgrade thread makes the first administrator when it has finished.
                for (int i = 0; i < 60 && server.Scalar("SELECT UserName FROM st_Users WHERE UserName = 'admin'") == null; i++)
                    Thread.Sleep(1000);
                Assert.Equal("admin", server.Scalar("SELECT UserName FROM st_Users WHERE UserName = 'admin'"));
                // The licence check runs: without a key this is the free edition.
                Assert.Contains("Free Edition", browser.Html);

                // The first administrator signs in with the default password and is sent to the
                // setup wizard, which asks for a new one.
                browser.Post("LoginImageButton", "txtUserName", "admin", "txtPassword", "admin");
                Assert.Equal("/Settings/frmSetupWizard.aspx", browser.Path);
                browser.Post("NextIcon");
                browser.Post("NextIcon", "txtAdminPassword1_SettingText", "Secret-1", "txtAdminPassword2_SettingText", "Secret-1");
                for (int i = 0; i < 10 && browser.Path == "/Settings/frmSetupWizard.aspx"; i++)
                {
                    Assert.DoesNotContain("TipTextFailure", browser.Html);
                    browser.Post("NextIcon");
                }
                Assert.Equal("/Root.aspx", browser.Path);
                Assert.Equal("1", Convert.ToString(server.Scalar("SELECT SettingValue FROM st_GlobalSettings WHERE SettingCategory = 'Database' AND SettingName = 'WizardVersionCompleted'")));
            }

            using (var browser = new Browser(server.Root))
            {
                browser.Get("/Root.aspx");
                Assert.Equal("/Login.aspx", browser.Path);
                browser.Post("LoginImageButton", "txtUserName", "admin", "txtPassword", "admin");
                Assert.Equal("/Login.aspx", browser.Path);
                Assert.Matches("id=\"\\w*TheError\">Login Failure<", browser.Html);

                browser.Post("LoginImageButton", "txtUserName", "admin", "txtPassword", "Secret-1");
                Assert.Equal("/Root.aspx", browser.Path);
                // The side bar's section navigator: a tree whose nodes open pages in the main frame.
                Assert.Matches("id=\"\\w*_Nav\"", browser.Html);
                Assert.Contains("UpdateFrame(", browser.Html);

                // A section chosen on the top bar (posted back as "section|page") brings its own tree.
                browser.Post("lnkUpdate", "__EVENTARGUMENT", "Settings|");
                Assert.Contains("/Settings/frmGeneralSettings.aspx", browser.Html);
                Assert.DoesNotContain("/WhosOn/frmWhosOn.aspx", browser.Html);
            }
        }
    }
}
