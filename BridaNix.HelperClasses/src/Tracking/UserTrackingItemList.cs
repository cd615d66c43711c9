using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Events;

using EvbeDex.Events;
using EvbeDex.Common;
using EvbeDex.Common.Text;


namespace BridaNix.HelperClasses.Tracking
{
	public static class UserTrackingItemList
	{
		private static readonly Dictionary<string, UserTrackingItem> Items = new Dictionary<string, UserTrackingItem>(); // list of our incoming visitors only
		private static readonly Queue<UserTrackingItem> LookupQueue = new Queue<UserTrackingItem>(); // queue of items needing DNS Lookup
		public static bool EnableDebugLogging;
		public static DateTime LastCleanUTC = DateTime.MinValue;

		/// <summary>
		/// checks to see whether an item is in the items already
		/// </summary>
		/// <param name="key"></param>
		public static bool ContainsKey(string key)
		{
			lock(typeof(UserTrackingItemList))
			{
				return Items.ContainsKey(key);
			}
		}

		/// <summary>
		/// gets the tracking item if the IP exists already,
		/// if not, it creates a new one
		/// </summary>
		public static UserTrackingItem GetItemByKey(string key)
		{
			UserTrackingItem trackingItem;

			// The lookup, creation and queueing all run under the same class-wide lock, so each
			// new key gets one item, queued once for DNS lookup.
			lock(typeof(UserTrackingItemList))
			{
				if (!Items.TryGetValue(key, out trackingItem))
				{
					trackingItem = new UserTrackingItem(key);
					// Every key added here is also queued for a reverse lookup.
					Items[key] = trackingItem;
					// put it in the dns queue
					LookupQueue.Enqueue(trackingItem);
				}
			}

			return trackingItem;
		}

        /// <summary>
        /// Gets a tracking item from the pool
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static UserTrackingItem GetTrackingItem(string id)
        {
            lock (typeof(UserTrackingItemList))
            {
                return Items.GetValueOrDefault(id);
            }
        }
		
		/// <summary>
		/// gets the current people from the list
		/// </summary>
		public static List<UserTrackingItem> GetCurrent()
		{
			return GetCurrent(-1);
		}

		/// <summary>
		/// gets the current people from the list, with an optional filter set applied
		/// </summary>
		public static List<UserTrackingItem> GetCurrent(int filterSetID)
		{
			WhosOnFilterEntity filter = null;
			if(filterSetID > -1)
			{
				filter = WhosOnFilterCache.Get(filterSetID);
			}

			List<UserTrackingItem> currentUsers;
			lock (typeof (UserTrackingItemList))
			{
				currentUsers = new List<UserTrackingItem>(Items.Values);
			}

			// Stopped visitors are left out whether removed or permanent. The filter is applied to
			// the copy made outside the lock, so it never holds the list lock.
			currentUsers.RemoveAll(p => p.CallbackStopped || filter != null && !filter.Validate(p.ToDictionary()));

			return currentUsers;
		}

		/// <summary>
		/// gets a list of all users that are considered "removed",
		/// meaning they and any users who have been stopped tracking 
		/// that have not been completely removed from the pool
		/// </summary>
		public static List<UserTrackingItem> GetRemovedUsers()
		{
			List<UserTrackingItem> currentUsers;
			lock (typeof(UserTrackingItemList))
			{
				currentUsers = new List<UserTrackingItem>(Items.Values);
			}
			// Only visitors who are stopped but not permanently stopped remain, which matches
			// IsRemoved.
			currentUsers.RemoveAll(p => !p.CallbackStopped || p.CallbackStoppedPerm);
			return currentUsers;
		}

		/// <summary>
		/// returns true if the user is considered removed
		/// </summary>
		public static bool IsRemoved(UserTrackingItem user)
		{
			// removed users have been "stopped", but are not "stopped and removed from the pool completely"
			return user.CallbackStopped && !user.CallbackStoppedPerm;
		}

		/// <summary>
		/// sets the action on the user's tracking object
		/// </summary>
		public static void SetAction(string id, int eventArgument)
		{
			// retrieve the UserTrackingItem, check to see if it valid
			UserTrackingItem track = GetTrackingItem(id);
			if (track == null || track.Key.Length <= 0)
			{
				return;
			}

			lock(track)
			{
				SetTrackingItemValues(eventArgument, track);
			}
		}

		/// <summary>
		/// sets the action, used for denote special events
		/// </summary>
		public static void SetAction(string id, int eventArgument, UserTrackingParameters eventParameter)
		{
			// retrieve the UserTrackingItem, check to see if it valid
			UserTrackingItem track = GetTrackingItem(id);
			if (track == null || track.Key.Length <= 0)
			{
				return;
			}

			lock (track)
			{
				SetTrackingItemValues(eventArgument, track);
				track.Parameters = eventParameter;
			}
		}

		/// <summary>
		/// toggles the automated chat
		/// </summary>
		public static void ToggleSeenAutomatedChat(string id, bool toggle)
		{
            // retrieve the UserTrackingItem, check to see if it valid
			UserTrackingItem track = GetTrackingItem(id);
			if (track == null || track.Key.Length <= 0)
			{
				return;
			}

			lock (track)
			{
				track.HasSeenAutomatedChat = toggle;
			}
		}

		/// <summary>
		/// returns true if visitor has seen the automated chat
		/// </summary>
		public static bool HasVisitorSeenAutomatedChat(string id)
		{
			// retrieve the UserTrackingItem, check to see if it valid
			UserTrackingItem track = GetTrackingItem(id);
			if (track == null || track.Key.Length <= 0)
			{
				return false;
			}
			bool rVal;

			lock (track)
			{
				rVal = track.HasSeenAutomatedChat;
			}

			return rVal;
		}

