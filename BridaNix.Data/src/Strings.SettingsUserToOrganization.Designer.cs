namespace BridaNix.Data {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public static partial class Strings {
        
        public static partial class Settings {
            
            public static partial class frmUser {
                
                /// <summary>
                ///   Indicates an avatar upload error.
                /// </summary>
                public static string AvatarUploadError {
                    get {
						return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_AvatarUploadError");
                    }
                }
                
                /// <summary>
                ///   Indiciates label text for the default font field.
                /// </summary>
                public static string DefaultFont {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_DefaultFont");
                    }
                }
                
                /// <summary>
                ///   Indicates label text for the default invitation message field.
                /// </summary>
                public static string DefaultInvitationMessage {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_DefaultInvitationMessage");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the email footer field.
                /// </summary>
                public static string EmailFooter {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_EmailFooter");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the auto chat popup field.
                /// </summary>
                public static string EnableAutoChatPopup {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_EnableAutoChatPopup");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the new chat requests in queue sound field.
                /// </summary>
                public static string EnableChatInQueueSound {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_EnableChatInQueueSound");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the chat sounds field.
                /// </summary>
                public static string EnableChatSounds {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_EnableChatSounds");
                    }
                }
                
                /// <summary>
                ///   Indiciates the label text for the use From header in email invitations field.
                /// </summary>
                public static string EnableFromOnInvites {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_EnableFromOnInvites");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the enable page pushing field.
                /// </summary>
                public static string EnablePagePushing {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_EnablePagePushing");
                    }
                }
                
                /// <summary>
                ///   Indicates a could not change database administrator status error.
                /// </summary>
                public static string ErrorDBAdminRequiresSysAdmin {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_ErrorDBAdminRequiresSysAdmin");
                    }
                }
                
                /// <summary>
                ///   Indicates a manager is required to be an agent error.
                /// </summary>
                public static string ErrorManagerRequiresAgent {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_ErrorManagerRequiresAgent");
                    }
                }
                
                /// <summary>
                ///   Indicates an agent license over limit error.
                /// </summary>
                public static string ErrorOverAgentLimit {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_ErrorOverAgentLimit");
                    }
                }
                
                /// <summary>
                ///   Indicates a password required error.
                /// </summary>
                public static string ErrorPasswordRequired {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_ErrorPasswordRequired");
                    }
                }
                
                /// <summary>
                ///   Indicates a username in use error.
                /// </summary>
                public static string ErrorUsernameInUse {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_ErrorUsernameInUse");
                    }
                }
                
                /// <summary>
                ///   Indiciates the label text for the external login provider field.
                /// </summary>
                public static string ExternalLoginProvider {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_ExternalLoginProvider");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the hourly cost field.
                /// </summary>
                public static string HourlyCost {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_HourlyCost");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the include waiting tickets field.
                /// </summary>
                public static string IncludeWaitingTicketsInTopLevelItems {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_IncludeWaitingTicketsInTopLevelItems");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the max active chats field.
                /// </summary>
                public static string MaxActiveChats {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_MaxActiveChats");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the reply mode field.
                /// </summary>
                public static string ReplyMode {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_ReplyMode");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the frame preview field.
                /// </summary>
                public static string ReplyModePreview_Frame {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_ReplyModePreview_Frame");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the popup window preview field.
                /// </summary>
                public static string ReplyModePreview_Window {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_ReplyModePreview_Window");
                    }
                }
                
                /// <summary>
                ///   Indiciates a label for the reset avatar link.
                /// </summary>
                public static string ResetAvatar {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_ResetAvatar");
                    }
                }
                
                /// <summary>
                ///   Indicates a label for the roles field.
                /// </summary>
                public static string Roles {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_Roles");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the rows per page field.
                /// </summary>
                public static string RowsPerPage {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_RowsPerPage");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the show waiting tickets field.
                /// </summary>
                public static string ShowWaitingTicketCounters {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_ShowWaitingTicketCounters");
                    }
                }
                
                /// <summary>
                ///   Indicates the description for the use default skin switch.
                /// </summary>
                public static string UseDefaultSkin {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUser_UseDefaultSkin");
                    }
                }
            }
            
            public static class frmUsers {
                
                /// <summary>
                ///   Indiciates the label text for the date of last login.
                /// </summary>
                public static string DateLastLogin {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUsers_DateLastLogin");
                    }
                }
                
                /// <summary>
                ///   Indicates an error to display when trying to delete internal users.
                /// </summary>
                public static string ErrorCannotDeleteInternalUsers {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUsers_ErrorCannotDeleteInternalUsers");
                    }
                }
                
                /// <summary>
                ///   Indicates an error that occurs when users try to delete themselves.
                /// </summary>
                public static string ErrorCannotDeleteSelf {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUsers_ErrorCannotDeleteSelf");
                    }
                }
                
                /// <summary>
                ///   Indicates the color coded warning icon title for non verified users.
                /// </summary>
                public static string IsEmailVerified {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUsers_IsEmailVerified");
                    }
                }
                
                /// <summary>
                ///   Indiciates the header text for the user list.
                /// </summary>
                public static string TitleWithRole {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUsers_TitleWithRole");
                    }
                }
                
                /// <summary>
                ///   Indiciates the header text for the user list.
                /// </summary>
                public static string TitleWithRoleUnverified {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmUsers_TitleWithRoleUnverified");
                    }
                }
            }
            
            public static class frmVisitorSettings {
                
                /// <summary>
                ///   Indicates the label text for the anonymous option.
                /// </summary>
                public static string AuthModeAnonymous {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmVisitorSettings_AuthModeAnonymous");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the Internal DB authentication method.
                /// </summary>
                public static string AuthModeInternalDB {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmVisitorSettings_AuthModeInternalDB");
                    }
                }
                
                /// <summary>
                ///   Indicates a header text for the custom actions list.
                /// </summary>
                public static string CustomActions {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmVisitorSettings_CustomActions");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the days to count visits option.
                /// </summary>
                public static string DaysToCountVisits {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmVisitorSettings_DaysToCountVisits");
                    }
                }
                
                /// <summary>
                ///   Indicates a description for the enable portal login switch.
                /// </summary>
                public static string EnablePortalLogin {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmVisitorSettings_EnablePortalLogin");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the allow registered user to change display name option.
                /// </summary>
                public static string EnableRegisteredUsersToChangeDisplayName {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmVisitorSettings_EnableRegisteredUsersToChangeDisplayName");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the allow registered user to change email address option.
                /// </summary>
                public static string EnableRegisteredUsersToChangeEmailAddress {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmVisitorSettings_EnableRegisteredUsersToChangeEmailAddress");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the allow registered user to change password option.
                /// </summary>
                public static string EnableRegisteredUsersToChangePasswords {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmVisitorSettings_EnableRegisteredUsersToChangePasswords");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the enable registration option.
                /// </summary>
                public static string EnableRegistration {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmVisitorSettings_EnableRegistration");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the articles stale after option.
                /// </summary>
                public static string ItemsStaleAfter {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmVisitorSettings_ItemsStaleAfter");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the portal logo option.
                /// </summary>
                public static string Logo {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmVisitorSettings_Logo");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the get/save permissions for the news system tag.
                /// </summary>
                public static string NewsSystemPermissions {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmVisitorSettings_NewsSystemPermissions");
                    }
                }
                
                /// <summary>
                ///   Indiciates the tab header label for the permissions tab.
                /// </summary>
                public static string Permissions {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmVisitorSettings_Permissions");
                    }
                }
                
                /// <summary>
                ///   Indicates a label for the popular articles option.
                /// </summary>
                public static string PopularArticles {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmVisitorSettings_PopularArticles");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the captcha with registration.
                /// </summary>
                public static string RequireCaptchaForRegistration {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmVisitorSettings_RequireCaptchaForRegistration");
                    }
                }
                
                /// <summary>
                ///   Indicates the title text for the portal settings screen.
                /// </summary>
                public static string Title {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmVisitorSettings_TITLE");
                    }
                }
                
                /// <summary>
                ///   Indicates a no authentication warning.
                /// </summary>
                public static string WarningNoAuthentication {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmVisitorSettings_WarningNoAuthentication");
                    }
                }
            }
            
            public static class frmWebCustomAction {
                
                /// <summary>
                ///   Indicates the label text for the action title field.
                /// </summary>
                public static string ActionTitle {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWebCustomAction_ActionTitle");
                    }
                }
                
                /// <summary>
                ///   Indiciates all brands option in radiobutton list.
                /// </summary>
                public static string AllBrands {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWebCustomAction_AllBrands");
                    }
                }
                
                /// <summary>
                ///   Indicates an avatar upload error.
                /// </summary>
                public static string AvatarUploadError {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWebCustomAction_AvatarUploadError");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the display as tab field.
                /// </summary>
                public static string DisplayAsTab {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWebCustomAction_DisplayAsTab");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the display order field.
                /// </summary>
                public static string DisplayOrder {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWebCustomAction_DisplayOrder");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the enableinInterface field.
                /// </summary>
                public static string EnableInInterface {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWebCustomAction_EnableInInterface");
                    }
                }
                
                /// <summary>
                ///   Indicates the lablel text for the icon field.
                /// </summary>
                public static string Icon {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWebCustomAction_Icon");
                    }
                }
                
                /// <summary>
                ///   Indiciates the label text for the link target field.
                /// </summary>
                public static string LinkTarget {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWebCustomAction_LinkTarget");
                    }
                }
                
                /// <summary>
                ///   Indiciates the label text for the link url field.
                /// </summary>
                public static string LinkURL {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWebCustomAction_LinkURL");
                    }
                }
                
                /// <summary>
                ///   Indicates the label text for the icon size.
                /// </summary>
                public static string RecommendedIconSize {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWebCustomAction_RecommendedIconSize");
                    }
                }
                
                /// <summary>
                ///   Indiciates the label text for the target parent window option.
                /// </summary>
                public static string TargetParent {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWebCustomAction_TargetParent");
                    }
                }
                
                /// <summary>
                ///   Indiciates the label text for the target popup option.
                /// </summary>
                public static string TargetPopup {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWebCustomAction_TargetPopup");
                    }
                }
                
                /// <summary>
                ///   Indiciates the label text for the target self option.
                /// </summary>
                public static string TargetSelf {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWebCustomAction_TargetSelf");
                    }
                }
                
                /// <summary>
                ///   Indiciates the label text for the target top window option.
                /// </summary>
                public static string TargetTop {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWebCustomAction_TargetTop");
                    }
                }
                
                /// <summary>
                ///   Indiciates the title text for the screen.
                /// </summary>
                public static string Title {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWebCustomAction_TITLE");
                    }
                }
            }
            
            public static class frmWebCustomActions {
                
                /// <summary>
                ///   Indicates the title text for the screen.
                /// </summary>
                public static string Title {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWebCustomActions_TITLE");
                    }
                }
            }
            
            public static class frmWhosOnFilter {
                
                /// <summary>
                ///   Indicates the error message for the filter criterion field.
                /// </summary>
                public static string ErrorFilterCriteria {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWhosOnFilter_ErrorFilterCriteria");
                    }
                }
                
                /// <summary>
                ///   Indicates the error message for attempting to use a reserved symbol in the field.
                /// </summary>
                public static string ErrorReservedSymbol {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWhosOnFilter_ErrorReservedSymbol");
                    }
                }
                
                /// <summary>
                ///   Indicates the title text for the filter screen.
                /// </summary>
                public static string Title {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWhosOnFilter_TITLE");
                    }
                }
            }
            
            public static class frmWhosOnSettings {
                
                /// <summary>
                ///   Indicates the enable absolute position field label.
                /// </summary>
                public static string EnableAbsolutePosition {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWhosOnSettings_EnableAbsolutePosition");
                    }
                }
                
                /// <summary>
                ///   Indicates the enable portal filter field label.
                /// </summary>
                public static string EnablePortalFilter {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWhosOnSettings_EnablePortalFilter");
                    }
                }
                
                /// <summary>
                ///   Indicates the enable portal tracking field label.
                /// </summary>
                public static string EnablePortalTracking {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWhosOnSettings_EnablePortalTracking");
                    }
                }
                
                /// <summary>
                ///   Indicates the enable truncating field label.
                /// </summary>
                public static string EnableTruncating {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWhosOnSettings_EnableTruncating");
                    }
                }
                
                /// <summary>
                ///   Indicates the first pages to track field label.
                /// </summary>
                public static string FirstXPages {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWhosOnSettings_FirstXPages");
                    }
                }
                
                /// <summary>
                ///   Indicates the horizontal alignment field label.
                /// </summary>
                public static string HorizontalAlignment {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWhosonSettings_HorizontalAlignment");
                    }
                }
                
                /// <summary>
                ///   Indicates the horizontal offset field label.
                /// </summary>
                public static string HorizontalOffset {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWhosOnSettings_HorizontalOffset");
                    }
                }
                
                /// <summary>
                ///   Indicates the last pages to track field label.
                /// </summary>
                public static string LastXPages {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWhosOnSettings_LastXPages");
                    }
                }
                
                /// <summary>
                ///   Indicates the page track limit exceeded field label.
                /// </summary>
                public static string LimitExceeded {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWhosOnSettings_LimitExceeded");
                    }
                }
                
                /// <summary>
                ///   Indicates the total page limit field label.
                /// </summary>
                public static string TotalPageLimit {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWhosOnSettings_TotalPageLimit");
                    }
                }
                
                /// <summary>
                ///   Indicates the genaric tracking instructions tab.
                /// </summary>
                public static string TrackingInstructions {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWhosOnSettings_TrackingInstructions");
                    }
                }
                
                /// <summary>
                ///   Indicates the tracking script field label.
                /// </summary>
                public static string TrackingScript {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWhosOnSettings_TrackingScript");
                    }
                }
                
                /// <summary>
                ///   Indicates the tracking script note field label.
                /// </summary>
                public static string TrackingScriptNote {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWhosOnSettings_TrackingScriptNote");
                    }
                }
                
                /// <summary>
                ///   Indicates the vertical alignment field label.
                /// </summary>
                public static string VerticalAlignment {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWhosonSettings_VerticalAlignment");
                    }
                }
                
                /// <summary>
                ///   Indicates the vertical offset field label.
                /// </summary>
                public static string VerticalOffset {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWhosOnSettings_VerticalOffset");
                    }
                }
                
                /// <summary>
                ///   Indiciates the wholenumber validator message for the Time column header remove time interval items.
                /// </summary>
                public static string WholeNumberForTime {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWhosOnSettings_WholeNumberForTime");
                    }
                }
                
                /// <summary>
                ///   Indicates the wholenumber validator message for the Time Idle column header remove time interval items.
                /// </summary>
                public static string WholeNumberForTimeIdle {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWhosOnSettings_WholeNumberForTimeIdle");
                    }
                }
                
                /// <summary>
                ///   Indicates the wholenumber validator message for the Time Pending column header remove time interval items.
                /// </summary>
                public static string WholeNumberForTimePending {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWhosOnSettings_WholeNumberForTimePending");
                    }
                }
                
                /// <summary>
                ///   Indicates the wholenumber validator message for the Time Removed column header remove time interval items.
                /// </summary>
                public static string WholeNumberForTimeRemoved {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmWhosOnSettings_WholeNumberForTimeRemoved");
                    }
                }
            }
            
            public static partial class Organization {
                
                public static class frmDepartment {
                    
                    /// <summary>
                    ///   Indicates the label text for the auto responder field.
                    /// </summary>
                    public static string AutoResponder {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_AutoResponder");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the autoresponder variables field.
                    /// </summary>
                    public static string AutoResponderVariables {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_AutoResponderVariables");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates a no agents available chat message indicator.
                    /// </summary>
                    public static string ChatNoAgentsAvailable {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_ChatNoAgentsAvailable");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the chat template field.
                    /// </summary>
                    public static string ChatTemplate {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_ChatTemplate");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the chat wait message field.
                    /// </summary>
                    public static string ChatWaitMessage {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_ChatWaitMessage");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the chat wait message variables field.
                    /// </summary>
                    public static string ChatWaitMessageVariables {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_ChatWaitMessageVariables");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the enable live chat field.
                    /// </summary>
                    public static string EnableLiveChat {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_EnableLiveChat");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates an error message to enter values into the required email from fields.
                    /// </summary>
                    public static string ErrorEnterEmailFields {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_ErrorEnterEmailFields");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the ForceSurvey field.
                    /// </summary>
                    public static string ForceSurvey {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_ForceSurvey");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the front line group field.
                    /// </summary>
                    public static string FrontLineGroup {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_FrontLineGroup");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the import frequency field.
                    /// </summary>
                    public static string ImportFrequency {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_ImportFrequency");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the include tickets with a resolution in auto delete field.
                    /// </summary>
                    public static string IncludeTicketsWithResolutionsInAutoDelete {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_IncludeTicketsWithResolutionsInAutoDelete");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates a knowledge base search category header.
                    /// </summary>
                    public static string KBSearchCategory {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_KBSearchCategory");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the KBSearchMaxResults field.
                    /// </summary>
                    public static string KBSearchMaxResults {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_KBSearchMaxResults");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the next in queue message field.
                    /// </summary>
                    public static string NextInQueueMessage {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_NextInQueueMessage");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the next in queue message variables field.
                    /// </summary>
                    public static string NextInQueueVariables {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_NextInQueueVariables");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates a header text to display in a frame border for pop settings.
                    /// </summary>
                    public static string Pop {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_Pop");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the POP Allow New Tickets option.
                    /// </summary>
                    public static string PopAllowNewTickets {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_PopAllowNewTickets");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates a server connection failure message.
                    /// </summary>
                    public static string POPConnectionFailed {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_POPConnectionFailed");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the connection failed login error message.
                    /// </summary>
                    public static string POPConnectionFailedLogin {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_POPConnectionFailedLogin");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates a could not etablish a connection message.
                    /// </summary>
                    public static string POPConnectionFailedNoConnect {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_POPConnectionFailedNoConnect");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates a successful connection message.
                    /// </summary>
                    public static string POPConnectionSucceeded {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_POPConnectionSucceeded");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates an import warning message for pop settings.
                    /// </summary>
                    public static string POPImportWarningLabel {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_POPImportWarningLabel");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the login name field.
                    /// </summary>
                    public static string PopLoginName {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_PopLoginName");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the login password field.
                    /// </summary>
                    public static string PopLoginPassword {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_PopLoginPassword");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the PostChatMessage field.
                    /// </summary>
                    public static string PostChatMessage {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_PostChatMessage");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the PostTicketMessage field.
                    /// </summary>
                    public static string PostTicketMessage {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_PostTicketMessage");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates an label text for the PreChatMessage field.
                    /// </summary>
                    public static string PreChatMessage {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_PreChatMessage");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the PreTicketMessage field.
                    /// </summary>
                    public static string PreTicketMessage {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_PreTicketMessage");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates a label for the queue wait time per chat.
                    /// </summary>
                    public static string QueueWaitTimePerChat {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_QueueWaitTimePerChat");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the restricted to member agents field.
                    /// </summary>
                    public static string RestrictedToMemberAgents {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_RestrictedToMemberAgents");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates a label for the seconds per chat label.
                    /// </summary>
                    public static string SecondsPerChat {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_SecondsPerChat");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the AutoClose Notification option.
                    /// </summary>
                    public static string SendNotificationOnAutoClose {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_SendNotificationOnAutoClose");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates a label for the server port.
                    /// </summary>
                    public static string ServerPort {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_ServerPort");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates a category header text for the sub navigation on the screen.
                    /// </summary>
                    public static string Smtp {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_Smtp");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the survey to offer field.
                    /// </summary>
                    public static string SurveyToOffer {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_SurveyToOffer");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the Ticket Require Resolutions field.
                    /// </summary>
                    public static string TicketRequireResolutions {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_TicketRequireResolutions");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates a description for the checkbox to enable ticket submissions in a department.
                    /// </summary>
                    public static string TicketsEnabledCheckboxDescription {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_TicketsEnabledCheckboxDescription");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates a checkbox title to require email verification on ticket submissions.
                    /// </summary>
                    public static string TicketsRequireEmailVerificationCheckboxDesc {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_TicketsRequireEmailVerificationCheckboxDesc");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the role required to make ticket submissions field.
                    /// </summary>
                    public static string TicketsRequireRole {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_TicketsRequireRole");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the ticket template field.
                    /// </summary>
                    public static string TicketTemplate {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_TicketTemplate");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the time before ticket is automatically closed by the system field.
                    /// </summary>
                    public static string TimeBeforeAutoClose {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_TimeBeforeAutoClose");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the time before spam is automatically deleted by the system field.
                    /// </summary>
                    public static string TimeBeforeAutoDelete {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_TimeBeforeAutoDelete");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the time before ticket is automatically deleted by the system field.
                    /// </summary>
                    public static string TimeBeforeAutoPurge {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_TimeBeforeAutoPurge");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the time before purging the system of spam field.
                    /// </summary>
                    public static string TimeBeforeAutoPurgeSpam {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_TimeBeforeAutoPurgeSpam");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the include view online text in ticket detail by email on submission field.
                    /// </summary>
                    public static string ViewTicketOnlineText {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartment_ViewTicketOnlineText");
                        }
                    }
                }
                
                public static class frmDepartments {
                    
                    /// <summary>
                    ///   Indicates a header text in the department grid list for the POP account status.
                    /// </summary>
                    public static string PopAccount {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmDepartments_PopAccount");
                        }
                    }
                }
                
                public static class frmGroup {
                    
                    /// <summary>
                    ///   Indicates a label for the alert address.
                    /// </summary>
                    public static string AlertAddress {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmGroup_AlertAddress");
                        }
                    }
                    
                    /// <summary>
                    ///   Indiciates the label text for the label text for the always alert option.
                    /// </summary>
                    public static string AlertAlways {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmGroup_AlertAlways");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label description for the group alert field.
                    /// </summary>
                    public static string AlertOption {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmGroup_AlertOption");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the when no agent is available option.
                    /// </summary>
                    public static string AlertWhenNoAgent {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmGroup_AlertWhenNoAgent");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates a header text for the chat available grid.
                    /// </summary>
                    public static string ChatAvailable {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmGroup_ChatAvailable");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates a category header text for the chat time estimates.
                    /// </summary>
                    public static string ChatTimeEstimates {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmGroup_ChatTimeEstimates");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates no AlertAddress defined error message.
                    /// </summary>
                    public static string ErrorNoAlertAddress {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmGroup_ErrorNoAlertAddress");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the max new tickets field.
                    /// </summary>
                    public static string MaxNewTickets {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmGroup_MaxNewTickets");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the never alert option.
                    /// </summary>
                    public static string NeverAlert {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmGroup_NeverAlert");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates a category header text for the ticket time estimates.
                    /// </summary>
                    public static string TicketTimeEstimates {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmGroup_TicketTimeEstimates");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the ticket weight field.
                    /// </summary>
                    public static string TicketWeight {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmGroup_TicketWeight");
                        }
                    }
                }
                
                public static class frmGroups {
                    
                    /// <summary>
                    ///   Indicates a front line group deletion error message.
                    /// </summary>
                    public static string ErrorDeleteFrontLineGroup {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmGroups_ErrorDeleteFrontLineGroup");
                        }
                    }
                    
                    /// <summary>
                    ///   Indiciates the ticket distribution method title.
                    /// </summary>
                    public static string TicketDistributionMethod {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmGroups_TicketDistributionMethod");
                        }
                    }
                }
                
                public static partial class frmUserInGroup {
                    
                    /// <summary>
                    ///   Indicates an alert administrator option.
                    /// </summary>
                    public static string AlertAdminOnLogout {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmUserInGroup_AlertAdminOnLogout");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates a label for the auto logout field.
                    /// </summary>
                    public static string AutoLogout {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmUserInGroup_AutoLogout");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the enable live chat field.
                    /// </summary>
                    public static string EnableChat {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmUserInGroup_EnableChat");
                        }
                    }
                    
                    /// <summary>
                    ///   Indiciates the select a group to add error message.
                    /// </summary>
                    public static string ErrorSelectGroup {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmUserInGroup_ErrorSelectGroup");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicate a handoff when this user logs out.
                    /// </summary>
                    public static string HandoffTicketsOnLogout {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmUserInGroup_HandoffTicketsOnLogout");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates a label for the hours Idle field.
                    /// </summary>
                    public static string HoursIdle {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmUserInGroup_HoursIdle");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates the label text for the max active tickets field.
                    /// </summary>
                    public static string MaxActiveTickets {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmUserInGroup_MaxActiveTickets");
                        }
                    }
                    
                    /// <summary>
                    ///   Indicates a header text for the member agent screens.
                    /// </summary>
                    public static string Title {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.Organization.frmUserInGroup_Title");
                        }
                    }
                }
            }
        }
    }
}
