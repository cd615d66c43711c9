using System;

#pragma warning disable 1591

namespace BridaNix.Data {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public static partial class Strings {

        /// <summary>
        ///   This class represents resources which are found in the Main folder from the Global resource file;
        /// </summary>
        public static partial class Main {

            /// <summary>
            ///   This class represents resources which are found in the Main.TicketPanels folder from the Global resource file;
            /// </summary>
            public static partial class TicketPanels {

                /// <summary>
                ///   This class represents resources which are found in the Main.TicketPanels.TicketListActionsPanel folder from the Global resource file;
                /// </summary>
                public static class TicketListActionsPanel {
    
                    /// <summary>
                    ///   Looks up the Main.TicketPanels.TicketListActionsPanel_NewTicket localized string;
                    /// </summary>
                    public static string NewTicket {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketListActionsPanel_NewTicket");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.TicketPanels.TicketListActionsPanel_SearchTickets localized string;
                    /// </summary>
                    public static string SearchTickets {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketListActionsPanel_SearchTickets");
                        }
                    }
                }

                /// <summary>
                ///   This class represents resources which are found in the Main.TicketPanels.TicketLookupBox folder from the Global resource file;
                /// </summary>
                public static class TicketLookupBox {
    
                    /// <summary>
                    ///   Looks up the Main.TicketPanels.TicketLookupBox_Description localized string;
                    /// </summary>
                    public static string Description {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketLookupBox_Description");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.TicketPanels.TicketLookupBox_ErrorNotFound localized string;
                    /// </summary>
                    public static string ErrorNotFound {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketLookupBox_ErrorNotFound");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.TicketPanels.TicketLookupBox_Title localized string;
                    /// </summary>
                    public static string Title {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketLookupBox_Title");
                        }
                    }
                }

                /// <summary>
                ///   This class represents resources which are found in the Main.TicketPanels.TicketReplyForm folder from the Global resource file;
                /// </summary>
                public static class TicketReplyForm {
    
                    /// <summary>
                    ///   Looks up the Main.TicketPanels.TicketReplyForm_ErrorRequired localized string;
                    /// </summary>
                    public static string ErrorRequired {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketReplyForm_ErrorRequired");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.TicketPanels.TicketReplyForm_MessageBody localized string;
                    /// </summary>
                    public static string MessageBody {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketReplyForm_MessageBody");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.TicketPanels.TicketReplyForm_Submit localized string;
                    /// </summary>
                    public static string Submit {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketReplyForm_Submit");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.TicketPanels.TicketReplyForm_Title localized string;
                    /// </summary>
                    public static string Title {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.TicketPanels.TicketReplyForm_Title");
                        }
                    }
                }
            }

            /// <summary>
            ///   This class represents resources which are found in the Main.WebParts folder from the Global resource file;
            /// </summary>
            public static class WebParts {

                /// <summary>
                ///   This class represents resources which are found in the Main.WebParts.ActionsSidePanel folder from the Global resource file;
                /// </summary>
                public static class ActionsSidePanel {
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.ActionsSidePanel_SearchKB localized string;
                    /// </summary>
                    public static string SearchKB {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.ActionsSidePanel_SearchKB");
                        }
                    }
                }

