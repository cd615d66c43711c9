using System;
using System.Collections.Generic;
using EvbeDex.Web.Controls;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Common;
using EvbeDex.Common.Text;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.Data.Caching;

namespace BridaNix.MRS.Main
{
    public partial class frmTicket : CustomPage
    {
        /// <summary>
        /// TicketID stays 0 until a ticket has been resolved from the query string.
        /// </summary>
        public int TicketID = 0;
        public string TicketNumber = "";

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            TicketReplyForm1.ReplySent += new TicketPanels.TicketReplyForm.ReplySentHandler(TicketReplyForm1_ReplySent);
            TicketReplyForm1.CancelButtonClicked += new TicketPanels.TicketReplyForm.CancelButtonHandler(TicketReplyForm1_CancelButtonClicked);
        }

        void TicketReplyForm1_CancelButtonClicked(object sender, EventArgs args)
        {
            // Send them back to this page without the reply part
            string email = Request["Email"] ?? string.Empty;
            // Email and h are carried over so the hash check passes again on the reloaded page.
            // Leaving out "mode" hides the reply form.
            string url = string.Format("frmTicket.aspx?TicketID={0}&Email={1}&h={2}", TicketID, Server.UrlEncode(email), Request["h"]);

            Response.Redirect(url, true);
        }

        // Got a reply being sent to partner
        void TicketReplyForm1_ReplySent(object sender, EventArgs args)
        {
            // Send them back to this page without the reply part
            string email = Request["Email"] ?? string.Empty;
            string url = string.Format("frmTicket.aspx?TicketID={0}&Email={1}&h={2}&msg=replysent", TicketID, Server.UrlEncode(email), Request["h"]);

            Response.Redirect(url, true);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            TicketID = GetQueryInt("ticketid");
            // The lookup order is ticketid, then ticketnumber. "ticketnum" is read only when
            // ticketnumber is empty.
            if (TicketID == 0)
            {
                // Try grabbing ticket by ticket number
                TicketNumber = Request.QueryString["ticketnumber"];
                if (!string.IsNullOrEmpty(TicketNumber))
                {
                    TicketEntity tick = TicketEntity.GetByTicketNumber(TicketNumber);
                    TicketID = tick != null ? tick.TicketID : 0;
                }
                else
                {
                    TicketNumber = Request.QueryString["ticketnum"];
                    if (!string.IsNullOrEmpty(TicketNumber))
                    {
                        TicketEntity tick = TicketEntity.GetByTicketNumber(TicketNumber);
                        TicketID = tick != null ? tick.TicketID : 0;
                    }
                }
            }

            TicketReplyForm1.Visible = Request.QueryString["mode"] == "reply";
            if (TicketReplyForm1.Visible)
                TicketReplyForm1.Focus();

            TicketCloseForm2.Visible = Request.QueryString["mode"] == "close";
            if (TicketCloseForm2.Visible)
                TicketCloseForm2.Focus();

            if (Request.QueryString["msg"] == "closed")
            {
                ResultSuccess = Strings.Main.frmTicket.MsgClosed;
            }
            else if (Request.QueryString["msg"] == "replysent")
            {
                ResultSuccess = Strings.Main.frmTicket.ReplySaved;
            }


            // Response.Redirect ends the request here, so nothing below ever runs with an ID of 0.
            if (TicketID == 0)
                Response.Redirect("frmTickets.aspx");

            // When usePartner is true, the email came from the query string, and a matching
            // verification hash is then also required.
            bool usePartner = true;
            string email = Request.QueryString["email"];
            if (string.IsNullOrEmpty(email) && BridaNix.MRS.HelperClasses.UserHelper.PortalUser.UserData != null)
            {
                // Not searching by email.  User is logged in.  Using their email address
                email = BridaNix.MRS.HelperClasses.UserHelper.PortalUser.UserData.Email;
                usePartner = false;
            }

            // Find ticket...
            try
            {
                TicketEntity theTicket = TicketEntity.Get(TicketID);
                if (theTicket != null)
                {


                    // Just being lazy and getting this instead of asking every status entity for all the status messages
                    TicketStatusEntity tse = TicketStatusCache.Get(theTicket.TicketStatusID);

                    
                    // Determine if agent/sysadmin is logged in viewing the page
                    bool isAgentOrAdmin = false;
                    if (BridaNix.MRS.HelperClasses.UserHelper.PortalUser.IsAgent || BridaNix.MRS.HelperClasses.UserHelper.PortalUser.IsSysAdmin)
                    {
                        isAgentOrAdmin = true;
                    }

                    // Test the email addresses in the CustomerEmailAddress list.  Lots of work, but just in case
                    List<string> customerEmails = EmailParser.GetEmailAddressesWithRegex(theTicket.CustomerEmailAddress);
                    List<string> partnerEmails = EmailParser.GetEmailAddressesWithRegex(email);
                    for (int i = 0; i < partnerEmails.Count; i++)
                        partnerEmails[i] = partnerEmails[i].Trim().ToLowerInvariant();
                    foreach (String cEmail in customerEmails)
                    {
                        foreach (string pEmail in partnerEmails)
                        {
                            if (string.Equals(pEmail.Trim(), cEmail.Trim(), StringComparison.OrdinalIgnoreCase))
                            {
                                isAgentOrAdmin = true;
                                break;
                            }
                        }
                        if (isAgentOrAdmin)
                            break;
                    }


                    // Determines if you did not arrive here from the main site.  i.e. following a link in the email
                    if (isAgentOrAdmin)
                    {
                        
                        // Only a logged-in user's own email skips the hash check. An email from
                        // the query string must come with the ticket's current or old verification
                        // hash. A missing h is compared as "".
                        if (usePartner)
                        {
                            string th = Request.QueryString["h"] ?? "";
                            // Hash not found, also not old/manual hash (from an agent/sysadmin/customer)
                            if (!th.EqualsInvariant(theTicket.VerificationHash) && !th.EqualsInvariant(theTicket.OldVerificationHash))                     
                                isAgentOrAdmin = false;
                        }

                        if (!isAgentOrAdmin)
                        {
                            // We don't have a verification hash in the url, don't show the ticket (redirect to list tickets page)
                            Response.Redirect("frmTickets.aspx");
                        }
                        else
                        {

                            // Title must be set before SetAllControls, because the breadcrumb
                            // panel uses it as its last entry.
                            Title = string.Format(Strings.Main.frmTicket.Title, theTicket.TicketNumber);
                            SetAllControls(this.Controls, theTicket, tse);

                        }


                    }
                    else // Was not authenticated by hash and was not a search from customer.  So don't show the page
                    { 
                        Response.Redirect("frmTickets.aspx");
                    }
                }
                else
                {
                    Response.Redirect("frmTickets.aspx");
                }
            }
            catch
            {
                // Any failure while loading or checking the ticket sends the user back to the
                // ticket list.
                Response.Redirect("frmTickets.aspx");
            }
        }

