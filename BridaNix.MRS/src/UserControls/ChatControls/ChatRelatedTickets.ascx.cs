/*
 * Shows the tickets linked to a chat and lets an agent attach one by ticket number or detach one
 * through a postback. LoadData must run first: it stores the chat and group ids and uses
 * AgentCanModifyChat to decide whether detach links and the attach panel appear.
 * btnAttachTicket_Click then relies on the stored ChatId and canModify. WriteRelatedTickets
 * queries the linked tickets and writes their HTML into lblRelatedTickets, building each row with
 * GetHtmlForTicket and CreateRolloverButtonLink. A detach link posts back an argument such as
 * "detachticket=12,chatid=5" to RaisePostBackEvent, which unlinks the ticket, redraws the list and
 * asks the hosting page for a full refresh.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Web;
using EvbeDex.Web.Controls;

namespace BridaNix.MRS.UserControls.ChatControls
{
    /// <summary>
    /// Chat ticket lookup user control
    /// </summary>
    public class ChatRelatedTickets : UserControl, IPostBackEventHandler
    {
        #region fields

        /// <summary>
        /// Set by LoadData from AgentCanModifyChat. It is a plain field, so it holds a value only
        /// after LoadData has run in the same request; until then it is false.
        /// </summary>
        protected bool canModify;

        #endregion
        #region controls

        protected Literal ltrlClientId;
        protected UpdatePanel UpdatePanel2;
        protected Label Result;
        protected Panel RelatedTicketsInterface;
        protected GlobalizedLabel GlobalizedLabel1;
        protected HyperTextBox txtTicketNumber;
        protected ButtonBarIcon btnAttachTicket;
        protected ButtonBarIcon btnAttachNewTicket;
        protected Label lblRelatedTickets;
        protected Label lblScript;
        protected LinkButton NewTicketLinkButton;
        protected LinkButton FocusButton;

        #endregion
        #region properties
        /// <summary>
        /// Exposes the FocusButton link to the hosting page.
        /// </summary>
        public LinkButton FocusButtonObject
        {
            get
            {
                return this.FocusButton;
            }
        }

        /// <summary>
        /// Gets the virtual application path for EvbeDex assemblies
        /// </summary>
        public string VR { get { return WebPath.VirtualAppPath; } }

        /// <summary>
        /// Gets the chat filter id used for the chat filter instance
        /// </summary>
        public int ChatId { get; protected set; }

        /// <summary>
        /// Gets the group id used for the chat filter instance
        /// </summary>
        public int GroupId { get; private set; }

        /// <summary>
        /// Gets the agent id
        /// </summary>
        public int AgentId
        {
            get
            {
                return UserHelper.ManagementUser.UserID;
            }
        }



        #endregion

        #region Events

        #region IPostBackEventHandler Members

        /// <summary>
        /// Handles the detach postback built by GetHtmlForTicket. The argument must split on ','
        /// into exactly two 'name=value' parts: first detachticket, then chatid, both with integer
        /// values, e.g. "detachticket=12,chatid=5". Any other shape, an unknown chat or an agent
        /// without modify rights is ignored without a message.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            string[] args = eventArgument.Split(',');
            if (args.Length != 2)
                return;

            string[] arg0 = args[0].Split('=');
            string[] arg1 = args[1].Split('=');
            int ticketId, chatId;

            if (arg0.Length == 2 && arg0[0] == "detachticket" && int.TryParse(arg0[1], out ticketId)
                    && arg1.Length == 2 && arg1[0] == "chatid" && int.TryParse(arg1[1], out chatId))
            {
                // The chat is taken from the posted chatid, not from the ChatId property.
                ChatEntity chat = ChatEntity.Get(chatId);
                if (chat == null)
                    return;

                //if the agent's name is not shown, do not allow them to annotate the ticket.
                // (they are restricted from viewing the chat, after all)
                if (!ChatRelatedTickets.AgentCanModifyChat(chat))
                    return;

                // 1. wipe all custom data fields for the chat - then
                // 2. re-pull the custom data fields from the ticket
                CustomDataFieldInChatEntity.DeleteForChat(chatId);
                CustomDataFieldInChatEntity.CopyFromTicket(chatId, ticketId);

                // Zero is recorded as the acting user when there is no management user data.
                int addedByUser = 0;
                if (UserHelper.ManagementUser.UserData != null)
                {
                    addedByUser = UserHelper.ManagementUser.UserID;
                }

                //remove ticket link
                TicketLinkEntity.Delete(addedByUser, ticketId, chatId);

                // Registers the refresh request for the hosting page, then redraws the list so the
                // detached ticket disappears and, once none remain, the attach panel shows again.
                RegisterFullPageUpdateScript();
                LoadData(chat);
            }
        }

        #endregion


        protected override void OnInit(EventArgs e)
        {
            // The new-ticket link is wired here because it is not bound in markup like
            // btnAttachTicket_Click.
            this.NewTicketLinkButton.Click += new EventHandler(NewTicketLinkButton_Click);
            base.OnInit(e);
        }

        /// <summary>
        /// Reloads the list for the stored ChatId. The page refresh script is registered even when
        /// that chat is no longer found.
        /// </summary>
        void NewTicketLinkButton_Click(object sender, EventArgs e)
        {
            var data = ChatEntity.Get(this.ChatId);
            if (data != null)
                LoadData(data);
            RegisterFullPageUpdateScript();
        }


        /// <summary>
        /// Handles initial page load
        /// </summary>
        /// <param name="sender">Page</param>
        /// <param name="e">Event args</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Writes an empty div whose id is this control's ClientID, giving client script an
            // element with a known id.
            ltrlClientId.Text = "<div id=\"" + this.ClientID + "\"></div>";
            // Clears any earlier attach error so a message shows for one response only.
            Result.Text = "";
        }

        #endregion
        #region methods
        /// <summary>
        /// Binds the control to a chat. The attach interface shows only when no ticket is attached
        /// and the agent may modify the chat. With one linked ticket it stays hidden even for a
        /// system admin, so a ticket can be attached here only while none is.
        /// </summary>
        public void LoadData(ChatEntity chat)
        {
            
            this.ChatId = chat.ChatID;
            GroupId = chat.GroupID;
            canModify = AgentCanModifyChat(chat);
            int relatedTickets = WriteRelatedTickets(this.ChatId, canModify);
            this.RelatedTicketsInterface.Visible = relatedTickets == 0 && canModify;
            
        }

        /// <summary>
        /// Grants modification to system admins, to the user recorded on the chat (chat.UserID) and
        /// to admins of a group equal to the chat's group; everyone else gets false. The admin
        /// group list is fetched before the quick checks, so it is loaded even when they succeed.
        /// </summary>
        public static bool AgentCanModifyChat(ChatEntity chat)
        {
            List<UserInGroupEntity> list = BridaNix.Data.Caching.UserInGroupCache.GetAdminGroupsByUser(UserHelper.ManagementUser.UserID);
            if (UserHelper.ManagementUser.IsSysAdmin || chat.UserID == UserHelper.ManagementUser.UserID)
                return true;

            foreach (UserInGroupEntity uig in list)
                if (uig.GroupID == chat.GroupID)
                    return true;

            return false;
        }


        #endregion

        #region event handlers

        protected void btnAttachTicket_Click(object sender, EventArgs e)
        {
            // The number is trimmed before lookup. An unknown number shows the HTML-encoded text
            // in an error div in Result and changes nothing.
            string strTicketNumber = this.txtTicketNumber.Text.Trim();

            TicketEntity ticket = TicketEntity.GetByTicketNumber(strTicketNumber);
            if (ticket == null)
            {
                this.Result.Text = "<div class='inlineTipTextFailure'>" + String.Format( Data.Strings.UserControls.ChatControls.ChatRelatedTickets.ErrorTicketNotFound,
                    HttpUtility.HtmlEncode(strTicketNumber)) + "</div>";
                return;
            }

            //if there is no management user then do not use his userID to place a ticketLink in the database
            int addedByUser = 0;
            if (UserHelper.ManagementUser.UserData != null)
            {
                addedByUser = UserHelper.ManagementUser.UserID;
            }

            // Links the ticket, merges the chat's custom data fields into the ticket, redraws the
            // list and hides the attach panel, since a ticket is now attached.
            TicketLinkEntity.Add(addedByUser, this.ChatId, ticket.TicketID);
            CustomDataFieldInTicketEntity.MergeFromChat(ticket.TicketID, this.ChatId);

            WriteRelatedTickets(this.ChatId, canModify);
            
            this.RelatedTicketsInterface.Visible = false;

            // Startup script calling the page's ShowCustomFieldResolutionRadWindowTicket function
            // with the ticket id, e.g. ShowCustomFieldResolutionRadWindowTicket('42');.
            string script = string.Format("ShowCustomFieldResolutionRadWindowTicket('{0}');", ticket.TicketID);
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "ShowResolveRadWindow", script, true);
        }


        /// <summary>
        /// Returns the number of attached tickets so LoadData can decide whether the attach panel
        /// is shown.
        /// </summary>
        private int WriteRelatedTickets(int chatId, bool showDetachButton)
        {
            List<TicketEntity> list = TicketEntity.GetAttachedToChat(chatId);
            WriteRelatedTickets(list, showDetachButton);
            return list.Count;
        }

        private void WriteRelatedTickets(List<TicketEntity> tickets, bool showDetachButton)
        {
            // Cleared first so an empty list leaves the label blank instead of keeping rows from
            // an earlier render.
            this.lblRelatedTickets.Text = "";
            if (tickets.Count <= 0)
                return;

            StringBuilder sb = new StringBuilder();
            sb.Append("<br />");

            foreach (TicketEntity ticket in tickets)
                sb.AppendFormat("{0}\r\n", GetHtmlForTicket(ticket, showDetachButton));

            this.lblRelatedTickets.Text = sb.ToString();
        }

        /// <summary>
        /// Builds one ticket row: a view link that opens the ticket page through PopTicketWindow,
        /// an optional detach postback link, the open date and time, and the ticket number and
        /// owner name, both HTML-encoded. An owner missing from the user cache shows as "unknown
        /// agent".
        /// </summary>
        private string GetHtmlForTicket(TicketEntity ticket, bool showDetachButton)
        {
            System.Text.StringBuilder s = new System.Text.StringBuilder();

            string url = String.Format("{0}Tickets/frmTicket.aspx?ticketid={1}", EvbeDex.Web.WebPath.VirtualAppPath, ticket.TicketID);
            s.Append(CreateRolloverButtonLink("viewticket" + ticket.TicketID,
                String.Format("javascript:PopTicketWindow('{0}', '{1}')", url, ticket.TicketID),
                Data.Strings.UserControls.ChatControls.ChatRelatedTickets.ViewTicket,
                UserHelper.SelectedSkinVPath + "Images/Icons/MessageView/quoteReply.gif",
                UserHelper.SelectedSkinVPath + "Images/Icons/MessageView/rollover/quoteReply.gif"));

            if (showDetachButton)
            {
                // The postback argument parsed by RaisePostBackEvent; ticket 12 on chat 5 gives
                // "detachticket=12,chatid=5".
                string detachtext = String.Format("detachticket={0},chatid={1}", ticket.TicketID, this.ChatId);
                s.Append(CreateRolloverButtonLink("detachticket" + ticket.TicketID,
                    this.Page.ClientScript.GetPostBackClientHyperlink(this, detachtext),
                    Data.Strings.UserControls.ChatControls.ChatRelatedTickets.DetachTicket,
                    UserHelper.SelectedSkinVPath + "Images/Icons/MessageView/unlink.gif",
                    UserHelper.SelectedSkinVPath + "Images/Icons/MessageView/rollover/unlink.gif"));
            }

            UserEntity userForTicket = Data.Caching.UserCache.GetByUserID(ticket.UserID);
            string strAgentName = "unknown agent";
            if (userForTicket != null)
                strAgentName = String.Format("{0} ({1})", userForTicket.DisplayName, userForTicket.UserName);

            string img = UserHelper.SelectedSkinVPath + "Images/Icons/MessageView/email.gif";

            // DateOpenedUTC is converted to the current management user's time zone before it is
            // formatted.
            DateTime date = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(ticket.DateOpenedUTC);
            return String.Format("<div class=\"{6}\"><table class=\"header\" cellspacing=0 cellpadding=0 border=0 width='100%'><tr valign=middle><td><span  class='eventicon'><img src='{5}' align=absmiddle /></span> {0} {1} - [{3}] - {4}</td><td class='ar' nowrap>{2}</td></tr></table></div>",
                date.ToShortDateString(), date.ToShortTimeString(), s.ToString(), HttpUtility.HtmlEncode(ticket.TicketNumber), HttpUtility.HtmlEncode(strAgentName), img, "replyin");
        }

        public static string CreateRolloverButtonLink(string hrefid, string href, string title, string baseimage, string overimage)
        {
            // Overload that always renders the link visible.
            return CreateRolloverButtonLink(hrefid, href, title, baseimage, overimage, true);
        }

        /// <summary>
        /// Returns an anchor with the given id, href and title that wraps an image, swapping to
        /// overimage on mouse over and back to baseimage on mouse out. When visible is false the
        /// anchor gets display: none. Arguments are inserted as given, without encoding.
        /// </summary>
        public static string CreateRolloverButtonLink(string hrefid, string href, string title, string baseimage, string overimage, bool visible)
        {
            string style = "";
            if (!visible)
                style = " style=\"display: none;\" ";
            return String.Format("<a id=\"{5}\" href=\"{0}\" title=\"{1}\" {4}><img src='{2}' onmouseover=\"this.src='{3}'\" onmouseout=\"this.src='{2}'\" /></a>",
                href, title, baseimage, overimage, style, hrefid);
        }

        private void RegisterFullPageUpdateScript()
        {
            // After 100 ms, calls ChatRelatedTickets_CallFullPageUpdate when the page defines it.
            // The fixed key means a second registration in the same request adds nothing.
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "DoFullPageUpdate", "if (ChatRelatedTickets_CallFullPageUpdate) setTimeout(\"ChatRelatedTickets_CallFullPageUpdate();\", 100);", true);
        }
        #endregion
    }
}