        /// <summary>
        /// Gets the page summary from the visitor
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Dictionary<string, PageSummary> GetPageSummary(string id)
        {
            // retrieve the UserTrackingItem, check to see if it valid
            UserTrackingItem track = GetTrackingItem(id);
            if (track == null || track.Key.Length <= 0)
            {
                return new Dictionary<string, PageSummary>();
            }
            Dictionary<string, PageSummary> rVal;

            lock (track)
            {
                rVal = track.UserPageSummary;
            }

            return rVal;
        }

        /// <summary>
        /// Gets the page history from the visitor
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static List<PageHistory> GetPageHistory(string id)
        {
            // retrieve the UserTrackingItem, check to see if it valid
            UserTrackingItem track = GetTrackingItem(id);
            if (track == null || track.Key.Length <= 0)
            {
                return new List<PageHistory>();
            }
            List<PageHistory> rVal;

            lock (track)
            {
                rVal = track.UserPageHistory;
            }

            return rVal;
        }

		/// <summary>
		/// sets the values of the tracking item
		/// </summary>
		private static void SetTrackingItemValues(int eventArgument, UserTrackingItem track)
		{
			// set action
			track.Action = eventArgument;

			// switch on the type of event sent
			switch (eventArgument)
			{
				// Event arguments: 7 marks an invite sent, 2 and 5 stop tracking, 3 restores the
				// visitor to pending, and 4 stops tracking for good. Any other value only updates
				// Action.
				case 7:
					IncrementSentInvites(track); // increment invites sent
					break;
				case 2:
					StopCallback(track); // stopped the tracking
					break;
				case 3:
                    // A restore clears the removal date and stamps the restore date. UpdateItems
                    // measures the pending timeout from that stamp.
                    track.RemovedDateUTC = DateTime.MinValue; // reset date
					track.RestoredDateUTC = DateTime.UtcNow;
					track.CallbackStopped = false;
					track.CallbackPending = true;
					track.LiveTrackingState = UserTrackingItem.TrackingState.Pending;
					break;
				case 4:
					StopCallback(track); // stop tracking
					// The permanent flag is set after StopCallback. The next UpdateItems sweep
					// drops the entry instead of keeping it as removed.
					track.CallbackStoppedPerm = true;
					break;
				case 5:
					StopCallback(track);
					break;
			}
		}

		/// <summary>
		/// removes an item from the items
		/// </summary>
		public static void Remove(string id)
		{
			lock(typeof(UserTrackingItemList))
			{
				Items.Remove(id);
			}
		}

		/// <summary>
		/// records the last agent id sent to, so we can tie up an incoming chat
		/// </summary>
		public static void RecordLastAgentInfo(string id, int agentId, int groupId, int deptId, string message)
		{
			UserTrackingItem track = GetTrackingItem(id);
			if (track == null || track.Key.Length <= 0)
			{
				return;
			}

			lock(track)
			{
				track.LastAgentID = agentId;
				track.LastGroupID = groupId;
				track.LastDeptID = deptId;
				track.LastSentMessage = message;
			}
		}

		/// <summary>
		/// returns the total minute difference between the value sent and UTC now
		/// </summary>
		private static int GetTotalMinuteDifference(DateTime comparer)
		{
			// The result is whole minutes, truncated by cutting the text at the first '.'. For
			// example, 12.9 minutes gives 12. If the text does not parse, for instance because the
			// culture uses a ',' decimal separator, TryParse leaves 0.
			TimeSpan ts = DateTime.UtcNow - comparer;
			string strTot = ts.TotalMinutes.ToString();

			int totalMinutes;
			if (strTot.IndexOf('.') != -1)
			{
				int.TryParse(strTot.Substring(0, strTot.IndexOf('.')), out totalMinutes);
			}
			else
			{
				int.TryParse(strTot, out totalMinutes);
			}
			return totalMinutes;
		}

		/// <summary>
		/// returns a string for the status of the item
		/// </summary>
		public static string GetStatusText(UserTrackingItem visitor)
		{
			if(visitor == null || visitor.CallbackStoppedPerm)
			{
				return GlobalStrings.Inactive;
			}
			// The two flags pick the state: neither set means Active, stopped only means Removed,
			// and pending only means Pending. Both set falls through to NA.
			if(!visitor.CallbackPending && !visitor.CallbackStopped)
			{
			 return GlobalStrings.Active;
			}
			if(visitor.CallbackStopped && !visitor.CallbackPending)
			{
				return GlobalStrings.Removed;
			}
		 
			if(!visitor.CallbackStopped && visitor.CallbackPending)
			{
				return GlobalStrings.Pending;
			}

			return GlobalStrings.NA;
		}

		/// <summary>
		/// stops the callback for this pulser
		/// </summary>
		private static void StopCallback(UserTrackingItem track)
		{
			// reset date
			track.RemovedDateUTC = DateTime.UtcNow;
			track.RestoredDateUTC = DateTime.MinValue;
			// Stopping a visitor who still has an invite out counts that invite as ignored, before
			// the state flags change.
			if(track.ChatInvitationState == UserTrackingItem.ChatInviteState.Sent)
			{
				IncrementIgnoredInvites(track);
			}
			track.CallbackStopped = true;
			track.CallbackPending = false;
			track.LiveTrackingState = UserTrackingItem.TrackingState.Removed;
		}

