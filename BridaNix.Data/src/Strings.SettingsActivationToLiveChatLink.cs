/*
 * Exposes the text shown on the settings screens as static read-only string properties, grouped by
 * form in nested classes. Each getter has no backing field and does no work of its own. It passes
 * one fixed key to EvbeDex.Common.ResourceManager.GetGlobalResourceString and returns whatever
 * that call gives back, so every read repeats the lookup. Keys follow the pattern "Settings." plus
 * the nested class name, an underscore and a suffix; for example, frmDBUtilities.Success reads
 * "Settings.frmDBUtilities_Success". The properties keep no state of their own and can be read in
 * any order.
 */
namespace BridaNix.Data
{
	public static partial class Strings
	{
		public static partial class Settings
		{
			public static partial class frmActivation
			{
				/// <summary>
				/// Code that shows this text many times can read it once into a local variable
				/// instead of repeating the lookup. A string held that way cannot change after the
				/// getter returns it.
				/// </summary>
				public static string Unlimited { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_Unlimited"); } }
				/// <summary>
				/// Version is only the text stored under this key. It is not computed from any
				/// assembly or build number; whatever the lookup returns is passed through
				/// unchanged.
				/// </summary>
				public static string Version { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_Version"); } }
			}
			/// <summary>
			/// Labels for the active group list screen. The keys use the singular prefix
			/// "Settings.frmActiveGroupList_", which keeps them apart from frmActiveGroupLists
			/// below, even where both classes have a property with the same name, such as
			/// TitleChat.
			/// </summary>
			public static class frmActiveGroupList
			{
				/// <summary>
				/// ActiveAFK, ActiveNo and ActiveYes are three separate keys. Nothing here chooses
				/// among them, so the caller must pick the property that matches the state it
				/// displays.
				/// </summary>
				public static string ActiveAFK { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActiveGroupList_ActiveAFK"); } }
				public static string ActiveNo { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActiveGroupList_ActiveNo"); } }
				public static string ActiveYes { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActiveGroupList_ActiveYes"); } }
				public static string AFK { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActiveGroupList_AFK"); } }
				public static string ChatGroups { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActiveGroupList_ChatGroups"); } }
				public static string StatusChat { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActiveGroupList_StatusChat"); } }
				public static string StatusTicket { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActiveGroupList_StatusTicket"); } }
				public static string TicketGroups { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActiveGroupList_TicketGroups"); } }
				/// <summary>
				/// The title key here ends in mixed-case "_Title" rather than the upper-case
				/// "_TITLE" used by most forms in this class. Keep the literal exactly as written,
				/// because the string, not the property name, is what the lookup receives.
				/// </summary>
				public static string Title { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActiveGroupList_Title"); } }
				public static string TitleChat { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActiveGroupList_TitleChat"); } }
				/// <summary>
				/// TitleChatWithAgent and TitleTicketWithAgent are keys distinct from TitleChat and
				/// TitleTicket. The getter fills in no agent name, so any formatting of the
				/// returned text is done by the caller.
				/// </summary>
				public static string TitleChatWithAgent { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActiveGroupList_TitleChatWithAgent"); } }
				public static string TitleTicket { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActiveGroupList_TitleTicket"); } }
				public static string TitleTicketWithAgent { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActiveGroupList_TitleTicketWithAgent"); } }
			}
			/// <summary>
			/// Texts for the plural list form. frmActiveGroupLists.TitleChat reads
			/// "Settings.frmActiveGroupLists_TitleChat", while frmActiveGroupList.TitleChat reads
			/// "Settings.frmActiveGroupList_TitleChat". The two can therefore hold different text
			/// and must not be swapped.
			/// </summary>
			public static class frmActiveGroupLists
			{
				public static string ActiveChatGroups { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActiveGroupLists_ActiveChatGroups"); } }
				public static string ActiveTicketGroups { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActiveGroupLists_ActiveTicketGroups"); } }
				public static string TitleChat { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActiveGroupLists_TitleChat"); } }
				public static string TitleTicket { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActiveGroupLists_TitleTicket"); } }
				/// <summary>
				/// TotalChatGroups and TotalTicketGroups return only the label. These getters
				/// compute and insert no count.
				/// </summary>
				public static string TotalChatGroups { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActiveGroupLists_TotalChatGroups"); } }
				public static string TotalTicketGroups { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActiveGroupLists_TotalTicketGroups"); } }
			}
			/// <summary>
			/// Strings for the alert profile editor. Like frmActiveGroupList, its Title key uses
			/// mixed-case "_Title", not "_TITLE".
			/// </summary>
			public static class frmAlertProfile
			{
				public static string EnableReminder { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmAlertProfile_EnableReminder"); } }
				/// <summary>
				/// EnableReminderSysAdmin is a key separate from EnableReminder, so the two labels
				/// can differ. Which one is shown is not decided in this class.
				/// </summary>
				public static string EnableReminderSysAdmin { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmAlertProfile_EnableReminderSysAdmin"); } }
				public static string Title { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmAlertProfile_Title"); } }
			}
			/// <summary>
			/// Strings for the alert profile list, including two error messages for a refused
			/// delete.
			/// </summary>
			public static class frmAlertProfiles
			{
				/// <summary>
				/// Property names with an "Error_" prefix map to keys that use "Error." instead.
				/// Error_CannotDeleteDefaultProfile reads
				/// "Settings.frmAlertProfiles_Error.CannotDeleteDefaultProfile". Nothing derives
				/// the key from the name, so a new property of this kind must have the dot written
				/// into its key by hand.
				/// </summary>
				public static string Error_CannotDeleteDefaultProfile { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmAlertProfiles_Error.CannotDeleteDefaultProfile"); } }
				public static string Error_CannotDeleteInUseProfile { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmAlertProfiles_Error.CannotDeleteInUseProfile"); } }
				public static string NotificationProfileName { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmAlertProfiles_NotificationProfileName"); } }
				/// <summary>
				/// This title key is upper-case "_TITLE", unlike frmAlertProfile.Title just above,
				/// which uses "_Title".
				/// </summary>
				public static string Title { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmAlertProfiles_TITLE"); } }
			}
			/// <summary>
			/// Strings for the brand settings form. The key prefix is "Settings.frmBrand_",
			/// distinct from frmBrands and frmBrandDeletePopup, so HostHeader here and
			/// frmBrands.HostHeader read separate entries.
			/// </summary>
			public static class frmBrand
			{
				public static string CompanyLogo { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBrand_CompanyLogo"); } }
				public static string CompanyLogoNavigateUrl { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBrand_CompanyLogoNavigateUrl"); } }
				public static string DisplayPortalTrafficEnabled { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBrand_DisplayPortalTrafficEnabled"); } }
				public static string HostHeader { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBrand_HostHeader"); } }
				/// <summary>
				/// HostHeaderExists supplies only the message text. This class does not check for a
				/// duplicate host header.
				/// </summary>
				public static string HostHeaderExists { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBrand_HostHeaderExists"); } }
				public static string HostHeaders { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBrand_HostHeaders"); } }
				public static string LogoUploadError { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBrand_LogoUploadError"); } }
				public static string MailSettings { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBrand_MailSettings"); } }
				public static string PortalTabText { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBrand_PortalTabText"); } }
				public static string PublicSiteLogoEnabled { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBrand_PublicSiteLogoEnabled"); } }
				public static string PublicSiteTitle { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBrand_PublicSiteTitle"); } }
				public static string RelatedURLs { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBrand_RelatedURLs"); } }
				public static string RelatedURLsTab { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBrand_RelatedURLsTab"); } }
				public static string Title { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBrand_TITLE"); } }
			}
			/// <summary>
			/// Strings for the dialog shown when a brand is deleted, keyed with the prefix
			/// "Settings.frmBrandDeletePopup_".
			/// </summary>
			public static class frmBrandDeletePopup
			{
				public static string CustomLinks { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBrandDeletePopup_CustomLinks"); } }
				/// <summary>
				/// Another Error_ property whose key uses a dot: it reads
				/// "Settings.frmBrandDeletePopup_Error.AllItemsRequired".
				/// </summary>
				public static string Error_AllItemsRequired { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBrandDeletePopup_Error.AllItemsRequired"); } }
				public static string KBArticles { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBrandDeletePopup_KBArticles"); } }
				public static string MoveToAllBrands { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBrandDeletePopup_MoveToAllBrands"); } }
				/// <summary>
				/// MoveToBrandFormat returns the raw stored text. This getter substitutes nothing,
				/// so any placeholders in the text are filled by whichever caller formats it.
				/// </summary>
				public static string MoveToBrandFormat { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBrandDeletePopup_MoveToBrandFormat"); } }
				public static string SelectWhatToDoWithTheFollowing { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBrandDeletePopup_SelectWhatToDoWithTheFollowing"); } }
			}
			/// <summary>
			/// The brand list form has only two strings, keyed with the prefix
			/// "Settings.frmBrands_".
			/// </summary>
			public static class frmBrands
			{
				public static string HostHeader { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBrands_HostHeader"); } }
				/// <summary>
				/// This name has no underscore after "Result", so its key matches the name exactly.
				/// Only members named with an "Error_" prefix get a dot in their key.
				/// </summary>
				public static string ResultFailureCannotDeleteDefaultBrand { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBrands_ResultFailureCannotDeleteDefaultBrand"); } }
			}
			/// <summary>
			/// Validation messages for the broadcast message editor. ErrorEmptyMessage and
			/// ErrorEmptyName contain no underscore, so their keys have no "Error." segment.
			/// </summary>
			public static class frmBroadcastMessage
			{
				public static string ErrorEmptyMessage { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBroadcastMessage_ErrorEmptyMessage"); } }
				public static string ErrorEmptyName { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBroadcastMessage_ErrorEmptyName"); } }
			}
			/// <summary>
			/// Messages for the broadcast message list. The selection limit behind
			/// ErrorTooManySelected is not enforced here; only the text is returned.
			/// </summary>
			public static class frmBroadcastMessages
			{
				public static string ErrorTooManySelected { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBroadcastMessages_ErrorTooManySelected"); } }
				public static string SuccessMessageSent { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmBroadcastMessages_SuccessMessageSent"); } }
			}
			/// <summary>
			/// The single message for chat channel settings. This class does not say which symbols
			/// are reserved; it only returns the message text.
			/// </summary>
			public static class frmChatChannelSettings
			{
				public static string ErrorReservedSymbol { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmChatChannelSettings_ErrorReservedSymbol"); } }
			}
			/// <summary>
			/// Chat settings labels, keyed with the prefix "Settings.frmChatSettings_". The title
			/// uses the upper-case "_TITLE" suffix.
			/// </summary>
			public static class frmChatSettings
			{
				public static string AutoHandoffAgentInactive { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmChatSettings_AutoHandoffAgentInactive"); } }
				public static string AutoHandoffInterfaceClosed { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmChatSettings_AutoHandoffInterfaceClosed"); } }
				public static string AutoHandoffNoResponse { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmChatSettings_AutoHandoffNoResponse"); } }
				/// <summary>
				/// AutoTranslateWithGoogleTranslate returns label text only. This getter calls no
				/// translation service.
				/// </summary>
				public static string AutoTranslateWithGoogleTranslate { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmChatSettings_AutoTranslateWithGoogleTranslate"); } }
				public static string ChatSystemPermissions { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmChatSettings_ChatSystemPermissions"); } }
				public static string CherryPicking { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmChatSettings_CherryPicking"); } }
				public static string CriticalIdleThreshold { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmChatSettings_CriticalIdleThreshold"); } }
				public static string DepartmentSelectionText { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmChatSettings_DepartmentSelectionText"); } }
				public static string DistributionMethod { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmChatSettings_DistributionMethod"); } }
				/// <summary>
				/// RepeatEveryXSec is returned as stored. No seconds value is inserted here.
				/// </summary>
				public static string RepeatEveryXSec { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmChatSettings_RepeatEveryXSec"); } }
				public static string RoundRobin { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmChatSettings_RoundRobin"); } }
				public static string SoundNotifications { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmChatSettings_SoundNotifications"); } }
				public static string Title { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmChatSettings_TITLE"); } }
				public static string WarningIdleThreshold { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmChatSettings_WarningIdleThreshold"); } }
			}
			/// <summary>
			/// Strings for the pages and progress display of the database setup wizard, keyed with
			/// the prefix "Settings.frmDatabaseWizard_".
			/// </summary>
			public static class frmDatabaseWizard
			{
				public static string CurrentlyExecuting { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmDatabaseWizard_CurrentlyExecuting"); } }
				public static string DatabaseInitializationProgress { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmDatabaseWizard_DatabaseInitializationProgress"); } }
				public static string DatabaseSetup { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmDatabaseWizard_DatabaseSetup"); } }
				public static string ErrorExecuting { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmDatabaseWizard_ErrorExecuting"); } }
				public static string HelpLink { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmDatabaseWizard_HelpLink"); } }
				/// <summary>
				/// Underscores inside a property name are kept in the key unless the name starts
				/// with Error_. For example, LeftText_PageViewDBProgress reads
				/// "Settings.frmDatabaseWizard_LeftText_PageViewDBProgress".
				/// </summary>
				public static string LeftText_PageViewDBProgress { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmDatabaseWizard_LeftText_PageViewDBProgress"); } }
				public static string LeftText_PageViewDBSetup { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmDatabaseWizard_LeftText_PageViewDBSetup"); } }
				public static string Title { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmDatabaseWizard_TITLE"); } }
			}
			/// <summary>
			/// Strings for the database settings form, keyed with the prefix
			/// "Settings.frmDBSettings_". This prefix uses "DB", whereas the wizard above spells
			/// out "Database", so the two cannot share entries.
			/// </summary>
			public static class frmDBSettings
			{
				public static string DatabaseInitialization { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmDBSettings_DatabaseInitialization"); } }
				public static string DatabaseSetupNeedsActivation { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmDBSettings_DatabaseSetupNeedsActivation"); } }
				public static string DBCreatedSuccessfully { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmDBSettings_DBCreatedSuccessfully"); } }
				/// <summary>
				/// Initialized and NeedsInitialization are two independent keys. This class does
				/// not decide which one applies.
				/// </summary>
				public static string Initialized { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmDBSettings_Initialized"); } }
				public static string NeedsInitialization { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmDBSettings_NeedsInitialization"); } }
				public static string Title { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmDBSettings_TITLE"); } }
			}
			/// <summary>
			/// Strings for the database utilities form, keyed with the prefix
			/// "Settings.frmDBUtilities_". The title uses upper-case "_TITLE".
			/// </summary>
			public static class frmDBUtilities
			{
				public static string Problem { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmDBUtilities_Problem"); } }
				public static string ShrinkingDB { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmDBUtilities_ShrinkingDB"); } }
				public static string StartCompacting { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmDBUtilities_StartCompacting"); } }
				public static string Success { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmDBUtilities_Success"); } }
				public static string Title { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmDBUtilities_TITLE"); } }
			}
			/// <summary>
			/// Strings for editing one scheduled email report, keyed with the singular prefix
			/// "Settings.frmEditEmailReport_". The plural class below uses "frmEditEmailReports_".
			/// </summary>
			public static class frmEditEmailReport
			{
				public static string EmailErrorString { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEditEmailReport_EmailErrorString"); } }
				public static string ScheduledEmailReports { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEditEmailReport_ScheduledEmailReports"); } }
			}
			/// <summary>
			/// Column labels for the list of scheduled reports. NextSendDate is the label only and
			/// carries no date value.
			/// </summary>
			public static class frmEditEmailReports
			{
				public static string NextSendDate { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEditEmailReports_NextSendDate"); } }
				public static string ToAddress { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEditEmailReports_ToAddress"); } }
			}
			/// <summary>
			/// Email settings labels. ErrorReportingAll and ErrorReportingErrorsOnly are option
			/// labels with no underscore, so their keys match their names exactly.
			/// </summary>
			public static class frmEmailSettings
			{
				public static string AdminEmails { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailSettings_AdminEmails"); } }
				public static string AutoRespondExclusions { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailSettings_AutoRespondExclusions"); } }
				public static string ErrorReportingAll { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailSettings_ErrorReportingAll"); } }
				public static string ErrorReportingErrorsOnly { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailSettings_ErrorReportingErrorsOnly"); } }
				public static string ErrorReportingLevel { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailSettings_ErrorReportingLevel"); } }
				/// <summary>
				/// ErrorSMTPUnfilledAdmin keeps its name unchanged as the key suffix. Only names in
				/// the Error_ form get a dot.
				/// </summary>
				public static string ErrorSMTPUnfilledAdmin { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailSettings_ErrorSMTPUnfilledAdmin"); } }
				public static string Exclusions { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailSettings_Exclusions"); } }
				public static string FriendlyName { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailSettings_FriendlyName"); } }
				public static string Title { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailSettings_TITLE"); } }
			}
			/// <summary>
			/// Strings for the email template editor. The Variables_ members keep their underscore
			/// in the key; for example, Variables_CurrentDateOnServer reads
			/// "Settings.frmEmailTemplate_Variables_CurrentDateOnServer". Each returns descriptive
			/// text only and supplies no date, time, link or account value itself.
			/// </summary>
			public static class frmEmailTemplate
			{
				/// <summary>
				/// ErrorNeedVariableInBody is message text only. This property does not check the
				/// template body.
				/// </summary>
				public static string ErrorNeedVariableInBody { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplate_ErrorNeedVariableInBody"); } }
				public static string SubjectLine { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplate_SubjectLine"); } }
				public static string Template { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplate_Template"); } }
				public static string Title { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplate_TITLE"); } }
				public static string Variables_AllTicketsBelongingToUser { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplate_Variables_AllTicketsBelongingToUser"); } }
				public static string Variables_BaseUrlSupportSite { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplate_Variables_BaseUrlSupportSite"); } }
				public static string Variables_CompanyNameInGeneralSettings { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplate_Variables_CompanyNameInGeneralSettings"); } }
				public static string Variables_CurrentDateOnServer { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplate_Variables_CurrentDateOnServer"); } }
				public static string Variables_CurrentTimeOnServer { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplate_Variables_CurrentTimeOnServer"); } }
				public static string Variables_EmailAddressOfOriginalSender { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplate_Variables_EmailAddressOfOriginalSender"); } }
				public static string Variables_EmailAddressOnAccount { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplate_Variables_EmailAddressOnAccount"); } }
				public static string Variables_LinkNeedToClickToVerify { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplate_Variables_LinkNeedToClickToVerify"); } }
				public static string Variables_PasswordOfAccount { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplate_Variables_PasswordOfAccount"); } }
				public static string Variables_SubjectOfClosedTicket { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplate_Variables_SubjectOfClosedTicket"); } }
				public static string Variables_SubjectOfEmailCameIn { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplate_Variables_SubjectOfEmailCameIn"); } }
				public static string Variables_TicketNumberOfClosedTicket { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplate_Variables_TicketNumberOfClosedTicket"); } }
				public static string Variables_UsernameOfAccount { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplate_Variables_UsernameOfAccount"); } }
				public static string Variables_UsernameOfAccountRequired { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplate_Variables_UsernameOfAccountRequired"); } }
			}
			/// <summary>
			/// Strings for the email template list. Each Desc_ member keeps its underscore in the
			/// key, as in "Settings.frmEmailTemplates_Desc_AutoClose".
			/// </summary>
			public static class frmEmailTemplates
			{
				public static string Desc_AutoClose { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplates_Desc_AutoClose"); } }
				public static string Desc_CustomerEmailVerification { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplates_Desc_CustomerEmailVerification"); } }
				public static string Desc_ForgotLogin { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplates_Desc_ForgotLogin"); } }
				public static string Desc_GetTickets { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplates_Desc_GetTickets"); } }
				public static string Desc_MessageRejectedPermaClosed { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplates_Desc_MessageRejectedPermaClosed"); } }
				public static string Desc_NoEmailSubmissions { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplates_Desc_NoEmailSubmissions"); } }
				public static string Desc_SurveyOffer { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplates_Desc_SurveyOffer"); } }
				public static string Title { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmEmailTemplates_TITLE"); } }
			}
			/// <summary>
			/// General settings labels, the largest group in this file. All are keyed with the
			/// prefix "Settings.frmGeneralSettings_", and the title uses upper-case "_TITLE".
			/// </summary>
			public static class frmGeneralSettings
			{
				public static string BaseURL { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmGeneralSettings_BaseURL"); } }
				public static string BusinessDays { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmGeneralSettings_BusinessDays"); } }
				/// <summary>
				/// BusinessHoursEnd and BusinessHoursStart return label text. These getters do not
				/// parse or validate any hours.
				/// </summary>
				public static string BusinessHoursEnd { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmGeneralSettings_BusinessHoursEnd"); } }
				public static string BusinessHoursStart { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmGeneralSettings_BusinessHoursStart"); } }
				public static string CurrencyFormat { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmGeneralSettings_CurrencyFormat"); } }
				public static string DefaultSkin { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmGeneralSettings_DefaultSkin"); } }
				public static string DefaultTimeZone { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmGeneralSettings_DefaultTimeZone"); } }
				public static string Dictionary { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmGeneralSettings_Dictionary"); } }
				public static string DictUseLanguageSetting { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmGeneralSettings_DictUseLanguageSetting"); } }
				public static string EnableAgentChatRooms { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmGeneralSettings_EnableAgentChatRooms"); } }
				public static string EnableAgentIm { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmGeneralSettings_EnableAgentIm"); } }
				public static string EnableAgentSkinOverride { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmGeneralSettings_EnableAgentSkinOverride"); } }
				public static string EnableBusinessHours { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmGeneralSettings_EnableBusinessHours"); } }
				public static string FileExts { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmGeneralSettings_FileExts"); } }
				public static string LocaleForCurrency { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmGeneralSettings_LocaleForCurrency"); } }
				public static string MapProvider { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmGeneralSettings_MapProvider"); } }
				public static string MapURL { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmGeneralSettings_MapURL"); } }
				public static string ObtainAProviderKey { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmGeneralSettings_ObtainAProviderKey"); } }
				/// <summary>
				/// ProviderKey names a label, not a stored key value. The getter returns the
				/// resource text for that label.
				/// </summary>
				public static string ProviderKey { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmGeneralSettings_ProviderKey"); } }
				/// <summary>
				/// SkinChanged is only the message text. Nothing in this class reacts to a change
				/// of skin.
				/// </summary>
				public static string SkinChanged { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmGeneralSettings_SkinChanged"); } }
				public static string Title { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmGeneralSettings_TITLE"); } }
			}
			/// <summary>
			/// Strings for the language editor, keyed with the singular prefix
			/// "Settings.frmLanguage_".
			/// </summary>
			public static class frmLanguage
			{
				public static string IsDefaultLanguage { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmLanguage_IsDefaultLanguage"); } }
				public static string IsVisible { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmLanguage_IsVisible"); } }
			}
			/// <summary>
			/// Strings for the language list, keyed with the plural prefix
			/// "Settings.frmLanguages_", so they never collide with frmLanguage above.
			/// </summary>
			public static class frmLanguages
			{
				/// <summary>
				/// Error_ maps to a dot here too: the key is
				/// "Settings.frmLanguages_Error.CannotDeleteDefaultLanguage".
				/// </summary>
				public static string Error_CannotDeleteDefaultLanguage { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmLanguages_Error.CannotDeleteDefaultLanguage"); } }
				public static string Title { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmLanguages_TITLE"); } }
			}
			public static partial class frmLiveChatLink
			{
				/// <summary>
				/// ChatOffline and ChatOnline are separate keys. Nothing here checks whether chat
				/// is available, so the caller picks one.
				/// </summary>
				public static string ChatOffline { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmLiveChatLink_ChatOffline"); } }
				public static string ChatOnline { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmLiveChatLink_ChatOnline"); } }
				public static string CssClass { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmLiveChatLink_CssClass"); } }
				public static string HtmlNote { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmLiveChatLink_HtmlNote"); } }
				public static string ImageHref { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmLiveChatLink_ImageHref"); } }
				public static string PutInHead { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmLiveChatLink_PutInHead"); } }
				/// <summary>
				/// PutInHeadHtml and PutInPlaceHtml return the resource text exactly as stored. The
				/// getter neither escapes nor encodes it, so the caller decides whether it is
				/// emitted as markup.
				/// </summary>
				public static string PutInHeadHtml { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmLiveChatLink_PutInHeadHtml"); } }
				public static string PutInPlaceHtml { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmLiveChatLink_PutInPlaceHtml"); } }
				/// <summary>
				/// PutInPlaceOfImage and PutInHead read keys that match their names exactly, with
				/// no "Error." or "_TITLE" variant.
				/// </summary>
				public static string PutInPlaceOfImage { get { return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmLiveChatLink_PutInPlaceOfImage"); } }
			}
		}
	}
}