                /// <summary>
                ///   This class represents resources which are found in the Main.WebParts.CustomerActionButtons folder from the Global resource file;
                /// </summary>
                public static class CustomerActionButtons {
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.CustomerActionButtons_AgentInterfaceSubTitle localized string;
                    /// </summary>
                    public static string AgentInterfaceSubTitle {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.CustomerActionButtons_AgentInterfaceSubTitle");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.CustomerActionButtons_AgentInterfaceTitle localized string;
                    /// </summary>
                    public static string AgentInterfaceTitle {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.CustomerActionButtons_AgentInterfaceTitle");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.CustomerActionButtons_KBSubTitle localized string;
                    /// </summary>
                    public static string KBSubTitle {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.CustomerActionButtons_KBSubTitle");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.CustomerActionButtons_MyAccountSubTitle localized string;
                    /// </summary>
                    public static string MyAccountSubTitle {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.CustomerActionButtons_MyAccountSubTitle");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.CustomerActionButtons_NewsSubTitle localized string;
                    /// </summary>
                    public static string NewsSubTitle {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.CustomerActionButtons_NewsSubTitle");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.CustomerActionButtons_RegisterSubTitle localized string;
                    /// </summary>
                    public static string RegisterSubTitle {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.CustomerActionButtons_RegisterSubTitle");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.CustomerActionButtons_RegisterSubTitleOptional localized string;
                    /// </summary>
                    public static string RegisterSubTitleOptional {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.CustomerActionButtons_RegisterSubTitleOptional");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.CustomerActionButtons_SubmitTicketSubTitle localized string;
                    /// </summary>
                    public static string SubmitTicketSubTitle {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.CustomerActionButtons_SubmitTicketSubTitle");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.CustomerActionButtons_SubmitTicketTitle localized string;
                    /// </summary>
                    public static string SubmitTicketTitle {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.CustomerActionButtons_SubmitTicketTitle");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.CustomerActionButtons_ViewTicketsSubTitle localized string;
                    /// </summary>
                    public static string ViewTicketsSubTitle {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.CustomerActionButtons_ViewTicketsSubTitle");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.CustomerActionButtons_ViewTicketsTitle localized string;
                    /// </summary>
                    public static string ViewTicketsTitle {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.CustomerActionButtons_ViewTicketsTitle");
                        }
                    }
                }

                /// <summary>
                ///   This class represents resources which are found in the Main.WebParts.CustomerLogin folder from the Global resource file;
                /// </summary>
                public static class CustomerLogin {
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.CustomerLogin_AgentInterface localized string;
                    /// </summary>
                    public static string AgentInterface {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.CustomerLogin_AgentInterface");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.CustomerLogin_AgentRole localized string;
                    /// </summary>
                    public static string AgentRole {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.CustomerLogin_AgentRole");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.CustomerLogin_ForgotPassword localized string;
                    /// </summary>
                    public static string ForgotPassword {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.CustomerLogin_ForgotPassword");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.CustomerLogin_LoggedInAs localized string;
                    /// </summary>
                    public static string LoggedInAs {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.CustomerLogin_LoggedInAs");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.CustomerLogin_RememberMe localized string;
                    /// </summary>
                    public static string RememberMe {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.CustomerLogin_RememberMe");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.CustomerLogin_SysAdminRole localized string;
                    /// </summary>
                    public static string SysAdminRole {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.CustomerLogin_SysAdminRole");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.CustomerLogin_Title localized string;
                    /// </summary>
                    public static string Title {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.CustomerLogin_Title");
                        }
                    }
                }

                /// <summary>
                ///   This class represents resources which are found in the Main.WebParts.ImportantLinks folder from the Global resource file;
                /// </summary>
                public static class ImportantLinks {
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.ImportantLinks_Title localized string;
                    /// </summary>
                    public static string Title {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.ImportantLinks_Title");
                        }
                    }
                }

                /// <summary>
                ///   This class represents resources which are found in the Main.WebParts.KBAllArticles folder from the Global resource file;
                /// </summary>
                public static class KBAllArticles {
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.KBAllArticles_TITLE localized string;
                    /// </summary>
                    public static string Title {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.KBAllArticles_TITLE");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.KBAllArticles_TitleInRoot localized string;
                    /// </summary>
                    public static string TitleInRoot {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.KBAllArticles_TitleInRoot");
                        }
                    }
                }

                /// <summary>
                ///   This class represents resources which are found in the Main.WebParts.KBCategoriesPanel folder from the Global resource file;
                /// </summary>
                public static class KBCategoriesPanel {
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.KBCategoriesPanel_Articles localized string;
                    /// </summary>
                    public static string Articles {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.KBCategoriesPanel_Articles");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.KBCategoriesPanel_ParentCategorySubject localized string;
                    /// </summary>
                    public static string ParentCategorySubject {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.KBCategoriesPanel_ParentCategorySubject");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.KBCategoriesPanel_Title localized string;
                    /// </summary>
                    public static string Title {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.KBCategoriesPanel_Title");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.KBCategoriesPanel_TitleSub localized string;
                    /// </summary>
                    public static string TitleSub {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.KBCategoriesPanel_TitleSub");
                        }
                    }
                }

                /// <summary>
                ///   This class represents resources which are found in the Main.WebParts.KBCategoriesWithPopularArticlesPanel folder from the Global resource file;
                /// </summary>
                public static class KBCategoriesWithPopularArticlesPanel {
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.KBCategoriesWithPopularArticlesPanel_Title localized string;
                    /// </summary>
                    public static string Title {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.KBCategoriesWithPopularArticlesPanel_Title");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.KBCategoriesWithPopularArticlesPanel_TitleSub localized string;
                    /// </summary>
                    public static string TitleSub {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.KBCategoriesWithPopularArticlesPanel_TitleSub");
                        }
                    }
                }

                /// <summary>
                ///   This class represents resources which are found in the Main.WebParts.KBPopularArticles folder from the Global resource file;
                /// </summary>
                public static class KBPopularArticles {
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.KBPopularArticles_MoreArticles localized string;
                    /// </summary>
                    public static string MoreArticles {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.KBPopularArticles_MoreArticles");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.KBPopularArticles_Title localized string;
                    /// </summary>
                    public static string Title {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.KBPopularArticles_Title");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.KBPopularArticles_TitleWithDays localized string;
                    /// </summary>
                    public static string TitleWithDays {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.KBPopularArticles_TitleWithDays");
                        }
                    }
                }

                /// <summary>
                ///   This class represents resources which are found in the Main.WebParts.KBRecentlyAddedArticles folder from the Global resource file;
                /// </summary>
                public static class KBRecentlyAddedArticles {
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.KBRecentlyAddedArticles_DateAdded localized string;
                    /// </summary>
                    public static string DateAdded {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.KBRecentlyAddedArticles_DateAdded");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.KBRecentlyAddedArticles_Title localized string;
                    /// </summary>
                    public static string Title {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.KBRecentlyAddedArticles_Title");
                        }
                    }
                }

                /// <summary>
                ///   This class represents resources which are found in the Main.WebParts.KBSearch folder from the Global resource file;
                /// </summary>
                public static class KBSearch {
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.KBSearch_ArticleContent localized string;
                    /// </summary>
                    public static string ArticleContent {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.KBSearch_ArticleContent");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.KBSearch_SearchType localized string;
                    /// </summary>
                    public static string SearchType {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.KBSearch_SearchType");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.KBSearch_Title localized string;
                    /// </summary>
                    public static string Title {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.KBSearch_Title");
                        }
                    }
                }

                /// <summary>
                ///   This class represents resources which are found in the Main.WebParts.KBSearchResults folder from the Global resource file;
                /// </summary>
                public static class KBSearchResults {
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.KBSearchResults_TITLE localized string;
                    /// </summary>
                    public static string Title {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.KBSearchResults_TITLE");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.KBSearchResults_TitleID localized string;
                    /// </summary>
                    public static string TitleID {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.KBSearchResults_TitleID");
                        }
                    }
                }

                /// <summary>
                ///   This class represents resources which are found in the Main.WebParts.LiveChatIndicator folder from the Global resource file;
                /// </summary>
                public static class LiveChatIndicator {
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.LiveChatIndicator_LiveChatOffline localized string;
                    /// </summary>
                    public static string LiveChatOffline {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.LiveChatIndicator_LiveChatOffline");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.LiveChatIndicator_LiveChatOfflineSendTicket localized string;
                    /// </summary>
                    public static string LiveChatOfflineSendTicket {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.LiveChatIndicator_LiveChatOfflineSendTicket");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.LiveChatIndicator_LiveChatOnline localized string;
                    /// </summary>
                    public static string LiveChatOnline {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.LiveChatIndicator_LiveChatOnline");
                        }
                    }
                }

                /// <summary>
                ///   This class represents resources which are found in the Main.WebParts.RecentNews folder from the Global resource file;
                /// </summary>
                public static class RecentNews {
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.RecentNews_MoreNews localized string;
                    /// </summary>
                    public static string MoreNews {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.RecentNews_MoreNews");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.RecentNews_Title localized string;
                    /// </summary>
                    public static string Title {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.RecentNews_Title");
                        }
                    }
                }

                /// <summary>
                ///   This class represents resources which are found in the Main.WebParts.SocialNetworkPart folder from the Global resource file;
                /// </summary>
                public static class SocialNetworkPart {
    
                    /// <summary>
                    ///   Looks up the Main.WebParts.SocialNetworkPart_Title localized string;
                    /// </summary>
                    public static string Title {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Main.WebParts.SocialNetworkPart_Title");
                        }
                    }
                }
            }
        }

        /// <summary>
        ///   This class represents resources which are found in the MasterPages folder from the Global resource file;
        /// </summary>
        public static class MasterPages {

            /// <summary>
            ///   This class represents resources which are found in the MasterPages.CustomerEntry folder from the Global resource file;
            /// </summary>
            public static class CustomerEntry {
    
                /// <summary>
                ///   Looks up the MasterPages.CustomerEntry_PoweredBy localized string;
                /// </summary>
                public static string PoweredBy {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("MasterPages.CustomerEntry_PoweredBy");
                    }
                }
            }
        }

        /// <summary>
        ///   This class represents resources which are found in the Menu folder from the Global resource file;
        /// </summary>
        public static class Menu {
    
            /// <summary>
            ///   Looks up the Menu_ByCategory localized string;
            /// </summary>
            public static string ByCategory {
                get {
                    return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Menu_ByCategory");
                }
            }
    
            /// <summary>
            ///   Looks up the Menu_ByEventGroup localized string;
            /// </summary>
            public static string ByEventGroup {
                get {
                    return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Menu_ByEventGroup");
                }
            }
    
            /// <summary>
            ///   Looks up the MENU_HelpForThisPage localized string;
            /// </summary>
            public static string HelpForThisPage {
                get {
                    return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("MENU_HelpForThisPage");
                }
            }
    
            /// <summary>
            ///   Looks up the MENU_HelpSearch localized string;
            /// </summary>
            public static string HelpSearch {
                get {
                    return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("MENU_HelpSearch");
                }
            }
    
            /// <summary>
            ///   Looks up the MENU_HelpTopics localized string;
            /// </summary>
            public static string HelpTopics {
                get {
                    return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("MENU_HelpTopics");
                }
            }
    
            /// <summary>
            ///   Looks up the MENU_MarkAsPriority localized string;
            /// </summary>
            public static string MarkAsPriority {
                get {
                    return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("MENU_MarkAsPriority");
                }
            }
    
            /// <summary>
            ///   Looks up the MENU_MarkAsStatus localized string;
            /// </summary>
            public static string MarkAsStatus {
                get {
                    return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("MENU_MarkAsStatus");
                }
            }
    
            /// <summary>
            ///   Looks up the MENU_SendAndMark localized string;
            /// </summary>
            public static string SendAndMark {
                get {
                    return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("MENU_SendAndMark");
                }
            }
    
            /// <summary>
            ///   Looks up the MENU_SendAndTransfer localized string;
            /// </summary>
            public static string SendAndTransfer {
                get {
                    return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("MENU_SendAndTransfer");
                }
            }
    
            /// <summary>
            ///   Looks up the MENU_Ticket_PinTicket localized string;
            /// </summary>
            public static string Ticket_PinTicket {
                get {
                    return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("MENU_Ticket_PinTicket");
                }
            }
    
            /// <summary>
            ///   Looks up the MENU_Ticket_Purge localized string;
            /// </summary>
            public static string Ticket_Purge {
                get {
                    return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("MENU_Ticket_Purge");
                }
            }
    
            /// <summary>
            ///   Looks up the MENU_Ticket_PurgeAll localized string;
            /// </summary>
            public static string Ticket_PurgeAll {
                get {
                    return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("MENU_Ticket_PurgeAll");
                }
            }
    
            /// <summary>
            ///   Looks up the MENU_Ticket_UnPinTicket localized string;
            /// </summary>
            public static string Ticket_UnPinTicket {
                get {
                    return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("MENU_Ticket_UnPinTicket");
                }
            }
        }

        /// <summary>
        ///   This class represents resources which are found in the ReportRender folder from the Global resource file;
        /// </summary>
        public static class ReportRender {
    
            /// <summary>
            ///   Looks up the ReportRender_NoData localized string;
            /// </summary>
            public static string NoData {
                get {
                    return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("ReportRender_NoData");
                }
            }
        }

        /// <summary>
        ///   This class represents resources which are found in the Reports folder from the Global resource file;
        /// </summary>
        public static class Reports {

            /// <summary>
            ///   This class represents resources which are found in the Reports.Controls folder from the Global resource file;
            /// </summary>
            public static class Controls {

                /// <summary>
                ///   This class represents resources which are found in the Reports.Controls.FilterProperties folder from the Global resource file;
                /// </summary>
                public static class FilterProperties {
    
                    /// <summary>
                    ///   Looks up the Reports.Controls.FilterProperties_FilterAgent localized string;
                    /// </summary>
                    public static string FilterAgent {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Reports.Controls.FilterProperties_FilterAgent");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Reports.Controls.FilterProperties_FilterDept localized string;
                    /// </summary>
                    public static string FilterDept {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Reports.Controls.FilterProperties_FilterDept");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Reports.Controls.FilterProperties_FilterGroup localized string;
                    /// </summary>
                    public static string FilterGroup {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Reports.Controls.FilterProperties_FilterGroup");
                        }
                    }
                }
            }

            /// <summary>
            ///   This class represents resources which are found in the Reports.frmCustomReport folder from the Global resource file;
            /// </summary>
            public static class frmCustomReport {
    
                /// <summary>
                ///   Looks up the Reports.frmCustomReport_EditCustomReport localized string;
                /// </summary>
                public static string EditCustomReport {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Reports.frmCustomReport_EditCustomReport");
                    }
                }
    
                /// <summary>
                ///   Looks up the Reports.frmCustomReport_ReportItems localized string;
                /// </summary>
                public static string ReportItems {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Reports.frmCustomReport_ReportItems");
                    }
                }
    
                /// <summary>
                ///   Looks up the Reports.frmCustomReport_TITLE localized string;
                /// </summary>
                public static string Title {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Reports.frmCustomReport_TITLE");
                    }
                }
            }

            /// <summary>
            ///   This class represents resources which are found in the Reports.frmCustomReportItem folder from the Global resource file;
            /// </summary>
            public static class frmCustomReportItem {
    
                /// <summary>
                ///   Looks up the Reports.frmCustomReportItem_TITLE localized string;
                /// </summary>
                public static string Title {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Reports.frmCustomReportItem_TITLE");
                    }
                }
            }

            /// <summary>
            ///   This class represents resources which are found in the Reports.frmCustomReports folder from the Global resource file;
            /// </summary>
            public static class frmCustomReports {
    
                /// <summary>
                ///   Looks up the Reports.frmCustomReports_TITLE localized string;
                /// </summary>
                public static string Title {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Reports.frmCustomReports_TITLE");
                    }
                }
            }

            /// <summary>
            ///   This class represents resources which are found in the Reports.frmEditCustomReport folder from the Global resource file;
            /// </summary>
            public static class frmEditCustomReport {
    
                /// <summary>
                ///   Looks up the Reports.frmEditCustomReport_NoNameText localized string;
                /// </summary>
                public static string NoNameText {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Reports.frmEditCustomReport_NoNameText");
                    }
                }
    
                /// <summary>
                ///   Looks up the Reports.frmEditCustomReport_ReportItem localized string;
                /// </summary>
                public static string ReportItem {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Reports.frmEditCustomReport_ReportItem");
                    }
                }
            }

            /// <summary>
            ///   This class represents resources which are found in the Reports.frmEditCustomReportItem folder from the Global resource file;
            /// </summary>
            public static class frmEditCustomReportItem {
    
                /// <summary>
                ///   Looks up the Reports.frmEditCustomReportItem_ErrorNoReport localized string;
                /// </summary>
                public static string ErrorNoReport {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Reports.frmEditCustomReportItem_ErrorNoReport");
                    }
                }
    
                /// <summary>
                ///   Looks up the Reports.frmEditCustomReportItem_ErrorReportNoName localized string;
                /// </summary>
                public static string ErrorReportNoName {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Reports.frmEditCustomReportItem_ErrorReportNoName");
                    }
                }
            }

            /// <summary>
            ///   This class represents resources which are found in the Reports.frmFavoriteReports folder from the Global resource file;
            /// </summary>
            public static class frmFavoriteReports {
    
                /// <summary>
                ///   Looks up the Reports.frmFavoriteReports_TITLE localized string;
                /// </summary>
                public static string Title {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Reports.frmFavoriteReports_TITLE");
                    }
                }
            }

            /// <summary>
            ///   This class represents resources which are found in the Reports.ViewReport folder from the Global resource file;
            /// </summary>
            public static class ViewReport {
    
                /// <summary>
                ///   Looks up the Reports.ViewReport_NoReportItems localized string;
                /// </summary>
                public static string NoReportItems {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Reports.ViewReport_NoReportItems");
                    }
                }
    
                /// <summary>
                ///   Looks up the Reports.ViewReport_TITLE localized string;
                /// </summary>
                public static string Title {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Reports.ViewReport_TITLE");
                    }
                }
    
                /// <summary>
                ///   Looks up the Reports.ViewReport_Unassigned localized string;
                /// </summary>
                public static string Unassigned {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Reports.ViewReport_Unassigned");
                    }
                }
            }
        }

        /// <summary>
        ///   This class represents resources which are found in the Roles folder from the Global resource file;
        /// </summary>
        public static class Roles {

            /// <summary>
            ///   This class represents resources which are found in the Roles.Agent folder from the Global resource file;
            /// </summary>
            public static class Agent {
    
                /// <summary>
                ///   Looks up the Roles.Agent_Plural localized string;
                /// </summary>
                public static string Plural {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Roles.Agent_Plural");
                    }
                }
            }

            /// <summary>
            ///   This class represents resources which are found in the Roles.AnonymousUsers folder from the Global resource file;
            /// </summary>
            public static class AnonymousUsers {
    
                /// <summary>
                ///   Looks up the Roles.AnonymousUsers_Plural localized string;
                /// </summary>
                public static string Plural {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Roles.AnonymousUsers_Plural");
                    }
                }
            }