		/// <summary>
		/// records the dates that chat were supposed accepted or forced
		/// </summary>
		private static void RecordChatDates(UserTrackingItem track, int agentID, int groupID, int deptID)
		{
			track.LastChatAgentID = agentID;
			track.LastChatGroupID = groupID;
			track.LastChatDeptID = deptID;
			track.LastChatDateUTC = DateTime.UtcNow;
			// The first chat date is set only while both counters are at most 1. Callers increment
			// the counter before calling this, so the first accepted or forced chat sets it. A
			// later chat of the other kind can still overwrite it once, for example with accepted
			// = 1 and forced = 1.
			if(track.ChatInvitesAccepted <= 1 && track.ChatInvitesForced <= 1)
			{
				track.FirstChatDateUTC = DateTime.UtcNow;
			}
		}

		/// <summary>
		/// checks the item for defaults that are required to be set for data validation purposes
		/// </summary>
		private static void CheckDefaults(UserTrackingItem user)
		{
			// lets make sure EVERYTHING is here
			if(user.LastHitDateUTC == DateTime.MinValue)
			{
				user.LastHitDateUTC = DateTime.UtcNow;
			}

			if(user.PageViews <= 0)
			{
				user.PageViews = 1;
			}

			foreach(KeyValuePair<string,PageSummary> summaryItem in user.UserPageSummary)
			{
				if(summaryItem.Value.LastVisitedAtUTC == DateTime.MinValue)
				{
					summaryItem.Value.LastVisitedAtUTC = DateTime.UtcNow;
				}

				if(summaryItem.Value.Hits <= 0)
				{
					summaryItem.Value.Hits = 1;
				}
			}
		}

		/// <summary>
		/// writes a test log to check to see if the item is calling back in tolerable times 
		/// </summary>
		public static void WriteSiteTrackingLog(UserTrackingItem track)
		{
			if(!EnableDebugLogging)
			{
				return;
			}

			try
			{
				string logDirectory = System.IO.Path.Combine(BridaNix.MRS.HelperClasses.GlobalSettings.DynamicSiteInfo.LogDirectory, "SiteTrackingLogs");
				if(!System.IO.Directory.Exists(logDirectory))
				{
					System.IO.Directory.CreateDirectory(logDirectory);
				}

				// The log file is appended to, one file per client address. Any error is swallowed
				// so that debug logging never affects tracking.
				using(System.IO.StreamWriter sw = new System.IO.StreamWriter(System.IO.Path.Combine(logDirectory, (track.ClientIP + "-SiteTracking.log")), true))
				{
					TimeSpan deltaTime = DateTime.UtcNow.Subtract(track.LastHitDateUTC);

					sw.WriteLine("[" + DateTime.UtcNow + "] IP Address: " + track.ClientIP + ", Session Started: " + track.FirstHitDateUTC
						+ ", Last Async Check In: " + track.LastAsyncHitDateUTC + ", Last Page Hit: " + track.LastHitDateUTC
						+ ", Idle Time: " + deltaTime.TotalSeconds + " seconds");

					sw.Close();
				}
			}
			catch {}
		}

