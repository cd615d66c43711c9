using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// The Reports section: standard reports as table and chart, their print, export, e-mail and
    /// favourites, custom and e-mailed reports; alerts with their actions, the reminders they leave
    /// and broadcast messages to the agents.
    /// </summary>
    [Collection("Site")]
    public class ReportTests
    {
        // Report ids of App_Data/Definitions: new ticket sources and ticket workload by agent.
        private const string NewTicketSources = "8d2f6b4a1c3e4f5a9b0c7d8e6f1a2b3c";
        private const string TicketWorkload = "2a97f394130655bd8c091746db48db82";

        private readonly SiteFixture site;
        private readonly string unique = Guid.NewGuid().ToString("n").Substring(0, 10);

        public ReportTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// A report is listed in the section's tree and shown as table and chart (its image served by
        /// TempResourceHandler.ashx), then by another grouping and a department filter; a role whose
        /// report permission is custom lets its members see only the reports ticked for it.
        /// </summary>
        [Fact]
        public void AReportShowsItsTableAndChartByGroupingAndFilter_AndRolesLimitWhichReports()
        {
            NewTicket("Report " + unique);
            string dept = Value("SELECT DepartmentID FROM st_Departments WHERE DisplayName = 'Support Department'");
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                browser.Post("lnkUpdate", "__EVENTARGUMENT", "Reports|");
                browser.Post("Nav", "__EVENTARGUMENT", "e:3");
                Assert.Contains("/Reports/ViewReport.aspx?reportId=" + NewTicketSources, browser.Html);

                browser.Get("/Reports/ViewReport.aspx?reportId=" + NewTicketSources);
                Assert.Contains("<span class=\"ReportTitle\">New Ticket Sources</span>", browser.Html);
                // Tickets made through the web service count under the web interface.
                Assert.Matches(">Support Department / Support Level 1</td><td[^>]*>[-\\d]+</td><td[^>]*>[1-9]", browser.Html);
                string chart = Regex.Match(browser.Html, "src=\"([^\"]*TempResourceHandler.ashx\\?file=ST-CHART[^\"]*)\"").Groups[1].Value;
                using (var client = new HttpClient())
                    Assert.Equal("image/png", client.GetAsync(chart).Result.Content.Headers.ContentType.MediaType);

                browser.Post("GenReportButton", "GroupByList", "User", "FilterByList", "D|" + dept);
                Assert.Contains(">User</th>", browser.Html);
                Assert.Contains("<span class=\"ReportSummaryValue\">Support Department</span>", browser.Html);
            }

            using (var admin = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                // The agents' role may view the new ticket sources only.
                admin.Get("/Settings/frmRole.aspx?roleid=2");
                string item = Regex.Match(admin.Html, "name=\"([^\"]*chkReports[^\"]*)\" value=\"" + NewTicketSources + "\"").Groups[1].Value;
                admin.Post("SaveIcon", "ReportPermissions_SettingDropDown", "4", item, NewTicketSources);
                try
                {
                    using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
                    {
                        browser.Get("/Reports/ViewReport.aspx?reportId=" + NewTicketSources);
                        Assert.Contains("New Ticket Sources", browser.Html);
                        browser.Get("/Reports/ViewReport.aspx?reportId=" + TicketWorkload);
                        Assert.NotEqual("/Reports/ViewReport.aspx", browser.Path);
                    }
                }
                finally
                {
                    admin.Get("/Settings/frmRole.aspx?roleid=2");
                    admin.Post("SaveIcon", "ReportPermissions_SettingDropDown", "1");
                }
            }
        }

        /// <summary>
        /// From a report: its print preview, its export as CSV and then as tab-delimited text, its
        /// e-mail (refused without a recipient) and a new favourite (refused without a name).
        /// </summary>
        [Fact]
        public void AReportIsPrintedExportedMailedAndMadeAFavourite()
        {
            string to = "reports-" + unique + "@example.com";
            DefaultSmtpToThisMachine();
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                browser.Get("/Reports/ViewReport.aspx?reportId=" + NewTicketSources);
                Assert.Contains("PrintReport('reportitem', '" + NewTicketSources + "')", browser.Html);
                browser.Get("/Reports/frmPrintPreview.aspx?type=reportitem&reportId=" + NewTicketSources);
                Assert.Contains("<span class=\"ReportTitle\">New Ticket Sources</span>", browser.Html);
                Assert.Contains("window.print();", browser.Html);

                // A download ends the page's connection; the session goes on to the next export.
                string export = "/UserControls/Popups/frmExportReport.aspx?reportID=" + NewTicketSources + "&reportType=reportitem";
                browser.Get(export);
                browser.Post("ExportReportButton", "ddlExportType_SettingDropDown", "CSV");
                Assert.StartsWith("Group,Email,Web Interface,Agents,", browser.Html);
                browser.Get(export);
                browser.Post("ExportReportButton", "ddlExportType_SettingDropDown", "TAB");
                Assert.Matches("^Group +Email +Web Interface +Agents +\\r?\\n[^\\r\\n]+\t", browser.Html);

                // The e-mail takes the report as last shown, here by another grouping.
                browser.Get("/Reports/ViewReport.aspx?reportId=" + NewTicketSources);
                browser.Post("GenReportButton", "GroupByList", "User");
                browser.Get("/UserControls/Popups/frmEmailReport.aspx?reportID=" + NewTicketSources + "&reportType=reportitem");
                browser.Post("SendEmailButton", "txtToAddresses_SettingText", "");
                Assert.Contains("TipTextFailure", browser.Html);
                browser.Post("SendEmailButton", "txtToAddresses_SettingText", to, "txtSubject_SettingText", "Sources " + unique);
                Assert.Contains("ClosePopup();", browser.Html);

                browser.Get("/UserControls/Popups/frmAddFavoriteReport.aspx?reportID=" + NewTicketSources);
                browser.Post("AddFavoriteButton", "txtName_SettingText", " ");
                Assert.Contains("TipTextFailure", browser.Html);
                browser.Post("AddFavoriteButton", "txtName_SettingText", "Sources " + unique);
                Assert.Contains("ReloadLeftBar();", browser.Html);
                Assert.Equal(NewTicketSources, Value("SELECT REPLACE(ReportItemGuid, '-', '') FROM st_FavoriteReports WHERE DisplayName = 'Sources " + unique + "'"));
            }
            string mail = Mail(to);
            Assert.Contains("Subject: Sources " + unique, mail);
            Assert.Contains("New Ticket Sources", mail);
            Assert.Contains(">User</th>", mail);
        }

        /// <summary>The favourites are listed, one is edited (name and grouping) and shown as saved.</summary>
        [Fact]
        public void AFavouriteIsListedEditedAndViewed()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                browser.Get("/Reports/ViewReport.aspx?reportId=" + NewTicketSources);
                browser.Get("/UserControls/Popups/frmAddFavoriteReport.aspx?reportID=" + NewTicketSources);
                browser.Post("AddFavoriteButton", "txtName_SettingText", "Favourite " + unique);
                string id = Value("SELECT FavoriteReportID FROM st_FavoriteReports WHERE DisplayName = 'Favourite " + unique + "'");

                browser.Get("/Reports/frmFavoriteReports.aspx");
                Assert.Contains("Favourite " + unique, browser.Html);
                Assert.Contains("/Reports/frmCustomReportItem.aspx?favoriteId=" + id, browser.Html);
                browser.Get("/Reports/frmCustomReportItem.aspx?favoriteId=" + id);
                browser.Post("btnSave", "txtDisplayName_SettingText", "Renamed " + unique, "ddlGroupBy_SettingDropDown", "User");
                Assert.Equal("/Reports/frmFavoriteReports.aspx", browser.Path);
                Assert.Equal("User", Value("SELECT GroupBy FROM st_FavoriteReports WHERE FavoriteReportID = " + id));

                browser.Get("/Reports/ViewReport.aspx?favoriteId=" + id);
                Assert.Contains("<span class=\"ReportTitle\">Renamed " + unique + "</span>", browser.Html);
                Assert.Contains(">User</th>", browser.Html);
            }
        }

        /// <summary>
        /// A custom report is made of two report items (a name and an item's report are required)
        /// and shows both.
        /// </summary>
        [Fact]
        public void ACustomReportIsMadeOfTwoItemsAndShowsBoth()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                browser.Get("/Reports/frmCustomReports.aspx");
                Assert.Contains("frmCustomReport.aspx", browser.Html);
                browser.Get("/Reports/frmCustomReport.aspx");
                browser.Post("btnSave", "txtReportName_SettingText", "");
                Assert.Contains("TipTextFailure", browser.Html);
                browser.Post("btnAdd", "txtReportName_SettingText", "Pack " + unique);
                browser.Post("btnSave");
                Assert.Contains("TipTextFailure", browser.Html);
                browser.Post("ddlReportItem_SettingDropDown", "ddlReportItem_SettingDropDown", NewTicketSources.ToUpperInvariant());
                browser.Post("btnSave");
                browser.Post("btnAdd");
                browser.Post("ddlReportItem_SettingDropDown", "ddlReportItem_SettingDropDown", TicketWorkload.ToUpperInvariant());
                browser.Post("btnSave");
                Assert.Equal("/Reports/frmCustomReport.aspx", browser.Path);
                browser.Post("btnSave");
                Assert.Equal("/Reports/frmCustomReports.aspx", browser.Path);
                string id = Value("SELECT CustomReportID FROM st_CustomReports WHERE DisplayName = 'Pack " + unique + "'");
                Assert.Contains("frmCustomReport.aspx?customId=" + id, browser.Html);

                browser.Get("/Reports/ViewReport.aspx?customId=" + id);
                Assert.Contains("<span class=\"ReportTitle\">New Ticket Sources</span>", browser.Html);
                Assert.Contains("<span class=\"ReportTitle\">Ticket Workload</span>", browser.Html);
            }
        }

        /// <summary>
        /// An e-mailed report of a custom report is set up (not without its report) and sent at once
        /// through the confirmation pop-up.
        /// </summary>
        [Fact]
        public void AnEmailedReportIsSetUpAndSentNow()
        {
            string to = "emailed-" + unique + "@example.com";
            DefaultSmtpToThisMachine();
            string custom = Value("INSERT INTO st_CustomReports (UserID, DisplayName, DateRange) SELECT UserID, 'Mailed " + unique + "', 'Last7Days' FROM st_Users WHERE UserName = '"
                + SiteFixture.Agent + "'; SELECT LAST_INSERT_ID()");
            Value("INSERT INTO st_CustomReportItems (CustomReportID, ReportItemGuid, DisplayName, GroupBy, MaxRows, SortBy, ChartType, ChartColumns, DisplayOrder) VALUES ("
                + custom + ", '" + new Guid(NewTicketSources) + "', 'Sources', 'Group', 10, 'Default|A', 'Bar (3D)', 'NewTicketsEmail|None', 0)");
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                browser.Get("/Settings/frmEditEmailReports.aspx");
                browser.Post("NewIcon");
                browser.Post("SaveIcon", "ddlReportItem_SettingDropDown", "", "txtToAddresses_SettingText", to);
                Assert.Contains("TipTextFailure", browser.Html);
                browser.Post("SaveIcon", "ddlReportItem_SettingDropDown", "CustomID" + custom, "txtToAddresses_SettingText", to, "txtSubject_SettingText", "Mailed " + unique);
                Assert.Equal("/Settings/frmEditEmailReports.aspx", browser.Path);
                string id = Value("SELECT EmailReportID FROM st_EmailReports WHERE EmailSubject = 'Mailed " + unique + "'");

                browser.Post("SendNowButton", CheckBox(browser, "HyperGrid1", id), "on");
                Assert.Contains("/UserControls/Popups/frmEmailConfirm.aspx", browser.Html);
                browser.Get("/UserControls/Popups/frmEmailConfirm.aspx");
                browser.Post("ConfirmButton");
                Assert.Contains("ClosePopup();", browser.Html);
            }
            string mail = Mail(to);
            Assert.Contains("Subject: Mailed " + unique, mail);
            // The item's report under the item's own name.
            Assert.Contains("ReportTitle\">Sources</span>", mail);
        }

        /// <summary>
        /// The events panel leads to the alerts; a new alert (named, in a folder made with the
        /// panel's folder pop-up) gets an alert action, and a new ticket raises it: a reminder.
        /// </summary>
        [Fact]
        public void AnAlertIsMadeInAFolderAndANewTicketRaisesIt()
        {
            string folder = "Folder " + unique;
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                browser.Post("lnkUpdate", "__EVENTARGUMENT", "Reports|");
                browser.Post("PB", "__EVENTARGUMENT", "1");
                Assert.Contains("/Alerts/frmAlerts.aspx?level=user", browser.Html);
                browser.Get("/UserControls/Popups/frmEventGroup.aspx?level=user");
                browser.Post("SaveButton", "txtFolderName_SettingText", folder);

                browser.Get("/Alerts/frmAlerts.aspx?level=user");
                Assert.Contains("NewAlert();", browser.Html);
                browser.Get("/Alerts/frmNewAlert.aspx?level=user");
                browser.Post("CategorySetting_SettingDropDown", "CategorySetting_SettingDropDown", "@Tickets");
                browser.Post("OkButton", "NameTextSetting_SettingText", "");
                Assert.Contains("TipTextFailure", browser.Html);
                browser.Post("OkButton", "NameTextSetting_SettingText", "New tickets " + unique, "TypeSetting_SettingDropDown", "TicketCreated", "GroupSetting_SettingDropDown", folder);
                string alert = Regex.Match(browser.Html, "\\.val\\('[^']*(/Alerts/frmAlert\\.aspx\\?edit=\\w+&level=user)'\\)").Groups[1].Value;
                browser.Get(alert);
                browser.Post("btnAdd");
                Assert.Equal("/Alerts/frmAlertAction.aspx", browser.Path);
                browser.Post("btnSave", "ddlAction_SettingDropDown", "AlertAction", "input_alertsubject", unique);
                Assert.Contains("Email Subject=" + unique, browser.Html);

                browser.Get("/Alerts/frmAlerts.aspx?level=user&bygroup=" + Uri.EscapeDataString(folder));
                Assert.Contains("New tickets " + unique, browser.Html);

                NewTicket("Alerting " + unique);
                for (int i = 0; i < 60 && Value("SELECT COUNT(*) FROM st_EventReminders WHERE Subject = '" + unique + "'") == "0"; i++)
                    Thread.Sleep(1000);
                Assert.Equal(Value("SELECT UserID FROM st_Users WHERE UserName = '" + SiteFixture.Agent + "'"),
                    Value("SELECT UserID FROM st_EventReminders WHERE Subject = '" + unique + "'"));

                // Deleted from the list, it raises no more reminders.
                string guid = Regex.Match(alert, "edit=(\\w+)").Groups[1].Value;
                browser.Post("btnDelete", CheckBox(browser, "HyperGrid1", guid), "on");
                Assert.DoesNotContain("New tickets " + unique, browser.Html);
            }
        }

        /// <summary>
        /// The header's reminders link opens the reminders pop-up, which lists the agent's reminder,
        /// shows its text when it is chosen and dismisses it.
        /// </summary>
        [Fact]
        public void TheRemindersPopupShowsAndDismissesAReminder()
        {
            string id = Value("INSERT INTO st_EventReminders (UserID, Subject, BodyText, TimeOccurredUTC) SELECT UserID, 'Reminder " + unique
                + "', 'Call back " + unique + "', UTC_TIMESTAMP() FROM st_Users WHERE UserName = '" + SiteFixture.Agent + "'; SELECT LAST_INSERT_ID()");
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                Assert.Matches("id=\"HeaderAlertsLink\" href=\"javascript:GenericPopup\\(&#39;/Alerts/frmAlertPopup.aspx&#39;", browser.Html);
                browser.Get("/Alerts/frmAlertPopup.aspx");
                Assert.Contains("Reminder " + unique, browser.Html);
                browser.Post("lnkItemSelectedUser", CheckBox(browser, "HyperGridUser", id), "on");
                Assert.Contains("<b>Reminder " + unique + "</b><br /><br />Call back " + unique, browser.Html);
                browser.Post("btnDismiss", CheckBox(browser, "HyperGridUser", id), "on");
                Assert.Equal("", CheckBox(browser, "HyperGridUser", id));
            }
            Assert.Equal("0", Value("SELECT COUNT(*) FROM st_EventReminders WHERE ReminderID = " + id));
        }

        /// <summary>
        /// A broadcast message to the agents (refused without its text) is sent from the list and
        /// comes to a signed-in agent through the agents' tracker.
        /// </summary>
        [Fact]
        public void ABroadcastMessageReachesTheAgents()
        {
            using (var agent = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            using (var admin = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                agent.Get("/STM.ashx?scriptonly=true");
                string visitor = Regex.Match(agent.Html, "STVisitorId = '(\\w+)'").Groups[1].Value;
                agent.Get("/STM.ashx?visitorId=" + visitor + "&interactId=ST1&firstrun=true");

                admin.Get("/Settings/frmBroadcastMessages.aspx");
                admin.Post("btnNew");
                admin.Post("ddlRecipients_SettingDropDown", "ddlRecipients_SettingDropDown", "agents");
                admin.Post("btnSave", "txtName_SettingText", "Outage " + unique);
                Assert.Contains("TipTextFailure", admin.Html);
                admin.Post("btnSave", "txtName_SettingText", "Outage " + unique, "txtMessage_SettingText", "Mail is down until noon " + unique);
                Assert.Equal("/Settings/frmBroadcastMessages.aspx", admin.Path);
                string id = Value("SELECT BroadcastMessageID FROM st_BroadcastMessages WHERE Name = 'Outage " + unique + "'");
                Assert.Equal("0", Value("SELECT IsForUsers + 0 FROM st_BroadcastMessages WHERE BroadcastMessageID = " + id));
                admin.Post("btnSend", CheckBox(admin, "HyperGrid1", id), "on");
                Assert.Contains("TipTextSuccess", admin.Html);

                agent.Get("/STM.ashx?visitorId=" + visitor + "&interactId=ST1");
                Assert.Contains("Mail is down until noon " + unique, agent.Html);
            }
        }

        /// <summary>
        /// A custom report whose item cannot be stored (its name longer than the column) is not
        /// taken as saved: the page stays and says so.
        /// </summary>
        [Fact]
        public void ACustomReportWhoseItemCannotBeStoredSaysSo()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                browser.Get("/Reports/frmCustomReport.aspx");
                browser.Post("btnAdd", "txtReportName_SettingText", "Long " + unique);
                browser.Post("ddlReportItem_SettingDropDown", "ddlReportItem_SettingDropDown", NewTicketSources.ToUpperInvariant());
                browser.Post("btnSave", "txtDisplayName_SettingText", new string('x', 300));
                browser.Post("btnSave");
                Assert.Equal("/Reports/frmCustomReport.aspx", browser.Path);
                Assert.Contains("TipTextFailure", browser.Html);
            }
        }

        /// <summary>
        /// A report asked for with its start date left empty says the dates are not valid and keeps
        /// the range it showed, instead of running on no range at all.
        /// </summary>
        [Fact]
        public void AReportWithoutItsStartDateSaysSoAndKeepsItsRange()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                browser.Get("/Reports/ViewReport.aspx?reportId=" + NewTicketSources);
                string range = Regex.Match(browser.Html, "Date Range:</span> <span class=\"ReportSummaryValue\">[^<]+<").Value;
                Assert.NotEqual("", range);
                browser.Post("ShowDateRange");
                browser.Post("GenReportButton", "RadStartDate", "");
                Assert.Matches("TipTextFailure\"><img[^>]*> [^<]*The dates are not valid.", browser.Html);
                Assert.Contains(range, browser.Html);
            }
        }

        private string Value(string sql)
        {
            return Convert.ToString(site.Server.Scalar(sql));
        }

        /// <summary>A ticket in the support department made through the tickets web service by the agent.</summary>
        private void NewTicket(string subject)
        {
            const string ns = "http://www.evbedex.com/Products/BridaNix/Services/svcTickets";
            XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/", x = ns;
            var call = new XElement(x + "CreateTicket", new XElement(x + "agentUsername", SiteFixture.Agent), new XElement(x + "agentPassword", SiteFixture.AgentPassword),
                new XElement(x + "departmentID", 1), new XElement(x + "fromAddress", "customer@example.com"), new XElement(x + "subject", subject),
                new XElement(x + "body", "Hello"), new XElement(x + "isHtml", "false"), new XElement(x + "sendAutoResponder", "false"));
            var content = new StringContent(new XDocument(new XElement(soap + "Envelope", new XElement(soap + "Body", call))).ToString(), Encoding.UTF8, "text/xml");
            content.Headers.Add("SOAPAction", "\"" + ns + "/CreateTicket\"");
            using (var client = new HttpClient())
                Assert.Contains("<ResultCode>0</ResultCode>", client.PostAsync(new Uri(site.Server.Root, "Services/svcTickets.asmx"), content).Result.Content.ReadAsStringAsync().Result);
        }

        /// <summary>The name of a grid row's check box (its id Base64-encoded, as HGCheckBoxColumn writes it).</summary>
        private static string CheckBox(Browser browser, string grid, string id)
        {
            string encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(id)).Replace('=', '-').Replace('+', '.').Replace('/', '~');
            return Regex.Match(browser.Html, "name=\"(\\w*" + grid + "_CB64_" + Regex.Escape(encoded) + ")\"").Groups[1].Value;
        }

        /// <summary>The default brand's outgoing mail goes to this machine's SMTP server (.ci/mail-servers).</summary>
        private void DefaultSmtpToThisMachine()
        {
            Value("UPDATE st_SmtpAccounts SET ServerName = '127.0.0.1', ServerPort = 2525, FromAddress = 'reports@example.com', UseAuthentication = 0, UseSSL = 0"
                + " WHERE SmtpAccountID = (SELECT SmtpAccountID FROM st_Brands WHERE IsDefaultBrand = 1)");
        }

        /// <summary>The first message in the address's mailbox, read over POP3 (any address, password "helpdesk"), waited for.</summary>
        private static string Mail(string address)
        {
            for (int i = 0; i < 60; i++)
            {
                using (var client = new TcpClient("127.0.0.1", 1110))
                using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                using (var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
                {
                    reader.ReadLine();
                    foreach (string command in new[] { "USER " + address, "PASS helpdesk" })
                    {
                        writer.WriteLine(command);
                        Assert.StartsWith("+OK", reader.ReadLine());
                    }
                    writer.WriteLine("RETR 1");
                    if (reader.ReadLine().StartsWith("+OK"))
                    {
                        var message = new StringBuilder();
                        for (string line = reader.ReadLine(); line != "."; line = reader.ReadLine())
                            message.Append(line).Append("\r\n");
                        return message.ToString().Replace("=\r\n", "");
                    }
                }
                Thread.Sleep(1000);
            }
            throw new Exception("No mail came to " + address);
        }

        /// <summary>
        /// A broadcast message for the users, with no brand and a Who's On filter of no brand, is
        /// saved with that filter and without a brand.
        /// </summary>
        [Fact]
        public void ABroadcastMessageForUsersOfNoBrandIsSaved()
        {
            using (var admin = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                admin.Get("/Settings/frmWhosOnFilters.aspx");
                admin.Post("btnNewFilter");
                admin.Post("btnSave", "txtFilterName_SettingText", "Visitors " + unique, "chkFilterEnabled_SettingCheck", "on");
                string filter = Value("SELECT FilterID FROM st_WhosOnFilter WHERE FilterName = 'Visitors " + unique + "'");

                admin.Get("/Settings/frmBroadcastMessages.aspx");
                admin.Post("btnNew");
                admin.Post("ddlRecipients_SettingDropDown", "ddlRecipients_SettingDropDown", "users");
                admin.Post("btnSave", "txtName_SettingText", "Welcome " + unique, "txtMessage_SettingText", "Hello " + unique, "ddlFilter_SettingDropDown", filter);
                Assert.Equal("/Settings/frmBroadcastMessages.aspx", admin.Path);
                Assert.Equal(filter, Value("SELECT WhosOnFilterID FROM st_BroadcastMessages WHERE Name = 'Welcome " + unique + "'"));
                Assert.Equal("", Value("SELECT BrandID FROM st_BroadcastMessages WHERE Name = 'Welcome " + unique + "'"));
            }
        }
    }
}