            /// <summary>
            ///   This class represents resources which are found in the Roles.DatabaseAdministrator folder from the Global resource file;
            /// </summary>
            public static class DatabaseAdministrator {
    
                /// <summary>
                ///   Looks up the Roles.DatabaseAdministrator_Plural localized string;
                /// </summary>
                public static string Plural {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Roles.DatabaseAdministrator_Plural");
                    }
                }
            }

            /// <summary>
            ///   This class represents resources which are found in the Roles.DisabledUsers folder from the Global resource file;
            /// </summary>
            public static class DisabledUsers {
    
                /// <summary>
                ///   Looks up the Roles.DisabledUsers_Plural localized string;
                /// </summary>
                public static string Plural {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Roles.DisabledUsers_Plural");
                    }
                }
            }

            /// <summary>
            ///   This class represents resources which are found in the Roles.Everyone folder from the Global resource file;
            /// </summary>
            public static class Everyone {
    
                /// <summary>
                ///   Looks up the Roles.Everyone_Plural localized string;
                /// </summary>
                public static string Plural {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Roles.Everyone_Plural");
                    }
                }
            }

            /// <summary>
            ///   This class represents resources which are found in the Roles.Management folder from the Global resource file;
            /// </summary>
            public static class Management {
    
                /// <summary>
                ///   Looks up the Roles.Management_Plural localized string;
                /// </summary>
                public static string Plural {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Roles.Management_Plural");
                    }
                }
            }

