/*
 * Shows a popup where an agent adds or edits a note on a ticket, on a chat, or on a ticket with no
 * database id, whose notes are kept in the ASP.NET session. The target kind and the ids come from
 * the query string. Properties read them on first use and keep them in fields for the rest of the
 * request. On the first request the page fills the comment type list and loads any existing note
 * into the form. On Save the same target kind picks a save path, and the page then closes itself
 * by putting a ClosePopup script into InjectScript. Note text is stored HTML-encoded and decoded
 * again when shown for editing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Common;
using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Security;
using BridaNix.HelperClasses.SessionDataClasses;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.UserControls.ChatControls;
using BridaNix.MRS.UserControls.TicketControls;

namespace BridaNix.MRS.UserControls.Popups
{
    public class frmComment : CustomPage
    {
        /// <summary>
        /// None means the query string named no known target. In that case loading and saving both
        /// do nothing, and Save only closes the popup.
        /// </summary>
        public enum CommentType
        {
            None,
            Ticket,
            Chat,
            Session,
        }

        protected Label InjectScript;
        protected ButtonBarIcon CancelIcon;
        protected ButtonBarIcon SaveIcon;
        protected SettingsContainer SettingsContainer1;
        protected DropDownSetting ddlCommentType;
        protected SettingsContainer SettingsContainer2;
        protected MultiLineTextSetting txtNote;

        /// <summary>
        /// Each field starts at a value that means "not read yet". A query value that is missing or
        /// resolves to that same value is therefore read again on every access.
        /// </summary>
        private CommentType _type = CommentType.None;
        private int _ticketId = 0;
        private int _chatId = 0;
        private string _sessionId = "";
        private int _commentId = 0;
        private int _commentIndex = -1;

        private CommentType Type
        {
            get
            {
                // Matching trims and ignores case, so "Chat " selects Chat. An unknown value
                // leaves None, so the query string is checked again on the next access.
                if (_type == CommentType.None)
                {
                    string commenttype = Request.QueryString["commenttype"];
                    if (commenttype != null)
                    {
                        switch (commenttype.Trim().ToLowerInvariant())
                        {
                            case "ticket":
                                _type = CommentType.Ticket;
                                break;
                            case "chat":
                                _type = CommentType.Chat;
                                break;
                            case "session":
                                _type = CommentType.Session;
                                break;
                        }
                    }
                }
                return _type;
            }
        }

        private int TicketId
        {
            get
            {
                if (_ticketId == 0)
                {
                    string ticketid = Request.QueryString["ticketId"];
                    // TryParse writes 0 when parsing fails, so a non-numeric ticketId behaves
                    // exactly like a missing one.
                    if (ticketid != null)
                        int.TryParse(ticketid, out _ticketId);
                }
                return _ticketId;
            }
        }

        private int ChatId
        {
            get
            {
                if (_chatId == 0)
                {
                    string chatid = Request.QueryString["chatId"];
                    if (chatid != null)
                        int.TryParse(chatid, out _chatId);
                }
                return _chatId;
            }
        }

        private int CommentId
        {
            get
            {
                if (_commentId == 0)
                {
                    string commentId = Request.QueryString["commentId"];
                    if (commentId != null)
                        int.TryParse(commentId, out _commentId);
                }
                return _commentId;
            }
        }

        private string SessionId
        {
            get
            {
                // When sessionId is absent, the TicketUniqueID parameter is used instead. This is
                // how a Ticket request without a ticketId reaches session storage through
                // SaveToTicket.
                if (_sessionId.Length == 0)
                    _sessionId = Request.QueryString["sessionId"] ?? Request.QueryString["TicketUniqueID"] ?? "";

                return _sessionId;
            }
        }

        private int CommentIndex
        {
            get
            {
                if (_commentIndex == -1)
                {
                    string strCommentIndex = Request.QueryString["commentIndex"];
                    // TryParse writes 0 on failure, so an unparsable commentIndex becomes 0 and
                    // selects the first stored note, not "no index".
                    if (strCommentIndex != null)
                        int.TryParse(strCommentIndex, out _commentIndex);
                }
                return _commentIndex;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            // The handler is attached in OnInit so that it is in place before ASP.NET raises
            // postback events for the button.
            SaveIcon.Click += SaveIcon_Click;
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            PopupStyle = PopupType.WithoutBottomButtons;

            AddNoCacheHeadItems();

            // The form is filled only on the first request. On postback the controls keep what the
            // user typed through ViewState, and reloading here would overwrite it.
            if (!IsPostBack)
            {
                LoadCommentTypeList();

                switch (Type)
                {
                    case CommentType.Ticket:
                        LoadFromTicket();
                        break;
                    case CommentType.Chat:
                        LoadFromChat();
                        break;
                    case CommentType.Session:
                        LoadFromSession();
                        break;
                }
            }

            //keep this outside the postback part otherwise height gets reset when on postback
            txtNote.Width = Unit.Percentage(99);
            txtNote.Focus();

            // The script sizes the note area from the Scrollable element. For example, a height of
            // 500 with a first container of 100 gives 500 - 100 - 60 = 340 for the note cell and
            // 300 for the textbox. ClientIDs are written in so the script finds the rendered
            // controls.
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "CommentDoResize", @"
		        document.AdditionalResizeEvent = function() { CommentDoResize(); }
        		function CommentDoResize()
		        {
			        var scrollableHeight = document.getElementById('Scrollable').offsetHeight;
                    var setContainer1Height = document.getElementById('" + SettingsContainer1.ClientID + @"').offsetHeight;
                    var noteHeight = scrollableHeight - setContainer1Height - 60;

                    adjustedPageHeight = AdjustForSize(noteHeight, '" + SettingsContainer2.ClientID + @"');
			        adjustedPageHeight = AdjustForSize(noteHeight, '" + txtNote.Cells[0].ClientID + @"');
			        STR_SetHeightWithPaddingFix('" + txtNote.TextBox.ClientID + @"', noteHeight - 40);
		        }", true);
        }

        private void SaveIcon_Click(object sender, EventArgs e)
        {
            switch (Type)
            {
                case CommentType.Ticket:
                    SaveToTicket();
                    break;
                case CommentType.Chat:
                    SaveToChat();
                    break;
                case CommentType.Session:
                    SaveToSession();
                    break;
            }

            // This runs even when a save path returned early, such as after a refused permission
            // check, so the popup closes without a message.
            InjectScript.Text = "<script>ClosePopup();</script>";
        }

        private void SaveToTicket()
        {
            TicketCommentEntity comment = null;
            // A commentId means an existing note is being edited. The agent's admin groups and the
            // ticket are passed to TicketViewer to decide whether this user may change it.
            if (CommentId != 0)
            {
                comment = TicketCommentEntity.GetByTicketCommentID(CommentId);
                TicketEntity ticket = TicketEntity.Get(TicketId);
                List<UserInGroupEntity> groups = UserInGroupCache.GetAdminGroupsByUser(UserHelper.ManagementUser.UserID);

                if (!TicketViewer.AgentCanModifyComment(UserHelper.ManagementUser, ticket, comment, groups))
                    return;
            }

            // This is reached with no comment when no commentId was given, so a new note is built
            // for the ticket.
            if (comment == null)
            {
                // A ticket known only by its unique id is not saved yet: its notes wait in the session under that id
                if (TicketId == 0)
                {
                    SaveToSession();
                    return;
                }
                comment = new TicketCommentEntity
                {
                    UserID = UserHelper.ManagementUser.UserID,
                    TicketID = TicketId,
                    DateEnteredUTC = DateTime.UtcNow
                };
            }

            comment.CommentText = HttpUtility.HtmlEncode(txtNote.Text);
            // The dropdown values are the CommentTypeID strings added in LoadCommentTypeList, so
            // int.Parse throws if the list is empty.
            comment.CommentTypeID = int.Parse(ddlCommentType.SelectedValue);
            comment.IsIndexed = false;

            // Ticket comments are saved with the acting user's id. The chat save below calls Save
            // without one.
            comment.Save(UserHelper.ManagementUser.UserID);
        }

        private void SaveToChat()
        {
            ChatCommentEntity comment = null;
            if (CommentId != 0)
            {
                comment = ChatCommentEntity.Get(CommentId);
                ChatEntity chat = ChatEntity.Get(ChatId);
                List<UserInGroupEntity> groups = UserInGroupCache.GetAdminGroupsByUser(UserHelper.ManagementUser.UserID);
                
                // The chat check takes the chat, the comment and the groups, but not the user
                // itself.
                if (!ChatViewer.AgentCanModifyComment(chat, comment, groups))
                    return;
            }

            if (comment == null)
            {
                comment = new ChatCommentEntity
                {
                    UserID = UserHelper.ManagementUser.UserID,
                    ChatID = ChatId,
                    DateEnteredUTC = DateTime.UtcNow
                };
            }

            comment.CommentText = HttpUtility.HtmlEncode(txtNote.Text);
            comment.CommentTypeID = int.Parse(ddlCommentType.SelectedValue);
            comment.IsIndexed = false;

            comment.Save();
        }

        /// <summary>
        /// No database write happens here. The list returned by GetCommentCollectionFromSessionId
        /// is the object held in Session, so adding to it or editing its items changes the stored
        /// notes directly without writing the list back.
        /// </summary>
        private void SaveToSession()
        {
            if (SessionId.Length == 0)
            {
                InjectScript.Text = "<script>ClosePopup();</script>";
                return;
            }
            List<TicketCommentEntity> commentCollection = GetCommentCollectionFromSessionId(SessionId);
            if (commentCollection == null)
            {
                InjectScript.Text = "<script>ClosePopup();</script>";
                return;
            }

            bool editing = CommentIndex >= 0;

            string commentText = HttpUtility.HtmlEncode(txtNote.Text);
            int commentType = int.Parse(ddlCommentType.SelectedValue);

            if (editing)
            {
                // ElementAt throws when CommentIndex is not below the number of stored notes.
                var comment = commentCollection.ElementAt(CommentIndex);
                comment.CommentText = commentText;
                comment.CommentTypeID = commentType;
                comment.IsIndexed = false;
            }
            else
            {
                // When this is reached from SaveToTicket, TicketId is 0, so the note carries no
                // ticket id yet.
                var comment = new TicketCommentEntity
                {
                    UserID = UserHelper.ManagementUser.UserID,
                    TicketID = TicketId,
                    CommentText = commentText,
                    CommentTypeID = commentType,
                    DateEnteredUTC = DateTime.UtcNow
                };
                commentCollection.Add(comment);
            }
        }

        private List<TicketCommentEntity> GetCommentCollectionFromSessionId(string sessionId)
        {
            var cCol = new List<TicketCommentEntity>();

            // The key into Session is built by SessionDataHelper from the given id. Every caller
            // therefore shares one list per ticket unique id or session id.
            string commentSessionId = SessionDataHelper.GetCommentSessionId(sessionId);

            object obj = Session[commentSessionId];
            if (obj == null)
            {
                cCol = new List<TicketCommentEntity>();
                Session[commentSessionId] = cCol;
            }
            else
            {
                cCol = (List<TicketCommentEntity>)obj;
            }

            return cCol;
        }

        private void LoadCommentTypeList()
        {
            ddlCommentType.Items.Clear();

            foreach (var commentType in CommentTypeCache.GetAll())
            {
                // The shown text is a resource lookup on DisplayName. The item value is the type
                // id that the save paths parse.
                var name = ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(commentType.DisplayName);
                ddlCommentType.Items.Add(new System.Web.UI.WebControls.ListItem(name, commentType.CommentTypeID.ToString()));
            }
        }

        private void LoadFromTicket()
        {
            string ticketUniqueId = Request.QueryString["TicketUniqueID"];
            // A Ticket request needs either a ticketId or a TicketUniqueID. With neither, the
            // popup closes as soon as it opens.
            if (TicketId == 0 && string.IsNullOrEmpty(ticketUniqueId))
            {
                InjectScript.Text = "<script>ClosePopup();</script>";
                return;
            }

            // Only database notes are loaded on this path. Editing a note held in the session
            // needs commenttype=session together with commentIndex.
            if (CommentId != 0)
            {
                TicketCommentEntity comment = TicketCommentEntity.GetByTicketCommentID(CommentId);
                ddlCommentType.SelectedValue = comment.CommentTypeID.ToString();
                txtNote.Text = HttpUtility.HtmlDecode(comment.CommentText);
            }
        }

        private void LoadFromChat()
        {
            if (ChatId == 0)
            {
                InjectScript.Text = "<script>ClosePopup();</script>";
                return;
            }

            if (CommentId != 0)
            {
                ChatCommentEntity comment = ChatCommentEntity.Get(CommentId);
                ddlCommentType.SelectedValue = comment.CommentTypeID.ToString();
                txtNote.Text = HttpUtility.HtmlDecode(comment.CommentText);
            }
        }

        private void LoadFromSession()
        {
            if (SessionId.Length == 0)
            {
                InjectScript.Text = "<script>ClosePopup();</script>";
                return;
            }
            List<TicketCommentEntity> commentCollection = GetCommentCollectionFromSessionId(SessionId);
            if (commentCollection == null)
            {
                InjectScript.Text = "<script>ClosePopup();</script>";
                return;
            }

            // A value of -1 means a new note. Any other index selects an existing entry, and
            // ElementAt throws when that index is past the end.
            if (CommentIndex != -1)
            {
                TicketCommentEntity comment = commentCollection.ElementAt(CommentIndex);
                if (comment != null)
                {
                    ddlCommentType.SelectedValue = comment.CommentTypeID.ToString();
                    txtNote.Text = HttpUtility.HtmlDecode(comment.CommentText);
                }
            }
        }
    }
}
