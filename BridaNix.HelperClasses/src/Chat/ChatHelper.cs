#region

using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using EvbeDex.Common;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.HelperClasses;
using BridaNix.MRS.HelperClasses;

#endregion

namespace BridaNix.HelperClasses.Chat
{
	/// <summary>
	/// Provides helper methods for chat functions.
	/// </summary>
	public class ChatHelper
	{
		/// <summary>
		/// Queries the database for each chat id provided returning the ones that match. Parameter is assumed to be encoded chat numbers.
		/// </summary>
		/// <param name="chatNumber"></param>
		/// <returns></returns>
		public static List<ChatEntity> SearchByChatNumber(string chatNumber)
		{
			return ChatEntity.SearchByNumber(chatNumber);
		}

		/// <summary>
		/// Transfers a chat from one agent/group to another agent/group. Name is a little misleading, this can be used to also move
		/// a chat from a group to another group, or from being assigned to an agent to not being assigned to an agent.
		/// </summary>
		public static bool TransferChat(string chatNumber, int userDoingTransfer, int targetDepartmentID, int targetGroupID, int targetUserID, string transferNote, InterfaceUsedTypes interfaceType)
		{
			// If targetUserID is 0, the best agent for the target group is tried first. Without a
			// live session, the first cached user of that group is the fallback. If a live session
			// exists and no best agent is found, the transfer returns false.
			int idChat;
			int originalGroupID;
			int originalUserID;

			// The live session is looked up before the target is chosen because its presence
			// decides both the fallback and which record gets updated.
			var liveSession = ChatManager.GetChatSession(chatNumber);

			UserEntity targetUser = null;
			// If this is for agents and we don't have a valid target user passed in, assign one
			if (targetUserID == 0)
			{
				targetUser = ChatAssignments.GetBestAgent(targetGroupID);
				if (targetUser != null)
					targetUserID = targetUser.UserID;
				else if (liveSession == null)
				{
					// The first user in the cached group list takes the chat, so that list's order
					// decides who it is.
					GroupEntity group = GroupCache.Get(targetGroupID);
					if (group != null)
					{
						var users = UserCache.GetByGroup(group.GroupID);
						if (users.Count > 0)
						{
							targetUserID = users[0].UserID;
							targetUser = UserEntity.Get(targetUserID);
						}
					}
				}

				if (targetUserID == 0)
					return false;
			}
			else
			{
				// The given ID is used as passed; only the user's existence is checked below.
				targetUser = UserEntity.Get(targetUserID);
			}

			//If we didn't get a user, silently return
			if (targetUser == null)
				return false;

			// The original user and group are read before the update so the log can record old
			// against new.
			if (liveSession != null)
			{
				idChat = liveSession.ChatID;
				originalGroupID = liveSession.OriginalGroupID;
				originalUserID = liveSession.UserID;
				// Update the live chat
				liveSession.TransferToAgent(targetUserID, targetGroupID, targetDepartmentID);
			}
			else
			{
				ChatEntity chatEntity = ChatEntity.GetFromNumber(chatNumber);
				idChat = chatEntity.ChatID;
				originalGroupID = chatEntity.GroupID;
				originalUserID = chatEntity.UserID;
				// Update the chat
				chatEntity.UserID = targetUserID;
				chatEntity.GroupID = targetGroupID;
				chatEntity.DepartmentID = targetDepartmentID;
				// This is saved under the management user and AgentWebInterface whatever
				// interfaceType was passed; interfaceType only reaches the transfer log.
				chatEntity.Save(UserHelper.ManagementUser.UserID, InterfaceUsedTypes.AgentWebInterface);
			}

			// If a note was entered, add it
			if (transferNote.Length > 0)
			{

				// Only a non-empty note is stored. The Length check above means transferNote must
				// not be null, and an empty string means no note.
				ChatCommentEntity comment = new ChatCommentEntity
				{
					UserID = userDoingTransfer,
					CommentText = transferNote,
					CommentTypeID = (int)CommentTypeEntity.CommentTypes.TransferNote,
					DateEnteredUTC = DateTime.UtcNow,
					IsIndexed = false,
					ChatID = idChat
				};

				comment.Save();
			}

			// The system line is restricted to agents, so the HTML formatter drops it for clients.
			// It shows the target as "DisplayName (UserName)".
			ChatMessageEntity chatMessageEntity = new ChatMessageEntity
			                                      {
				                                      ChatID = idChat,
				                                      ChatSenderType = (int)ChatMessageEntity.ChatSenderTypes.FromSystem,
				                                      DateSubmittedUTC = DateTime.UtcNow,
				                                      IsHTML = false,
				                                      TextSubmitted = string.Format(GlobalStrings.AgentChatTransferMessage, targetUser.DisplayName + " (" + targetUser.UserName + ")"),
				                                      UserID = 1,
				                                      ViewRestriction = ChatViewRestriction.Agent
			                                      };

			chatMessageEntity.Save();

			// Log the transfer
			LogTransfer(idChat, originalUserID, targetUserID, originalGroupID, targetGroupID, interfaceType);

			// Failures while logging are swallowed, so true does not mean the event log was
			// written.
			return true;
		}

