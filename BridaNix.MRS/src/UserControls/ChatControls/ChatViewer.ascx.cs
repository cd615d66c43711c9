/*
 * Renders the comments of one chat as HTML blocks, newest first, with optional highlighting of
 * search words. Agents allowed to change a comment also get edit and delete buttons. A caller may
 * set SearchTermsToHilight and then calls LoadData(chat, maxreplies, flags), which stores the
 * chat, limit and flags and rebuilds the view; until then Render writes a please-wait message. A
 * rebuild collects comment items in GetNotes, sorts them by date and binds them to ViewRepeater
 * through BindData. The delete button posts back to this control, and RaisePostBackEvent rechecks
 * permission, purges the comment and rebuilds from the stored state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using EvbeDex;
using EvbeDex.Indexing.NoiseWordFiltering;
using EvbeDex.Indexing.Stemming;
using EvbeDex.Web.Controls;

using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Indexing;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls.ChatControls
{

    public class ChatViewer : System.Web.UI.UserControl, IPostBackEventHandler
    {
        /// <summary>
        /// LoadData ORs together every flag it is given, so All, or Notes plus Resolutions, shows
        /// both kinds.
        /// </summary>
        public enum VisibilityFlags
        {
            Notes,
            Resolutions,
            All
        }

        /// <summary>
        /// GetNotes copies this into each comment item, so it must be set before LoadData to affect
        /// highlighting. An empty value means no highlighting.
        /// </summary>
        public string SearchTermsToHilight = "";

        #region class gridItem

        /// <summary>
        /// Base for one rendered row of the view; subclasses override RenderedHtml. List sorting
        /// uses CompareTo, and BindData uses CountsTowardsPaging to cap the list.
        /// </summary>
        private class gridItem : IComparable<gridItem>
        {
            #region private class stringlengthcomparer
            /// <summary>
            /// Puts longer strings first, then orders by string.CompareTo. HilitedResult uses this
            /// so a longer word comes before a shorter one in the regex alternation and is tried
            /// first, e.g. "printers" before "printer".
            /// </summary>
            private class stringlengthcomparer : IComparer<string>
            {
                #region IComparer<string> Members

                public int Compare(string x, string y)
                {
                    int retval = x.Length.CompareTo(y.Length) * -1;

                    if (retval != 0)
                        return retval;

                    return x.CompareTo(y);
                }

                #endregion
            }

            #endregion

            /// <summary>
            /// Format for one label/value row in a comment's header block: {0} is the heading, {1}
            /// the content.
            /// </summary>
            protected const string headerItemFormatString = "<tr><td class='heading'>{0}:</td><td class='content'>{1}</td></tr>";

            public bool CountsTowardsPaging;
            public DateTime DateEnteredUTC;
            public ChatViewer TheControl;

            public string SearchTermsToHilight = string.Empty;

            protected string Text_OuterWrapper_Start(string className)
            {
                return string.Format("<div class=\"{0}\">", className);
            }

            protected string Text_OuterWrapper_End()
            {
                return string.Format("</div>");
            }

            public virtual string RenderedHtml
            {
                get { return ""; }
            }

            /// <summary>
            /// Builds the header bar table. All five arguments are inserted as given, with no HTML
            /// encoding.
            /// </summary>
            protected string Text_HeaderBar(string className, string iconClassName, string iconImage, string text, string actionImages)
            {
                return
                    string.Format(
                        "<div><table class=\"{0}\" cellspacing=0 cellpadding=0 border=0 width='100%'><tr valign=middle><td><span  class='{1}'><img src='{2}' align=absmiddle /></span> {3}</td><td class='ar' nowrap>{4}</td></tr></table></div>",
                        className, iconClassName, iconImage, text, actionImages);
            }

            #region IComparable<gridItem> Members

            /// <summary>
            /// Negates the date comparison so List.Sort puts the newest item first: an item from
            /// 10:00 sorts before one from 09:00.
            /// </summary>
            public int CompareTo(gridItem other)
            {
                return -1 * DateEnteredUTC.CompareTo(other.DateEnteredUTC);
            }

            #endregion

            /// <summary>
            /// Wraps each word of input whose stem matches a stem from SearchTermsToHilight in a
            /// wordhilite span. Both texts go through the same cleaning, length filter and en-US
            /// stemming. A match is therefore by stem, while the spelling taken from input is what
            /// gets wrapped. Returns input unchanged when there are no search terms or no word
            /// matches.
            /// </summary>
            protected String HilitedResult(String input)
            {
                if (string.IsNullOrEmpty(SearchTermsToHilight))
                    return input;

                string[] delimiters = new string[] { " " };
                EvbeDex.Indexing.Stemming.IStemmer stemmer = StemmerFactory.Create("en-US");
                IndexerBase indexer = new IndexerBase();
                INoiseWordFilter noisefilter = NoiseWordFilterFactory.Create("en-US");

                List<string> searchTerms = new List<string>();

                string[] tmp = indexer.Clean(SearchTermsToHilight, false).Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                foreach (string d in tmp)
                {
                    // Keeps only words of 3 to 49 characters. Stems the noise filter flags, and
                    // repeated stems, are dropped.
                    if (d.Length > 2 && d.Length < 50)
                    {
                        string stem = stemmer.GetStem(d);

                        if (!noisefilter.IsNoiseWord(stem) && !searchTerms.Contains(stem))
                            searchTerms.Add(stem);
                    }
                }

                List<string> words = new List<string>();

                tmp = indexer.Clean(input, false).Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                foreach (string d in tmp)
                {
                    if (d.Length > 2 && d.Length < 50)
                    {
                        string stem = stemmer.GetStem(d);

                        // Collects the distinct spellings from input whose stem matches a search
                        // stem; these spellings, not the stems, make up the regex alternation.
                        if (searchTerms.Contains(stem) && !words.Contains(d))
                            words.Add(d);
                    }
                }

                if (words.Count == 0)
                    return input;

                words.Sort(new stringlengthcomparer());

                StringBuilder sb = new StringBuilder();

                foreach (string bob in words)
                {
                    if (sb.Length > 0)
                        sb.Append("|");

                    sb.Append(bob);
                }

                // Pads input with spaces so words at either end have text around them, then trims
                // the padding. Matching ignores case, so "Printer" and "printer" are both wrapped.
                string retval =
                    System.Text.RegularExpressions.Regex.Replace(
                        " " + input + " ",
                        "([\\W\\s]*)(" + sb + ")([\\W\\s]*)",
                        "${1}<span class='wordhilite'>${2}</span>${3}",
                        System.Text.RegularExpressions.RegexOptions.IgnoreCase
                        | System.Text.RegularExpressions.RegexOptions.Multiline
                        | System.Text.RegularExpressions.RegexOptions.CultureInvariant).Trim();

                // Removes a highlight span that landed inside a tag, that is after a '<' with no
                // '>' before it, and keeps the word text. Each match removes one span.
                return
                    System.Text.RegularExpressions.Regex.Replace(
                        retval,
                        "(<[^>]*)<span\\sclass='wordhilite'>([^<]*)</span>([^<]*<)",
                        "${1}${2}${3}",
                        System.Text.RegularExpressions.RegexOptions.IgnoreCase
                        | System.Text.RegularExpressions.RegexOptions.Multiline
                        | System.Text.RegularExpressions.RegexOptions.CultureInvariant);
            }
        }

        #endregion

        #region class gridItemComment

        /// <summary>
        /// Renders one chat comment. Its CountsTowardsPaging is false, so comments never lower
        /// BindData's remaining count.
        /// </summary>
        private class gridItemComment : gridItem
        {
            protected readonly ChatCommentEntity TheComment;
            protected readonly CommentTypeEntity TheCommentType;
            protected readonly UserEntity TheUser;
            /// <summary>
            /// Computed once by AgentCanModifyComment when the item is built; decides whether the
            /// edit and delete buttons are drawn.
            /// </summary>
            protected readonly bool AgentHasPermissions;

            public gridItemComment(ChatViewer theControl, ChatCommentEntity comment, CommentTypeEntity commentType, UserEntity user, bool agenthaspermissions)
            {
                TheControl = theControl;
                DateEnteredUTC = comment.DateEnteredUTC;
                CountsTowardsPaging = false;

                TheComment = comment;
                TheCommentType = commentType;
                TheUser = user;
                AgentHasPermissions = agenthaspermissions;
            }

            private String Sender
            {
                get
                {
                    string retval;
                    // Falls back to "unknown agent" when no user was found for the comment's
                    // author.
                    if (TheUser != null)
                        retval = TheUser.DisplayNameForChat;
                    else
                        retval = "unknown agent";

                    return retval;
                }
            }

            private String AvatarUrl
            {
                get
                {
                    return string.Format("{0}AvatarHandler.ashx?{1}", EvbeDex.Web.WebPath.VirtualAppPath, HelperClasses.HTTPHandlers.AvatarHandler.GetQueryStringArgs(TheUser));
                }
            }

            public override string RenderedHtml
            {
                get
                {
                    string className = "note";
                    string icon = "yellownote.gif";

                    // Resolution comments get an extra CSS class and a different icon; every other
                    // type renders as a plain note.
                    if (TheCommentType.CommentTypeID == (int)CommentTypeEntity.CommentTypes.Resolution)
                    {
                        className += " resolution";
                        icon = "Whitelist.gif";
                    }

                    string commentTypeDisplayName = TheCommentType.DisplayName;
                    // Display names starting with @ or ~ and longer than one character are looked
                    // up as resource keys; a bare "@" or "~" is shown as is.
                    if (commentTypeDisplayName.StartsWith("@") || commentTypeDisplayName.StartsWith("~"))
                    {
                        if (commentTypeDisplayName.Length > 1)
                            commentTypeDisplayName = EvbeDex.Common.ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(commentTypeDisplayName);
                    }

                    string suffix = "";
                    // Adds a suffix to comments whose ChatID differs from the chat this control
                    // shows.
                    if (TheComment.ChatID != TheControl.TheChat.ChatID)
                    {
                        suffix = string.Format(" ({0})", BridaNix.Data.Strings.UserControls.ChatControls.ChatViewer.FromRelatedItem);
                    }

                    // The date is converted from UTC to the management user's time zone for
                    // display.
                    string headerText =
                        string.Format("{0} - {1}{2}",
                                      UserHelper.ManagementUser.TimeZone.ConvertFromUtc(TheComment.DateEnteredUTC).ToShortDateAndTimeString(false),
                                      commentTypeDisplayName,
                                      suffix);

                    StringBuilder actionButtons = new StringBuilder();

                    actionButtons.Append("<table class='actionButtons' cellpadding='0' cellspacing='0' align='right'><tr>");

                    // Edit calls a client script with the comment ID. Delete posts back to this
                    // control with "delcomment=<id>", which RaisePostBackEvent handles.
                    if (AgentHasPermissions)
                    {
                        actionButtons.Append(ChatViewer.CreateRolloverButtonLink("editnote" + TheComment.ChatCommentID, string.Format("javascript:ShowEditCommentRadWindow('{0}')", TheComment.ChatCommentID), BridaNix.Data.Strings.UserControls.ChatControls.ChatViewer.EditComment, "edit.gif"));
                        actionButtons.Append(
                            ChatViewer.CreateRolloverButtonLink(
                                "delnote" + TheComment.ChatCommentID,
                                TheControl.Page.ClientScript.GetPostBackClientHyperlink(TheControl, "delcomment=" + TheComment.ChatCommentID),
                                BridaNix.Data.Strings.UserControls.ChatControls.ChatViewer.DeleteComment,
                                "delete.gif"));
                    }

                    actionButtons.Append("</tr></table>");

                    // raw_html is itself a format string: its {0} and {1} slots are filled at the
                    // end with the header rows and the comment text.
                    string raw_html =
                        Text_OuterWrapper_Start(className) +
                        Text_HeaderBar("header", "eventicon", string.Format("{0}Images/16x16/{1}", UserHelper.SelectedSkinVPath, icon), headerText, actionButtons.ToString()) +
                        "<div class='body'><table cellpadding=0 cellspacing=0 width=100%>{0}<tr><td class='bodytext'>{1}</td></tr></table></div>" +
                        Text_OuterWrapper_End();

                    StringBuilder headerItems = new StringBuilder();
                    headerItems.Append("<tr><td class='bodyheaderitems'><table cellspacing=0 cellpadding=0 border=0>");

                    headerItems.AppendFormat(headerItemFormatString, BridaNix.Data.GlobalStrings.Author, System.Web.HttpUtility.HtmlEncode(Sender));
                    headerItems.Append("</table></td></tr>");

                    // The comment text is HTML-encoded before highlighting so that only the
                    // wordhilite spans are markup. CRLFs then become <br /> tags.
                    return string.Format(raw_html, headerItems, HilitedResult(System.Web.HttpUtility.HtmlEncode(TheComment.CommentText)).Replace("\r\n", "<br />"));
                }
            }
        }

        #endregion

        #region class gridItemMoreHiddenItems

        /// <summary>
        /// Closing marker row telling the user that more items exist. BindData appends it after
        /// sorting, so its unset date has no effect on order.
        /// </summary>
        private class gridItemMoreHiddenItems : gridItem
        {
            public gridItemMoreHiddenItems(ChatViewer theControl)
            {
                TheControl = theControl;
            }

            public override string RenderedHtml
            {
                get
                {
                    string raw_html =
                        "<div class=\"event\">" +
                        "<div class=\"header\">{0}</div>" +
                        "</div>";

                    return string.Format(raw_html, BridaNix.Data.Strings.UserControls.TicketControls.TicketViewer.MoreItemsHidden);
                }
            }
        }

        #endregion

        /// <summary>
        /// Flags, MaxReplies and TheChat are set by LoadData(chat, maxreplies, flags) and reused by
        /// the parameterless LoadData, for example after a delete.
        /// </summary>
        protected VisibilityFlags[] Flags;
        /// <summary>
        /// Until this is true, Render writes a please-wait placeholder instead of the control's
        /// content.
        /// </summary>
        protected bool IsLoaded;

        /// <summary>
        /// Number of counted rows shown before the more-items marker; zero means unlimited, and
        /// BindData turns it into int.MaxValue.
        /// </summary>
        protected int MaxReplies;

        protected ChatEntity TheChat;

        protected Literal ltrlClientId;
        protected Repeater ViewRepeater;

        protected HtmlGenericControl NoResultsDiv;
        protected GlobalizedLabel GlobalizedLabel1;

        protected LinkButton DeleteNoteLinkButton;

        /// <summary>
        /// Handles the delete postback built in gridItemComment. The argument must be
        /// "delcomment=&lt;integer&gt;" and the comment must belong to TheChat. The permission
        /// check is repeated on the server before the comment is purged and the view rebuilt.
        /// TheChat must already have been set by LoadData in this request.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            // When a user deletes a note
            var responseParts = eventArgument.Split('=');
            if (responseParts[0] == "delcomment" && responseParts[1].Length > 0)
            {
                int commentID;
                if (int.TryParse(responseParts[1], out commentID))
                {
                    ChatCommentEntity thenote = ChatCommentEntity.Get(commentID);
                    if (thenote.ChatID == TheChat.ChatID)
                    {
                        List<UserInGroupEntity> adminrelations = UserInGroupCache.GetAdminGroupsByUser(UserHelper.ManagementUser.UserID);

                        if (AgentCanModifyComment(TheChat, thenote, adminrelations))
                        {
                            ChatCommentEntity.PurgeFromDatabase(commentID);
                            LoadData();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Load the page data
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Emits an empty div carrying the control's ClientID.
            ltrlClientId.Text = "<div id=\"" + ClientID + "\"></div>";
        }

        public void LoadData(ChatEntity chat, int maxreplies, params VisibilityFlags[] flags)
        {
            TheChat = chat;

            MaxReplies = maxreplies;

            Flags = flags;

            IsLoaded = true;

            LoadData();
        }

        /// <summary>
        /// Rebuilds the list from the stored state: collect comments, sort them newest first, cap
        /// them and bind them. With null or empty Flags nothing is collected and NoResultsDiv is
        /// shown.
        /// </summary>
        public void LoadData()
        {
            var items = new List<gridItem>();

            Dictionary<int, CommentTypeEntity> commentTypes = CommentTypeCache.GetDictionary();

            bool showNotes = false;
            bool showResolutions = false;

            if (Flags != null)
            {
                foreach (VisibilityFlags v in Flags)
                {
                    switch (v)
                    {
                        case VisibilityFlags.All:
                            {
                                showNotes = true;
                                showResolutions = true;
                            }
                            break;
                        case VisibilityFlags.Notes:
                            showNotes = true;
                            break;
                        case VisibilityFlags.Resolutions:
                            showResolutions = true;
                            break;
                        default:
                            break;
                    }
                }
            }

            if (showNotes || showResolutions)
                GetNotes(TheChat, items, commentTypes, showNotes, showResolutions);

            // Uses gridItem.CompareTo, so the newest comment comes first.
            items.Sort();

            List<gridItem> result = BindData(MaxReplies, items);

            NoResultsDiv.Visible = result.Count == 0;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (IsLoaded)
                base.Render(writer);
            else
                writer.WriteLine("<div class=\"NoItems\">{0}</div>", Data.GlobalStrings.PleaseWaitForData);
        }

        protected void DeleteNoteLinkButton_Command(object sender, CommandEventArgs e)
        {
        }

        /// <summary>
        /// Copies items into the bound list until the remaining count reaches zero; only items with
        /// CountsTowardsPaging lower it. With maxreplies 2 and three counting items: the first is
        /// added (2→1), then the second (1→0). At the third the count is zero, so the hidden-items
        /// marker is added instead and the loop stops. The marker appears only if an item follows
        /// the cap.
        /// </summary>
        private List<gridItem> BindData(int maxreplies, List<gridItem> items)
        {
            List<gridItem> retval = new List<gridItem>();

            if (maxreplies == 0)
                maxreplies = int.MaxValue;

            int NumReplies = maxreplies;

            foreach (gridItem obj in items)
            {
                if (NumReplies == 0)
                {
                    retval.Add(new gridItemMoreHiddenItems(this));
                    break;
                }

                retval.Add(obj);

                if (obj.CountsTowardsPaging)
                    NumReplies--;
            }

            ViewRepeater.DataSource = retval;
            ViewRepeater.DataBind();

            return retval;
        }

        public static string CreateRolloverButtonLink(string hrefid, string href, string title, string imageName)
        {
            return CreateRolloverButtonLink(hrefid, href, title, imageName, true);
        }

        /// <summary>
        /// Returns a table cell holding a link whose image swaps to the rollover copy of imageName
        /// on mouseover. When visible is false, the link is hidden with display: none. Arguments
        /// are inserted without encoding.
        /// </summary>
        public static string CreateRolloverButtonLink(string hrefid, string href, string title, string imageName, bool visible)
        {
            string up = string.Format("{0}Images/Icons/MessageView/{1}", UserHelper.SelectedSkinVPath, imageName);
            string over = string.Format("{0}Images/Icons/MessageView/rollover/{1}", UserHelper.SelectedSkinVPath, imageName);

            string style = "";
            if (!visible)
            {
                style = " style=\"display: none;\" ";
            }

            return string.Format("<td><a id=\"{5}\" href=\"{0}\" title=\"{1}\" {4}><img src='{2}' onmouseover=\"this.src='{3}'\" onmouseout=\"this.src='{2}'\" /></a></td>", href, title, up, over, style, hrefid);
        }

        /// <summary>
        /// Adds a comment item for each comment of the chat whose type is found in commentTypes and
        /// is marked ShowInlineWithEmails. Note and TransferNote types need showNotes, Resolution
        /// needs showResolutions, and any other type is always shown. Admin group memberships are
        /// fetched once and reused for every permission check.
        /// </summary>
        private void GetNotes(ChatEntity chat, List<gridItem> items, Dictionary<int, CommentTypeEntity> commentTypes, bool showNotes, bool showResolutions)
        {
            List<UserInGroupEntity> adminrelations = UserInGroupCache.GetAdminGroupsByUser(UserHelper.ManagementUser.UserID);

            foreach (ChatCommentEntity o in ChatCommentEntity.GetForChat(chat.ChatID))
            {
                CommentTypeEntity ct;
                if (commentTypes.TryGetValue(o.CommentTypeID, out ct))
                {
                    if (ct.ShowInlineWithEmails)
                    {
                        // Read as (not Note and not TransferNote) or showNotes, because && binds
                        // tighter than ||.
                        if (ct.CommentTypeID != (int)CommentTypeEntity.CommentTypes.Note && ct.CommentTypeID != (int)CommentTypeEntity.CommentTypes.TransferNote || showNotes)
                        {
                            if (ct.CommentTypeID != (int)CommentTypeEntity.CommentTypes.Resolution || showResolutions)
                            {
                                UserEntity u = UserCache.GetByUserID(o.UserID);

                                bool agenthaspermissions = AgentCanModifyComment(chat, o, adminrelations);

                                items.Add(
                                    new gridItemComment(
                                        this,
                                        o,
                                        ct,
                                        u,
                                        agenthaspermissions)
                                    { SearchTermsToHilight = SearchTermsToHilight });
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// True when the current management user is a system admin or wrote the comment. It is also
        /// true when one of the user's admin relations has a GroupID equal to the chat's GroupID.
        /// </summary>
        public static bool AgentCanModifyComment(ChatEntity chat, ChatCommentEntity comment, List<UserInGroupEntity> adminrelations)
        {
            bool AgentHasPermissions = UserHelper.ManagementUser.IsSysAdmin || UserHelper.ManagementUser.UserID == comment.UserID;
            if (!AgentHasPermissions)
            {
                foreach (var r in adminrelations)
                {
                    if (r.GroupID == chat.GroupID) AgentHasPermissions = true;
                }
            }
            return AgentHasPermissions;
        }
    }
}
