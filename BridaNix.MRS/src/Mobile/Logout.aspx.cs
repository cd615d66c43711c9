/*
 * Builds a mobile logout screen that, on the first request, asks the ticket and chat services how
 * many open tickets and active chats the agent holds and in how many groups they are receiving
 * work. Only the options whose count is above zero are shown. If all four counts are zero, the
 * session is closed and the user is sent straight to the login page. When the button is posted
 * back, each option that is still visible and checked calls its service before the session is
 * closed, so the click handler depends on the visibility that InitializeControls set on the first
 * load.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.MRS.Services2;

namespace BridaNix.MRS.Mobile
{
    public partial class Logout : HelperClasses.MobilePage
    {
        #region Page Events

        protected override void OnInit(EventArgs e)
        {
            btnLogout.Click += btnLogout_Click;
            Load += Page_Load;
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The four service calls run only on the first request; a postback keeps the controls
            // as the first render left them, and btnLogout_Click reads that state.
            if (IsPostBack) return;
            SetPageTitle(GlobalStrings.Logout);
            SetBackButtonUrl("Navigation.aspx?level=top");
            InitializeControls();
        }

        #endregion

        #region Methods

        private void InitializeControls()
        {
            int chatCount = GetActiveChatCount();
            int ticketCount = GetActiveTicketCount();
            int receivingStatusTicketsCount = GetTicketReceivingGroupCount();
            int receivingStatusChatsCount = GetChatReceivingGroupCount();

            //If there are no tickets or chats, we don't need a log out screen
            if (receivingStatusTicketsCount == 0 && ticketCount == 0 && receivingStatusChatsCount == 0 && chatCount == 0)
            {
                // Response.Redirect without endResponse false ends the request, so the label setup
                // below does not run when there is nothing to show.
                CloseSessionAndRedirectToLogin();
            }

            //Hide items that we don't need to display
            if (receivingStatusTicketsCount > 0)
                lblStopReceivingTicketsLabel.Text = string.Format(BridaNix.Data.Strings.Modals.frmLogout.StopTickets, receivingStatusTicketsCount);
            else liStopReceivingTickets.Visible = false;
            // Each label inserts its count into a format string; for example, three receiving chat
            // groups put 3 into StopChats. A zero count hides the whole list item instead.
            if (receivingStatusChatsCount > 0)
                lblStopReceivingChatsLabel.Text = string.Format(BridaNix.Data.Strings.Modals.frmLogout.StopChats, receivingStatusChatsCount);
            else liStopReceivingChats.Visible = false;
            if (ticketCount > 0)
                lblHandOffTicketsLabel.Text = string.Format(BridaNix.Data.Strings.Modals.frmLogout.Redistribute, ticketCount);
            else liHandOffTickets.Visible = false;
            if (chatCount > 0)
                lblHandOffChatsLabel.Text = string.Format(BridaNix.Data.Strings.Modals.frmLogout.RedistributeChats, chatCount);
            else liHandOffChats.Visible = false;
            btnLogout.Text = GlobalStrings.Done;
        }

        /// <summary>
        /// Counts the current user's tickets that are both open and have a running timer; a null
        /// Tickets array counts as 0.
        /// </summary>
        private int GetActiveTicketCount()
        {
            string[] searchItems = new string[]
                                       {
                                           string.Format("userid={0}", CurrentUser.UserID),
                                           "isOpen=True", //If the ticket is closed, it won't be active.
                                           "isActive=True" //If the agent has stopped the ticket timer, we don't need to hand off the ticket. Also, other agents can use the start / stop tab.
                                       };
            var result = TicketsService.GetTicketsBySearch(CurrentUser.UserName, CurrentUser.Password, searchItems);
            return result.Tickets == null ? 0 : result.Tickets.Length;
        }

        /// <summary>
        /// Counts the current user's active chats; a null Chats array counts as 0.
        /// </summary>
        private int GetActiveChatCount()
        {
            string[] searchItems = new string[]
                                       {
                                            string.Format("userid={0}", CurrentUser.UserID),
                                            "isactive=true"
                                       };
            var result = ChatsService.GetChatsBySearch(CurrentUser.UserName, CurrentUser.Password, searchItems);
            return result.Chats == null ? 0 : result.Chats.Length;
        }

        /// <summary>
        /// Counts only the groups whose IsReceiving flag is set; for example, four groups with two
        /// receiving return 2. A null list returns 0.
        /// </summary>
        private int GetTicketReceivingGroupCount()
        {
            var result = TicketsService.GetAgentReceivingStatus(CurrentUser.UserName, CurrentUser.Password);
            if (result.ReceivingStatus == null)
                return 0;
            var count = 0;
            foreach(var item in result.ReceivingStatus)
            {
                if (item.IsReceiving) ++count;
            }
            return count;
        }

        /// <summary>
        /// Same rule as GetTicketReceivingGroupCount, but for chat groups.
        /// </summary>
        private int GetChatReceivingGroupCount()
        {
            var result = ChatsService.GetAgentReceivingStatus(CurrentUser.UserName, CurrentUser.Password);
            if (result.ReceivingStatus == null)
                return 0;
            var count = 0;
            foreach (var item in result.ReceivingStatus)
            {
                if (item.IsReceiving) ++count;
            }
            return count;
        }

        #endregion

        #region Logout

        /// <summary>
        /// Each action also requires its list item to be visible, so a checkbox in a hidden item,
        /// whose count was zero, never triggers a service call.
        /// </summary>
        void btnLogout_Click(object sender, EventArgs e)
        {
            if (liStopReceivingTickets.Visible && chkStopReceivingTickets.Checked) //First, stop receiving tickets
                TicketsService.SetAgentReceivingStatusForAllGroups(CurrentUser.UserName, CurrentUser.Password, false);
            if (liHandOffTickets.Visible && chkHandOffTickets.Checked) //Prior to closing the session, hand-off ticket assignments
                TicketsService.HandOffActiveTickets(CurrentUser.UserName, CurrentUser.Password);
            if (liStopReceivingChats.Visible && chkStopReceivingChats.Checked) //First, stop receiving chats
                ChatsService.SetAgentReceivingStatusForAllGroups(CurrentUser.UserName, CurrentUser.Password, false);
            if (liHandOffChats.Visible && chkHandOffChats.Checked) //Prior to closing the session, hand-off chat assignments
                ChatsService.HandOffActiveChats(CurrentUser.UserName, CurrentUser.Password);
            CloseSessionAndRedirectToLogin();
        }

        private void CloseSessionAndRedirectToLogin()
        {
            // The stored user is cleared before UserHelper.Logout and the redirect, so nothing
            // after this point runs with the old credentials.
            CurrentUser = null;
            HelperClasses.UserHelper.Logout();
            Response.Redirect("Login.aspx");
        }

        #endregion
    }
}
