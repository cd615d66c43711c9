/*
 * Drives the logout pop-up for agents. It offers to stop receiving tickets and chats from active
 * groups and to hand off open tickets and active chats, and then ends the session.
 * ShouldShowLogoutWindow lets callers decide whether the pop-up is needed at all. Page_Load builds
 * the options on first load and logs out at once for the queue user or user ID 0, when no option
 * is shown, or when building the options throws. OKButton_Click applies the stop-receiving choice,
 * redistributes tickets per group, unassigns chats and then calls KillSessionAndRedirect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BridaNix.Data;
using BridaNix.Data.Attributes;
using BridaNix.Data.Helpers;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Common;
using EvbeDex.Web;

namespace BridaNix.MRS.Modals
{
    public class frmLogout : CustomPage
    {
        /// <summary>
        /// Set in Page_Load on every request, including postbacks, so the button handler and
        /// helpers work on the current user.
        /// </summary>
        private int UserID;

        protected System.Web.UI.WebControls.Label InjectScript;
        protected EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
        protected EvbeDex.Web.Controls.ButtonBarIcon CompleteLogoutButton;
        protected EvbeDex.HyperControls.CheckBoxSetting chkStopTickets;
        protected EvbeDex.HyperControls.CheckBoxSetting chkHandoffTickets;
        protected EvbeDex.HyperControls.CheckBoxSetting chkStopChats;
        protected EvbeDex.HyperControls.CheckBoxSetting chkHandoffChats;
        protected EvbeDex.HyperControls.TextSetting txtRedistributeChatWarning;

        /// <summary>
        /// Non-agents get false. Otherwise it returns true at the first hit, checking in turn: any
        /// group membership active for tickets or chats, any tracked entry with active tickets, and
        /// then any tracked entry with active chats.
        /// </summary>
        public static bool ShouldShowLogoutWindow()
        {
            if (!UserHelper.ManagementUser.IsAgent)
            {
                return false;
            }

            IEnumerable<UsersInGroupEntity> activeGroups = UsersInGroupEntity.Cache.GetByUserID(UserHelper.ManagementUser.UserID).Where(uig => uig.IsActiveForTickets || uig.IsActiveForChats);
            //if we are subscribed to any groups, logout window should be shown
            if (activeGroups.Any())
            {
                return true;
            }

            IEnumerable<Data.Caching.TicketCountCacheItem> openTicketCountList = Data.Threads.StatusTrackingThread.GetTicketsByUser(UserHelper.ManagementUser.UserID);
           
            // check for active tickets
            if (openTicketCountList.Any(item => item.ActiveTickets > 0))
            {
                return true;
            }

            IEnumerable<Data.Caching.ChatCountCacheItem> chatCountList = Data.Threads.StatusTrackingThread.GetChatsByUser(UserHelper.ManagementUser.UserID);

            //check for active chats
            return chatCountList.Any(item => item.ActiveChats > 0);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.Logout;
            PopupStyle = PopupType.Wizard1HidingCancel;
            AddNoCacheHeadItems();

            UserID = UserHelper.ManagementUser.UserID;
            if (UserID == UserEntity.User_Queue || UserID == 0)
            { //Queue or timeout means no logout
                KillSessionAndRedirect(this, true);
                // Returning skips building the options once the session has already been ended.
                return;
            }
            
            if (!IsPostBack)
            {
                try
                {
                    ShowHideStopReceivingOptions();
                    ShowHandoffTicketOptions();
                    ShowHandoffChatOptions();

                    //No displayed options
                    if (!chkHandoffTickets.Visible && !chkStopTickets.Visible && !chkHandoffChats.Visible && !chkStopChats.Visible)
                    {
                        // With no checkbox visible there is nothing to ask, so the user is logged
                        // out without the dialog.
                        KillSessionAndRedirect(this, true);
                    }
                }
                catch
                {
                    // Any failure while building the options falls back to a plain logout.
                    KillSessionAndRedirect(this, true);
                }
            }
        }

        protected void OKButton_Click(object sender, EventArgs e)
        {
            // Stop-receiving choices are applied before any tickets or chats are handed off.
            PerformStopReceivingOptions();

            // Only options that were shown on the page count, whatever their checked state.
            if (chkHandoffTickets.Visible && chkHandoffTickets.Checked)
            {
                // Redistribution runs once for each group the user belongs to.
                foreach (GroupEntity group in GroupEntity.Cache.GetByUser(UserID))
                {
                    TicketHandling.RedistributeTickets(UserID, group, Data.HelperClasses.InterfaceUsedTypes.Agent, false);
                }
            }
            if (chkHandoffChats.Visible && chkHandoffChats.Checked)
            {
                ChatEntity.UnassignActiveChatsByUser(UserID);
            }


            KillSessionAndRedirect(this, true);
        }

        private void PerformStopReceivingOptions()
        {
            // Choosing both uses the single call for all receiving; choosing one uses its specific
            // call; choosing neither changes nothing.
            bool stopTickets = chkStopTickets.Visible && chkStopTickets.Checked;
            bool stopChats = chkStopChats.Visible && chkStopChats.Checked;

            if (stopTickets && stopChats)
            {
                UserHandling.SetReceivingAll(UserID, false);
            }
            else if (stopTickets)
            {
                UserHandling.SetReceivingTickets(UserID, false);
            }
            else if (stopChats)
            {
                UserHandling.SetReceivingChats(UserID, false);
            }
        }

        /// <summary>
        /// Clears the web session ID and logs out the management user, and also the portal user
        /// when single sign-on is enabled. With useJSRedirect true, the page must be a CustomPage
        /// or the cast throws; otherwise it does a server redirect to root.aspx under the
        /// application path.
        /// </summary>
        public static void KillSessionAndRedirect(System.Web.UI.Page page, bool useJSRedirect)
        {
            UserHelper.UserWebSessionID = 0;
            UserHelper.ManagementUser.Logout(System.Web.HttpContext.Current);
            if (GlobalVariables.EnableSingleSignOn.Value)
            {
                UserHelper.PortalUser.Logout(System.Web.HttpContext.Current);
            }
            if (useJSRedirect)
            {
                ((CustomPage)page).RedirectToLoginPage(CustomPage.RedirectType.Script);
            }
            else
            {
                page.Response.Redirect(EvbeDex.Web.WebPath.VirtualAppPath + "root.aspx");
            }
        }

        #region UI Updates
        /// <summary>
        /// Counts memberships active for tickets and for chats separately, so a group active for
        /// both counts in both. Each checkbox is shown only for a count above zero and its label is
        /// formatted with that count, e.g. two ticket groups and one chat group give 2 and 1.
        /// </summary>
        private void ShowHideStopReceivingOptions()
        {
            int ticketGroupCount = 0;
            int chatGroupCount = 0;
            foreach (UsersInGroupEntity ent in UsersInGroupEntity.Cache.GetByUserID(UserID))
            {
                if (ent.IsActiveForTickets)
                {
                    ticketGroupCount++;
                }
                if (ent.IsActiveForChats)
                {
                    chatGroupCount++;
                }
            }
            chkStopTickets.Visible = (ticketGroupCount > 0);
            chkStopTickets.CheckBox.Text = String.Format(base.GetPageResourceString("StopTickets"), ticketGroupCount);

            chkStopChats.Visible = (chatGroupCount > 0);
            chkStopChats.CheckBox.Text = String.Format(base.GetPageResourceString("StopChats"), chatGroupCount);
        }

        /// <summary>
        /// Shows or Hides the display options for handling a user's open and active tickets when logging out
        /// </summary>
        private void ShowHandoffTicketOptions()
        {
            int totalOpenTickets = TicketEntity.CountsByUser.OpenAndActiveTickets(UserID, false);
            
            //If the user has open tickets, show the transfer question
            chkHandoffTickets.Visible = (totalOpenTickets > 0);
            chkHandoffTickets.CheckBox.Text = String.Format(base.GetPageResourceString("Redistribute"), totalOpenTickets);
        }

        /// <summary>
        /// Shows or Hides the display options for handling a user's open and active chats when logging out
        /// </summary>
        private void ShowHandoffChatOptions()
        {
            int totalOpenChats = 0;
            int lostChatCount = 0;

            // Keys are used as group IDs and values are summed as active chat counts.
            Dictionary<int, int> openChatSessionIDsByGroup = ChatEntity.CountsByUser.ActiveChatSessionsByGroup(UserID);

            //store locally as this is a potentially expensive data query
            List<UsersInGroupEntity> activeChatAgents = UsersInGroupEntity.ActiveChatAgents();

            foreach (KeyValuePair<int, int> pair in openChatSessionIDsByGroup)
            {
                totalOpenChats += pair.Value;

                //no users in the group available to handle the chats
                if (!activeChatAgents.Any(uig => uig.GroupID == pair.Key && uig.ChatWeight>0 && uig.UserID != UserID))
                {
                    // Chats in a group with no other active chat agent whose ChatWeight is above 0
                    // count as lost. For example, group 5 with 2 chats and no such agent, and
                    // group 8 with 3 chats and one such agent, give 5 open chats and 2 lost.
                    lostChatCount += pair.Value;
                }
            }

            chkHandoffChats.Visible = (totalOpenChats > 0);
            txtRedistributeChatWarning.Visible = (totalOpenChats > 0);
            chkHandoffChats.CheckBox.Text = String.Format(base.GetPageResourceString("RedistributeChats"), totalOpenChats);


            // The warning text is set only when some chats would be lost; otherwise it is left
            // unchanged. {0} is the lost count and {1} is the padding side, right for
            // right-to-left users.
            if(lostChatCount>0)
                txtRedistributeChatWarning.Text = String.Format("<div class='WarningContent' style='padding-{1}: 20px;'>" + Strings.Modals.frmLogout.WarningChatsToBeLost + "</div>", lostChatCount, UserHelper.IsRTL ? "right" : "left");
        }
      #endregion
    }
}
