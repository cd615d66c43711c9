/*
 * Renders a side panel of ticket action links (print, bookmark, close, reopen, reply) for the
 * current ticket. The configurable ItemsToShow string is filtered by GetItemList against the
 * ticket's status, and both OnPreRender and RenderChildren call it. OnPreRender registers the
 * client-side print and bookmark functions that the rendered links call, so both stages must
 * produce the same list. Close, reopen and reply links point to frmTicket.aspx with the ticket id,
 * a customer email address and the ticket's verification hash.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Email;
using BridaNix.HelperClasses.Validation;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Common.Text;

namespace BridaNix.MRS.Main.TicketPanels
{
    /// <summary>
    /// Ticket panel that shows ticket actions for the current ticket.  Has options for
    /// replying, reopening, closing, printing, and emailing.
    /// </summary>
    public class TicketActionsPanel : TicketSideControlBase
    {
        [WebBrowsable, Category("Functionality"), Bindable(true), Personalizable,
        Description("Comma separated list - can contain print,email,addbookmark,close,reopen,reply")]
        public string ItemsToShow { get { return _ItemsToShow; } set { _ItemsToShow = value; } }
        /// <summary>
        /// Default shows every action; entries are comma separated and matched case-insensitively
        /// after trimming.
        /// </summary>
        private string _ItemsToShow = "print,email,addbookmark,close,reopen,reply";

        /// <summary>OnLoad event override</summary>
        /// <param name="e">EventArgs</param>
        protected override void OnLoad(EventArgs e)
        {
            Title = BridaNix.Data.GlobalStrings.Actions;
            base.OnLoad(e);
        }

        /// <summary>OnPreRender event override</summary>
        /// <param name="e">EventArgs</param>
        protected override void OnPreRender(EventArgs e)
        {
            List<string> items = GetItemList();
            if (items.Contains("print"))
            {
                // The script key is scoped to this control type, so the function is registered at
                // most once per page; the print links in RenderChildren call this function by
                // name.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "print", "function f2AFB3BD445C5432c9EDB9DCC9A585F0E() { window.focus(); window.print(); }", true);
            }
            if (items.Contains("addbookmark"))
            {
                // The subject is placed inside double-quoted JavaScript strings, which is why
                // SubjectOfBookmark replaces double quotes with single quotes.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "addbookmark", "function fB65FAA141D124aab92B01BB55279B126() { if (window.sidebar) window.sidebar.addPanel(\"" + SubjectOfBookmark() + "\", window.location, \"\"); else if( document.all ) window.external.AddFavorite(window.location, \"" + SubjectOfBookmark() + "\"); }", true);
            }
            // Visibility depends on the raw ItemsToShow string, not the filtered list; if
            // filtering leaves nothing, the panel stays visible but RenderChildren writes no
            // table.
            Visible = !string.IsNullOrEmpty(ItemsToShow);
            base.OnPreRender(e);
        }

        /// <summary>
        /// Helper method that determines what to use for the subject of a ticket when used as a bookmark.
        /// </summary>
        /// <returns>The subject string.</returns>
        private string SubjectOfBookmark()
        {
            // Builds the bookmark title from the ticket number rather than a subject. For example,
            // "A<1>:B" becomes "A 1 :B" after the angle-bracket replacements and then "A 1  -B"
            // after the colon is replaced with " -".
            return TheTicket.TicketNumber.Replace('\"', '\'').Replace('\\', '-').Replace("*", "").Replace("?", "").Replace("<", " ").Replace(">", " ").Replace(":", " -").Replace("|", "-");
        }

        /// <summary>
        /// Helper method that parses the ItemsToShow string and returns a valid list.
        /// </summary>
        /// <returns>The list of items to show from the ItemsToShow string</returns>
        private List<string> GetItemList()
        {
            List<string> ourList = new List<string>();
            // Empty entries such as those in "print,,close" are dropped before trimming, but an
            // entry of only spaces survives as an empty string and is added by the default case.
            string[] itemArray = ItemsToShow.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string itemString;
            foreach (string item in itemArray)
            {
                // For example, " Print, CLOSE,reply" on a closed ticket yields ["print"]: close
                // and reply need an open ticket. Duplicate entries are kept, so they render twice.
                itemString = item.Trim().ToLowerInvariant();
                switch (itemString)
                {
                    // Email entries are always filtered out here and never reach the returned
                    // list.
                    case "email":
                        continue;

                    case "reopen":
                        // Reopen is offered only when the ticket is neither open nor locked.
                        if (!TheTicketStatus.IsOpen && !TheTicketStatus.IsLocked)
                            ourList.Add(itemString);
                        continue;
                    case "close":
                        if (TheTicketStatus.IsOpen)
                            ourList.Add(itemString);
                        continue;
                    case "reply":
                        if (TheTicketStatus.IsOpen)
                            ourList.Add(itemString);
                        continue;
                    default:
                        // Unrecognised names are kept in the list; RenderChildren skips them
                        // through its default case.
                        ourList.Add(itemString);
                        continue;
                }
            }
            return ourList;
        }

        /// <summary>
        /// RenderChildren override that writes the control.  ItemsToShow string determines what items are actually shown.
        /// Handles print,email,addbookmark,close,reopen,and reply
        /// </summary>
        /// <param name="writer"></param>
        protected override void RenderChildren(HtmlTextWriter writer)
        {
            string TempUrl;

            List<string> ou = GetItemList();
            // Nothing is written, not even the table tags, when filtering leaves no items.
            if (ou.Count == 0)
                return;

            writer.Write("<table class='cDataTable'>");

            // Items render in the order they appear in ItemsToShow.
            foreach (string item in ou)
            {
                switch (item)
                {
                    case "close":
                        // Close passes the whole formatted customer address string, unlike reopen
                        // and reply, which pass only the first address that was parsed.
                        TempUrl = string.Format("frmTicket.aspx?TicketID={0}&Email={1}&h={2}&mode=close", TheTicket.TicketID, HttpUtility.UrlEncode(MailHelper.FormatEmailAddresses(TheTicket.CustomerEmailAddress)), TheTicket.VerificationHash);
                        writer.Write("<tr><td><a href='{0}'><img src='{2}' align='absmiddle' /></a> &nbsp;<a href='{0}'>{1}</a></td></tr>", TempUrl, Data.Strings.Main.TicketPanels.TicketActionsPanel.CloseTicket, UserHelper.SelectedSkinVPath + "Images/16x16/ClosedStatus.gif");
                        break;
                    case "reopen":
                        {
                            List<string> custEmailCol = EmailParser.GetEmailAddressesWithRegex(TheTicket.CustomerEmailAddress);

                            // Inside the switch, continue moves on to the next item, so no row is
                            // written when the customer address yields no parseable email.
                            if (custEmailCol.Count <= 0)
                                continue;

                            // Reopen uses mode=reply, the same target as the reply link; only the
                            // label and icon differ.
                            TempUrl = string.Format("frmTicket.aspx?TicketID={0}&Email={1}&h={2}&mode=reply", TheTicket.TicketID, HttpUtility.UrlEncode(custEmailCol[0]), TheTicket.VerificationHash);
                            writer.Write("<tr><td><a href='{0}'><img src='{2}' align='absmiddle' /></a> &nbsp;<a href='{0}'>{1}</a></td></tr>", TempUrl, Data.Strings.Main.TicketPanels.TicketActionsPanel.ReopenTicket, UserHelper.SelectedSkinVPath + "Images/16x16/OpenStatus.gif");
                        }
                        break;
                    case "reply":
                        {
                            List<string> custEmailCol = EmailParser.GetEmailAddressesWithRegex(TheTicket.CustomerEmailAddress);

                            if (custEmailCol.Count <= 0)
                                continue;

                            TempUrl = string.Format("frmTicket.aspx?TicketID={0}&Email={1}&h={2}&mode=reply", TheTicket.TicketID, HttpUtility.UrlEncode(custEmailCol[0]), TheTicket.VerificationHash);
                            writer.Write("<tr><td><a href='{0}'><img src='{2}' align='absmiddle' /></a> &nbsp;<a href='{0}'>{1}</a></td></tr>", TempUrl, Data.Strings.Main.TicketPanels.TicketActionsPanel.ReplyToTicket, UserHelper.SelectedSkinVPath + "Images/16x16/NewMessage.gif");
                        }
                        break;
                    case "print":
                        // Calls the print function registered in OnPreRender.
                        writer.Write("<tr><td><a href='javascript:f2AFB3BD445C5432c9EDB9DCC9A585F0E()'><img src='{0}' align='absmiddle' /></a> &nbsp;", UserHelper.SelectedSkinVPath + "Images/16x16/Print.gif");
                        writer.Write("<a href='javascript:f2AFB3BD445C5432c9EDB9DCC9A585F0E()'>{0}</a></td></tr>", Data.GlobalStrings.PrintThisPage);
                        break;
                    case "email":
                    case "addbookmark":
                        // Calls the bookmark function registered in OnPreRender.
                        writer.Write("<tr><td><a href='javascript:fB65FAA141D124aab92B01BB55279B126()'><img src='{0}' align='absmiddle' /></a> &nbsp;", UserHelper.SelectedSkinVPath + "Images/16x16/Favorites.gif");
                        writer.Write("<a href='javascript:fB65FAA141D124aab92B01BB55279B126()'>{0}</a></td></tr>", Data.GlobalStrings.AddToFavorites);
                        break;
                    default:
                        // Unknown items produce no row.
                        continue;
                }
            }

            writer.Write("</table>");
        }
    }
}
