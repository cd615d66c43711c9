namespace BridaNix.Data
{
    using System;
    
    
    public static partial class Strings {
        public static partial class Content {
            public static partial class frmKBOverview {
                public static string Last7Days {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmKBOverview_Last7Days");
                    }
                }
                
                public static string NewArticles {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmKBOverview_NewArticles");
                    }
                }
                
                public static string RecentlyChangedArticles {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmKBOverview_RecentlyChangedArticles");
                    }
                }
                
                public static string StatsDisclaimer {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmKBOverview_StatsDisclaimer");
                    }
                }
                
                public static string Title {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmKBOverview_TITLE");
                    }
                }
                
                public static string TopArticles {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmKBOverview_TopArticles");
                    }
                }
                
                public static string TopEmptySearches {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmKBOverview_TopEmptySearches");
                    }
                }
                
                public static string TopNoClickSearches {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmKBOverview_TopNoClickSearches");
                    }
                }
                
                public static string TopSuccessfulSearches {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmKBOverview_TopSuccessfulSearches");
                    }
                }
            }
            
            public static class frmKBPreview {
                public static string LanguageDropDownName {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmKBPreview_LanguageDropDownName");
                    }
                }
                
                public static string LastModified {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmKBPreview_LastModified");
                    }
                }
                
                public static string Stats {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmKBPreview_Stats");
                    }
                }
                
                public static string StatsFormatter {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmKBPreview_StatsFormatter");
                    }
                }
                
                public static string Title {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmKBPreview_Title");
                    }
                }
            }
            
            public static class frmKBSearch {
                public static string DateLastReviewed {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmKBSearch_DateLastReviewed");
                    }
                }
                
                public static string DateModified {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmKBSearch_DateModified");
                    }
                }
                
                public static string PrivateArticles {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmKBSearch_PrivateArticles");
                    }
                }
                
                public static string PublicArticles {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmKBSearch_PublicArticles");
                    }
                }
                
                public static string Stale {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmKBSearch_Stale");
                    }
                }
            }
            
            public static class frmNewsItem {
                public static string ErrorInvalidDateFormat {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmNewsItem_ErrorInvalidDateFormat");
                    }
                }
                
                public static string Title {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmNewsItem_TITLE");
                    }
                }
                
                public static string TranslationAlreadyLinked {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmNewsItem_TranslationAlreadyLinked");
                    }
                }
            }
            
            public static class frmNewsItems {
                public static string Counter {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmNewsItems_Counter");
                    }
                }
            }
            
            public static class frmNewsItemSearch {
                public static string PrivateItems {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmNewsItemSearch_PrivateItems");
                    }
                }
                
                public static string PublicItems {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Content.frmNewsItemSearch_PublicItems");
                    }
                }
            }
        }
        
        public static class EmailReport {
            public static string ErrorNoCustomReports {
                get {
                    return EvbeDex.Common.ResourceManager.GetGlobalResourceString("EmailReport_ErrorNoCustomReports");
                }
            }
        }
        
        public static class Errors {
            public static class Activation {
                public static string EmailIncorrect {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Errors.Activation_EmailIncorrect");
                    }
                }
                
                public static string InvalidLicenseKey {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Errors.Activation_InvalidLicenseKey");
                    }
                }
                
                public static string KeyDoesNotExist {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Errors.Activation_KeyDoesNotExist");
                    }
                }
                
                public static string KeyForWrongProduct {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Errors.Activation_KeyForWrongProduct");
                    }
                }
                
                public static string KeyNotEnteredCorrectly {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Errors.Activation_KeyNotEnteredCorrectly");
                    }
                }
                
                public static string LeaseExpired {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Errors.Activation_LeaseExpired");
                    }
                }
                
                public static string LicenseDisabled {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Errors.Activation_LicenseDisabled");
                    }
                }
                
                public static string LicenseExpired {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Errors.Activation_LicenseExpired");
                    }
                }
                
                public static string NoEmailAddress {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Errors.Activation_NoEmailAddress");
                    }
                }
                
                public static string NoPassword {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Errors.Activation_NoPassword");
                    }
                }
                
                public static string OutOfActivations {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Errors.Activation_OutOfActivations");
                    }
                }
                
                public static string PasswordIncorrect {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Errors.Activation_PasswordIncorrect");
                    }
                }
                
                public static string ProblemActivating {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Errors.Activation_ProblemActivating");
                    }
                }
                
                public static string TrialExpired {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Errors.Activation_TrialExpired");
                    }
                }
            }
        }
        
        public static class frmError {
            public static string Error {
                get {
                    return EvbeDex.Common.ResourceManager.GetGlobalResourceString("frmError_Error");
                }
            }
            
            public static string ErrorMessage {
                get {
                    return EvbeDex.Common.ResourceManager.GetGlobalResourceString("frmError_ErrorMessage");
                }
            }
            
            public static string Title {
                get {
                    return EvbeDex.Common.ResourceManager.GetGlobalResourceString("frmError_TITLE");
                }
            }
        }
        
        public static class HyperPager {
            public static string First {
                get {
                    return EvbeDex.Common.ResourceManager.GetGlobalResourceString("HyperPager_First");
                }
            }
            
            public static string Last {
                get {
                    return EvbeDex.Common.ResourceManager.GetGlobalResourceString("HyperPager_Last");
                }
            }
            
            public static string TotalFormatString {
                get {
                    return EvbeDex.Common.ResourceManager.GetGlobalResourceString("HyperPager_TotalFormatString");
                }
            }
        }
        
        public static class Login {
            public static string DatabaseUpgradeError {
                get {
                    return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Login_DatabaseUpgradeError");
                }
            }
            
            public static string Example {
                get {
                    return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Login_Example");
                }
            }
            
            public static string Fail {
                get {
                    return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Login_Fail");
                }
            }
            
            public static string Help {
                get {
                    return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Login_Help");
                }
            }
            
            public static string LanguageOfBrowser {
                get {
                    return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Login_LanguageOfBrowser");
                }
            }
            
            public static string PleaseLogin {
                get {
                    return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Login_PleaseLogin");
                }
            }
            
            public static string RememberMe {
                get {
                    return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Login_RememberMe");
                }
            }
        }
        
        public static partial class Main {
            public static class Default {
                public static string PasswordEmailSent {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.Default_PasswordEmailSent");
                    }
                }
                
                public static string RegistrationThankYou {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.Default_RegistrationThankYou");
                    }
                }
                
                public static string Title {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.Default_TITLE");
                    }
                }
                
                public static string VerificationRequired {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.Default_VerificationRequired");
                    }
                }
            }
            
            public static class frmForgotPassword {
                public static string ErrorUserNotFound {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmForgotPassword_ErrorUserNotFound");
                    }
                }
                
                public static string Instructions {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmForgotPassword_Instructions");
                    }
                }
                
                public static string RegisteredEmail {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmForgotPassword_RegisteredEmail");
                    }
                }
                
                public static string Title {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmForgotPassword_Title");
                    }
                }
            }
            
            public static class frmKBArticle {
                public static string NeedsReview {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmKBArticle_NeedsReview");
                    }
                }
            }
            
            public static class frmKBCategory {
                public static string ArticlesInX {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmKBCategory_ArticlesInX");
                    }
                }
                
                public static string RSSNameNewestArticles {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmKBCategory_RSSNameNewestArticles");
                    }
                }
                
                public static string Title {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmKBCategory_Title");
                    }
                }
            }
            
            public static class frmKBSearch {
                public static string Title {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmKBSearch_Title");
                    }
                }
                
                public static string TitleFirstEntry {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmKBSearch_TitleFirstEntry");
                    }
                }
            }
            
            public static class frmMySettings {
                public static string AccountNotVerified {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmMySettings_AccountNotVerified");
                    }
                }
                
                public static string DetailsSaved {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmMySettings_DetailsSaved");
                    }
                }
                
                public static string Error_EmailInvalid {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmMySettings_Error.EmailInvalid");
                    }
                }
                
                public static string IncorrectPassword {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmMySettings_IncorrectPassword");
                    }
                }
                
                public static string PasswordSaved {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmMySettings_PasswordSaved");
                    }
                }
                
                public static string VerificationCannotBeSentTooSoon {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmMySettings_VerificationCannotBeSentTooSoon");
                    }
                }
                
                public static string VerificationSent {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmMySettings_VerificationSent");
                    }
                }
            }
            
            public static class frmNews {
                public static string RssNameNewItems {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmNews_RssNameNewItems");
                    }
                }
            }
            
            public static class frmNewTicket {
                public static string CaptchaLabel {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmNewTicket_CaptchaLabel");
                    }
                }
                
                public static string CustomFieldBlurb {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmNewTicket_CustomFieldBlurb");
                    }
                }
                
                public static string CustomFieldPreBlurb {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmNewTicket_CustomFieldPreBlurb");
                    }
                }
                
                public static string ErrorChooseDepartment {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmNewTicket_ErrorChooseDepartment");
                    }
                }
                
                public static string ErrorDisallowedAttachment {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmNewTicket_ErrorDisallowedAttachment");
                    }
                }
                
                public static string ErrorFailedCaptcha {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmNewTicket_ErrorFailedCaptcha");
                    }
                }
                
                public static string ErrorRequired {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmNewTicket_ErrorRequired");
                    }
                }
                
                public static string ErrorSubjectAndMessageRequired {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmNewTicket_ErrorSubjectAndMessageRequired");
                    }
                }
                
                public static string InformationLookup {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmNewTicket_InformationLookup");
                    }
                }
                
                public static string InformationLookupBlurb {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmNewTicket_InformationLookupBlurb");
                    }
                }
                
                public static string MessageBody {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmNewTicket_MessageBody");
                    }
                }
                
                public static string MessageContents {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmNewTicket_MessageContents");
                    }
                }
                
                public static string NewTicketNumber {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmNewTicket_NewTicketNumber");
                    }
                }
                
                public static string RelevantArticles {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmNewTicket_RelevantArticles");
                    }
                }
                
                public static string SearchType {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmNewTicket_SearchType");
                    }
                }
                
                public static string TicketsNotEnabled {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmNewTicket_TicketsNotEnabled");
                    }
                }
                
                public static string TicketSubmitted {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmNewTicket_TicketSubmitted");
                    }
                }
                
                public static string TicketSubmittedMessage {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmNewTicket_TicketSubmittedMessage");
                    }
                }
            }
            
            public static class frmRegister {
                public static string CatpchaLabel {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmRegister_CatpchaLabel");
                    }
                }
                
                public static string ChooseUsername {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmRegister_ChooseUsername");
                    }
                }
                
                public static string Error_EmailInUse {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmRegister_Error.EmailInUse");
                    }
                }
                
                public static string Error_EmailInvalid {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmRegister_Error.EmailInvalid");
                    }
                }
                
                public static string Error_FailedCaptcha {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmRegister_Error.FailedCaptcha");
                    }
                }
                
                public static string Error_MustEnterAllFields {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmRegister_Error.MustEnterAllFields");
                    }
                }
                
                public static string Error_UsernameInUse {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmRegister_Error.UsernameInUse");
                    }
                }
                
                public static string RegistrationNote {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmRegister_RegistrationNote");
                    }
                }
                
                public static string RememberMe {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmRegister_RememberMe");
                    }
                }
                
                public static string TimeZone {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmRegister_TimeZone");
                    }
                }
            }
            
            public static class frmSurvey {
                public static string TakenAlready {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmSurvey_TakenAlready");
                    }
                }
                
                public static string UnknownSurvey {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmSurvey_UnknownSurvey");
                    }
                }
            }
            
            public static class frmTicket {
                public static string MsgClosed {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmTicket_MsgClosed");
                    }
                }
                
                public static string ReplySaved {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmTicket_ReplySaved");
                    }
                }
                
                public static string Title {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmTicket_Title");
                    }
                }
            }
            
            public static class frmTickets {
                public static string Title {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmTickets_TITLE");
                    }
                }
            }
            
            public static class frmVerifyAccount {
                public static string AccountAlreadyVerified {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmVerifyAccount_AccountAlreadyVerified");
                    }
                }
                
                public static string AccountNotVerified {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmVerifyAccount_AccountNotVerified");
                    }
                }
                
                public static string AccountVerified {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmVerifyAccount_AccountVerified");
                    }
                }
                
                public static string Title {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmVerifyAccount_TITLE");
                    }
                }
                
                public static string VerificationResults {
                    get {
                        return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.frmVerifyAccount_VerificationResults");
                    }
                }
            }
            
            public static class KBPanels {
                public static class KBActionsPanel {
                    public static string AddComment {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.KBPanels.KBActionsPanel_AddComment");
                        }
                    }
                    
                    public static string EditArticle {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.KBPanels.KBActionsPanel_EditArticle");
                        }
                    }
                    
                    public static string Email {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.KBPanels.KBActionsPanel_Email");
                        }
                    }
                    
                    public static string FlagForReview {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.KBPanels.KBActionsPanel_FlagForReview");
                        }
                    }
                    
                    public static string MarkAsReviewed {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.KBPanels.KBActionsPanel_MarkAsReviewed");
                        }
                    }
                }
                
                public static class KBCommentsPanel {
                    public static string Title {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.KBPanels.KBCommentsPanel_Title");
                        }
                    }
                }
                
                public static class KBContentPanel {
                    public static string NoData {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.KBPanels.KBContentPanel_NoData");
                        }
                    }
                }
                
                public static class KBInfoPanel {
                    public static string Created {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.KBPanels.KBInfoPanel_Created");
                        }
                    }
                    
                    public static string Draft {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.KBPanels.KBInfoPanel_Draft");
                        }
                    }
                    
                    public static string LastReviewed {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.KBPanels.KBInfoPanel_LastReviewed");
                        }
                    }
                    
                    public static string Modified {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.KBPanels.KBInfoPanel_Modified");
                        }
                    }
                    
                    public static string Private {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.KBPanels.KBInfoPanel_Private");
                        }
                    }
                    
                    public static string Public {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.KBPanels.KBInfoPanel_Public");
                        }
                    }
                    
                    public static string Published {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.KBPanels.KBInfoPanel_Published");
                        }
                    }
                    
                    public static string Rating {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.KBPanels.KBInfoPanel_Rating");
                        }
                    }
                    
                    public static string RatingValue {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.KBPanels.KBInfoPanel_RatingValue");
                        }
                    }
                    
                    public static string Title {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.KBPanels.KBInfoPanel_Title");
                        }
                    }
                    
                    public static string Visibility {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.KBPanels.KBInfoPanel_Visibility");
                        }
                    }
                }
                
                public static class KBRelatedItemsPanel {
                    public static string Title {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.KBPanels.KBRelatedItemsPanel_Title");
                        }
                    }
                }
            }
            
            public static class NewsPanels {
                public static class NewsActionsPanel {
                    public static string AddComment {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.NewsPanels.NewsActionsPanel_AddComment");
                        }
                    }
                    
                    public static string EditNewsItem {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.NewsPanels.NewsActionsPanel_EditNewsItem");
                        }
                    }
                    
                    public static string Email {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.NewsPanels.NewsActionsPanel_Email");
                        }
                    }
                    
                    public static string FlagForReview {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.NewsPanels.NewsActionsPanel_FlagForReview");
                        }
                    }
                    
                    public static string MarkAsReviewed {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.NewsPanels.NewsActionsPanel_MarkAsReviewed");
                        }
                    }
                }
                
                public static class NewsBodyPanel {
                    public static string NoData {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.NewsPanels.NewsBodyPanel_NoData");
                        }
                    }
                }
            }
            
            public static partial class TicketPanels {
                public static class GetTicketListByEmail {
                    public static string Description {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.GetTicketListByEmail_Description");
                        }
                    }
                    
                    public static string EmailSent {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.GetTicketListByEmail_EmailSent");
                        }
                    }
                    
                    public static string ErrorAlreadySent {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.GetTicketListByEmail_ErrorAlreadySent");
                        }
                    }
                    
                    public static string ErrorNoneFound {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.GetTicketListByEmail_ErrorNoneFound");
                        }
                    }
                    
                    public static string ErrorProblemSending {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.GetTicketListByEmail_ErrorProblemSending");
                        }
                    }
                    
                    public static string SendTickets {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.GetTicketListByEmail_SendTickets");
                        }
                    }
                    
                    public static string Title {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.GetTicketListByEmail_Title");
                        }
                    }
                }
                
                public static class StartTicketPanel {
                    public static string Description {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.StartTicketPanel_Description");
                        }
                    }
                    
                    public static string StartNewTicket {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.StartTicketPanel_StartNewTicket");
                        }
                    }
                }
                
                public static class TicketActionsPanel {
                    public static string CloseTicket {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketActionsPanel_CloseTicket");
                        }
                    }
                    
                    public static string ReopenTicket {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketActionsPanel_ReopenTicket");
                        }
                    }
                    
                    public static string ReplyToTicket {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketActionsPanel_ReplyToTicket");
                        }
                    }
                }
                
                public static class TicketCloseForm {
                    public static string CloseDescription {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketCloseForm_CloseDescription");
                        }
                    }
                    
                    public static string SubmitText {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketCloseForm_SubmitText");
                        }
                    }
                    
                    public static string Title {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketCloseForm_Title");
                        }
                    }
                }
                
                public static class TicketInfoPanel {
                    public static string Created {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketInfoPanel_Created");
                        }
                    }
                    
                    public static string TicketNumber {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketInfoPanel_TicketNumber");
                        }
                    }
                    
                    public static string Title {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketInfoPanel_Title");
                        }
                    }
                    
                    public static string WaitingForCustomer {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketInfoPanel_WaitingForCustomer");
                        }
                    }
                }
                
                public static class TicketList {
                    public static string IdleStartTime {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketList_IdleStartTime");
                        }
                    }
                    
                    public static string NoTickets {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketList_NoTickets");
                        }
                    }
                    
                    public static string OpenDate {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketList_OpenDate");
                        }
                    }
                    
                    public static string RequiresEmailVerification {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketList_RequiresEmailVerification");
                        }
                    }
                    
                    public static string RequiresRegistration {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketList_RequiresRegistration");
                        }
                    }
                    
                    public static string Title {
                        get {
                            return EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketList_Title");
                        }
                    }
                }
            }
        }
    }
}
