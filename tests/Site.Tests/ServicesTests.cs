using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// The SOAP web services called as a client calls them (a SOAP 1.1 envelope posted to the .asmx),
    /// a ticket handed on to another installation through them, and the HTTP handlers and modules
    /// that web.config registers.
    /// </summary>
    [Collection("Site")]
    public class ServicesTests
    {
        private const string TicketsNs = "http://www.evbedex.com/Products/BridaNix/Services/svcTickets";
        private const string Tickets2Ns = "http://www.vendor.example/BridaNix/Services2/svcTickets.asmx";
        private const string ProductInfoNs = "http://www.evbedex.com/Products/BridaNix/Services/svcProductInfo";

        private readonly SiteFixture site;
        private readonly HttpClient client;

        public ServicesTests(SiteFixture site)
        {
            this.site = site;
            client = new HttpClient { BaseAddress = site.Server.Root, Timeout = TimeSpan.FromMinutes(2) };
        }

        /// <summary>
        /// Each service answers its methods to the accounts its code lets in: an agent works tickets
        /// with its own password, only an administrator reads the organization and the knowledge base,
        /// and without an automation key in web.config product info is refused to everyone.
        /// </summary>
        [Fact]
        public void EachWebServiceAnswersItsMethodsAndRefusesWrongCredentials()
        {
            string subject = "Printer " + Guid.NewGuid().ToString("N");
            XElement created = Soap("Services/svcTickets.asmx", TicketsNs, "CreateTicket", "agentUsername", SiteFixture.Agent, "agentPassword", SiteFixture.AgentPassword,
                "departmentID", 1, "fromAddress", "customer@example.com", "subject", subject, "body", "It does not print.", "isHtml", false, "sendAutoResponder", false);
            Assert.Equal("0", Field(created, "ResultCode"));
            string number = Field(created, "RequestResult");
            Assert.Equal(subject, site.Server.Scalar("SELECT Subject FROM st_Tickets WHERE TicketNumber = '" + number + "'"));
            Assert.Equal("OPEN", Field(Soap("Services/svcTickets.asmx", TicketsNs, "GetTicketStatus", "agentUsername", SiteFixture.Agent, "agentPassword", SiteFixture.AgentPassword, "ticketNumber", number), "RequestResult"));
            XElement refused = Soap("Services/svcTickets.asmx", TicketsNs, "GetTicketStatus", "agentUsername", SiteFixture.Agent, "agentPassword", "wrong", "ticketNumber", number);
            Assert.Equal("-20", Field(refused, "ResultCode"));
            Assert.Equal("Invalid Permissions", Field(refused, "Message"));

            const string organizationNs = "http://www.products.example/Products/BridaNix/Services/svcTickets";
            Assert.Contains("DisplayName=Support Department", Soap("Services/svcOrganization.asmx", organizationNs, "GetAllDepartments", "agentUsername", "admin", "agentPassword", SiteFixture.AdminPassword).Value);
            Assert.Equal("-20", Field(Soap("Services/svcOrganization.asmx", organizationNs, "GetAllDepartments", "agentUsername", SiteFixture.Agent, "agentPassword", SiteFixture.AgentPassword), "ResultCode"));

            const string kbNs = "http://www.vendor.example/Products/BridaNix/Services/svcKB";
            Assert.Contains("Default Knowledge Base Article", Soap("Services/svcKB.asmx", kbNs, "GetArticles", "adminUsername", "admin", "adminPassword", SiteFixture.AdminPassword, "folderID", 0, "includePrivate", true).Value);
            Assert.Equal("", Soap("Services/svcCleaner.asmx", "http://vendor.example/Products/BridaNix/Services/svcCleaner", "DeleteAttachmentsForClosedTickets",
                "adminUsername", "admin", "adminPassword", SiteFixture.AdminPassword, "dontDeleteIfActiveAfterX", "2020-01-01T00:00:00").Value);
            Assert.Contains("name=\"svcActivation\"", Get("Services/svcActivation.asmx?wsdl"));
            Assert.Equal("-20", Field(Soap("Services/svcProductInfo.asmx", ProductInfoNs, "GetProductInfo", "webServiceAutomationKey", ""), "ResultCode"));

            // The second ticket service sets the properties of the ticket's first message and the ticket.
            Assert.Equal("0", Field(Soap("Services2/svcTickets.asmx", Tickets2Ns, "SetTicketProperties", "authUserName", "admin", "authPassword", SiteFixture.AdminPassword,
                "ticketNumber", number, "ticketPropertyValues", new[] { "Subject=Renamed " + subject, "IsPinnedToAgent=true" }), "ResultCode"));
            Assert.Equal("Renamed " + subject, site.Server.Scalar("SELECT Subject FROM st_Tickets WHERE TicketNumber = '" + number + "'"));

            // Services2 lists its services, their methods and their parameters.
            string reference = Get("Services2/Default.aspx");
            Assert.Contains("Services2/svcTickets.asmx\">svcTickets</a>", reference);
            Assert.Contains(">TransferTicketToInstance</h3>", reference);
        }

        /// <summary>
        /// With a key in web.config, product info answers that key only; new administrator
        /// credentials set through it take effect at once, also for a caller the service had let in
        /// with the old ones.
        /// </summary>
        [Fact]
        public void ProductInfoAnswersTheAutomationKeyAndNewAdminCredentialsTakeEffectAtOnce()
        {
            string config = Path.Combine(site.Server.SiteFolder, "web.config");
            File.WriteAllText(config, File.ReadAllText(config).Replace("<add key=\"WebServiceAutomationKey\" value=\"\" />", "<add key=\"WebServiceAutomationKey\" value=\"key-1\" />"));
            // The changed web.config restarts the site.
            XElement info = null;
            for (int i = 0; i < 60 && (info == null || Field(info, "ResultCode") != "0"); i++)
            {
                Thread.Sleep(1000);
                try
                {
                    info = Soap("Services/svcProductInfo.asmx", ProductInfoNs, "GetProductInfo", "webServiceAutomationKey", "key-1");
                }
                catch (Exception)
                {
                    // Still restarting.
                }
            }
            Assert.True(info != null, "The site did not come back from its restart:\n" + site.Server.Log);
            Assert.Contains("Free Edition", Field(info, "ProductName"));
            Assert.Equal("-20", Field(Soap("Services/svcProductInfo.asmx", ProductInfoNs, "GetProductInfo", "webServiceAutomationKey", "key-2"), "ResultCode"));

            const string organizationNs = "http://www.products.example/Products/BridaNix/Services/svcTickets";
            Assert.Equal("0", Field(Soap("Services/svcOrganization.asmx", organizationNs, "GetAllGroups", "agentUsername", "admin", "agentPassword", SiteFixture.AdminPassword), "ResultCode"));
            try
            {
                Assert.Equal("0", Field(Soap("Services/svcProductInfo.asmx", ProductInfoNs, "SetAdminCredentials", "webServiceAutomationKey", "key-1", "newAdminUsername", "admin", "newAdminPW", "Changed-2"), "ResultCode"));
                Assert.Equal("-20", Field(Soap("Services/svcOrganization.asmx", organizationNs, "GetAllGroups", "agentUsername", "admin", "agentPassword", SiteFixture.AdminPassword), "ResultCode"));
                Assert.Equal("0", Field(Soap("Services/svcOrganization.asmx", organizationNs, "GetAllGroups", "agentUsername", "admin", "agentPassword", "Changed-2"), "ResultCode"));
            }
            finally
            {
                Soap("Services/svcProductInfo.asmx", ProductInfoNs, "SetAdminCredentials", "webServiceAutomationKey", "key-1", "newAdminUsername", "admin", "newAdminPW", SiteFixture.AdminPassword);
            }
        }

        /// <summary>
        /// A ticket with a reply is transferred through the transfer server row, which points at this
        /// site: the other side makes it in the target department, group and status with both
        /// messages, and here it is locked with a note naming the new ticket.
        /// </summary>
        [Fact]
        public void ATicketIsTransferredToAnotherInstallation()
        {
            string subject = "Transfer " + Guid.NewGuid().ToString("N");
            string number = TicketWithReply(subject);
            int server = TransferServer(SiteFixture.AdminPassword);

            XElement started = Soap("Services2/svcTickets.asmx", Tickets2Ns, "TransferTicketToInstance", "authUserName", "admin", "authPassword", SiteFixture.AdminPassword,
                "ticketNumber", number, "transferServerID", server, "targetDepartmentID", 2, "targetDepartmentName", "Sales", "targetGroupID", 3, "targetGroupName", "Sales Level 1",
                "targetAgentID", 0, "targetUserName", "", "transferComment", "Over to sales", "ticketStatus", "Waiting");
            Assert.Equal("0", Field(started, "ResultCode"));

            string note = null;
            for (int i = 0; i < 60 && note == null; i++)
            {
                Thread.Sleep(500);
                note = (string)site.Server.Scalar("SELECT c.CommentText FROM st_TicketComments c JOIN st_Tickets t ON t.TicketID = c.TicketID WHERE t.TicketNumber = '" + number + "' AND c.CommentText LIKE 'This ticket was transferred%'");
            }
            Assert.NotNull(note);
            string arrived = Regex.Match(note, "as ticket (\\S+)\\.").Groups[1].Value;
            Assert.Equal("4", Convert.ToString(site.Server.Scalar("SELECT TicketStatusID FROM st_Tickets WHERE TicketNumber = '" + number + "'")));
            Assert.Equal(subject + "|2|3|2", site.Server.Scalar("SELECT CONCAT(Subject, '|', DepartmentID, '|', GroupID, '|', TicketStatusID) FROM st_Tickets WHERE TicketNumber = '" + arrived + "'"));
            Assert.Equal("First message|Our reply", site.Server.Scalar("SELECT GROUP_CONCAT(m.BodyHtml ORDER BY m.TicketMessageID SEPARATOR '|') FROM st_TicketMessages m JOIN st_Tickets t ON t.TicketID = m.TicketID WHERE t.TicketNumber = '" + arrived + "'"));
        }

        /// <summary>
        /// When the other installation refuses the transfer server's account, the ticket gets the
        /// status it had back and nothing is made there.
        /// </summary>
        [Fact]
        public void ARefusedTransferGivesTheTicketItsStatusBack()
        {
            string subject = "Refused " + Guid.NewGuid().ToString("N");
            string number = TicketWithReply(subject);
            int server = TransferServer("wrong");

            Assert.Equal("0", Field(Soap("Services2/svcTickets.asmx", Tickets2Ns, "TransferTicketToInstance", "authUserName", "admin", "authPassword", SiteFixture.AdminPassword,
                "ticketNumber", number, "transferServerID", server, "targetDepartmentID", 2, "targetDepartmentName", "", "targetGroupID", 3, "targetGroupName", "",
                "targetAgentID", 0, "targetUserName", "", "transferComment", "", "ticketStatus", "Open"), "ResultCode"));

            string status = null;
            for (int i = 0; i < 60 && status != "1"; i++)
            {
                Thread.Sleep(500);
                status = Convert.ToString(site.Server.Scalar("SELECT TicketStatusID FROM st_Tickets WHERE TicketNumber = '" + number + "'"));
            }
            Assert.Equal("1", status);
            Assert.Equal(1L, Convert.ToInt64(site.Server.Scalar("SELECT COUNT(*) FROM st_Tickets WHERE Subject = '" + subject + "'")));
        }

        /// <summary>
        /// A transfer to another installation without a ticket status is handed on like one with an
        /// unknown status: the call succeeds and the ticket arrives there in the target group.
        /// </summary>
        [Fact]
        public void ATransferWithoutAStatusIsHandedOn()
        {
            string subject = "No status " + Guid.NewGuid().ToString("N");
            string number = TicketWithReply(subject);
            int server = TransferServer(SiteFixture.AdminPassword);

            Assert.Equal("0", Field(Soap("Services2/svcTickets.asmx", Tickets2Ns, "TransferTicketToInstance", "authUserName", "admin", "authPassword", SiteFixture.AdminPassword,
                "ticketNumber", number, "transferServerID", server, "targetDepartmentID", 2, "targetDepartmentName", "Sales", "targetGroupID", 3, "targetGroupName", "Sales Level 1",
                "targetAgentID", 0, "targetUserName", "", "transferComment", ""), "ResultCode"));

            string note = null;
            for (int i = 0; i < 60 && note == null; i++)
            {
                Thread.Sleep(500);
                note = (string)site.Server.Scalar("SELECT c.CommentText FROM st_TicketComments c JOIN st_Tickets t ON t.TicketID = c.TicketID WHERE t.TicketNumber = '" + number + "' AND c.CommentText LIKE 'This ticket was transferred%'");
            }
            Assert.NotNull(note);
            string arrived = Regex.Match(note, "as ticket (\\S+)\\.").Groups[1].Value;
            Assert.Equal(subject + "|2|3", site.Server.Scalar("SELECT CONCAT(Subject, '|', DepartmentID, '|', GroupID) FROM st_Tickets WHERE TicketNumber = '" + arrived + "'"));
        }

        /// <summary>
        /// The second ticket service transfers a ticket given without a status as it does one with an
        /// unknown status: it reports the transfer it made and the ticket keeps its status.
        /// </summary>
        [Fact]
        public void ATransferWithoutAStatusReportsSuccess()
        {
            string number = TicketWithReply("Plain transfer " + Guid.NewGuid().ToString("N"));
            Assert.Equal("0", Field(Soap("Services2/svcTickets.asmx", Tickets2Ns, "TransferTicket", "authUserName", "admin", "authPassword", SiteFixture.AdminPassword,
                "ticketNumber", number, "targetGroupID", 3, "targetAgentID", 0, "transferComment", ""), "ResultCode"));
            Assert.Equal("3|1", site.Server.Scalar("SELECT CONCAT(GroupID, '|', TicketStatusID) FROM st_Tickets WHERE TicketNumber = '" + number + "'"));
        }

        /// <summary>The first ticket service, too, transfers a ticket given without a status and reports it.</summary>
        [Fact]
        public void TheFirstServiceTransfersWithoutAStatus()
        {
            string number = TicketWithReply("First transfer " + Guid.NewGuid().ToString("N"));
            Assert.Equal("0", Field(Soap("Services/svcTickets.asmx", TicketsNs, "TransferTicket", "agentUsername", "admin", "agentPassword", SiteFixture.AdminPassword,
                "ticketNumber", number, "targetGroupID", 3, "targetAgentID", 0, "transferComment", ""), "ResultCode"));
            Assert.Equal("3|1", site.Server.Scalar("SELECT CONCAT(GroupID, '|', TicketStatusID) FROM st_Tickets WHERE TicketNumber = '" + number + "'"));
        }

        /// <summary>The second ticket service appends data to the file of a stored ticket attachment.</summary>
        [Fact]
        public void DataIsAppendedToATicketAttachment()
        {
            string number = TicketWithReply("Append " + Guid.NewGuid().ToString("N"));
            string name = Guid.NewGuid().ToString("N") + ".txt";
            string folder = Path.Combine(site.Server.SiteFolder, "App_Data", "Attachments", "2020-1");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, name), "Part one, ");
            int attachment = Convert.ToInt32(site.Server.Scalar("INSERT INTO st_TicketAttachments (TicketID, TicketMessageID, FileNameOriginal, FileNameOnDisk, Length, CRC, CreationDateUTC) "
                + "SELECT t.TicketID, MIN(m.TicketMessageID), 'notes.txt', '2020-1\\\\" + name + "', 10, 0, UTC_TIMESTAMP() FROM st_Tickets t JOIN st_TicketMessages m ON m.TicketID = t.TicketID WHERE t.TicketNumber = '" + number + "' GROUP BY t.TicketID; SELECT LAST_INSERT_ID()"));

            Assert.Equal("0", Field(Soap("Services2/svcTickets.asmx", Tickets2Ns, "AppendToTicketAttachment", "authUserName", "admin", "authPassword", SiteFixture.AdminPassword,
                "ticketAttachmentId", attachment, "data", Convert.ToBase64String(Encoding.ASCII.GetBytes("part two"))), "ResultCode"));
            Assert.Equal("Part one, part two", File.ReadAllText(Path.Combine(folder, name)));
        }

        /// <summary>
        /// The theme's style sheet as the login page links it, the captcha image, a temporary file,
        /// and the default avatars of an agent and of the queue; what they may not serve is refused.
        /// </summary>
        [Fact]
        public void TheHandlersAnswer()
        {
            string login = Get("Login.aspx");
            string css = WebUtility.HtmlDecode(Regex.Match(login, "href=\"([^\"]*StyleSheet\\.ashx[^\"]*)\"").Groups[1].Value);
            HttpResponseMessage response = client.GetAsync(css.TrimStart('/')).Result;
            Assert.Equal("text/css", response.Content.Headers.ContentType.MediaType);
            Assert.Contains(".TipTextFailure, .LoginError { color: #b00; }", response.Content.ReadAsStringAsync().Result);
            Assert.Equal(HttpStatusCode.NotFound, client.GetAsync("App_Themes/Horizon/CSS/StyleSheet.ashx").Result.StatusCode);

            // The page's script link: jQuery, then the site's script.
            string js = WebUtility.HtmlDecode(Regex.Match(login, "src=\"([^\"]*JavaScript\\.ashx[^\"]*)\"").Groups[1].Value);
            response = client.GetAsync(js.TrimStart('/')).Result;
            Assert.Equal("text/javascript", response.Content.Headers.ContentType.MediaType);
            string script = response.Content.ReadAsStringAsync().Result;
            Assert.True(script.IndexOf("jQuery JavaScript Library") >= 0 && script.IndexOf("jQuery JavaScript Library") < script.IndexOf("function ShowGenericRadWindow("), script.Substring(0, Math.Min(500, script.Length)));

            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, Bytes("CaptchaImage.ashx?r=1", "image/png").Take(4));

            string temp = Path.Combine(site.Server.SiteFolder, "App_Data", "Temp");
            Directory.CreateDirectory(temp);
            File.WriteAllText(Path.Combine(temp, "chart-data.csv"), "a,b\n1,2\n");
            Assert.Equal("a,b\n1,2\n", Encoding.ASCII.GetString(Bytes("TempResourceHandler.ashx?file=chart-data.csv", "text/csv")));
            Assert.Equal(HttpStatusCode.Forbidden, client.GetAsync("TempResource.ashx?file=..%2Fweb.config").Result.StatusCode);

            string avatars = Path.Combine(site.Server.SiteFolder, "App_Data", "Avatars");
            string agent = Convert.ToString(site.Server.Scalar("SELECT UserID FROM st_Users WHERE UserName = '" + SiteFixture.Agent + "'"));
            Assert.Equal(File.ReadAllBytes(Path.Combine(avatars, "_DefaultAgentAvatar.png")), Bytes("AvatarHandler.ashx?userid=" + agent, "image/png"));
            Assert.Equal(File.ReadAllBytes(Path.Combine(avatars, "_DefaultQueueAvatar.png")), Bytes("AvatarHandler.ashx?userid=1", "image/png"));
            Assert.Equal(HttpStatusCode.NotFound, client.GetAsync("AvatarHandler.ashx").Result.StatusCode);
        }

        /// <summary>
        /// The avatar handler serves a stored file by its id when it is a user's avatar; a stored
        /// file that is no avatar or logo it does not serve, by file id or by logo id.
        /// </summary>
        [Fact]
        public void TheAvatarHandlerServesOnlyAvatarsAndLogos()
        {
            string data = Path.Combine(site.Server.SiteFolder, "App_Data");
            File.WriteAllText(Path.Combine(data, "avatar.png"), "avatar");
            File.WriteAllText(Path.Combine(data, "note.txt"), "note");
            string avatar = Convert.ToString(site.Server.Scalar("INSERT INTO st_Files (FileNameOriginal, FileNameOnDisk, Length, CRC) VALUES ('avatar.png', 'avatar.png', 6, 0); SELECT LAST_INSERT_ID()"));
            string note = Convert.ToString(site.Server.Scalar("INSERT INTO st_Files (FileNameOriginal, FileNameOnDisk, Length, CRC) VALUES ('note.txt', 'note.txt', 4, 0); SELECT LAST_INSERT_ID()"));
            site.Server.Scalar("UPDATE st_Users SET FileID_Avatar = " + avatar + " WHERE UserName = 'admin'");
            try
            {
                Assert.Equal("avatar", Encoding.ASCII.GetString(Bytes("AvatarHandler.ashx?fid=" + avatar, "image/png")));
                Assert.Equal(HttpStatusCode.NotFound, client.GetAsync("AvatarHandler.ashx?fid=" + note).Result.StatusCode);
                Assert.Equal(File.ReadAllBytes(Path.Combine(data, "Avatars", "_DefaultLogo.png")), Bytes("AvatarHandler.ashx?logoid=" + note, "image/png"));
            }
            finally
            {
                site.Server.Scalar("UPDATE st_Users SET FileID_Avatar = NULL WHERE UserName = 'admin'");
            }
        }

        /// <summary>
        /// The JSON call of the agent console's keep-alive comes back compressed; the portal's home
        /// page shows the web parts that read the brand the brand module keeps in the session; a
        /// knowledge base address is answered by the category page.
        /// </summary>
        [Fact]
        public void TheModulesDoTheirWork()
        {
            var request = new HttpRequestMessage(HttpMethod.Post, "Services/svcLocal.asmx/KeepAlive")
            {
                Content = new StringContent("{\"LastUpdateTime\":\"2020-01-01T00:00:00Z\"}", Encoding.UTF8, "application/json")
            };
            request.Headers.AcceptEncoding.ParseAdd("gzip");
            HttpResponseMessage response = client.SendAsync(request).Result;
            Assert.Equal("gzip", response.Content.Headers.ContentEncoding.Single());
            using (var reader = new StreamReader(new GZipStream(response.Content.ReadAsStreamAsync().Result, CompressionMode.Decompress)))
                Assert.StartsWith("{\"d\":\"", reader.ReadToEnd());

            Assert.Contains("Default Knowledge Base Article", Get("Main/Default.aspx"));

            // The rewritten request reaches the portal's folder page, which lists the root folder's article.
            Assert.Contains("Default Knowledge Base Article", client.GetAsync("KB/c1/Some-Category-p2.aspx").Result.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// A plain-text message added to a ticket keeps its text, and status -1 keeps the ticket's
        /// status while the other properties are set.
        /// </summary>
        [Fact]
        public void APlainTextMessageKeepsItsTextAndStatusMinusOneKeepsTheStatus()
        {
            string subject = "Plain " + Guid.NewGuid().ToString("N");
            string number = TicketWithReply(subject);
            Assert.Equal("Our reply", site.Server.Scalar("SELECT m.BodyText FROM st_TicketMessages m JOIN st_Tickets t ON t.TicketID = m.TicketID WHERE t.TicketNumber = '" + number + "' AND m.BodyHtml = 'Our reply'"));

            Assert.Equal("0", Field(Soap("Services/svcTickets.asmx", TicketsNs, "SetTicketProperties", "agentUsername", "admin", "agentPassword", SiteFixture.AdminPassword,
                "ticketNumber", number, "ticketPropertyValues", new[] { "TicketStatusID=-1", "Subject=Renamed " + subject }), "ResultCode"));
            Assert.Equal("1|Renamed " + subject, site.Server.Scalar("SELECT CONCAT(TicketStatusID, '|', Subject) FROM st_Tickets WHERE TicketNumber = '" + number + "'"));
        }

        /// <summary>The second ticket service keeps a property value that holds an equals sign whole.</summary>
        [Fact]
        public void AValueWithAnEqualsSignIsStoredWhole()
        {
            string number = TicketWithReply("Equals " + Guid.NewGuid().ToString("N"));
            Assert.Equal("0", Field(Soap("Services2/svcTickets.asmx", Tickets2Ns, "SetTicketProperties", "authUserName", "admin", "authPassword", SiteFixture.AdminPassword,
                "ticketNumber", number, "ticketPropertyValues", new[] { "Subject=1+1=2" }), "ResultCode"));
            Assert.Equal("1+1=2", site.Server.Scalar("SELECT Subject FROM st_Tickets WHERE TicketNumber = '" + number + "'"));
        }

        /// <summary>Status -1 keeps the ticket's status in the second ticket service too, and the other lines are set.</summary>
        [Fact]
        public void StatusMinusOneKeepsTheStatusInTheSecondTicketService()
        {
            string number = TicketWithReply("Keep " + Guid.NewGuid().ToString("N"));
            Assert.Equal("0", Field(Soap("Services2/svcTickets.asmx", Tickets2Ns, "SetTicketProperties", "authUserName", "admin", "authPassword", SiteFixture.AdminPassword,
                "ticketNumber", number, "ticketPropertyValues", new[] { "TicketStatusID=-1", "Subject=Kept" }), "ResultCode"));
            Assert.Equal("1|Kept", site.Server.Scalar("SELECT CONCAT(TicketStatusID, '|', Subject) FROM st_Tickets WHERE TicketNumber = '" + number + "'"));
        }

        /// <summary>A private article in a public folder is listed only when private items are asked for.</summary>
        [Fact]
        public void APrivateArticleIsListedOnlyWithIncludePrivate()
        {
            const string kbNs = "http://www.vendor.example/Products/BridaNix/Services/svcKB";
            site.Server.Scalar("UPDATE st_KbArticles SET IsPrivate = 1 WHERE Subject = 'Default Knowledge Base Article'");
            try
            {
                Assert.DoesNotContain("Default Knowledge Base Article", Soap("Services/svcKB.asmx", kbNs, "GetArticles", "adminUsername", "admin", "adminPassword", SiteFixture.AdminPassword, "folderID", 0, "includePrivate", false).Value);
                Assert.Contains("Default Knowledge Base Article", Soap("Services/svcKB.asmx", kbNs, "GetArticles", "adminUsername", "admin", "adminPassword", SiteFixture.AdminPassword, "folderID", 0, "includePrivate", true).Value);
            }
            finally
            {
                site.Server.Scalar("UPDATE st_KbArticles SET IsPrivate = 0 WHERE Subject = 'Default Knowledge Base Article'");
            }
        }

        private string TicketWithReply(string subject)
        {
            string number = Field(Soap("Services/svcTickets.asmx", TicketsNs, "CreateTicket", "agentUsername", "admin", "agentPassword", SiteFixture.AdminPassword,
                "departmentID", 1, "fromAddress", "customer@example.com", "subject", subject, "body", "First message", "isHtml", false, "sendAutoResponder", false), "RequestResult");
            Assert.Equal("0", Field(Soap("Services/svcTickets.asmx", TicketsNs, "AddMessageToTicket", "agentUsername", "admin", "agentPassword", SiteFixture.AdminPassword,
                "ticketNumber", number, "fromAddress", "support@example.com", "toAddress", "customer@example.com", "ccAddress", "", "subject", "Re: " + subject,
                "body", "Our reply", "isHtml", false, "toCustomer", true, "sendEmail", false), "ResultCode"));
            return number;
        }

        /// <summary>A transfer server row pointing at this site, with the administrator's name and the given password.</summary>
        private int TransferServer(string password)
        {
            return Convert.ToInt32(site.Server.Scalar("INSERT INTO st_TransferServers (DisplayName, ServerUrl, Username, Password) VALUES ('Other site', '"
                + site.Server.Root + "', 'admin', '" + password + "'); SELECT LAST_INSERT_ID()"));
        }

        /// <summary>
        /// Posts a SOAP 1.1 call of the method with the given parameters (name, value pairs; a string
        /// array is sent as a list of strings) and returns the method's result element.
        /// </summary>
        private XElement Soap(string path, string ns, string method, params object[] parameters)
        {
            XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/", x = ns;
            var call = new XElement(x + method);
            for (int i = 0; i < parameters.Length; i += 2)
            {
                object value = parameters[i + 1];
                call.Add(new XElement(x + (string)parameters[i], value is string[] ? ((string[])value).Select(s => new XElement(x + "string", s))
                    : (object)(value is bool ? value.ToString().ToLowerInvariant() : value)));
            }
            var content = new StringContent(new XDocument(new XElement(soap + "Envelope", new XElement(soap + "Body", call))).ToString(), Encoding.UTF8, "text/xml");
            content.Headers.Add("SOAPAction", "\"" + ns + "/" + method + "\"");
            HttpResponseMessage response = client.PostAsync(path, content).Result;
            string text = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, text);
            return XDocument.Parse(text).Descendants(x + method + "Result").Single();
        }

        private static string Field(XElement result, string name)
        {
            return result.Element(result.Name.Namespace + name)?.Value;
        }

        private string Get(string path)
        {
            HttpResponseMessage response = client.GetAsync(path).Result;
            string text = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, text);
            return text;
        }

        private byte[] Bytes(string path, string contentType)
        {
            HttpResponseMessage response = client.GetAsync(path).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal(contentType, response.Content.Headers.ContentType.MediaType);
            return response.Content.ReadAsByteArrayAsync().Result;
        }
    }
}
