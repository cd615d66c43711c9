using System;
using System.Collections.Generic;
using System.Linq;
using BridaNix.Data;
using BridaNix.Data.Caching;
using System.Threading;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Indexing;
using BridaNix.HelperClasses.Tracking;
using System.Globalization;
using System.IO;
using BridaNix.HelperClasses.Email;

namespace BridaNix.HelperClasses.Chat
{
    public class ChatManager
    {
        private const int chatWorkSleepTimeInSeconds = 5;
        private static readonly Dictionary<string, ChatSession> chatDict = new Dictionary<string, ChatSession>();
        private static readonly object chatDictLockObj = new object();
        private static readonly List<ChatSession> chatList = new List<ChatSession>();
        private static readonly object loglocker = new object();
        private static readonly List<ChatSession> unassignedChatList = new List<ChatSession>();
        private static readonly object unassignedChatListLockObj = new object();
        private static Thread _cleanUpThread;
        private static bool _isRunning;
        public static bool EnableChatDebugLogging;
        private static DateTime nextCleanupTime = DateTime.UtcNow.AddSeconds(chatWorkSleepTimeInSeconds);
        private static long WindowID = Environment.TickCount;

        public enum ChatWarningType
        {
            None = 0,
            ChatInQueue,
            UnansweredSession,
            IdleSession1,
            IdleSession2
        }

        /// <summary>
        /// Get an array of Chat Session objects
        /// </summary>
        public static ChatSession[] ChatSessions
        {
            get
            {
                ChatSession[] retval;
                lock (chatDictLockObj)
                {
                    retval = chatList.ToArray();
                }
                return retval;
            }
        }

        /// <summary>
        /// Get list of unassigned chats
        /// </summary>
        public static ChatSession[] UnassignedChatSessions
        {
            get
            {
                ChatSession[] retval;
                lock (unassignedChatListLockObj)
                {
                    retval = unassignedChatList.ToArray();
                }
                return retval;
            }
        }

        #region "Initialization"
        static ChatManager()
        {
            try
            {
                // Restores unfinished chats from the database when the class is first used, so
                // active sessions survive a restart. If loading fails the exception is swallowed
                // and the manager starts empty.
                List<ChatSession> restoredUnfinishedSessions = ChatSession.LoadUnfinishedChatsFromDB();

                lock (chatDictLockObj)
                {
                    foreach (ChatSession restoredSession in restoredUnfinishedSessions)
                    {
                        chatList.Add(restoredSession);

                        ChatLog("[{0}] Restored session from DB", restoredSession.ChatNumber);
                        // Keys are upper-cased here and on every lookup, so chat numbers match
                        // regardless of case.
                        chatDict.Add(restoredSession.ChatNumber.ToUpperInvariant(), restoredSession);
                    }
                }
            }
            catch { }
        }
        #endregion

        #region "Helper functions"
        /// <summary>
        /// Indicates if there is currently an agent online for the specified department
        /// </summary>
        public static bool IsAgentOnlineForChat(int GroupID)
        {
            return ChatAssignments.GetAvailableAgentCount(GroupID) > 0;
        }

