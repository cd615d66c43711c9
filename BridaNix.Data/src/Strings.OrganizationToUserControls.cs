/*
 * Exposes localized user-interface text as static read-only properties, grouped into nested static
 * classes that follow the screens and controls that show them. Each getter passes one fixed key
 * string to ResourceManager.GetGlobalResourceString and returns that call's result unchanged. None
 * of these classes declares a field, so no value is stored here and every read repeats the lookup.
 * Keys follow the nesting: the dotted path of classes below Strings, then an underscore, then a
 * suffix that usually equals the property name but sometimes differs in case. Several classes are
 * declared partial, so their members may be split across more than one declaration of the same
 * class.
 */
namespace BridaNix.Data
{
	using EvbeDex.Common;

	public static partial class Strings
	{
		public static partial class Settings
		{
			public static partial class Organization
			{
				public static partial class frmUserInGroup
				{
					/// <summary>
					/// The key is built from the class path below Strings,
					/// Settings.Organization.frmUserInGroup, joined to the property name by an
					/// underscore, giving Settings.Organization.frmUserInGroup_WeightText_0. The
					/// digit in the property name is copied into the key unchanged, and the key
					/// literal is the only thing that decides which resource entry is read.
					/// </summary>
					public static string WeightText_0
					{
						// The getter only forwards the literal key. Renaming the property does not
						// touch this string, so a rename and a key change are two separate edits
						// that must be kept in step with the resource entries.
						get { return ResourceManager.GetGlobalResourceString("Settings.Organization.frmUserInGroup_WeightText_0"); }
					}
					public static string WeightText_1
					{
						get { return ResourceManager.GetGlobalResourceString("Settings.Organization.frmUserInGroup_WeightText_1"); }
					}
					/// <summary>
					/// The suffixes are declared in the order 0, 1, 10, 5, which is string sort
					/// order rather than numeric order. Each property looks up its own key, so
					/// moving these declarations around has no effect at run time.
					/// </summary>
					public static string WeightText_10
					{
						get { return ResourceManager.GetGlobalResourceString("Settings.Organization.frmUserInGroup_WeightText_10"); }
					}
					public static string WeightText_5
					{
						get { return ResourceManager.GetGlobalResourceString("Settings.Organization.frmUserInGroup_WeightText_5"); }
					}
					/// <summary>
					/// This key has no numeric suffix, unlike the WeightText_ members above. It
					/// shares the same class prefix, Settings.Organization.frmUserInGroup, so it
					/// resolves to Settings.Organization.frmUserInGroup_WorkloadWeight.
					/// </summary>
					public static string WorkloadWeight
					{
						get { return ResourceManager.GetGlobalResourceString("Settings.Organization.frmUserInGroup_WorkloadWeight"); }
					}
				}
				/// <summary>
				/// Declared without partial, unlike its sibling frmUserInGroup. All of its members
				/// must stay in this one declaration, because C# rejects a second declaration of
				/// the same class unless every declaration carries the partial modifier.
				/// </summary>
				public static class frmUsersInGroups
				{
					/// <summary>
					/// ChatWeight and TicketWeight sit under frmUsersInGroups, with an s, so their
					/// keys start Settings.Organization.frmUsersInGroups_ and never collide with
					/// the frmUserInGroup keys above.
					/// </summary>
					public static string ChatWeight
					{
						get { return ResourceManager.GetGlobalResourceString("Settings.Organization.frmUsersInGroups_ChatWeight"); }
					}
					public static string TicketWeight
					{
						get { return ResourceManager.GetGlobalResourceString("Settings.Organization.frmUsersInGroups_TicketWeight"); }
					}
					/// <summary>
					/// This key ends in _Title in mixed case, while frmTicketPrint, CustomFields
					/// and many popups below map a Title property to _TITLE. The property name and
					/// the key casing are independent, so copy the literal exactly as the resource
					/// entry spells it.
					/// </summary>
					public static string Title
					{
						get { return ResourceManager.GetGlobalResourceString("Settings.Organization.frmUsersInGroups_Title"); }
					}
				}
			}
		}
		/// <summary>
		/// Classes directly under Strings use their own name as the whole key prefix, so there is
		/// no dot before the underscore. For example, this class yields Special_IndentListLevelN
		/// rather than a dotted path.
		/// </summary>
		public static class Special
		{
			/// <summary>
			/// IndentListLevelN and IndentListLevelRoot are separate keys with separate text. Which
			/// one is shown for a given level is up to the caller.
			/// </summary>
			public static string IndentListLevelN
			{
				get { return ResourceManager.GetGlobalResourceString("Special_IndentListLevelN"); }
			}
			public static string IndentListLevelRoot
			{
				get { return ResourceManager.GetGlobalResourceString("Special_IndentListLevelRoot"); }
			}
		}
		/// <summary>
		/// Survey has no members of its own. Its keys come only from the nested QuestionEditor
		/// class, so each one starts with Survey.QuestionEditor_.
		/// </summary>
		public static class Survey
		{
			public static class QuestionEditor
			{
				/// <summary>
				/// The Error_ prefix belongs to both the property name and the key suffix.
				/// Error_CheckLimits therefore reads Survey.QuestionEditor_Error_CheckLimits, with
				/// the class path, one underscore, and then the full property name.
				/// </summary>
				public static string Error_CheckLimits
				{
					get { return ResourceManager.GetGlobalResourceString("Survey.QuestionEditor_Error_CheckLimits"); }
				}
				public static string Error_InvalidQuestionLength
				{
					get { return ResourceManager.GetGlobalResourceString("Survey.QuestionEditor_Error_InvalidQuestionLength"); }
				}
				public static string Error_NoOptions
				{
					get { return ResourceManager.GetGlobalResourceString("Survey.QuestionEditor_Error_NoOptions"); }
				}
				public static string Error_SyntaxError
				{
					get { return ResourceManager.GetGlobalResourceString("Survey.QuestionEditor_Error_SyntaxError"); }
				}
				/// <summary>
				/// Error_WeightMustBeNumeric and Error_WeightRequired are two distinct keys, so a
				/// numeric-format message and a missing-value message can carry different text.
				/// </summary>
				public static string Error_WeightMustBeNumeric
				{
					get { return ResourceManager.GetGlobalResourceString("Survey.QuestionEditor_Error_WeightMustBeNumeric"); }
				}
				public static string Error_WeightRequired
				{
					get { return ResourceManager.GetGlobalResourceString("Survey.QuestionEditor_Error_WeightRequired"); }
				}
				/// <summary>
				/// LowerLimit and UpperLimit are plain labels with no Error_ prefix. Their keys are
				/// Survey.QuestionEditor_LowerLimit and Survey.QuestionEditor_UpperLimit.
				/// </summary>
				public static string LowerLimit
				{
					get { return ResourceManager.GetGlobalResourceString("Survey.QuestionEditor_LowerLimit"); }
				}
				public static string UpperLimit
				{
					get { return ResourceManager.GetGlobalResourceString("Survey.QuestionEditor_UpperLimit"); }
				}
			}
		}
		/// <summary>
		/// Declaring a nested class named System means that, inside Strings and all of its nested
		/// classes, the unqualified name System binds to this class instead of the framework
		/// namespace. Code placed there that needs framework types must write global::System.
		/// </summary>
		public static class System
		{
			public static class Messages
			{
				/// <summary>
				/// Both the property name and the key spell the word as Recieved. The literal must
				/// match the resource entry character for character, so correcting the spelling in
				/// one place only breaks the link between the property and its text.
				/// </summary>
				public static string BounceMessageRecieved
				{
					get { return ResourceManager.GetGlobalResourceString("System.Messages_BounceMessageRecieved"); }
				}
				/// <summary>
				/// The three bounce keys share the System.Messages_ prefix and differ only in their
				/// trailing suffix: none, AutoResponder, or Multiple.
				/// </summary>
				public static string BounceMessageRecievedAutoResponder
				{
					get { return ResourceManager.GetGlobalResourceString("System.Messages_BounceMessageRecievedAutoResponder"); }
				}
				public static string BounceMessageRecievedMultiple
				{
					get { return ResourceManager.GetGlobalResourceString("System.Messages_BounceMessageRecievedMultiple"); }
				}
			}
		}
		/// <summary>
		/// Tickets holds no strings itself. Each nested class adds its own name after Tickets., so
		/// this group produces keys such as Tickets.frmAttachment_MissingFile.
		/// </summary>
		public static class Tickets
		{
			public static class frmAttachment
			{
				public static string MissingFile
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmAttachment_MissingFile"); }
				}
			}
			public static class frmTicket
			{
				public static string Inactive
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTicket_Inactive"); }
				}
				public static string IncomingTicket
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTicket_IncomingTicket"); }
				}
				public static string Remove
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTicket_Remove"); }
				}
				/// <summary>
				/// frmTicketPreview also has a SearchResolutions property, but it uses a different
				/// key, Tickets.frmTicketPreview_SearchResolutions. The two can therefore carry
				/// different text, so use the class that belongs to the screen showing it.
				/// </summary>
				public static string SearchResolutions
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTicket_SearchResolutions"); }
				}
				public static string SelectGroup
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTicket_SelectGroup"); }
				}
				public static string SendingResponseError
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTicket_SendingResponseError"); }
				}
				/// <summary>
				/// The key is Tickets.frmTicket_TitleExisting, where the property name and the
				/// suffix match exactly. This class has no plain Title member.
				/// </summary>
				public static string TitleExisting
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTicket_TitleExisting"); }
				}
			}
			public static class frmTicketPreview
			{
				public static string CC
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTicketPreview_CC"); }
				}
				public static string From
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTicketPreview_From"); }
				}
				public static string SearchResolutions
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTicketPreview_SearchResolutions"); }
				}
				/// <summary>
				/// TicketStatRow is fetched as a single string under its own key.
				/// </summary>
				public static string TicketStatRow
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTicketPreview_TicketStatRow"); }
				}
			}
			public static class frmTicketPrint
			{
				public static string NoData
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTicketPrint_NoData"); }
				}
				/// <summary>
				/// The property is named Title but the key ends in _TITLE. Changing the casing of
				/// either one leaves the other untouched.
				/// </summary>
				public static string Title
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTicketPrint_TITLE"); }
				}
			}
			public static class frmTickets
			{
				/// <summary>
				/// ConfirmDelete and ConfirmDeleteAsSpam are separate keys, so the two
				/// confirmations can word their prompts independently.
				/// </summary>
				public static string ConfirmDelete
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTickets_ConfirmDelete"); }
				}
				public static string ConfirmDeleteAsSpam
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTickets_ConfirmDeleteAsSpam"); }
				}
				public static string DateClosed
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTickets_DateClosed"); }
				}
				public static string DateDeleted
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTickets_DateDeleted"); }
				}
				public static string ErrorFailedToLoad
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTickets_ErrorFailedToLoad"); }
				}
				public static string FullText
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTickets_FullText"); }
				}
				public static string InsufficientItemsSelected
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTickets_InsufficientItemsSelected"); }
				}
				public static string Replies
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTickets_Replies"); }
				}
				public static string TicketCounter
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTickets_TicketCounter"); }
				}
				/// <summary>
				/// The key casing follows each property exactly. Title_DeletedSpamTickets is mixed
				/// case, while TITLE_Queue and TITLE_RecentTickets below are upper case, and each
				/// literal repeats its own property name verbatim.
				/// </summary>
				public static string Title_DeletedSpamTickets
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTickets_Title_DeletedSpamTickets"); }
				}
				public static string TITLE_Queue
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTickets_TITLE_Queue"); }
				}
				public static string TITLE_RecentTickets
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTickets_TITLE_RecentTickets"); }
				}
			}
			public static class frmTicketSearch
			{
				/// <summary>
				/// The sort choices NewestFirst and OldestFirst and the filter labels AllPriorities
				/// and Deleted all share the prefix Tickets.frmTicketSearch_.
				/// </summary>
				public static string AllPriorities
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTicketSearch_AllPriorities"); }
				}
				public static string Deleted
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTicketSearch_Deleted"); }
				}
				public static string NewestFirst
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTicketSearch_NewestFirst"); }
				}
				public static string OldestFirst
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTicketSearch_OldestFirst"); }
				}
				public static string SortResults
				{
					get { return ResourceManager.GetGlobalResourceString("Tickets.frmTicketSearch_SortResults"); }
				}
			}
		}
		/// <summary>
		/// This is a top-level class like Special, so its key has no dot: Upgrading_Title, with the
		/// suffix in mixed case.
		/// </summary>
		public static class Upgrading
		{
			public static string Title
			{
				get { return ResourceManager.GetGlobalResourceString("Upgrading_Title"); }
			}
		}
		public static partial class UserControls
		{
			/// <summary>
			/// Keys here carry a three-part dotted prefix, UserControls.ChatControls plus the inner
			/// class name. For example, ChatDetailsPanel.CustomerIP resolves to
			/// UserControls.ChatControls.ChatDetailsPanel_CustomerIP.
			/// </summary>
			public static class ChatControls
			{
				public static class ChatDetailsPanel
				{
					public static string CustomerIP
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.ChatControls.ChatDetailsPanel_CustomerIP"); }
					}
					public static string OpenDate
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.ChatControls.ChatDetailsPanel_OpenDate"); }
					}
				}
				public static class ChatInterface
				{
					/// <summary>
					/// ConnectionRestored and ErrorConnectionLost are separate keys under
					/// UserControls.ChatControls.ChatInterface_, one for each direction of a
					/// connection change.
					/// </summary>
					public static string ConnectionRestored
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.ChatControls.ChatInterface_ConnectionRestored"); }
					}
					public static string ErrorConnectionLost
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.ChatControls.ChatInterface_ErrorConnectionLost"); }
					}
					public static string IsTyping
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.ChatControls.ChatInterface_IsTyping"); }
					}
				}
				/// <summary>
				/// ChatRelatedTickets and ChatViewer each keep their own key prefix, so action
				/// labels with similar wording in the two classes never share a resource entry.
				/// </summary>
				public static class ChatRelatedTickets
				{
					public static string DetachTicket
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.ChatControls.ChatRelatedTickets_DetachTicket"); }
					}
					public static string ErrorTicketNotFound
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.ChatControls.ChatRelatedTickets_ErrorTicketNotFound"); }
					}
					public static string ViewTicket
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.ChatControls.ChatRelatedTickets_ViewTicket"); }
					}
				}
				public static class ChatViewer
				{
					public static string DeleteComment
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.ChatControls.ChatViewer_DeleteComment"); }
					}
					public static string EditComment
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.ChatControls.ChatViewer_EditComment"); }
					}
					public static string FromRelatedItem
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.ChatControls.ChatViewer_FromRelatedItem"); }
					}
				}
			}
			/// <summary>
			/// This Common is a nested class of UserControls, so every key under it begins with
			/// UserControls.Common. It is unrelated to the EvbeDex.Common namespace imported at the
			/// top.
			/// </summary>
			public static class Common
			{
				public static class DatabaseSettingsControl
				{
					/// <summary>
					/// AuthenticationIntegrated, AuthenticationSqlServer and AuthenticationWindows
					/// are three separate keys. UsingIntegratedSecurity below is a fourth, distinct
					/// entry, so changing the wording of one does not change the others.
					/// </summary>
					public static string AuthenticationIntegrated
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Common.DatabaseSettingsControl_AuthenticationIntegrated"); }
					}
					public static string AuthenticationSqlServer
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Common.DatabaseSettingsControl_AuthenticationSqlServer"); }
					}
					public static string AuthenticationWindows
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Common.DatabaseSettingsControl_AuthenticationWindows"); }
					}
					public static string ErrorPrefixRequired
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Common.DatabaseSettingsControl_ErrorPrefixRequired"); }
					}
					public static string ErrorUnableToConnect
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Common.DatabaseSettingsControl_ErrorUnableToConnect"); }
					}
					public static string FailedToSave
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Common.DatabaseSettingsControl_FailedToSave"); }
					}
					public static string UnsupportedDB
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Common.DatabaseSettingsControl_UnsupportedDB"); }
					}
					public static string UsingIntegratedSecurity
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Common.DatabaseSettingsControl_UsingIntegratedSecurity"); }
					}
				}
				/// <summary>
				/// There is one key per option label: Agents, Anonymous, Nobody, Registered,
				/// SystemAdmins and Verified, all prefixed
				/// UserControls.Common.RolePermissionDropDown_.
				/// </summary>
				public static class RolePermissionDropDown
				{
					public static string Agents
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Common.RolePermissionDropDown_Agents"); }
					}
					public static string Anonymous
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Common.RolePermissionDropDown_Anonymous"); }
					}
					public static string Nobody
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Common.RolePermissionDropDown_Nobody"); }
					}
					public static string Registered
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Common.RolePermissionDropDown_Registered"); }
					}
					public static string SystemAdmins
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Common.RolePermissionDropDown_SystemAdmins"); }
					}
					public static string Verified
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Common.RolePermissionDropDown_Verified"); }
					}
				}
			}
			/// <summary>
			/// CustomFieldEditor and CustomFields below both expose NoCustomFields, under the keys
			/// UserControls.CustomFieldEditor_NoCustomFields and
			/// UserControls.CustomFields_NoCustomFields. Each class reads its own entry.
			/// </summary>
			public static class CustomFieldEditor
			{
				public static string NoCustomFields
				{
					get { return ResourceManager.GetGlobalResourceString("UserControls.CustomFieldEditor_NoCustomFields"); }
				}
			}
			public static class CustomFields
			{
				public static string NoCustomFields
				{
					get { return ResourceManager.GetGlobalResourceString("UserControls.CustomFields_NoCustomFields"); }
				}
				/// <summary>
				/// The Title property maps to a key ending in _TITLE, upper case.
				/// </summary>
				public static string Title
				{
					get { return ResourceManager.GetGlobalResourceString("UserControls.CustomFields_TITLE"); }
				}
			}
			public static class KBSearch
			{
				public static string Relevance
				{
					get { return ResourceManager.GetGlobalResourceString("UserControls.KBSearch_Relevance"); }
				}
				public static string SearchTerms
				{
					get { return ResourceManager.GetGlobalResourceString("UserControls.KBSearch_SearchTerms"); }
				}
			}
			/// <summary>
			/// Keys here take the prefix UserControls.PanelBarTemplates plus the panel name, for
			/// example UserControls.PanelBarTemplates.KBPanel_NewArticle.
			/// </summary>
			public static class PanelBarTemplates
			{
				public static class CannedReplyPanel
				{
					public static string NewResponse
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.CannedReplyPanel_NewResponse"); }
					}
					public static string Stale
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.CannedReplyPanel_Stale"); }
					}
				}
				public static class KBPanel
				{
					public static string NewArticle
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.KBPanel_NewArticle"); }
					}
					public static string StaleArticles
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.KBPanel_StaleArticles"); }
					}
				}
				public static class NewsPanel
				{
					public static string AllItems
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.NewsPanel_AllItems"); }
					}
					public static string NewItem
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.NewsPanel_NewItem"); }
					}
					public static string NewsItems
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.NewsPanel_NewsItems"); }
					}
				}
				public static class ReportOptions
				{
					public static string All
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.ReportOptions_All"); }
					}
					public static string ChartChoice
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.ReportOptions_ChartChoice"); }
					}
					/// <summary>
					/// ErrorDatesInvalid and ErrorDatesInverted are distinct keys, so a malformed
					/// date and a start-after-end range can show different messages.
					/// </summary>
					public static string ErrorDatesInvalid
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.ReportOptions_ErrorDatesInvalid"); }
					}
					public static string ErrorDatesInverted
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.ReportOptions_ErrorDatesInverted"); }
					}
					public static string FilterBy
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.ReportOptions_FilterBy"); }
					}
					public static string FilterBySurvey
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.ReportOptions_FilterBySurvey"); }
					}
					public static string GroupBy
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.ReportOptions_GroupBy"); }
					}
					public static string NoAutoRefresh
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.ReportOptions_NoAutoRefresh"); }
					}
					/// <summary>
					/// Value1 and Value2 differ only by their trailing digit, which is copied into
					/// the key: ReportOptions_Value1 and ReportOptions_Value2.
					/// </summary>
					public static string Value1
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.ReportOptions_Value1"); }
					}
					public static string Value2
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.ReportOptions_Value2"); }
					}
				}
				public static class SurveyPanel
				{
					public static string AllSurveys
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.SurveyPanel_AllSurveys"); }
					}
					public static string BySurvey
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.SurveyPanel_BySurvey"); }
					}
					public static string NewSurvey
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.SurveyPanel_NewSurvey"); }
					}
					public static string SurveyResults
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.SurveyPanel_SurveyResults"); }
					}
				}
				public static class WorkspacePanel
				{
					public static string ByDepartment
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.WorkspacePanel_ByDepartment"); }
					}
					public static string ByGroup
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.PanelBarTemplates.WorkspacePanel_ByGroup"); }
					}
				}
			}
			public static partial class Popups
			{
				/// <summary>
				/// Every class under Popups prefixes its keys with UserControls.Popups plus its own
				/// name, for example UserControls.Popups.frmAddFavoriteReport_ErrorFavoriteNoName.
				/// </summary>
				public static class frmAddFavoriteReport
				{
					public static string ErrorFavoriteNoName
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmAddFavoriteReport_ErrorFavoriteNoName"); }
					}
					/// <summary>
					/// The Title property maps to _TITLE here, as it does for most popups.
					/// </summary>
					public static string Title
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmAddFavoriteReport_TITLE"); }
					}
				}
				public static class frmAddNewsItemTranslationAssociation
				{
					public static string Title
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmAddNewsItemTranslationAssociation_TITLE"); }
					}
				}
				public static class frmAddTranslatableString
				{
					/// <summary>
					/// The four token messages InvalidTokenFormat, TokenExists, TokenMatchesDefault
					/// and TokenName, along with Title, all share the prefix
					/// UserControls.Popups.frmAddTranslatableString_.
					/// </summary>
					public static string InvalidTokenFormat
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmAddTranslatableString_InvalidTokenFormat"); }
					}
					public static string Title
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmAddTranslatableString_TITLE"); }
					}
					public static string TokenExists
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmAddTranslatableString_TokenExists"); }
					}
					public static string TokenMatchesDefault
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmAddTranslatableString_TokenMatchesDefault"); }
					}
					public static string TokenName
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmAddTranslatableString_TokenName"); }
					}
				}
				public static class frmAddTranslationAssociation
				{
					public static string AllFolders
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmAddTranslationAssociation_AllFolders"); }
					}
					public static string Title
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmAddTranslationAssociation_TITLE"); }
					}
				}
				public static class frmAutoAFK
				{
					public static string AutoAfk
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmAutoAFK_AutoAfk"); }
					}
				}
				public static class frmCannedReplyCategory
				{
					public static string NoParent
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmCannedReplyCategory_NoParent"); }
					}
				}
				public static class frmComment
				{
					public static string CommentType
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmComment_CommentType"); }
					}
					public static string Title
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmComment_TITLE"); }
					}
				}
				public static class frmCustomDataResolution
				{
					public static string ConflictsFound
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmCustomDataResolution_ConflictsFound"); }
					}
					public static string Title
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmCustomDataResolution_TITLE"); }
					}
				}
				/// <summary>
				/// Each kind of deletable item has its own message key, giving ten properties here.
				/// Supporting a new kind means adding both a property and a matching resource
				/// entry.
				/// </summary>
				public static class frmDeleteConfirmation
				{
					public static string AgentsDeleteMessage
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmDeleteConfirmation_AgentsDeleteMessage"); }
					}
					public static string CRDeleteMessage
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmDeleteConfirmation_CRDeleteMessage"); }
					}
					public static string CustomReportDeleteMessage
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmDeleteConfirmation_CustomReportDeleteMessage"); }
					}
					public static string FavoriteReportDeleteMessage
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmDeleteConfirmation_FavoriteReportDeleteMessage"); }
					}
					public static string KBArticleDeleteMessage
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmDeleteConfirmation_KBArticleDeleteMessage"); }
					}
					public static string KBDeleteMessage
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmDeleteConfirmation_KBDeleteMessage"); }
					}
					public static string NewsItemDeleteMessage
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmDeleteConfirmation_NewsItemDeleteMessage"); }
					}
					public static string ResponseDeleteMessage
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmDeleteConfirmation_ResponseDeleteMessage"); }
					}
					public static string TicketDeleteMessage
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmDeleteConfirmation_TicketDeleteMessage"); }
					}
					public static string TicketSpamMessage
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmDeleteConfirmation_TicketSpamMessage"); }
					}
				}
				public static class frmDeleteTransfer
				{
					public static string DepartmentSelect
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmDeleteTransfer_DepartmentSelect"); }
					}
					public static string GroupSelect
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmDeleteTransfer_GroupSelect"); }
					}
					public static string TransferTo
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmDeleteTransfer_TransferTo"); }
					}
				}
				public static class frmEmailReport
				{
					public static string NoRecipients
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmEmailReport_NoRecipients"); }
					}
					/// <summary>
					/// Title here maps to _Title in mixed case, as in frmExportReport below, while
					/// neighbouring popups such as frmGridSetup and frmHelp use _TITLE.
					/// </summary>
					public static string Title
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmEmailReport_Title"); }
					}
				}
				public static class frmExportReport
				{
					public static string NoReportItems
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmExportReport_NoReportItems"); }
					}
					public static string Title
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmExportReport_Title"); }
					}
				}
				public static class frmGenericMessage
				{
					public static string CannotDeleteDefaultFilters
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmGenericMessage_CannotDeleteDefaultFilters"); }
					}
					public static string NoChatInvites
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmGenericMessage_NoChatInvites"); }
					}
				}
				public static class frmGridSetup
				{
					public static string ChooseColumns
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmGridSetup_ChooseColumns"); }
					}
					public static string Title
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmGridSetup_TITLE"); }
					}
				}
				public static class frmHelp
				{
					public static string HelpWith
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmHelp_HelpWith"); }
					}
					public static string Title
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmHelp_TITLE"); }
					}
				}
				public static class frmInsertTranslatableToken
				{
					public static string Title
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmInsertTranslatableToken_TITLE"); }
					}
				}
				public static partial class frmInviteAgentChat
				{
					/// <summary>
					/// This class is declared partial, so its members may be split across more than
					/// one declaration of frmInviteAgentChat. Its keys all start with
					/// UserControls.Popups.frmInviteAgentChat_.
					/// </summary>
					public static string NoAgentsAvailable
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmInviteAgentChat_NoAgentsAvailable"); }
					}
					public static string NoChannelName
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmInviteAgentChat_NoChannelName"); }
					}
					public static string NoMessageError
					{
						get { return ResourceManager.GetGlobalResourceString("UserControls.Popups.frmInviteAgentChat_NoMessageError"); }
					}
				}
			}
		}
	}
}
