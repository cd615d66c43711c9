/*
 * Builds a ticket's history view from the ticket's emails, linked chats, notes or resolutions and
 * event-log entries. LoadData(ticket, maxreplies, flags) stores its arguments in fields and then
 * calls the parameterless LoadData, which rebuilds everything from those fields. That rebuild
 * fetches each selected category into one list of gridItem objects, sorts it newest first, trims
 * it with BindData and binds it to the repeater. It also registers the ExpandAll/CollapseAll
 * script. Each gridItem subclass produces its own row HTML through RenderedHtml and can highlight
 * SearchTermsToHilight in its text. A delete link on a note posts back "delcomment=<id>" to
 * RaisePostBackEvent, which checks ownership and permission, deletes the comment and reloads with
 * the stored fields, so TheTicket must already be set in that request.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BridaNix.Business.Tickets;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Chat;
using BridaNix.HelperClasses.Indexing;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;
using System.Text;
using EvbeDex.Common.Text;
using EvbeDex.Indexing.NoiseWordFiltering;
using EvbeDex.Indexing.Stemming;
using EvbeDex.Web;

namespace BridaNix.MRS.UserControls.TicketControls
{
    public class TicketViewer : System.Web.UI.UserControl, System.Web.UI.IPostBackEventHandler
    {
        /// <summary>
        /// Stored by LoadData(ticket, ...) and read again by the parameterless LoadData on every
        /// reload, including the reload after a comment is deleted.
        /// </summary>
        protected VisibilityFlags[] Flags;
        /// <summary>
        /// Set only by LoadData(ticket, ...); Render writes the wait placeholder while it is false.
        /// </summary>
        protected bool IsLoaded;
        /// <summary>
        /// Limit passed to BindData; it counts only items whose CountsTowardsPaging is true, which
        /// are replies and chats.
        /// </summary>
        protected int MaxReplies;
        /// <summary>
        /// The ticket whose history is shown; RaisePostBackEvent compares comment ownership against
        /// it, and items compare their own TicketID with it to mark linked-ticket content.
        /// </summary>
        protected TicketEntity TheTicket;
        /// <summary>
        /// Filled in Page_Load with a div whose id is this control's ClientID.
        /// </summary>
        protected Literal ltrlClientId;
        /// <summary>
        /// Bound in BindData to the capped list of gridItem objects.
        /// </summary>
        protected Repeater ViewRepeater;
        /// <summary>
        /// Shown only when the bound list is empty.
        /// </summary>
        protected HtmlGenericControl NoResultsDiv;
        protected LinkButton DeleteNoteLinkButton;
        /// <summary>
        /// Must be set before LoadData runs, because GetNotes and GetEmails copy it onto each
        /// comment and reply item as they are created; chat and event items do not receive it.
        /// </summary>
        public string SearchTermsToHilight = "";

        #region IPostBackEventHandler Members

        /// <summary>
        /// The argument is expected as "delcomment=&lt;id&gt;", as built by the delete link in
        /// gridItemComment.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            // "delcomment=42" splits into "delcomment" and "42"; an argument with more than one
            // '=' keeps only the text between the first and second '=' in part[1].
            string[] part = eventArgument.Split('=');
            // An argument with no '=' leaves part with one element; a "delcomment" argument
            // without '=' would index part[1] out of range.
            if (part[0] != "delcomment")
                return;
            // "delcomment=" leaves part[1] empty, and nothing is done.
            if (part[1].Length <= 0)
                return;
            int commentid;
            // A non-numeric id such as "delcomment=abc" is ignored rather than throwing.
            if (!int.TryParse(part[1], out commentid))
                return;
            // The comment is loaded before any check, because both the ticket check and the
            // permission check need its TicketID and author.
            TicketCommentEntity comment = TicketCommentEntity.GetByTicketCommentID(commentid);
            // Rejects comment ids belonging to other tickets even when the id parses.
            if (comment.TicketID != TheTicket.TicketID)
                return;
            // Admin group memberships of the user raising the postback, used to grant delete
            // rights through the ticket's group.
            List<UserInGroupEntity> adminrelations = UserInGroupCache.GetAdminGroupsByUser(UserHelper.GetCurrentUser(Context).UserID);
            // Permission is checked again on postback, because the hidden delete link alone does
            // not restrict who can raise the event.
            if (!AgentCanModifyComment(UserHelper.GetCurrentUser(Context), TheTicket, comment, adminrelations))
                return;
            // The acting user's id is passed along with the ticket and comment ids; the deletion
            // runs only after both checks above have passed.
            TicketCommentEntity.Delete(UserHelper.GetCurrentUser(Context).UserID, TheTicket.TicketID, commentid);
            // Reloads using the stored ticket, count and flags so the deleted note disappears in
            // the same response.
            LoadData();
        }

        #endregion

        #region UI Events

        /// <summary>
        /// Runs on every request, whether or not data has been loaded.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Emits an element carrying the control's ClientID so client script can locate it.
            ltrlClientId.Text = "<div id=\"" + ClientID + "\"></div>";
        }

        /// <summary>
        /// The params array lets a caller pass several categories, such as LoadData(ticket, 10,
        /// VisibilityFlags.Emails, VisibilityFlags.Notes); the fields are assigned before the
        /// reload because the parameterless LoadData reads only them.
        /// </summary>
        public void LoadData(TicketEntity ticket, int maxreplies, params VisibilityFlags[] flags)
        {
            TheTicket = ticket;
            MaxReplies = maxreplies;
            Flags = flags;
            IsLoaded = true;
            LoadData();
        }

        #endregion

        #region Methods and functions

        /// <summary>
        /// Rebuilds the item list from scratch each time it is called, so calling it twice in a
        /// request binds the repeater twice with fresh data rather than appending.
        /// </summary>
        public void LoadData()
        {
            var items = new List<gridItem>();
            // The agent, comment type and group lookups are each fetched once here and shared by
            // every item created during this load.
            Dictionary<int, UserEntity> agents = UserCache.GetDictionaryByRoleID(RoleEntity.Role_Agent);
            Dictionary<int, CommentTypeEntity> commentTypes = CommentTypeCache.GetDictionary();
            Dictionary<int, GroupEntity> groups = GroupCache.GetDictionary();
            bool showNotes = false;
            bool showResolutions = false;
            bool showEvents = false;
            bool showEmails = false;

            // With null or empty flags nothing is fetched and the no-results panel shows.
            if (Flags != null)
            {
                // Flags are OR-ed together, so duplicates are harmless and the order passed in
                // does not matter.
                foreach (VisibilityFlags flag in Flags)
                {
                    switch (flag)
                    {
                        case VisibilityFlags.All:
                            showNotes = true;
                            showResolutions = true;
                            showEvents = true;
                            showEmails = true;
                            break;
                        case VisibilityFlags.Events:
                            showEvents = true;
                            break;
                        case VisibilityFlags.Notes:
                            showNotes = true;
                            break;
                        case VisibilityFlags.Resolutions:
                            showResolutions = true;
                            break;
                        case VisibilityFlags.Emails:
                            showEmails = true;
                            break;
                    }
                }
            }
            // Linked chats are shown only when emails are shown; there is no separate chat flag.
            if (showEmails)
            {
                // Replies and chats are added to the same list, and both count toward the reply
                // cap in BindData.
                GetEmails(TheTicket, items, agents);
                GetChats(TheTicket, items);
            }
            if (showNotes || showResolutions)
                GetNotes(TheTicket, items, commentTypes, showNotes, showResolutions);
            if (showEvents)
                GetEvents(TheTicket, items, agents, groups);
            // gridItem compares dates in reverse, so this sort puts the newest first across all
            // item kinds.
            items.Sort();

            // items2 is the list actually rendered; it can end with a "more items hidden" row and
            // is empty only when items was empty.
            List<gridItem> items2 = BindData(MaxReplies, items);
            // The script is built from the rendered list, not the full one.
            CreateExpandCollapseAll(items2);
            // The no-results panel also shows when flags were given but the ticket has no matching
            // items.
            NoResultsDiv.Visible = (items2.Count == 0);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Until LoadData(ticket, ...) has run, a placeholder is written instead of the
            // repeater.
            if (IsLoaded)
            {
                // Renders the repeater and the rest of the control normally once data is loaded.
                base.Render(writer);
            }
            else
            {
                writer.WriteLine("<div class=\"NoItems\">{0}</div>", GlobalStrings.PleaseWaitForData);
            }
        }

        protected void DeleteNoteLinkButton_Command(object sender, CommandEventArgs e)
        {
        }

        /// <summary>
        /// Example with maxreplies 2 and items Email, Note, Email, Event, Email: Email (2 to 1),
        /// Note, Email (1 to 0), then at Event the count is 0, so a "more hidden" row is added and
        /// the loop stops; the Event is not shown. A negative maxreplies never reaches 0 when
        /// decremented, so it also shows everything.
        /// </summary>
        private List<gridItem> BindData(int maxreplies, List<gridItem> items)
        {
            List<gridItem> items2 = new List<gridItem>();
            // Zero means no limit.
            if (maxreplies == 0)
                maxreplies = int.MaxValue;
            int remainingItems = maxreplies;
            foreach (gridItem item in items)
            {
                // The cap is checked before adding, so exactly maxreplies counted items show,
                // followed by a single "more hidden" row; uncounted items before the cut still
                // appear.
                if (remainingItems == 0)
                {
                    items2.Add(new gridItemMoreHiddenItems(this));
                    // Stops after the marker, so at most one "more hidden" row is ever added, and
                    // only when at least one item follows the cut.
                    break;
                }
                items2.Add(item);
                // Only emails and chats count; notes and events interleave freely without using up
                // the cap.
                if (item.CountsTowardsPaging)
                    remainingItems--;
            }
            // The repeater receives the trimmed list, including the marker row if one was added.
            ViewRepeater.DataSource = items2;
            ViewRepeater.DataBind();

            return items2;
        }

        /// <summary>
        /// Writes two client functions that switch every rendered reply between shown and hidden,
        /// using the bodydiv, expand and collapse element ids that gridItemReply emits for each
        /// TicketMessageID.
        /// </summary>
        private void CreateExpandCollapseAll(List<gridItem> items2)
        {
            var replyList = new List<string>();
            foreach (var item in items2)
            {
                // Only reply items are included; chat bodies also use a bodydiv id but are left
                // out of both functions.
                var reply = item as gridItemReply;
                if (reply != null)
                {
                    // Collects ids only for rendered replies, so the ExpandAll/CollapseAll script
                    // never references a reply cut off by the cap.
                    replyList.Add(reply.TheReply.TicketMessageID.ToString());
                }
            }

            var sb = new StringBuilder();
            // ExpandAll shows each body, hides its expand button and shows its collapse button.
            sb.AppendLine("function ExpandAll() {");

            foreach (var replyid in replyList)
            {
                sb.AppendFormat("document.getElementById('bodydiv{0}').style.display = \"\";\r\n", replyid);
                sb.AppendFormat("document.getElementById('expand{0}').style.display = \"none\";\r\n", replyid);
                sb.AppendFormat("document.getElementById('collapse{0}').style.display = \"\";\r\n", replyid);
            }

            sb.AppendLine("}");

            // CollapseAll does the reverse for each reply: body hidden, expand button shown,
            // collapse button hidden.
            sb.AppendLine("function CollapseAll() {");

            foreach (string replyid in replyList)
            {
                sb.AppendFormat("document.getElementById('bodydiv{0}').style.display = \"none\";\r\n", replyid);
                sb.AppendFormat("document.getElementById('expand{0}').style.display = \"\";\r\n", replyid);
                sb.AppendFormat("document.getElementById('collapse{0}').style.display = \"none\";\r\n", replyid);
            }

            sb.AppendLine("}");

            // Registered by type and key, so a page with several of these viewers gets the block
            // only once.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "expandcollapseall", sb.ToString(), true);
        }

        /// <summary>
        /// Returns one table cell holding a link whose icon switches to the same-named file in the
        /// rollover folder on mouse over and back on mouse out; the hrefid becomes the anchor id
        /// that client script can look up.
        /// </summary>
        public static string CreateRolloverButtonLink(string hrefid, string href, string title, string imageName, bool visible)
        {
            string imgname = UserHelper.SelectedSkinVPath + "Images/Icons/MessageView/" + imageName;
            string imgoverviewname = UserHelper.SelectedSkinVPath + "Images/Icons/MessageView/rollover/" + imageName;
            string display = "";
            // A hidden button is still emitted with its id, so client script can reveal it later
            // instead of it being absent.
            if (!visible)
                display = " style=\"display: none;\" ";
            // Placeholder {5} is the id and {4} the optional style; the image path {2} is reused
            // by both src and onmouseout.
            return String.Format("<td><a id=\"{5}\" href=\"{0}\" title=\"{1}\" {4}><img src='{2}' onmouseover=\"this.src='{3}'\" onmouseout=\"this.src='{2}'\" /></a></td>",
                                 href, title, imgname, imgoverviewname, display, hrefid);
        }

        /// <summary>
        /// Same as the full overload with the button visible.
        /// </summary>
        public static string CreateRolloverButtonLink(string hrefid, string href, string title, string imageName)
        {
            return CreateRolloverButtonLink(hrefid, href, title, imageName, true);
        }

        /// <summary>
        /// Linked chats are found through the ticket's link records; links with ChatID 0 are
        /// skipped and each remaining chat is loaded by its id.
        /// </summary>
        private void GetChats(TicketEntity ticket, List<gridItem> items)
        {
            List<TicketLinkEntity> links = TicketLinkEntity.GetByTicketID(ticket.TicketID);
            foreach (TicketLinkEntity link in links)
            {
                if (link.ChatID != 0)
                {
                    items.Add(new gridItemChat(this, ChatEntity.Get(link.ChatID)));
                }
            }
        }

        /// <summary>
        /// Adds one event row per log entry; the order requested here does not matter because
        /// LoadData sorts the combined list afterwards.
        /// </summary>
        private void GetEvents(TicketEntity ticket, List<gridItem> items, Dictionary<int, UserEntity> agents, Dictionary<int, GroupEntity> groups)
        {
            var eventTypes = EventTypeEntity.GetDictionary();
            List<TicketEventLogEntity> logs = TicketEventLogEntity.GetByTicketID(ticket.TicketID, "EventDateUTC");
            foreach (TicketEventLogEntity log in logs)
            {
                items.Add(new gridItemEvent(this, log, agents, groups, eventTypes));

            }
        }

        /// <summary>
        /// The list includes comments from linked tickets, which gridItemComment labels as coming
        /// from a related item when their TicketID differs from TheTicket.
        /// </summary>
        private void GetNotes(TicketEntity ticket, List<gridItem> items, Dictionary<int, CommentTypeEntity> commentTypes, bool showNotes, bool showResolutions)
        {
            // Fetched once per load and reused for the permission check of every comment.
            List<UserInGroupEntity> adminrelations = UserInGroupCache.GetAdminGroupsByUser(UserHelper.CurrentUser.UserID);
            List<TicketCommentEntity> comments = TicketCommentEntity.GetByTicketIDWithSecondaries(ticket.TicketID);
            foreach (TicketCommentEntity comment in comments)
            {
                CommentTypeEntity commentType;
                // Comments whose type is missing from the cache are skipped silently.
                if (commentTypes.TryGetValue(comment.CommentTypeID, out commentType))
                {
                    // Only comment types marked ShowInlineWithEmails appear in this history.
                    if (commentType.ShowInlineWithEmails)
                    {
                        // Type ids 1 and 3 are shown as notes and id 2 as a resolution; any other
                        // inline type shows regardless of the two flags.
                        if (commentType.CommentTypeID == (int)CommentTypeEntity.CommentTypes.Note || commentType.CommentTypeID == (int)CommentTypeEntity.CommentTypes.TransferNote)
                        {
                            if (!showNotes)
                                continue;
                        }
                        else if (commentType.CommentTypeID == (int)CommentTypeEntity.CommentTypes.Resolution)
                        {
                            if (!showResolutions)
                                continue;
                        }
                        // The author can be missing from the user cache, in which case user is
                        // null and the row's author shows the fallback text.
                        UserEntity user = UserCache.GetByUserID(comment.UserID);
                        // Decides whether the edit and delete buttons are rendered for this
                        // comment; RaisePostBackEvent checks the same rule again on delete.
                        bool agenthaspermissions = AgentCanModifyComment(UserHelper.GetCurrentUser(Context), ticket, comment, adminrelations);
                        var comments1 = new gridItemComment(this, comment, commentType, user, agenthaspermissions);
                        comments1.SearchTermsToHilight = SearchTermsToHilight;
                        items.Add(comments1);
                    }
                }
            }
        }

        /// <summary>
        /// Allowed for sysadmins, the comment's author, or an admin of the group that owns the
        /// ticket.
        /// </summary>
        public static bool AgentCanModifyComment(UserBase currentUser, TicketEntity ticket, TicketCommentEntity comment, List<UserInGroupEntity> adminrelations)
        {
            if (currentUser.IsSysAdmin || currentUser.UserID == comment.UserID)
                return true;

            // Any single membership whose GroupID matches the ticket's group is enough.
            foreach (UserInGroupEntity relation in adminrelations)
            {
                if (relation.GroupID == ticket.GroupID)
                    return true;
            }

            return false;
        }



        /// <summary>
        /// Creates one reply item per message, attaches its files, writes Att session markers and
        /// decides which replies start expanded. The message list includes replies from linked
        /// tickets.
        /// </summary>
        private void GetEmails(TicketEntity ticket, List<gridItem> items, Dictionary<int, UserEntity> agents)
        {
            List<TicketMessageEntity> replies = TicketMessageEntity.GetByTicketWithSecondaries(ticket.TicketID, true);
            // Attachments of the shown ticket come ordered by original file name; those of linked
            // tickets are appended after them below.
            List<TicketAttachmentEntity> attachments = TicketAttachmentEntity.GetByTicketID(ticket.TicketID, "FileNameOriginal");
            // These flags drive which replies start expanded. lastTo/lastFrom stay true until the
            // newest outgoing/incoming reply is seen; prevExistsTo/prevExistsFrom stay true only
            // until a reply of the other direction has appeared.
            bool lastFrom = true, lastTo = true, prevExistsTo = true, prevExistsFrom = true;
            bool toexists = false, fromexists = false;

            // Replies from linked tickets carry their own attachments, so those are fetched per
            // foreign ticket and merged into one list before matching by TicketMessageID.
            var fetchedTicketIds = new List<int>();
            foreach (TicketMessageEntity reply in replies)
            {
                if (reply.TicketID != ticket.TicketID && !fetchedTicketIds.Contains(reply.TicketID))
                {
                    fetchedTicketIds.Add(reply.TicketID);
                    attachments.AddRange(TicketAttachmentEntity.GetByTicketID(reply.TicketID));
                }
            }
            foreach (TicketMessageEntity reply in replies)
            {
                UserEntity agent;
                // When the sender id is not an agent, for example on incoming mail, agent stays
                // null and the reply falls back to the From address or the unknown-agent text.
                agents.TryGetValue(reply.UserID_From, out agent);
                // Keys are collected first and removed afterwards, so the session collection is
                // not changed while it is being enumerated.
                var attKeysToRemove = new List<string>();
                // Clears every "Att"-prefixed session key before re-granting, so only the
                // attachments of the ticket now shown stay marked; this runs again for each reply.
                foreach (var key in Session.Keys)
                {
                    string skey = key.ToString();
                    if (skey.StartsWith("Att"))
                        attKeysToRemove.Add(skey);
                }
                foreach (string key in attKeysToRemove)
                {
                    Session.Remove(key);
                }
                // The Att markers are written only when neither the management nor the portal user
                // is an authenticated primary admin.
                if (!UserHelper.ManagementUser.IsAuthenticated || !UserHelper.ManagementUser.UserData.IsPrimaryAdmin)
                {
                    if (!UserHelper.PortalUser.IsAuthenticated || !UserHelper.PortalUser.UserData.IsPrimaryAdmin)
                    {
                        // Every attachment in the combined list is marked, not only those of the
                        // current reply, with the key "Att" plus its TicketAttachmentID.
                        foreach (TicketAttachmentEntity attachment in attachments)
                        {
                            Session["Att" + attachment.TicketAttachmentID] = "1";
                        }
                    }
                }

                // Attachments are matched to the reply by TicketMessageID after construction; a
                // reply with none keeps an empty list, which controls the attachment icon and
                // header row.
                var reply1 = new gridItemReply(this, ticket, reply, agent);
                foreach (TicketAttachmentEntity attachment in attachments)
                {
                    if (attachment.TicketMessageID == reply.TicketMessageID)
                        reply1.TheAttachments.Add(attachment);
                }
                reply1.SearchTermsToHilight = SearchTermsToHilight;
                // Replies arrive newest first, so the first ToCustomer reply seen is the newest
                // outgoing one and gets IsFirstTo.
                if (reply.MessageDirection == TicketMessageEntity.Direction_ToCustomer)
                {
                    toexists = true;
                    // Once any incoming reply has been seen, later incoming replies are no longer
                    // forced expanded by OverloadShowExpanded.
                    if (fromexists)
                        prevExistsFrom = false;
                    if (lastTo)
                    {
                        // IsFirst is set only on the very first reply processed, whichever
                        // direction; it carries the ExpandAll/CollapseAll buttons.
                        if (lastFrom)
                        {
                            reply1.IsFirst = true;
                        }
                    }
                    if (lastTo)
                    {
                        // Only the newest outgoing reply is flagged, and lastTo turns false right
                        // after, so later outgoing replies never get IsFirstTo.
                        reply1.IsFirstTo = true;
                        lastTo = false;
                    }
                    // Example: replies newest first Out, Out, In, Out. Both leading Outs stay
                    // expanded, since no In has been seen yet. After the In, prevExistsTo turns
                    // false, so the last Out is collapsed.
                    reply1.OverloadShowExpanded = prevExistsTo;
                }
                else
                {
                    // Mirror of the outgoing branch. Example, newest first In, In, Out, In: both
                    // leading Ins and the Out stay expanded, the Out sets prevExistsFrom false,
                    // and the final In is collapsed.
                    fromexists = true;
                    if (toexists)
                        prevExistsTo = false;
                    if (lastTo)
                    {
                        if (lastFrom)
                        {
                            reply1.IsFirst = true;
                        }
                    }
                    if (lastFrom)
                    {
                        // Only the newest incoming reply gets IsFirstFrom, which keeps it expanded
                        // whatever OverloadShowExpanded says.
                        reply1.IsFirstFrom = true;
                        lastFrom = false;
                    }
                    reply1.OverloadShowExpanded = prevExistsFrom;
                }
                // Items are added in message order, but LoadData resorts them by DateEnteredUTC
                // together with all other kinds.
                items.Add(reply1);
            }
        }

        #endregion

        #region Nested type: gridItem
        /// <summary>
        /// Base row type. The viewer creates one per history entry, sets its date for sorting and
        /// its paging flag, and reads RenderedHtml when rendering; the base version renders
        /// nothing.
        /// </summary>
        private class gridItem : IComparable<gridItem>
        {
            public string SearchTermsToHilight = string.Empty;
            /// <summary>
            /// Heading and content cells for one header line; callers HTML-encode the content they
            /// pass in, and the heading gets a trailing colon.
            /// </summary>
            protected const string headerItemFormatString = "<tr><td class='heading'>{0}:</td><td class='content'>{1}</td></tr>";
            /// <summary>
            /// True only for replies and chats; BindData decrements its cap for these items alone.
            /// </summary>
            public bool CountsTowardsPaging;
            /// <summary>
            /// Sort key used by CompareTo; rows that never set it keep DateTime.MinValue.
            /// </summary>
            public DateTime DateEnteredUTC;
            /// <summary>
            /// The owning viewer, used by comment rows to compare with TheTicket and to build
            /// postback links.
            /// </summary>
            public TicketViewer TheControl;

            public virtual string RenderedHtml
            {
                get { return ""; }
            }

            #region IComparable<gridItem> Members

            public int CompareTo(gridItem other)
            {
                // Negated so List.Sort orders descending by DateEnteredUTC.
                return -1 * DateEnteredUTC.CompareTo(other.DateEnteredUTC);
            }

            #endregion

            protected string Text_OuterWrapper_Start(string className)
            {
                return string.Format("<div class=\"{0}\">", className);
            }

            protected string Text_OuterWrapper_End()
            {
                return string.Format("</div>");
            }

            /// <summary>
            /// Placeholders: {0} table class, {1} icon span class, {2} icon image path, {3} header
            /// text, {4} right-aligned action buttons.
            /// </summary>
            protected string Text_HeaderBar(string className, string iconClassName, string iconImage, string text, string actionImages)
            {
                return string.Format("<div><table class=\"{0}\" cellspacing=0 cellpadding=0 border=0 width='100%'><tr valign=middle><td><span  class='{1}'><img src='{2}' align=absmiddle /></span> {3}</td><td class='ar' nowrap>{4}</td></tr></table></div>", className, iconClassName, iconImage, text, actionImages);
            }

            /// <summary>
            /// Highlights words in input whose English stems match stems of SearchTermsToHilight:
            /// the search stems are gathered, then the surface forms in input that share them, and
            /// all of those are wrapped in highlight spans by one regex pass.
            /// </summary>
            protected string HilitedResult(string input)
            {
                if (string.IsNullOrEmpty(SearchTermsToHilight))
                    return input;
                char[] splitOn = new[] { ' ' };
                // A stemmer, indexer and noise-word filter are created on every call, all for
                // "en-US".
                IStemmer stemmer = StemmerFactory.Create("en-US");
                IndexerBase indexer = new IndexerBase();
                INoiseWordFilter noisewords = NoiseWordFilterFactory.Create("en-US");
                //Get Search items
                List<string> searchterms = new List<string>();
                // Search terms and body text go through the same Clean, stemmer and length filter
                // so their stems are comparable.
                string[] searchItems = indexer.Clean(SearchTermsToHilight, false).Split(splitOn, StringSplitOptions.RemoveEmptyEntries);
                foreach (string searchitem in searchItems)
                {
                    // Words of 1-2 characters or 50 and more are ignored both here and in the text
                    // pass, so very short search words never highlight anything.
                    if (searchitem.Length > 2 && searchitem.Length < 50)
                    {
                        string stem = stemmer.GetStem(searchitem);
                        // Noise-word stems are dropped from the search set, so searching only
                        // common words highlights nothing.
                        if (noisewords.IsNoiseWord(stem))
                            continue;
                        if (!searchterms.Contains(stem))
                            searchterms.Add(stem);
                    }
                }

                //Get text items
                List<string> items = new List<string>();
                string[] textitems = indexer.Clean(input, false).Split(splitOn, StringSplitOptions.RemoveEmptyEntries);
                foreach (string textitem in textitems)
                {
                    if (textitem.Length > 2 && textitem.Length < 50)
                    {
                        string stem = stemmer.GetStem(textitem);
                        // A text word is kept only when its stem matches a search stem, but the
                        // original surface form is what gets highlighted, so "running" is marked
                        // for a search on "run".
                        if (!searchterms.Contains(stem))
                            continue;
                        // Each matching surface form is kept once even when it repeats in the
                        // text; the regex then marks every occurrence.
                        if (!items.Contains(textitem))
                            items.Add(textitem);
                    }
                }

                // No matching words leaves the input untouched and skips the regex work entirely.
                if (items.Count == 0)
                    return input;

                // Longer terms go first in the alternation so the regex prefers the whole word
                // over a shorter stem-sharing prefix; equal lengths fall back to ordinal-style
                // string order to keep the sort deterministic.
                items.Sort(new stringlengthcomparer());
                StringBuilder orclause = new StringBuilder();
                foreach (string s in items)
                {
                    if (orclause.Length > 0)
                        orclause.Append("|");
                    orclause.Append(s);
                }
                // Input is padded with a space on each side so a term at the very start or end
                // still has a boundary to match; Trim removes the padding afterwards.
                string hilited = System.Text.RegularExpressions.Regex.Replace(" " + input + " ", "([\\W\\s]*)(" + orclause + ")([\\W\\s]*)", "${1}<span class='wordhilite'>${2}</span>${3}", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.CultureInvariant).Trim();
                // Undoes a highlight that landed inside a tag, such as an attribute value, by
                // dropping the span wrapper when the match sits between a '<' and the next '<'.
                return System.Text.RegularExpressions.Regex.Replace(hilited, "(<[^>]*)<span\\sclass='wordhilite'>([^<]*)</span>([^<]*<)", "${1}${2}${3}", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.CultureInvariant);
            }

            /// <summary>
            /// Orders highlight terms for the regex alternation.
            /// </summary>
            private class stringlengthcomparer : IComparer<string>
            {
                #region IComparer<string> Members

                public int Compare(string x, string y)
                {
                    // Descending by length: "closed" sorts before "close", so "closed|close" is
                    // built rather than "close|closed".
                    int result = x.Length.CompareTo(y.Length) * -1;
                    if (result == 0)
                    {
                        // String.CompareTo compares using the current culture, not ordinal order.
                        return x.CompareTo(y);
                    }
                    else
                    {
                        return result;
                    }
                }

                #endregion
            }

            /// <summary>
            /// The friendly-name form of the address is HTML-encoded before the replacements, so
            /// the inserted tags are the only markup in the result.
            /// </summary>
            public string FormatEmail(string email)
            {
                var addre = EmailParser.GetEmailFriendlyNameString(email);
                return HttpUtility.HtmlEncode(addre).Replace("\" ", "\"<br/>").Replace("@", @"<span />@");
            }
        }
        #endregion

        #region Nested type: gridItemChat
        /// <summary>
        /// Row for a chat reached through a ticket link. It counts toward the reply cap like an
        /// email and is dated by when the chat started.
        /// </summary>
        private class gridItemChat : gridItem
        {
            private readonly ChatEntity TheChat;

            public gridItemChat(TicketViewer theControl, ChatEntity chat)
            {
                TheControl = theControl;
                DateEnteredUTC = chat.DateStartedUTC;
                CountsTowardsPaging = true;
                TheChat = chat;
            }

            private string AvatarUrl
            {
                get { return string.Format("{0}AvatarHandler.ashx?clientid=0", WebPath.VirtualAppPath); }
            }

            /// <summary>
            /// Chats use the same CSS class as outgoing replies.
            /// </summary>
            private string RenderClassNameRoot
            {
                get { return "replyout"; }
            }

            public override string RenderedHtml
            {
                get
                {
                    // Placeholders used are {0} date, {1} time, {6} encoded customer name, {13}
                    // related-item label, {4} action cell, {7} icon, {8} class, {10} ChatID for
                    // the body id, {12} body style and {3} chat body; the other arguments passed
                    // below do not appear in the template.
                    string rowhtml = "<div class=\"{8}\"><div><table class=\"header\" cellspacing=0 cellpadding=0 border=0 width='100%'><tr valign=middle><td><span  class='eventicon'><img src='{7}' align=absmiddle /></span> {0} {1} - {6}{13}</td><td class='ar' nowrap>{4}</td></tr></table></div><div class='body' id='bodydiv{10}' style='{12}'><table cellpadding=0 cellspacing=0 width=100%><tr><td class=bodytext>{3}</td></tr></table></div></div>";
                    string img = UserHelper.SelectedSkinVPath + "Images/Icons/MessageView/chat.gif";
                    var attachments = new StringBuilder();
                    // Every chat row gets the related-item label, since chats enter the list only
                    // through ticket links.
                    string extra = String.Format(" ({0})", Strings.UserControls.TicketControls.TicketViewer.FromRelatedItem);
                    // The empty body style argument means a chat body is always shown and never
                    // starts collapsed.
                    return String.Format(rowhtml,
                                         UserHelper.CurrentUser.TimeZone.ConvertFromUtc(
                                             TheChat.DateStartedUTC).ToShortDateString(),
                                         UserHelper.CurrentUser.TimeZone.ConvertFromUtc(
                                             TheChat.DateStartedUTC).ToShortTimeString(),
                                         TheChat.CustomerDisplayName,
                                         HilitedResult(ChatHelper.GetHtmlFormattedChatText(TheChat.ChatID,
                                                                                           new ChatEntryRequester(
                                                                                               UserHelper.CurrentUser.
                                                                                                   UserID)).AllChatHtml.ToString()),
                                         attachments, AvatarUrl,
                                         HttpUtility.HtmlEncode(TheChat.CustomerDisplayName),
                                         img, RenderClassNameRoot, TheChat.ChatNumber, TheChat.ChatID,
                                         Guid.NewGuid().ToString("n"), "", extra);
                }
            }
        }
        #endregion

        #region Nested type: gridItemComment
        /// <summary>
        /// Row for a note or resolution. It does not count toward the reply cap, and its edit and
        /// delete buttons depend on the permission computed in GetNotes.
        /// </summary>
        private class gridItemComment : gridItem
        {
            private readonly bool AgentHasPermissions;
            private readonly TicketCommentEntity TheComment;
            private readonly CommentTypeEntity TheCommentType;
            private readonly UserEntity TheUser;

            public gridItemComment(TicketViewer theControl, TicketCommentEntity comment, CommentTypeEntity commentType, UserEntity user, bool agenthaspermissions)
            {
                TheControl = theControl;
                DateEnteredUTC = comment.DateEnteredUTC;
                CountsTowardsPaging = false;
                TheComment = comment;
                TheCommentType = commentType;
                TheUser = user;
                AgentHasPermissions = agenthaspermissions;
            }

            /// <summary>
            /// Queue-user comments show the system name instead of a person.
            /// </summary>
            private string Sender
            {
                get
                {
                    // Fallback when the author is not in the user cache.
                    string sender = "unknown agent";
                    if (TheUser != null)
                    {
                        if (TheUser.UserID == UserEntity.User_Queue)
                            sender = GlobalStrings.System;
                        else
                            sender = TheUser.DisplayName;
                    }
                    return sender;
                }
            }

            /// <summary>
            /// Builds the header bar with date, type title and buttons, a one-line author table,
            /// and the body.
            /// </summary>
            public override string RenderedHtml
            {
                get
                {
                    string classnameroot = "note";
                    string imgname = "yellownote.gif";
                    // Resolutions get a second CSS class and a different icon; every other type
                    // uses the note look.
                    if (TheCommentType.CommentTypeID == (int)CommentTypeEntity.CommentTypes.Resolution)
                    {
                        classnameroot = "note resolution";
                        imgname = "Whitelist.gif";
                    }

                    string title = TheCommentType.DisplayName;
                    // Names starting with '@' or '~' are resource keys and are looked up when
                    // there is more to them than the prefix.
                    if (title.StartsWith("@") || title.StartsWith("~"))
                    {
                        // A bare "@" or "~" is shown as is rather than looked up.
                        if (title.Length > 1)
                            title = EvbeDex.Common.ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(title);
                    }
                    string extra = "";
                    // Marks notes that come from a linked ticket.
                    if (TheComment.TicketID != TheControl.TheTicket.TicketID)
                        extra = String.Format(" ({0})", Strings.UserControls.TicketControls.TicketViewer.FromRelatedItem);
                    // The date is converted to the current user's time zone before formatting.
                    string headerrow = string.Format(
                        "{0} - {1}{2}",
                        UserHelper.CurrentUser.TimeZone.ConvertFromUtc(TheComment.DateEnteredUTC).ToShortDateAndTimeString(false),
                        title,
                        extra
                        );

                    var actionButtons = new StringBuilder();
                    actionButtons.Append("<table class='actionButtons' cellpadding='0' cellspacing='0' align='right'><tr>");
                    if (AgentHasPermissions)
                    {
                        // The edit button calls a client-side function with the comment id.
                        actionButtons.Append(CreateRolloverButtonLink("editnote" + TheComment.TicketCommentID,
                                                                     String.Format("javascript:ShowEditCommentRadWindow('{0}')", TheComment.TicketCommentID),
                                                                     Strings.UserControls.TicketControls.TicketViewer.EditComment, "edit.gif"));
                        // The delete link posts "delcomment=<id>" back to this viewer, which
                        // RaisePostBackEvent handles.
                        actionButtons.Append(CreateRolloverButtonLink("delnote" + TheComment.TicketCommentID,
                                                                     TheControl.Page.ClientScript.GetPostBackClientHyperlink(TheControl, "delcomment=" + TheComment.TicketCommentID),
                                                                     Strings.UserControls.TicketControls.TicketViewer.DeleteComment, "delete.gif"));
                    }
                    actionButtons.Append("</tr></table>");

                    // Two placeholders remain after concatenation: {0} the header table and {1}
                    // the body.
                    string rowhtml = Text_OuterWrapper_Start(classnameroot) + Text_HeaderBar("header", "eventicon", string.Format("{0}Images/16x16/{1}", UserHelper.SelectedSkinVPath, imgname), headerrow, actionButtons.ToString()) +
                    "<div class='body'><table cellpadding=0 cellspacing=0 width=100%>{0}<tr><td class='bodytext'>{1}</td></tr></table></div>" +
                                     Text_OuterWrapper_End();
                    var headerList = new StringBuilder();
                    headerList.Append("<tr><td class='bodyheaderitems'><table cellspacing=0 cellpadding=0 border=0>");
                    // The author is the only header item for comments.
                    headerList.AppendFormat(headerItemFormatString, GlobalStrings.Author, HttpUtility.HtmlEncode(Sender));
                    headerList.Append("</table></td></tr>");

                    // The comment is HTML-encoded before highlighting, so only the highlight spans
                    // and line-break tags are real markup.
                    return string.Format(rowhtml, headerList, HilitedResult(HttpUtility.HtmlEncode(TheComment.CommentText)).Replace("\r\n", "<br />"));
                }
            }
        }
        #endregion

        #region Nested type: gridItemEvent
        /// <summary>
        /// Header-only row for an event-log entry, with no body part; it does not count toward the
        /// reply cap.
        /// </summary>
        private class gridItemEvent : gridItem
        {
            private readonly TicketEventLogEntity TheLog;
            private readonly Dictionary<int, EventTypeEntity> TheTypes;
            private Dictionary<int, UserEntity> TheAgents;
            private Dictionary<int, GroupEntity> TheGroups;

            public gridItemEvent(TicketViewer theControl, TicketEventLogEntity log, Dictionary<int, UserEntity> agents, Dictionary<int, GroupEntity> groups, Dictionary<int, EventTypeEntity> types)
            {
                TheControl = theControl;
                DateEnteredUTC = log.EventDateUTC;
                CountsTowardsPaging = false;

                TheLog = log;
                TheGroups = groups;
                TheAgents = agents;
                TheTypes = types;
            }

            private string HeaderImageFile
            {
                get
                {
                    // The icon file name comes from the log entry itself.
                    return TheLog.IconFilename;
                }
            }

            public override string RenderedHtml
            {
                get
                {
                    string classnameroot = "event";
                    // Despite its name, imgname holds the full img tag, which fills placeholder
                    // {4}.
                    string imgname = string.Format("<img src='{0}Images/Misc/{1}' align=absmiddle />", UserHelper.SelectedSkinVPath, HeaderImageFile);
                    string rowhtml = "<div class=\"{3}\">" +
                                     "<div class=\"header\"><span  class='eventicon'>{4}</span> {0} {1} - {2}</div>" +
                                     "</div>";
                    // The log description is treated as a global resource key and resolved before
                    // display.
                    return String.Format(rowhtml,
                                         UserHelper.CurrentUser.TimeZone.ConvertFromUtc(TheLog.EventDateUTC).ToShortDateString(),
                                         UserHelper.CurrentUser.TimeZone.ConvertFromUtc(TheLog.EventDateUTC).
                                             ToShortTimeString(), EvbeDex.Common.ResourceManager.GetGlobalResourceString(TheLog.Description),
                                         classnameroot, imgname);
                }
            }
        }
        #endregion

        #region Nested type: gridItemMoreHiddenItems
        /// <summary>
        /// Marker row that BindData appends after the cap is reached. It is added after sorting, so
        /// its unset date has no effect, and it never counts toward paging.
        /// </summary>
        private class gridItemMoreHiddenItems : gridItem
        {
            public gridItemMoreHiddenItems(TicketViewer theControl)
            {
                this.TheControl = theControl;
            }

            public override string RenderedHtml
            {
                get
                {
                    return string.Format("<div class=\"event\"><div class=\"header\">{0}</div></div>", Strings.UserControls.TicketControls.TicketViewer.MoreItemsHidden);
                }
            }
        }
        #endregion

        #region Nested type: gridItemReply
        private class gridItemReply : gridItem
        {
            /// <summary>
            /// TheAgent is null when the sender is not found among agents.
            /// </summary>
            public readonly UserEntity TheAgent;
            public readonly TicketMessageEntity TheReply;
            public readonly TicketEntity TheTicket;
            /// <summary>
            /// Filled by GetEmails after construction; its count decides the icon and the
            /// attachments header line.
            /// </summary>
            public readonly List<TicketAttachmentEntity> TheAttachments = new List<TicketAttachmentEntity>();
            /// <summary>
            /// Set only on the first reply GetEmails processes; that row alone carries the
            /// ExpandAll and CollapseAll buttons, whose ids are fixed.
            /// </summary>
            public bool IsFirst;
            public bool IsFirstFrom;
            public bool IsFirstTo;
            /// <summary>
            /// Set by GetEmails; together with IsFirstFrom and IsFirstTo it decides whether the
            /// body starts shown.
            /// </summary>
            public bool OverloadShowExpanded;

            public gridItemReply(TicketViewer theControl, TicketEntity ticket, TicketMessageEntity reply, UserEntity agent)
            {
                TheControl = theControl;
                DateEnteredUTC = reply.DateReceivedUTC;
                CountsTowardsPaging = true;
                TheTicket = ticket;
                TheReply = reply;
                TheAgent = agent;
            }

            private string RenderClassNameRoot
            {
                get
                {
                    // Direction picks the CSS class, outgoing or incoming.
                    if (TheReply.MessageDirection == TicketMessageEntity.Direction_ToCustomer)
                        return "replyout";
                    else
                        return "replyin";
                }
            }

            private string Description
            {
                get
                {
                    bool trimmed, altered;
                    // Bodies are trimmed at 10000; trimmed or altered bodies get a link to the
                    // full message.
                    string desc = TheReply.GetBodyContentTrimmed(10000, out trimmed, out altered);
                    // Bodies that are empty after HTML is stripped are shown as the no-text
                    // string.
                    if (String.IsNullOrEmpty(desc) || HtmlConverter.HtmlToPlainText(desc).Trim().Length == 0)
                        desc = GlobalStrings.NoText;
                    if (trimmed)
                        desc = desc + "<br/><br/>" +
                                string.Format(GlobalStrings.TicketTruncated,
                                              "<a href='" + UrlFactory.GetTicketBodyUrl(TheReply.TicketMessageID, TheTicket.TicketNumber) + "' target='_blank'>",
                                              "</a>");
                    else if (altered)
                        desc = desc + "<br/><br/>" +
                                string.Format(GlobalStrings.TicketAltered,
                                              "<a href='" + UrlFactory.GetTicketBodyUrl(TheReply.TicketMessageID, TheTicket.TicketNumber) + "' target='_blank'>",
                                              "</a>");

                    return desc;
                }
            }

            /// <summary>
            /// Header sender text: the raw From address for mail not sent to the customer,
            /// otherwise the agent as "Display Name (username)", or the unknown-agent text when no
            /// agent was found.
            /// </summary>
            private string SenderLong
            {
                get
                {
                    if (!TheReply.ToCustomer)
                        return TheReply.FromAddress.Replace("{", "{{").Replace("}", "}}");
                    string sender = "unknown agent";
                    if (TheAgent != null)
                    {
                        sender = string.Format("{0} ({1})", TheAgent.DisplayName, TheAgent.UserName);
                    }
                    return sender.Replace("{", "{{").Replace("}", "}}");
                }
            }

            /// <summary>
            /// Builds the header items (From or To when they differ from the customer, CC, subject,
            /// attachments), the action buttons and the body, which is hidden unless one of the
            /// three expand flags is set.
            /// </summary>
            public override string RenderedHtml
            {
                get
                {
                    string img = UserHelper.SelectedSkinVPath + "Images/Icons/MessageView/email.gif";
                    List<TicketAttachmentEntity> attachmentsList = TheAttachments;

                    #region Create the header row
                    var headerList = new StringBuilder();
                    headerList.Append("<tr><td class='bodyheaderitems'><table cellspacing=0 cellpadding=0 border=0>");
                    // Address parsing errors are swallowed, so a malformed From only drops the
                    // From line rather than the whole row.
                    try
                    {
                        // Watch for emails where the sent from and sent to are the same
                        string[] messagefromaddresses = EmailParser.GetEmailAddresses(TheReply.FromAddress ?? "");
                        string[] ticketcustomeraddresses = EmailParser.GetEmailAddresses(TheTicket.CustomerEmailAddress ?? "");
                        Array.Sort(messagefromaddresses, StringComparer.InvariantCultureIgnoreCase);
                        Array.Sort(ticketcustomeraddresses, StringComparer.InvariantCultureIgnoreCase);
                        string messagefromaddressescommadelimited = string.Join(";", messagefromaddresses);
                        string ticketcustomeraddressescommadelimited = string.Join(";", ticketcustomeraddresses);
                        // From is shown only for incoming mail whose sorted sender set differs
                        // from the ticket's customer addresses; comparing the sorted joins ignores
                        // address order and case.
                        if (!TheReply.ToCustomer && !(messagefromaddressescommadelimited.EqualsInvariant(ticketcustomeraddressescommadelimited)) && messagefromaddressescommadelimited.Length > 0)
                        {
                            // HilitedResult to from:
                            string hilitedaddress = HilitedResult(HttpUtility.HtmlEncode(TheReply.FromAddress));
                            headerList.Append(string.Format(headerItemFormatString, GlobalStrings.From, hilitedaddress));
                        }
                    }
                    catch { }

                    // Mirror of the From check for mail sent to the customer: To is shown only
                    // when it differs from the ticket's customer addresses.
                    try
                    {
                        // Watch for emails where the sent from and sent to are the same
                        string[] messagetoaddresses = EmailParser.GetEmailAddresses(TheReply.ToAddress ?? "");
                        string[] ticketcustomeraddresses = EmailParser.GetEmailAddresses(TheTicket.CustomerEmailAddress ?? "");
                        Array.Sort(messagetoaddresses, StringComparer.InvariantCultureIgnoreCase);
                        Array.Sort(ticketcustomeraddresses, StringComparer.InvariantCultureIgnoreCase);
                        string messagetoaddressescommadelimited = string.Join(";", messagetoaddresses);
                        string ticketcustomeraddressescommadelimited = string.Join(";", ticketcustomeraddresses);
                        if (TheReply.ToCustomer && !(messagetoaddressescommadelimited.EqualsInvariant(ticketcustomeraddressescommadelimited)) && messagetoaddressescommadelimited.Length > 0)
                        {
                            string hilitedaddress = HilitedResult(HttpUtility.HtmlEncode(TheReply.ToAddress));
                            headerList.Append(string.Format(headerItemFormatString, GlobalStrings.To, hilitedaddress));
                        }
                    }
                    catch { }

                    // CC is shown whenever the reply has any, whatever the direction.
                    if (!string.IsNullOrEmpty(TheReply.CcAddresses))
                        headerList.Append(string.Format(headerItemFormatString, GlobalStrings.CC, HilitedResult(HttpUtility.HtmlEncode(TheReply.CcAddresses))));
                    // The subject line appears only when something is left after the ticket number
                    // is removed; the stripped-down subject is then encoded and highlighted.
                    if (TheReply.SubjectWithoutTicket(TheTicket.TicketNumber).Length > 0)
                    {
                        // HilitedResult to subject:
                        string hilitedsubject = string.Format("{0}", TicketHelperFunctions.StripDownEmailSubject(TheReply.Subject, true));
                        headerList.Append(string.Format(headerItemFormatString, GlobalStrings.Subject, HilitedResult(HttpUtility.HtmlEncode(hilitedsubject))));
                    }

                    if (attachmentsList.Count > 0)
                    {
                        // Any attachment switches the row icon to the attachment version.
                        img = UserHelper.SelectedSkinVPath + "Images/Icons/MessageView/emailAttch.gif";
                        var attachment = new StringBuilder();
                        bool isfirst = false;
                        foreach (TicketAttachmentEntity ticketAttachment in attachmentsList)
                        {
                            // isfirst turns true after the first link, so a comma goes before
                            // every later link.
                            if (isfirst)
                                attachment.Append(", ");
                            else
                                isfirst = true;
                            // Each link points to the attachment page by id, and the file name is
                            // HTML-encoded.
                            attachment.AppendFormat("<a href='{0}Tickets/frmAttachment.aspx?attid={1}'>{2}</a> ",
                                WebPath.VirtualAppPath,
                                ticketAttachment.TicketAttachmentID,
                                HttpUtility.HtmlEncode(ticketAttachment.FileNameOriginal)
                                );
                        }
                        if (attachment.Length > 0)
                            headerList.AppendFormat(headerItemFormatString, GlobalStrings.Attachments, attachment);

                    }

                    headerList.Append("</table></td></tr>");
                    // If no header item was added, the empty wrapper table is dropped entirely.
                    if (headerList.ToString() == @"<tr><td class='bodyheaderitems'><table cellspacing=0 cellpadding=0 border=0></table></td></tr>")
                        headerList.Length = 0;
                    #endregion

                    var actionButtons = new StringBuilder();
                    actionButtons.Append("<table class='actionButtons' cellpadding='0' cellspacing='0' align='right'><tr>");
                    // The raw-content button needs a stored raw file and a local agent as viewer.
                    if (TheReply.FileIDRawContent != 0 && UserHelper.CurrentUser.IsLocalAgent)
                    {
                        actionButtons.Append(CreateRolloverButtonLink("rawcontent" + TheReply.TicketMessageID,
                                                                      GetRawContentHyperlink(TheReply),
                                                                      Strings.UserControls.TicketControls.TicketViewer.RawContent, "rawContent.gif"));
                    }
                    // Non-short-circuit '&' evaluates all three conditions; the result is the same
                    // as '&&' for these bools.
                    if (!TheReply.ToCustomer & UserHelper.CurrentUser.IsLocalAgent & TheTicket.UserID == UserHelper.CurrentUser.UserID)
                    {
                        // Quote-reply appears only on mail not sent to the customer, and only for
                        // a local agent who owns the ticket.
                        actionButtons.Append(CreateRolloverButtonLink("quotereply" + TheReply.TicketMessageID,
                                                                      GetReplyHyperlink(TheReply),
                                                                      Strings.UserControls.TicketControls.TicketViewer.QuoteReply,
                                                                      "quoteReply.gif"));
                    }
                    // Expand is visible exactly when the body starts hidden and Collapse exactly
                    // when it starts shown; both use the same condition as the body style below,
                    // so the buttons match the initial state.
                    actionButtons.Append(CreateRolloverButtonLink("expand" + TheReply.TicketMessageID,
                                                                  string.Format("javascript:Expand('{0}')", TheReply.TicketMessageID),
                                                                  Strings.UserControls.TicketControls.TicketViewer.Expand, "expand.gif", !IsFirstFrom && !IsFirstTo && !OverloadShowExpanded));
                    actionButtons.Append(CreateRolloverButtonLink("collapse" + TheReply.TicketMessageID,
                                                                  string.Format("javascript:Collapse('{0}')",
                                                                                TheReply.TicketMessageID),
                                                                  Strings.UserControls.TicketControls.TicketViewer.Collapse, "contract.gif", IsFirstFrom || IsFirstTo || OverloadShowExpanded));
                    if (IsFirst)
                    {
                        actionButtons.Append(CreateRolloverButtonLink("expandall", "javascript:ExpandAll()",
                                                                      Strings.UserControls.TicketControls.TicketViewer.ExpandAll, "expandAll.gif"));
                        actionButtons.Append(CreateRolloverButtonLink("collapseall", "javascript:CollapseAll()",
                                                                      Strings.UserControls.TicketControls.TicketViewer.CollapseAll, "contractAll.gif"));
                    }
                    actionButtons.Append("</tr></table>");

                    string extra = "";
                    // Replies from linked tickets are labelled as coming from a related item.
                    if (TheReply.TicketID != TheTicket.TicketID)
                        extra = String.Format(" ({0})", Strings.UserControls.TicketControls.TicketViewer.FromRelatedItem);
                    string headerrow = string.Format(
                        "{0} - {1}{2}",
                        UserHelper.CurrentUser.TimeZone.ConvertFromUtc(TheReply.DateReceivedUTC).ToShortDateAndTimeString(false),
                        HttpUtility.HtmlEncode(SenderLong),
                        extra
                        );

                    // Placeholders left after concatenation: {0} message id for the body id, {1}
                    // body style, {2} header items, {3} body.
                    string rowhtml = Text_OuterWrapper_Start(RenderClassNameRoot) + Text_HeaderBar("header", "eventicon", img, headerrow, actionButtons.ToString()) +
                        "<div class='body' id='bodydiv{0}' style='{1}'><table cellpadding=0 cellspacing=0 width=100%>{2}<tr><td class='bodytext'>{3}</td></tr></table></div>" +
                        Text_OuterWrapper_End();
                    // The body goes through HilitedResult as HTML, so highlights that land inside
                    // tags are undone by its final regex.
                    return String.Format(rowhtml,
                                         TheReply.TicketMessageID,
                                         IsFirstFrom || IsFirstTo || OverloadShowExpanded ? "" : "display: none;",
                                         headerList,
                                         HilitedResult(Description)
                            );
                }
            }

            /// <summary>
            /// Builds a script link that opens the reply form for this ticket with this message
            /// quoted, either in a popup or in the parent window.
            /// </summary>
            private static string GetReplyHyperlink(TicketMessageEntity TheReply)
            {
                string urlbase = string.Format(
                                 WebPath.VirtualAppPath +
                                 "Tickets/frmTicket.aspx?ticketid={0}&pagemode=MyTickets&showreply=true&RespondToReplyID={1}",
                                 TheReply.TicketID,
                                 TheReply.TicketMessageID);

                // The user setting defaults to true, so users who have never set it get the popup.
                string setting = UserSettingsCache.GetBoolSetting(UserHelper.CurrentUser.UserID, UserSettingEntity.Keys.ReplyModePopup, true) ? "popup" : "frame";
                // The reply mode set to frame (popup off) navigates the parent window; otherwise,
                // including when unset, a popup opens.
                switch (setting)
                {
                    case "frame":
                        return string.Format("javascript:parent.location.href='{0}'", urlbase);
                    default:
                        // The popup URL gains popup=true, and the window name contains the ticket
                        // id.
                        return string.Format("javascript:GenericPopup('{0}&popup=true', 'replyTicket{1}', 'width=850,height=500,resizable=yes')",
                                                                     urlbase,
                                                                     TheReply.TicketID);
                }
            }

            /// <summary>
            /// Opens the raw message content in a popup sized 850 by 500, named after the raw file
            /// id.
            /// </summary>
            private static string GetRawContentHyperlink(TicketMessageEntity TheReply)
            {
                string urlbase = UrlFactory.GetRawContentUrl(TheReply.FileIDRawContent);
                return string.Format("javascript:GenericPopup('{0}', 'rawcontent{1}', 'width=850,height=500,resizable=yes,scrollbars=yes')",
                                     urlbase,
                                     TheReply.FileIDRawContent);
            }
        }
        #endregion

        /// <summary>
        /// Categories of history rows; callers may pass several, and All turns on every category.
        /// </summary>
        public enum VisibilityFlags
        {
            Notes,
            Resolutions,
            Events,
            Emails,
            All
        }
    }
}