		/// <summary>
		/// Takes ownership of a chat 
		/// </summary>
		/// <param name="chatNumber"></param>
		/// <param name="userID"></param>
		/// <param name="interfaceType"></param>
		public static void TakeOwnership(string chatNumber, int userID, InterfaceUsedTypes interfaceType)
		{
			// Only the agent changes; the group and department stay the same. If there is no live
			// session and no stored chat for the number, nothing happens.
			var liveSession = ChatManager.GetChatSession(chatNumber);
			int idChat;
			int originalUserID;

			if (liveSession != null)
			{
				idChat = liveSession.ChatID;
				originalUserID = liveSession.UserID;
				liveSession.TransferToAgent(userID, liveSession.GroupID, liveSession.DepartmentID);
			}
			else
			{
				ChatEntity chatEntity = ChatEntity.GetFromNumber(chatNumber);
				if (chatEntity == null)
					return;

				idChat = chatEntity.ChatID;
				originalUserID = chatEntity.UserID;
				chatEntity.UserID = userID;
				chatEntity.Save(UserHelper.ManagementUser.UserID, InterfaceUsedTypes.AgentWebInterface);
			}

			LogTransfer(idChat, originalUserID, userID, interfaceType);
		}

		/// <summary>
		/// The group is unchanged, so the stored chat's current group is logged as both old and
		/// new.
		/// </summary>
		private static void LogTransfer(int chatID, int originalUserID, int newUserID, InterfaceUsedTypes interfaceType)
		{
			ChatEntity chat = ChatEntity.Get(chatID);
			LogTransfer(chatID, originalUserID, newUserID, chat.GroupID, chat.GroupID, interfaceType);
		}

