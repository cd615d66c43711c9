using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// The administrator's system settings: each screen used as the administrator would, on data
    /// the test makes, with one harmless mistake the screen checks for.
    /// </summary>
    [Collection("Site")]
    public class SystemSettingsTests
    {
        private readonly SiteFixture site;

        public SystemSettingsTests(SiteFixture site)
        {
            this.site = site;
        }

        private Browser Admin()
        {
            return site.SignIn("admin", SiteFixture.AdminPassword);
        }

        private string Setting(string name)
        {
            return Convert.ToString(site.Server.Scalar("SELECT SettingValue FROM st_GlobalSettings WHERE SettingName = '" + name + "'"));
        }

        private static void Saved(Browser browser)
        {
            Assert.DoesNotContain("TipTextFailure", browser.Html);
            Assert.Contains("TipTextSuccess", browser.Html);
        }

        private static void Refused(Browser browser, string message)
        {
            Assert.Matches("TipTextFailure\"><img[^>]*> [^<]*" + Regex.Escape(message), browser.Html);
        }

        /// <summary>
        /// The general settings open on their first tab (captions translated) and keep the file
        /// extensions and the skin, named as its folder; ticket settings refuse a day count that is
        /// no number, then keep the reply prefix; the portal settings keep the days and the
        /// registration switched off.
        /// </summary>
        [Fact]
        public void GeneralTicketAndVisitorSettingsAreSavedAndReadBack()
        {
            using (var browser = Admin())
            {
                browser.Get("/Settings/frmGeneralSettings.aspx");
                Assert.Matches("<li[^>]*rtsSelected[^>]*><a[^>]*>General</a>", browser.Html);
                Assert.Matches("id=\"\\w*_pvGeneral\"(?![^>]*display:\\s*none)", browser.Html);
                browser.Post("SaveIcon", "txtSupportedFileExts_SettingText", ".txt\n.odt");
                Saved(browser);
                Assert.Equal(".txt,.odt", Setting("validdocumentextensions"));
                Assert.Equal("Horizon", Setting("selectedskin"));

                // Business hours entered with a new time zone in the same save are kept in that zone.
                string zone = Setting("defaulttimezoneindex");
                browser.Get("/Settings/frmGeneralSettings.aspx");
                browser.Post("SaveIcon", "ddlTimeZone_SettingDropDown", "35", "DateTimeBusinessHoursStart_SettingText", "8:00 AM", "DateTimeBusinessHoursStop_SettingText", "6:00 PM");
                Saved(browser);
                browser.Get("/Settings/frmGeneralSettings.aspx");
                Assert.Contains("DateTimeBusinessHoursStart_SettingText\" value=\"8:00 AM\"", browser.Html);
                Assert.Contains("DateTimeBusinessHoursStop_SettingText\" value=\"6:00 PM\"", browser.Html);
                browser.Post("SaveIcon", "ddlTimeZone_SettingDropDown", zone, "DateTimeBusinessHoursStart_SettingText", "", "DateTimeBusinessHoursStop_SettingText", "");
                Saved(browser);

                browser.Get("/Settings/frmTicketSettings.aspx");
                browser.Post("SaveIcon", "txtDeleteFailedAfterDays_SettingText", "soon");
                Refused(browser, "Validation");
                browser.Get("/Settings/frmTicketSettings.aspx");
                browser.Post("SaveIcon", "txtReplyPrefix_SettingText", "Re> ");
                Saved(browser);
                browser.Get("/Settings/frmTicketSettings.aspx");
                Assert.Contains("value=\"Re> \" name=\"ctl00$MPH$txtReplyPrefix_SettingText\"", browser.Html);

                browser.Get("/Settings/frmVisitorSettings.aspx");
                browser.Post("SaveButton", "txtStaleDays_SettingText", "45", "chkEnableRegistration_SettingCheck", null);
                Saved(browser);
                Assert.Equal("45", Setting("kbstaledays"));
                Assert.Equal("False", Setting("enableregistration"));
            }
        }

        /// <summary>
        /// The e-mail settings keep the auto-responder exclusions and delivery delay; the templates'
        /// list opens each one; a template whose body lacks its required variable is refused, then
        /// saved; a second signature for everyone is refused, one for a department is saved and
        /// listed.
        /// </summary>
        [Fact]
        public void EmailSettingsTemplatesAndSignatures()
        {
            using (var browser = Admin())
            {
                browser.Get("/Settings/frmEmailSettings.aspx");
                browser.Post("SaveIcon", "txtAutoResponderExclusions_SettingText", "noreply@example.com", "txtDeliveryDelay_SettingText", "7");
                Saved(browser);
                Assert.Equal("noreply@example.com", Setting("autoresponderexclusions"));
                Assert.Equal("7", Setting("emaildeliverydelay"));

                // A row opens its template on a double click, at the address the site resolves.
                browser.Get("/Settings/frmEmailTemplates.aspx");
                Assert.Contains("ondblclick=\"window.location.href=&#39;/Settings/frmEmailTemplate.aspx?edit=AutoClose&#39;;\"", browser.Html);
                browser.Get("/Settings/frmEmailTemplate.aspx?edit=GetTickets");
                browser.Post("SaveIcon", "txtSubject_SettingText", "Your tickets", "RadText", "Here they are");
                Refused(browser, "TicketList");
                browser.Post("SaveIcon", "txtSubject_SettingText", "Your tickets", "RadText", "Here they are: [%TicketList%]");
                Assert.Equal("/Settings/frmEmailTemplates.aspx", browser.Path);
                Assert.Equal("Your tickets", site.Server.Scalar("SELECT Subject FROM st_EmailTemplates WHERE DisplayName = 'GetTickets'"));

                browser.Get("/Settings/frmSignature.aspx");
                browser.Post("SaveIcon", "SignatureEditor", "Regards");
                Refused(browser, "A signature for everyone already exists.");
                string sales = Convert.ToString(site.Server.Scalar("SELECT DepartmentID FROM st_Departments WHERE DisplayName LIKE 'Sales%'"));
                browser.Post("SaveIcon", "SignatureEditor", "Regards, sales", "DepartmentDropDown", sales);
                Assert.Contains("window.close()", browser.Html);
                Assert.Equal("Regards, sales", site.Server.Scalar("SELECT Signature FROM st_Signatures WHERE DepartmentID = " + sales));
                browser.Get("/Settings/frmSignatures.aspx");
                Assert.Contains("Sales Department", browser.Html);
            }
        }

        /// <summary>
        /// A message waiting in the outgoing spool is listed there and not among the incoming ones,
        /// and opens on its own; a name that climbs out of the spool shows nothing.
        /// </summary>
        [Fact]
        public void TheSpoolListsAndShowsItsMessages()
        {
            string folder = Path.Combine(site.Server.SiteFolder, "App_Data", "Spool", "Out");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "spooltest.eml"), "Subject: spooled for the test\r\n\r\nbody");
            using (var browser = Admin())
            {
                browser.Get("/Settings/frmSpool.aspx?dir=out");
                Assert.Contains(">spooltest.eml<", browser.Html);
                Assert.Contains("frmSpoolMessage.aspx?filename=spooltest.eml", browser.Html);
                browser.Get("/Settings/frmSpool.aspx?dir=in");
                Assert.DoesNotContain("spooltest.eml", browser.Html);

                browser.Get("/Settings/frmSpoolMessage.aspx?filename=spooltest.eml");
                Assert.Contains("Subject: spooled for the test", browser.Html);
                browser.Get("/Settings/frmSpoolMessage.aspx?filename=../Spool/Out/spooltest.eml");
                Assert.DoesNotContain("spooled for the test", browser.Html);
            }
        }

        /// <summary>
        /// A language is added, refused a second time, and its own edit is saved (it is no
        /// duplicate of itself); a token in the wrong form is refused, one in the right form is
        /// listed, offered by the token picker and handed back to the box that opened it.
        /// </summary>
        [Fact]
        public void LanguagesAndTranslatableStrings()
        {
            using (var browser = Admin())
            {
                browser.Get("/Settings/frmLanguage.aspx");
                browser.Post("ddlLanguage_SettingDropDown", "ddlLanguage_SettingDropDown", "fr");
                browser.Post("SaveIcon", "ddlSubLanguage_SettingDropDown", "fr-FR");
                Assert.Equal("/Settings/frmLanguages.aspx", browser.Path);
                Assert.Contains("fr-FR", browser.Html);
                browser.Get("/Settings/frmLanguage.aspx");
                browser.Post("ddlLanguage_SettingDropDown", "ddlLanguage_SettingDropDown", "fr");
                browser.Post("SaveIcon", "ddlSubLanguage_SettingDropDown", "fr-FR");
                Refused(browser, "This language is already in the list.");

                string id = Convert.ToString(site.Server.Scalar("SELECT LanguageID FROM st_Languages WHERE CultureName = 'fr' AND LanguageName = 'FR'"));
                browser.Get("/Settings/frmLanguage.aspx?languageid=" + id);
                browser.Post("SaveIcon", "chkVisible_SettingCheck", "on");
                Assert.Equal("/Settings/frmLanguages.aspx", browser.Path);
                Assert.Equal("1", Convert.ToString(site.Server.Scalar("SELECT IsVisible + 0 FROM st_Languages WHERE LanguageID = " + id)));

                browser.Get("/UserControls/Popups/frmAddTranslatableString.aspx?notpopup=true");
                browser.Post("SaveIconInner", "TokenName", "Greeting");
                Refused(browser, "The token must start and end with @@");
                browser.Post("SaveIconInner", "TokenName", "@@Greeting@@", "TokenDescription", "A greeting", "txtLanguage", "Hello");
                Assert.Equal("/Settings/frmTranslatableStrings.aspx", browser.Path);
                Assert.Contains("@@Greeting@@", browser.Html);

                string token = Convert.ToString(site.Server.Scalar("SELECT TranslatableStringID FROM st_TranslatableStrings WHERE TranslatableString = '@@Greeting@@'"));
                browser.Get("/UserControls/Popups/frmInsertTranslatableToken.aspx");
                Assert.Contains("frmInsertTranslatableToken.aspx?id=" + token, browser.Html);
                browser.Get("/UserControls/Popups/frmInsertTranslatableToken.aspx?id=" + token);
                Assert.Contains("SetTokenResult('@@Greeting@@');", browser.Html);
            }
        }

        /// <summary>
        /// A live chat link with a refresh rate that is no number is refused, then saved and listed;
        /// its HTML and its script generator give the script that loads it, deferred when asked.
        /// </summary>
        [Fact]
        public void LiveChatLinksAndTheirScripts()
        {
            using (var browser = Admin())
            {
                browser.Get("/Settings/frmLiveChatLink.aspx");
                browser.Post("SaveIcon", "txtItemTitle_SettingText", "Site chat", "txtRefreshRate_SettingText", "often");
                Refused(browser, "Validation");
                browser.Post("SaveIcon", "txtItemTitle_SettingText", "Site chat", "txtRefreshRate_SettingText", "20");
                Assert.Equal("/Settings/frmLiveChatLinks.aspx", browser.Path);
                Assert.Contains("Site chat", browser.Html);

                string id = Convert.ToString(site.Server.Scalar("SELECT ChatImageConfigID FROM st_ChatImageConfigs WHERE Title = 'Site chat'"));
                browser.Get("/Settings/frmLiveChatLinkHtml.aspx?ChatImageConfigID=" + id);
                Assert.Contains("ChatScript.ashx?config=" + id + "&amp;id=ControlID", browser.Html);
                browser.Get("/Settings/Modals/frmGenerateLiveChatScript.aspx?chatconfigid=" + id);
                Assert.Contains("ChatScript.ashx?config=" + id, browser.Html);
                browser.Post("btnGenerate", "ddlScriptType_SettingDropDown", "Deferred Script");
                Assert.Contains("stlivechat" + id, browser.Html);
            }
        }

        /// <summary>
        /// A chat channel with no permission is refused; with one it is saved and listed.
        /// </summary>
        [Fact]
        public void ChatChannelsWithTheirPermissions()
        {
            using (var browser = Admin())
            {
                browser.Get("/Settings/frmChatChannelsSettings.aspx");
                browser.Post("btnNew");
                browser.Post("btnSave", "txtChatChannel_SettingText", "Test room");
                Refused(browser, "Add at least one permission.");
                browser.Post("btnAddPermission", "txtChatChannel_SettingText", "Test room");
                Assert.Equal("/Settings/frmChatChannelPermission.aspx", browser.Path);
                browser.Post("btnSave", "ddAccess_SettingDropDown", "Allow");
                Assert.Equal("/Settings/frmChatChannelSettings.aspx", browser.Path);
                browser.Post("btnSave");
                Assert.Equal("1", Convert.ToString(site.Server.Scalar("SELECT COUNT(*) FROM st_ChatChannels c JOIN st_ChatChannelPermissions p ON p.ChatChannelID = c.ChatChannelID WHERE c.ChatChannelName = 'Test room'")));
                browser.Get("/Settings/frmChatChannelsSettings.aspx");
                Assert.Contains("Test room", browser.Html);
            }
        }

        /// <summary>
        /// Who's On settings refuse more first and last pages than the history keeps, then keep the
        /// callback interval; the HTTPS script is generated; a filter named with the reserved "@" is
        /// refused, one with a condition is saved and listed.
        /// </summary>
        [Fact]
        public void WhosOnSettingsAndFilters()
        {
            using (var browser = Admin())
            {
                browser.Get("/Settings/CallbackSettings.aspx");
                browser.Post("btnSave", "txtPageHistoryLimit_SettingText", "5", "txtFirstPages_SettingText", "4", "txtLastPages_SettingText", "4");
                Refused(browser, "The value is over the limit.");
                browser.Get("/Settings/CallbackSettings.aspx");
                browser.Post("btnSave", "txtCallbackSeconds_SettingText", "11");
                Saved(browser);
                Assert.Equal("11000", Setting("whosonlinecallbackintervalms"));
                browser.Post("GenerateMenu", "__EVENTARGUMENT", "0:1");
                Assert.Contains("https://", browser.Html);

                browser.Get("/Settings/frmWhosOnFilters.aspx");
                browser.Post("btnNewFilter");
                browser.Post("btnSave", "txtFilterName_SettingText", "@Mine");
                Refused(browser, "The name contains a reserved symbol.");
                browser.Post("btnAdd", "txtFilterName_SettingText", "Test filter");
                Assert.Equal("/Settings/frmWhosOnFilterCondition.aspx", browser.Path);
                browser.Post("btnAdd", "txtTextValue_SettingText", "example.com");
                Assert.Contains("example.com", browser.Html);
                browser.Post("btnSave");
                Assert.Equal("/Settings/frmWhosOnFilters.aspx", browser.Path);
                Assert.Contains("Test filter", browser.Html);
                Assert.Equal("example.com", site.Server.Scalar("SELECT c.ConditionValue FROM st_WhosOnFilter f JOIN st_WhosOnFilterCondition c ON c.FilterID = f.FilterID WHERE f.FilterName = 'Test filter'"));
            }
        }

        /// <summary>
        /// A survey gets a rating question (refused while its limits are empty) and is saved,
        /// listed and previewed; an answered offer of it shows in its breakdown (the survey tree's
        /// link), its answers in the viewer and one answer on its own.
        /// </summary>
        [Fact]
        public void SurveysWithQuestionsAndResults()
        {
            using (var browser = Admin())
            {
                browser.Get("/Settings/frmSurveys.aspx");
                browser.Post("NewIcon");
                browser.Post("AddQuestionIcon", "NameSetting_SettingText", "Test survey");
                browser.Post("QuestionTypeDropDown_SettingDropDown", "QuestionTypeDropDown_SettingDropDown", "6");
                browser.Post("SaveIcon", "QuestionText_SettingText", "How was it?");
                Refused(browser, "Validation");
                browser.Post("SaveIcon", "QuestionText_SettingText", "How was it?", "WeightSetting_SettingText", "1", "LowerLimit_SettingText", "1", "UpperLimit_SettingText", "5");
                Assert.Equal("/Settings/frmSurvey.aspx", browser.Path);
                Assert.Contains("How was it?", browser.Html);
                browser.Post("SaveIcon");
                Assert.Equal("/Settings/frmSurveys.aspx", browser.Path);
                Assert.Contains("Test survey", browser.Html);

                string survey = Convert.ToString(site.Server.Scalar("SELECT SurveyDefinitionID FROM st_SurveyDefinitions WHERE SurveyName = 'Test survey'"));
                browser.Get("/Settings/frmSurveyPreview.aspx?surveyid=" + survey);
                Assert.Contains("How was it?", browser.Html);

                site.Server.Scalar("INSERT INTO st_SurveyOfferedUserContext (EmailAddress) VALUES ('visitor@example.com')");
                site.Server.Scalar("INSERT INTO st_SurveysOffered (SurveyDefinitionID, SurveyOfferedUserContextID, SurveyGuid, OfferedAt, AnsweredAt, Rating) SELECT " + survey + ", MAX(SurveyOfferedUserContextID), UUID(), NOW(), NOW(), 4.5 FROM st_SurveyOfferedUserContext");
                string offered = Convert.ToString(site.Server.Scalar("SELECT SurveyOfferedID FROM st_SurveysOffered WHERE SurveyDefinitionID = " + survey));
                site.Server.Scalar("INSERT INTO st_SurveyQuestionAnswers (SurveyOfferedID, NumericAnswerValue, QuestionAsAsked, MaxQuestionValueAsAsked, WeightAsAsked) VALUES (" + offered + ", 4, 'How was it?', 5, 1)");
                string answer = Convert.ToString(site.Server.Scalar("SELECT SurveyQuestionAnswerID FROM st_SurveyQuestionAnswers WHERE SurveyOfferedID = " + offered));

                browser.Get("/Settings/frmSurveys.aspx");
                Assert.Matches("Test survey</td><td[^>]*>1</td><td[^>]*>1</td>", browser.Html);
                browser.Get("/Settings/frmSurveyBreakdown.aspx?s=" + survey);
                Assert.Contains("4.5", browser.Html);
                Assert.Contains("frmSurveyViewer.aspx?s=" + offered, browser.Html);
                browser.Get("/Settings/frmSurveyViewer.aspx?s=" + offered);
                Assert.Contains("How was it?", browser.Html);
                browser.Get("/Settings/Modals/frmSurveyAnswer.aspx?questionid=" + answer);
                Assert.Contains("How was it?", browser.Html);
            }
        }

        /// <summary>
        /// An alert profile that sends e-mail without an address is refused; with one it is listed.
        /// </summary>
        [Fact]
        public void AlertProfiles()
        {
            using (var browser = Admin())
            {
                browser.Get("/Settings/frmAlertProfile.aspx");
                string box = Regex.Match(browser.Html, "name=\"(ctl00\\$MPH\\$ctl\\d+)\"").Groups[1].Value;
                browser.Post("SaveIcon", "txtProfileName_SettingText", "Night shift", box, "on");
                Refused(browser, "Validation");
                browser.Post("SaveIcon", "txtProfileName_SettingText", "Night shift", box, "on", "txtEmailAddresses_SettingText", "night@example.com");
                Assert.Equal("/Settings/frmAlertProfiles.aspx", browser.Path);
                Assert.Contains("Night shift", browser.Html);
                Assert.Equal("night@example.com", site.Server.Scalar("SELECT EmailAddress FROM st_EventProfiles WHERE Name = 'Night shift'"));
            }
        }

        /// <summary>
        /// The social networks chosen are kept; a web custom action without its title is refused,
        /// with one it is saved for one brand and listed.
        /// </summary>
        [Fact]
        public void SocialNetworkingAndWebCustomActions()
        {
            using (var browser = Admin())
            {
                browser.Get("/Settings/frmSocialNetworkingSettings.aspx");
                Assert.Contains("Reddit", browser.Html);
                browser.Post("SaveIcon", "chklistSocialNetworks_SettingCheckBox$1", null);
                Assert.Equal("digg,del.icio.us", Setting("selectedsocialnetworks"));

                browser.Get("/Settings/frmWebCustomActions.aspx");
                browser.Get("/Settings/frmWebCustomAction.aspx");
                browser.Post("SaveIcon", "txtLinkUrl_SettingText", "http://example.com/status");
                Refused(browser, "Validation");
                // A ticked box of a list posts its item's value.
                string brand = Regex.Match(browser.Html, "name=\"[^\"]*chklistBrands_SettingCheckBox\\$0\" value=\"(\\d+)\"").Groups[1].Value;
                browser.Post("SaveIcon", "txtTitle_SettingText", "Status page", "txtLinkUrl_SettingText", "http://example.com/status",
                    "chkAllBrands_SettingCheck", null, "chklistBrands_SettingCheckBox$0", brand);
                Assert.Equal("/Settings/frmWebCustomActions.aspx", browser.Path);
                Assert.Contains("Status page", browser.Html);
                Assert.Equal("1", Convert.ToString(site.Server.Scalar("SELECT COUNT(*) FROM st_WebCustomActions a JOIN st_WebCustomActionsBrands b ON b.WebCustomActionID = a.WebCustomActionID WHERE a.Title = 'Status page'")));
            }
        }

        /// <summary>
        /// The log files are listed and one opens; a name that climbs out of the logs shows nothing;
        /// the database utilities open.
        /// </summary>
        [Fact]
        public void LogsAndDatabaseUtilities()
        {
            File.WriteAllText(Path.Combine(site.Server.SiteFolder, "App_Data", "Logs", "LogTest.log"), "a line for the test");
            using (var browser = Admin())
            {
                browser.Get("/Settings/frmManageLogs.aspx");
                Assert.Contains("frmManageLogsRead.aspx?filename=LogTest.log", browser.Html);
                browser.Get("/Settings/frmManageLogsRead.aspx?filename=LogTest.log");
                Assert.Contains("a line for the test", browser.Html);
                browser.Get("/Settings/frmManageLogsRead.aspx?filename=../web.config");
                Assert.DoesNotContain("<configuration", browser.Html);

                browser.Get("/Settings/frmDBUtilities.aspx");
                Assert.Contains("Start Compacting", browser.Html);
            }
        }

        /// <summary>
        /// Without a key the free edition runs; a key is refused by the activation service and not
        /// kept; the about, check-up and help pages open.
        /// </summary>
        [Fact]
        public void ActivationAboutCheckUpAndHelp()
        {
            using (var browser = Admin())
            {
                browser.Get("/Settings/frmActivation.aspx");
                Assert.Contains("Free", browser.Html);
                browser.Post("ActivateIcon");
                browser.Post("ActivateStep1NextIcon", "txtLicenseKeyInput_SettingText", "ABCDE-FGHIJ-KLMNO-PQRST");
                Refused(browser, "There was a problem activating the product.");
                browser.Get("/Settings/frmActivation.aspx");
                Assert.Contains("Free", browser.Html);

                browser.Get("/About/default.aspx");
                Assert.Contains("Version", browser.Html);
                browser.Get("/Common/Modals/frmAbout.aspx");
                Assert.Contains("All rights reserved.", browser.Html);
                browser.Get("/About/frmCheckUp.aspx");
                Assert.Contains("Test started", browser.Html);
                browser.Get("/UserControls/Popups/frmHelp.aspx?url=settings/frmgeneralsettings");
                Assert.Contains("Help For This Page", browser.Html);
            }
        }
    }
}
