/*
 * Maps each visitor-filter column to the kind of value it holds and to a label taken from
 * GlobalStrings, and maps each comparison operator to a label the same way. All three lookups are
 * static switches with no shared state and no required call order. Each switch starts from a
 * fallback (String for the value kind, an empty string for labels) and returns it for any value it
 * does not list, such as an integer cast to the enum that is out of range.
 */
using System;

namespace BridaNix.Data.WhosOn
{
	public class WhosOnFilterTypes
	{
		/// <summary>
		/// No explicit values are given, so members number from TrackingStatus = 0 to
		/// LastDepartmentToChat = 33 in declaration order. Inserting or reordering members shifts
		/// these integers for anything that stores or compares them as numbers.
		/// </summary>
		public enum ConditionColumns
		{
			TrackingStatus,
			ClientIP,
			StartedAt,
			HostName,
			HostDomain,
			Hits,
			Duration,
			Idle,
			City,
			Region,
			Country,
			LanguageLocale,
			Browser,
			OperatingSystem,
			ChatStatus,
			InitialPage,
			InitialVirtualPage,
			InitialPageTitle,
			InitialReferrer,
			CurrentPage,
			CurrentVirtualPage,
			CurrentPageTitle,
			CurrentReferrer,
			ChatInvitesSent,
			ChatInvitesRejected,
			ChatInvitesAccepted,
			ChatInvitesIgnored,
			ChatsForced,
			InvitationLastSentDate,
			LastChatDate,
			FirstChatDate,
			LastAgentToChat,
			LastGroupToChat,
			LastDepartmentToChat,
		}

		/// <summary>
		/// Value kinds a column can hold. In GetType, Hits and the five chat-invite counters are
		/// Number, Duration and Idle are TimeSpan, and StartedAt plus the three chat/invite dates
		/// are DateTime.
		/// </summary>
		public enum DataType
		{
			String,
			Number,
			DateTime,
			TimeSpan
		}

		/// <summary>
		/// Numbered GreaterThan = 0 through EndsWith = 6 by declaration order. Nothing in this
		/// class limits which operators may be paired with which DataType.
		/// </summary>
		public enum OperatorType
		{
			GreaterThan,
			LessThan,
			Equals,
			DoesntEqual,
			Contains,
			StartsWith,
			EndsWith,
		}

		/// <summary>
		/// Takes a column argument, so it is a separate overload from the parameterless
		/// object.GetType() and is called as WhosOnFilterTypes.GetType(column).
		/// </summary>
		public static DataType GetType(ConditionColumns column)
		{
			// String is the fallback for any unmatched value, for example (ConditionColumns)34
			// returns String. A column added to the enum but not to the switch below also becomes
			// String without any error.
			DataType retVal = DataType.String;
			switch (column)
			{
				// The String cases repeat the fallback, so the switch reads as a complete table
				// with every one of the 34 columns listed.
				case ConditionColumns.TrackingStatus: retVal = DataType.String; break;
				case ConditionColumns.ClientIP: retVal = DataType.String; break;
				case ConditionColumns.StartedAt: retVal = DataType.DateTime; break;
				case ConditionColumns.HostName: retVal = DataType.String; break;
				case ConditionColumns.HostDomain: retVal = DataType.String; break;
				case ConditionColumns.Hits: retVal = DataType.Number; break;
				case ConditionColumns.Duration: retVal = DataType.TimeSpan; break;
				case ConditionColumns.Idle: retVal = DataType.TimeSpan; break;
				case ConditionColumns.City: retVal = DataType.String; break;
				case ConditionColumns.Region: retVal = DataType.String; break;
				case ConditionColumns.Country: retVal = DataType.String; break;
				case ConditionColumns.LanguageLocale: retVal = DataType.String; break;
				case ConditionColumns.Browser: retVal = DataType.String; break;
				case ConditionColumns.OperatingSystem: retVal = DataType.String; break;
				case ConditionColumns.ChatStatus: retVal = DataType.String; break;
				case ConditionColumns.InitialPage: retVal = DataType.String; break;
				case ConditionColumns.InitialVirtualPage: retVal = DataType.String; break;
				case ConditionColumns.InitialPageTitle: retVal = DataType.String; break;
				case ConditionColumns.InitialReferrer: retVal = DataType.String; break;
				case ConditionColumns.CurrentPage: retVal = DataType.String; break;
				case ConditionColumns.CurrentVirtualPage: retVal = DataType.String; break;
				case ConditionColumns.CurrentPageTitle: retVal = DataType.String; break;
				case ConditionColumns.CurrentReferrer: retVal = DataType.String; break;
				case ConditionColumns.ChatInvitesSent: retVal = DataType.Number; break;
				case ConditionColumns.ChatInvitesRejected: retVal = DataType.Number; break;
				case ConditionColumns.ChatInvitesAccepted: retVal = DataType.Number; break;
				case ConditionColumns.ChatInvitesIgnored: retVal = DataType.Number; break;
				case ConditionColumns.ChatsForced: retVal = DataType.Number; break;
				case ConditionColumns.InvitationLastSentDate: retVal = DataType.DateTime; break;
				case ConditionColumns.LastChatDate: retVal = DataType.DateTime; break;
				case ConditionColumns.FirstChatDate: retVal = DataType.DateTime; break;
				case ConditionColumns.LastAgentToChat: retVal = DataType.String; break;
				case ConditionColumns.LastGroupToChat: retVal = DataType.String; break;
				case ConditionColumns.LastDepartmentToChat: retVal = DataType.String; break;
			}
			return retVal;
		}

