using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.Tree;
using BridaNix.HelperClasses.Security;
using System.Web.Script.Services;
using System.Collections;
using System.Text;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Chat;
using BridaNix.MRS.UserControls.PanelBarTemplates;
using EvbeDex.Common;
using EvbeDex.Web;
using BridaNix.MRS.UserControls.Popups;
using BridaNix.HelperClasses;

namespace BridaNix.MRS.Services
{
    /// <summary>
    /// Script service polled by the agent console. Each call returns a block of browser script
    /// statements that the client evaluates; every helper returns an empty string when it has
    /// nothing to change.
    /// </summary>
    [WebService(Namespace = "http://services.example/Products/BridaNix/Services/svcLocal")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [ScriptService]
    public class svcLocal : WebService, IRequiresSessionState
    {
        [WebMethod(EnableSession = true), ScriptMethod]
        public String KeepAlive(DateTime LastUpdateTime)
        {
            // The client sends its previous LastUpdateTime, which may arrive as local time; every
            // "changed since" test below compares against UTC cache timestamps, so it is
            // normalised first.
            LastUpdateTime = LastUpdateTime.ToUniversalTime();
            StringBuilder sb = new StringBuilder();
            DateTime requestTime = DateTime.UtcNow;
            Session["keepalive"] = LastUpdateTime;

            // Any exception stops the remaining steps but still returns the script built so far,
            // so the client runs a partial update instead of failing the whole ping.
            try
            {
                // Agent and admin sections are independent; a user who is both gets the workspace
                // and the ManagePanel updates.
                if (UserHelper.ManagementUser.IsLocalAgent)
                {
                    // Agent functions
                    sb.Append(GetTreeUpdateFunctionsAgent_Tickets(LastUpdateTime));
                    sb.Append(GetTreeUpdateFunctionsAgent_Chats(LastUpdateTime));
                    sb.Append(GetTreeUpdateFunctionsAgent_ChatChannels());
                    sb.Append(GetTreeUpdateFunctionsAgent_WhosOn());
                    sb.Append(GetUpdateFunctionsAgent_AFKStatus());
                }

                if (UserHelper.ManagementUser.IsSysAdmin)
                {
                    // Global functions
                    sb.Append(GetTreeUpdateFunctionsGlobal_Tickets(LastUpdateTime));
                    sb.Append(GetTreeUpdateFunctionsGlobal_Chats(LastUpdateTime));
                    sb.Append(GetTreeUpdateFunctionsGlobal_WhosOn());
                }

                sb.Append(GetUserStatusChangeFunctions(LastUpdateTime));
                sb.Append(GetAlertFunctions());
                sb.Append(GetChatNotifications());
                sb.Append(GetReminderCount());
                sb.Append(GetReminderPopup());
                sb.Append(GetChatsToPopup());
                sb.AppendFormat("ShowLogoutWindow = {0};", frmLogout.ShouldShowLogoutWindow().ToString().ToLowerInvariant());
                // The new LastUpdateTime is taken before any checks ran, so a change that
                // lands during this request may be reported again on the next ping rather than
                // skipped. Format "r" gives an RFC 1123 string the client sends back on its next
                // call.
                sb.Append("LastUpdateTime = '" + requestTime.ToString("r") + "';");
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Keepalive problem", true, false);
            }
            return sb.ToString();
        }

        private string GetUserStatusChangeFunctions(DateTime LastUpdateTime)
        {
            StringBuilder sb = new StringBuilder();

            // Group membership has not changed since the last ping, so status icons cannot have
            // changed and nothing is emitted.
            if (UserInGroupCache.LastChanged <= LastUpdateTime)
                return sb.ToString();

            List<string> knownTrees = PanelTree.GetKnownTreeNames(Session);

            foreach (var treeName in knownTrees)
            {
                PanelTreeRadTreeViewMapper tree = new PanelTreeRadTreeViewMapper();
                Dictionary<string, NodeContextBase> nodes = tree.GetCountableNodesForTreeByName(treeName);

                string changeFolderListIcon = "ChangeFolderListIcon('{0}','{1}');";

                foreach (var node in nodes)
                {
                    if (node.Value is TicketNodeContext)
                    {
                        TicketNodeContext tnode = node.Value as TicketNodeContext;
                        // Only nodes bound to a specific agent carry a status icon; nodes with no
                        // agent keep their static icon.
                        if (tnode.AgentID != null)
                        {
                            string image = tnode.GetStatusImage();

                            if (!String.IsNullOrEmpty(image))
                                sb.AppendFormat(changeFolderListIcon, node.Key, (UserHelper.SelectedSkinVPath + "Images/16x16/" + image));
                        }
                    }
                    if (node.Value is ChatNodeContext)
                    {
                        ChatNodeContext tnode = node.Value as ChatNodeContext;
                        if (tnode.AgentID != null)
                        {
                            string image = tnode.GetStatusImage();

                            if (!String.IsNullOrEmpty(image))
                                sb.AppendFormat(changeFolderListIcon, node.Key, (UserHelper.SelectedSkinVPath + "Images/16x16/" + image));
                        }
                    }
                }
            }

            return sb.ToString();
        }

        private string GetTreeUpdateFunctionsAgent_Tickets(DateTime LastUpdateTime)
        {
            StringBuilder sb = new StringBuilder();
            List<string> knownTrees = PanelTree.GetKnownTreeNames(Session);

            // See if WorkspacePanel needs to be updated.  Agent section.
            if (!knownTrees.Contains("WorkspacePanel"))
                return sb.ToString();

            // See if ticket counts for this user have changed since we last up
            bool ticketCountChanged = false;
            List<TicketCountCacheItem> tccliList = TicketCountCache.Instance.GetByUser(UserHelper.ManagementUser.UserID);
            // Queue-owned items are merged in because the workspace also shows queue counts; a
            // change to either triggers a refresh of every ticket node.
            tccliList.AddRange(TicketCountCache.Instance.GetByUser(UserEntity.User_Queue));
            foreach (TicketCountCacheItem tccli in tccliList)
            {
                if (tccli.LastUpdated > LastUpdateTime)
                {
                    ticketCountChanged = true;
                    break;
                }
            }
            // No item newer than the last ping means the counts shown are still current, so the
            // tree is not re-counted.
            if (!ticketCountChanged)
                return sb.ToString();

            // Count has changed, generate update tree functions
            PanelTreeRadTreeViewMapper tree = new PanelTreeRadTreeViewMapper();
            // Once any count changed, all ticket nodes are re-sent rather than only the changed
            // ones, since the cache items are not mapped to nodes here.
            Dictionary<string, NodeContextBase> nodes = tree.GetCountableNodesForTreeByName("WorkspacePanel");

            foreach (var node in nodes)
            {
                TicketNodeContext tnode = node.Value as TicketNodeContext;

                if (tnode != null)
                    sb.Append(GetChangeTreeItemScript(node.Key, tnode.NoCountText, tnode.GetCount()));
            }
            return sb.ToString();
        }

        private string GetTreeUpdateFunctionsAgent_Chats(DateTime LastUpdateTime)
        {
            StringBuilder sb = new StringBuilder();
            List<string> knownTrees = PanelTree.GetKnownTreeNames(Session);

            // See if WorkspacePanel needs to be updated.  Agent section.
            if (!knownTrees.Contains("WorkspacePanel"))
                return sb.ToString();

            // See if chat counts for this user have changed since we last up
            bool chatCountChanged = false;
            List<ChatCountCacheItem> tccliList = ChatCountCache.Instance.GetByUser(UserHelper.ManagementUser.UserID);
            // Same rule as the ticket counts: personal and queue chat counts both drive the
            // WorkspacePanel refresh.
            tccliList.AddRange(ChatCountCache.Instance.GetByUser(UserEntity.User_Queue));
            foreach (ChatCountCacheItem tccli in tccliList)
            {
                if (tccli.LastUpdated > LastUpdateTime)
                {
                    chatCountChanged = true;
                    break;
                }
            }
            if (!chatCountChanged)
                return sb.ToString();

            // Count has changed, generate update tree functions
            PanelTreeRadTreeViewMapper tree = new PanelTreeRadTreeViewMapper();
            Dictionary<string, NodeContextBase> nodes = tree.GetCountableNodesForTreeByName("WorkspacePanel");

            foreach (var node in nodes)
            {
                ChatNodeContext tnode = node.Value as ChatNodeContext;

                if (tnode != null)
                    sb.Append(GetChangeTreeItemScript(node.Key, tnode.NoCountText, tnode.GetCount()));
            }
            return sb.ToString();
        }

        private string GetTreeUpdateFunctionsAgent_ChatChannels()
        {
            try
            {
                // See if ChatsPanel needs to be updated.  Agent section.
                List<string> knownTrees = PanelTree.GetKnownTreeNames(Session);
                StringBuilder sb = new StringBuilder();

                // We just make sure we can see each tree for safety reasons
                if (knownTrees.Contains("AgentChatsPanel"))
                    sb.Append(GetChatChannelUpdateFunction("AgentChatsPanel"));
                if (knownTrees.Contains("ManageAgentChatsPanel"))
                    sb.Append(GetChatChannelUpdateFunction("ManageAgentChatsPanel"));
                if (knownTrees.Contains("InstantMessengerPanel"))
                    sb.Append(GetChatChannelUpdateFunction("InstantMessengerPanel"));
                if (knownTrees.Contains("ManageInstantMessengerPanel"))
                    sb.Append(GetChatChannelUpdateFunction("ManageInstantMessengerPanel"));


                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Failures here are reported and swallowed so the rest of the keepalive script
                // still gets built.
                ProblemHandler.ReportProblem(ex, "Keepalive problem", true, false);
            }

            return String.Empty;
        }

        private string GetTreeUpdateFunctionsGlobal_WhosOn()
        {
            try
            {
                // See if ManageWhosOnPanel needs to be updated.
                StringBuilder sb = new StringBuilder();

                if (PanelTree.GetKnownTreeNames(Session).Contains("ManageWhosOnPanel"))
                    sb.Append(GetWhosOnUpdateFunction("ManageWhosOnPanel"));

                return sb.ToString();
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Keepalive problem", true, false);
            }
            return String.Empty;
        }

        private string GetTreeUpdateFunctionsAgent_WhosOn()
        {
            try
            {
                // See if WhosOnPanel needs to be updated.
                StringBuilder sb = new StringBuilder();

                if (PanelTree.GetKnownTreeNames(Session).Contains("WhosOnPanel"))
                    sb.Append(GetWhosOnUpdateFunction("WhosOnPanel"));

                return sb.ToString();
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Keepalive problem", true, false);
            }
            return String.Empty;
        }

        private string GetUpdateFunctionsAgent_AFKStatus()
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                // Get current AFK status from settings
                // See if agent has been updated since agent status changed

                object status = Session["AgentAFKStatus"];
                bool enabled = UserSettingsCache.GetBoolSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.AFK);
                // On the first ping status is null, so the link text is always pushed once; after
                // that it is pushed only when the setting flips.
                if (status == null || (bool)status != enabled)
                {
                    // Different from current status, push new status
                    Session["AgentAFKStatus"] = enabled;
                    string text = string.Format("{0} [{1}]", GlobalStrings.AFK, (enabled ? GlobalStrings.Yes : GlobalStrings.No));
                    sb.AppendLine("UpdateAFKLink(\"" + text + "\");");
                }

                // The auto-AFK popup opens only on a change from off to on seen during this
                // session, not on the first ping where the previous state is unknown.
                if (status != null)
                {
                    if (enabled && !(bool)status)
                        sb.AppendLine(String.Format("ShowGenericRadWindow('{0}', 210, 380, null);", WebPath.VirtualAppPath + "UserControls/Popups/frmAutoAFK.aspx"));
                }

                return sb.ToString();
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Keepalive problem", true, false);
            }
            return String.Empty;
        }

        private string GetTreeUpdateFunctionsGlobal_Tickets(DateTime LastUpdateTime)
        {
            StringBuilder sb = new StringBuilder();

            // See if ticket counts for this user have changed since we last up
            bool ticketCountChanged = false;
            // Admin view reacts to a change in any user's ticket counts, not just this user's.
            List<TicketCountCacheItem> tccliList = TicketCountCache.Instance.GetAll();
            foreach (TicketCountCacheItem tccli in tccliList)
            {
                if (tccli.LastUpdated > LastUpdateTime)
                {
                    ticketCountChanged = true;
                    break;
                }
            }
            if (!ticketCountChanged)
                return sb.ToString();

            // Count has changed, generate update tree functions
            string panelToUpdate = "ManagePanel";
            PanelTreeRadTreeViewMapper tree = new PanelTreeRadTreeViewMapper();
            Dictionary<string, NodeContextBase> nodes = tree.GetCountableNodesForTreeByName(panelToUpdate);

            foreach (var node in nodes)
            {
                TicketNodeContext tnode = node.Value as TicketNodeContext;

                if (tnode != null)
                    sb.Append(GetChangeTreeItemScript(node.Key, tnode.NoCountText, tnode.GetCount()));
            }

            return sb.ToString();
        }

        private string GetTreeUpdateFunctionsGlobal_Chats(DateTime LastUpdateTime)
        {
            StringBuilder sb = new StringBuilder();

            // See if chat counts have changed since we last up
            bool chatCountChanged = false;
            // Admin view reacts to a change in any user's chat counts.
            List<ChatCountCacheItem> tccliList = ChatCountCache.Instance.GetAll();
            foreach (ChatCountCacheItem tccli in tccliList)
            {
                if (tccli.LastUpdated > LastUpdateTime)
                {
                    chatCountChanged = true;
                    break;
                }
            }
            if (!chatCountChanged)
                return sb.ToString();

            // Count has changed, generate update tree functions
            string panelToUpdate = "ManagePanel";
            PanelTreeRadTreeViewMapper tree = new PanelTreeRadTreeViewMapper();
            Dictionary<string, NodeContextBase> nodes = tree.GetCountableNodesForTreeByName(panelToUpdate);

            foreach (var node in nodes)
            {
                ChatNodeContext tnode = node.Value as ChatNodeContext;

                if (tnode != null)
                    sb.Append(GetChangeTreeItemScript(node.Key, tnode.NoCountText, tnode.GetCount()));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Creates a javascript function that will change the text and count
        /// of an item in the tree.
        /// </summary>
        /// <param name="id">The client id of the item in the tree</param>
        /// <param name="text">The text to be displayed in the tree for the item.  
        /// Will be bold if there are unread items, and will have the count appended.</param>
        /// <param name="count">The count of item to show in the tree for the item</param>
        /// <returns></returns>
        private string GetChangeTreeItemScript(string id, string text, int count)
        {
            StringBuilder sb = new StringBuilder();

            // Only the unread count reaches the client; the text parameter is not sent in the
            // script.
            sb.AppendFormat("_CFL(\"{0}\",{1});\r\n", id, count);
            return sb.ToString();
        }

        private string GlobalString(string id)
        {
            return ResourceManager.GetGlobalResourceString(id);
        }

        private string GetAlertFunctions()
        {
            bool alertsEnabled = UserSettingsCache.GetBoolSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.AutoPopupReminders, true);

            return "";
        }

        private string GetWhosOnUpdateFunction(string panelToUpdate)
        {
            StringBuilder sb = new StringBuilder();

            // The who's-on counts are sent only while the user's EnableWhosOnlineView setting is on,
            // which defaults to true when unset.
            if (UserSettingsCache.GetBoolSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.EnableWhosOnlineView, true))
            {
                // generate update tree functions
                PanelTreeRadTreeViewMapper tree = new PanelTreeRadTreeViewMapper();
                Dictionary<string, NodeContextBase> nodes = tree.GetCountableNodesForTreeByName(panelToUpdate);

                foreach (var node in nodes)
                {
                    WhosOnNodeContext wnode = node.Value as WhosOnNodeContext;

                    if (wnode != null)
                    {
                        int count = wnode.GetCount();
                        sb.Append(GetChangeTreeItemScript(node.Key, wnode.NoCountText, count));
                    }
                }
            }
            return sb.ToString();
        }

        private string GetChatChannelUpdateFunction(string panelToUpdate)
        {
            StringBuilder sb = new StringBuilder();

            // generate update tree functions for status nodes
            PanelTreeRadTreeViewMapper tree = new PanelTreeRadTreeViewMapper();
            Dictionary<string, NodeContextBase> nodes = tree.GetCountableNodesForTreeByName(panelToUpdate);

            foreach (var node in nodes)
            {
                // Status nodes get an icon change while chat nodes get a count change; a node
                // matching neither is skipped.
                if (node.Value is BridaNix.HelperClasses.Tree.AgentChats.AgentChatStatusContext)
                {
                    BridaNix.HelperClasses.Tree.AgentChats.AgentChatStatusContext ac = node.Value as BridaNix.HelperClasses.Tree.AgentChats.AgentChatStatusContext;
                    string image = ac.GetStatusImage();

                    if (!String.IsNullOrEmpty(image))
                        sb.AppendFormat("ChangeFolderListIcon('{0}','{1}');", node.Key, (UserHelper.SelectedSkinVPath + "Images/16x16/" + image));
                }
                else if (node.Value is BridaNix.HelperClasses.Tree.AgentChats.AgentChatContext)
                {
                    BridaNix.HelperClasses.Tree.AgentChats.AgentChatContext ac = node.Value as BridaNix.HelperClasses.Tree.AgentChats.AgentChatContext;

                    if (ac != null)
                        sb.Append(GetChangeTreeItemScript(node.Key, ac.NoCountText, ac.GetCount()));
                }
            }
            return sb.ToString();
        }

        private string GetChatNotifications()
        {
            StringBuilder sb = new StringBuilder();
            string iconURL = UserHelper.SelectedSkinVPath + "Images/Icons/IconMenu/UserWorkspace.png";
            string additionalScript = "";
            int normalCount, newCount, warnCount, critCount, queueCount;
            bool useTitleFlash = false;
            ChatManager.ChatWarningType chatWarningType = ChatManager.UserHasChatSessionThatShouldWarn(UserHelper.ManagementUser.UserID, out normalCount, out newCount, out warnCount, out critCount, out queueCount);

            // Queue sounds should not be dependent upon the 'SoundType' variable like the other cases
            // This is because that variable just tells us what the loudest sound we have is, and since we use
            // queue notifications even when they are color coded because the agent is in critical or warn state
            // we will lose the queue sound when the other sounds are triggered.
            if (queueCount > 0)
            {
                ChatManager.LogForDebugging("{0} - CHAT IN QUEUE - {1} normal, {2} new, {3} warning, {4} critical, {5} queue", UserHelper.ManagementUser.UserData.UserName, normalCount, newCount, warnCount, critCount, queueCount);
                additionalScript = GenerateSoundScriptPlayNow(UserHelper.SelectedSkinVPath + "Sounds/Chat_NewChat.mp3",
                        GlobalSettings.Settings.DB_ChatQueue_EnableSound && UserSettingsCache.GetBoolSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.EnableChatInQueueSound, true),
                        GlobalSettings.Settings.DB_ChatQueue_SoundRepeatFrequency) + "\r\n";
            }

            switch (chatWarningType)
            {
                case ChatManager.ChatWarningType.UnansweredSession:
                    ChatManager.LogForDebugging("{0} - UNANSWERED CHAT - {1} normal, {2} new, {3} warning, {4} critical, {5} queue", UserHelper.ManagementUser.UserData.UserName, normalCount, newCount, warnCount, critCount, queueCount);
                    additionalScript += GenerateSoundScriptPlayNow(UserHelper.SelectedSkinVPath + "Sounds/Chat_White.mp3",
                        GlobalSettings.Settings.DB_ChatUnanswered_EnableSound && UserSettingsCache.GetBoolSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.EnableChatSounds, true),
                        GlobalSettings.Settings.DB_ChatUnanswered_SoundRepeatFrequency) + "\r\n";
                    break;
                case ChatManager.ChatWarningType.IdleSession1:
                    ChatManager.LogForDebugging("{0} - IDLE WARN - {1} normal, {2} new, {3} warning, {4} critical, {5} queue", UserHelper.ManagementUser.UserData.UserName, normalCount, newCount, warnCount, critCount, queueCount);
                    additionalScript += GenerateSoundScript(UserHelper.SelectedSkinVPath + "Sounds/Chat_Yellow.mp3",
                        GlobalSettings.Settings.DB_ChatWarning_EnableSound && UserSettingsCache.GetBoolSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.EnableChatSounds, true),
                        GlobalSettings.Settings.DB_ChatWarning_SoundRepeatFrequency) + "\r\n";
                    useTitleFlash = true;
                    break;
                case ChatManager.ChatWarningType.IdleSession2:
                    ChatManager.LogForDebugging("{0} - IDLE CRITICAL - {1} normal, {2} new, {3} warning, {4} critical, {5} queue", UserHelper.ManagementUser.UserData.UserName, normalCount, newCount, warnCount, critCount, queueCount);
                    additionalScript += GenerateSoundScript(UserHelper.SelectedSkinVPath + "Sounds/Chat_Red.mp3",
                        GlobalSettings.Settings.DB_ChatCritical_EnableSound && UserSettingsCache.GetBoolSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.EnableChatSounds, true),
                        GlobalSettings.Settings.DB_ChatCritical_SoundRepeatFrequency) + "\r\n";
                    useTitleFlash = true;
                    break;
            }

            // The icon animates when any chat, queued ones included, exists.
            if (normalCount + newCount + warnCount + critCount + queueCount > 0)
                iconURL = UserHelper.SelectedSkinVPath + "Images/Icons/IconMenu/LiveChat_Animated.gif";

            sb.AppendFormat("if (self.SetTopMenuImage)\r\n  SetTopMenuImage('UserWorkspace', '{0}');\r\n", iconURL);
            sb.Append(additionalScript);

            // The page title counts only the agent's own chats and leaves queued chats out; with
            // none, the title is reset.
            if (normalCount + newCount + warnCount + critCount > 0)
            {
                string pageTitle = string.Format(Strings.Services.svcLocal.Chats, normalCount + newCount + warnCount + critCount);
                string flashPageTitle = "";
                if (critCount > 0)
                    flashPageTitle = string.Format(Strings.Services.svcLocal.CriticalChats, critCount);

                // The title flashes only for IdleSession1 or IdleSession2 warnings that also have
                // critical chats; an IdleSession1 with no critical chats gets a plain title.
                if (useTitleFlash && flashPageTitle != "")
                    sb.AppendFormat("SetPageTitleFlashing('{0}','{1}',1000);\r\n", TextHelper.EscapeString(pageTitle), TextHelper.EscapeString(flashPageTitle));
                else
                    sb.AppendFormat("SetPageTitle('{0}');\r\n", TextHelper.EscapeString(pageTitle));
            }
            else sb.AppendFormat("ResetPageTitle();\r\n");

            return sb.ToString();
        }

        private string GetChatsToPopup()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                int userID = UserHelper.ManagementUser.UserID;
                bool renderChatWindow = UserSettingsCache.GetBoolSetting(userID, UserSettingEntity.Keys.AutoPopupChat, true);

                if (!renderChatWindow) return "";

                List<ChatSession> clist = ChatManager.GetChatSessionsByUser(userID);

                // The session keeps the IDs of chats already popped up, so each active chat opens
                // one window only once per session.
                List<int> chatIDs = (List<int>)Session["ChatsViewedIdList"];
                List<ChatSession> newChats = new List<ChatSession>();

                if (chatIDs == null)
                    chatIDs = new List<int>();

                // Walking backwards lets RemoveAt drop IDs of chats no longer assigned without
                // skipping entries; this stops the list growing without bound.
                for (int i = chatIDs.Count - 1; i >= 0; i--)
                {
                    bool found = false;
                    foreach (var chat in clist)
                    {
                        if (chat.ChatID == chatIDs[i])
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                        chatIDs.RemoveAt(i);
                }

                foreach (var chat in clist)
                {
                    // Inactive chats are never popped up, and since they are not added to the
                    // list, they can still pop up later if they become active.
                    if (!chatIDs.Contains(chat.ChatID) && chat.IsActive)
                        newChats.Add(chat);
                }

                foreach (var chat in newChats)
                {
                    chatIDs.Add(chat.ChatID);

                    string oneScript = String.Format(" PopupNewChat('{0}');\r\n ", chat.ChatNumber);
                    sb.Append(oneScript);
                }

                // Written back even when unchanged, which also stores the list created on the
                // first call.
                Session["ChatsViewedIdList"] = chatIDs;
            }
            catch { }

            return sb.ToString();
        }

        private string GetReminderCount()
        {
            // In order to not make a call to the database for every user for every keepalive, the reminder count
            // is cached.
            int reminderCount = UserHelper.ManagementUser.IsSysAdmin ? EventReminderCountCache.GetReminderCountForUserIncludeSystem(UserHelper.ManagementUser.UserID) :
                EventReminderCountCache.GetReminderCountForUser(UserHelper.ManagementUser.UserID);
            string reminderText = GlobalStrings.Reminders;
            if (reminderCount > 0)
                reminderText += " (" + reminderCount + ")";
            return "UpdateReminderLinkText('" + reminderText + "');";
        }

        private string GetReminderPopup()
        {
            try
            {
                bool alertsEnabled = UserSettingsCache.GetBoolSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.AutoPopupReminders, true);

                if (!alertsEnabled)
                    return "";

                // UTC.ToFileTimeUtc().ToString() ==> this will convert a UTC time to an integer,
                // which fits in a session object, and then get returned when requested.
                string reminderTimeString = (Session["LastReminderPopupTime"] ?? "").ToString();

                long reminderTimeInt;
                if (!long.TryParse(reminderTimeString, out reminderTimeInt))
                    reminderTimeInt = 0;

                DateTime lastPopupReminder = DateTime.FromFileTimeUtc(reminderTimeInt);

                // This 1 minute just lets us get an opportunity to deliver any reminders
                // and not get bothered by more reminders quickly
                if (lastPopupReminder.AddMinutes(1) < DateTime.UtcNow)
                {
                    bool reminderExists = false;
                    // A zero time means no popup has run this session, so any pending reminder
                    // counts; later checks look only at reminders newer than the last popup.
                    if (reminderTimeInt == 0)
                    {
                        // If we have never done a popup, we just want to see if
                        // the user has any reminders in queue right now.
                        if (UserHelper.ManagementUser.IsSysAdmin)
                            reminderExists = EventReminderCountCache.GetReminderCountForUserIncludeSystem(UserHelper.ManagementUser.UserID) > 0;
                        else
                            reminderExists = EventReminderCountCache.GetReminderCountForUser(UserHelper.ManagementUser.UserID) > 0;
                    }
                    else
                    {
                        // If we have already popped up a reminder, we want to only let the
                        // user know if he/she has any reminders that happened since our last popup.
                        if (UserHelper.ManagementUser.IsSysAdmin)
                            reminderExists = EventReminderCountCache.UserHasNewReminderIncludeSystem(UserHelper.ManagementUser.UserID, lastPopupReminder);
                        else
                            reminderExists = EventReminderCountCache.UserHasNewReminder(UserHelper.ManagementUser.UserID, lastPopupReminder);
                    }

                    // The time is stamped whether or not a reminder was found, so the one-minute
                    // gate applies after every check, not only after a popup.
                    Session["LastReminderPopupTime"] = DateTime.UtcNow.ToFileTimeUtc().ToString();

                    if (reminderExists)
                    {
                        return "DoAlertsPopup();";
                    }
                }
            }
            catch { }

            return "";
        }

        /// <summary>
        /// Generates a script to play the sound file if the sound is enabled
        /// </summary>
        /// <param name="filename">Path of the sound file to play</param>
        /// <param name="enabled">Whether the sound should be played</param>
        /// <param name="repeatFrequency">How often the sound repeats</param>
        /// <returns>script to play the sound if enabled otherwise an empty string</returns>
        private static string GenerateSoundScript(string filename, bool enabled, int repeatFrequency)
        {
            if (!enabled)
                return "";

            return string.Format("PlaySoundFlashInterval('{0}',{1});", filename, repeatFrequency);
        }

        private static string GenerateSoundScriptPlayNow(string filename, bool enabled, int repeatFrequency)
        {
            if (!enabled)
                return "";

            // The extra true argument asks the client to play the sound at once as well as on its
            // repeat interval; GenerateSoundScript leaves it out.
            return string.Format("PlaySoundFlashInterval('{0}',{1},true);", filename, repeatFrequency);
        }
    }
}
