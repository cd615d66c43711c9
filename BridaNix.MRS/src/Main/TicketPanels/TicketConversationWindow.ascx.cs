using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.UserControls.TicketControls;
using BridaNix.HelperClasses.Email;

namespace BridaNix.MRS.Main.TicketPanels
{
    /// <summary>
    /// Ticket side control for viewing conversations about a ticket
    /// </summary>
    public class TicketConversationWindow : TicketSideControlBase
    {
        /// <summary>
        /// TicketViewer control to show the conversation in.
        /// </summary>
        protected TicketViewer TicketViewer1;

        /// <summary>
        /// OnInit override.  Creates the TicketViewer
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnInit(EventArgs e)
        {
            // View state is off, so the conversation is reloaded from the ticket on every request,
            // including postbacks.
            EnableViewState = false;
            base.OnInit(e);
            BodyClass = "cBody3";
            // The viewer is loaded in OnInit so it joins the control tree before OnLoad calls
            // LoadData on it.
            TicketViewer1 = Page.LoadControl("~/UserControls/TicketControls/TicketViewer.ascx") as TicketViewer;
            TicketViewer1.ID = "TicketViewer1";
            Controls.Add(TicketViewer1);

            Title = "Conversation";
        }

        /// <summary>
        /// OnLoad override.  Loads the conversation into the viewer.
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Only the Emails visibility flag is passed, so the customer sees the email
            // conversation and nothing else the viewer can show.
            TicketViewer1.LoadData(TheTicket, 0, new TicketViewer.VisibilityFlags[] {TicketViewer.VisibilityFlags.Emails});
        }

        /// <summary>
        /// OnPreRender override
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
        }

        /// <summary>
        /// RenderChildren override.  Renders the control into the ticketpopup div.
        /// </summary>
        /// <param name="writer">HtmlTextWriter</param>
        protected override void RenderChildren(HtmlTextWriter writer)
        {
            writer.Write("<div class='ticketpopup'>");
            base.RenderChildren(writer);
            writer.Write("</div>");
        }
    }
}