        /// <summary>
        /// Determines if the specified user has an active chat session
        /// </summary>
        /// <param name="userID">User ID to check</param>
        public static bool UserHasActiveChatSession(int userID)
        {
            if (userID == 0)
                return false;

            // Reads a snapshot taken under the lock by the ChatSessions property.
            foreach (ChatSession cs in ChatSessions)
            {
                if (cs.UserID == userID && cs.IsActive)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Logs to a logfile - for chat only
        /// </summary>
        public static void LogForDebugging(string format, params object[] objs)
        {
        }

        public static ChatWarningType UserHasChatSessionThatShouldWarn(int userID, out int normalChats, out int newChats, out int warningChats, out int criticalChats, out int chatsInQueueForAgent)
        {
            normalChats = 0;
            newChats = 0;
            warningChats = 0;
            criticalChats = 0;
            chatsInQueueForAgent = 0;
            List<DepartmentEntity> departments = DepartmentCache.GetByUser(userID);

            ChatWarningType retval = ChatWarningType.None;
            // Departments are fetched before this check, so the department lookup still runs even
            // for user 0.
            if (userID == 0)
                return retval;

            foreach (ChatSession cs in ChatSessions)
            {
                if (cs.IsActive == false)
                    continue;

                // Queued
                if (cs.UserID == 0 || cs.UserID == UserEntity.User_Queue)
                {
                    foreach (DepartmentEntity department in departments)
                    {
                        if (department.DepartmentID == cs.DepartmentID)
                        {
                            LogForDebugging("** {0} - Chat session in queue - {1} - user {2} - dept {3} - tripping reminder for {4}", UserHelper.ManagementUser.UserData.UserName, cs.ChatNumber, cs.UserID, cs.DepartmentID, userID);
                            ChatLog("[{0}] Chat session in queue - user {1} - dept {2} - tripping reminder for {3}", cs.ChatNumber, cs.UserID, cs.DepartmentID, userID);
                            chatsInQueueForAgent++;
                            break;
                        }
                    }
                    continue;
                }

                // Assigned to user
                if (cs.UserID == userID)
                {
                    bool isUnanswered = (cs.HasAgentReplied == false);

                    LogForDebugging("** {0} - Chat session active {1} - Idle={2} - LastSender={3} - Unanswered={4}", UserHelper.ManagementUser.UserData.UserName, cs.ChatNumber, cs.IdleTimeInSeconds, cs.LastSenderType, isUnanswered);

                    // The checks run from most to least severe, so each chat falls into exactly
                    // one count. Idle warnings apply only when the last message did not come from
                    // an agent.
                    if (cs.IdleTimeInSeconds > GlobalSettings.Settings.DB_ChatCritical_IdleThreshold && cs.LastSenderType != ChatMessageEntity.ChatSenderTypes.FromAgent)
                    {
                        // The enum values are ordered by severity, so keeping the maximum returns
                        // the worst warning across all of the agent's chats.
                        if (retval < ChatWarningType.IdleSession2)
                            retval = ChatWarningType.IdleSession2;
                        criticalChats++;
                    }
                    else if (cs.IdleTimeInSeconds > GlobalSettings.Settings.DB_ChatWarning_IdleThreshold && cs.LastSenderType != ChatMessageEntity.ChatSenderTypes.FromAgent)
                    {
                        if (retval < ChatWarningType.IdleSession1)
                            retval = ChatWarningType.IdleSession1;
                        warningChats++;
                    }
                    else if (isUnanswered)
                    {
                        if (retval < ChatWarningType.UnansweredSession)
                            retval = ChatWarningType.UnansweredSession;
                        newChats++;
                    }
                    else
                    {
                        normalChats++;
                    }
                }
            }

            return retval;
        }

        public static ChatWarningType UserChatSessionWarningLevel(ChatSession sess)
        {
            ChatWarningType retval = ChatWarningType.None;
            if (sess.IsActive == false)
                return retval;

            if (retval < ChatWarningType.IdleSession2 && sess.IdleTimeInSeconds > GlobalSettings.Settings.DB_ChatCritical_IdleThreshold && sess.LastSenderType != ChatMessageEntity.ChatSenderTypes.FromAgent)
            {
                retval = ChatWarningType.IdleSession2;
            }
            else if (retval < ChatWarningType.IdleSession1 && sess.IdleTimeInSeconds > GlobalSettings.Settings.DB_ChatWarning_IdleThreshold && sess.LastSenderType != ChatMessageEntity.ChatSenderTypes.FromAgent)
            {
                retval = ChatWarningType.IdleSession1;
            }
            else if (retval < ChatWarningType.UnansweredSession && sess.HasAgentReplied == false)
            {
                retval = ChatWarningType.UnansweredSession;
            }

            return retval;
        }

        /// <summary>
        /// Determines if the specified chat session has a message that was sent by not an Agent
        /// </summary>
        public static bool ChatSessionHasUnrepliedMessage(ChatSession sess)
        {
            return (sess.LastSenderType != ChatMessageEntity.ChatSenderTypes.FromAgent);
        }

        /// <summary>
        /// Get queue position and time estimate
        /// </summary>
        /// <param name="department">The department at which the chat session is running at</param>
        /// <param name="position">The position within the unassigned chat queue</param>
        /// <param name="waitTimeInMinutes">The estimated time in minutes</param>
        /// <param name="areAgentsActive">True if any agents are active and able to serve chat for the department in question</param>
        /// <param name="agentsAvailable">True if an agent is available to immediately serve a chat for the department in question</param>
        public static void GetQueueWaitPositionAndTimeEstimate(DepartmentEntity department, out int position, out int waitTimeInMinutes, out bool areAgentsActive,out bool agentsAvailable)
        {
            position = 0;
            waitTimeInMinutes = 0;
            // This overload starts from true, but any queued chat in the department turns it false
            // below. The agent lookup runs only when the queue for the department is empty.
            agentsAvailable = true;

            int groupID = GroupCache.GetFrontLineGroup(department.DepartmentID).GroupID;

            int availableAgentCount = ChatAssignments.GetAvailableAgentCount(groupID);
            areAgentsActive = availableAgentCount > 0;

            // If no agents are active at the moment, then leave now
            if (!areAgentsActive)
                return;

            foreach (ChatSession sess in UnassignedChatSessions)
            {
                if (sess.OriginalDepartmentID == department.DepartmentID)
                    position++;
            }

            // Determine if the agent(s) is(are) available to send a message
            if (position > 0)
                agentsAvailable = false;
            else
            {
                int groupId = GroupCache.GetFrontLineGroup(department.DepartmentID).GroupID;
                UserEntity bestAgent = ChatAssignments.GetBestAgent(groupId);
                agentsAvailable = bestAgent != null;
            }

            // Calculate the wait time in minutes
            if (!agentsAvailable)
            {
                // Scales the department's average wait by the queue ahead of this chat plus this
                // chat itself, then divides by the agents who can take chats. Example: 120 seconds
                // average, position 2 and 3 agents gives 120*3/3 = 120 seconds, so 2 minutes. The
                // multiplication happens first, so the integer division truncates only once.
                int waitTime = department.ChatAverageQueueWaitSeconds * (position + 1) / availableAgentCount;
                TimeSpan ts = new TimeSpan(0, 0, waitTime);
                waitTimeInMinutes = (int)ts.TotalMinutes;
                // Any wait under a full minute, including zero, is shown as 1, so a queued visitor
                // is never told the wait is 0 minutes.
                if (waitTimeInMinutes == 0)
                    waitTimeInMinutes = 1;
            }
        }

        /// <summary>
        /// Get queue position and time estimate
        /// </summary>
        /// <param name="chatNumber">The chat number (id) of the session being checked for position.</param>
        /// <param name="department">The department at which the chat session is running at</param>
        /// <param name="position">The position within the unassigned chat queue</param>
        /// <param name="waitTimeInMinutes">The estimated time in minutes</param>
        /// <param name="areAgentsActive">True if any agents are active and able to serve chat for the department in question</param>
        /// <param name="agentsAvailable">True if an agent is available to immediately serve a chat for the department in question</param>
        public static void GetQueueWaitPositionAndTimeEstimate(string chatNumber, DepartmentEntity department, out int position, out int waitTimeInMinutes, out bool areAgentsActive, out bool agentsAvailable)
        {
            position = 0;
            waitTimeInMinutes = 0;
            // This overload starts from false, so a chat with others ahead of it always gets a
            // wait estimate. An agent is looked up only when nothing is queued ahead.
            agentsAvailable = false;

            int groupID = GroupCache.GetFrontLineGroup(department.DepartmentID).GroupID;

            int availableAgentCount = ChatAssignments.GetAvailableAgentCount(groupID);
            areAgentsActive = availableAgentCount > 0;

            // If no agents are active at the moment, then leave now
            if (!areAgentsActive)
                return;

            foreach (ChatSession sess in UnassignedChatSessions)
            {
                // The queue snapshot is in arrival order, so stopping at this chat leaves position
                // counting only chats ahead of it. If the chat number is not in the queue, every
                // queued chat for the department is counted.
                if (sess.ChatNumber == chatNumber)
                    break;

                if (sess.OriginalDepartmentID == department.DepartmentID)
                    position++;
            }

            // Determine if the agent(s) is(are) available to send a message
            if (position == 0)
            {
                int groupId = GroupCache.GetFrontLineGroup(department.DepartmentID).GroupID;
                UserEntity bestAgent = ChatAssignments.GetBestAgent(groupId);
                agentsAvailable = bestAgent != null;
            }

            // Calculate the wait time in minutes
            if (!agentsAvailable)
            {
                // Uses the same formula as the department-only overload, but the position here
                // counts only sessions queued ahead of the given chat. Example: 90 seconds
                // average, position 1 and 2 agents gives 90*2/2 = 90 seconds, which truncates to 1
                // minute.
                int waitTime = department.ChatAverageQueueWaitSeconds * (position + 1) / availableAgentCount;
                TimeSpan ts = new TimeSpan(0, 0, waitTime);
                waitTimeInMinutes = (int)ts.TotalMinutes;
                if (waitTimeInMinutes == 0)
                    waitTimeInMinutes = 1;
            }
        }
        #endregion

        public static long GetWindowID()
        {
            // Interlocked makes each call return a distinct, increasing value even when called
            // from several threads. The counter starts from the tick count when the class loads.
            return Interlocked.Increment(ref WindowID);
        }

        /// <summary>
        /// Logs the specified string to the log file
        /// </summary>
        /// <param name="s">Log entry</param>
        /// <param name="objs">Optional text formatting parameters</param>
        public static void ChatLog(string s, params object[] objs)
        {
            if (!EnableChatDebugLogging)
                return;

            lock (loglocker)
            {
                string sfilename = string.Format("{0:yyyy.MM.dd}-Chat.log", DateTime.Now);
                string path = Path.Combine(GlobalSettings.DynamicSiteInfo.LogDirectory, sfilename);
                // Writes to one log file per local date. The lock keeps appends from separate
                // threads from interleaving.
                File.AppendAllText(path, DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture) + " " + string.Format(s + "\r\n", objs));
            }
        }

        /// <summary>
        /// Determines if the specified session id is currently active
        /// </summary>
        /// <param name="chatNumber">Session id</param>
        /// <returns>True if the session is active</returns>
        public static bool IsActiveSession(string chatNumber)
        {
            ChatSession chatSession = GetChatSession(chatNumber);
            return (chatSession != null && chatSession.IsActive);
        }

        /// <summary>
        /// Gets the Chat Session with the given ID
        /// </summary>
        public static ChatSession GetSessionByNumber(string chatNumber)
        {
            lock (chatDictLockObj)
            {
                return chatDict.GetValueOrDefault(chatNumber.ToUpperInvariant());
            }
        }

        /// <summary>
        /// Starts a new chat session
        /// </summary>
        /// <param name="clientIP">Client's IP address</param>
        /// <param name="trackingId">The client's Tracking ID</param>
        /// <param name="departmentId">The department ID of the client, this is required</param>
        /// <param name="groupId">The group ID of the current user, this is required</param>
        /// <param name="userId">The user ID of the current user, this is required</param>
        /// <param name="chatNumber">The returned chat number</param>
        /// <param name="userTrackingCookieID">User tracking cookie ID</param>
        /// <returns>True if the session is created successfully</returns>
        public static bool StartNewSessionFromInvite(string clientIP, string trackingId, int departmentId, int groupId, int userId, bool fromForcedChat, out string chatNumber, long userTrackingCookieID, string[] langs, string cNameFromInvite, string cEmailFromInvite)
        {
            chatNumber = "";

            // An invitation needs a department, a group and an agent. If any of them is 0, no
            // session is created and chatNumber stays empty.
            if (departmentId == 0 || groupId == 0 || userId == 0)
                return false;

            DepartmentEntity department = DepartmentCache.Get(departmentId);

            if (department == null)
                return false;

            ChatSession session;
            UserEntity userEntity = null;
            try
            {
                userEntity = UserCache.GetByUserID(userId);
            }
            catch { }

            if (userEntity != null)
            {
                session = new ChatSession(clientIP, departmentId, groupId, userEntity.UserID, userTrackingCookieID, true, langs);
            }
            else
            {
                // If the inviting agent cannot be loaded, the chat goes into the queue with no
                // agent instead of failing.
                session = new ChatSession(clientIP, departmentId, groupId, 0, userTrackingCookieID, true, langs);
                lock (unassignedChatListLockObj)
                {
                    unassignedChatList.Add(session);
                }
                // The queue entry time is set after the session is added to the queue, so the
                // assignment thread may briefly see the session there before this time is set.
                session.DateEnteredQueueUTC = DateTime.UtcNow;
            }
            session.FromInvite = true;
            session.InvitedUserTrackingID = trackingId;

            if (!fromForcedChat)
                UserTrackingItemList.IncrementAcceptedChats(trackingId, session, cNameFromInvite, cEmailFromInvite, userId, groupId, departmentId);
            else
                UserTrackingItemList.IncrementForcedChats(trackingId, session, userId, groupId, departmentId);

            // Add to active chat list
            lock (chatDictLockObj)
            {
                chatList.Add(session);

                ChatLog("[{0}] Starting new session", session.ChatNumber);
                chatDict.Add(session.ChatNumber.ToUpperInvariant(), session);
            }

            chatNumber = session.ChatNumber;
            return true;
        }

        public static bool StartNewSession(string clientIP, int departmentId, out string chatNumber, long userTrackingCookieID, string[] langs)
        {
            chatNumber = "";

            DepartmentEntity department = DepartmentCache.Get(departmentId);

            if (department == null)
                return false;

            ChatSession session;

            // Get best agent in chat group
            int groupId = 0;
            UserEntity bestAgent = null;
            try
            {
                groupId = GroupCache.GetFrontLineGroup(department.DepartmentID).GroupID;
                bestAgent = ChatAssignments.GetBestAgent(groupId);
            }
            catch { }

            if (bestAgent != null)
            {
                session = new ChatSession(clientIP, departmentId, groupId, bestAgent.UserID, userTrackingCookieID, false, langs);
            }
            else
            {
                // When no agent is found, or the lookup throws, the new chat is queued with UserID
                // 0 and picked up by the assignment thread.
                session = new ChatSession(clientIP, departmentId, groupId, 0, userTrackingCookieID, false, langs);
                lock (unassignedChatListLockObj)
                {
                    unassignedChatList.Add(session);
                }
                session.DateEnteredQueueUTC = DateTime.UtcNow;
            }
            session.FromInvite = false;

            // Try to match visitor for this chat
            UserTrackingItemList.SetAsActiveIfExists(session.ClientIP);
            session.InvitedUserTrackingID = UserTrackingItemList.GetVisitorIDIfExists(session.ClientIP);

            // Add to active chat list
            lock (chatDictLockObj)
            {
                chatList.Add(session);

                ChatLog("[{0}] Starting new session", session.ChatNumber);
                chatDict.Add(session.ChatNumber.ToUpperInvariant(), session);
            }

            chatNumber = session.ChatNumber;
            return true;
        }

        /// <summary>
        /// Un-Assigns all chat sessions assigned to the provided user
        /// </summary>
        public static void UnassignChatsByUser(int userId)
        {
            ChatSession[] sessToUnassign = ChatManager.ChatSessions;
            foreach (ChatSession sess in sessToUnassign)
            {
                if (sess.UserID == userId)
                {
                    // Agent IDs are cleared before the session is queued, so the assignment pass
                    // does not drop it as already assigned.
                    sess.ResetAssignmentIDs();
                    lock (unassignedChatListLockObj)
                    {
                        unassignedChatList.Add(sess);
                    }
                    sess.DateEnteredQueueUTC = DateTime.UtcNow;
                }
            }
            // After the in-memory sessions are moved back to the queue, the agent's active chats
            // are also unassigned in the stored records.
            ChatEntity.UnassignActiveChatsByUser(userId);
        }

        /// <summary>
        /// Returns the chat session to the queue so that another available agent can pick it up
        /// </summary>
        /// <param name="chatSession">The chat session</param>
        public static void CloseOrReAssignChat(ChatSession chatSession)
        {
            #region "1. Mark agent as inactive in the ChatAgentPool, so we don't pick it again on the next round tick.
            int userId = chatSession.UserID;
            // A session with no agent (UserID 0) is already unassigned, so it returns here and is
            // not added to the queue a second time.
            if (userId == 0)
                return;

            // Marks the agent who is losing the chat as away (AFK), so the agent pool treats that
            // agent as inactive on the next assignment round.
            UserSettingEntity.SetSetting(userId, UserSettingEntity.Keys.AFK, true);
            #endregion

            // Unassign chat - the round robin will pick it up, if possible.
            chatSession.ResetAssignmentIDs();
            lock (unassignedChatListLockObj)
            {
                unassignedChatList.Add(chatSession);
            }
            chatSession.DateEnteredQueueUTC = DateTime.UtcNow;
        }

        /// <summary>
        /// Gets the slot in the session that a client is a participant in
        /// </summary>
        /// <param name="chatNumber">Chat number</param>
        /// <param name="clientParticipant">Client participant to check</param>
        /// <returns>Participant slot, -1 if not found</returns>
        public static int GetParticipantSlot(string chatNumber, ChatClientParticipant clientParticipant)
        {
            ChatSession chatSession = GetChatSession(chatNumber);
            if (chatSession == null)
                return -1;

            return chatSession.GetParticipantSlot(clientParticipant);
        }

        /// <summary>
        /// Gets the slot in the session that a agent is a participant in
        /// </summary>
        /// <param name="chatNumber">Chat number</param>
        /// <param name="agentParticipant">Agent participant to check</param>
        /// <returns>Participant slot, -1 if not found</returns>
        public static int GetParticipantSlot(string chatNumber, ChatAgentParticipant agentParticipant)
        {
            ChatSession chatSession = GetChatSession(chatNumber);
            if (chatSession == null)
                return -1;

            return chatSession.GetParticipantSlot(agentParticipant);
        }
        
        /// <summary>
        /// Determines if the Primary Agent is replying to the chat conversation
        /// </summary>
        /// <param name="chatNumber">Chat number</param>
        /// <param name="userid">User id to check</param>
        public static bool IsPrimaryAgentForChat(string chatNumber, int userid)
        {
            ChatSession chatSession = GetChatSession(chatNumber);
            // Returns false if the chat number is not found.
            return (chatSession != null && userid == chatSession.UserID);
        }

        /// <summary>
        /// Signals that a chat client session is still active in the specified session
        /// </summary>
        /// <param name="chatNumber"></param>
        /// <param name="participantIndex"></param>
        /// <param name="clientParticipant"></param>
        public static void PingChatSession(string chatNumber, int participantIndex, ChatClientParticipant clientParticipant)
        {
            ChatSession chatSession = GetChatSession(chatNumber);
            if (chatSession == null)
                return;

            chatSession.ClientPing(participantIndex, clientParticipant);
        }

        /// <summary>
        /// Signals that a chat agent session is still active in the specified session
        /// </summary>
        /// <param name="chatNumber"></param>
        /// <param name="participantIndex"></param>
        /// <param name="agentParticipant"></param>
        public static void PingChatSession(string chatNumber, int participantIndex, ChatAgentParticipant agentParticipant)
        {
            ChatSession chatSession = GetChatSession(chatNumber);
            if (chatSession == null)
                return;

            chatSession.AgentPing(participantIndex, agentParticipant);
        }

        /// <summary>
        /// Gets the chat entries for the specified session
        /// </summary>
        /// <param name="chatNumber">Session id</param>
        public static ChatEntry[] GetChatEntries(string chatNumber, ChatParticpantType requestType)
        {
            ChatSession chatSession = GetChatSession(chatNumber);
            if (chatSession == null)
                return new ChatEntry[0];

            return chatSession.ChatEntries;
        }

        /// <summary>
        /// Submits a ChatEntry for the corresponding session and adds a 'Chat Session Ended' message to the list of ChatEntries
        /// </summary>
        /// <param name="chatNumber">Chat session id</param>
        public static void SubmitClosedChatEntry(int currentUserID, string chatNumber)
        {
            ChatEntry chatEntry = new ChatEntry("", "@Chat_SessionEnded", ChatMessageEntity.ChatSenderTypes.FromSystem);
            SubmitChatEntry(currentUserID, "", chatNumber, chatEntry, ChatParticpantType.Automatic);
        }

        /// <summary>
        /// Submits a ChatEntry for the corresponding session
        /// </summary>
        /// <param name="chatNumber">Chat session id</param>
        /// <param name="chatEntry">Chat entry</param>
        public static void SubmitChatEntry(int currentUserID, string msgID, string chatNumber, ChatEntry chatEntry, ChatParticpantType submissionType)
        {
            // Automatic system entries, such as the session-ended notice, are not indexed.
            bool bypassIndexing = submissionType == ChatParticpantType.Automatic;
            SubmitChatEntry(currentUserID, msgID, chatNumber, chatEntry, submissionType, bypassIndexing);
        }

        /// <summary>
        /// Submits a ChatEntry for the corresponding session
        /// </summary>
        /// <param name="chatNumber">Chat session id</param>
        /// <param name="chatEntry">Chat entry</param>
        public static void SubmitChatEntry(int currentUserID, string msgID, string chatNumber, ChatEntry chatEntry, ChatParticpantType submissionType, bool bypassIndexing)
        {
            ChatSession chatSession = GetChatSession(chatNumber);
            // Entries are accepted only while the session is active, so a message sent after the
            // close is silently dropped.
            if (chatSession == null || chatSession.IsActive == false)
                return;

            chatSession.AddEntry(currentUserID, msgID, chatEntry, bypassIndexing);
        }

        /// <summary>
        /// Sets the currently typing message for the specified chat session
        /// </summary>
        /// <param name="chatNumber">Chat number</param>
        /// <param name="msg"></param>
        public static void SetChatClientCurrentlyTypingMessage(string chatNumber, string msg)
        {
            ChatSession chatSession = GetChatSession(chatNumber);
            if (chatSession == null || chatSession.IsActive == false)
                return;
            
            chatSession.ClientCurrentlyTyping = msg;
        }

        /// <summary>
        /// Removes a chat session by session id
        /// </summary>
        /// <param name="currentUserID">User id of the user taking the action</param>
        /// <param name="chatNumber">Session id</param>
        public static void RemoveSession(int currentUserID, string chatNumber)
        {
            lock (chatDictLockObj)
            {
                ChatLog("[{0}] Remove session", chatNumber);

                // Runs while the session lock is held. CloseSession calls GetChatSession, which
                // takes the same lock again, and this works only because Monitor locks can be
                // re-entered by the same thread.
                CloseSession(currentUserID, chatNumber);

                if (chatDict.ContainsKey(chatNumber.ToUpperInvariant()))
                {
                    chatDict.Remove(chatNumber.ToUpperInvariant());

                    for (int index = 0; index < chatList.Count; ++index)
                    {
                        if (string.Equals(chatList[index].ChatNumber, chatNumber, StringComparison.OrdinalIgnoreCase))
                        {
                            chatList.RemoveAt(index);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets all of the chat session for the provided user
        /// </summary>
        /// <param name="userId">UserId of the chat sessions to get</param>
        /// <returns></returns>
        public static List<ChatSession> GetChatSessionsByUser(int userId)
        {
            List<ChatSession> sessionsToReturn = new List<ChatSession>();

            lock (chatDictLockObj)
            {
                foreach (ChatSession currentSession in chatList)
                {
                    if (currentSession.UserID == userId)
                    {
                        sessionsToReturn.Add(currentSession);
                    }
                }
            }

            return sessionsToReturn;
        }

        /// <summary>
        /// Gets a session by session id
        /// </summary>
        /// <param name="chatNumber">Session id</param>
        public static ChatSession GetChatSession(string chatNumber)
        {
            ChatSession chatSession;
            lock (chatDictLockObj)
            {
                chatDict.TryGetValue(chatNumber.ToUpperInvariant(), out chatSession);
            }
            return chatSession;
        }

        /// <summary>
        /// Closes a chat session by session id
        /// </summary>
        /// <param name="currentUserID">User id of the user taking action</param>
        /// <param name="chatNumber">Session id</param>
        public static void CloseSession(int currentUserID, string chatNumber)
        {
            ChatSession chatSession = GetChatSession(chatNumber);

            if (chatSession != null)
            {
                CloseSession(currentUserID, chatSession);
                return;
            }

            // When the session is not in memory, the stored chat record is closed directly, but
            // only if it has no end date yet.
            ChatEntity chatItem = ChatEntity.GetFromNumber(chatNumber);
            if (chatItem != null && chatItem.DateEndedUTC == DateTime.MinValue)
            {
                chatItem.DateEndedUTC = DateTime.UtcNow;
                chatItem.Save(currentUserID, BridaNix.Data.HelperClasses.InterfaceUsedTypes.UserWebInterface);
            }
        }

        private static void CloseSession(int currentUserID, ChatSession chatSession)
        {
            // Clear out any pushed web pages going to to this chat from associated web pages
            try
            {
                PushedWebPageTracking.ClearWebPageList(chatSession.ChatNumber);
            }
            catch { }

            // Since we initiated an invite during this session dump, we need to note that the visitor is eligible for a new invite
            try
            {
                UserTrackingItemList.ToggleChatInvite(chatSession.InvitedUserTrackingID, true);
            }
            catch { }

            // Cause the session to close even if it's not running
            if (chatSession.IsActive)
            {
                SubmitClosedChatEntry(currentUserID, chatSession.ChatNumber);
                chatSession.Close(currentUserID);
            }

            // The last-activity time is stored only for a real agent, never for the queue user or
            // for an empty assignment.
            if (chatSession.UserID != 0 && chatSession.UserID != UserEntity.User_Queue)
            {
                UserSettingEntity.SetSetting(chatSession.UserID, UserSettingEntity.Keys.LastChatEnded, DateTime.UtcNow.Ticks.ToString());
            }
        }

        /// <summary>
        /// Starts the chat thread if it is not running
        /// </summary>
        public static void StartChatThread()
        {
            // A thread is started only when the loop is not already running on a live thread. A
            // stop that has been requested but not yet finished still lets a new thread start.
            if (_isRunning && _cleanUpThread != null && _cleanUpThread.IsAlive)
                return;

            _cleanUpThread = new Thread(DoChatWork);
            _cleanUpThread.IsBackground = true;
            _cleanUpThread.Name = "ChatManager";
            _cleanUpThread.Start();
        }

        /// <summary>
        /// Stops the chat thread
        /// </summary>
        public static void StopChatThread()
        {
            _isRunning = false;
        }

        /// <summary>
        /// Main chat thread work
        /// </summary>
        private static void DoChatWork()
        {
            _isRunning = true;

            while (_isRunning)
            {
                DoTicketAssignment();

                if (GlobalSettings.Settings.DB_ChatAutoReassignEnabled ||
                    GlobalSettings.Settings.DB_ChatAutoReassignInactiveEnabled ||
                    GlobalSettings.Settings.DB_ChatAutoReassignNoResponseEnabled)
                {
                    DoChatAutoReassign();
                }

                // Do clean up if necessary
                if (DateTime.UtcNow > nextCleanupTime)
                    DoCleanUp();

                // Wait for next round
                DoWait();
            }
        }

        /// <summary>
        /// Sleeps in increments to allow for shutdown
        /// </summary>
        private static void DoWait()
        {
            // Sleeps one second at a time, so a call to StopChatThread ends the loop within about
            // a second instead of waiting out the full interval.
            for (int index = 0; index < chatWorkSleepTimeInSeconds && _isRunning; ++index)
                Thread.Sleep(1000);
        }

        /// <summary>
        /// Assigns chat sessions that are not assigned to a department
        /// </summary>
        private static void DoTicketAssignment()
        {
            ProcessUnassignedSessions();
        }

        public static void ProcessUnassignedSessions()
        {
            List<ChatSession> sessionsToRemove = new List<ChatSession>();
            lock (unassignedChatListLockObj)
            {
                Dictionary<int, int> noAgentAvailable = new Dictionary<int, int>();
                Dictionary<int, int> toRemove = new Dictionary<int, int>();
                for (int i = 0; i < unassignedChatList.Count; i++)
                {
                    try
                    {
                        ChatSession cs = unassignedChatList[i];

                        // Only work with unassigned chat entries, uh, duh
                        if (cs.UserID != 0)
                        {
                            // Indexes are collected here and removed after the loop, because
                            // removing inside the forward loop would shift later entries under i.
                            toRemove[i] = 0;
                            continue;
                        }

                        // Skip and remove chats which are already ended
                        if (cs.DateEndedUTC != DateTime.MinValue)
                        {
                            toRemove[i] = 0;
                            continue;
                        }

                        // It would be unwise to not perform this next bit of logic for each chat assignment because getting agent available count obviously changes as
                        // agents are assigned that chat. We wouldn't want to shove all the chats to the first agent that comes up available here would we, no!
                        int originalDeptId = cs.OriginalDepartmentID;

                        // If there's no agent available to take this chat in our department, skip it for this round
                        if (noAgentAvailable.ContainsKey(originalDeptId))
                            continue;

                        DepartmentEntity dept = DepartmentCache.Get(originalDeptId);
                        if (dept == null)
                        {
                            toRemove[i] = 0;
                            // A session whose department no longer exists is taken out of the
                            // queue and also removed completely. The removal happens after the
                            // queue lock is released, because RemoveSession takes the session
                            // lock.
                            sessionsToRemove.Add(cs);
                            continue;
                        }

                        // Queued chats are only auto-assigned under the RoundRobin distribution
                        // method. Under any other method they stay in the queue here.
                        if (GlobalSettings.Settings.DB_ChatDistributionMethod == BridaNix.Data.Enums.ChatDistributionMethods.RoundRobin)
                        {
                            // Get the best agent for the department
                            int groupId = 0;
                            UserEntity bestAgent = null;
                            try
                            {
                                groupId = GroupCache.GetFrontLineGroup(dept.DepartmentID).GroupID;
                                bestAgent = ChatAssignments.GetBestAgent(groupId);
                                if (bestAgent == null)
                                    noAgentAvailable[originalDeptId] = 0;
                            }
                            catch { }

                            // If there is a best agent available...
                            if (bestAgent != null)
                            {
                                // Each assignment changes agent load, so the best agent is looked
                                // up again for every chat rather than once per department.
                                cs.Assign(dept.DepartmentID, groupId, bestAgent.UserID, UserEntity.User_Queue, BridaNix.Data.HelperClasses.InterfaceUsedTypes.UserWebInterface);
                                toRemove[i] = 0;
                            }
                        }
                    }
                    catch { }
                }

                // Clean up agentless chats
                for (int i = unassignedChatList.Count; i >= 0; i--)
                {
                    if (toRemove.ContainsKey(i))
                    {
                        // Clears the queue entry time on every session that leaves the queue,
                        // whether it was assigned, ended or dropped.
                        unassignedChatList[i].DateEnteredQueueUTC = DateTime.MinValue;
                        unassignedChatList.RemoveAt(i);
                    }
                }
            }

            foreach (ChatSession sessToRemove in sessionsToRemove)
            {
                RemoveSession(UserHelper.ManagementUser.UserID, sessToRemove.ChatNumber);
            }
        }

        /// <summary>
        /// Checks for chats to reassign if they go unanswered too long.
        /// </summary>
        private static void DoChatAutoReassign()
        {
            DateTime utcNow = DateTime.UtcNow;

            ChatSession[] chatSessions = ChatManager.ChatSessions;
            List<ChatSession> chatsToReAssign = new List<ChatSession>();

            foreach (ChatSession chatSession in chatSessions)
            {
                // Only work with assigned chat sessions that are still ongoing.
                if (chatSession.UserID == 0 || chatSession.DateEndedUTC != DateTime.MinValue)
                    continue;

                if (GlobalSettings.Settings.DB_ChatAutoReassignEnabled)
                {
                    // Automatically reassign chats in which the support agent has idled for X time.
                    int idleThreshold = GlobalSettings.Settings.DB_ChatAutoReassignIdleThreshold;
                    // Reassigns when the agent has not pinged for the configured number of
                    // minutes. The continue keeps the chat from being added to the list a second
                    // time by the checks below.
                    if (DateTime.UtcNow > chatSession.LastAgentPingUTC.AddMinutes(idleThreshold)) // If the last ping was x amount of minutes ago, then reassign the chat session.
                    {
                        chatsToReAssign.Add(chatSession);
                        continue;
                    }
                }

                if (GlobalSettings.Settings.DB_ChatAutoReassignInactiveEnabled)
                {
                    int idleAllowed = GlobalSettings.Settings.DB_ChatAutoReassignInactiveThreshold;
                    // Idle time is measured from the later of session start and the last agent
                    // action, so a new chat is not seen as idle just because the agent has taken
                    // no action yet.
                    DateTime lastOperationUTC = chatSession.DateStartedUTC;
                    if (chatSession.DateLastAgentActionUTC > lastOperationUTC)
                        lastOperationUTC = chatSession.DateLastAgentActionUTC;
                    bool pingIdle = DateTime.UtcNow > chatSession.LastAgentPingUTC.AddMinutes(idleAllowed);
                    bool noOpIdle = DateTime.UtcNow > lastOperationUTC.AddMinutes(idleAllowed);
                    if (pingIdle || noOpIdle)
                    {
                        chatsToReAssign.Add(chatSession);
                        continue;
                    }
                }

                if (GlobalSettings.Settings.DB_ChatAutoReassignNoResponseEnabled)
                {
                    // Automatically reassign chats in which the support agent is inactive

                    // Get date to use as the start of this chat session
                    DateTime startTime = chatSession.DateAssignedToUserUTC;
                    if (startTime == DateTime.MinValue)
                        startTime = chatSession.DateStartedUTC;

                    // If the chat is old and still haven't been replied by an Agent, then reassign the session.
                    if (utcNow > startTime.AddSeconds(GlobalSettings.Settings.DB_ChatAutoReassignNoFirstResponseThreshold) &&
                        chatSession.HasAgentReplied == false)
                    {
                        // Even past the first-response threshold, the chat stays with the agent if
                        // the agent typed within that same number of seconds.
                        if (utcNow > chatSession.DTAgentLastTypedUTC.AddSeconds(GlobalSettings.Settings.DB_ChatAutoReassignNoFirstResponseThreshold))
                        {
                            chatsToReAssign.Add(chatSession);
                        }
                    }
                }
            }

            // Reassignment happens after the scan, working from the snapshot, so the scan never
            // changes a session while it is still being checked.
            foreach (ChatSession session in chatsToReAssign)
            {
                CloseOrReAssignChat(session);
            }
        }

        /// <summary>
        /// Cleans up disconnected client sessions
        /// </summary>
        private static void DoCleanUp()
        {
            try
            {
                try
                {
                    ChatSession[] sessions = ChatManager.ChatSessions;

                    List<ChatSession> sessionsToRemove = new List<ChatSession>();
                    foreach (ChatSession chatSession in sessions)
                    {
                        // Handle auto close of client side of chat sessions
                        HandleAutoClose(chatSession);

                        if (CheckShouldRemoveSession(chatSession))
                            sessionsToRemove.Add(chatSession);
                    }

                    foreach (var session in sessionsToRemove)
                    {
                        RemoveSession(UserHelper.ManagementUser.UserID, session.ChatNumber);
                    }
                }
                catch
                {
                }
            }
            finally
            {
                // Runs in finally so the next cleanup is always rescheduled, even when the cleanup
                // work throws.
                nextCleanupTime = DateTime.UtcNow.AddSeconds(chatWorkSleepTimeInSeconds);
            }
        }

        /// <summary>
        /// Handles auto close of chat sessions
        /// </summary>
        /// <param name="chatSession">Chat session to handle</param>
        private static void HandleAutoClose(ChatSession chatSession)
        {
            // A client that has not pinged for 15 seconds is treated as gone. Inactive sessions
            // are skipped, so the close is logged only once.
            if (!chatSession.IsActive || chatSession.LastClientPingUTC >= DateTime.UtcNow.AddSeconds(-15))
                return;

            #region "1. Log this chat as ended, since it was apparently closed without our knowledge."
            ChatEventLogEntity logItem = new ChatEventLogEntity
                                             {
                                                 EventDateUTC = DateTime.UtcNow,
                                                 EventTypeID = (int)EventTypeEntity.EventTypes.Chat_DisconnectedFromUser,
                                                 ChatID = chatSession.ChatID,
                                                 UserIDTakingAction = 0,
                                                 InterfaceUsed = (int)BridaNix.Data.HelperClasses.InterfaceUsedTypes.UserWebInterface,
                                                 DepartmentID = chatSession.DepartmentID,
                                                 GroupID = chatSession.GroupID,
                                                 UserID = chatSession.UserID
                                             };
            logItem.Save();
            #endregion

            #region "2. Now close the chat."
            CloseSession(chatSession.UserID, chatSession);
            #endregion
        }

        /// <summary>
        /// Determines if the specified session should be removed
        /// </summary>
        /// <param name="chatSession"></param>
        private static bool CheckShouldRemoveSession(ChatSession chatSession)
        {
            // Closed sessions are kept for 30 seconds after their last ping before they are
            // removed, and active sessions are never removed here.
            if (!chatSession.IsActive)
                return chatSession.LastPingUTC < DateTime.UtcNow.AddSeconds(-30);

            return false;
        }
    }
}