		/// <summary>
		/// Any exception is swallowed so a failed log never fails a transfer that has already been
		/// saved. A group missing from the cache is logged as internal-unassigned.
		/// </summary>
		private static void LogTransfer(int chatId, int originalUserID, int newUserID, int originalGroupId, int newGroupId, InterfaceUsedTypes interfaceType)
		{
			try
			{
				GroupEntity oldGroup = GroupCache.Get(originalGroupId);
				GroupEntity group = GroupCache.Get(newGroupId);
				ChatEntity chat = ChatEntity.Get(chatId);

				ChatEventLogEntity chatEventLogEntity = new ChatEventLogEntity
				{
					EventTypeID = (int)EventTypeEntity.EventTypes.Chat_Transfer,
					EventDateUTC = DateTime.UtcNow,
					ChatID = chat.ChatID,
					UserIDTakingAction = UserHelper.ManagementUser.UserID,
					InterfaceUsed = (int)interfaceType,
					UserID = newUserID,
					OldUserID = originalUserID,
					DepartmentID = (group != null ? group.DepartmentID : DepartmentEntity.Department_InternalUnassigned),
					GroupID = (group != null ? group.GroupID : GroupEntity.Group_InternalUnassigned),
					OldDepartmentID = (oldGroup != null ? oldGroup.DepartmentID : DepartmentEntity.Department_InternalUnassigned),
					OldGroupID = (oldGroup != null ? oldGroup.GroupID : GroupEntity.Group_InternalUnassigned)
				};

				chatEventLogEntity.Save();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Gets all chat entries for the specified chat.
		/// </summary>
		/// <param name="chatNumber"></param>
		/// <returns></returns>
		public static List<ChatEntry> GetAllChatEntriesForChat(string chatNumber)
		{
			// An unknown chat number gives an empty list, not null.
			ChatEntity chat = ChatEntity.GetFromNumber(chatNumber);
			if (chat != null)
				return GetAllChatEntriesForChat(chat.ChatID);

			return new List<ChatEntry>();
		}

		private static List<ChatEntry> GetAllChatEntriesForChat(int idChat)
		{
			List<ChatMessageEntity> chatMessageEntities = ChatMessageEntity.GetAllByChat(idChat);
			List<ChatEntry> chatEntries = new List<ChatEntry>();
			// The chat is loaded once and shared by every entry.
			var chat = ChatEntity.Get(idChat);

			foreach (ChatMessageEntity chatMessageEntity in chatMessageEntities)
			{
				chatEntries.Add(new ChatEntry(chat, chatMessageEntity));
			}

			return chatEntries;
		}

		/// <summary>
		/// This matches hex groups of 3, 8 and 4 digits joined by hyphens, in any case, for example
		/// "1aF-0123abcd-9e9e". There are no boundaries, so a match can sit inside a longer hex
		/// run.
		/// </summary>
		public static Regex rxTicketNumber = new Regex(@"(?<ticketnumber>[\da-fA-F]{3}-[\da-fA-F]{8}-[\da-fA-F]{4})", RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.IgnoreCase);
		/// <summary>
		/// Text between matches is copied unchanged. A number that resolves to a ticket becomes a
		/// popup link; one that does not is copied as is. Nothing here is HTML-encoded.
		/// </summary>
		public static string ReplaceTicketNumbers(string s)
		{
			StringBuilder sb = new StringBuilder();
			int index = 0;

			var matches = rxTicketNumber.Matches(s, index);
			foreach(Match match in matches)
			{
				if(match.Length == 0)
					continue;

				if(match.Index != index)
					sb.Append(s.Substring(index, match.Index - index));

				string ticketNumber = match.Value;
				var ticket = TicketEntity.GetByTicketNumber(ticketNumber);
				if(ticket != null)
				{
					string linkUrl = WebPath.VirtualAppPath + string.Format("Tickets/frmTicket.aspx?ticketid={0}&showreply=true&pagesrc=&popup=true", ticket.TicketID);
					sb.Append(string.Format(@"<a onclick=""GenericPopup('{1}', 'replyTicket{2}', 'width=850,height=500,resizable=yes'); return false;"" href=""{1}"">{0}</a>", ticketNumber, linkUrl, ticket.TicketID));
				}
				else
				{
					sb.Append(ticketNumber);
				}

				// Moving index past the match lets the tail be appended after the loop. With no
				// matches the string comes back unchanged.
				index = match.Index + match.Length;
			}

			// This is empty when the string ends with a match.
			sb.Append(s.Substring(index));
			return sb.ToString();
		}

		/// <summary>
		/// Returns a nicely formatted version of a chat to be displayed.
		/// </summary>
		/// <param name="chatID"></param>
		/// <param name="chatRequester">Information about who is requesting this chat, to ensure private info isn't shown to the client.</param>
		/// <returns></returns>
		public static ChatHtmlResults GetHtmlFormattedChatText(int chatID, ChatEntry[] chatEntries, ChatEntryRequester chatRequester)
		{
			// Three buffers are built. Main holds lines not restricted to agents, CoChat holds
			// agent-only lines, and All holds both, with agent-only agent lines marked by the
			// co-chat indicator.
			ChatHtmlResults chatResults = new ChatHtmlResults();
			UserEntity agentEntity = null;
			string customerDisplayName = "";

			var chatEntity = ChatEntity.Get(chatID);
			if (chatEntity != null)
			{
				// The customer name is the stored display name, then the customer user's display
				// name, then the sender of the first entry that has one.
				customerDisplayName = chatEntity.CustomerDisplayName.Trim();
				if (string.IsNullOrEmpty(customerDisplayName) && chatEntity.CustomerUserID != 0)
				{
					var userEntity = UserCache.GetByUserID(chatEntity.CustomerUserID);
					if (userEntity != null)
						customerDisplayName = userEntity.DisplayName;
				}
			}

			bool isAdmin = chatRequester.requesterType == ChatEntryUserType.Agent;
			foreach (ChatEntry chatEntry in chatEntries)
			{
				if (String.IsNullOrEmpty(customerDisplayName))
					customerDisplayName = chatEntry.sender;

				// Skip this entry if it is admin only
				if (chatEntry.viewRestriction == ChatViewRestriction.Agent && chatRequester.requesterType != ChatEntryUserType.Agent)
					continue;

				// Skip entries only viewable by the client if the requester isn't the client
				if (chatEntry.viewRestriction == ChatViewRestriction.Customer && chatRequester.requesterType != ChatEntryUserType.Client)
					continue;

				// Get text before replacements to determine if the message starts with @
				string text = chatEntry.text ?? "";
				// A system entry (no user, no sender) starting with "@" is treated as a resource
				// key. Customer text is HTML-encoded. Agent text and other system text are
				// inserted as they are.
				if (text.StartsWith("@") && chatEntry.UserID == 0 && chatEntry.sender.Length == 0)
					text = ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(text);
				else if (chatEntry.UserID == 0 && chatEntry.sender.Length > 0)
					text = HttpUtility.HtmlEncode(text);
				// Ticket links are added after encoding so the anchor markup survives. Only agents
				// get them.
				if(isAdmin)
					text = ReplaceTicketNumbers(text);

				string dateEntered = "";

                // Only agents see a timestamp, converted to the current user's time zone and shown
                // with the culture's long time pattern.
                if (isAdmin)
					dateEntered = string.Format(" <span class='chatTime'>{0:T}</span> - ", UserHelper.CurrentUser.TimeZone.ConvertFromUtc(chatEntry.DateMessageUTC));

				// If there's a user ID that means that it is a user sending the message
				if (chatEntry.UserID != 0)
				{
					// The last agent looked up is reused, so consecutive lines from one agent need
					// one cache lookup.
					if (agentEntity == null || agentEntity.UserID != chatEntry.UserID)
						agentEntity = UserCache.GetByUserID(chatEntry.UserID);

					const string template = "<div class='chatLineAgent'>{2}<span class='chatLineName'>{0}</span>{3}: {1}</div>\r\n";
					string agentDisplayName = agentEntity != null ? HttpUtility.HtmlEncode(agentEntity.DisplayNameForChat) : string.Empty;
					if (chatEntry.viewRestriction == ChatViewRestriction.Agent)
					{
						chatResults.CoChatHtml.AppendFormat(template, agentDisplayName, text, dateEntered, string.Empty);
						chatResults.AllChatHtml.AppendFormat(template, agentDisplayName, text, dateEntered, " <span class='chatLineCoChat'>" + GlobalStrings.CoChatIndicator + "</span>");
					}
					else
					{
						chatResults.MainChatHtml.AppendFormat(template, agentDisplayName, text, dateEntered, string.Empty);
						chatResults.AllChatHtml.AppendFormat(template, agentDisplayName, text, dateEntered, string.Empty);
					}
				}
				// If there is a sender set, its the customer
				else if (chatEntry.sender.Length > 0)
				{
					chatResults.MainChatHtml.AppendFormat("<div class='chatLineUser'>{2}<span class='chatLineName'>{0}</span>: {1}</div>\r\n", HttpUtility.HtmlEncode(customerDisplayName), text, dateEntered);
					chatResults.AllChatHtml.AppendFormat("<div class='chatLineUser'>{2}<span class='chatLineName'>{0}</span>: {1}</div>\r\n", HttpUtility.HtmlEncode(customerDisplayName), text, dateEntered);
				}
				// Otherwise its a 'system' message
				else
				{
					chatResults.MainChatHtml.AppendFormat("<div class='chatLineSystem'>{1}{0}</div>\r\n", text, dateEntered);
					chatResults.AllChatHtml.AppendFormat("<div class='chatLineSystem'>{1}{0}</div>\r\n", text, dateEntered);
				}
			}

			return chatResults;
		}

		/// <summary>
		/// Returns a nicely formatted version of a chat to be displayed.
		/// </summary>
		/// <param name="idChat"></param>
		/// <param name="chatRequester">Information about who is requesting this chat, to ensure private info isn't shown to the client.</param>
		/// <returns></returns>
		public static ChatHtmlResults GetHtmlFormattedChatText(int idChat, ChatEntryRequester chatRequester)
		{
			// Load all chat entries from the database.
			List<ChatEntry> chatEntries = GetAllChatEntriesForChat(idChat);
			return GetHtmlFormattedChatText(idChat, chatEntries.ToArray(), chatRequester);
		}

		/// <summary>
		/// Returns a nicely formatted version of a chat to be displayed.
		/// </summary>
		/// <param name="chatNumber"></param>
		/// <param name="chatRequester">Information about who is requesting this chat, to ensure private info isn't shown to the client.</param>
		/// <returns></returns>
		public static ChatHtmlResults GetHtmlFormattedChatText(string chatNumber, ChatEntryRequester chatRequester)
		{
			// Requester types other than Agent and Client map to Automatic.
			ChatParticpantType chatType = ChatParticpantType.Automatic;
			if (chatRequester.requesterType == ChatEntryUserType.Agent)
				chatType = ChatParticpantType.Agent;
			else if (chatRequester.requesterType == ChatEntryUserType.Client)
				chatType = ChatParticpantType.Client;

			// Load all chat entries from the database.
			ChatEntity chatEntity = ChatEntity.GetFromNumber(chatNumber);
			// Live session entries are preferred. Stored messages are used only when the live
			// lookup returns none. chatEntity must exist because its ChatID is read below.
			ChatEntry[] chatEntries = ChatManager.GetChatEntries(chatNumber, chatType);
			if (chatEntries.Length == 0)
				chatEntries = GetAllChatEntriesForChat(chatNumber).ToArray();

			return GetHtmlFormattedChatText(chatEntity.ChatID, chatEntries, chatRequester);
		}

		public static int GetCustomFieldConflictCount(int chatId, int ticketId)
		{
			CustomDataFieldInChatEntity[] chatFields;
			CustomDataFieldInTicketEntity[] ticketFields;
			GetCustomFieldConflicts(chatId, ticketId, out chatFields, out ticketFields);
			// The chat and ticket conflict arrays are always the same length, pair by pair.
			return chatFields.Length;
		}

		/// <summary>
		/// For each ticket field, only the first chat field with the same CustomFieldID is
		/// compared, trimmed and case-insensitive. " Red" against "red" is equal; "red" against
		/// "blue" adds a pair at the same index in both arrays. A field present on one side only is
		/// no conflict.
		/// </summary>
		public static void GetCustomFieldConflicts(int chatId, int ticketId, out CustomDataFieldInChatEntity[] chatConflicts, out CustomDataFieldInTicketEntity[] ticketConflicts)
		{
			var ticketFields = CustomDataFieldInTicketEntity.GetByTicketID(ticketId);
			var chatFields = CustomDataFieldInChatEntity.GetByChatID(chatId);

			List<CustomDataFieldInTicketEntity> ticketFieldCandidates = new List<CustomDataFieldInTicketEntity>();
			List<CustomDataFieldInChatEntity> chatFieldCandidates = new List<CustomDataFieldInChatEntity>();

			foreach (CustomDataFieldInTicketEntity ticketField in ticketFields)
			{
				foreach (CustomDataFieldInChatEntity chatField in chatFields)
				{
					if (ticketField.CustomFieldID != chatField.CustomFieldID)
						continue; // Not the same custom field

					if (ticketField.DataContent.Trim().ToLowerInvariant() == chatField.DataContent.Trim().ToLowerInvariant())
						break; // Same value

					// If we made it this far, we have found a match and there is a value conflict
					chatFieldCandidates.Add(chatField);
					ticketFieldCandidates.Add(ticketField);
					break;
				}
			}

			ticketConflicts = ticketFieldCandidates.ToArray();
			chatConflicts = chatFieldCandidates.ToArray();
		}
	}
}
