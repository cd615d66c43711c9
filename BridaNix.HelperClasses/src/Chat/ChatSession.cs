using System;
using System.Collections.Generic;
using System.Linq;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.HelperClasses;
using EvbeDex.HyperControls;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses.Chat
{
    public class ChatSession
    {
        /// <summary>
        /// This single shared Random is used by every caller of GenerateChatNumber.
        /// </summary>
        private static readonly Random r = new Random();

        #region Private variables
        private readonly List<ChatAgentParticipant> agentParticipantList = new List<ChatAgentParticipant>();
        private readonly object chatListLockObj = new object();
        private readonly List<ChatClientParticipant> clientParticipantList = new List<ChatClientParticipant>();
        private readonly List<int> idleTimeList = new List<int>();
        private readonly List<string> LastEntriesByAgent = new List<string>();
        private readonly List<string> LastEntriesByUser = new List<string>();
        private readonly object LastEntryLocker = new object();
        private readonly List<string> MessageIDs = new List<string>();
        private readonly object participantListLockObj = new object();
        private List<ChatEntry> chatList = new List<ChatEntry>();
        private string customerDisplayName = "";
        private string customerEmail = "";
        public Dictionary<int, string> CustomFields = new Dictionary<int, string>();
        private DateTime dateEnteredQueueUTC = DateTime.MinValue;
        public string GoogleTranslationLanguage = "";
        private int initialResponseTime;
        /// <summary>
        /// Idle gaps are measured from this value. It starts when the session object is built, not
        /// at the chat's stored start time.
        /// </summary>
        private DateTime lastEntryDateForIdleUTC = DateTime.UtcNow;
        private string LastEntryDoneBy = "";
        private DateTime LastEntryRecorded = DateTime.MinValue;
        public ChatMessageEntity.ChatSenderTypes LastSenderType = ChatMessageEntity.ChatSenderTypes.FromSystem;
        /// <summary>
        /// This starts at one second rather than zero, so LongestIdleSeconds is at least 1 for any
        /// closed chat.
        /// </summary>
        private TimeSpan longestIdleSpan = new TimeSpan(0, 0, 1);


        #endregion

        /// <summary>
        /// This is shared setup for both public constructors. The ping times start at construction,
        /// so a freshly loaded chat does not look stale.
        /// </summary>
        private ChatSession()
        {
            ClientIP = String.Empty;
            DateStartedUTC = DateTime.UtcNow;
            DateEndedUTC = DateTime.MinValue;
            IsActive = true;
            FromInvite = false;
            InvitedUserTrackingID = String.Empty;
            LastClientPingUTC = DateTime.UtcNow;
            LastAgentPingUTC = DateTime.UtcNow;
            LastPingUTC = DateTime.UtcNow;
            ClientCurrentlyTyping = String.Empty;
        }

        /// <summary>
        /// This rebuilds a session from a stored chat row. The Original IDs are not restored, so
        /// they stay 0 for reloaded chats. The chat is not saved again.
        /// </summary>
        public ChatSession(ChatEntity chat)
            : this()
        {
            ChatNumber = chat.ChatNumber;
            ClientIP = chat.CustomerIP;
            UserID = chat.UserID;
            GroupID = chat.GroupID;
            DepartmentID = chat.DepartmentID;
            DateStartedUTC = chat.DateStartedUTC;
            ChatID = chat.ChatID;
            CustomerUserGuid = chat.CustomerUserID;
            customerDisplayName = chat.CustomerDisplayName;
            customerEmail = chat.CustomerEmailAddress;
            dateEnteredQueueUTC = chat.DateQueuedUTC;
            HasAgentReplied = false;
        }

        /// <summary>
        /// This creates a brand-new chat and saves it right away, so ChatID is valid before any
        /// message or assignment is logged.
        /// </summary>
        public ChatSession(String clientIP, int departmentId, int groupId, int userID, long userTrackingCookieID, bool isFromInvite, IEnumerable<string> languages)
            : this()
        {
            DateTime timestamp = DateTime.UtcNow;
            ChatNumber = GenerateChatNumber(timestamp);
            ClientIP = clientIP;
            OriginalUserID = userID;
            UserID = userID;
            HasAgentReplied = false;
            OriginalGroupID = groupId;
            GroupID = groupId;
            OriginalDepartmentID = departmentId;
            DepartmentID = departmentId;

            if (UserHelper.PortalUser.UserData != null)
                CustomerUserGuid = UserHelper.PortalUser.UserID;

            //parse language
            string lang = "";
            try
            {
                // Only the first language is used, cut at ';' so that "en-US;q=0.9" becomes
                // "en-us". A null or empty list, or any failure, leaves the language empty.
                foreach (string language in languages)
                {
                    lang = language.Split(';')[0].ToLowerInvariant().Trim();
                    break;
                }
            }
            catch { }
            
            ChatEntity chat = new ChatEntity
            {
                ChatNumber = ChatNumber,
                DateStartedUTC = timestamp,
                CustomerIP = clientIP,
                UserID = userID,
                GroupID = groupId,
                DepartmentID = departmentId,
                CustomerUserID = CustomerUserGuid,
                CustomerDisplayName = CustomerDisplayName,
                CustomerEmailAddress = CustomerEmail,
                UserTrackingCookieID = userTrackingCookieID,
                CustomerLanguage=lang
            };
            chat.IsFromAgentInvite = isFromInvite;
            // The row must be saved before ChatID is read below; an unsaved chat has no database
            // ID.
            chat.Save(UserHelper.ManagementUser.UserID, InterfaceUsedTypes.BackgroundProcess);

            ChatID = chat.ChatID;

            // A chat that starts directly with an agent logs a handover from the internal queue. A
            // chat with no agent logs nothing here.
            if (userID != 0)
            {
                LogAssignment(
                    chat,
                    DepartmentEntity.Department_InternalUnassigned, GroupEntity.Group_InternalUnassigned, UserEntity.User_Queue,
                    departmentId, groupId, userID, UserHelper.ManagementUser.UserID, InterfaceUsedTypes.BackgroundProcess);
            }
        }

        #region Properties
        public bool CustomerQuestionSubmitted { get; set; }

        /// <summary>
        /// Flag if the user was invited to join the chat from an operator
        /// </summary>
        public bool FromInvite { get; set; }

        /// <summary>
        /// If the chat session is still marked as active
        /// </summary>
        public bool IsActive { get; set; }

        #region Dates
        /// <summary>
        /// The date/time (in UTC) when the chat session ended
        /// </summary>
        public DateTime DateEndedUTC { get; private set; }

        /// <summary>
        /// The date/time (in UTC) when the chat session was started
        /// </summary>
        public DateTime DateStartedUTC { get; private set; }

        /// <summary>
        /// The last date/time (in UTC) that the server heard from a chat agent
        /// </summary>
        public DateTime LastAgentPingUTC { get; private set; }

        /// <summary>
        /// The last date/time (in UTC) that the server heard from a chat client
        /// </summary>
        public DateTime LastClientPingUTC { get; private set; }

        /// <summary>
        /// The last date/time (in UTC) that the server heard from either chat clients or chat agents
        /// </summary>
        public DateTime LastPingUTC { get; private set; }
        #endregion
        #region Database IDs
        /// <summary>
        /// The database ID for this chat session
        /// </summary>
        public int ChatID { get; private set; }

        /// <summary>
        /// The database ID of the customer user
        /// </summary>
        public int CustomerUserGuid { get; set; }

        /// <summary>
        /// The database ID for the the department assigned to this chat session
        /// </summary>
        public int DepartmentID { get; private set; }

        /// <summary>
        /// The database ID for the agent group assigned to this chat session
        /// </summary>
        public int GroupID { get; private set; }

        /// <summary>
        /// This is the department that the chat was first assigned to
        /// </summary>
        public int OriginalDepartmentID { get; private set; }

        /// <summary>
        /// This is the agent group that the chat was first assigned to
        /// </summary>
        public int OriginalGroupID { get; private set; }

        /// <summary>
        /// This is the user that the chat was first assigned to
        /// </summary>
        public int OriginalUserID { get; private set; }
        #endregion
        #region String values
        /// <summary>
        /// The chat number
        /// </summary>
        public string ChatNumber { get; private set; }

        /// <summary>
        /// The text that came from the user who is currently typing
        /// </summary>
        public string ClientCurrentlyTyping { get; set; }

        /// <summary>
        /// The IP address of the user who requested the chat session
        /// </summary>
        public string ClientIP { get; private set; }

        public string CustomerQuestion { get; set; }

        public string InvitedUserTrackingID { get; set; }
        #endregion

        /// <summary>
        /// The database ID of the agent for this chat session
        /// </summary>
        public int UserID { get; private set; }

        public bool HasAgentReplied { get; set; }

        public DateTime DTAgentLastTypedUTC { get; set; }

        public DateTime DateAssignedToUserUTC { get; set; }

        public DateTime DateLastAgentActionUTC { get; set; }

        
        /// <summary>
        /// The name of the user to use for display purposes.  This is manually settable for whatever display purposes.
        /// </summary>
        public string CustomerDisplayName
        {
            get { return customerDisplayName; }
            set
            {
                // The comparison is made before truncating. Setting a name longer than 100
                // characters twice writes to the database both times.
                if (customerDisplayName == value) return;
                customerDisplayName = value;

                if (customerDisplayName.Length > 100) customerDisplayName = customerDisplayName.Substring(0, 100);

                // Before the chat row exists there is nothing to update, so only the in-memory
                // value changes.
                if (ChatID == 0) return;

                var chat = ChatEntity.Get(ChatID);
                // This stores the value as given, not the 100-character cut applied to the field
                // above.
                chat.CustomerDisplayName = value;
                chat.Save(0, InterfaceUsedTypes.BackgroundProcess);
            }
        }

        /// <summary>
        /// The email address of the user to use for display purposes.  This is manually settable for whatever display purposes
        /// </summary>
        public string CustomerEmail
        {
            get { return customerEmail; }
            set
            {
                if (customerEmail == value) return;
                customerEmail = value;

                if (customerEmail.Length > 250) customerEmail = customerEmail.Substring(0, 250);

                if (ChatID == 0) return;

                var chat = ChatEntity.Get(ChatID);
                // As with the display name, this stores the value as given, not the 250-character
                // cut.
                chat.CustomerEmailAddress = value;
                chat.Save(0, InterfaceUsedTypes.BackgroundProcess);
            }
        }

        /// <summary>
        /// If the client in the chat is showing an indication that they are typing
        /// </summary>
        public bool IsClientTyping
        {
            get
            {
                lock (participantListLockObj)
                {
                    foreach (ChatClientParticipant cc in clientParticipantList)
                    {
                        if (cc.isTyping)
                        {
                            // A typing flag only counts if that participant pinged within the last
                            // 5 seconds, so a client that stopped pinging stops showing as typing.
                            if (cc.lastPingTime > DateTime.UtcNow.AddSeconds(-5))
                                return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// If the agent in the chat is showing an indication that they are typing
        /// </summary>
        public bool IsAgentTyping
        {
            get
            {
                lock (participantListLockObj)
                {
                    foreach (ChatAgentParticipant cc in agentParticipantList)
                    {
                        if (cc.isTyping)
                        {
                            if (cc.lastPingTime > DateTime.UtcNow.AddSeconds(-5))
                                return true;
                        }
                    }
                }
                return false;
            }
        }

        public DateTime DateEnteredQueueUTC
        {
            get { return dateEnteredQueueUTC; }
            set
            {
                dateEnteredQueueUTC = value;
                // The queue date is saved to the chat row when the row exists. The queue event is
                // logged either way.
                ChatEntity chat = ChatEntity.Get(ChatID);
                if (chat != null)
                {
                    chat.DateQueuedUTC = value;
                    chat.Save(0, InterfaceUsedTypes.BackgroundProcess);
                }

                //If date is min value, the chat left the queue
                LogQueueEvent(value != DateTime.MinValue);
            }
        }

        /// <summary>
        /// The time since the last entry was made in the chat session
        /// </summary>
        public int IdleTimeInSeconds
        {
            // This is whole seconds since the last counted entry (see AddEntry), truncated.
            get { return (int)(DateTime.UtcNow - lastEntryDateForIdleUTC).TotalSeconds; }
        }

        /// <summary>
        /// List of Chat Entries from this chat session
        /// </summary>
        public ChatEntry[] ChatEntries
        {
            get
            {
                lock (chatListLockObj)
                    return chatList.ToArray();
            }
        }

        #region Participants
        /// <summary>
        /// List of client participants
        /// </summary>
        public ChatClientParticipant[] ClientParticipants
        {
            get
            {
                lock (participantListLockObj)
                    return clientParticipantList.ToArray();
            }
        }

        /// <summary>
        /// List of agent participants
        /// </summary>
        public ChatAgentParticipant[] AgentParticipants
        {
            get
            {
                lock (participantListLockObj)
                    return agentParticipantList.ToArray();
            }
        }
        #endregion

        #endregion

        #region Static methods

        /// <summary>
        /// Gets a list of chat sessions that were loaded from the database
        /// </summary>
        /// <returns>List of newly created ChatSession objects</returns>
        public static List<ChatSession> LoadUnfinishedChatsFromDB()
        {
            // Each unfinished chat is rebuilt and its past messages are reloaded into memory. The
            // duplicate and idle tracking state starts empty.
            List<ChatEntity> chats = ChatEntity.GetUnfinishedChats();
            List<ChatSession> sessions = new List<ChatSession>();

            foreach (ChatEntity chat in chats)
            {
                ChatSession session = new ChatSession(chat);
                session.LoadChatDialog();
                sessions.Add(session);
            }

            return sessions;
        }

        /// <summary>
        /// Generate a new chat number from the current time
        /// </summary>
        /// <param name="dt">Start date/time of the chat</param>
        public static string GenerateChatNumber(DateTime dt)
        {
            // Despite the name, this counts seconds since 2000-01-01 and ignores dt, reading the
            // clock again instead. The number is formatted as "mmm-ssssssss-rrrr" in hex:
            // milliseconds (3 digits), seconds since 2000 (8 digits, or more once the value
            // outgrows them) and a random value below 0xFFFF (4 digits).
            TimeSpan unixEpoch = DateTime.UtcNow - new DateTime(2000, 1, 1);
            long my2KTimestamp = (long)unixEpoch.TotalSeconds;

            return DateTime.UtcNow.Millisecond.ToString("X3") + "-" + my2KTimestamp.ToString("X8") + "-" + r.Next(0xFFFF).ToString("X4");
        }
        #endregion

        #region Methods

        #region Public methods
        /// <summary>
        /// Resets the user AND originalUser ID properties back to 0. This is done for when a 
        /// chat is transferred to an outside email address.
        /// </summary>
        public void ResetAssignmentIDs()
        {
            UserID = 0;
            OriginalUserID = 0;
            HasAgentReplied = false;
        }
        #endregion

        #region Protected methods
        protected void LoadChatDialog()
        {
            chatList = ChatEntry.GetAllForChat(ChatID);
        }
        #endregion
        #endregion

        public void SaveCustomFields()
        {
            // Fields mapped to the customer's name or email also update those properties, which
            // save to the chat row. An empty value never clears them. The custom-field cache must
            // hold every key here.
            foreach (KeyValuePair<int, string> kvp in CustomFields)
            {
                CustomDataFieldEntity cdf = CustomDataFieldCache.Get(kvp.Key);

                //Check for special mapping
                if (cdf.SpecialMapping == "UserDisplayName" && !String.IsNullOrEmpty(kvp.Value))
                    CustomerDisplayName = kvp.Value;
                else if (cdf.SpecialMapping == "UserEmailAddress" && !String.IsNullOrEmpty(kvp.Value))
                    CustomerEmail = kvp.Value;

                CustomDataFieldInChatEntity.Update(ChatID, kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// Assigns the chat to a new department, group, and agent
        /// </summary>
        public void Assign(int departmentId, int groupId, int userID, int userIDDoingAction, InterfaceUsedTypes interfaceType)
        {
            OriginalUserID = userID;
            UserID = userID;
            OriginalGroupID = groupId;
            GroupID = groupId;
            DepartmentID = departmentId;
            LastAgentPingUTC = DateTime.UtcNow;
            LastClientPingUTC = DateTime.UtcNow;
            LastPingUTC = DateTime.UtcNow;

            ChatEntity chat = ChatEntity.Get(ChatID);

            // The old IDs are read from the database row, not from this object, before they are
            // overwritten, so the log shows the stored previous assignment.
            int oldUserId = chat.UserID;
            int oldDepartmentId = chat.DepartmentID;
            int oldGroupId = chat.GroupID;

            chat.UserID = userID;
            chat.GroupID = groupId;
            chat.DepartmentID = departmentId;

            //Calculate queue wait time
            TimeSpan qTime = DateTime.UtcNow - chat.DateStartedUTC;
            chat.QueueWaitSeconds = (int)qTime.TotalSeconds;

            chat.Save(userID, interfaceType);

            this.HasAgentReplied = false;
            this.DateAssignedToUserUTC = DateTime.UtcNow;
            this.DateLastAgentActionUTC = DateTime.UtcNow;

            LogAssignment(chat, oldDepartmentId, oldGroupId, oldUserId, departmentId, groupId, userID, userIDDoingAction, interfaceType);
        }

        private void LogAssignment(ChatEntity chat, int oldDepartmentID, int oldGroupID, int oldUserID, int departmentId, int groupId, int UserId, int userIDDoingAction, InterfaceUsedTypes interfaceType)
        {
            try
            {
                //If the agent and group IDs didnt change, dont do anything
                bool sameAgent = (this.UserID == oldUserID) ||
                    (((this.UserID == 0) || (this.UserID == UserEntity.User_Queue)) &&
                    ((oldUserID == 0) || (oldUserID == UserEntity.User_Queue)));
                if (sameAgent && (groupId == oldGroupID))
                    return;

                var log = new ChatEventLogEntity
                              {
                                  EventTypeID = (int)EventTypeEntity.EventTypes.Chat_Transfer,
                                  EventDateUTC = DateTime.UtcNow,
                                  ChatID = chat.ChatID,
                                  UserIDTakingAction = userIDDoingAction,
                                  InterfaceUsed = (int)interfaceType,
                                  DepartmentID = departmentId,
                                  GroupID = groupId,
                                  UserID = UserId,
                                  OldDepartmentID = oldDepartmentID,
                                  OldGroupID = oldGroupID,
                                  OldUserID = oldUserID
                              };
                log.Save();
            }
            catch { }
        }

        private void LogQueueEvent(bool entered)
        {
            try
            {
                ChatEntity chat = ChatEntity.Get(ChatID);
                // Only the user side changes: to the queue user when the chat is queued, or to the
                // current agent when it leaves the queue. Department and group are passed as both
                // old and new.
                LogAssignment(chat, DepartmentID, GroupID, chat.UserID, DepartmentID, GroupID, (entered ? UserEntity.User_Queue : UserID), UserEntity.User_Queue, InterfaceUsedTypes.BackgroundProcess);
            }
            catch { }
        }

        public void TransferToAgent(int newUserID, int newGroupId, int departmentId)
        {
            UserID = newUserID;
            GroupID = newGroupId;
            DepartmentID = departmentId;

            ChatEntity chat = ChatEntity.Get(ChatID);

            //Calculate queue wait time if this is the first time the chat is being picked up
            if (chat.QueueWaitSeconds == 0)
            {
                if (chat.UserID == UserEntity.User_Queue || chat.UserID == 0)
                {
                    TimeSpan qTime = DateTime.UtcNow - chat.DateStartedUTC;
                    chat.QueueWaitSeconds = (int)qTime.TotalSeconds;
                }
            }

            HasAgentReplied = false;
            DateAssignedToUserUTC = DateTime.UtcNow;
            DateLastAgentActionUTC = DateTime.UtcNow;

            chat.UserID = newUserID;
            chat.GroupID = newGroupId;
            chat.DepartmentID = departmentId;
            chat.Save(UserHelper.ManagementUser.UserID, InterfaceUsedTypes.BackgroundProcess);
        }

        #region Message text entries methods
        /// <summary>
        /// Adds a new chat message to the chat session
        /// </summary>
        /// <param name="currentUserID">The database id of the user that is calling this method</param>
        /// <param name="msgID">The unique id of the message</param>
        /// <param name="chatEntry">The ChatEntry to add</param>
        /// <param name="bypassIndexing">If this message should indexed in the DB or not.  Setting to true will bypass indexing.</param>
        public void AddEntry(int currentUserID, String msgID, ChatEntry chatEntry, bool bypassIndexing)
        {
            //Set the sender type for quick searching until it is recorded in the database
            String sender = "";
            if (chatEntry.SenderType == (int)ChatMessageEntity.ChatSenderTypes.FromAgent)
                sender = "agent";
            else if (chatEntry.SenderType == (int)ChatMessageEntity.ChatSenderTypes.FromUser)
                sender = "user";

            //Get lock to verify the message was not already added
            lock (LastEntryLocker)
            {
                // Duplicate suppression only spans a short burst from one sender. When the sender
                // changes, or more than 3 seconds pass since the last recorded entry, both
                // recent-text lists are cleared, so the same text sent again later is kept.
                // Senders other than agent and user share the empty sender key and are never
                // compared.
                if (LastEntryDoneBy != sender || LastEntryRecorded < DateTime.UtcNow.AddSeconds(-3))
                {
                    LastEntriesByAgent.Clear();
                    LastEntriesByUser.Clear();

                    LastEntryDoneBy = sender;
                }

                switch (sender)
                {
                    case "user":
                        // Only the most recent text in the burst is compared. A user sending "ok"
                        // twice within 3 seconds gets the second one dropped, while "ok", "hi",
                        // "ok" keeps all three. The early return skips the message list, the idle
                        // tracking and the database write.
                        if (LastEntriesByUser.Count > 0 && LastEntriesByUser[LastEntriesByUser.Count-1] == chatEntry.text) return;
                        LastEntriesByUser.Add(chatEntry.text);
                        break;
                    case "agent":
                        if (LastEntriesByAgent.Count > 0 && LastEntriesByAgent[LastEntriesByAgent.Count - 1] == chatEntry.text) return;
                        LastEntriesByAgent.Add(chatEntry.text);
                        break;
                }

                // This is stamped only for entries that passed the text check, so a dropped repeat
                // does not extend the 3 second window.
                LastEntryRecorded = DateTime.UtcNow;
            }

            // The message ID check runs after the text check has already recorded the text. A
            // resent message with a known ID therefore still counts as the last entry for the next
            // text comparison. An empty or null ID is never treated as a duplicate.
            if ((!String.IsNullOrEmpty(msgID) && MessageIDs.Contains(msgID))) return;

            lock (chatListLockObj)
            {
                chatList.Add(chatEntry);

                //Calculate the idle time
                TimeSpan idleTime;
                // Idle time is measured from the last counted entry to this one. Agent notes
                // restricted to agents are neither counted nor reset the clock. A run of client
                // messages only counts the first one, so several lines from the customer in a row
                // make one idle gap, not many.
                switch (chatEntry.userType)
                {
                    case ChatEntryUserType.Agent:
                        if (chatEntry.viewRestriction != ChatViewRestriction.Agent)
                        {
                            idleTime = DateTime.UtcNow - lastEntryDateForIdleUTC;
                            idleTimeList.Add((int)idleTime.TotalSeconds);
                            if (idleTime > longestIdleSpan)
                                longestIdleSpan = idleTime;

                            lastEntryDateForIdleUTC = DateTime.UtcNow;
                            LastSenderType = ChatMessageEntity.ChatSenderTypes.FromAgent;
                            HasAgentReplied = true;
                            DateLastAgentActionUTC = DateTime.UtcNow;
                        }
                        break;
                    case ChatEntryUserType.Client:
                        // LastSenderType starts as System, so the first client message always
                        // records a gap. That gap is measured from when the session object was
                        // created.
                        if (LastSenderType != ChatMessageEntity.ChatSenderTypes.FromUser)
                        {
                            idleTime = DateTime.UtcNow - lastEntryDateForIdleUTC;
                            idleTimeList.Add((int)idleTime.TotalSeconds);
                            if (idleTime > longestIdleSpan)
                                longestIdleSpan = idleTime;

                            lastEntryDateForIdleUTC = DateTime.UtcNow;
                        }
                        LastSenderType = ChatMessageEntity.ChatSenderTypes.FromUser;
                        break;
                }

                // The first reply time is taken from the first agent entry the client can see,
                // counted from DateStartedUTC. If that reply lands within the first second it
                // truncates to 0, and the next visible agent entry will overwrite it.
                if (initialResponseTime == 0)
                {
                    if (chatEntry.userType == ChatEntryUserType.Agent && chatEntry.viewRestriction != ChatViewRestriction.Agent)
                    {
                        TimeSpan irt = DateTime.UtcNow - DateStartedUTC;
                        initialResponseTime = (int)irt.TotalSeconds;
                        ChatEntity chat = ChatEntity.Get(ChatID);
                        chat.InitialResponseSeconds = initialResponseTime;
                        chat.Save(currentUserID, InterfaceUsedTypes.BackgroundProcess);


                    }
                }

                //Add the message ID to the dictionary
                if (!String.IsNullOrEmpty(msgID)) MessageIDs.Add(msgID);
            }

            //Add the chat message to the database
            AddChatEntryToDatabase(currentUserID, chatEntry, bypassIndexing);
        }
        #endregion

        #region ChatParticipant methods
        /// <summary>
        /// Adds the chat state to the participant state list for the client
        /// </summary>
        /// <param name="participantState">The ChatParticipantState to add</param>
        /// <returns>The index of the participant</returns>
        public int GetParticipantSlot(ChatClientParticipant participantState)
        {
            lock (participantListLockObj)
            {
                clientParticipantList.Add(participantState);
                // The returned index is the slot that later pings must pass. Slots are never
                // removed, so indexes stay valid.
                return clientParticipantList.Count - 1;
            }
        }

        /// <summary>
        /// Adds the chat state to the participant state list for the agent
        /// </summary>
        /// <param name="participantState">The ChatParticipantState to add</param>
        /// <returns>The index of the participant</returns>
        public int GetParticipantSlot(ChatAgentParticipant participantState)
        {
            lock (participantListLockObj)
            {
                agentParticipantList.Add(participantState);
                return agentParticipantList.Count - 1;
            }
        }
        #endregion

        #region Ping methods
        /// <summary>
        /// Notifies the chat that a client ping has taken place, updates the last ping times, and updates the participant state of the ping
        /// </summary>
        /// <param name="participantIndex">The ID of the participant</param>
        /// <param name="participantState">The updated state of the participant</param>
        public void ClientPing(int participantIndex, ChatClientParticipant participantState)
        {
            lock (participantListLockObj)
            {
                // An out-of-range index is ignored, but the ping times are still updated.
                if (participantIndex >= 0 && participantIndex < clientParticipantList.Count)
                    clientParticipantList[participantIndex] = participantState;
            }

            LastClientPingUTC = DateTime.UtcNow;
            LastPingUTC = DateTime.UtcNow;
        }

        /// <summary>
        /// Notifies the chat that an agent ping has taken place, updates the last ping times, and updates the participant state of the ping
        /// </summary>
        /// <param name="participantIndex">The ID of the participant</param>
        /// <param name="participantState">The updated state of the participant</param>
        public void AgentPing(int participantIndex, ChatAgentParticipant participantState)
        {
            lock (participantListLockObj)
            {
                if (participantIndex >= 0 && participantIndex < agentParticipantList.Count)
                    agentParticipantList[participantIndex] = participantState;
            }

            LastAgentPingUTC = DateTime.UtcNow;
            LastPingUTC = DateTime.UtcNow;
        }
        #endregion

        #region Database methods
        /// <summary>
        /// Closes this chat so no other messages can be added
        /// </summary>
        public void Close(int currentUserID)
        {
            // The session is marked inactive even when the chat row is missing, and in that case
            // the end date is not set.
            IsActive = false;
            
            ChatEntity chat = ChatEntity.Get(ChatID);
            if (chat == null) return;
            
            chat.DateEndedUTC = DateTime.UtcNow;
            DateEndedUTC = DateTime.UtcNow;
            chat.AverageIdleSeconds = GetAverageIdleTime();
            chat.LongestIdleSeconds = (int)longestIdleSpan.TotalSeconds;
            chat.Save(currentUserID, InterfaceUsedTypes.BackgroundProcess);
        }

        private int GetAverageIdleTime()
        {
            // With no gaps recorded this returns 0, avoiding a division by zero. The result is an
            // integer average, so 7 seconds over 2 gaps gives 3.
            if (idleTimeList.Count == 0) return 0;

            int sum = 0;
            foreach (int i in idleTimeList)
                sum += i;

            return (sum / idleTimeList.Count);
        }

        private void AddChatEntryToDatabase(int currentUserID, ChatEntry chatEntry, bool bypassIndexing)
        {
            ChatMessageEntity msg = new ChatMessageEntity
            {
                ChatID = ChatID,
                TextSubmitted = chatEntry.text,
                DateSubmittedUTC = DateTime.UtcNow,
                UserID = chatEntry.UserID,
                ViewRestriction = chatEntry.viewRestriction,
                IsHTML = chatEntry.IsHtml,
                ChatSenderType = chatEntry.SenderType
            };
            msg.Save();

            if (chatEntry.SenderType == (int)ChatMessageEntity.ChatSenderTypes.FromAgent)
            {
                ChatEntity chat = ChatEntity.Get(ChatID);
                // Agent-only notes are saved and logged but are not counted as outgoing messages.
                if (chatEntry.viewRestriction != ChatViewRestriction.Agent)
                    chat.MessageCountOut++;
                chat.Save(0, InterfaceUsedTypes.BackgroundProcess);
                ChatEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.Chat_OutgoingMessage, ChatEntity.Get(ChatID), chatEntry.UserID, InterfaceUsedTypes.AgentWebInterface);
            }
            else if (chatEntry.SenderType == (int)ChatMessageEntity.ChatSenderTypes.FromUser)
            {
                ChatEntity chat = ChatEntity.Get(ChatID);
                chat.MessageCountIn++;
                chat.Save(0, InterfaceUsedTypes.BackgroundProcess);
                ChatEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.Chat_IncomingMessage, ChatEntity.Get(ChatID), chatEntry.UserID, InterfaceUsedTypes.UserWebInterface);
            }

            //Assigns the originating agent if it was not done already
            if (OriginalUserID != 0 || chatEntry.UserID == 0) return;

            OriginalUserID = chatEntry.UserID;
            SaveInitialAgentToDB(currentUserID);
        }
        #endregion

        #region Helper methods
        private void SaveInitialAgentToDB(int currentUserID)
        {
            ChatEntity chat = ChatEntity.Get(ChatID);
            if (chat == null) return;

            chat.Save(currentUserID, InterfaceUsedTypes.BackgroundProcess);
        }
        #endregion

    }
}
