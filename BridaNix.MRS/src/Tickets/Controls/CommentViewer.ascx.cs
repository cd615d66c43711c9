/*
 * Builds the comment widgets for a ticket, drawing the comments either from the stored ticket or
 * from a list held in session state. One of the two Initialize overloads must run first. It sets
 * the mode, the source key, the comment list and Count. The container's OnLoadWidgets event then
 * calls back into the handler, which picks the session branch when a session id is set and the
 * ticket branch otherwise. The ticket branch adds every inline comment of the email type before
 * all other inline comments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using BridaNix.HelperClasses.SessionDataClasses;
using BridaNix.MRS.Common.Controls;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;


namespace BridaNix.MRS.Tickets.Controls
{
    public partial class CommentViewer : System.Web.UI.UserControl
    {
        public enum CommentModes
        {
            Tickets,
            Chats
        }

        private List<TicketCommentEntity> TicketComments { get; set; }
        private int? ticketId = null;
        private string sessionId = "";
        /// <summary>
        /// Number of comments loaded by the last Initialize call, whether or not each one later
        /// becomes a widget.
        /// </summary>
        public int Count = 0;
        /// <summary>
        /// Defaults to Tickets, the first enum member. If neither Initialize ran, sessionId stays
        /// empty and ticketId stays null, so both branches are skipped and no widgets are made.
        /// </summary>
        private CommentModes Mode;

        protected override void OnInit(EventArgs e)
        {
            wigComments.OnLoadWidgets += wigComments_OnLoadWidgets;
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected List<Widget> wigComments_OnLoadWidgets()
        {
            List<Widget> widgets = new List<Widget>();
            // Chats mode yields an empty list, since only the Tickets mode builds widgets here.
            if (Mode == CommentModes.Tickets)
            {
                // The session branch is checked first. It passes each comment's list index to the
                // widget and skips null entries and comments whose type no longer exists.
                if (!String.IsNullOrEmpty(sessionId))
                {
                    for (int i = 0; i < TicketComments.Count; i++)
                    {
                        TicketCommentEntity comment = TicketComments[i];
                        if (comment != null)
                        {
                            CommentTypeEntity commentType = CommentTypeEntity.Get(comment.CommentTypeID);

                            if (commentType != null)
                                widgets.Add(WidgetHelper.GetWidget(comment, sessionId, i, comment.CommentTypeID, true, "Ticket_CommentsUpdate"));
                        }
                    }
                }
                else if (ticketId != null)
                {
                    TicketEntity ticket = TicketEntity.Get((int)ticketId);

                    if (ticket != null)
                    {
                        List<CommentTypeEntity> allCommentTypes = CommentTypeEntity.Cache.GetAll();

                        // The full comment list is walked twice, once with only the email type and
                        // once with every other type. Email comments therefore come first, and
                        // each group keeps its original order.
                        widgets.AddRange(GetComments(TicketComments, ticket, new List<CommentTypeEntity>(allCommentTypes.Where(p=>p.CommentTypeID ==(int)CommentTypeEntity.CommentTypes.Email))));
                        widgets.AddRange(GetComments(TicketComments, ticket, new List<CommentTypeEntity>(allCommentTypes.Where(p=>p.CommentTypeID !=(int)CommentTypeEntity.CommentTypes.Email))));
                    }
                }
            }

            return widgets; 
        }

        public void Initialize(TicketEntity ticket)
        {
            // Clearing sessionId makes the handler take the ticket branch even if this control was
            // earlier set up from a session.
            sessionId = "";

            ticketId = ticket.TicketID;

            Mode = CommentModes.Tickets;
            TicketComments = TicketCommentEntity.GetByTicketIDWithSecondaries((int)ticketId);
            Count = TicketComments.Count;
        }

        /// <summary>
        /// The mode is taken from the caller, but widgets are built only when it is Tickets.
        /// </summary>
        public void Initialize(string sessionId, CommentModes mode)
        {
            this.sessionId = sessionId;
            Mode = mode;

            TicketComments = GetTicketCommentsFromSession(sessionId);
            Count = TicketComments.Count;
        }

        /// <summary>
        /// Emits a widget only for comments whose type appears in the given subset and is flagged
        /// ShowInlineWithEmails. The delete right is checked for the current user against each
        /// comment.
        /// </summary>
        private List<Widget> GetComments(List<TicketCommentEntity> comments, TicketEntity ticket, List<CommentTypeEntity> commentTypes)
        {
            List<Widget> output = new List<Widget>();


            foreach (TicketCommentEntity comment in comments)
            {
                CommentTypeEntity commentType = commentTypes.FirstOrDefault(p => p.CommentTypeID == comment.CommentTypeID);

                if (commentType != null && commentType.ShowInlineWithEmails)
                {
                    bool canDelete = TicketViewer.AgentCanDeleteComment(UserHelper.GetCurrentUser(Context), ticket, comment);
                    output.Add(WidgetHelper.GetWidget(comment, commentType.CommentTypeID, canDelete, "Ticket_CommentsUpdate"));
                }
            }
            return output;
        }

        /// <summary>
        /// The session key is derived from sessionId. If no list is stored yet, an empty one is
        /// saved under that key. Either way the stored list itself is returned, so later changes to
        /// it are seen by both this control and the session.
        /// </summary>
        private List<TicketCommentEntity> GetTicketCommentsFromSession(string sessionId)
        {
            var output = new List<TicketCommentEntity>();

            string sessionName = SessionDataHelper.GetTicketCommentSessionId(sessionId);
            object sessionComment = Session[sessionName];
            if (sessionComment == null)
            {
                output = new List<TicketCommentEntity>();
                Session[sessionName] = output;
            }
            else
            {
                output = (List<TicketCommentEntity>)sessionComment;
            }

            return output;
        }
    }
}
