/*
 * Static helpers for agent chat channels: listing them by mode, creating ad hoc channels with
 * their permission rows, checking a user's access to a channel, and building tree nodes for agents
 * and channels. GetChatChannels takes channels from ChatChannelCache and filters them through
 * HasAccess for the current management user. GetChannelNodes builds on GetChatChannels.
 * CreateAdhocChannel writes the permission rows that HasAccess later reads, so the way allowed
 * rows are matched has to agree between the two. Access decisions draw on the user, role,
 * department and group caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Tracking;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses.ChatChannels
{
    public class ChatChannelHelper
    {
        /// <summary>
        /// Chooses which cache query GetChatChannels runs. ByAgent needs a user ID, and Manager
        /// returns before the access filter.
        /// </summary>
        public enum Mode
        {
            ByAgent,
            Manager,
            ActiveIM,
            InactiveIM,
            DeletedIMs,
            ActivePersistent,
            InactivePersistent,
            DeletedPersistent
        }

        /// <summary>
        /// Same as the three-argument overload with no user ID, so ByAgent mode gives an empty
        /// list.
        /// </summary>
        public static List<ChatChannelEntity> GetChatChannels(Mode mode, bool isGlobal)
        {
            return GetChatChannels(mode, isGlobal, null);
        }

        public static List<ChatChannelEntity> GetChatChannels(Mode mode, bool isGlobal, int? userId)
        {
            // Stays empty for ByAgent when no user ID is given, so the filter below has nothing to
            // check and the result is empty.
            var channels = new List<ChatChannelEntity>();
            switch (mode)
            {
                case Mode.Manager:
                    // Returns straight away, so Manager mode lists every persistent channel from
                    // the cache without going through the HasAccess filter below.
                    return ChatChannelCache.GetAllPersistent(null);
                case Mode.ByAgent:
                    if (userId.HasValue)
                        channels = ChatChannelCache.GetShortLivedByUserID(userId.Value, !isGlobal ? UserHelper.ManagementUser.UserID : (int?)null);
                    break;
                case Mode.DeletedIMs:
                    channels = ChatChannelCache.GetAllDeletedShortLived();
                    break;
                case Mode.DeletedPersistent:
                    // Non-global requests pass true and global ones pass null.
                    channels = ChatChannelCache.GetAllDeletedPersistent(!isGlobal ? true : (bool?)null);
                    break;
                case Mode.InactiveIM:
                    channels = ChatChannelCache.GetAllInactiveShortLived(!isGlobal ? UserHelper.ManagementUser.UserID : (int?)null);
                    break;
                case Mode.ActiveIM:
                    channels = ChatChannelCache.GetAllActiveShortLived();
                    break;
                case Mode.ActivePersistent:
                    channels = ChatChannelCache.GetAllPersistent(true);
                    break;
                case Mode.InactivePersistent:
                    channels = ChatChannelCache.GetAllPersistent(false);
                    break;
            }

            // Filters by the signed-in management user, not by the userId argument. Channels are
            // kept only when HasAccess allows them in the same global or non-global sense.
            var appliedAcls = new List<ChatChannelEntity>();
            foreach (var channel in channels)
                if (HasAccess(channel.ChatChannelID, UserHelper.ManagementUser.UserID, isGlobal))
                    appliedAcls.Add(channel);
            return appliedAcls;
        }

        /// <summary>
        /// Creates a short-lived channel and may post a system message linking to a related chat or
        /// ticket. It then grants explicit allow rows to the creator and to each system
        /// administrator. These are allow rows without allow-all, so HasAccess later lets in only
        /// agents matching those rows, besides the users it admits before reading any rows.
        /// </summary>
        public static ChatChannelEntity CreateAdhocChannel(string channelName, int userID, AgentRelatedChannelItem relatedItem)
        {
            // One UTC timestamp serves as created, modified and message time, so all three match
            // exactly.
            var dateCreated = DateTime.UtcNow;
            var createdByUser = UserCache.GetByUserID(userID);

            var chatRoom = new ChatChannelEntity();
            chatRoom.ChatChannelName = channelName;
            // Stored as display name followed by user name in brackets, for example "Support
            // (agent1)".
            chatRoom.StartedBy = createdByUser.DisplayName + " (" + createdByUser.UserName + ")";
            chatRoom.DateCreatedUTC = dateCreated;
            chatRoom.DateModifiedUTC = dateCreated;
            chatRoom.IsEnabled = true;
            chatRoom.IsShortLivedChannel = true;
            // Saved first so that ChatChannelID is set before the message and permission rows
            // below use it.
            chatRoom.Save();

            // Add relatedly item bit if needed
            if (relatedItem != null && !string.IsNullOrEmpty(relatedItem.RelatedContext))
            {
                var systemMessage = new ChatChannelMessageEntity();
                systemMessage.ChatChannelID = chatRoom.ChatChannelID;
                systemMessage.DateSubmittedUTC = dateCreated;
                systemMessage.IsHTML = false;
                systemMessage.UserID = null;
                systemMessage.ChatSenderType = (int)ChatChannelMessageEntity.ChatSenderTypes.FromSystem;
                // Hyphens are removed so the context can form part of a popup window name. For
                // example "123-45" gives a window named "chat12345" or "ticket12345".
                var anchorID = relatedItem.RelatedContext.Replace("-", string.Empty);                
                if (relatedItem.Type == ChatChannelInviteEntity.InvitationTypes.ChatRelated)
                {
                    string anchor = string.Format("<a style=\"cursor: pointer;\" onclick=\"window.open('{0}Chat/frmAgentChat.aspx?chatNumber={1}&popup=true', 'chat{2}', 'width=750, height=500, resizable=yes');\">{1}</a>", EvbeDex.Web.WebPath.VirtualAppPath, relatedItem.RelatedContext, anchorID);
                    systemMessage.TextSubmitted = string.Format(GlobalStrings.RelatedChatNumberDisplay, anchor);
                }
                else
                {
                    // Falls back to the plain context text when no ticket has that number.
                    var anchor = relatedItem.RelatedContext;
                    var ticket = TicketEntity.GetByTicketNumber(relatedItem.RelatedContext);
                    if (ticket != null)
                        anchor = string.Format("<a style=\"cursor: pointer;\" onclick=\"window.open('{0}Tickets/frmTicket.aspx?ticketid={3}&showreply=true&pagesrc=&popup=true', 'ticket{2}', 'width=850, height=500, resizable=yes');\">{1}</a>", EvbeDex.Web.WebPath.VirtualAppPath, relatedItem.RelatedContext, anchorID, ticket.TicketID);
                    systemMessage.TextSubmitted = string.Format(GlobalStrings.RelatedTicketNumberDisplay, anchor);
                }
                systemMessage.Save();
            }

            // Create acl for current agent
            CreateChannelPermission(chatRoom.ChatChannelID, userID);
            // Create acl for each system admin
            var admins = UserCache.GetByRoleID(RoleEntity.Role_SystemAdministrator);
            // The creator is skipped here because a row for them was just added. A creator who is
            // also a system administrator therefore gets one row, not two.
            foreach (var admin in admins)
            {
                if (admin.UserID != userID)
                    CreateChannelPermission(chatRoom.ChatChannelID, admin.UserID);
            }
            return chatRoom;
        }

        /// <summary>
        /// Adds one allowed row tied only to a user, with no group, department, role or allow-all
        /// flag. CheckPermissionList matches such a row by its UserID.
        /// </summary>
        public static void CreateChannelPermission(int channelID, int userID)
        {
            var chatRoomPermission = new ChatChannelPermissionEntity();
            chatRoomPermission.ChatChannelID = channelID;
            chatRoomPermission.IsAllowed = true;
            chatRoomPermission.UserID = userID;
            chatRoomPermission.GroupID = null;
            chatRoomPermission.DepartmentID = null;
            chatRoomPermission.RoleID = null;
            chatRoomPermission.Save();
        }

        /// <summary>
        /// Example: DisplayName "Support" and UserName "agent1" give "Support (agent1)". An empty
        /// or null DisplayName gives just "agent1".
        /// </summary>
        public static string GetFormattedDisplayName(UserEntity agent)
        {
            string name = string.Empty;
            if (!string.IsNullOrEmpty(agent.DisplayName))
            {
                name = agent.DisplayName + " (" + agent.UserName + ")";
            }
            else
            {
                name = agent.UserName;
            }
            return name;
        }

        /// <summary>
        /// Checks access in global mode, where the system administrator role is enough.
        /// </summary>
        public static bool HasAccess(int channelID, int userID)
        {
            return HasAccess(channelID, userID, true);
        }

        /// <summary>
        /// Decides in this order: an unknown user is denied, a primary admin is allowed, and in
        /// global mode a system administrator is allowed. A user without the agent role is denied,
        /// and a channel with no permission rows is open to any agent. Otherwise the rows are
        /// sorted into allow-all, allowed and denied.
        /// </summary>
        public static bool HasAccess(int channelID, int userID, bool isGlobal)
        {
            var user = UserCache.GetByUserID(userID);
            if (user == null)
                return false;
            if (user.IsPrimaryAdmin)
                return true;
            var roles = UserInRoleCache.GetByUserID(userID);
            if (isGlobal)
            {
                foreach (var role in roles)
                {
                    if (role.RoleID == RoleEntity.Role_SystemAdministrator)
                        return true;
                }
            }
            bool isByAgent = false;
            foreach (var role in roles)
            {
                if (role.RoleID == RoleEntity.Role_Agent)
                    isByAgent = true;
            }
            if (!isByAgent)
                return false;

            var perms = ChatChannelPermissionEntity.GetByChatChannelID(channelID);
            if (perms == null || perms.Count == 0)
                return true;

            var hasAccess = true;

            bool isAllowAll = false;
            var deniedAcl = new List<ChatChannelPermissionEntity>();
            var allowedAcl = new List<ChatChannelPermissionEntity>();

            foreach (var perm in perms)
            {
                if (perm.IsAllowed && perm.IsAllowAll)
                    isAllowAll = true;
                else if (perm.IsAllowed)
                    allowedAcl.Add(perm);
                else
                    deniedAcl.Add(perm);
            }

            // With an allow-all row, the user gets in unless a denied row matches. Without one,
            // the user gets in only if some allowed row matches. Example: allow-all plus a deny
            // row for group 7 refuses members of group 7 and admits every other agent.
            if (isAllowAll)
                hasAccess = CheckPermissionList(userID, deniedAcl);
            else
                hasAccess = !CheckPermissionList(userID, allowedAcl);

            return hasAccess;
        }

        /// <summary>
        /// Returns false as soon as any row matches the user in the sense below, and true for an
        /// empty list. A department or group row counts when the user is a member. A row with
        /// no department or group counts when UserID is null or equals the user.
        /// </summary>
        private static bool CheckPermissionList(int userID, List<ChatChannelPermissionEntity> listToCheck)
        {
            bool isCheckGood = true;
            foreach (var perm in listToCheck)
            {
                // Each row is matched on one field only, taken in the order department, group,
                // then user. A row with a department ID is therefore never checked against its
                // UserID.
                if (perm.DepartmentID != null)
                {
                    var departments = DepartmentCache.GetByUser(userID);
                    var matchedDepts = departments.Where(p => p.DepartmentID == perm.DepartmentID.Value);
                    if (matchedDepts.Count() != 0)
                        isCheckGood = false;
                }
                else if (perm.GroupID != null)
                {
                    var groups = GroupCache.GetByUser(userID);
                    var matchedGroups = groups.Where(p => p.GroupID == perm.GroupID.Value);
                    if (matchedGroups.Count() != 0)
                        isCheckGood = false;
                }
                else if (perm.UserID == null || userID == perm.UserID.Value)
                {
                    isCheckGood = false;
                }
            }

            return isCheckGood;
        }

        /// <summary>
        /// Builds one IMOnlineAgentNode per agent or admin, ordered by display name and leaving out
        /// the current management user. Each node shares the root node's tree.
        /// </summary>
        public static List<HelperClasses.Tree.PanelTreeNode> GetOnlineAgentNodes(BridaNix.HelperClasses.Tree.AgentChats.IMOnlineAgentsRootNode rootOnlineAgentsNode, bool isGlobal)
        {
            List<HelperClasses.Tree.PanelTreeNode> nodes = new List<HelperClasses.Tree.PanelTreeNode>();
            var agents = BridaNix.Data.Caching.UserCache.GetAllAgentsAndAdmins(false).OrderBy(p => p.DisplayName).Where(p => p.UserID != UserHelper.ManagementUser.UserID);
            foreach (var agent in agents)
            {
                var node = new BridaNix.HelperClasses.Tree.AgentChats.IMOnlineAgentNode(agent, isGlobal) { ContainingTree = rootOnlineAgentsNode.ContainingTree };
                // The ID uses the node's position read before Add, so the first node gets index 0.
                node.ID = BridaNix.HelperClasses.Tree.PanelTree.GetNodeID(node, nodes.Count);
                nodes.Add(node);
            }

            return nodes;
        }

        /// <summary>
        /// Manage mode lists all active persistent channels straight from the cache. Otherwise the
        /// list is the active persistent channels that HasAccess allows in non-global mode. Each
        /// node is limited to the Agent role and tied to the page.
        /// </summary>
        public static List<HelperClasses.Tree.PanelTreeNode> GetChannelNodes(bool isManage, System.Web.UI.Page page)
        {
            List<HelperClasses.Tree.PanelTreeNode> nodes = new List<HelperClasses.Tree.PanelTreeNode>();
            List<ChatChannelEntity> channels;
            if (isManage)
                channels = ChatChannelCache.GetAllPersistent(true);
            else
                channels = ChatChannelHelper.GetChatChannels(ChatChannelHelper.Mode.ActivePersistent, false);
            foreach (var channel in channels)
            {
                nodes.Add(new BridaNix.HelperClasses.Tree.AgentChats.ChatRoomNode(channel, isManage)
                {
                    Roles = new BridaNix.HelperClasses.Tree.TreeNodeRoles[] { BridaNix.HelperClasses.Tree.TreeNodeRoles.Agent },
                    ContainingPage = page
                });
            }
            return nodes;
        }
    }
}
