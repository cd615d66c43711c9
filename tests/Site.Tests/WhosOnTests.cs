using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// Who's On: a visitor's pages tracked through ST.ashx (as the tracking script calls it), listed,
    /// filtered, previewed, printed and invited to chat by an agent; the agent's console tracked
    /// through STM.ashx.
    /// </summary>
    [Collection("Site")]
    public class WhosOnTests
    {
        private readonly SiteFixture site;

        public WhosOnTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// The portal's pages carry the tracking snippet; the visitor's page views there and on
        /// another site that carries it, and the custom variables that page sets, are what the
        /// agent's preview shows.
        /// </summary>
        [Fact]
        public void VisitorsPagesOnThePortalAndAnotherSiteAreTracked()
        {
            using (var visitor = new Visitor(site))
            using (var agent = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                visitor.Browser.Get("/Main/Default.aspx");
                Assert.Contains("ST.ashx?scriptonly=true", visitor.Browser.Html);
                Assert.Contains("strack_portal.TrackPage();", visitor.Browser.Html);
                string portal = visitor.Browser.Url.ToString();
                visitor.Hit(portal, "Portal", "&firstrun=true");
                visitor.Hit("http://shop.example/cart", "Cart", "&firstrun=true");
                // BridaNixObject.SetVariable("plan=x", "gold")
                visitor.Hit("http://shop.example/cart", "Cart", "&inputparameter=" + Uri.EscapeDataString("SetVariable=" + Uri.EscapeDataString("plan@@EQUALS@@x") + "^gold"));

                agent.Get("/WhosOn/frmWhosOnPreview.aspx?key=" + visitor.Id);
                Assert.Contains("href=\"" + portal + "\">Portal</a>", agent.Html);
                Assert.Contains("href=\"http://shop.example/cart\">Cart</a>", agent.Html);
                Assert.Matches("lblHits\">2<", agent.Html);
                Assert.Matches("<td[^>]*>plan=x</td><td[^>]*>gold</td>", agent.Html);
            }
        }

        /// <summary>
        /// The agent's list shows the visitors, the brand's filter (its portal address) and a search
        /// narrow it, the grid's service brings a visitor who came later, and the preview's tabs show.
        /// </summary>
        [Fact]
        public void AgentsListFilterSearchAndPreviewVisitors()
        {
            using (var onPortal = new Visitor(site))
            using (var elsewhere = new Visitor(site))
            using (var agent = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                onPortal.Hit(site.Server.Root + "Main/Default.aspx", "Portal", "&firstrun=true");
                elsewhere.Hit("http://shop.example/cart", "Cart", "&firstrun=true");
                agent.Get("/WhosOn/frmWhosOn.aspx");
                Assert.Contains(onPortal.Id, agent.Html);
                Assert.Contains(elsewhere.Id, agent.Html);

                agent.Get("/WhosOn/frmWhosOn.aspx?filterId=" + site.Server.Scalar("SELECT FilterID FROM st_WhosOnFilter WHERE BrandID IS NOT NULL"));
                Assert.Contains(onPortal.Id, agent.Html);
                Assert.DoesNotContain(elsewhere.Id, agent.Html);

                agent.Get("/WhosOn/frmWhosOn.aspx");
                agent.Post("btnGo", "txtSearchString", "shop.example", "drpColumns", "CurrentPage", "drpTimeFrame", "AllTime");
                Assert.DoesNotContain(onPortal.Id, agent.Html);
                Assert.Contains(elsewhere.Id, agent.Html);

                using (var later = new Visitor(site))
                {
                    later.Hit("http://shop.example/new", "New", "&firstrun=true");
                    string rows = agent.PostJson("/Services/svcLocalGrid.asmx/GetData", "{\"key\":\"frmwhoson\",\"sessionKey\":\""
                        + Regex.Match(agent.Html, "data-session=\"(\\w+)\"").Groups[1].Value
                        + "\",\"startRow\":0,\"endRow\":125,\"selectStart\":\"\",\"selectEnd\":\"\",\"activeRow\":-1}");
                    Assert.Contains("\"uid\":\"" + later.Id + "\"", rows);
                    Assert.DoesNotContain(onPortal.Id, rows);
                }

                agent.Get("/WhosOn/frmWhosOnPreview.aspx?key=" + elsewhere.Id);
                Assert.Contains("href=\"http://shop.example/cart\">Cart</a>", agent.Html);
                agent.Post("TPH$TabStrip", "__EVENTARGUMENT", "6");
                Assert.Matches("id=\"\\w*_PVMap\"(?![^>]*display:\\s*none)", agent.Html);
                agent.Post("MapLinkButton");
                Assert.Contains("STSetupMap", agent.Html);
            }
        }

        /// <summary>The search by host name finds the visitor (its drop-down value is the one the search tests).</summary>
        [Fact]
        public void SearchByHostNameFindsTheVisitor()
        {
            using (var visitor = new Visitor(site))
            using (var agent = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                visitor.Hit("http://shop.example/host", "Host", "&firstrun=true");
                // The tracking thread looks the host name up after the hit (till then the address
                // stands for it): the name the preview shows is searched for until it is found.
                for (int i = 0; i < 20; i++)
                {
                    agent.Get("/WhosOn/frmWhosOnPreview.aspx?key=" + visitor.Id);
                    string host = Regex.Match(agent.Html, "lblHostName\">([^<]+)<").Groups[1].Value;
                    agent.Get("/WhosOn/frmWhosOn.aspx");
                    agent.Post("btnGo", "txtSearchString", host, "drpColumns", "HostName", "drpTimeFrame", "AllTime");
                    if (agent.Html.Contains(visitor.Id))
                        break;
                    Thread.Sleep(500);
                }
                Assert.Contains(visitor.Id, agent.Html);
            }
        }

        /// <summary>
        /// Printing the previewed visitor shows its details and prints, then the print window closes;
        /// the density map opens from the Who's On panel, and without a GeoIP file its data is empty.
        /// </summary>
        [Fact]
        public void PrintThePreviewedVisitorAndOpenTheDensityMap()
        {
            using (var visitor = new Visitor(site))
            using (var agent = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                visitor.Hit("http://shop.example/print", "Printed", "&firstrun=true");
                agent.Get("/WhosOn/frmWhosOnPreview.aspx?key=" + visitor.Id);
                agent.Get("/WhosOn/Whos_On_Print.aspx?statusText=Active");
                Assert.Contains("href=\"http://shop.example/print\">Printed</a>", agent.Html);
                Assert.Contains("Active (", agent.Html);
                Assert.Contains("window.print();", agent.Html);
                agent.Post("tmr1");
                Assert.Contains("window.close();", agent.Html);

                agent.Get("/Root.aspx");
                agent.Post("lnkUpdate", "__EVENTARGUMENT", "UserWorkspace|");
                agent.Post("PB", "__EVENTARGUMENT", "2");
                Assert.Contains("/WhosOn/frmWhosOnDensityMap.aspx", agent.Html);
                agent.Get("/WhosOn/frmWhosOnDensityMap.aspx");
                Assert.Contains("btnRefreshClick", agent.Html);
                Assert.Equal("{\"d\":{\"ToRemove\":[],\"ToAdd\":[]}}", agent.PostJson("/WhosOn/frmWhosOnDensityMap.aspx/GetGeographicData", "{}"));
            }
        }

        /// <summary>With no visitor previewed the print page says so, and its timer still closes it.</summary>
        [Fact]
        public void PrintWithNoPreviewedVisitorClosesToo()
        {
            using (var agent = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                agent.Get("/WhosOn/Whos_On_Print.aspx");
                Assert.Contains("No Items", agent.Html);
                agent.Post("tmr1");
                Assert.Contains("window.close();", agent.Html);
            }
        }

        /// <summary>
        /// The list's Chat menu opens the invitation for the ticked visitor; sent (once its required
        /// message is given), it reaches the visitor's next poll and, accepted, opens the chat's wait
        /// page; a forced chat opens it without asking.
        /// </summary>
        [Fact]
        public void InviteAndForceChatReachTheVisitorsNextPoll()
        {
            using (var invited = new Visitor(site))
            using (var forced = new Visitor(site))
            using (var agent = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                invited.Hit("http://shop.example/invite", "Invite", "&firstrun=true");
                forced.Hit("http://shop.example/force", "Force", "&firstrun=true");
                agent.Get("/WhosOn/frmWhosOn.aspx");
                string box = Convert.ToBase64String(Encoding.UTF8.GetBytes(invited.Id)).Replace('=', '-');
                agent.Post("ActionsMenu", "__EVENTARGUMENT", "0:0", Regex.Match(agent.Html, "name=\"(\\w+_CB64_" + box + ")\"").Groups[1].Value, "on");
                Assert.Contains("frmInviteChat.aspx?type=invite&pushedIds=" + invited.Id, agent.Html);

                agent.Get("/UserControls/Popups/frmInviteChat.aspx?type=invite&pushedIds=" + invited.Id);
                agent.Post("btnSend", "txtMessage_SettingText", "");
                Assert.Contains("TipTextFailure", agent.Html);
                agent.Post("btnSend", "txtMessage_SettingText", "May I help you?");
                Assert.Contains("ClosePopup();", agent.Html);

                Assert.Contains("STSendAction('" + invited.Id + "', 7,", invited.Hit("http://shop.example/invite", "Invite"));
                string invitation = invited.Hit("http://shop.example/invite", "Invite", "&sendinvite=true");
                Assert.Contains("May I help you?", invitation);
                Assert.Contains("Chat/frmClientChatWait.aspx?fromInvite=true&message=", invitation);
                invited.Hit("http://shop.example/invite", "Invite", "&inputparameter=ChatInviteState%3DAccepted");
                agent.Get("/WhosOn/frmWhosOnPreview.aspx?key=" + invited.Id);
                Assert.Matches("lblChatInvitesSent\">1<", agent.Html);
                Assert.Matches("lblChatStatus\">Active<", agent.Html);

                agent.Get("/UserControls/Popups/frmInviteChat.aspx?type=force&pushedIds=" + forced.Id);
                agent.Post("btnSend", "txtMessage_SettingText", "Let us talk.");
                Assert.Contains("STSendAction('" + forced.Id + "', 6,", forced.Hit("http://shop.example/force", "Force"));
                Assert.Contains("STAcceptForcedChat(\"", forced.Hit("http://shop.example/force", "Force", "&forcechat=true"));
            }
        }

        /// <summary>
        /// The agent's console carries the agents' tracker, which calls STM.ashx (where the agent's
        /// presence is recorded and queued channel invitations come back) and never stops.
        /// </summary>
        [Fact]
        public void TheAgentsConsoleCarriesTheAgentsTracker()
        {
            using (var agent = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                Assert.Contains("STM.ashx?scriptonly=true", agent.Html);
                agent.Get("/STM.ashx?scriptonly=true");
                Assert.Contains("var STHandler = 'STM.ashx';", agent.Html);
                Assert.Contains("var STStopCallbackAfter = parseInt('0', 10)", agent.Html);
                string id = Regex.Match(agent.Html, "STVisitorId = '(\\w+)'").Groups[1].Value;
                agent.Get("/STM.ashx?visitorId=" + id + "&interactId=ST1&firstrun=true");
                Assert.Equal("", agent.Html);
            }
        }

        /// <summary>A visitor as the tracking script is: its visitor id, then its calls of ST.ashx.</summary>
        private class Visitor : IDisposable
        {
            public readonly Browser Browser;
            public readonly string Id;

            public Visitor(SiteFixture site)
            {
                Browser = new Browser(site.Server.Root);
                Browser.Get("/ST.ashx?scriptonly=true");
                Id = Regex.Match(Browser.Html, "STVisitorId = '(\\w+)'").Groups[1].Value;
                Assert.NotEmpty(Id);
            }

            /// <summary>The script's call from the page at the given address with the given title; the answer.</summary>
            public string Hit(string url, string title, string parameters = "")
            {
                Browser.Get("/ST.ashx?visitorId=" + Id + "&interactId=ST1&pp=" + Uri.EscapeDataString(url) + "&dt=" + title + "&tzo=0" + parameters);
                return Browser.Html;
            }

            public void Dispose()
            {
                Browser.Dispose();
            }
        }
    }
}