		/// <summary>
		/// Returns the label for a column, or string.Empty when the value has no case. Callers
		/// cannot tell an unmapped column from a label that is itself empty.
		/// </summary>
		public static string GetDisplayName(ConditionColumns column)
		{
			string retVal = string.Empty;
			switch (column)
			{
				case ConditionColumns.TrackingStatus: retVal = GlobalStrings.TrackingStatus; break;
				case ConditionColumns.ClientIP: retVal = GlobalStrings.IPAddress; break;
				case ConditionColumns.StartedAt: retVal = GlobalStrings.StartedAt; break;
				case ConditionColumns.HostName: retVal = GlobalStrings.HostName; break;
				// Several label properties differ from the enum name: HostDomain uses
				// HostRootName, LanguageLocale uses LanguageWithRegion, and ChatsForced uses
				// ChatInvitesForced. A search by column name will not find these labels.
				case ConditionColumns.HostDomain: retVal = GlobalStrings.HostRootName; break;
				case ConditionColumns.Hits: retVal = GlobalStrings.Hits; break;
				case ConditionColumns.Duration: retVal = GlobalStrings.Duration; break;
				case ConditionColumns.Idle: retVal = GlobalStrings.Idle; break;
				case ConditionColumns.City: retVal = GlobalStrings.City; break;
				case ConditionColumns.Region: retVal = GlobalStrings.Region; break;
				case ConditionColumns.Country: retVal = GlobalStrings.Country; break;
				case ConditionColumns.LanguageLocale: retVal = GlobalStrings.LanguageWithRegion; break;
				case ConditionColumns.Browser: retVal = GlobalStrings.Browser; break;
				case ConditionColumns.OperatingSystem: retVal = GlobalStrings.OperatingSystem; break;
				case ConditionColumns.ChatStatus: retVal = GlobalStrings.ChatStatus; break;
				case ConditionColumns.InitialPage: retVal = GlobalStrings.InitialPage; break;
				case ConditionColumns.InitialVirtualPage: retVal = GlobalStrings.InitialVirtualPage; break;
				case ConditionColumns.InitialPageTitle: retVal = GlobalStrings.InitialPageTitle; break;
				case ConditionColumns.InitialReferrer: retVal = GlobalStrings.InitialReferrer; break;
				case ConditionColumns.CurrentPage: retVal = GlobalStrings.CurrentPage; break;
				case ConditionColumns.CurrentVirtualPage: retVal = GlobalStrings.CurrentVirtualPage; break;
				case ConditionColumns.CurrentPageTitle: retVal = GlobalStrings.CurrentPageTitle; break;
				case ConditionColumns.CurrentReferrer: retVal = GlobalStrings.CurrentReferrer; break;
				case ConditionColumns.ChatInvitesSent: retVal = GlobalStrings.ChatInvitesSent; break;
				case ConditionColumns.ChatInvitesRejected: retVal = GlobalStrings.ChatInvitesRejected; break;
				case ConditionColumns.ChatInvitesAccepted: retVal = GlobalStrings.ChatInvitesAccepted; break;
				case ConditionColumns.ChatInvitesIgnored: retVal = GlobalStrings.ChatInvitesIgnored; break;
				case ConditionColumns.ChatsForced: retVal = GlobalStrings.ChatInvitesForced; break;
				case ConditionColumns.InvitationLastSentDate: retVal = GlobalStrings.InviteLastSentDate; break;
				case ConditionColumns.LastChatDate: retVal = GlobalStrings.LastChatDate; break;
				case ConditionColumns.FirstChatDate: retVal = GlobalStrings.FirstChatDate; break;
				// The last three columns use properties without the "To" in their names
				// (LastAgentChat, LastGroupChat, LastDepartmentChat).
				case ConditionColumns.LastAgentToChat: retVal = GlobalStrings.LastAgentChat; break;
				case ConditionColumns.LastGroupToChat: retVal = GlobalStrings.LastGroupChat; break;
				case ConditionColumns.LastDepartmentToChat: retVal = GlobalStrings.LastDepartmentChat; break;
			}
			return retVal;
		}
		/// <summary>
		/// Returns the label for an operator, or string.Empty for a value with no case. The cases
		/// are in alphabetical order rather than enum order, which has no effect on a switch.
		/// </summary>
		public static string GetOperatorDisplayName(OperatorType op)
		{
			string retVal = string.Empty;
			switch (op)
			{
				// All seven operators are listed, so only a value cast from outside 0 to 6 reaches
				// the empty-string result.
				case OperatorType.Contains: retVal = GlobalStrings.Contains; break;
				case OperatorType.DoesntEqual: retVal = GlobalStrings.DoesntEqual; break;
				case OperatorType.EndsWith: retVal = GlobalStrings.EndsWith; break;
				case OperatorType.Equals: retVal = GlobalStrings.Equals; break;
				case OperatorType.GreaterThan: retVal = GlobalStrings.GreaterThan; break;
				case OperatorType.LessThan: retVal = GlobalStrings.LessThan; break;
				case OperatorType.StartsWith: retVal = GlobalStrings.StartsWith; break;
			}
			return retVal;
		}
	}
}
