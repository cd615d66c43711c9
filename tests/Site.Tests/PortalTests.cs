using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// The customer portal as a customer reaches it from the site's root: the home page, signing in
    /// and out, registering and verifying, the customer's settings, tickets (submitted, listed,
    /// looked up, mailed, replied to, closed), the survey mailed on closing, the knowledge base and
    /// the news. Mail the site sends is read from its outgoing spool.
    /// </summary>
    [Collection("Site")]
    public class PortalTests
    {
        private static readonly object preparing = new object();
        private static bool prepared;
        private readonly SiteFixture site;

        public PortalTests(SiteFixture site)
        {
            this.site = site;
            Prepare();
        }

        /// <summary>
        /// The site's root leads to the portal home, which offers a visitor the sign-in, the latest
        /// news, the action tiles and the knowledge base's articles.
        /// </summary>
        [Fact]
        public void TheHomePageOffersItsPartsAndTiles()
        {
            using (var browser = new Browser(site.Server.Root))
            {
                browser.Get("/");
                Assert.Equal("/Main/Default.aspx", browser.Path);
                Assert.Contains("CustomerLoginBtn", browser.Html);
                foreach (string tile in new[] { "frmRegister.aspx", "/KB/root.aspx", "/News/root.aspx", "frmNewTicket.aspx" })
                    Assert.Contains("href='" + tile + "'", browser.Html);
                // A visitor may not see tickets (the default: verified customers only).
                Assert.DoesNotContain("frmTickets.aspx", browser.Html);
                Assert.Matches("RecentNewsText'>[^<]+<", browser.Html);
                Assert.Matches("class='ArticleLink' href='/KB/a\\d+/", browser.Html);
            }
        }

        /// <summary>
        /// The sign-in part refuses a wrong password, signs the customer in, and its log-out leads
        /// back to the portal (not to the agents' sign-in), signed out.
        /// </summary>
        [Fact]
        public void ACustomerSignsInAndOutOnTheHomePage()
        {
            string user;
            using (Register(out user)) { }
            using (var browser = new Browser(site.Server.Root))
            {
                browser.Get("/");
                browser.Post("CustomerLoginBtn", "CustomerLogin1$ctl00", user, "CustomerLogin1$ctl01", "wrong");
                Assert.Contains("cTipTextFailure'>Login Failure<", browser.Html);
                SignIn(browser, user, "Pass-1");
                Assert.Contains("<b>" + user + "</b>", browser.Html);

                browser.Post("CustomerLogin1$ctl04");
                Assert.Equal("/Main/Default.aspx", browser.Path);
                Assert.Contains("CustomerLoginBtn", browser.Html);
                Assert.DoesNotContain("Logged In As", browser.Html);
            }
        }

        /// <summary>
        /// A customer whose account signs in through the external login provider is refused while
        /// that provider is not in use, whatever the password.
        /// </summary>
        [Fact]
        public void AnExternalProviderCustomerIsRefusedWhileTheProviderIsNotInUse()
        {
            string user;
            using (Register(out user)) { }
            site.Server.Scalar("UPDATE st_Users SET AuthenticationType = 2 WHERE UserName = '" + user + "'");
            using (var browser = new Browser(site.Server.Root))
            {
                browser.Get("/");
                browser.Post("CustomerLoginBtn", "CustomerLogin1$ctl00", user, "CustomerLogin1$ctl01", "wrong");
                Assert.Contains("cTipTextFailure'>Login Failure<", browser.Html);
                Assert.DoesNotContain("Logged In As", browser.Html);
            }
        }

        /// <summary>
        /// A visitor registers (all fields are needed), is signed in and told to verify; the
        /// verification mail can be sent again (not twice within two minutes), and its link
        /// verifies the account once.
        /// </summary>
        [Fact]
        public void AVisitorRegistersAndVerifiesTheMailedLink()
        {
            string user = Unique(), email = user + "@example.com";
            using (var browser = new Browser(site.Server.Root))
            {
                browser.Get("/");
                browser.Get("/Main/frmRegister.aspx");
                browser.Post("SubmitIcon", "UsernameBox", user, "EmailBox", email);
                Assert.Contains("cTipTextFailure'>Fill in all the fields.<", browser.Html);
                browser.Post("SubmitIcon", "UsernameBox", user, "PasswordBox1", "Pass-1", "PasswordBox2", "Pass-1", "EmailBox", email, "RealNameBox", "New Customer");
                Assert.Equal("/Main/Default.aspx", browser.Path);
                Assert.Contains("Registration Thank You", browser.Html);
                Assert.Contains("<b>" + user + "</b>", browser.Html);
                string link = Link(Mail(email, "frmVerifyAccount.aspx"), "frmVerifyAccount.aspx");

                // Verifying is asked for while tickets need a verified customer.
                browser.Get("/Main/Default.aspx");
                Assert.Contains("href=\"default.aspx?resend=true\"", browser.Html);
                browser.Get("/Main/default.aspx?resend=true");
                Assert.Contains("A verification email has been sent.", browser.Html);
                Assert.Equal(2, Mails(email, "frmVerifyAccount.aspx"));
                browser.Get("/Main/default.aspx?resend=true");
                Assert.Contains("A verification email was sent a short while ago. Please check your mailbox.", browser.Html);
                Assert.Equal(2, Mails(email, "frmVerifyAccount.aspx"));

                browser.Get(link.Replace(user, "someone-else"));
                Assert.Contains("Your account could not be verified.", browser.Html);
                browser.Get(link);
                Assert.Contains("Your account has been verified.", browser.Html);
                Assert.Equal("1", Convert.ToString(site.Server.Scalar("SELECT IsEmailVerified + 0 FROM st_Users WHERE UserName = '" + user + "'")));
                browser.Get(link);
                Assert.Contains("Your account has already been verified.", browser.Html);
                browser.Get("/Main/Default.aspx");
                Assert.DoesNotContain("resend=true", browser.Html);
            }
        }

        /// <summary>
        /// My Settings saves the name, refuses an invalid address, asks a new address to be verified
        /// again, and changes the password only with the old one.
        /// </summary>
        [Fact]
        public void ACustomerChangesNameEmailAndPassword()
        {
            string user;
            using (var browser = Register(out user))
            {
                string email = user + ".new@example.com";
                browser.Post("CustomerLogin1$ctl03");
                Assert.Equal("/Main/frmMySettings.aspx", browser.Path);
                Assert.DoesNotContain("EmailVerifyDiv", browser.Html);
                browser.Post("SaveDetailsIcon", "MPH$RealNameBox", "Renamed Customer", "MPH$EmailBox", "no address");
                Assert.Contains("cTipTextFailure'>The email address is not valid.<", browser.Html);
                browser.Post("SaveDetailsIcon", "MPH$RealNameBox", "Renamed Customer", "MPH$EmailBox", email);
                Assert.Contains("cTipTextSuccess'>Details Saved<", browser.Html);
                Assert.Equal("Renamed Customer|" + email + "|0", site.Server.Scalar("SELECT CONCAT(DisplayName, '|', Email, '|', IsEmailVerified + 0) FROM st_Users WHERE UserName = '" + user + "'"));
                Assert.NotNull(Mail(email, "frmVerifyAccount.aspx"));
                browser.Get("/Main/frmMySettings.aspx");
                browser.Post("ResendIcon");
                Assert.Contains("cTipTextSuccess'>A verification email has been sent.<", browser.Html);
                Assert.Equal(2, Mails(email, "frmVerifyAccount.aspx"));

                browser.Post("SavePasswordIcon", "MPH$OldPasswordBox", "wrong", "MPH$PasswordBox1", "Pass-2", "MPH$PasswordBox2", "Pass-2");
                Assert.Contains("cTipTextFailure'>Incorrect Password<", browser.Html);
                browser.Post("SavePasswordIcon", "MPH$OldPasswordBox", "Pass-1", "MPH$PasswordBox1", "Pass-2", "MPH$PasswordBox2", "Pass-2");
                Assert.Contains("cTipTextSuccess'>Password Saved<", browser.Html);
            }
            using (var browser = new Browser(site.Server.Root))
            {
                browser.Get("/");
                SignIn(browser, user, "Pass-2");
            }
        }

        /// <summary>A name with an apostrophe and an ampersand stays as typed when the details are saved again unchanged.</summary>
        [Fact]
        public void ANameWithAnApostropheIsKeptWhenTheDetailsAreSavedAgain()
        {
            string user;
            using (var browser = Register(out user))
            {
                browser.Get("/Main/frmMySettings.aspx");
                browser.Post("SaveDetailsIcon", "MPH$RealNameBox", "Anne & Tom O'Brien");
                browser.Get("/Main/frmMySettings.aspx");
                browser.Post("SaveDetailsIcon");
                Assert.Equal("Anne & Tom O'Brien", site.Server.Scalar("SELECT DisplayName FROM st_Users WHERE UserName = '" + user + "'"));
            }
        }

        /// <summary>
        /// A new ticket: a department must be chosen; a signed-in customer's name and address are
        /// filled in, the knowledge base suggests articles, and the ticket is made with its message
        /// and attachment; a visitor who is not signed in gives name and address.
        /// </summary>
        [Fact]
        public void TicketsAreSubmittedSignedInAndNot()
        {
            string user;
            using (var browser = Register(out user))
            {
                browser.Get("/Main/frmNewTicket.aspx");
                Assert.Contains("InstanceID=", browser.Url.Query);
                browser.Post("DepartmentNextIcon");
                Assert.Contains("cTipTextFailure'>Choose a department.<", browser.Html);
                browser.Post("DepartmentNextIcon", "DepartmentList", "1");
                Assert.Contains("value=\"" + user + "@example.com\"", browser.Html);

                browser.Post("KBSearchLinkButton", "MPH$Subject", "Default knowledge base", "MPH$MessageBody", "Where is the default article?");
                Assert.Contains("Default Knowledge Base Article", browser.Html);
                browser.Post("SubmitIcon", "MPH$Subject", "Printer on fire", "MPH$MessageBody", "");
                Assert.Contains("cTipTextFailure'>Enter a subject and a message.<", browser.Html);
                browser.PostFile("SubmitIcon", "MPH$FileUpload1", "smoke.txt", "a log", "MPH$Subject", "Printer on fire", "MPH$MessageBody", "It smokes.");
                string number = Regex.Match(browser.Html, "TicketNumberLabel\">([^<]+)<").Groups[1].Value;
                Assert.Equal(user + "@example.com|1|It smokes.|smoke.txt", site.Server.Scalar(
                    "SELECT CONCAT(t.CustomerEmailAddress, '|', t.DepartmentID, '|', m.BodyText, '|', a.FileNameOriginal) FROM st_Tickets t " +
                    "JOIN st_TicketMessages m ON m.TicketID = t.TicketID JOIN st_TicketAttachments a ON a.TicketMessageID = m.TicketMessageID WHERE t.TicketNumber = '" + number + "'"));
            }
            using (var browser = new Browser(site.Server.Root))
            {
                string email = Unique() + "@example.com";
                browser.Get("/Main/frmNewTicket.aspx");
                browser.Post("DepartmentNextIcon", "DepartmentList", "1");
                browser.Post("SubmitIcon", "field1ctrl3", "", "field2ctrl3", email, "MPH$Subject", "No name", "MPH$MessageBody", "Hello.");
                Assert.Contains("cTipTextFailure'>User Display Name is required.<", browser.Html);
                browser.Post("SubmitIcon", "field1ctrl3", "A Visitor", "field2ctrl3", email, "MPH$Subject", "No account", "MPH$MessageBody", "Hello.");
                string number = Regex.Match(browser.Html, "TicketNumberLabel\">([^<]+)<").Groups[1].Value;
                Assert.Equal(email + "|A Visitor", site.Server.Scalar(
                    "SELECT CONCAT(t.CustomerEmailAddress, '|', f.DataContent) FROM st_Tickets t JOIN st_CustomDataFieldsInTickets f ON f.TicketID = t.TicketID AND f.CustomFieldID = 1 WHERE t.TicketNumber = '" + number + "'"));
            }
        }

        /// <summary>
        /// A customer's tickets are listed, found by number and address (a wrong address finds
        /// nothing), and mailed as a list whose links open them.
        /// </summary>
        [Fact]
        public void ACustomerFindsTicketsInTheListTheLookupAndTheMail()
        {
            string user;
            using (var browser = Register(out user))
            {
                string email = user + "@example.com", number = NewTicket(browser, 1, "Where is my parcel");
                browser.Get("/Main/frmTickets.aspx");
                Assert.Contains("Where is my parcel", browser.Html);

                browser.Post("TicketLookupBox1$ctl02", "TicketLookupBox1$ctl00", number, "TicketLookupBox1$ctl01", "someone@example.com");
                Assert.Contains("cTipTextFailure'>No ticket was found with that number and email address.<", browser.Html);
                browser.Post("TicketLookupBox1$ctl02", "TicketLookupBox1$ctl00", number, "TicketLookupBox1$ctl01", email);
                Assert.Equal("/Main/frmTicket.aspx", browser.Path);
                Assert.Contains(number, browser.Html);

                browser.Get("/Main/frmTickets.aspx");
                browser.Post("GetTicketListByEmail1$ctl01", "GetTicketListByEmail1$ctl00", email);
                Assert.Contains("cTipTextSuccess'>", browser.Html);
                string link = Link(Mail(email, number), "frmTicket.aspx");
                using (var visitor = new Browser(site.Server.Root))
                {
                    visitor.Get(link);
                    Assert.Equal("/Main/frmTicket.aspx", visitor.Path);
                    Assert.Contains("Where is my parcel", visitor.Html);
                }
            }
        }

        /// <summary>
        /// A ticket opened from a mailed link (its hash stands for signing in) is replied to (an empty
        /// reply is refused) and closed; a link with a wrong hash shows nothing.
        /// </summary>
        [Fact]
        public void AMailedTicketLinkIsRepliedToAndClosed()
        {
            string user, link;
            using (var browser = Register(out user))
            {
                string number = NewTicket(browser, 1, "Broken link");
                browser.Get("/Main/frmTickets.aspx");
                browser.Post("GetTicketListByEmail1$ctl01", "GetTicketListByEmail1$ctl00", user + "@example.com");
                link = Link(Mail(user + "@example.com", number), "frmTicket.aspx");
            }
            using (var browser = new Browser(site.Server.Root))
            {
                browser.Get(Regex.Replace(link, "h=\\w+", "h=0"));
                Assert.Equal("/Main/Default.aspx", browser.Path);

                browser.Get(link);
                browser.Get("/Main/" + WebUtility.HtmlDecode(Regex.Match(browser.Html, "href='(frmTicket.aspx[^']*mode=reply)'").Groups[1].Value));
                browser.Post("TicketReplyForm1$ctl08");
                Assert.Contains("cTipTextFailure'>Enter a message.<", browser.Html);
                browser.Post("TicketReplyForm1$ctl08", "TicketReplyForm1$ctl01", "Still broken.");
                Assert.Contains("cTipTextSuccess'>Your reply has been saved.<", browser.Html);
                Assert.Contains("Still broken.", browser.Html);

                browser.Get("/Main/" + WebUtility.HtmlDecode(Regex.Match(browser.Html, "href='(frmTicket.aspx[^']*mode=close)'").Groups[1].Value));
                browser.Post("TicketCloseForm2$ctl00", "TicketCloseForm2$ctl02", "Solved it myself.");
                Assert.Contains("cTipTextSuccess'>The ticket has been closed.<", browser.Html);
                Assert.Equal("3|2", site.Server.Scalar("SELECT CONCAT(t.TicketStatusID, '|', COUNT(*)) FROM st_Tickets t JOIN st_TicketMessages m ON m.TicketID = t.TicketID " +
                    "WHERE t.Subject = 'Broken link' AND t.CustomerEmailAddress = '" + user + "@example.com' GROUP BY t.TicketID, t.TicketStatusID"));
            }
        }

        /// <summary>
        /// Closing a ticket of a department with a survey mails the survey's link; its answer is
        /// required, then thanked for, and the survey can't be taken again.
        /// </summary>
        [Fact]
        public void ASurveyMailedAfterClosingIsAnsweredOnce()
        {
            string user;
            using (var browser = Register(out user))
            {
                NewTicket(browser, 2, "Rate us");
                browser.Get("/Main/frmTickets.aspx");
                browser.Get("/Main/" + WebUtility.HtmlDecode(Regex.Match(browser.Html, "href=\"/Main/(frmTicket.aspx[^\"]*)\">Rate us<").Groups[1].Value) + "&mode=close");
                browser.Post("TicketCloseForm2$ctl00");
                Assert.Contains("cTipTextSuccess'>The ticket has been closed.<", browser.Html);
            }
            using (var browser = new Browser(site.Server.Root))
            {
                browser.Get(Link(Mail(user + "@example.com", "frmSurvey.aspx"), "frmSurvey.aspx"));
                Assert.Contains("Was your problem solved?", browser.Html);
                string answer = Regex.Match(browser.Html, "<input type=\"text\"[^>]*name=\"(\\w+)\"").Groups[1].Value;
                string submit = Regex.Match(browser.Html, "__doPostBack\\('(\\w+)'").Groups[1].Value;
                browser.Post(submit);
                Assert.Contains("cTipTextFailure'>", browser.Html);
                browser.Post(submit, answer, "Yes, quickly.");
                Assert.Contains("Thank you for your answers.", browser.Html);
                Assert.Equal("Yes, quickly.", site.Server.Scalar("SELECT a.TextAnswerValue FROM st_SurveyQuestionAnswers a JOIN st_SurveysOffered o ON o.SurveyOfferedID = a.SurveyOfferedID " +
                    "JOIN st_SurveyOfferedUserContext c ON c.SurveyOfferedUserContextID = o.SurveyOfferedUserContextID WHERE c.EmailAddress = '" + user + "@example.com'"));
                browser.Get(browser.Url.PathAndQuery);
                Assert.Contains("cTipTextFailure'>You have already taken this survey.<", browser.Html);
            }
        }

        /// <summary>
        /// The knowledge base's addresses (/KB/...) lead to its folder and article pages (an article
        /// under another title is sent to its own address); its search finds the article and leads
        /// back to the results.
        /// </summary>
        [Fact]
        public void TheKnowledgeBaseIsBrowsedAndSearched()
        {
            using (var browser = new Browser(site.Server.Root))
            {
                browser.Get("/");
                browser.Get("/KB/root.aspx");
                string article = Regex.Match(browser.Html, "href=\"(/KB/a\\d+/Default-Knowledge-Base-Article[^\"]*)\"").Groups[1].Value;
                Assert.Contains("RSS.ashx?type=newestkbarticles", browser.Html);
                browser.Get(Regex.Replace(article, "/[^/]+$", "/Another-Title.aspx"));
                Assert.Equal(article, browser.Path);
                Assert.Contains("class='KBContentBody'", browser.Html);

                browser.Get("/KB/root.aspx");
                browser.Post("KBSearch1$SearchButton", "KBSearch1$ctl00", "default knowledge");
                Assert.Equal("/Main/frmKBSearch.aspx", browser.Path);
                string result = WebUtility.HtmlDecode(Regex.Match(browser.Html, "href=['\"](/KB/a\\d+/[^'\"]*KBSearchID=\\d+)['\"]").Groups[1].Value);
                Assert.StartsWith(article, result);
                browser.Get(result);
                Assert.Contains("Back To Results", browser.Html);
                browser.Get("/Main/frmKBSearch.aspx?search=qqzzxxnothing");
                Assert.DoesNotContain("KBSearchID=", browser.Html);
            }
        }

        /// <summary>
        /// The search's folder list follows each user's own rights: a visitor who may not read the
        /// knowledge base fills it first, and a customer who may still finds the root folder in it.
        /// </summary>
        [Fact]
        public void TheSearchsFolderListFollowsEachUsersRights()
        {
            string user;
            using (var customer = Register(out user))
            using (var admin = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                string root = site.Server.Scalar("SELECT MIN(KbCategoryID) FROM st_KbCategories").ToString();
                // Visitors (the Everyone role) may not read the knowledge base.
                admin.Get("/Settings/frmRole.aspx?roleid=6");
                admin.Post("SaveIcon", "KbArticlePermissions_User_SettingDropDown", "3");
                try
                {
                    // Saving a folder clears the folder lists kept for the search.
                    admin.Get("/UserControls/Popups/frmKBCategory.aspx?categoryid=" + root);
                    admin.Post("SaveIcon");
                    using (var visitor = new Browser(site.Server.Root))
                    {
                        visitor.Get("/Main/frmKBSearch.aspx");
                        Assert.DoesNotContain("> Root Folder</option>", visitor.Html);
                    }
                    customer.Get("/Main/frmKBSearch.aspx");
                    Assert.Contains("<option value=\"" + root + "\"> Root Folder</option>", customer.Html);
                }
                finally
                {
                    admin.Get("/Settings/frmRole.aspx?roleid=6");
                    admin.Post("SaveIcon", "KbArticlePermissions_User_SettingDropDown", "5");
                }
            }
        }

        /// <summary>The news addresses (/News/...) list the items and show each; the feed carries them.</summary>
        [Fact]
        public void NewsIsListedShownAndFed()
        {
            using (var browser = new Browser(site.Server.Root))
            {
                browser.Get("/News/root.aspx");
                string item = Regex.Match(browser.Html, "href=['\"](/News/\\d+/[^'\"]+)['\"]").Groups[1].Value;
                Assert.NotEmpty(item);
                Assert.Contains("href=\"/RSS.ashx?type=news\"", browser.Html);
                browser.Get(item);
                Assert.Equal(item, browser.Path);
                string subject = Regex.Match(browser.Html, "<title>\\s*([^<]+?) - ").Groups[1].Value;
                browser.Get("/RSS.ashx?type=news");
                Assert.Contains("<title>" + subject + "</title>", browser.Html);
                Assert.Contains(item + "</link>", browser.Html);
            }
        }

        /// <summary>Registers a new customer and verifies the account; the browser stays signed in.</summary>
        private Browser Register(out string user)
        {
            user = Unique();
            var browser = new Browser(site.Server.Root);
            browser.Get("/Main/frmRegister.aspx");
            browser.Post("SubmitIcon", "UsernameBox", user, "PasswordBox1", "Pass-1", "PasswordBox2", "Pass-1", "EmailBox", user + "@example.com", "RealNameBox", "Customer " + user);
            Assert.Equal("/Main/Default.aspx", browser.Path);
            browser.Get(Link(Mail(user + "@example.com", "frmVerifyAccount.aspx"), "frmVerifyAccount.aspx"));
            Assert.Contains("Your account has been verified.", browser.Html);
            browser.Get("/Main/Default.aspx");
            return browser;
        }

        private static void SignIn(Browser browser, string user, string password)
        {
            browser.Post("CustomerLoginBtn", "CustomerLogin1$ctl00", user, "CustomerLogin1$ctl01", password);
            Assert.Equal("/Main/Default.aspx", browser.Path);
            Assert.Contains("Logged In As", browser.Html);
        }

        /// <summary>Submits a ticket to the department as the signed-in customer; returns its number.</summary>
        private static string NewTicket(Browser browser, int department, string subject)
        {
            browser.Get("/Main/frmNewTicket.aspx");
            browser.Post("DepartmentNextIcon", "DepartmentList", department.ToString());
            browser.Post("SubmitIcon", "MPH$Subject", subject, "MPH$MessageBody", "Please help.");
            string number = Regex.Match(browser.Html, "TicketNumberLabel\">([^<]+)<").Groups[1].Value;
            Assert.NotEmpty(number);
            return number;
        }

        private static string Unique()
        {
            return "c" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        private string[] SpoolFiles()
        {
            string spool = Path.Combine(site.Server.SiteFolder, "App_Data", "Spool", "Out");
            return Directory.Exists(spool) ? Directory.GetFiles(spool, "*.eml") : new string[0];
        }

        /// <summary>The newest spooled mail to the address that holds the text.</summary>
        private string Mail(string to, string text)
        {
            var mail = SpoolFiles().OrderByDescending(File.GetLastWriteTimeUtc).Select(File.ReadAllText).FirstOrDefault(m => m.Contains("To: " + to) && m.Contains(text));
            Assert.True(mail != null, "No mail to " + to + " with " + text);
            return mail;
        }

        private int Mails(string to, string text)
        {
            return SpoolFiles().Select(File.ReadAllText).Count(m => m.Contains("To: " + to) && m.Contains(text));
        }

        /// <summary>The path and query of the mail's first link to the page.</summary>
        private static string Link(string mail, string page)
        {
            var link = Regex.Match(mail, "https?://[^/\\s]+(/[^\\s\"'<>]*" + Regex.Escape(page) + "[^\\s\"'<>]*)");
            Assert.True(link.Success, "No link to " + page + " in:\n" + mail);
            return WebUtility.HtmlDecode(link.Groups[1].Value);
        }

        /// <summary>
        /// Once for the site: the registration's captcha refuses a wrong answer while it is on; then
        /// the administrator's portal settings as the settings screens store them (registration
        /// without captcha, tickets from visitors, the outgoing mail server, a survey after the
        /// sales department's tickets), and the site is restarted so that it reads them, as after
        /// a change of its settings file.
        /// </summary>
        private void Prepare()
        {
            lock (preparing)
            {
                if (prepared)
                    return;
                var server = site.Server;
                using (var browser = new Browser(server.Root))
                {
                    browser.Get("/Main/frmRegister.aspx");
                    Assert.Contains("CaptchaImage.ashx", browser.Html);
                    string user = Unique();
                    browser.Post("SubmitIcon", "UsernameBox", user, "PasswordBox1", "Pass-1", "PasswordBox2", "Pass-1", "EmailBox", user + "@example.com", "RealNameBox", "Robot", "txtCaptcha", "WRONG");
                    Assert.Contains("cTipTextFailure'>The text does not match the picture. Please try again.<", browser.Html);
                    Assert.Null(server.Scalar("SELECT UserID FROM st_Users WHERE UserName = '" + user + "'"));
                }

                server.Scalar("UPDATE st_GlobalSettings SET SettingValue = 'False' WHERE SettingCategory = 'Options' AND SettingName = 'requirecaptchaforregistration'");
                server.Scalar("UPDATE st_GlobalSettings SET SettingValue = '1' WHERE SettingCategory = 'Options' AND SettingName = 'websupportnewticketrestriction'");
                server.Scalar("UPDATE st_SmtpAccounts SET ServerName = '127.0.0.1', FromAddress = 'support@example.com' WHERE ServerName = '' OR FromAddress = ''");
                object survey = server.Scalar("INSERT INTO st_SurveyDefinitions (SurveyName, HeaderText, ThankYouText) VALUES ('After your ticket', 'Tell us how we did.', 'Thank you for your answers.'); SELECT LAST_INSERT_ID()");
                server.Scalar("INSERT INTO st_SurveyQuestions (SurveyDefinitionID, QuestionType, Question, Weight, QuestionAdded, QuestionEdited, IsRequired, RenderOption, QuestionNumber) " +
                    "VALUES (" + survey + ", 1, 'Was your problem solved?', 1, UTC_TIMESTAMP(), UTC_TIMESTAMP(), 1, 0, 1)");
                server.Scalar("UPDATE st_Departments SET SurveyDefinitionIDAfterTicket = " + survey + " WHERE DepartmentID = 2");

                File.SetLastWriteTimeUtc(Path.Combine(server.SiteFolder, "web.config"), DateTime.UtcNow);
                prepared = true;

                // The restarted site shows the registration without its captcha.
                using (var browser = new Browser(server.Root))
                {
                    for (int i = 0; i < 120; i++)
                    {
                        Thread.Sleep(1000);
                        try
                        {
                            browser.Get("/Main/frmRegister.aspx");
                            if (!browser.Html.Contains("CaptchaImage.ashx"))
                                break;
                        }
                        catch (Exception)
                        {
                            // Not serving yet: the restarting server refuses or drops requests.
                        }
                    }
                    Assert.False(browser.Html.Contains("CaptchaImage.ashx"), "The site did not come back from its restart:\n" + server.Log);
                }
            }
        }
    }
}