		/// <summary>
		/// checks if sending is OK
		/// </summary>
		public static bool IsSendingOk(string id)
		{
			// retrieve the UserTrackingItem, check to see if it valid
			UserTrackingItem track = GetTrackingItem(id);
			if(track != null && track.Key.Length > 0)
			{
				lock(track)
				{
					// An invite may go out only to an active visitor who has no invite pending
					// (Sent) and has not already accepted one.
					return !track.CallbackStopped && !track.CallbackPending
					&& track.ChatInvitationState != UserTrackingItem.ChatInviteState.Accepted
					&& track.ChatInvitationState != UserTrackingItem.ChatInviteState.Sent;
				}
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// toggles the chat invite
		/// </summary>
		public static void ToggleChatInvite(string id, bool isAllow)
		{
			// retrieve the UserTrackingItem, check to see if it valid
			UserTrackingItem track = GetTrackingItem(id);
			if (track == null || track.Key.Length <= 0)
			{
				return;
			}

			lock (track)
			{
				track.ChatInvitationState = isAllow ? UserTrackingItem.ChatInviteState.None : UserTrackingItem.ChatInviteState.Rejected;
			}
		}

		/// <summary>
		/// Returns true if one of the users with the given IDs is stopped or pending tracking.
		/// </summary>
		public static bool AreUsersStoppedOrPending(string[] ids)
		{
			// default to false
			bool any = false;

			// iterate for each item
			foreach(string id in ids)
			{
				UserTrackingItem track;
				// check value
				if(Items.TryGetValue(id, out track))
				{
					// The permanent flag is checked as well as the stopped flag. Ids not found in
					// Items do not count, so an empty array or unknown ids return false.
					if(track.CallbackPending || track.CallbackStopped || track.CallbackStoppedPerm)
					{
						// true and break out
						any = true;
						break;
					}
				}
			}
			return any;
		}

        /// <summary>
        /// Sets the user as "active" if the user exists in the "in" memory tracking list.
        /// </summary>
        public static void SetAsActiveIfExists(string ip)
        {
            lock (typeof(UserTrackingItemList))
            {
                foreach (KeyValuePair<string, UserTrackingItem> kvp in Items)
                {
                    // Every entry with this address is marked Accepted, because one address can
                    // map to several visitor keys.
                    if (kvp.Value.ClientIP.ToString() == ip)
                    {
                        kvp.Value.ChatInvitationState = UserTrackingItem.ChatInviteState.Accepted;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the visitor ID related to the IP.
        /// </summary>
        public static string GetVisitorIDIfExists(string ip)
        {
            lock (typeof(UserTrackingItemList))
            {
                foreach (KeyValuePair<string, UserTrackingItem> kvp in Items)
                {
                    if (kvp.Value.ClientIP.ToString() == ip)
                    {
                        return kvp.Value.Key;
                    }
                }
            }

            // An empty string means no visitor has this address. Only the first match in
            // dictionary order is returned.
            return "";
        }

		/// <summary>
		/// Returns true if one of the users in the given group is stopped or pending tracking.
		/// </summary>
		public static bool AreUsersStoppedOrPending(UserTrackingItem user)
		{
			string[] arr = new string[] { user.Key };
			return AreUsersStoppedOrPending(arr);
		}

		/// <summary>
		/// records the last chat date sent to a visitor
		/// </summary>
		public static void RecordChatDate(string id)
		{
			// retrieve the UserTrackingItem, check to see if it valid
			UserTrackingItem track = GetTrackingItem(id);
			if (track == null || track.Key.Length <= 0)
			{
				return;
			}

			lock (track)
			{
				track.LastChatDateUTC = DateTime.UtcNow;
			}
		}

		/// <summary>
		/// returns the parameters that we need to use to invite the person
		/// </summary>
		public static UserTrackingParameters GetInviteParam(BridaNix.Data.UserEntity user, GroupEntity group, string message)
		{
			UserTrackingParameters tp = new UserTrackingParameters
				{
					GroupID = (group != null)?group.GroupID:(int?)null,
					DepartmentID = (group != null)?group.DepartmentID:(int?)null,
					SendingUser = user,
					Message = message
				};
			
			return tp;
		}

		/// <summary>
		/// adds a log entry in their instance that they have received an invite
		/// </summary>
		private static void AddInviteHistory(int agentID, int groupID, int deptID, UserTrackingItem.ChatInviteState state, UserTrackingItem track)
		{
			AddInviteHistory(string.Empty, string.Empty, agentID, groupID, deptID, state, track);
		}

		/// <summary>
		/// adds a log entry in their instance that they have received an invite
		/// </summary>
		private static void AddInviteHistory(string cNameFromInvite, string cEmailFromInvite, int agentID, int groupID, int deptID, UserTrackingItem.ChatInviteState state, UserTrackingItem track)
		{
			InvitationHistory invitation = new InvitationHistory
				{
					PageURL = track.CurrentPage,
					PageTitle = track.CurrentPageTitle,
					OccurredAtUTC = DateTime.UtcNow,
					ActionState = state,
					ActingAgentID = agentID,
					ActingGroupID = groupID,
					ActingDepartmentID = deptID,
					UsersName = cNameFromInvite,
					UsersEmail = cEmailFromInvite
				};
			
			track.UserInvitationHistory.Add(invitation);
		}

		/// <summary>
		/// increments the number of accepted chats
		/// </summary>
		public static void IncrementAcceptedChats(string id, BridaNix.HelperClasses.Chat.ChatSession chatSession, string cNameFromInvite, string cEmailFromInvite, int agentID, int groupID, int deptID)
		{
			// retrieve the UserTrackingItem, check to see if it valid
			UserTrackingItem track = GetTrackingItem(id);
			if (track == null || track.Key.Length <= 0)
			{
				return;
			}

			lock(track)
			{
				// This guard runs inside the item lock, so no counter, log or event is recorded
				// for a visitor who is pending or stopped.
				if(AreUsersStoppedOrPending(track))
				{
					return; // do not set
				}

				track.ChatInvitesAccepted++;
				track.CustomerDisplayName = cNameFromInvite;
				track.CustomerEmail = cEmailFromInvite;

				// The chat log is stored before the event fires and before the dates are recorded.
				// The event therefore reports the increased count but the previous chat dates.
				StoreChatLog(chatSession, 1111, agentID);

				FireAcceptedChatEvent(track);
				RecordChatDates(track, agentID, groupID, deptID);
				AddInviteHistory(cNameFromInvite, cEmailFromInvite, agentID, groupID, deptID, UserTrackingItem.ChatInviteState.Accepted, track);
			}
		}

		/// <summary>
		/// increments the forced chats
		/// </summary>
		public static void IncrementForcedChats(string id, BridaNix.HelperClasses.Chat.ChatSession chatSession, int agentID, int groupID, int deptID)
		{
			// retrieve the UserTrackingItem, check to see if it valid
			UserTrackingItem track = GetTrackingItem(id);
			if (track == null || track.Key.Length <= 0)
			{
				return;
			}

			lock(track)
			{
				if(AreUsersStoppedOrPending(track))
				{
					return; // do not set
				}

				track.ChatInvitesForced ++;

				StoreChatLog(chatSession, 1110, agentID);

				FireForcedChatEvent(track);
				RecordChatDates(track, agentID, groupID, deptID);
				// A forced chat is recorded in the history as Accepted, with no name or email.
				AddInviteHistory(agentID, groupID, deptID, UserTrackingItem.ChatInviteState.Accepted, track);
			}
		}

		#region Do not wrap these calls in locks, they are wrapped in SetTrackingItemValues
		/// <summary>
		/// Increments number of sent invites, do not call outside of SetTrackingItemValues, as it is not wrapped in a lock
		/// </summary>
		public static void IncrementSentInvites(UserTrackingItem track)
		{
			track.ChatInvitesSent++;
			StoreGeneralAgentLog(1600, track.LastAgentID);
			FireInviteChatEvent(track);

			// The date and Sent state are set after the event fires. The event therefore still
			// shows the previous chat status and last sent date.
			track.InviteLastSentDateUTC = DateTime.UtcNow; // set the date sent
			track.ChatInvitationState = UserTrackingItem.ChatInviteState.Sent;
			AddInviteHistory(track.LastAgentID, track.LastGroupID, track.LastDeptID, UserTrackingItem.ChatInviteState.Sent, track);
		}

		/// <summary>
		/// Increments the rejected invites, do not call outside of SetTrackingItemValues, as it is not wrapped in a lock
		/// </summary>
		public static void IncrementRejectedInvites(UserTrackingItem track)
		{
			track.ChatInvitesRejected ++;
			StoreGeneralAgentLog(1601, track.LastAgentID);
			FireInviteRejectedEvent(track);
			track.ChatInvitationState = UserTrackingItem.ChatInviteState.Rejected;
			AddInviteHistory(track.LastAgentID, track.LastGroupID, track.LastDeptID, UserTrackingItem.ChatInviteState.Rejected, track);
		}

		/// <summary>
		/// Increments the ignored invites, do not call outside of SetTrackingItemValues, as it is not wrapped in a lock
		/// </summary>
		public static void IncrementIgnoredInvites(UserTrackingItem track)
		{
			track.ChatInvitesIgnored ++;
			StoreGeneralAgentLog(1602, track.LastAgentID);
			FireInviteIgnoredEvent(track);
			track.ChatInvitationState = UserTrackingItem.ChatInviteState.Ignored;
			AddInviteHistory(track.LastAgentID, track.LastGroupID, track.LastDeptID, UserTrackingItem.ChatInviteState.Ignored, track);
		}
		#endregion

		/// <summary>
		/// Increments the ignored invites, outside call, wrapped in a lock
		/// </summary>
		/// <param name="id"></param>
		public static void IncrementIgnoredInvites(string id)
		{
			UserTrackingItem track = GetTrackingItem(id);
			if (track == null || track.Key.Length <= 0)
			{
				return;
			}

			lock(track)
			{
				IncrementIgnoredInvites(track);
			}
		}

		/// <summary>
		/// logs when someone is online and being tracked
		/// </summary>
		public static void LogOnlineActivity(UserTrackingItem user)
		{
			lock(user)
			{
				FireOnlineActivityEvent(user);
			}
		}

		/// <summary>
		/// Logs that a visitor has been removed
		/// </summary>
		public static void LogVisitorRemoved(string id)
		{
			// retrieve the UserTrackingItem, check to see if it valid
			UserTrackingItem track = GetTrackingItem(id);
			if (track == null || track.Key.Length <= 0)
			{
				return;
			}

			lock(track)
			{
				StoreGeneralAgentLog(1603, track.LastAgentID);
				FireVisitorRemovedEvent(track);
			}
		}

		/// <summary>
		/// Logs that a visitor has been purged
		/// </summary>
		public static void LogVisitorPurged(string id)
		{
			// retrieve the UserTrackingItem, check to see if it valid
			UserTrackingItem track = GetTrackingItem(id);
			if (track == null || track.Key.Length <= 0)
			{
				return;
			}

			lock(track)
			{
				StoreGeneralAgentLog(1604, track.LastAgentID);
				FireVisitorPurgedEvent(track);
			}
		}

		/// <summary>
		/// Stores a new chat event in the database.
		/// </summary>
		public static void StoreChatLog(BridaNix.HelperClasses.Chat.ChatSession chatSession, int eventTypeID, int agentID)
		{
			try
			{
				BridaNix.Data.ChatEventLogEntity chatEventLogEntity = new BridaNix.Data.ChatEventLogEntity
																								{
																									EventDateUTC = DateTime.UtcNow,
																									EventTypeID = eventTypeID,
																									ChatID = chatSession.ChatID,
																									UserIDTakingAction = agentID,
																									InterfaceUsed = 4,
																									DepartmentID = chatSession.DepartmentID,
																									GroupID = chatSession.GroupID,
																									UserID = chatSession.UserID
																								};

				chatEventLogEntity.Save();
			}
			catch {}
		}

		/// <summary>
		/// stores a general agent log
		/// </summary>
		public static void StoreGeneralAgentLog(int eventTypeID, int userID)
		{
			try
			{
				// Only the first agent role is used, and the log takes the department and group of
				// that agent's first group membership. If there is no membership or an id is
				// negative, nothing is logged. Failures are swallowed so that logging never stops
				// tracking.
				List<BridaNix.Data.UserInRoleEntity> roles = BridaNix.Data.Caching.UserInRoleCache.GetByUserID(userID);

				foreach(BridaNix.Data.UserInRoleEntity role in roles)
				{
					if(role.RoleID == BridaNix.Data.RoleEntity.Role_Agent)
					{
						List<BridaNix.Data.UserInGroupEntity> agentGroups = BridaNix.Data.UserInGroupEntity.GetByUserID(role.UserID);

						if(agentGroups.Count <= 0)
						{
							break;
						}

						int iDeptID = agentGroups[0].DepartmentID;
						int iGroupID = agentGroups[0].GroupID;
						int iUserID = agentGroups[0].UserID;

						if(iDeptID <= -1 || iGroupID <= -1 || iUserID <= -1)
						{
							break;
						}

						BridaNix.Data.GeneralEventLogEntity genEvent = new BridaNix.Data.GeneralEventLogEntity
																				{
																					EventDateUTC = DateTime.UtcNow,
																					EventTypeID = eventTypeID,
																					UserIDTakingAction = userID,
																					InterfaceUsed = 4,
																					DepartmentID = iDeptID,
																					GroupID = iGroupID,
																					UserID = iUserID
																				};

						genEvent.Save();

						break;
					}
				}
			}
			catch {}
		}

		/// <summary>
		/// fires a forced chat event
		/// </summary>
		private static void FireForcedChatEvent(UserTrackingItem user)
		{
			List<EventArgument> eventArguments = new List<EventArgument>
			{
				new EventArgumentInt("agentid", user.LastAgentID),
				new EventArgumentInt("groupid", user.LastGroupID),
				new EventArgumentInt("departmentid", user.LastDeptID),
				new EventArgumentString("sentmessage", user.LastSentMessage)
			};

			AddStandardEventArguments(user, eventArguments);

			EventRoot.FireEvent(user.Key, EvreRaEventTypes.WhosOnChatForced, "", eventArguments);
		}

		/// <summary>
		/// fires an accepted chat event
		/// </summary>
		private static void FireAcceptedChatEvent(UserTrackingItem user)
		{
			List<EventArgument> eventArguments = new List<EventArgument>
			{
				new EventArgumentInt("agentid", user.LastAgentID),
				new EventArgumentInt("groupid", user.LastGroupID),
				new EventArgumentInt("departmentid", user.LastDeptID),
				new EventArgumentString("sentmessage", user.LastSentMessage),
				new EventArgumentString("customername", user.CustomerDisplayName)
			};

			string cEmail = "";
			// Only the first address found in the free-text email field is passed on. If none is
			// found, an empty string is passed.
			List<string> emails = EmailParser.GetEmailAddressesWithRegex(user.CustomerEmail);
			if(emails != null && emails.Count > 0)
			{
				cEmail = emails[0];
			}

			eventArguments.Add(new EventArgumentString("customeremail", cEmail));

			AddStandardEventArguments(user, eventArguments);

			EventRoot.FireEvent(user.Key, EvreRaEventTypes.WhosOnChatAccepted, "", eventArguments);
		}

		/// <summary>
		/// fires an invite chat event
		/// </summary>
		private static void FireInviteChatEvent(UserTrackingItem user)
		{
			List<EventArgument> eventArguments = new List<EventArgument>
			{
				new EventArgumentInt("agentid", user.LastAgentID),
				new EventArgumentInt("groupid", user.LastGroupID),
				new EventArgumentInt("departmentid", user.LastDeptID),
				new EventArgumentString("sentmessage", user.LastSentMessage)
			};

			AddStandardEventArguments(user, eventArguments);

			EventRoot.FireEvent(user.Key, EvreRaEventTypes.WhosOnInviteSent, "", eventArguments);
		}

		/// <summary>
		/// fires an invite rejected event
		/// </summary>
		private static void FireInviteRejectedEvent(UserTrackingItem user)
		{
			List<EventArgument> eventArguments = new List<EventArgument>
			{
				new EventArgumentInt("agentid", user.LastAgentID),
				new EventArgumentInt("groupid", user.LastGroupID),
				new EventArgumentInt("departmentid", user.LastDeptID),
				new EventArgumentString("sentmessage", user.LastSentMessage)
			};

			AddStandardEventArguments(user, eventArguments);

			EventRoot.FireEvent(user.Key, EvreRaEventTypes.WhosOnInviteRejected, "", eventArguments);
		}

		/// <summary>
		/// fires an ignored chat event
		/// </summary>
		private static void FireInviteIgnoredEvent(UserTrackingItem user)
		{
			List<EventArgument> eventArguments = new List<EventArgument>
			{
				new EventArgumentInt("agentid", user.LastAgentID),
				new EventArgumentInt("groupid", user.LastGroupID),
				new EventArgumentInt("departmentid", user.LastDeptID),
				new EventArgumentString("sentmessage", user.LastSentMessage)
			};

			AddStandardEventArguments(user, eventArguments);

			EventRoot.FireEvent(user.Key, EvreRaEventTypes.WhosOnInviteIgnored, "", eventArguments);
		}

		/// <summary>
		/// fires a visitor removed event
		/// </summary>
		private static void FireVisitorRemovedEvent(UserTrackingItem user)
		{
			List<EventArgument> eventArguments = new List<EventArgument>
			{
				new EventArgumentInt("agentid", user.LastAgentID),
				new EventArgumentInt("groupid", user.LastGroupID),
				new EventArgumentInt("departmentid", user.LastDeptID)
			};

			AddStandardEventArguments(user, eventArguments);

			EventRoot.FireEvent(user.Key, EvreRaEventTypes.WhosOnVisitorRemoved, "", eventArguments);
		}

		/// <summary>
		/// fires a visitor purged event
		/// </summary>
		private static void FireVisitorPurgedEvent(UserTrackingItem user)
		{
			List<EventArgument> eventArguments = new List<EventArgument>
			{
				new EventArgumentInt("agentid", user.LastAgentID),
				new EventArgumentInt("groupid", user.LastGroupID),
				new EventArgumentInt("departmentid", user.LastDeptID)
			};

			AddStandardEventArguments(user, eventArguments);

			EventRoot.FireEvent(user.Key, EvreRaEventTypes.WhosOnVisitorPurged, "", eventArguments);
		}

		/// <summary>
		/// fires an online activity event
		/// </summary>
		private static void FireOnlineActivityEvent(UserTrackingItem user)
		{
			List<EventArgument> eventArguments = new List<EventArgument>	{};

			AddStandardEventArguments(user, eventArguments);

			// Only this event passes the extra argument 1 to FireEvent.
			EventRoot.FireEvent(user.Key, EvreRaEventTypes.WhosOnOnline, "", eventArguments, 1);
		}

		/// <summary>
		/// adds standard event arguments to an event
		/// </summary>
		private static void AddStandardEventArguments(UserTrackingItem user, ICollection<EventArgument> args)
		{
			args.Add(new EventArgumentString("trackingstatus", user.LiveTrackingState.ToString()));
			// A null client address becomes an empty string here. Other code in this class calls
			// ClientIP.ToString() without checking for null.
			args.Add(new EventArgumentString("ipaddress", user.ClientIP == null ? "" : user.ClientIP.ToString()));
			args.Add(new EventArgumentString("visitorid", user.Key));
			args.Add(new EventArgumentString("hostname", user.ResolvedHostName));
			args.Add(new EventArgumentString("hostdomain", user.ResolvedHostRoot));
			args.Add(new EventArgumentDateTime("sessionstarted", user.FirstHitDateUTC));
			args.Add(new EventArgumentInt("hits", user.PageViews));
			args.Add(new EventArgumentInt("duration", GetTotalMinuteDifference(user.FirstHitDateUTC)));
			args.Add(new EventArgumentInt("idle", GetTotalMinuteDifference(user.LastHitDateUTC)));
			args.Add(new EventArgumentString("country", user.Country));
			args.Add(new EventArgumentString("region", user.Region));
			args.Add(new EventArgumentString("language", user.LanguageFull));
			args.Add(new EventArgumentString("browser", user.Browser));
			args.Add(new EventArgumentString("operatingsystem", user.OS));
			args.Add(new EventArgumentString("chatstatus", user.ChatInvitationState.ToString()));
			args.Add(new EventArgumentString("initialpage", user.InitialPage));
			args.Add(new EventArgumentString("initialvirtualpage", user.InitialVirtualPage));
			args.Add(new EventArgumentString("initialpagetitle", user.InitialPageTitle));
			args.Add(new EventArgumentString("initialreferrer", user.InitialReferrer));
			args.Add(new EventArgumentString("currentpage", user.CurrentPage));
			args.Add(new EventArgumentString("currentvirtualpage", user.CurrentVirtualPage));
			args.Add(new EventArgumentString("currentpagetitle", user.CurrentPageTitle));
			args.Add(new EventArgumentString("currentreferrer", user.CurrentReferrer));
			args.Add(new EventArgumentInt("chatinvitessent", user.ChatInvitesSent));
			args.Add(new EventArgumentInt("chatinvitesrejected", user.ChatInvitesRejected));
			args.Add(new EventArgumentInt("chatinvitesaccepted", user.ChatInvitesAccepted));
			args.Add(new EventArgumentInt("chatinvitesignored", user.ChatInvitesIgnored));
			args.Add(new EventArgumentInt("chatsforced", user.ChatInvitesForced));
			args.Add(new EventArgumentDateTime("invitationlastsent", user.InviteLastSentDateUTC));
			args.Add(new EventArgumentDateTime("lastchatdate", user.LastChatDateUTC));
			args.Add(new EventArgumentDateTime("firstchatdate", user.FirstChatDateUTC));
		}

		/// <summary>
		/// gets a html-style encoded anchor tag to the page url initialized
		/// </summary>
		public static string GetPageContent(string pageUrl, string pageTitle)
		{
			if (string.IsNullOrEmpty(pageUrl))
			{
				// Without a URL the title is shown as plain encoded text, with break points every
				// 15 characters.
				return TextHelper.InsertWBRs(System.Web.HttpUtility.HtmlEncode(pageTitle.ToStringOrNA()), 15);
			}
			string linkText = System.Web.HttpUtility.HtmlEncode(!string.IsNullOrEmpty(pageTitle) ? pageTitle : pageUrl);
			// Only absolute http or https URLs become links. Anything else is shown as text, so
			// other schemes never reach the href.
			if (!IsWebUrl(pageUrl))
			{
				return TextHelper.InsertWBRs(linkText, 15);
			}
			// The URL is attribute-encoded because it is placed inside quoted alt and href values.
			string encodedUrl = System.Web.HttpUtility.HtmlAttributeEncode(pageUrl);
			return "<a target=\"_blank\" alt=\"" + encodedUrl + "\" href=\"" + encodedUrl + "\">" + TextHelper.InsertWBRs(linkText, 15) + "</a>";
		}

		/// <summary>
		/// returns true if the url is an absolute http or https address
		/// </summary>
		private static bool IsWebUrl(string url)
		{
			Uri uri;
			return Uri.TryCreate(url, UriKind.Absolute, out uri)
				&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
		}

		/// <summary>
		/// session timeout period
		/// </summary>
		public static int SessionTimeout
		{
			get
			{
				// session call back tolerance in seconds
				return (BridaNix.MRS.HelperClasses.GlobalSettings.Settings.DB_WhosOnlineCallbackIntervalMS / 1000) * 3 + 2;
			}
		}

		/// <summary>
		/// removes expired, stopped and timed out items from the list
		/// </summary>
		public static void UpdateItems()
		{
			// Keys are collected first and removed in a second pass. Removing from Items while the
			// foreach enumerates it would throw and end the sweep.
			List<string> removeKeys = new List<string>();

			try
			{
				lock(typeof(UserTrackingItemList))
				{
					foreach(KeyValuePair<string , UserTrackingItem> kvp in Items)
					{
						UserTrackingItem user = kvp.Value;

						// Defaults are filled in on every sweep, so later event arguments and
						// views never see a MinValue hit date or zero page views or hits.
						CheckDefaults(user);

						// Permanently stopped visitors leave on the next sweep whatever their
						// dates say. This check comes first because CallbackStopped is also true
						// for them.
						if(user.CallbackStoppedPerm)
						{
							removeKeys.Add(kvp.Key);
						}
						else if(user.CallbackPending)
						{
							// A pending visitor with no restore date gets one now, so the pending
							// timeout starts from this sweep instead of at once against
							// DateTime.MinValue.
							if(user.RestoredDateUTC == DateTime.MinValue)
							{
								user.RestoredDateUTC = DateTime.UtcNow;
							}

							TimeSpan ts = (DateTime.UtcNow - user.RestoredDateUTC);
							double maxPendingTime = BridaNix.MRS.HelperClasses.GlobalSettings.Settings.DB_WhosOnlineEmptyPendingMS / 1000d;

							if(ts.TotalSeconds >= maxPendingTime)
							{
								removeKeys.Add(kvp.Key);
							}
						}
						else if(user.CallbackStopped)
						{
							// The same rule applies to stopped visitors. A missing removal date
							// starts the removed timeout now, so the entry does not vanish on the
							// first sweep.
							if(user.RemovedDateUTC == DateTime.MinValue)
							{
								user.RemovedDateUTC = DateTime.UtcNow;
							}

							TimeSpan ts = (DateTime.UtcNow - user.RemovedDateUTC);
							double maxRemovedTime = BridaNix.MRS.HelperClasses.GlobalSettings.Settings.DB_WhosOnlineEmptyRemovedMS / 1000d;

							if(ts.TotalSeconds >= maxRemovedTime)
							{
								removeKeys.Add(kvp.Key);
							}
						}
						else
						{
							// Active visitors expire on the last async check-in, not the last page
							// hit. With a 10000 ms callback interval the timeout is 10/1000*3+2 =
							// 32 seconds, so a visitor who misses three callbacks in a row is
							// dropped. A visitor whose first hit is still being recorded has no
							// check-in yet: its timeout starts now, as for the other states, so
							// the sweep does not drop it before it is ever listed.
							if(user.LastAsyncHitDateUTC == DateTime.MinValue)
							{
								user.LastAsyncHitDateUTC = DateTime.UtcNow;
							}

							TimeSpan ts = (DateTime.UtcNow - user.LastAsyncHitDateUTC);

							if(ts.TotalSeconds >= SessionTimeout)
							{
								// This test always holds in this branch, because the earlier
								// branches took every pending or stopped visitor.
								if(!user.CallbackStopped && !user.CallbackPending)
								{
									// An invite that is still shown as Sent when the session times
									// out counts as ignored before the visitor is dropped. This
									// keeps the ignored count and history in line with the sent
									// count.
									if(user.ChatInvitationState == UserTrackingItem.ChatInviteState.Sent)
									{
										IncrementIgnoredInvites(user);
									}
									removeKeys.Add(kvp.Key);
								}
							} 
						}
					}
				}
			}
			catch { }

			// remove any keys we need to remove
			try
			{
				// Removal takes the lock again separately. Keys collected before an exception in
				// the first pass are still removed.
				lock(typeof(UserTrackingItemList))
				{
					foreach(string key in removeKeys)
					{
						Items.Remove(key);
					}
				}
			}
			catch {}
		}

		/// <summary>
		/// records the online activity of all users
		/// </summary>
		public static void CheckOnlineActivity()
		{
			try
			{
				lock(typeof(UserTrackingItemList))
				{
					foreach(KeyValuePair<string, UserTrackingItem> kvp in Items)
					{
						LogOnlineActivity(kvp.Value);
					}
				}
			}
			catch{}
		}

		/// <summary>
		/// does a reverse dns lookup on all our tracking items
		/// </summary>
		public static void LookupDNS()
		{
			// The queue count is read outside the lock. Another thread can empty the queue between
			// the check and the dequeue, so Dequeue can throw there.
			while(LookupQueue.Count > 0)
			{
				const int RANGE = 3;

				UserTrackingItem user;
				lock(typeof(UserTrackingItemList))
				{
					user = LookupQueue.Dequeue();
				}
				
                try
                {
                    // Any lookup failure leaves the host name and host root unchanged, and the
                    // item is not queued again.
                    System.Net.IPHostEntry hostEntry = System.Net.Dns.Resolve(user.ClientIP.ToString());
                    user.ResolvedHostName = hostEntry.HostName;

                    user.ResolvedHostRoot = hostEntry.HostName;
                    // When the lookup only echoes the address, the root stays equal to the
                    // address. Otherwise the first label is dropped and at most the last 3 labels
                    // are kept. For example, a.b.c.d.e becomes c.d.e, and host.example.com becomes
                    // example.com.
                    if (user.ResolvedHostName != user.ClientIP.ToString())
                    {
                        int pos = user.ResolvedHostRoot.IndexOf('.');
                        int posEnd = user.ResolvedHostRoot.LastIndexOf('.');
                        // A name with a single dot, such as example.com, keeps both labels,
                        // because pos equals posEnd.
                        if (pos + 1 < user.ResolvedHostRoot.Length && pos != posEnd)
                        {
                            user.ResolvedHostRoot = user.ResolvedHostRoot.Substring(pos + 1);
                        }

                        string[] parts = user.ResolvedHostRoot.Split('.');
                        if (parts.Length > RANGE)
                        {
                            user.ResolvedHostRoot = String.Join(".", parts, parts.Length - RANGE, RANGE);
                        }
                    }
                }
                catch
                {
                }
			}
		}
	}
}
