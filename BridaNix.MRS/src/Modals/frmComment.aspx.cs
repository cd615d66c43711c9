/*
 * Backs a small popup that adds or edits one comment on a ticket, task, chat or user, or on a
 * ticket or task whose comments are held in the session. The query string picks the target:
 * commenttype chooses a CommentType, and lazily read properties supply the ids, session key and
 * list index, each cached in its field once it holds a non-default value. On first load Page_Load
 * fills the comment-type list, then the matching LoadFrom method prefills the form when editing.
 * Save dispatches to the matching SaveTo method, which either writes an entity through the data
 * layer or changes the session list. Text is HTML-encoded when saved and decoded when shown, and
 * both buttons end by emitting script that calls ClosePopup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using EvbeDex.Common;
using BridaNix.Data;
using BridaNix.Data.Enums;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.SessionDataClasses;

namespace BridaNix.MRS.Modals
{
    public partial class frmComment : HelperClasses.CustomPage
    {
        #region fields and objects

        private int _chatId;
        private int _commentId;
        /// <summary>
        /// Starts at -1 so that CommentIndex can tell "no index given" apart from index 0, the
        /// first comment in a session list.
        /// </summary>
        private int _commentIndex = -1;
        /// <summary>
        /// Empty means "not read yet"; SessionId re-reads the query string while it stays empty.
        /// </summary>
        private string _sessionId = "";
        private int _taskId;
        private int _ticketId;
        private int _userId;
        private CommentType _type;

        /// <summary>
        /// Parsed from the commenttype query value; None stands for a missing or unrecognised
        /// value, and then neither loading nor saving does anything but close the popup.
        /// </summary>
        public enum CommentType
        {
            None,
            Ticket,
            Chat,
            Task,
            TicketSession,
            TaskSession,
            User,
        }

        #endregion

        #region properties

        private CommentType Type
        {
            get
            {
                // None doubles as "not parsed yet", so an unrecognised value is parsed again on
                // every access and Type keeps returning None.
                if (_type == CommentType.None)
                {
                    var tmpVal = Request.QueryString["commenttype"];
                    if (tmpVal != null)
                    {
                        // Matching is case-insensitive and ignores surrounding spaces, so "
                        // TicketSession " selects TicketSession.
                        switch (tmpVal.Trim().ToLowerInvariant())
                        {
                            case "ticket":
                                _type = CommentType.Ticket;
                                break;
                            case "chat":
                                _type = CommentType.Chat;
                                break;
                            case "task":
                                _type = CommentType.Task;
                                break;
                            case "ticketsession":
                                _type = CommentType.TicketSession;
                                break;
                            case "tasksession":
                                _type = CommentType.TaskSession;
                                break;
                            case "user":
                                _type = CommentType.User;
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
                // Zero is both the default and the "not read" marker; a missing or unparsable
                // ticketId leaves 0, and the query string is read again on the next access.
                if (_ticketId == 0)
                {
                    var tmpVal = Request.QueryString["ticketId"];
                    if (tmpVal != null)
                        int.TryParse(tmpVal, out _ticketId);
                }

                return _ticketId;
            }
        }

        private int TaskId
        {
            get
            {
                if (_taskId == 0)
                {
                    var tmpVal = Request.QueryString["taskId"];
                    if (tmpVal != null)
                        int.TryParse(tmpVal, out _taskId);
                }

                return _taskId;
            }
        }

        private int UserID
        {
            get
            {
                if (_userId == 0)
                {
                    var tmpVal = Request.QueryString["userId"];
                    if (tmpVal != null)
                        int.TryParse(tmpVal, out _userId);
                }

                return _userId;
            }
        }

        private int ChatId
        {
            get
            {
                if (_chatId == 0)
                {
                    var tmpVal = Request.QueryString["chatId"];
                    if (tmpVal != null)
                        int.TryParse(tmpVal, out _chatId);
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
                    var tmpVal = Request.QueryString["commentId"];
                    if (tmpVal != null)
                        int.TryParse(tmpVal, out _commentId);
                }

                return _commentId;
            }
        }

        private string SessionId
        {
            get
            {
                // Falls back to TicketUniqueID when sessionId is absent, so a ticket form that
                // passes only its unique id still finds its session list; with neither present the
                // value stays empty and the session paths close the popup.
                if (_sessionId.Length == 0) _sessionId = Request.QueryString["sessionId"] ?? Request.QueryString["TicketUniqueID"] ?? "";

                return _sessionId;
            }
        }

        private int CommentIndex
        {
            get
            {
                // Only a missing commentIndex keeps -1; a value that fails to parse leaves 0,
                // because TryParse writes 0 on failure, and then the first list entry is
                // addressed.
                if (_commentIndex == -1)
                {
                    var tmpVal = Request.QueryString["commentIndex"];
                    if (tmpVal != null)
                        int.TryParse(tmpVal, out _commentIndex);
                }

                return _commentIndex;
            }
        }

        private bool isResolution { get; set; }

        #endregion

        #region events

        protected override void OnInit(EventArgs e)
        {
            CancelIcon.Click += CancelIcon_Click;
            // Any non-empty isResolution value, even "false", turns the flag on; it only
            // preselects the comment type for new ticket comments.
            if (!Request.QueryString["isResolution"].IsNullOrEmpty())
            {
                isResolution = true;
            }
            else
            {
                isResolution = false;
            }

            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, so the title, popup size and no-cache
            // head items are always present.
            Title = GlobalStrings.Comment;
            PopupStyle = PopupType.Small;
            AddNoCacheHeadItems();
            // Prefilling only on the first request keeps the user's edits in the drop-down and
            // text box when the Save postback arrives.
            if (!IsPostBack)
            {
                // The list must be filled before the LoadFrom methods run, since they set
                // ddlCommentType.SelectedValue to one of its items.
                LoadCommentTypeList();
                switch (Type)
                {
                    case CommentType.Ticket:
                        LoadFromTicket();
                        break;
                    case CommentType.Task:
                        LoadFromTask();
                        break;
                    case CommentType.Chat:
                        LoadFromChat();
                        break;
                    case CommentType.TicketSession:
                        LoadFromTicketSession();
                        break;
                    case CommentType.TaskSession:
                        LoadFromTaskSession();
                        break;
                    case CommentType.User:
                        LoadFromUser();
                        break;
                }
            }

            // Width and focus are set on every request, so the note box stays full width and
            // focused after a postback as well.
            txtNote.Width = new Unit(99, UnitType.Percentage);
            txtNote.Focus();
        }

        protected void SaveIcon_Click(object sender, EventArgs e)
        {
            // Each SaveTo method may return early when a permission check fails, and Save still
            // closes the popup below, so a refused edit ends with no message.
            switch (Type)
            {
                case CommentType.Ticket:
                    SaveToTicket();
                    break;
                case CommentType.Task:
                    SaveToTask();
                    break;
                case CommentType.Chat:
                    SaveToChat();
                    break;
                case CommentType.TicketSession:
                    SaveToTicketSession();
                    break;
                case CommentType.TaskSession:
                    SaveToTaskSession();
                    break;
                case CommentType.User:
                    SaveToUser();
                    break;
            }

            // Writing the script into the InjectScript label makes the browser run ClosePopup when
            // the response renders.
            InjectScript.Text = "<script language=\"javascript\" type=\"text/javascript\">ClosePopup();</script>";
        }

        private void CancelIcon_Click(object sender, EventArgs e)
        {
            InjectScript.Text = "<script language=\"javascript\" type=\"text/javascript\">ClosePopup();</script>";
        }

        #endregion

        #region methods

        private void SaveToTicket()
        {
            TicketCommentEntity itm = null;
            // A non-zero commentId means edit mode; the agent must pass
            // TicketViewer.AgentCanDeleteComment for this ticket and comment, otherwise nothing is
            // saved.
            if (CommentId != 0)
            {
                // Edit existing comment
                itm = TicketCommentEntity.GetByTicketCommentID(CommentId);
                var ticket = TicketEntity.Get(TicketId);
                if (!Tickets.Controls.TicketViewer.AgentCanDeleteComment(HelperClasses.UserHelper.ManagementUser, ticket, itm))
                {
                    return;
                }
            }

            if (itm == null)
            {
                // A ticket known only by its unique id is not saved yet: its notes wait in the session under that id
                if (TicketId == 0)
                {
                    SaveToTicketSession();
                    return;
                }
                // Create a new comment
                itm = new TicketCommentEntity();
                itm.UserID = HelperClasses.UserHelper.ManagementUser.UserID;
                itm.TicketID = TicketId;
                itm.DateEnteredUTC = DateTime.UtcNow;
            }

            // Stored HTML-encoded; LoadFromTicket decodes it again, so "a<b" is saved as "a&lt;b"
            // and shown back as "a<b".
            itm.CommentText = Server.HtmlEncode(txtNote.Text);
            // The drop-down values are CommentTypeID strings written by LoadCommentTypeList, so
            // parsing them yields the chosen type id.
            itm.CommentTypeID = int.Parse(ddlCommentType.SelectedValue);
            // Each save marks the comment as not indexed, whether new or edited.
            itm.IsIndexed = false;
            itm.Save(HelperClasses.UserHelper.ManagementUser.UserID);
        }

        private void SaveToTask()
        {
            // Without the TaskManagement comment permission the method returns before touching
            // anything, for both new and edited comments.
            if (!HelperClasses.UserHelper.ManagementUser.HasEmployeePermission(RolePermissionsArea.TaskManagement, RolePageActionPermissionTypes.Comment)) return;

            TaskCommentEntity itm = null;
            if (CommentId != 0)
            {
                // Edit existing comment
                itm = TaskCommentEntity.Get(CommentId);
                // System administrators may edit any task comment; other users may edit their own
                // comments, or any comment on a task they own.
                if (!HelperClasses.UserHelper.ManagementUser.IsSysAdmin)
                {
                    if (HelperClasses.UserHelper.ManagementUser.UserID != itm.UserID)
                    {
                        var task = TaskEntity.Get(TaskId);
                        // When the task has no owner, task.UserID is null and the lifted
                        // comparison is already unequal, so the edit is refused.
                        if (HelperClasses.UserHelper.ManagementUser.UserID != task.UserID || !task.UserID.HasValue) return;
                    }
                }
            }

            if (itm == null)
            {
                // Create a new comment
                itm = new TaskCommentEntity();
                itm.UserID = HelperClasses.UserHelper.ManagementUser.UserID;
                itm.TaskID = TaskId;
                itm.DateEnteredUTC = DateTime.UtcNow;
            }

            itm.CommentText = Server.HtmlEncode(txtNote.Text);
            itm.CommentTypeID = int.Parse(ddlCommentType.SelectedValue);
            itm.IsIndexed = false;
            itm.Save(HelperClasses.UserHelper.ManagementUser.UserID);
        }

        private void SaveToChat()
        {
            ChatCommentEntity itm = null;
            if (CommentId != 0)
            {
                // Edit existing comment
                itm = ChatCommentEntity.Get(CommentId);
                var chat = ChatEntity.Get(ChatId);
                // Unlike the ticket check, this passes CurrentUser's id rather than
                // ManagementUser, and a failed check returns without saving.
                if (!Chat.Controls.ChatViewer.AgentCanDeleteComment(chat, itm, HelperClasses.UserHelper.CurrentUser.UserID))
                {
                    return;
                }
            }

            if (itm == null)
            {
                // Create a new comment
                itm = new ChatCommentEntity();
                itm.UserID = HelperClasses.UserHelper.ManagementUser.UserID;
                itm.ChatID = ChatId;
                itm.DateEnteredUTC = DateTime.UtcNow;
            }

            itm.CommentText = Server.HtmlEncode(txtNote.Text);
            itm.CommentTypeID = int.Parse(ddlCommentType.SelectedValue);
            itm.IsIndexed = false;
            itm.Save(HelperClasses.UserHelper.ManagementUser.UserID);
        }

        private void SaveToUser()
        {
            // A user comment has two user fields: UserID is the user the comment is about and
            // UserID_From is its author.
            UserCommentEntity itm = null;
            if (CommentId != 0)
            {
                // Edit existing comment
                itm = UserCommentEntity.Get(CommentId);
                var user = UserEntity.Get(UserID);
                // The loaded comment must belong to the user named by userId in the query string;
                // otherwise the edit is refused.
                if (user.UserID != itm.UserID) return;
                if (!Common.Controls.UserComments.AgentCanDeleteComment(HelperClasses.UserHelper.CurrentUser, itm)) return;
            }

            if (itm == null)
            {
                // Create a new comment
                itm = new UserCommentEntity();
                itm.UserID_From = HelperClasses.UserHelper.ManagementUser.UserID;
                itm.UserID = UserID;
                itm.DateEnteredUTC = DateTime.UtcNow;
            }

            itm.CommentTypeID = int.Parse(ddlCommentType.SelectedValue);
            itm.CommentText = Server.HtmlEncode(txtNote.Text);
            // Unlike the other entity paths, IsIndexed is not set here.
            itm.Save(HelperClasses.UserHelper.ManagementUser.UserID);
        }

        /// <summary>
        /// Works on the in-memory list for a ticket that has no database row yet; nothing is
        /// written to the database here.
        /// </summary>
        private void SaveToTicketSession()
        {
            if (SessionId.Length == 0)
            {
                InjectScript.Text = "<script>ClosePopup();</script>";
                return;
            }

            var comments = GetTicketCommentsFromSession(SessionId);

            if (comments == null)
            {
                InjectScript.Text = "<script>ClosePopup();</script>";
                return;
            }

            // Any index of 0 or more edits that list entry in place; an index past the end makes
            // ElementAt throw ArgumentOutOfRangeException.
            var editExisting = CommentIndex >= 0;
            var txt = Server.HtmlEncode(txtNote.Text);
            var commentType = int.Parse(ddlCommentType.SelectedValue);
            if (editExisting)
            {
                // The entry is changed on the list object held in the session, and nothing writes
                // the list back afterwards.
                var comment = comments.ElementAt(CommentIndex);
                comment.CommentText = txt;
                comment.CommentTypeID = commentType;
                comment.IsIndexed = false;
            }
            else
            {
                // New entries get TicketID from the query string, which is 0 when SaveToTicket
                // redirected here for an unsaved ticket.
                comments.Add(new TicketCommentEntity
                {
                    UserID = HelperClasses.UserHelper.ManagementUser.UserID,
                    TicketID = TicketId,
                    CommentText = txt,
                    CommentTypeID = commentType,
                    DateEnteredUTC = DateTime.UtcNow
                });
            }
        }

        /// <summary>
        /// Mirrors SaveToTicketSession for task comments, using the task session list and TaskID.
        /// </summary>
        private void SaveToTaskSession()
        {
            if (SessionId.Length == 0)
            {
                InjectScript.Text = "<script>ClosePopup();</script>";
                return;
            }

            var comments = GetTaskCommentsFromSession(SessionId);

            if (comments == null)
            {
                InjectScript.Text = "<script>ClosePopup();</script>";
                return;
            }

            var editExisting = CommentIndex >= 0;
            var txt = Server.HtmlEncode(txtNote.Text);
            var commentType = int.Parse(ddlCommentType.SelectedValue);
            if (editExisting)
            {
                var comment = comments.ElementAt(CommentIndex);
                comment.CommentText = txt;
                comment.CommentTypeID = commentType;
                comment.IsIndexed = false;
            }
            else
            {
                comments.Add(new TaskCommentEntity
                {
                    UserID = HelperClasses.UserHelper.ManagementUser.UserID,
                    TaskID = TaskId,
                    CommentText = txt,
                    CommentTypeID = commentType,
                    DateEnteredUTC = DateTime.UtcNow
                });
            }
        }

        /// <summary>
        /// Builds the session key from the form's session id via SessionDataHelper and returns the
        /// list stored there, creating and storing an empty list on first use so later calls in the
        /// same session share it.
        /// </summary>
        private List<TicketCommentEntity> GetTicketCommentsFromSession(string sessionId)
        {
            List<TicketCommentEntity> comments;
            var sId = SessionDataHelper.GetTicketCommentSessionId(sessionId);
            var sessionObj = Session[sId];
            if (sessionObj == null)
            {
                comments = new List<TicketCommentEntity>();
                Session[sId] = comments;
            }
            else
            {
                // The cast assumes only a List<TicketCommentEntity> is ever stored under this key;
                // any other type throws InvalidCastException.
                comments = (List<TicketCommentEntity>) sessionObj;
            }

            return comments;
        }

        /// <summary>
        /// Same lazy create-and-store pattern as GetTicketCommentsFromSession, under the task
        /// comment key.
        /// </summary>
        private List<TaskCommentEntity> GetTaskCommentsFromSession(string sessionId)
        {
            List<TaskCommentEntity> comments;
            var sId = SessionDataHelper.GetTaskCommentSessionId(sessionId);
            var sessionObj = Session[sId];
            if (sessionObj == null)
            {
                comments = new List<TaskCommentEntity>();
                Session[sId] = comments;
            }
            else
            {
                comments = (List<TaskCommentEntity>) sessionObj;
            }

            return comments;
        }

        /// <summary>
        /// Lists every cached comment type, with display names taken from global resources, except
        /// that user comments offer only type ids 1 and 5.
        /// </summary>
        private void LoadCommentTypeList()
        {
            ddlCommentType.Items.Clear();
            foreach (var ctype in CommentTypeEntity.Cache.GetAll())
            {
                if (Type != CommentType.User || (ctype.CommentTypeID == 1 || ctype.CommentTypeID == 5))
                {
                    var ctypeName = ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(ctype.DisplayName);
                    ddlCommentType.Items.Add(new ListItem(ctypeName, ctype.CommentTypeID.ToString()));
                }
            }
        }

        private void LoadFromTicket()
        {
            var uidStr = Request.QueryString["TicketUniqueID"];
            // Either a numeric ticket id or a TicketUniqueID is enough to open the form; with
            // neither, the popup closes at once.
            if (TicketId == 0 && string.IsNullOrEmpty(uidStr))
            {
                InjectScript.Text = "<script>ClosePopup();</script>";
                return;
            }

            if (CommentId != 0)
            {
                // Loading happens only on the first request; the decoded text and type are then
                // carried by the controls into the Save postback.
                var comment = TicketCommentEntity.GetByTicketCommentID(CommentId);
                ddlCommentType.SelectedValue = comment.CommentTypeID.ToString();
                txtNote.Text = HttpUtility.HtmlDecode(comment.CommentText);
            }
            else
            {
                if (isResolution)
                {
                    //Type is Resolution
                    ddlCommentType.SelectedValue = 2.ToString();
                }
            }
        }

        /// <summary>
        /// Accepts a numeric taskId or a TaskUniqueID, like LoadFromTicket, but a new task comment
        /// gets no preselected type.
        /// </summary>
        private void LoadFromTask()
        {
            var uidStr = Request.QueryString["TaskUniqueID"];
            if (TaskId == 0 && string.IsNullOrEmpty(uidStr))
            {
                InjectScript.Text = "<script>ClosePopup();</script>";
                return;
            }

            if (CommentId != 0)
            {
                var comment = TaskCommentEntity.Get(CommentId);
                ddlCommentType.SelectedValue = comment.CommentTypeID.ToString();
                txtNote.Text = HttpUtility.HtmlDecode(comment.CommentText);
            }
        }

        private void LoadFromChat()
        {
            // Chat comments need a numeric chatId; there is no unique-id fallback.
            if (ChatId == 0)
            {
                InjectScript.Text = "<script>ClosePopup();</script>";
                return;
            }

            if (CommentId != 0)
            {
                var comment = ChatCommentEntity.Get(CommentId);
                ddlCommentType.SelectedValue = comment.CommentTypeID.ToString();
                txtNote.Text = HttpUtility.HtmlDecode(comment.CommentText);
            }
        }

        private void LoadFromUser()
        {
            // User comments need a numeric userId; a missing or unparsable one closes the popup.
            if (UserID == 0)
            {
                InjectScript.Text = "<script>ClosePopup();</script>";
                return;
            }

            if (CommentId != 0)
            {
                var comment = UserCommentEntity.Get(CommentId);
                ddlCommentType.SelectedValue = comment.CommentTypeID.ToString();
                txtNote.Text = HttpUtility.HtmlDecode(comment.CommentText);
            }
        }

        /// <summary>
        /// Prefills from the task comment list in the session when commentIndex is given; without
        /// one the form stays empty for a new comment.
        /// </summary>
        private void LoadFromTaskSession()
        {
            if (SessionId.Length == 0)
            {
                InjectScript.Text = "<script>ClosePopup();</script>";
                return;
            }

            var comments = GetTaskCommentsFromSession(SessionId);

            if (comments == null)
            {
                InjectScript.Text = "<script>ClosePopup();</script>";
                return;
            }

            // -1 means no index was passed, so the form opens for a new comment.
            if (CommentIndex != -1)
            {
                var comment = comments.ElementAt(CommentIndex);
                // ElementAt throws rather than returning null when the index is past the end, so
                // this check only guards against null entries stored in the list.
                if (comment != null)
                {
                    ddlCommentType.SelectedValue = comment.CommentTypeID.ToString();
                    txtNote.Text = HttpUtility.HtmlDecode(comment.CommentText);
                }
            }
        }

        private void LoadFromTicketSession()
        {
            if (SessionId.Length == 0)
            {
                InjectScript.Text = "<script>ClosePopup();</script>";
                return;
            }

            var comments = GetTicketCommentsFromSession(SessionId);

            if (comments == null)
            {
                InjectScript.Text = "<script>ClosePopup();</script>";
                return;
            }

            // As with the task list, an index addresses an entry in the session list; without one,
            // the resolution flag can preselect the type for a new comment.
            if (CommentIndex != -1)
            {
                var comment = comments.ElementAt(CommentIndex);
                if (comment != null)
                {
                    ddlCommentType.SelectedValue = comment.CommentTypeID.ToString();
                    txtNote.Text = HttpUtility.HtmlDecode(comment.CommentText);
                }
            }
            else
            {
                if (isResolution)
                {
                    //Type is Resolution
                    ddlCommentType.SelectedValue = 2.ToString();
                }
            }

        }
        #endregion
    }
}