        /// <summary>
        /// The search stops descending at a matched control. Child controls of a ticket panel or
        /// breadcrumb panel are never visited.
        /// </summary>
        public void SetAllControls(ControlCollection cc, TicketEntity theTicket, TicketStatusEntity theTicketStatus)
        {
            foreach (Control rc in cc)
            {
                TicketPanels.TicketControlBase tcb = rc as TicketPanels.TicketControlBase;
                if (tcb != null)
                {
                    // I got one of the controls dealing with tickets
                    tcb.AttachTicket(theTicket, theTicketStatus);
                }
                else if (rc is TicketPanels.TicketSideControlBase)
                {
                    ((TicketPanels.TicketSideControlBase)rc).AttachTicket(theTicket, theTicketStatus);
                }
                else if (rc is WebParts.BreadcrumbsPanel)
                {
                    WebParts.BreadcrumbsPanel bcp = rc as WebParts.BreadcrumbsPanel;
                    bcp.AddBreadcrumb(GlobalString("~BreadCrumb_Home"), "Default.aspx");
                    bcp.AddBreadcrumb(GlobalString("~BreadCrumb_ViewTickets"), "frmTickets.aspx");
                    bcp.AddBreadcrumb(Title, "");
                }
                else
                {
                    // It's not one, so keep searching sub-controls.
                    SetAllControls(rc.Controls, theTicket, theTicketStatus);
                }
            }
        }
    }

}