            /// <summary>
            ///   This class represents resources which are found in the Roles.RegisteredUser folder from the Global resource file;
            /// </summary>
            public static class RegisteredUser {
    
                /// <summary>
                ///   Looks up the Roles.RegisteredUser_Plural localized string;
                /// </summary>
                public static string Plural {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Roles.RegisteredUser_Plural");
                    }
                }
            }

            /// <summary>
            ///   This class represents resources which are found in the Roles.SystemAdministrator folder from the Global resource file;
            /// </summary>
            public static class SystemAdministrator {
    
                /// <summary>
                ///   Looks up the Roles.SystemAdministrator_Plural localized string;
                /// </summary>
                public static string Plural {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Roles.SystemAdministrator_Plural");
                    }
                }
            }

            /// <summary>
            ///   This class represents resources which are found in the Roles.UnverifiedUsers folder from the Global resource file;
            /// </summary>
            public static class UnverifiedUsers {
    
                /// <summary>
                ///   Looks up the Roles.UnverifiedUsers_Plural localized string;
                /// </summary>
                public static string Plural {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Roles.UnverifiedUsers_Plural");
                    }
                }
            }

            /// <summary>
            ///   This class represents resources which are found in the Roles.VerifiedUser folder from the Global resource file;
            /// </summary>
            public static class VerifiedUser {
    
                /// <summary>
                ///   Looks up the Roles.VerifiedUser_Plural localized string;
                /// </summary>
                public static string Plural {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Roles.VerifiedUser_Plural");
                    }
                }
            }
        }

        /// <summary>
        ///   This class represents resources which are found in the Root folder from the Global resource file;
        /// </summary>
        public static class Root {
    
            /// <summary>
            ///   Looks up the Root_TITLE localized string;
            /// </summary>
            public static string Title {
                get {
                    return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Root_TITLE");
                }
            }
        }

        /// <summary>
        ///   This class represents resources which are found in the RssHandler folder from the Global resource file;
        /// </summary>
        public static class RssHandler {
    
            /// <summary>
            ///   Looks up the RssHandler_NewKbArticlesSubTitle localized string;
            /// </summary>
            public static string NewKbArticlesSubTitle {
                get {
                    return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("RssHandler_NewKbArticlesSubTitle");
                }
            }
    
            /// <summary>
            ///   Looks up the RssHandler_NewKbArticlesTitle localized string;
            /// </summary>
            public static string NewKbArticlesTitle {
                get {
                    return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("RssHandler_NewKbArticlesTitle");
                }
            }
    
            /// <summary>
            ///   Looks up the RssHandler_NewKbArticlesTitleWithCat localized string;
            /// </summary>
            public static string NewKbArticlesTitleWithCat {
                get {
                    return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("RssHandler_NewKbArticlesTitleWithCat");
                }
            }
    
            /// <summary>
            ///   Looks up the RssHandler_RecentNewsSubTitle localized string;
            /// </summary>
            public static string RecentNewsSubTitle {
                get {
                    return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("RssHandler_RecentNewsSubTitle");
                }
            }
    
            /// <summary>
            ///   Looks up the RssHandler_RecentNewsTitle localized string;
            /// </summary>
            public static string RecentNewsTitle {
                get {
                    return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("RssHandler_RecentNewsTitle");
                }
            }
        }

        /// <summary>
        ///   This class represents resources which are found in the Services folder from the Global resource file;
        /// </summary>
        public static class Services {

            /// <summary>
            ///   This class represents resources which are found in the Services.svcLocal folder from the Global resource file;
            /// </summary>
            public static class svcLocal {
    
                /// <summary>
                ///   Looks up the Services.svcLocal_Chats localized string;
                /// </summary>
                public static string Chats {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Services.svcLocal_Chats");
                    }
                }
    
                /// <summary>
                ///   Looks up the Services.svcLocal_CriticalChats localized string;
                /// </summary>
                public static string CriticalChats {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Services.svcLocal_CriticalChats");
                    }
                }
            }
        }

        /// <summary>
        ///   This class represents resources which are found in the Settings folder from the Global resource file;
        /// </summary>
        public static partial class Settings {

            /// <summary>
            ///   This class represents resources which are found in the Settings.CustomFields folder from the Global resource file;
            /// </summary>
            public static class CustomFields {

                /// <summary>
                ///   This class represents resources which are found in the Settings.CustomFields.frmFieldDefinition folder from the Global resource file;
                /// </summary>
                public static class frmFieldDefinition {
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmFieldDefinition_DataOptions localized string;
                    /// </summary>
                    public static string DataOptions {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmFieldDefinition_DataOptions");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmFieldDefinition_DataType localized string;
                    /// </summary>
                    public static string DataType {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmFieldDefinition_DataType");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmFieldDefinition_DefaultValue localized string;
                    /// </summary>
                    public static string DefaultValue {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmFieldDefinition_DefaultValue");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmFieldDefinition_StaticFieldBlurb localized string;
                    /// </summary>
                    public static string StaticFieldBlurb {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmFieldDefinition_StaticFieldBlurb");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmFieldDefinition_Title localized string;
                    /// </summary>
                    public static string Title {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmFieldDefinition_Title");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmFieldDefinition_UseCurrentDateAsDefault localized string;
                    /// </summary>
                    public static string UseCurrentDateAsDefault {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmFieldDefinition_UseCurrentDateAsDefault");
                        }
                    }
                }

                /// <summary>
                ///   This class represents resources which are found in the Settings.CustomFields.frmFieldDefinitions folder from the Global resource file;
                /// </summary>
                public static class frmFieldDefinitions {
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmFieldDefinitions_DataType localized string;
                    /// </summary>
                    public static string DataType {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmFieldDefinitions_DataType");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmFieldDefinitions_Error_CannotDeleteBuiltInField localized string;
                    /// </summary>
                    public static string Error_CannotDeleteBuiltInField {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmFieldDefinitions_Error_CannotDeleteBuiltInField");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmFieldDefinitions_TicketAndChat localized string;
                    /// </summary>
                    public static string TicketAndChat {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmFieldDefinitions_TicketAndChat");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmFieldDefinitions_Title localized string;
                    /// </summary>
                    public static string Title {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmFieldDefinitions_Title");
                        }
                    }
                }

                /// <summary>
                ///   This class represents resources which are found in the Settings.CustomFields.frmSearchDefinition folder from the Global resource file;
                /// </summary>
                public static class frmSearchDefinition {
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmSearchDefinition_Inputs localized string;
                    /// </summary>
                    public static string Inputs {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmSearchDefinition_Inputs");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmSearchDefinition_InputVariableNumber localized string;
                    /// </summary>
                    public static string InputVariableNumber {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmSearchDefinition_InputVariableNumber");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmSearchDefinition_IsPasswordField localized string;
                    /// </summary>
                    public static string IsPasswordField {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmSearchDefinition_IsPasswordField");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmSearchDefinition_Outputs localized string;
                    /// </summary>
                    public static string Outputs {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmSearchDefinition_Outputs");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmSearchDefinition_Query localized string;
                    /// </summary>
                    public static string Query {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmSearchDefinition_Query");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmSearchDefinition_QueryParameterName localized string;
                    /// </summary>
                    public static string QueryParameterName {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmSearchDefinition_QueryParameterName");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmSearchDefinition_QueryType localized string;
                    /// </summary>
                    public static string QueryType {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmSearchDefinition_QueryType");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmSearchDefinition_ResultFieldQuery localized string;
                    /// </summary>
                    public static string ResultFieldQuery {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmSearchDefinition_ResultFieldQuery");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmSearchDefinition_SqlConnectionString localized string;
                    /// </summary>
                    public static string SqlConnectionString {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmSearchDefinition_SqlConnectionString");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmSearchDefinition_SqlQuery localized string;
                    /// </summary>
                    public static string SqlQuery {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmSearchDefinition_SqlQuery");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmSearchDefinition_Title localized string;
                    /// </summary>
                    public static string Title {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmSearchDefinition_Title");
                        }
                    }
                }

                /// <summary>
                ///   This class represents resources which are found in the Settings.CustomFields.frmSearchDefinitions folder from the Global resource file;
                /// </summary>
                public static class frmSearchDefinitions {
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmSearchDefinitions_QueryType localized string;
                    /// </summary>
                    public static string QueryType {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmSearchDefinitions_QueryType");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmSearchDefinitions_Title localized string;
                    /// </summary>
                    public static string Title {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmSearchDefinitions_Title");
                        }
                    }
                }

                /// <summary>
                ///   This class represents resources which are found in the Settings.CustomFields.frmTemplate folder from the Global resource file;
                /// </summary>
                public static class frmTemplate {
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmTemplate_FieldDefinitions localized string;
                    /// </summary>
                    public static string FieldDefinitions {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmTemplate_FieldDefinitions");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmTemplate_NoFieldsToAdd localized string;
                    /// </summary>
                    public static string NoFieldsToAdd {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmTemplate_NoFieldsToAdd");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmTemplate_NoSearchDefinitions localized string;
                    /// </summary>
                    public static string NoSearchDefinitions {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmTemplate_NoSearchDefinitions");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmTemplate_SearchDefinitions localized string;
                    /// </summary>
                    public static string SearchDefinitions {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmTemplate_SearchDefinitions");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmTemplate_SortOrder localized string;
                    /// </summary>
                    public static string SortOrder {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmTemplate_SortOrder");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmTemplate_Title localized string;
                    /// </summary>
                    public static string Title {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmTemplate_Title");
                        }
                    }
                }

                /// <summary>
                ///   This class represents resources which are found in the Settings.CustomFields.frmTemplateField folder from the Global resource file;
                /// </summary>
                public static class frmTemplateField {
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmTemplateField_ErrorNoDisplayName localized string;
                    /// </summary>
                    public static string ErrorNoDisplayName {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmTemplateField_ErrorNoDisplayName");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmTemplateField_InvalidTemplate localized string;
                    /// </summary>
                    public static string InvalidTemplate {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmTemplateField_InvalidTemplate");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmTemplateField_NoFieldsToAdd localized string;
                    /// </summary>
                    public static string NoFieldsToAdd {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmTemplateField_NoFieldsToAdd");
                        }
                    }
                }

                /// <summary>
                ///   This class represents resources which are found in the Settings.CustomFields.frmTemplates folder from the Global resource file;
                /// </summary>
                public static class frmTemplates {
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmTemplates_Error.InUse localized string;
                    /// </summary>
                    public static string Error_InUse {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmTemplates_Error.InUse");
                        }
                    }
    
                    /// <summary>
                    ///   Looks up the Settings.CustomFields.frmTemplates_Title localized string;
                    /// </summary>
                    public static string Title {
                        get {
                            return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.CustomFields.frmTemplates_Title");
                        }
                    }
                }
            }

            /// <summary>
            ///   This class represents resources which are found in the Settings.frmActivation folder from the Global resource file;
            /// </summary>
            public static partial class frmActivation {
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_ActivatedSuccessfullyEnt localized string;
                /// </summary>
                public static string ActivatedSuccessfullyEnt {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_ActivatedSuccessfullyEnt");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_ActivatedSuccessfullyPro localized string;
                /// </summary>
                public static string ActivatedSuccessfullyPro {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_ActivatedSuccessfullyPro");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_Activation localized string;
                /// </summary>
                public static string Activation {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_Activation");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_ActivationSuccess localized string;
                /// </summary>
                public static string ActivationSuccess {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_ActivationSuccess");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_ActiveExpires localized string;
                /// </summary>
                public static string ActiveExpires {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_ActiveExpires");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_BetaStatus localized string;
                /// </summary>
                public static string BetaStatus {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_BetaStatus");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_BetaVersionBlurb localized string;
                /// </summary>
                public static string BetaVersionBlurb {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_BetaVersionBlurb");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_Expires localized string;
                /// </summary>
                public static string Expires {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_Expires");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_FreeVersion localized string;
                /// </summary>
                public static string FreeVersion {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_FreeVersion");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_LastLeaseActivationFailed localized string;
                /// </summary>
                public static string LastLeaseActivationFailed {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_LastLeaseActivationFailed");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_LicenseExpired localized string;
                /// </summary>
                public static string LicenseExpired {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_LicenseExpired");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_LicenseKey localized string;
                /// </summary>
                public static string LicenseKey {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_LicenseKey");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_Limits localized string;
                /// </summary>
                public static string Limits {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_Limits");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_NoKeyAssigned localized string;
                /// </summary>
                public static string NoKeyAssigned {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_NoKeyAssigned");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_Product localized string;
                /// </summary>
                public static string Product {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_Product");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_ProductEdition localized string;
                /// </summary>
                public static string ProductEdition {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_ProductEdition");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_ProductNotYetActivated localized string;
                /// </summary>
                public static string ProductNotYetActivated {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_ProductNotYetActivated");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_StatusInactive localized string;
                /// </summary>
                public static string StatusInactive {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_StatusInactive");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_TITLE localized string;
                /// </summary>
                public static string Title {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_TITLE");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_TooManyAgents localized string;
                /// </summary>
                public static string TooManyAgents {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_TooManyAgents");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_TrialExpired localized string;
                /// </summary>
                public static string TrialExpired {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_TrialExpired");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_Type localized string;
                /// </summary>
                public static string Type {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_Type");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_TypeLeased localized string;
                /// </summary>
                public static string TypeLeased {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_TypeLeased");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_TypeOwned localized string;
                /// </summary>
                public static string TypeOwned {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_TypeOwned");
                    }
                }
    
                /// <summary>
                ///   Looks up the Settings.frmActivation_TypeTrial localized string;
                /// </summary>
                public static string TypeTrial {
                    get {
                        return global::EvbeDex.Common.ResourceManager.GetGlobalResourceString("Settings.frmActivation_TypeTrial");
                    }
                }
            }
        }
    }
}
