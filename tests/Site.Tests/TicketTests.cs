using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests
{
    /// <summary>
    /// Agents work tickets: the list and its preview, the advanced search, the ticket page with its
    /// tabs, replies, new tickets, notes, transfers, status changes and deletion, attachments and raw
    /// sources, printing, and linked items. Tickets are made as the agent makes them, on the new
    /// ticket page the tree's New Ticket node opens.
    /// </summary>
    [Collection("Site")]
    public class TicketTests
    {
        private const int SupportLevel1 = 1, SupportLevel2 = 2, SalesLevel1 = 3;
        private readonly SiteFixture site;

        public TicketTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// The list an agent lands on shows their open tickets, the tree's Waiting node their waiting
        /// ones, a brand the ticket is not in none of them; a row's preview shows the ticket.
        /// </summary>
        [Fact]
        public void TheListFollowsTheTreeAndPreviewsATicket()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                string open = Unique("Open"), waiting = Unique("Waiting");
                int openId = NewTicket(browser, open, "Send and Mark as Open");
                NewTicket(browser, waiting, "Send");

                browser.Get("/Root.aspx");
                string landing = Decode(Regex.Match(browser.Html, "<iframe src=\"([^\"]*frmTickets\\.aspx[^\"]*)\"").Groups[1].Value);
                string waitingNode = Decode(Regex.Match(browser.Html, "UpdateFrame\\(&#39;([^&]*frmTickets\\.aspx[^']*?IsOpen=1&amp;IsActive=0[^']*?)&#39;\\)").Groups[1].Value);
                browser.Get(waitingNode);
                Assert.Contains(waiting, browser.Html);
                Assert.DoesNotContain(open, browser.Html);

                browser.Get(landing);
                Assert.Contains(open, browser.Html);
                Assert.DoesNotContain(waiting, browser.Html);
                string preview = Regex.Match(browser.Html, "NavPreviewPane\\(&#39;([^&]*ticketid=" + openId + ")&#39;\\)").Groups[1].Value;
                browser.Get("/Tickets/frmTickets.aspx?mode=0&UserID=" + Agent() + "&BrandID=999");
                Assert.DoesNotContain(open, browser.Html);

                browser.Get(preview);
                Assert.Contains(open, browser.Html);
                Assert.Contains((string)site.Server.Scalar("SELECT TicketNumber FROM st_Tickets WHERE TicketID = " + openId), browser.Html);
            }
        }

        /// <summary>The advanced search finds a ticket by a custom field's value, and not by another.</summary>
        [Fact]
        public void TheAdvancedSearchFindsTicketsByCustomFields()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                string subject = Unique("Search"), name = Unique("Name");
                int id = NewTicket(browser, subject, "Send and Mark as Open");
                browser.Get("/Tickets/frmTicket.aspx?ticketid=" + id + "&popup=true");
                browser.Post("TicketCustomDataLinkButton");
                browser.Post("TicketCustomFields1$SaveIcon", "TicketCustomFields1$fieldcontrol1ctrl", name);
                Assert.Equal(name, site.Server.Scalar("SELECT DataContent FROM st_CustomDataFieldsInTickets WHERE TicketID = " + id + " AND CustomFieldID = 1"));

                browser.Get("/Tickets/frmTicketSearch.aspx?pagesrc=frmGlobalTicketSearch&source=m");
                browser.Post("SearchIcon", "fieldcontrol1ctrl", name.Substring(0, name.Length - 2));
                Assert.Equal("/Tickets/frmTickets.aspx", browser.Path);
                Assert.Contains(subject, browser.Html);

                browser.Get("/Tickets/frmTicketSearch.aspx?pagesrc=frmGlobalTicketSearch&source=m");
                browser.Post("SearchIcon", "fieldcontrol1ctrl", Unique("Other"));
                Assert.DoesNotContain(subject, browser.Html);
            }
        }

        /// <summary>
        /// The ticket page shows the conversation; its tabs show their panes, which load the details and
        /// the custom fields when asked; a link with showreply=true opens it ready to reply.
        /// </summary>
        [Fact]
        public void TheTicketShowsItsConversationAndTabs()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                string subject = Unique("Read");
                int id = NewTicket(browser, subject, "Send and Mark as Open", "The body of " + subject);
                browser.Get("/Tickets/frmTicket.aspx?ticketid=" + id + "&popup=true");
                Assert.Contains("The body of " + subject, browser.Html);
                Assert.DoesNotContain("Send and Mark as", browser.Html);

                PostLink(browser, "Details");
                Assert.DoesNotMatch("id=\"\\w*_PVDetails\" style=\"display:none", browser.Html);
                browser.Post("TicketDetailsLinkButton");
                Assert.Contains("LoadedDetails=true", browser.Html);
                Assert.Contains("Started By", browser.Html);
                browser.Post("TicketCustomDataLinkButton");
                Assert.Contains("fieldcontrol1ctrl", browser.Html);

                browser.Get("/Tickets/frmTicket.aspx?ticketid=" + id + "&showreply=true");
                Assert.Contains("Send and Mark as", browser.Html);
            }
        }

        /// <summary>
        /// Reply All (clicked as a browser's script posts it) shows the compose pane, which answers the
        /// customer and the copied address of the customer's message; a canned reply chosen (double click)
        /// in its pop-up is pasted and counted; "Send and Mark as Closed" writes the reply to the outgoing
        /// spool and closes the ticket.
        /// </summary>
        [Fact]
        public void RepliesGoToTheOutgoingSpool()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                string subject = Unique("Reply"), copied = Unique("boss") + "@example.com";
                int id = NewTicket(browser, subject, "Send and Mark as Open", "Mail from the customer", incoming: true);
                // As a mail that came in with a copy to another address.
                site.Server.Scalar("UPDATE st_TicketMessages SET CcAddresses = '" + copied + "' WHERE TicketID = " + id);
                site.Server.Scalar("INSERT INTO st_CannedReplies (CannedCategoryID, DepartmentID, UserID, Subject, DateCreatedUTC, DateModifiedUTC, Body, IsDeleted, IsDraft, IsFlaggedForReview, IsForTickets, IsForChats) " +
                    "VALUES (0, 0, 0, '" + subject + "', UTC_TIMESTAMP(), UTC_TIMESTAMP(), 'Canned " + subject + "', 0, 0, 0, 1, 0)");
                int reply = Convert.ToInt32(site.Server.Scalar("SELECT CannedReplyID FROM st_CannedReplies WHERE Subject = '" + subject + "'"));

                browser.Get("/Tickets/frmTicket.aspx?ticketid=" + id + "&popup=true");
                browser.Scripted = true;
                browser.Post("ReplyAllIcon");
                Assert.Matches("id=\"\\w*_PVCompose\"(?![^>]*display:\\s*none)", browser.Html);
                Assert.Contains(copied, browser.Html);
                string replyPage = browser.Url.ToString();

                browser.Get("/UserControls/Popups/frmInsertResponse.aspx?uid=x&did=1&type=ticket");
                Assert.Contains("location.href=&#39;/UserControls/Popups/frmInsertResponse.aspx?ResponseId=" + reply, browser.Html);
                browser.Get("/UserControls/Popups/frmInsertResponse.aspx?ResponseId=" + reply);
                Assert.Contains("DoPaste('Canned " + subject + "','" + reply + "')", browser.Html);

                browser.Get(replyPage);
                browser.Post("ReplyAllIcon");
                PostLink(browser, "Send and Mark as Closed", Body(browser), "Canned " + subject, "CannedRepliesUsed", "," + reply);
                Assert.Contains("window.close();", browser.Html);

                Assert.Equal(3, Convert.ToInt32(site.Server.Scalar("SELECT TicketStatusID FROM st_Tickets WHERE TicketID = " + id)));
                long message = Convert.ToInt64(site.Server.Scalar("SELECT MAX(TicketMessageID) FROM st_TicketMessages WHERE TicketID = " + id));
                Assert.Equal(copied, site.Server.Scalar("SELECT CcAddresses FROM st_TicketMessages WHERE TicketMessageID = " + message));
                Assert.Contains("Canned " + subject, (string)site.Server.Scalar("SELECT BodyHtml FROM st_TicketMessages WHERE TicketMessageID = " + message));
                Assert.Equal(1L, Convert.ToInt64(site.Server.Scalar("SELECT COUNT(*) FROM st_CannedReplyEventLogs WHERE CannedReplyID = " + reply)));
                Assert.True(Spooled(message), "The reply is not in the outgoing spool.");
            }
        }

        /// <summary>
        /// The tree's New Ticket node opens the new ticket page; it asks for a group and a recipient,
        /// then makes the ticket, assigns it and spools the message.
        /// </summary>
        [Fact]
        public void TheNewTicketNodeMakesAnOutgoingTicket()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                Assert.Contains("OpenNewMessage(&#39;/Tickets/frmTicket.aspx?popup=true&amp;reply=true&#39;", browser.Html);
                string subject = Unique("New"), to = Unique("customer") + "@example.com";
                browser.Get("/Tickets/frmTicket.aspx?popup=true&reply=true");
                PostLink(browser, "Send", "EmailAddress", to, "txtSubject", subject, Body(browser), "Hello");
                Assert.Contains("TipTextFailure", browser.Html);
                browser.Post("TransferToList", "TransferToList", SupportLevel1.ToString());
                PostLink(browser, "Send", "EmailAddress", "", "txtSubject", subject, "TransferToAgentList", Agent().ToString(), Body(browser), "Hello");
                Assert.Matches("TipTextFailure\"><img[^>]*> No Recipients<", browser.Html);
                Assert.Null(site.Server.Scalar("SELECT TicketID FROM st_Tickets WHERE Subject = '" + subject + "'"));

                PostLink(browser, "Send", "EmailAddress", to, "txtSubject", subject, "TransferToAgentList", Agent().ToString(), Body(browser), "Hello");
                Assert.Contains("window.close();", browser.Html);
                Assert.Equal(Agent(), Convert.ToInt32(site.Server.Scalar("SELECT UserID FROM st_Tickets WHERE Subject = '" + subject + "' AND CustomerEmailAddress = '" + to + "' AND TicketStatusID = 2")));
                Assert.True(Spooled(Convert.ToInt64(site.Server.Scalar("SELECT M.TicketMessageID FROM st_TicketMessages M JOIN st_Tickets T ON T.TicketID = M.TicketID WHERE T.Subject = '" + subject + "'"))));
            }
        }

        /// <summary>
        /// A mailed message's text shows on the ticket as text, its markup too; text the web forms
        /// stored encoded shows as typed.
        /// </summary>
        [Fact]
        public void MessageTextShowsAsText()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                string subject = Unique("Markup");
                int id = NewTicket(browser, subject, "Send and Mark as Open", incoming: true);
                site.Server.Scalar("UPDATE st_TicketMessages SET BodyText = 'Mailed <b>" + subject + "</b> & co', BodyHtml = '' WHERE TicketID = " + id);
                browser.Get("/Tickets/frmTicket.aspx?ticketid=" + id + "&popup=true");
                Assert.Contains("class='bodytext'>Mailed &lt;b&gt;" + subject + "&lt;/b&gt; &amp; co<", browser.Html);

                site.Server.Scalar("UPDATE st_TicketMessages SET BodyText = 'Typed Tom &amp; Jerry " + subject + "' WHERE TicketID = " + id);
                browser.Get("/Tickets/frmTicket.aspx?ticketid=" + id + "&popup=true");
                Assert.Contains("class='bodytext'>Typed Tom &amp; Jerry " + subject + "<", browser.Html);
            }
        }

        /// <summary>Notes are added to a ticket and edited in their pop-up, and show on the ticket.</summary>
        [Fact]
        public void NotesAreAddedAndEdited()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                string subject = Unique("Notes");
                int id = NewTicket(browser, subject, "Send and Mark as Open");
                browser.Get("/Tickets/frmTicket.aspx?ticketid=" + id + "&popup=true");
                browser.Get("/UserControls/Popups/frmComment.aspx?" + NoteQuery(browser));
                browser.Post("SaveIcon", "txtNote_SettingText", "First " + subject);
                Assert.Contains("ClosePopup();", browser.Html);
                object comment = site.Server.Scalar("SELECT TicketCommentID FROM st_TicketComments WHERE TicketID = " + id);
                browser.Get("/UserControls/Popups/frmComment.aspx?commentType=ticket&ticketID=" + id + "&commentId=" + comment);
                Assert.Contains("First " + subject, browser.Html);
                browser.Post("SaveIcon", "txtNote_SettingText", "Edited " + subject, "ddlCommentType_SettingDropDown", "2");
                Assert.Equal("Edited " + subject, site.Server.Scalar("SELECT CommentText FROM st_TicketComments WHERE TicketCommentID = " + comment));
                browser.Get("/Tickets/frmTicket.aspx?ticketid=" + id + "&popup=true");
                Assert.Contains("Edited " + subject, browser.Html);
            }
        }

        /// <summary>A note added for a new ticket known only by its unique id joins that ticket's notes, not no ticket.</summary>
        [Fact]
        public void ANoteForANewTicketByItsUniqueIdJoinsItsNotes()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                string note = Unique("Unsaved");
                browser.Get("/Tickets/frmTicket.aspx?popup=true&reply=true");
                string uniqueId = Regex.Match(NoteQuery(browser), "sessionId=(\\w+)").Groups[1].Value;
                browser.Get("/UserControls/Popups/frmComment.aspx?commentType=ticket&TicketUniqueID=" + uniqueId);
                browser.Post("SaveIcon", "txtNote_SettingText", note);
                Assert.Null(site.Server.Scalar("SELECT TicketID FROM st_TicketComments WHERE CommentText = '" + note + "'"));
                browser.Get("/UserControls/Popups/frmComment.aspx?commentType=session&sessionId=" + uniqueId + "&commentIndex=0");
                Assert.Contains(note, browser.Html);
            }
        }

        /// <summary>After Defaults, a column moved in the column setup moves within the default order, not the order before.</summary>
        [Fact]
        public void TheColumnSetupMovesWithinTheDefaultOrder()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                Func<string[]> columns = () => Regex.Matches(browser.Html, "HyperGrid1_moveup,(\\w+)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
                browser.Get("/UserControls/Popups/frmGridSetup.aspx?type=tickets");
                browser.Post("lnkRefreshGrid", "__EVENTARGUMENT", "ctl00_MPH_HyperGrid1_moveup," + columns()[1]);
                browser.Post("btnDefaults");
                string[] defaults = columns();
                browser.Post("lnkRefreshGrid", "__EVENTARGUMENT", "ctl00_MPH_HyperGrid1_moveup," + defaults[2]);
                Assert.Equal(new[] { defaults[0], defaults[2], defaults[1] }, columns().Take(3));
            }
        }

        /// <summary>
        /// A ticket is transferred to another group with a note (not without a group); several checked
        /// in the list are transferred at once through the same pop-up.
        /// </summary>
        [Fact]
        public void TicketsAreTransferredAloneOrSeveralFromTheList()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                int one = NewTicket(browser, Unique("One"), "Send and Mark as Open");
                int two = NewTicket(browser, Unique("Two"), "Send and Mark as Open");
                int three = NewTicket(browser, Unique("Three"), "Send and Mark as Open");

                browser.Get("/UserControls/Popups/frmTransferTicket.aspx?ticketnum=" + Number(one) + "&frompage=mytickets");
                browser.Post("ddlTransferToGroup_SettingDropDown", "ddlTransferToGroup_SettingDropDown", "");
                browser.Post("SaveButton");
                Assert.Contains("TipTextFailure", browser.Html);
                browser.Post("ddlTransferToGroup_SettingDropDown", "ddlTransferToGroup_SettingDropDown", SupportLevel2.ToString());
                browser.Post("SaveButton", "ddlTransferToAgent_SettingDropDown", Agent().ToString(), "txtTransferNote_SettingText", "Moved " + one);
                Assert.Contains("ClosePopup();", browser.Html);
                Assert.Equal(SupportLevel2, Convert.ToInt32(site.Server.Scalar("SELECT GroupID FROM st_Tickets WHERE TicketID = " + one)));
                Assert.Equal("Moved " + one, site.Server.Scalar("SELECT CommentText FROM st_TicketComments WHERE TicketID = " + one + " AND CommentTypeID = 3"));

                browser.Get("/Tickets/frmTickets.aspx?mode=0&UserID=" + Agent() + "&IsOpen=1&IsActive=1");
                browser.Post("btnTransfer");
                Assert.Contains("TipTextFailure", browser.Html);
                browser.Post("btnTransfer", CheckBox(two), "on", CheckBox(three), "on");
                Assert.Contains("frmTransferTicket.aspx?bulk=true", browser.Html);
                browser.Get("/UserControls/Popups/frmTransferTicket.aspx?bulk=true");
                browser.Post("ddlTransferToGroup_SettingDropDown", "ddlTransferToGroup_SettingDropDown", SalesLevel1.ToString());
                browser.Post("SaveButton", "ddlTransferToAgent_SettingDropDown", Agent().ToString());
                Assert.Equal(2L, Convert.ToInt64(site.Server.Scalar("SELECT COUNT(*) FROM st_Tickets WHERE GroupID = " + SalesLevel1 + " AND TicketID IN (" + two + ", " + three + ")")));
            }
        }

        /// <summary>
        /// A ticket in the queue is taken; its status, priority and pin are set from the ticket's menus;
        /// it is deleted (and shown in the deleted list), undeleted, marked as spam (the tree's Spam
        /// node shows it) and purged.
        /// </summary>
        [Fact]
        public void StatusOwnershipDeletionSpamAndPurge()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                string subject = Unique("Status");
                int id = NewTicket(browser, subject, "Send and Mark as Open", agent: "");
                Assert.Equal(1, Owner(id));
                browser.Get("/Tickets/frmTicket.aspx?ticketid=" + id + "&popup=true");
                browser.Post("TakeOwnershipIcon");
                Assert.Equal(Agent(), Owner(id));
                PostLink(browser, "Mark as Waiting For Customer");
                PostLink(browser, "Ticket Pin Ticket");
                browser.Post("ReplyIcon");
                PostLink(browser, "Mark as High");
                Assert.Equal("2 1 3", site.Server.Scalar("SELECT CONCAT(TicketStatusID, ' ', IsPinnedToAgent + 0, ' ', TicketPriorityID) FROM st_Tickets WHERE TicketID = " + id));

                browser.Get("/Tickets/frmTicket.aspx?ticketid=" + id + "&popup=true");
                Assert.Contains("DeleteFunc('" + id + "')", browser.Html);
                Confirm(browser, "ticketdelete", id);
                Assert.Equal("1 0 3", Flags(id));
                browser.Get("/Tickets/frmTickets.aspx?mode=0&source=m&IsDeleted=True");
                Assert.Contains(subject, browser.Html);
                browser.Get("/Tickets/frmTicket.aspx?ticketid=" + id + "&popup=true");
                browser.Post("UndeleteIcon");
                Assert.Equal("0 0 1", Flags(id));

                Confirm(browser, "ticketspam", id);
                Assert.Equal("1 1 3", Flags(id));
                browser.Get("/Root.aspx");
                browser.Get(Decode(Regex.Match(browser.Html, "UpdateFrame\\(&#39;([^&]*frmTickets\\.aspx[^']*?IsSpam=True[^']*?)&#39;\\)").Groups[1].Value));
                Assert.Contains(subject, browser.Html);
                Confirm(browser, "ticketpurge", id);
                Assert.Null(site.Server.Scalar("SELECT TicketID FROM st_Tickets WHERE TicketID = " + id));
            }
        }

        /// <summary>
        /// A file uploaded with a reply (the Upload button clicked as a browser's script posts it), and one
        /// chosen and sent with Send alone, open from the conversation for the agent (not for a visitor),
        /// and no send logs an error; the raw source of a received mail opens from its message.
        /// </summary>
        [Fact]
        public void AttachmentsAndRawSourcesOpen()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                string subject = Unique("Files");
                int id = NewTicket(browser, subject, "Send and Mark as Open", incoming: true);
                browser.Get("/Tickets/frmTicket.aspx?ticketid=" + id + "&popup=true");
                browser.Scripted = true;
                browser.Post("ReplyIcon");
                browser.PostFile("UploadButton", "FileUpload1", "notes.txt", "Attached " + subject);
                Assert.Contains("notes.txt", browser.Html);
                var send = Regex.Match(browser.Html, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;([^&]*)&#39;\\)\">Send</a>");
                browser.PostFile(send.Groups[1].Value, "FileUpload1", "more.txt", "More", "__EVENTARGUMENT", send.Groups[2].Value, Body(browser), "See the files");
                Assert.Contains("window.close();", browser.Html);
                Assert.DoesNotContain("Failed to upload attachment", site.Server.Log);

                // As the mail import keeps a received mail's source (a file in App_Data/RawContent).
                string raw = Guid.NewGuid().ToString("N") + ".eml";
                Directory.CreateDirectory(Path.Combine(site.Server.SiteFolder, "App_Data", "RawContent"));
                File.WriteAllText(Path.Combine(site.Server.SiteFolder, "App_Data", "RawContent", raw), "Subject: " + subject + "\r\n\r\nRaw body");
                site.Server.Scalar("INSERT INTO st_Files (FileNameOriginal, FileNameOnDisk, Length, CRC) VALUES ('" + raw + "', 'RawContent\\\\" + raw + "', 20, 0)");
                site.Server.Scalar("UPDATE st_TicketMessages SET FileIDRawContent = (SELECT FileID FROM st_Files WHERE FileNameOriginal = '" + raw + "') WHERE TicketID = " + id + " AND MessageDirection IS NULL");

                browser.Get("/Tickets/frmTicket.aspx?ticketid=" + id + "&popup=true");
                Assert.Contains(">more.txt<", browser.Html);
                string attachment = Regex.Match(browser.Html, "href='(/Tickets/frmAttachment\\.aspx\\?attid=\\d+)'>notes.txt<").Groups[1].Value;
                string source = Regex.Match(browser.Html, "GenericPopup\\('(/RawContentHandler\\.ashx\\?[^']*type=raw)'").Groups[1].Value;
                browser.Get(attachment);
                Assert.Equal("Attached " + subject, browser.Html);
                browser.Get(source);
                Assert.Contains("Raw body", browser.Html);
                using (var visitor = new Browser(site.Server.Root))
                {
                    visitor.Get(attachment);
                    Assert.DoesNotContain(subject, visitor.Html);
                    Assert.Throws<InvalidOperationException>(() => visitor.Get(source));
                }
            }
        }

        /// <summary>The print page shows the ticket's number, conversation and details, and prints itself.</summary>
        [Fact]
        public void ATicketPrints()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                string subject = Unique("Print");
                int id = NewTicket(browser, subject, "Send and Mark as Open", "Printed body");
                browser.Get("/Tickets/frmTicket.aspx?ticketid=" + id + "&popup=true");
                Assert.Contains("PrintInNewWindow(" + id + ")", browser.Html);
                browser.Get("/Tickets/frmTicketPrint.aspx?ticketID=" + id);
                Assert.Contains(Number(id), browser.Html);
                Assert.Contains("Printed body", browser.Html);
                Assert.Contains("Started By", browser.Html);
                Assert.Contains("window.print()", browser.Html);
                browser.Get("/Tickets/frmTicketPrint.aspx?ticketID=0");
                Assert.DoesNotContain("Printed body", browser.Html);
            }
        }

        /// <summary>
        /// A ticket is linked to another by its number (an unknown number is refused), the linked one
        /// is closed and locked, conflicting custom data asks for resolution, and the link is undone;
        /// Get Assistance opens the invitation to a colleague.
        /// </summary>
        [Fact]
        public void TicketsAreLinkedAndAssistanceAsked()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                int primary = NewTicket(browser, Unique("Primary"), "Send and Mark as Open");
                int secondary = NewTicket(browser, Unique("Secondary"), "Send and Mark as Open");
                foreach (int ticket in new[] { primary, secondary })
                {
                    browser.Get("/Tickets/frmTicket.aspx?ticketid=" + ticket + "&popup=true");
                    browser.Post("TicketCustomDataLinkButton");
                    browser.Post("TicketCustomFields1$SaveIcon", "TicketCustomFields1$fieldcontrol1ctrl", "Name " + ticket);
                }

                browser.Get("/Tickets/frmTicket.aspx?ticketid=" + primary + "&popup=true");
                browser.Post("btnAttachChat", "txtChatNumber", "XXX-00000000-0000");
                Assert.Contains("inlineTipTextFailure", browser.Html);
                browser.Post("btnAttachChat", "txtChatNumber", Number(secondary));
                Assert.DoesNotContain("inlineTipTextFailure", browser.Html);
                Assert.Contains("ShowCustomFieldResolutionRadWindow('T', '" + secondary + "')", browser.Html);
                Assert.Equal(4, Convert.ToInt32(site.Server.Scalar("SELECT TicketStatusID FROM st_Tickets WHERE TicketID = " + secondary)));
                Assert.Equal(primary, Convert.ToInt32(site.Server.Scalar("SELECT TicketID FROM st_TicketLinks WHERE TicketID_Secondary = " + secondary)));

                browser.Get("/Tickets/frmTicket.aspx?ticketid=" + primary + "&popup=true");
                Assert.Contains(Number(secondary), browser.Html);
                browser.Post("TicketRelatedChats1", "__EVENTARGUMENT", "detachticket=" + secondary + ",ticketid=" + primary);
                Assert.Null(site.Server.Scalar("SELECT TicketID FROM st_TicketLinks WHERE TicketID_Secondary = " + secondary));

                browser.Post("btnGetAssistance");
                Assert.Contains("relatedTicket=" + Number(primary), browser.Html);
            }
        }

        /// <summary>
        /// A linked ticket's attachment shows once on the primary ticket, however many messages the
        /// linked ticket has.
        /// </summary>
        [Fact]
        public void ALinkedTicketsAttachmentShowsOnce()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                int primary = NewTicket(browser, Unique("Primary"), "Send and Mark as Open");
                int secondary = NewTicket(browser, Unique("Secondary"), "Send and Mark as Open");
                browser.Get("/Tickets/frmTicket.aspx?ticketid=" + secondary + "&popup=true");
                browser.Scripted = true;
                browser.Post("ReplyIcon");
                var send = Regex.Match(browser.Html, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;([^&]*)&#39;\\)\">Send</a>");
                browser.PostFile(send.Groups[1].Value, "FileUpload1", "linked.txt", "Linked", "__EVENTARGUMENT", send.Groups[2].Value, Body(browser), "See the file");
                Assert.Contains("window.close();", browser.Html);

                browser.Get("/Tickets/frmTicket.aspx?ticketid=" + primary + "&popup=true");
                browser.Post("btnAttachChat", "txtChatNumber", Number(secondary));
                browser.Get("/Tickets/frmTicket.aspx?ticketid=" + primary + "&popup=true");
                Assert.Single(Regex.Matches(browser.Html, ">linked.txt<").Cast<Match>());
            }
        }

        /// <summary>The details tab of a ticket purged while its page is open shows no details, and no error.</summary>
        [Fact]
        public void TheDetailsOfAPurgedTicketOpenEmpty()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                int id = NewTicket(browser, Unique("Purged"), "Send and Mark as Open");
                browser.Get("/Tickets/frmTicket.aspx?ticketid=" + id + "&popup=true");
                using (var admin = site.SignIn("admin", SiteFixture.AdminPassword))
                    Confirm(admin, "ticketpurge", id);
                Assert.Null(site.Server.Scalar("SELECT TicketID FROM st_Tickets WHERE TicketID = " + id));

                browser.Post("TicketDetailsLinkButton");
                Assert.Contains("LoadedDetails=true", browser.Html);
                Assert.DoesNotContain("Started By", browser.Html);
            }
        }

        /// <summary>
        /// Linked tickets' conflicting custom data is resolved in its pop-up, where a field of a type
        /// the pop-up shows no input for is left out.
        /// </summary>
        [Fact]
        public void ConflictingCustomDataIsResolvedBesideAFieldItCannotShow()
        {
            string date = Unique("Date");
            using (var admin = site.SignIn("admin", SiteFixture.AdminPassword))
            {
                admin.Get("/Settings/CustomFields/frmFieldDefinition.aspx");
                admin.Post("SaveIcon", "txtFieldID_SettingText", date, "ddlDataType_SettingDropDown", "6");
                Assert.Equal("/Settings/CustomFields/frmFieldDefinitions.aspx", admin.Path);
            }
            object dateField = site.Server.Scalar("SELECT CustomFieldID FROM st_CustomDataFields WHERE DisplayName = '" + date + "'");
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                int primary = NewTicket(browser, Unique("Primary"), "Send and Mark as Open");
                int secondary = NewTicket(browser, Unique("Secondary"), "Send and Mark as Open");
                foreach (int ticket in new[] { primary, secondary })
                    site.Server.Scalar("INSERT INTO st_CustomDataFieldsInTickets (TicketID, CustomFieldID, DataContent) VALUES (" + ticket + ", 1, 'Name " + ticket + "'), ("
                        + ticket + ", " + dateField + ", '2020-01-0" + (ticket == primary ? 1 : 2) + "')");

                browser.Get("/UserControls/Popups/frmCustomDataResolution.aspx?ticketid=" + primary + "&ticketid_Secondary=" + secondary);
                var choice = Regex.Match(browser.Html, "<input[^>]*type=\"radio\"[^>]*name=\"([^\"]*)\"[^>]*value=\"([^\"]*secondary_1)\"");
                browser.Post("btnSave", choice.Groups[1].Value, choice.Groups[2].Value);
                Assert.Equal("Name " + secondary, site.Server.Scalar("SELECT DataContent FROM st_CustomDataFieldsInTickets WHERE TicketID = " + primary + " AND CustomFieldID = 1"));
            }
        }

        /// <summary>
        /// Makes a ticket on the new ticket page in Support Level 1, assigned to the agent (or, with
        /// agent "", assigned automatically), sent with the Send menu item given.
        /// </summary>
        private int NewTicket(Browser browser, string subject, string send, string body = "Hello", bool incoming = false, string agent = null)
        {
            browser.Get("/Tickets/frmTicket.aspx?popup=true&reply=true");
            browser.Post("TransferToList", "TransferToList", SupportLevel1.ToString());
            if (incoming)
                browser.Post("chkIncomingTicket", "chkIncomingTicket", "on");
            PostLink(browser, send, "EmailAddress", subject.ToLowerInvariant() + "@example.com", "txtSubject", subject,
                "TransferToAgentList", agent ?? Agent().ToString(), Body(browser), body);
            Assert.Contains("window.close();", browser.Html);
            return Convert.ToInt32(site.Server.Scalar("SELECT TicketID FROM st_Tickets WHERE Subject = '" + subject + "'"));
        }

        /// <summary>Posts back the link (menu item, tab, ...) with the given text.</summary>
        private static void PostLink(Browser browser, string text, params string[] nameValuePairs)
        {
            var link = Regex.Match(browser.Html, "href=\"javascript:__doPostBack\\(&#39;([^&]*)&#39;,&#39;([^&]*)&#39;\\)\">" + Regex.Escape(text) + "</a>");
            Assert.True(link.Success, "No link " + text + " on " + browser.Url);
            browser.Post(link.Groups[1].Value, new[] { "__EVENTARGUMENT", link.Groups[2].Value }.Concat(nameValuePairs).ToArray());
        }

        /// <summary>The reply's body field: the editor's, or the plain text box where the editor is off.</summary>
        private static string Body(Browser browser)
        {
            return browser.Html.Contains("RadText_content") ? "RadText" : "txtBodyPlain";
        }

        /// <summary>The note pop-up's query the ticket page hands to it.</summary>
        private static string NoteQuery(Browser browser)
        {
            return Regex.Match(browser.Html, "var AddEditNoteQS = '([^']*)'").Groups[1].Value;
        }

        /// <summary>Confirms a deletion, spam mark or purge of the ticket in its pop-up.</summary>
        private static void Confirm(Browser browser, string type, int id)
        {
            browser.Get("/UserControls/Popups/frmDeleteConfirmation.aspx?type=" + type + "&id=" + id);
            browser.Post("OkIcon");
            Assert.Contains("parent.window.close();", browser.Html);
        }

        /// <summary>The list's check box of the ticket (the grid names it by the ticket ID in base 64).</summary>
        private static string CheckBox(int id)
        {
            return "ctl00_MPH_HyperGrid1_CB64_" + Convert.ToBase64String(Encoding.UTF8.GetBytes(id.ToString())).Replace('=', '-').Replace('+', '.').Replace('/', '~');
        }

        /// <summary>Whether the message was written to the outgoing spool (or already taken from it for delivery).</summary>
        private bool Spooled(long message)
        {
            string folder = Path.Combine(site.Server.SiteFolder, "App_Data", "Spool", "Out");
            return Directory.GetFiles(folder, "*.eml", SearchOption.AllDirectories).Any(f => Regex.IsMatch(File.ReadAllText(f), "x-st-replyid: " + message + "\\s"));
        }

        private int Agent()
        {
            return Convert.ToInt32(site.Server.Scalar("SELECT UserID FROM st_Users WHERE UserName = '" + SiteFixture.Agent + "'"));
        }

        private int Owner(int id)
        {
            return Convert.ToInt32(site.Server.Scalar("SELECT UserID FROM st_Tickets WHERE TicketID = " + id));
        }

        private string Flags(int id)
        {
            return (string)site.Server.Scalar("SELECT CONCAT(IsDeleted + 0, ' ', IsSpam + 0, ' ', TicketStatusID) FROM st_Tickets WHERE TicketID = " + id);
        }

        private string Number(int id)
        {
            return (string)site.Server.Scalar("SELECT TicketNumber FROM st_Tickets WHERE TicketID = " + id);
        }

        private static string Unique(string name)
        {
            return name + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        private static string Decode(string html)
        {
            return WebUtility.HtmlDecode(html);
        }

        /// <summary>
        /// The bulk transfer pop-up opened when no checked tickets were stored in the session (it
        /// expired, or the list was never posted) shows its form.
        /// </summary>
        [Fact]
        public void TheBulkTransferPopupOpensWithoutAStoredList()
        {
            using (var browser = site.SignIn(SiteFixture.Agent, SiteFixture.AgentPassword))
            {
                browser.Get("/UserControls/Popups/frmTransferTicket.aspx?bulk=true");
                Assert.Contains("ddlTransferToGroup", browser.Html);
            }
        }
    }
}
