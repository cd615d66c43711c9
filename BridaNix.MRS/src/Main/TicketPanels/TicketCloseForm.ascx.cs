/*
 * Renders a panel that lets a customer close a ticket, with an optional comment.
 * CreateChildControls builds the submit button, the cancel button and a multi-line comment box,
 * and RenderChildren places them by hand inside table markup. Submitting saves a non-blank comment
 * as a note, marks the ticket closed, logs the closure and redirects to the ticket page with
 * msg=closed. Cancelling redirects to the same page without that flag. Both handlers read
 * TheTicket to build the return URL.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.HelperClasses.Email;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Main.TicketPanels
{
    public class TicketCloseForm : TicketSideControlBase
    {
        protected SimpleButton SubmitButton;
        protected SimpleButton CancelButton;
        protected EvbeDex.Web.ValidatedControls.VTextBox ClosingComment;

        public override void Focus()
        {
            // Only makes sure the child controls exist, so callers can reach ClosingComment and
            // the buttons before rendering.
            EnsureChildControls();
        }

        protected override void CreateChildControls()
        {
            SubmitButton = new SimpleButton();
            SubmitButton.Text = BridaNix.Data.Strings.Main.TicketPanels.TicketCloseForm.SubmitText;                                 
            SubmitButton.Click += new EventHandler(SubmitButton_Click);
            Controls.Add(SubmitButton);

            CancelButton = new SimpleButton();
            CancelButton.Text = GlobalStrings.Cancel;
            CancelButton.Click += new EventHandler(CancelButton_Click);
            Controls.Add(CancelButton);

            ClosingComment = new EvbeDex.Web.ValidatedControls.VTextBox();
            ClosingComment.Width = Unit.Percentage(100);
            ClosingComment.Rows = 4;
            ClosingComment.Mode = EvbeDex.Web.ValidatedControls.VTextBox.Modes.Text;
            ClosingComment.TextMode = TextBoxMode.MultiLine;
            Controls.Add(ClosingComment);

            base.CreateChildControls();
        }

        private void SubmitButton_Click(object sender, EventArgs e)
        {
            // A hidden or all-whitespace comment adds no note, but the ticket is still closed
            // below.
            if (ClosingComment.Visible && ClosingComment.Text.Trim() != "")
            {
                // The note is stored under the queue user. The closer's display name goes into its
                // text, or the anonymous label when no user data is loaded. Save is still called
                // with the portal user's ID.
                var userID = UserEntity.User_Queue;
                var comment = new TicketCommentEntity();
                comment.UserID = userID;
                var closedBy = UserHelper.PortalUser.UserData == null ? GlobalStrings.AnonymousUser : UserHelper.PortalUser.UserData.DisplayName;
                // The whole text is HTML-encoded once: the closed-by note, a blank line, then the
                // message label and the raw comment. Markup typed into the box is therefore stored
                // as escaped text.
                comment.CommentText = HttpUtility.HtmlEncode(string.Format(GlobalStrings.TicketClosedByNote, closedBy) + "\r\n\r\n" + GlobalStrings.Message + ": " + ClosingComment.Text);
                comment.CommentTypeID = (int)CommentTypeEntity.CommentTypes.Note;
                comment.DateEnteredUTC = System.DateTime.UtcNow;
                comment.IsIndexed = false;
                comment.TicketID = TheTicket.TicketID;
                comment.Save(UserHelper.PortalUser.UserID);
            }

            // The status is set and saved after the note, so the note already exists when the
            // closed ticket is saved.
            TheTicket.TicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.Closed;
            TheTicket.Save(UserHelper.PortalUser.UserID, BridaNix.Data.HelperClasses.InterfaceUsedTypes.UserWebInterface);
            Business.Tickets.TicketDebugLog.Append("Ticket closed from customer portal - ticket number {0}", TheTicket.TicketNumber);
            // The return URL carries the ticket ID, the formatted and URL-encoded customer
            // address, and the verification hash as h. msg=closed is the only difference from the
            // cancel URL. Response.Redirect(string) ends the response, so nothing after this line
            // runs on this request.
            Page.Response.Redirect(string.Format("frmTicket.aspx?ticketid={0}&email={1}&h={2}&msg=closed", TheTicket.TicketID, HttpUtility.UrlEncode(MailHelper.FormatEmailAddresses(TheTicket.CustomerEmailAddress)), TheTicket.VerificationHash));
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Page.Response.Redirect(string.Format("frmTicket.aspx?ticketid={0}&email={1}&h={2}", TheTicket.TicketID, HttpUtility.UrlEncode(MailHelper.FormatEmailAddresses(TheTicket.CustomerEmailAddress)), TheTicket.VerificationHash));
        }

        protected override void OnLoad(EventArgs e)
        {
            Title = BridaNix.Data.Strings.Main.TicketPanels.TicketCloseForm.Title;
            base.OnLoad(e);
        }

        protected override void OnInit(EventArgs e)
        {            
            BodyClass = "cBody3";
            base.OnInit(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
        }

        protected override void RenderChildren(HtmlTextWriter writer)
        {
            // Markup order is the description, then a labelled row holding the comment box, then
            // the two buttons separated by a space, all inside one cell of the info table.
            writer.Write("<div style='width:100%'><table class='cInfoTable'>");
            writer.Write("<tr><td>");
            writer.Write("<div class='PaddedNoteNoTop'>");
            writer.Write(BridaNix.Data.Strings.Main.TicketPanels.TicketCloseForm.CloseDescription);
            writer.Write("<br />");
            writer.Write("<table class='cDataTable'>");

            writer.Write("<tr><td class=\"MedFixedLabel\">{0}</td>", GlobalStrings.Comment);
            writer.Write("<td>");
            ClosingComment.RenderControl(writer);
            writer.Write("</td></tr></table>");
            writer.Write("</div>");
            SubmitButton.RenderControl(writer);
            writer.Write(" ");
            CancelButton.RenderControl(writer);
            writer.Write("</td></tr>");
            writer.Write("</table></div>");
        }
    }
}
