using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// Live chat between a visitor and the agent, and the agents' chat channels: a visitor's and an
    /// agent's session side by side, the chat windows' script services called as their script calls them.
    /// </summary>
    [Collection("Site")]
    public class ChatTests
    {
        private readonly SiteFixture site;

        public ChatTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// The portal's live-chat link leads to the pre-chat form; with a department and a question
        /// the wait page starts the chat and the visitor chats, ends it and reads the transcript.
        /// </summary>
        [Fact]
        public void VisitorStartsAChatChatsEndsItAndReadsTheTranscript()
        {
            using (Agent())
            using (var visitor = NewVisitor())
            {
                visitor.Get("/ChatScript.ashx?id=LiveChat1&config=0");
                Assert.Contains("Chat/frmClientPreChat.aspx?config=0", visitor.Html);
                Assert.Contains("checkRefreshTime(", visitor.Html);

                visitor.Get("/Chat/frmClientPreChat.aspx?config=0");
                visitor.Post("DepartmentNextIcon");
                Assert.Contains("cTipTextFailure", visitor.Html);
                visitor.Post("DepartmentList", "DepartmentList", "1");
                visitor.Post("DepartmentNextIcon", "DepartmentList", "1");
                string name = Field(visitor, "field1"), email = Field(visitor, "field2");
                visitor.Post("QuestionNextIcon", name, "Vera Visitor");
                Assert.Contains("cTipTextFailure", visitor.Html);
                visitor.Post("QuestionNextIcon", "txtQuestion", "Where is my parcel?", name, "Vera Visitor", email, "vera@example.com");

                Assert.Equal("/Chat/frmClientChat.aspx", visitor.Path);
                string chat = ChatNumber(visitor);
                string update = ClientUpdate(visitor, chat, -1);
                Assert.Contains("Where is my parcel?", update);
                Assert.Contains("\"AgentName\":\"agent1\"", update);
                Call(visitor, "svcLocalChat", "SubmitClientEntry", "chatNumber", chat, "msgID", "m1", "text", "It was due Monday");
                Assert.Equal("2", Sql("SELECT MessageCountIn FROM st_Chats WHERE ChatNumber = '" + chat + "'"));
                Assert.Equal("Vera Visitor", Sql("SELECT CustomerDisplayName FROM st_Chats WHERE ChatNumber = '" + chat + "'"));

                visitor.Post("btnClose");
                Assert.Equal("/Chat/frmClientPostChat.aspx", visitor.Path);
                Assert.NotEqual("", Sql("SELECT DateEndedUTC FROM st_Chats WHERE ChatNumber = '" + chat + "'"));
                visitor.Get("/Chat/" + WebUtility.HtmlDecode(Regex.Match(visitor.Html, "href=\"(frmChatTranscript.aspx\\?c=[^\"&]*)\"").Groups[1].Value));
                Assert.Contains("It was due Monday", visitor.Html);

                // Another visitor reads neither the transcript nor the chat.
                using (var stranger = NewVisitor())
                {
                    stranger.Get("/Chat/frmChatTranscript.aspx?c=" + chat);
                    Assert.Contains("cTipTextFailure", stranger.Html);
                    Assert.DoesNotContain("It was due Monday", ClientUpdate(stranger, chat, -1));
                }
            }
        }

        /// <summary>
        /// The agent takes chats in all three of its groups, goes away (the console's keep-alive
        /// brings the away notice) and comes back, then logs out handing its open chat back to the
        /// queue. The administrator, with nothing to hand off, is logged out at once.
        /// </summary>
        [Fact]
        public void AgentSetsAvailabilityGoesAwayComesBackAndLogsOut()
        {
            using (var agent = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                string id = Sql("SELECT UserID FROM st_Users WHERE UserName = 'agent1'");
                SetStatus(agent, "chkchats_1", "on", "chkchats_2", "on", "chkchats_3", "on");
                Assert.Contains("ClosePopup()", agent.Html);
                Assert.Equal("3", Sql("SELECT COUNT(*) FROM st_UsersInGroups WHERE UserID = " + id + " AND IsActiveForChats = 1"));
                Assert.Equal("3", Sql("SELECT COUNT(*) FROM st_UserTimings WHERE UserID = " + id + " AND TimingEndUTC IS NULL AND ActiveForChats = 1"));
                Assert.Contains("AFK [No]", KeepAlive(agent));

                // The header's away link (the page method) turns the agent away in every group and back.
                Thread.Sleep(1100);
                Assert.Contains("AFK [Yes]", agent.PostJson("/Root.aspx/ToggleAFKStatus", "{}"));
                Assert.Equal("3", Sql("SELECT COUNT(*) FROM st_UsersInGroups WHERE UserID = " + id + " AND IsAfk = 1"));
                agent.Get("/UserControls/Popups/frmAutoAFK.aspx");
                agent.Post("btnOK");
                Assert.Contains("ClosePopup()", agent.Html);
                Thread.Sleep(1100);
                Assert.Contains("AFK [No]", agent.PostJson("/Root.aspx/ToggleAFKStatus", "{}"));
                Assert.Equal("0", Sql("SELECT COUNT(*) FROM st_UsersInGroups WHERE UserID = " + id + " AND IsAfk = 1"));

                WithChat("Can you call me back?", (visitor, chat, slot) =>
                {
                    Assert.Equal(id, Sql("SELECT UserID FROM st_Chats WHERE ChatNumber = '" + chat + "'"));
                    agent.Get("/UserControls/Popups/frmLogout.aspx");
                    Assert.Contains("chkHandoffChats_SettingCheck", agent.Html);
                    Thread.Sleep(1100);
                    agent.Post("CompleteLogoutButton", "chkStopChats_SettingCheck", "on", "chkHandoffChats_SettingCheck", "on");
                    Assert.Contains("location.href = \"/Root.aspx\"", agent.Html);
                    Assert.Equal("0", Sql("SELECT COUNT(*) FROM st_UsersInGroups WHERE UserID = " + id + " AND IsActiveForChats = 1"));
                    Assert.Equal("", Sql("SELECT UserID FROM st_Chats WHERE ChatNumber = '" + chat + "'"));
                });
                agent.Get("/Root.aspx");
                Assert.Equal("/Login.aspx", agent.Path);
            }
            using (var admin = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                admin.Get("/UserControls/Popups/frmLogout.aspx");
                Assert.Contains("location.href = \"/Root.aspx\"", admin.Html);
                admin.Get("/Root.aspx");
                Assert.Equal("/Login.aspx", admin.Path);
            }
        }

        /// <summary>
        /// The console's keep-alive names the new chat; in its window the agent sees the visitor
        /// typing, answers (a co-chat note stays among agents), uses the chat's tabs, ends the chat
        /// and closes the window.
        /// </summary>
        [Fact]
        public void AgentIsToldOfTheChatAnswersItAndEndsIt()
        {
            using (var agent = Agent())
                WithChat("Can I change my address?", (visitor, chat, slot) =>
            {
                Assert.Contains("PopupNewChat('" + chat + "')", KeepAlive(agent));
                agent.Get("/Chat/frmAgentChat.aspx?chatNumber=" + chat + "&popup=true");
                int agentSlot = int.Parse(Regex.Match(agent.Html, "hdnChatParticipantSlot\" value=\"(\\d+)\"").Groups[1].Value);
                Assert.Contains("frmConfirmation.aspx?popup=true&type=livechat", agent.Html);

                Call(visitor, "svcLocalChat", "UpdateClientChat", "chatNumber", chat, "participantSlot", slot, "isTyping", true, "typingText", "Also my", "entryCount", 1);
                string update = Call(agent, "svcLocalChat", "UpdateAgentChat", "chatNumber", chat, "participantSlot", agentSlot, "isTyping", false, "entryCount", -1);
                Assert.Contains("Can I change my address?", update);
                Assert.Contains("Is Typing: Also my", update);
                Call(agent, "svcLocalChat", "SubmitAgentEntry", "chatNumber", chat, "msgID", "a1", "text", "Yes, <b>of course</b>", "isCoChat", false, "isHtml", false);
                Call(agent, "svcLocalChat", "SubmitAgentEntry", "chatNumber", chat, "msgID", "a2", "text", "Note for agents", "isCoChat", true, "isHtml", false);
                update = ClientUpdate(visitor, chat, slot);
                Assert.Contains("Yes, &lt;b&gt;of course&lt;/b&gt;", update);
                Assert.DoesNotContain("Note for agents", update);

                agent.Post("ChatDetailsLinkButton");
                Assert.Contains("LoadedDetails=true", agent.Html);
                agent.Post("ChatSearchKBLinkButton");
                Assert.Contains("LoadedSearchKB=true", agent.Html);
                agent.Post("btnAttachTicket", "txtTicketNumber", "000-00000000-0000");
                Assert.Contains("inlineTipTextFailure", agent.Html);

                agent.Post("EndChatIcon");
                Assert.Contains("DisableTypingArea()", agent.Html);
                Assert.NotEqual("", Sql("SELECT DateEndedUTC FROM st_Chats WHERE ChatNumber = '" + chat + "'"));
                Assert.Equal("1", Sql("SELECT MessageCountOut FROM st_Chats WHERE ChatNumber = '" + chat + "'"));
                Assert.Contains("\"IsActive\":false", ClientUpdate(visitor, chat, slot));

                agent.Get("/UserControls/Popups/frmConfirmation.aspx?popup=true&type=livechat");
                agent.Post("btnOK");
                Assert.Contains("GetRadWindow().BrowserWindow.close()", agent.Html);
            });
        }

        /// <summary>The agent transfers the chat to the other support group, with a note; no group is refused.</summary>
        [Fact]
        public void AgentTransfersAChatToAGroup()
        {
            using (var agent = Agent())
                WithChat("Who handles refunds?", (visitor, chat, slot) =>
            {
                agent.Get("/Chat/frmAgentChat.aspx?chatNumber=" + chat + "&popup=true");
                agent.Post("TransferIcon");
                Assert.Contains("ShowTransferRadWindow('true')", agent.Html);
                Assert.Contains("var TransferQS = 'chatnum=" + chat + "&bulk=false&active=True'", agent.Html);

                agent.Get("/UserControls/Popups/frmTransferChat.aspx?chatnum=" + chat + "&bulk=false&active=True&popup=true");
                agent.Post("SaveButton", "ddlTransferToGroup_SettingDropDown", "");
                Assert.Contains("TipTextFailure", agent.Html);
                // The only agent takes the chat in its other group (a group alone finds no agent with room).
                agent.Post("ddlTransferToGroup_SettingDropDown", "ddlTransferToGroup_SettingDropDown", "2");
                agent.Post("SaveButton", "ddlTransferToAgent_SettingDropDown", Sql("SELECT UserID FROM st_Users WHERE UserName = 'agent1'"), "txtTransferNote_SettingText", "Refunds are level 2");
                Assert.Contains("GetRadWindow().BrowserWindow.close();", agent.Html);
                string chatID = Sql("SELECT ChatID FROM st_Chats WHERE ChatNumber = '" + chat + "'");
                Assert.Equal("2", Sql("SELECT GroupID FROM st_Chats WHERE ChatID = " + chatID));
                Assert.Equal("Refunds are level 2", Sql("SELECT CommentText FROM st_ChatComments WHERE ChatID = " + chatID));
            });
        }

        /// <summary>A transfer that fails (the chat is gone by the time it is saved) shows the failure and keeps the pop-up open.</summary>
        [Fact]
        public void AFailedTransferIsShownNotClosed()
        {
            string chat;
            int slot;
            using (var agent = Agent())
            {
                using (var visitor = NewChat("Is anyone there?", out chat, out slot))
                {
                    visitor.Get("/Chat/frmClientChat.aspx?ChatNumber=" + chat + "&ChatParticipantSlot=" + slot);
                    visitor.Post("btnClose");
                }
                agent.Get("/UserControls/Popups/frmTransferChat.aspx?chatnum=" + chat + "&bulk=false&active=False");
                Sql("DELETE FROM st_Chats WHERE ChatNumber = '" + chat + "'");
                agent.Post("SaveButton", "ddlTransferToAgent_SettingDropDown", Sql("SELECT UserID FROM st_Users WHERE UserName = 'agent1'"));
                Assert.Contains("TipTextFailure", agent.Html);
                Assert.DoesNotContain("setTimeout('ClosePopup();", agent.Html);
            }
        }

        /// <summary>The agent pushes a web page; the visitor's window is told to open it as a tab of its pushed page window.</summary>
        [Fact]
        public void AgentPushesAWebPageToTheVisitor()
        {
            using (var agent = Agent())
                WithChat("Where are the returns rules?", (visitor, chat, slot) =>
            {
                agent.Get("/Chat/frmChatPreview.aspx?chatNumber=" + chat);
                Assert.Contains("PushWebPage();", agent.Html);
                agent.Get("/UserControls/Popups/frmPushWebPage.aspx?chatNumber=" + chat + "&sendFrom=CHAT&pushedIds=" + chat);
                agent.Post("btnSend", "txtUrl_SettingText", "");
                Assert.Contains("TipTextFailure", agent.Html);
                agent.Post("btnSend", "txtUrl_SettingText", "example.com/returns");
                Assert.Contains("ClosePopup();", agent.Html);

                string update = ClientUpdate(visitor, chat, slot);
                Assert.Contains("http://example.com/returns", update);
                string pushed = Regex.Match(update, "\"PushedPageUrl\":\"([^\"]+)\"").Groups[1].Value;
                Assert.Equal("/Chat/frmPushedWebPage.aspx?chatNumber=" + chat, pushed);
                visitor.Get(pushed);
                Assert.Contains("AddTab(\"http://example.com/returns\"", visitor.Html);
                visitor.Post("btnClose");
                Assert.Contains("window.close();", visitor.Html);
            });
        }

        /// <summary>
        /// The agent's tree node lists the chat, the advanced search finds it by number, the preview
        /// shows it, and the list's Transfer moves the checked chats together.
        /// </summary>
        [Fact]
        public void AgentsListSearchPreviewAndTransferChats()
        {
            using (var agent = Agent())
                WithChat("Is the shop open on Sunday?", (visitor, chat, slot) =>
            {
                string id = Sql("SELECT UserID FROM st_Users WHERE UserName = 'agent1'");
                agent.Get("/Chat/frmChats.aspx?mode=0&source=m&UserID=" + id + "&IsActive=1");
                Assert.Contains("frmChatPreview.aspx?chatNumber=" + chat, agent.Html);
                agent.Get("/Chat/frmChats.aspx?mode=0&source=m&IsActive=0");
                Assert.DoesNotContain(chat, agent.Html);

                agent.Get("/Chat/frmChatSearch.aspx?pagesrc=frmGlobalChatSearch&source=m");
                agent.Post("SearchIcon", "txtChatNumber_SettingText", chat);
                Assert.Equal("/Chat/frmChats.aspx", agent.Path);
                Assert.Contains("PopupNewChat(&#39;" + chat + "&#39;)", agent.Html);

                agent.Get("/Chat/frmChatPreview.aspx?chatNumber=" + chat);
                Assert.Contains(chat, agent.Html);
                Assert.Matches("<title>\\s*Chat Preview", agent.Html);

                agent.Get("/Chat/frmChats.aspx?lastview=1");
                string box = Regex.Match(agent.Html, "name=\"([^\"]*CB64_[^\"]*)\"").Groups[1].Value;
                agent.Post("btnTransfer", box, "on");
                Assert.Contains("frmTransferChat.aspx?bulk=true&active=True", agent.Html);
                agent.Get("/UserControls/Popups/frmTransferChat.aspx?bulk=true&active=True");
                agent.Post("ddlTransferToGroup_SettingDropDown", "ddlTransferToGroup_SettingDropDown", "2");
                agent.Post("SaveButton", "ddlTransferToAgent_SettingDropDown", id);
                Assert.Equal("2", Sql("SELECT GroupID FROM st_Chats WHERE ChatNumber = '" + chat + "'"));
            });
        }

        /// <summary>
        /// The agent sends the administrator an instant message, which opens a channel; both talk in
        /// it, it is listed and its transcript kept; Get Assistance of a chat asks for the same kind
        /// of invitation about the chat.
        /// </summary>
        [Fact]
        public void AgentsTalkInAChannelAndReadItsTranscript()
        {
            using (var agent = Agent())
            using (var admin = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                // Each agent's console checks in with STM.ashx, which keeps the agents present.
                agent.Get("/STM.ashx?firstrun=true");
                admin.Get("/STM.ashx?firstrun=true");

                agent.Get("/Modals/frmInviteAgentChat.aspx?mode=private");
                string adminID = Sql("SELECT UserID FROM st_Users WHERE UserName = 'admin'");
                agent.Post("btnSend", "txtMessage_SettingText", "Can you check a refund?");
                Assert.Contains("TipTextFailure", agent.Html);
                agent.Post("btnSend", "ddAgent_SettingDropDown", adminID, "txtMessage_SettingText", "Can you check a refund?");
                string channel = Regex.Match(agent.Html, "frmChatChannel.aspx\\?channelId=(\\d+)").Groups[1].Value;
                Assert.NotEqual("", channel);

                agent.Get("/Chat/Channel/frmChatChannel.aspx?channelId=" + channel);
                Assert.Contains("AgentChatChannelID = " + channel, agent.Html);
                admin.Get("/Chat/Channel/frmChatChannel.aspx?channelId=" + channel);
                Call(admin, "svcAgentChat", "SubmitChannelMessage", "channelId", int.Parse(channel), "text", "Looking at it now");
                string update = Call(agent, "svcAgentChat", "UpdateChannel", "channelId", int.Parse(channel), "lastMessageId", -1);
                Assert.Contains("Can you check a refund?", update);
                Assert.Contains("Looking at it now", update);
                Assert.Contains("\"IsActive\":true", update);

                agent.Get("/Chat/Channel/frmChatChannels.aspx?mode=adhocactive");
                Assert.Contains("frmChatChannel.aspx?channelId=" + channel, WebUtility.HtmlDecode(agent.Html));
                agent.Get("/Chat/Channel/frmChatChannelPreview.aspx?channelId=" + channel);
                Assert.Contains("AgentChatChannelID = " + channel, agent.Html);
                agent.Get("/Chat/Channel/frmChatChannelTranscript.aspx?chatchannelid=" + channel);
                Assert.Contains("Looking at it now", agent.Html);

                // The instant message ends when the last of its agents leaves it.
                admin.Post("btnLeave");
                Assert.Contains("window.close();", admin.Html);
                agent.Get("/Chat/Channel/frmChatChannel.aspx?channelId=" + channel);
                agent.Post("btnLeave");
                Assert.NotEqual("", Sql("SELECT DateInactiveUTC FROM st_ChatChannels WHERE ChatChannelID = " + channel));

                WithChat("Can someone help my agent?", (visitor, chat, slot) =>
                {
                    agent.Get("/Chat/frmAgentChat.aspx?chatNumber=" + chat + "&popup=true");
                    agent.Post("btnGetAssistance");
                    Assert.Contains("Modals/frmInviteAgentChat.aspx?mode=chatrelated&relatedChat=" + chat, agent.Html);
                });
            }
        }

        /// <summary>
        /// The lists of ended channels: the agent's inactive instant messages list the one that
        /// ended and Delete moves it to the deleted ones, where the administrator purges it; a chat
        /// room deleted in the settings is listed among the deleted rooms and purged.
        /// </summary>
        [Fact]
        public void EndedChannelsAreListedDeletedAndPurged()
        {
            using (var agent = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            using (var admin = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                agent.Get("/STM.ashx?firstrun=true");
                admin.Get("/STM.ashx?firstrun=true");
                agent.Get("/Modals/frmInviteAgentChat.aspx?mode=private");
                agent.Post("btnSend", "ddAgent_SettingDropDown", Sql("SELECT UserID FROM st_Users WHERE UserName = 'admin'"), "txtMessage_SettingText", "Done with the refund");
                string channel = Regex.Match(agent.Html, "frmChatChannel.aspx\\?channelId=(\\d+)").Groups[1].Value;
                agent.Get("/Chat/Channel/frmChatChannel.aspx?channelId=" + channel);
                agent.Post("btnLeave");
                ListAndPost(agent, "adhocinactive", channel, "btnDelete");
                Assert.NotEqual("", Sql("SELECT DateDeletedUTC FROM st_ChatChannels WHERE ChatChannelID = " + channel));
                ListAndPost(admin, "deletedims&isGlobal=true", channel, "btnPurge");
                Assert.Equal("0", Sql("SELECT COUNT(*) FROM st_ChatChannels WHERE ChatChannelID = " + channel));

                admin.Get("/Settings/frmChatChannelSettings.aspx");
                admin.Post("btnAddPermission", "txtChatChannel_SettingText", "Old room");
                admin.Post("btnSave", "ddAccess_SettingDropDown", "Allow");
                admin.Post("btnSave");
                string room = Sql("SELECT ChatChannelID FROM st_ChatChannels WHERE ChatChannelName = 'Old room'");
                admin.Get("/Settings/frmChatChannelsSettings.aspx");
                admin.Post("btnDelete", Box(admin, room), "on");
                ListAndPost(admin, "deletedpersistent&isGlobal=true", room, "btnPurge");
                Assert.Equal("0", Sql("SELECT COUNT(*) FROM st_ChatChannels WHERE ChatChannelID = " + room));
            }
        }

        /// <summary>
        /// A chat room the administrator keeps from agent1 opens read-only for agent1 signed in
        /// afresh, with no console checking in.
        /// </summary>
        [Fact]
        public void AnAgentWithoutAccessSeesARoomReadOnly()
        {
            using (var admin = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                string agentID = Sql("SELECT UserID FROM st_Users WHERE UserName = 'agent1'");
                admin.Get("/Settings/frmChatChannelSettings.aspx");
                admin.Post("btnAddPermission", "txtChatChannel_SettingText", "Managers room");
                admin.Post("btnSave", "ddAccess_SettingDropDown", "Allow");
                admin.Post("btnAddPermission");
                admin.Post("ddCriteria_SettingDropDown", "ddCriteria_SettingDropDown", "ByAgent");
                admin.Post("btnSave", "ddCriteria_SettingDropDown", "ByAgent", "ddAgents_SettingDropDown", agentID, "ddAccess_SettingDropDown", "Deny");
                admin.Post("btnSave");
            }
            string room = Sql("SELECT ChatChannelID FROM st_ChatChannels WHERE ChatChannelName = 'Managers room'");
            Assert.NotEqual("", room);

            // Signing out takes agent1 off the list of agents present.
            using (var agent = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                agent.Get("/UserControls/Popups/frmLogout.aspx");
                if (agent.Html.Contains("CompleteLogoutButton"))
                    agent.Post("CompleteLogoutButton");
            }
            using (var agent = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                agent.Get("/Chat/Channel/frmChatChannel.aspx?channelId=" + room);
                Assert.Contains("You do not have permission to take part in this chat room.", agent.Html);
            }
        }

        /// <summary>The preview of a chat number that matches no chat, or of none, opens with its panes empty.</summary>
        [Fact]
        public void ThePreviewOfAMissingChatOpens()
        {
            using (var agent = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                foreach (string query in new[] { "?chatNumber=000-00000000-0000", "" })
                {
                    agent.Get("/Chat/frmChatPreview.aspx" + query);
                    Assert.Equal("/Chat/frmChatPreview.aspx", agent.Path);
                    Assert.Matches("<title>\\s*Chat Preview", agent.Html);
                }
            }
        }

        /// <summary>The channel list of the given mode lists the channel; the button is pressed with its row ticked.</summary>
        private static void ListAndPost(Browser browser, string mode, string channel, string button)
        {
            browser.Get("/Chat/Channel/frmChatChannels.aspx?mode=" + mode);
            string box = Box(browser, channel);
            Assert.NotEqual("", box);
            browser.Post(button, box, "on");
            Assert.Equal("", Box(browser, channel));
        }

        /// <summary>The name of the grid's box of the row of the given id (the id in base 64), or "".</summary>
        private static string Box(Browser browser, string id)
        {
            string b64 = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(id)).Replace('=', '-').Replace('+', '.').Replace('/', '~');
            return Regex.Match(browser.Html, "name=\"([^\"]*_CB64_" + Regex.Escape(b64) + ")\"").Groups[1].Value;
        }

        /// <summary>agent1 signed in and taking chats in both support groups.</summary>
        private Browser Agent()
        {
            var agent = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword);
            SetStatus(agent, "chkchats_1", "on", "chkchats_2", "on");
            return agent;
        }

        /// <summary>
        /// The agent's status pop-up. st_UserTimings keys a status by the second it started, so a
        /// change comes a second after the one before it.
        /// </summary>
        private static void SetStatus(Browser agent, params string[] boxes)
        {
            Thread.Sleep(1100);
            agent.Get("/UserControls/Popups/frmAgentStatus.aspx");
            agent.Post("btnOK", boxes);
        }

        /// <summary>A visitor in a browser that names itself, as browsers do.</summary>
        private Browser NewVisitor()
        {
            var visitor = new Browser(site.Server.Root);
            visitor.Headers.UserAgent.ParseAdd("Mozilla/5.0 (X11; Linux x86_64; rv:128.0) Gecko/20100101 Firefox/128.0");
            return visitor;
        }

        /// <summary>
        /// Runs a test with a visitor's new chat, which the visitor ends afterwards: the agent takes
        /// one chat at a time (its default MaxChats).
        /// </summary>
        private void WithChat(string question, Action<Browser, string, int> test)
        {
            string chat;
            int slot;
            using (var visitor = NewChat(question, out chat, out slot))
            {
                try
                {
                    test(visitor, chat, slot);
                }
                finally
                {
                    visitor.Get("/Chat/frmClientChat.aspx?ChatNumber=" + chat + "&ChatParticipantSlot=" + slot);
                    visitor.Post("btnClose");
                }
            }
        }

        /// <summary>A visitor's chat with the support department, asked for on the pre-chat form.</summary>
        private Browser NewChat(string question, out string chat, out int slot)
        {
            var visitor = NewVisitor();
            visitor.Get("/Chat/frmClientPreChat.aspx?config=0");
            visitor.Post("DepartmentList", "DepartmentList", "1");
            visitor.Post("DepartmentNextIcon", "DepartmentList", "1");
            visitor.Post("QuestionNextIcon", "txtQuestion", question, Field(visitor, "field1"), "Vera Visitor", Field(visitor, "field2"), "vera@example.com");
            chat = ChatNumber(visitor);
            slot = int.Parse(Regex.Match(visitor.Html, "StartClientChat\\('[^']*', (\\d+)").Groups[1].Value);
            return visitor;
        }

        private static string ChatNumber(Browser visitor)
        {
            return Regex.Match(visitor.Html, "StartClientChat\\('([^']*)'").Groups[1].Value;
        }

        /// <summary>The name of the pre-chat form's input for a custom field ("field1...").</summary>
        private static string Field(Browser visitor, string prefix)
        {
            return Regex.Match(visitor.Html, "name=\"(" + prefix + "\\w*)\"").Groups[1].Value;
        }

        private static string ClientUpdate(Browser visitor, string chat, int slot)
        {
            return Call(visitor, "svcLocalChat", "UpdateClientChat", "chatNumber", chat, "participantSlot", slot, "isTyping", false, "typingText", "", "entryCount", -1);
        }

        private static string KeepAlive(Browser agent)
        {
            return Regex.Unescape(agent.PostJson("/Services/svcLocal.asmx/KeepAlive", "{\"LastUpdateTime\":\"\\/Date(0)\\/\"}"));
        }

        /// <summary>A web method of a script service, called as the page's script calls it; the answer unescaped.</summary>
        private static string Call(Browser browser, string service, string method, params object[] nameValues)
        {
            string json = "{" + string.Join(",", Enumerable.Range(0, nameValues.Length / 2).Select(i =>
            {
                object value = nameValues[2 * i + 1];
                string text = value is string ? "\"" + ((string)value).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""
                    : value is bool ? ((bool)value ? "true" : "false") : value.ToString();
                return "\"" + nameValues[2 * i] + "\":" + text;
            })) + "}";
            return Regex.Unescape(browser.PostJson("/Services/" + service + ".asmx/" + method, json));
        }

        private string Sql(string query)
        {
            return Convert.ToString(site.Server.Scalar(query));
        }
    }
}
