/*
 * Maps settings-form text onto entries in a shared resource store by fixed string keys. Each
 * nested static class stands for one form, and each read-only property passes one literal key to
 * ResourceManager.GetGlobalResourceString and returns that call's result unchanged. A key is
 * "Settings.", the enclosing class name, "_" and an entry name that mostly equals the property
 * name, though a few entries are spelled differently in the key than in the property. The file
 * declares no fields and no methods of its own, so there is no shared state here and no order in
 * which the properties must be read.
 */
using System;
using EvbeDex.Common;

namespace BridaNix.Data
{
    public static partial class Strings
    {
        public static partial class Settings
        {
            public static partial class frmLiveChatLink
            {
                /// <summary>
                /// Each key is built from "Settings.", the form name, "_" and the entry name. A
                /// renamed form class or property keeps working only while the string inside the
                /// getter is left as it is.
                /// </summary>
                public static string RefreshSeconds
                {
                    // Every getter here runs the lookup on each read and keeps nothing, so the
                    // text always follows the current request's language. Copying the value into a
                    // static field would freeze it in whichever language first read it.
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmLiveChatLink_RefreshSeconds"); }
                }

                /// <summary>
                /// ReplaceIDTag traces to "Settings.frmLiveChatLink_ReplaceIDTag": the prefix, the
                /// class name, an underscore, then the property name with its upper-case ID kept.
                /// The compiler accepts any text inside these literals, so a mistyped key still
                /// builds without any warning, and nothing ties the literal to the property name
                /// except the care taken when writing it.
                /// </summary>
                public static string ReplaceIDTag
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmLiveChatLink_ReplaceIDTag"); }
                }

                /// <summary>
                /// Target is a property, not a const, so it cannot appear where C# needs a
                /// compile-time constant, such as an attribute argument or a switch case label. The
                /// same holds for every entry in this file, since each one is a get-only property
                /// with a method body.
                /// </summary>
                public static string Target
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmLiveChatLink_Target"); }
                }

                /// <summary>
                /// Url keeps the mixed-case spelling of its property in the key,
                /// "Settings.frmLiveChatLink_Url". Other entries in this file write the same word
                /// as URL. The two spellings are different strings, so copying a key from one class
                /// to another means keeping the casing exactly as written.
                /// </summary>
                public static string Url
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmLiveChatLink_Url"); }
                }
            }

            /// <summary>
            /// Labels for the log settings form. Each property reads its text from the shared
            /// resource store by a fixed key.
            /// </summary>
            public static class frmLogSettings
            {
                /// <summary>
                /// DeleteLogsAfter traces to "Settings.frmLogSettings_DeleteLogsAfter". In this
                /// class the entry part of each key equals the property name except for Title, so a
                /// new property added here matches its siblings when its key follows the same
                /// pattern.
                /// </summary>
                public static string DeleteLogsAfter
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmLogSettings_DeleteLogsAfter"); }
                }

                /// <summary>
                /// Filename writes "name" in lower case in both the property and the key
                /// "Settings.frmLogSettings_Filename". Renaming the property to FileName leaves the
                /// key untouched, while editing the key instead points the getter at a different
                /// entry in the store.
                /// </summary>
                public static string Filename
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmLogSettings_Filename"); }
                }

                /// <summary>
                /// Size returns text from the store like the other getters, not a numeric value;
                /// its key is "Settings.frmLogSettings_Size".
                /// </summary>
                public static string Size
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmLogSettings_Size"); }
                }

                public static string Title
                {
                    // This key ends in upper-case "TITLE" while the property is "Title". Lookups
                    // go by the key string, so the case used in the store must match the case
                    // written here.
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmLogSettings_TITLE"); }
                }
            }

            /// <summary>
            /// Labels for the providers form. The two LoginProvider_ entries are option captions,
            /// kept apart from the LoginProvider field label.
            /// </summary>
            public static class frmProviders
            {
                /// <summary>
                /// AnonymousUser and RegisteredUser sit in the same class but under separate keys,
                /// "Settings.frmProviders_AnonymousUser" and
                /// "Settings.frmProviders_RegisteredUser", so each needs its own entry in the store
                /// before either shows text.
                /// </summary>
                public static string AnonymousUser
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmProviders_AnonymousUser"); }
                }

                /// <summary>
                /// ChatTrackingProvider, CustomFieldProvider and TicketTrackingProvider each read a
                /// key built from the full property name, for example
                /// "Settings.frmProviders_ChatTrackingProvider"; sharing the ending Provider does
                /// not make them share an entry.
                /// </summary>
                public static string ChatTrackingProvider
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmProviders_ChatTrackingProvider"); }
                }

                public static string CustomFieldProvider
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmProviders_CustomFieldProvider"); }
                }

                /// <summary>
                /// EnableSingleSignOn traces to "Settings.frmProviders_EnableSingleSignOn", with
                /// every word capitalized exactly as in the property name, including the separate
                /// capital O in SignOn.
                /// </summary>
                public static string EnableSingleSignOn
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmProviders_EnableSingleSignOn"); }
                }

                /// <summary>
                /// ForgotPasswordUrl reads "Settings.frmProviders_ForgotPasswordUrl". Like every
                /// getter here it returns the stored text and builds no address itself.
                /// </summary>
                public static string ForgotPasswordUrl
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmProviders_ForgotPasswordUrl"); }
                }

                /// <summary>
                /// Four other keys in this class start with the same text as
                /// "Settings.frmProviders_LoginProvider": LoginProvider_Internal,
                /// LoginProvider_WebService, LoginProviderDefaultRole and
                /// LoginProviderEmailStartsVerified. Each getter passes its own complete literal,
                /// so the shared start does not make one entry stand in for another.
                /// </summary>
                public static string LoginProvider
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmProviders_LoginProvider"); }
                }

                /// <summary>
                /// The underscore in this name marks a choice shown under LoginProvider, and the
                /// key repeats that underscore.
                /// </summary>
                public static string LoginProvider_Internal
                {
                    // This key has two underscores: the first ends the form name, the second
                    // belongs to the entry. Code that splits these keys must cut at the first
                    // underscore after "Settings.", or it would read the form as
                    // frmProviders_LoginProvider and the entry as Internal.
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmProviders_LoginProvider_Internal"); }
                }

                public static string LoginProvider_WebService
                {
                    // LoginProvider_WebService has the same two-underscore shape,
                    // "Settings.frmProviders_LoginProvider_WebService"; cutting at the last
                    // underscore would leave the entry as WebService alone and lose the
                    // LoginProvider part.
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmProviders_LoginProvider_WebService"); }
                }

                /// <summary>
                /// LoginProviderDefaultRole has no underscore after LoginProvider, unlike the two
                /// option entries above, so its key is
                /// "Settings.frmProviders_LoginProviderDefaultRole" and it is split like any
                /// single-underscore key.
                /// </summary>
                public static string LoginProviderDefaultRole
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmProviders_LoginProviderDefaultRole"); }
                }

                /// <summary>
                /// LoginProviderEmailStartsVerified is the longest entry name in this class, and
                /// the key repeats it whole after "Settings.frmProviders_"; shortening either side
                /// alone breaks the match.
                /// </summary>
                public static string LoginProviderEmailStartsVerified
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmProviders_LoginProviderEmailStartsVerified"); }
                }

                public static string RegisteredUser
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmProviders_RegisteredUser"); }
                }

                public static string TicketTrackingProvider
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmProviders_TicketTrackingProvider"); }
                }

                public static string Title
                {
                    // This form's key ends in "_Title" in mixed case, unlike the "_TITLE" keys of
                    // most sibling forms. Keep it as it is unless the store entry changes with it.
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmProviders_Title"); }
                }

                /// <summary>
                /// WebServiceAuthPW keeps upper-case PW in its key,
                /// "Settings.frmProviders_WebServiceAuthPW". The getter returns the text stored
                /// under that key, the same as the other entries, and holds no value of its own.
                /// </summary>
                public static string WebServiceAuthPW
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmProviders_WebServiceAuthPW"); }
                }

                /// <summary>
                /// WebServiceURL writes URL in capitals, where frmLiveChatLink.Url and
                /// ForgotPasswordUrl do not. The two spellings are different strings, so each key
                /// must keep the casing of its own property.
                /// </summary>
                public static string WebServiceURL
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmProviders_WebServiceURL"); }
                }
            }

            /// <summary>
            /// frmQualityControl and frmQualityControls differ only by a trailing "s". Each has its
            /// own key prefix, so their titles are separate entries in the store.
            /// </summary>
            public static class frmQualityControl
            {
                /// <summary>
                /// Frequency traces to "Settings.frmQualityControl_Frequency". frmQualityControls
                /// below has no Frequency entry, so moving this property there would change its key
                /// to "Settings.frmQualityControls_Frequency" and need a new store entry.
                /// </summary>
                public static string Frequency
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmQualityControl_Frequency"); }
                }

                /// <summary>
                /// Title here passes "Settings.frmQualityControl_TITLE", with the upper-case entry
                /// part used by most forms in this file.
                /// </summary>
                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmQualityControl_TITLE"); }
                }
            }

            /// <summary>
            /// frmQualityControls holds only a Title entry, and that is the only use of its key
            /// prefix in this file.
            /// </summary>
            public static class frmQualityControls
            {
                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmQualityControls_TITLE"); }
                }
            }

            /// <summary>
            /// Labels for the role editor form. Each property maps one to one onto a
            /// "Settings.frmRole_" key.
            /// </summary>
            public static class frmRole
            {
                /// <summary>
                /// ApplyParentPermissions traces to "Settings.frmRole_ApplyParentPermissions".
                /// Because the underscore closes the prefix, "Settings.frmRole_" is not the start
                /// of "Settings.frmRoles_", so no key of frmRole can equal a key of frmRoles.
                /// </summary>
                public static string ApplyParentPermissions
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmRole_ApplyParentPermissions"); }
                }

                /// <summary>
                /// KbArticles keeps a lower-case b in both the property and its key,
                /// "Settings.frmRole_KbArticles".
                /// </summary>
                public static string KbArticles
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmRole_KbArticles"); }
                }

                /// <summary>
                /// NewsArticles and KbArticles end in the same word but are separate keys; text
                /// stored for one does not fill the other.
                /// </summary>
                public static string NewsArticles
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmRole_NewsArticles"); }
                }

                /// <summary>
                /// Options, Reports, Root and Tickets are single-word entries, each read as
                /// "Settings.frmRole_" plus the word, for example "Settings.frmRole_Options".
                /// </summary>
                public static string Options
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmRole_Options"); }
                }

                public static string Reports
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmRole_Reports"); }
                }

                /// <summary>
                /// Root is read under the frmRole prefix only; no other class in this file declares
                /// a Root entry.
                /// </summary>
                public static string Root
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmRole_Root"); }
                }

                public static string Tickets
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmRole_Tickets"); }
                }

                /// <summary>
                /// Title traces to "Settings.frmRole_TITLE", not "Settings.frmRole_Title". The
                /// property name and the key differ in case, and only the key decides which entry
                /// is read.
                /// </summary>
                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmRole_TITLE"); }
                }
            }

            /// <summary>
            /// Text for the role list form, including the message shown when a built-in role cannot
            /// be deleted.
            /// </summary>
            public static class frmRoles
            {
                /// <summary>
                /// CannotDeleteBuiltin writes Builtin as one word with a lower-case i, and the key
                /// repeats that spelling, "Settings.frmRoles_CannotDeleteBuiltin". The getter
                /// returns message text only and checks no role.
                /// </summary>
                public static string CannotDeleteBuiltin
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmRoles_CannotDeleteBuiltin"); }
                }

                /// <summary>
                /// frmRoles.Title passes "Settings.frmRoles_TITLE", separate from frmRole's
                /// "Settings.frmRole_TITLE", so the two forms read different title entries.
                /// </summary>
                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmRoles_TITLE"); }
                }
            }

            /// <summary>
            /// Labels, error messages and step captions for the setup wizard. The LeftText_ entries
            /// each name one wizard page, matched by the PageView suffix.
            /// </summary>
            public static class frmSetupWizard
            {
                /// <summary>
                /// AdminTimeZone and TimeZoneInfo further down are different keys,
                /// "Settings.frmSetupWizard_AdminTimeZone" and
                /// "Settings.frmSetupWizard_TimeZoneInfo", and each needs its own store entry.
                /// </summary>
                public static string AdminTimeZone
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_AdminTimeZone"); }
                }

                /// <summary>
                /// AgentUsernames writes "names" in lower case, the same as SystemAdminUsername
                /// below; the key copies the property name exactly,
                /// "Settings.frmSetupWizard_AgentUsernames".
                /// </summary>
                public static string AgentUsernames
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_AgentUsernames"); }
                }

                /// <summary>
                /// BillingDepartment, SalesDepartment and SupportDepartment are three separate keys
                /// ending in Department, and the EnableLiveChatFor entries use the same three words
                /// after their own prefix, under keys of their own.
                /// </summary>
                public static string BillingDepartment
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_BillingDepartment"); }
                }

                /// <summary>
                /// CompanyLogo reads "Settings.frmSetupWizard_CompanyLogo"; it and
                /// PublicSiteLogoEnabled both mention a logo but are unrelated keys as far as this
                /// class goes.
                /// </summary>
                public static string CompanyLogo
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_CompanyLogo"); }
                }

                /// <summary>
                /// CompanyName, CompanyWebSite and CompanyLogo share the start
                /// "Settings.frmSetupWizard_Company" but are looked up by their full keys, for
                /// example "Settings.frmSetupWizard_CompanyName".
                /// </summary>
                public static string CompanyName
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_CompanyName"); }
                }

                /// <summary>
                /// CompanyWebSite capitalizes the S of Site, while PublicSiteLogoEnabled writes
                /// Site as its own word; each key keeps the casing of its own property.
                /// </summary>
                public static string CompanyWebSite
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_CompanyWebSite"); }
                }

                /// <summary>
                /// The property name and the key both end in "Progres". The getter matches on the
                /// key string, so correcting the spelling in only one place makes it miss its
                /// entry.
                /// </summary>
                public static string DatabaseInitializationProgres
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_DatabaseInitializationProgres"); }
                }

                /// <summary>
                /// DatabaseSetup, DefaultEmailSetup and LicenseSetup are three separate keys ending
                /// in Setup within this class.
                /// </summary>
                public static string DatabaseSetup
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_DatabaseSetup"); }
                }

                public static string DefaultEmailSetup
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_DefaultEmailSetup"); }
                }

                /// <summary>
                /// DisplayPortalTrafficEnabled traces to
                /// "Settings.frmSetupWizard_DisplayPortalTrafficEnabled"; the Enabled ending is
                /// part of the entry name and the getter returns text, not a flag.
                /// </summary>
                public static string DisplayPortalTrafficEnabled
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_DisplayPortalTrafficEnabled"); }
                }

                /// <summary>
                /// EnableLiveChatForBilling reads
                /// "Settings.frmSetupWizard_EnableLiveChatForBilling"; the Sales and Support
                /// variants below differ only in that last word.
                /// </summary>
                public static string EnableLiveChatForBilling
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_EnableLiveChatForBilling"); }
                }

                public static string EnableLiveChatForSales
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_EnableLiveChatForSales"); }
                }

                public static string EnableLiveChatForSupport
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_EnableLiveChatForSupport"); }
                }

                /// <summary>
                /// Of the wizard's error entries, only this one has "Error_" in its property name
                /// and "Error." in its key. The others use "Error" with no separator in both
                /// places.
                /// </summary>
                public static string Error_AdminPasswordRequired
                {
                    // The key separates "Error" from the rest with a dot, not the underscore the
                    // property name suggests, so the text is found under
                    // "Error.AdminPasswordRequired". Renaming either side without the other makes
                    // the lookup miss.
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_Error.AdminPasswordRequired"); }
                }

                /// <summary>
                /// ErrorDuplicateAgents traces to "Settings.frmSetupWizard_ErrorDuplicateAgents".
                /// The getter returns message text only; nothing in this class checks agent names
                /// for duplicates.
                /// </summary>
                public static string ErrorDuplicateAgents
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_ErrorDuplicateAgents"); }
                }

                /// <summary>
                /// ErrorOverAgentLimit is only text; the limit it refers to is not read or compared
                /// anywhere in this class.
                /// </summary>
                public static string ErrorOverAgentLimit
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_ErrorOverAgentLimit"); }
                }

                /// <summary>
                /// ErrorPasswordRequired and Error_AdminPasswordRequired read different keys,
                /// "Settings.frmSetupWizard_ErrorPasswordRequired" and
                /// "Settings.frmSetupWizard_Error.AdminPasswordRequired", so choosing one property
                /// over the other picks a different store entry.
                /// </summary>
                public static string ErrorPasswordRequired
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_ErrorPasswordRequired"); }
                }

                /// <summary>
                /// ErrorPrimaryAdminAsAgent traces to
                /// "Settings.frmSetupWizard_ErrorPrimaryAdminAsAgent"; like the other error entries
                /// it is a plain text lookup.
                /// </summary>
                public static string ErrorPrimaryAdminAsAgent
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_ErrorPrimaryAdminAsAgent"); }
                }

                /// <summary>
                /// ErrorReservedAgentName is singular Name while AgentUsernames is plural; the key
                /// follows the property, "Settings.frmSetupWizard_ErrorReservedAgentName".
                /// </summary>
                public static string ErrorReservedAgentName
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_ErrorReservedAgentName"); }
                }

                /// <summary>
                /// HelpLink returns whatever text the store holds for
                /// "Settings.frmSetupWizard_HelpLink"; no link is built or checked in this class.
                /// </summary>
                public static string HelpLink
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_HelpLink"); }
                }

                /// <summary>
                /// The text after "LeftText_" names a wizard page, and the key repeats it exactly.
                /// Adding a page needs a new property and a matching store entry.
                /// </summary>
                public static string LeftText_PageViewAgents
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_LeftText_PageViewAgents"); }
                }

                /// <summary>
                /// LeftText_PageViewAgents is a leading part of LeftText_PageViewAgentsInGroups.
                /// Each getter passes its full literal, so the longer key names an entry of its
                /// own.
                /// </summary>
                public static string LeftText_PageViewAgentsInGroups
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_LeftText_PageViewAgentsInGroups"); }
                }

                /// <summary>
                /// Every LeftText_ key has two underscores, for example
                /// "Settings.frmSetupWizard_LeftText_PageViewCompanyInfo", so the form name ends at
                /// the first underscore after "Settings." and LeftText belongs to the entry.
                /// </summary>
                public static string LeftText_PageViewCompanyInfo
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_LeftText_PageViewCompanyInfo"); }
                }

                public static string LeftText_PageViewCustomFields
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_LeftText_PageViewCustomFields"); }
                }

                public static string LeftText_PageViewDepartments
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_LeftText_PageViewDepartments"); }
                }

                /// <summary>
                /// LeftText_PageViewEmail and DefaultEmailSetup both mention email but are separate
                /// keys under this prefix.
                /// </summary>
                public static string LeftText_PageViewEmail
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_LeftText_PageViewEmail"); }
                }

                /// <summary>
                /// LeftText_PageViewLicensing uses "Licensing", while the License entries below use
                /// "License"; the two words give different keys.
                /// </summary>
                public static string LeftText_PageViewLicensing
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_LeftText_PageViewLicensing"); }
                }

                /// <summary>
                /// LeftText_PageViewSystemAdmin and SystemAdminUsername are separate entries under
                /// this prefix, with keys that share no text after "Settings.frmSetupWizard_".
                /// </summary>
                public static string LeftText_PageViewSystemAdmin
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_LeftText_PageViewSystemAdmin"); }
                }

                /// <summary>
                /// LeftText_PageViewThankYou and ThankYouText are different keys: the first reads
                /// "Settings.frmSetupWizard_LeftText_PageViewThankYou", the second
                /// "Settings.frmSetupWizard_ThankYouText".
                /// </summary>
                public static string LeftText_PageViewThankYou
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_LeftText_PageViewThankYou"); }
                }

                /// <summary>
                /// License, LicenseEnterAdditionalInfo, LicenseLeaveBlankForFree and LicenseSetup
                /// are four distinct keys; License itself reads "Settings.frmSetupWizard_License".
                /// </summary>
                public static string License
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_License"); }
                }

                public static string LicenseEnterAdditionalInfo
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_LicenseEnterAdditionalInfo"); }
                }

                /// <summary>
                /// LicenseLeaveBlankForFree is text only; this class does not read or test any
                /// license value.
                /// </summary>
                public static string LicenseLeaveBlankForFree
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_LicenseLeaveBlankForFree"); }
                }

                public static string LicenseSetup
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_LicenseSetup"); }
                }

                /// <summary>
                /// PositionIndicator traces to "Settings.frmSetupWizard_PositionIndicator". The
                /// getter takes no arguments besides the key and does no formatting, so the
                /// returned text is exactly what the store call gives back.
                /// </summary>
                public static string PositionIndicator
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_PositionIndicator"); }
                }

                /// <summary>
                /// PublicPortalUrl uses Url in mixed case, like frmLiveChatLink.Url, and its key
                /// keeps that casing.
                /// </summary>
                public static string PublicPortalUrl
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_PublicPortalUrl"); }
                }

                /// <summary>
                /// PublicSiteLogoEnabled and DisplayPortalTrafficEnabled are the two entries in
                /// this class ending in Enabled; each is a separate key.
                /// </summary>
                public static string PublicSiteLogoEnabled
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_PublicSiteLogoEnabled"); }
                }

                /// <summary>
                /// RememberMe reads "Settings.frmSetupWizard_RememberMe"; no other class in this
                /// file declares it.
                /// </summary>
                public static string RememberMe
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_RememberMe"); }
                }

                public static string SalesDepartment
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_SalesDepartment"); }
                }

                public static string SupportDepartment
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_SupportDepartment"); }
                }

                public static string SystemAdminUsername
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_SystemAdminUsername"); }
                }

                /// <summary>
                /// ThankYouText is also a property of frmSurvey, but the keys differ by prefix:
                /// "Settings.frmSetupWizard_ThankYouText" here, "Settings.frmSurvey_ThankYouText"
                /// there.
                /// </summary>
                public static string ThankYouText
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_ThankYouText"); }
                }

                /// <summary>
                /// The name TimeZoneInfo matches System.TimeZoneInfo, which is in scope through the
                /// using directive. In expressions inside frmSetupWizard the bare name binds to
                /// this string property, so a call such as TimeZoneInfo.Local written there needs
                /// the System qualifier.
                /// </summary>
                public static string TimeZoneInfo
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_TimeZoneInfo"); }
                }

                /// <summary>
                /// Title passes "Settings.frmSetupWizard_TITLE", with the upper-case entry part
                /// used by most forms here.
                /// </summary>
                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_TITLE"); }
                }

                /// <summary>
                /// Welcome and WelcomeBodyText are separate keys; the shorter key is the leading
                /// part of the longer one, "Settings.frmSetupWizard_Welcome" and
                /// "Settings.frmSetupWizard_WelcomeBodyText".
                /// </summary>
                public static string Welcome
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_Welcome"); }
                }

                public static string WelcomeBodyText
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSetupWizard_WelcomeBodyText"); }
                }
            }

            /// <summary>
            /// Text for the signature editor form. It holds the error shown when a signature
            /// already exists.
            /// </summary>
            public static class frmSignature
            {
                /// <summary>
                /// Here "Error_" is the same in the property name and the key, unlike the wizard
                /// entry with the dot.
                /// </summary>
                public static string Error_SignatureAlreadyExists
                {
                    // Traced, the key is "Settings.frmSignature_Error_SignatureAlreadyExists",
                    // with two underscores; the first ends the form name frmSignature.
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSignature_Error_SignatureAlreadyExists"); }
                }

                /// <summary>
                /// frmSignature.Title reads "Settings.frmSignature_TITLE", and frmSignatures.Title
                /// reads "Settings.frmSignatures_TITLE"; the one letter before the underscore keeps
                /// the two titles apart.
                /// </summary>
                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSignature_TITLE"); }
                }
            }

            /// <summary>
            /// Text for the signature list form, including its unauthorized-access message.
            /// </summary>
            public static class frmSignatures
            {
                /// <summary>
                /// Error_Unauthorized keeps the underscore in its key,
                /// "Settings.frmSignatures_Error_Unauthorized". The getter returns message text
                /// only and performs no check of its own.
                /// </summary>
                public static string Error_Unauthorized
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSignatures_Error_Unauthorized"); }
                }

                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSignatures_TITLE"); }
                }
            }

            /// <summary>
            /// Results of writing the sitemap and of submitting it to each search engine.
            /// </summary>
            public static class frmSitemap
            {
                /// <summary>
                /// AvailableSearchEngines reads "Settings.frmSitemap_AvailableSearchEngines"; no
                /// list of engines is built in this class.
                /// </summary>
                public static string AvailableSearchEngines
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSitemap_AvailableSearchEngines"); }
                }

                /// <summary>
                /// SitemapDoesNotExist, SitemapFailure and SitemapSuccess each read their own key
                /// under "Settings.frmSitemap_"; these getters choose nothing, and which one is
                /// shown is decided by whoever reads them.
                /// </summary>
                public static string SitemapDoesNotExist
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSitemap_SitemapDoesNotExist"); }
                }

                public static string SitemapFailure
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSitemap_SitemapFailure"); }
                }

                /// <summary>
                /// SitemapSuccess is a separate key from the four SitemapSuccess entries with an
                /// engine name appended. Its key is a leading part of theirs, yet each getter
                /// passes its full literal.
                /// </summary>
                public static string SitemapSuccess
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSitemap_SitemapSuccess"); }
                }

                public static string SitemapSuccessAsk
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSitemap_SitemapSuccessAsk"); }
                }

                /// <summary>
                /// Each engine-specific success entry has its own key ending in the engine's name;
                /// text for another engine needs a new property and a matching store entry.
                /// </summary>
                public static string SitemapSuccessBing
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSitemap_SitemapSuccessBing"); }
                }

                public static string SitemapSuccessGoogle
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSitemap_SitemapSuccessGoogle"); }
                }

                public static string SitemapSuccessYahoo
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSitemap_SitemapSuccessYahoo"); }
                }

                /// <summary>
                /// SpecificSitemapFailure puts Specific in front, so its key
                /// "Settings.frmSitemap_SpecificSitemapFailure" does not start with
                /// "Settings.frmSitemap_Sitemap" like the other result entries.
                /// </summary>
                public static string SpecificSitemapFailure
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSitemap_SpecificSitemapFailure"); }
                }
            }

            /// <summary>
            /// frmSocialNetworkingSettings holds a single Title entry.
            /// </summary>
            public static class frmSocialNetworkingSettings
            {
                public static string Title
                {
                    // The key ends in mixed-case "_Title", as in frmProviders, not "_TITLE". The
                    // property name gives no hint of which spelling the store uses.
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSocialNetworkingSettings_Title"); }
                }
            }

            /// <summary>
            /// frmSpool holds two entries, TimeInSpool and Title, both under "Settings.frmSpool_".
            /// </summary>
            public static class frmSpool
            {
                /// <summary>
                /// TimeInSpool traces to "Settings.frmSpool_TimeInSpool"; it returns label text,
                /// not a duration.
                /// </summary>
                public static string TimeInSpool
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSpool_TimeInSpool"); }
                }

                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSpool_TITLE"); }
                }
            }

            /// <summary>
            /// Labels for the survey editor form. The Default* entries are separate keys from
            /// HeaderText and ThankYouText.
            /// </summary>
            public static class frmSurvey
            {
                public static string DefaultHeaderText
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurvey_DefaultHeaderText"); }
                }

                public static string DefaultThankYouText
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurvey_DefaultThankYouText"); }
                }

                /// <summary>
                /// EmailTemplate reads "Settings.frmSurvey_EmailTemplate"; it returns the store
                /// text for that key and fills in nothing.
                /// </summary>
                public static string EmailTemplate
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurvey_EmailTemplate"); }
                }

                /// <summary>
                /// ErrorSurveyExists joins Error to the rest with no separator, unlike
                /// frmSignature's Error_SignatureAlreadyExists; each key follows its own property
                /// name.
                /// </summary>
                public static string ErrorSurveyExists
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurvey_ErrorSurveyExists"); }
                }

                public static string HeaderText
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurvey_HeaderText"); }
                }

                /// <summary>
                /// Question and QuestionType are separate keys here, and frmSurveyQuestion spells
                /// its entry "Question Type" with a space, so "Settings.frmSurvey_Question",
                /// "Settings.frmSurvey_QuestionType" and "Settings.frmSurveyQuestion_Question Type"
                /// are three different keys.
                /// </summary>
                public static string Question
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurvey_Question"); }
                }

                public static string QuestionType
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurvey_QuestionType"); }
                }

                /// <summary>
                /// SurveyName also appears in frmSurveyBreakdown, read there under
                /// "Settings.frmSurveyBreakdown_SurveyName"; this one reads
                /// "Settings.frmSurvey_SurveyName".
                /// </summary>
                public static string SurveyName
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurvey_SurveyName"); }
                }

                public static string ThankYouText
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurvey_ThankYouText"); }
                }

                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurvey_TITLE"); }
                }

                /// <summary>
                /// Weight here reads "Settings.frmSurvey_Weight", a separate key from
                /// frmSurveyViewer's WeightAsAsked under its own prefix.
                /// </summary>
                public static string Weight
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurvey_Weight"); }
                }
            }

            /// <summary>
            /// Column labels for the survey breakdown form. MaxScore and Score here have keys
            /// separate from the like-named entries in frmSurveyViewer.
            /// </summary>
            public static class frmSurveyBreakdown
            {
                /// <summary>
                /// AnsweredAt traces to "Settings.frmSurveyBreakdown_AnsweredAt"; the getter
                /// returns label text and formats no time value.
                /// </summary>
                public static string AnsweredAt
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurveyBreakdown_AnsweredAt"); }
                }

                public static string MaxScore
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurveyBreakdown_MaxScore"); }
                }

                /// <summary>
                /// Percentage and Rating are text labels only; nothing in this class computes a
                /// percentage or a rating.
                /// </summary>
                public static string Percentage
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurveyBreakdown_Percentage"); }
                }

                public static string Rating
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurveyBreakdown_Rating"); }
                }

                public static string Score
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurveyBreakdown_Score"); }
                }

                public static string SurveyName
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurveyBreakdown_SurveyName"); }
                }

                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurveyBreakdown_TITLE"); }
                }
            }

            /// <summary>
            /// Labels for the survey question form. YesValue and NoValue are separate keys from the
            /// question-type label.
            /// </summary>
            public static class frmSurveyQuestion
            {
                /// <summary>
                /// Error_InvalidSurveyDefinition gives its key two underscores,
                /// "Settings.frmSurveyQuestion_Error_InvalidSurveyDefinition"; the form name ends
                /// at the first one.
                /// </summary>
                public static string Error_InvalidSurveyDefinition
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurveyQuestion_Error_InvalidSurveyDefinition"); }
                }

                /// <summary>
                /// NoValue reads "Settings.frmSurveyQuestion_NoValue"; the getter returns stored
                /// text, not a yes or no flag.
                /// </summary>
                public static string NoValue
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurveyQuestion_NoValue"); }
                }

                public static string Question_Type
                {
                    // The key holds a space ("Question Type") where the property name has an
                    // underscore. The store entry must carry that exact spelling, space included.
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurveyQuestion_Question Type"); }
                }

                /// <summary>
                /// QuestionEditor_ChooseOneOptions gives this key two underscores,
                /// "Settings.frmSurveyQuestion_QuestionEditor_ChooseOneOptions". Since
                /// frmSurveyQuestion itself contains Question, splitting on the word Question
                /// rather than on the first underscore would pick the wrong boundary.
                /// </summary>
                public static string QuestionEditor_ChooseOneOptions
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurveyQuestion_QuestionEditor_ChooseOneOptions"); }
                }

                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurveyQuestion_TITLE"); }
                }

                public static string YesValue
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurveyQuestion_YesValue"); }
                }
            }

            /// <summary>
            /// This form has no Title entry here. Only the two counter labels are looked up through
            /// this class.
            /// </summary>
            public static class frmSurveys
            {
                /// <summary>
                /// SurveysAnswered traces to "Settings.frmSurveys_SurveysAnswered"; the getter
                /// returns text only and counts nothing.
                /// </summary>
                public static string SurveysAnswered
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurveys_SurveysAnswered"); }
                }

                public static string SurveysOffered
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurveys_SurveysOffered"); }
                }
            }

            /// <summary>
            /// Labels for the survey viewer form. MaxScore and Score are looked up under this
            /// form's own prefix, not frmSurveyBreakdown's.
            /// </summary>
            public static class frmSurveyViewer
            {
                /// <summary>
                /// InvalidSurveyId has no Error prefix, unlike the error entries of several other
                /// classes, so its key is "Settings.frmSurveyViewer_InvalidSurveyId".
                /// </summary>
                public static string InvalidSurveyId
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurveyViewer_InvalidSurveyId"); }
                }

                public static string MaxScore
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurveyViewer_MaxScore"); }
                }

                public static string Score
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurveyViewer_Score"); }
                }

                public static string TextAnswer
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurveyViewer_TextAnswer"); }
                }

                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurveyViewer_TITLE"); }
                }

                public static string WeightAsAsked
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmSurveyViewer_WeightAsAsked"); }
                }
            }

            /// <summary>
            /// Labels for the ticket rebalance rule form. The HoldSeconds entries each name one
            /// hold reason, and every one has its own key.
            /// </summary>
            public static class frmTicketRebalanceRule
            {
                /// <summary>
                /// ExecuteOnAgentActivate and ExecuteOnAgentDeactivate differ only by "De" in the
                /// middle; each getter passes its own full key, for example
                /// "Settings.frmTicketRebalanceRule_ExecuteOnAgentDeactivate".
                /// </summary>
                public static string ExecuteOnAgentActivate
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketRebalanceRule_ExecuteOnAgentActivate"); }
                }

                public static string ExecuteOnAgentDeactivate
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketRebalanceRule_ExecuteOnAgentDeactivate"); }
                }

                /// <summary>
                /// HoldSecondsCompose traces to
                /// "Settings.frmTicketRebalanceRule_HoldSecondsCompose"; the getter returns label
                /// text and holds no number of seconds.
                /// </summary>
                public static string HoldSecondsCompose
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketRebalanceRule_HoldSecondsCompose"); }
                }

                public static string HoldSecondsPinnedTicket
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketRebalanceRule_HoldSecondsPinnedTicket"); }
                }

                public static string HoldSecondsTicketAssigned
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketRebalanceRule_HoldSecondsTicketAssigned"); }
                }

                public static string HoldSecondsTicketRead
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketRebalanceRule_HoldSecondsTicketRead"); }
                }

                /// <summary>
                /// RebalanceAtTimes and RebalanceOnInterval are separate keys; this class stores no
                /// times or interval, only the text looked up for each.
                /// </summary>
                public static string RebalanceAtTimes
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketRebalanceRule_RebalanceAtTimes"); }
                }

                public static string RebalanceOnInterval
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketRebalanceRule_RebalanceOnInterval"); }
                }
            }

            /// <summary>
            /// frmTicketRebalanceRules, one letter longer than frmTicketRebalanceRule, has only a
            /// Title entry, read as "Settings.frmTicketRebalanceRules_TITLE".
            /// </summary>
            public static class frmTicketRebalanceRules
            {
                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketRebalanceRules_TITLE"); }
                }
            }

            /// <summary>
            /// Labels for the ticket settings form. AllowAll and DenyAll are option captions, and
            /// the Compose_ entries are the choices listed under ComposeAs.
            /// </summary>
            public static class frmTicketSettings
            {
                /// <summary>
                /// AllowAll and DenyAll read "Settings.frmTicketSettings_AllowAll" and
                /// "Settings.frmTicketSettings_DenyAll"; the getters return text only and grant or
                /// deny nothing.
                /// </summary>
                public static string AllowAll
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_AllowAll"); }
                }

                public static string AllowAttachmentsOnTickets
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_AllowAttachmentsOnTickets"); }
                }

                public static string AllowCustomEmailFooters
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_AllowCustomEmailFooters"); }
                }

                /// <summary>
                /// AllowedAttachmentTypesInPortal and DeniedAttachmentTypesInPortal are two keys;
                /// no list of types is parsed or checked in this class.
                /// </summary>
                public static string AllowedAttachmentTypesInPortal
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_AllowedAttachmentTypesInPortal"); }
                }

                /// <summary>
                /// The underscore marks this as a choice under ComposeAs, the same way as the
                /// LoginProvider_ entries.
                /// </summary>
                public static string Compose_HTML
                {
                    // The key "Settings.frmTicketSettings_Compose_HTML" keeps HTML in capitals and
                    // has two underscores, the first ending the form name.
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_Compose_HTML"); }
                }

                public static string Compose_Plain
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_Compose_Plain"); }
                }

                /// <summary>
                /// ComposeAs has no underscore, so its key "Settings.frmTicketSettings_ComposeAs"
                /// is not the start of "Settings.frmTicketSettings_Compose_HTML"; the field key and
                /// the option keys part right after Compose.
                /// </summary>
                public static string ComposeAs
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_ComposeAs"); }
                }

                /// <summary>
                /// DeleteFailedEmails reads text for its key only; this getter deletes nothing.
                /// </summary>
                public static string DeleteFailedEmails
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_DeleteFailedEmails"); }
                }

                public static string DeniedAttachmentTypesInPortal
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_DeniedAttachmentTypesInPortal"); }
                }

                public static string DenyAll
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_DenyAll"); }
                }

                public static string DepartmentSelectionText
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_DepartmentSelectionText"); }
                }

                /// <summary>
                /// EnableCaptchaOnSubmitTickets writes Captcha in mixed case, and the key repeats
                /// it.
                /// </summary>
                public static string EnableCaptchaOnSubmitTickets
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_EnableCaptchaOnSubmitTickets"); }
                }

                public static string HideEmailListOption
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_HideEmailListOption"); }
                }

                /// <summary>
                /// MaxAttachmentsInPortal and MaxMessagesToIncludeInReplies are text only; no limit
                /// is held or enforced in this class.
                /// </summary>
                public static string MaxAttachmentsInPortal
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_MaxAttachmentsInPortal"); }
                }

                public static string MaxMessagesToIncludeInReplies
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_MaxMessagesToIncludeInReplies"); }
                }

                /// <summary>
                /// NewTicketPermissions and ViewTicketPermissions are separate keys; both end in
                /// Permissions but neither getter reads the other's entry.
                /// </summary>
                public static string NewTicketPermissions
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_NewTicketPermissions"); }
                }

                /// <summary>
                /// PurgeRawContentAfter and RawContentSizeLimit both name raw content, yet are
                /// separate keys under "Settings.frmTicketSettings_".
                /// </summary>
                public static string PurgeRawContentAfter
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_PurgeRawContentAfter"); }
                }

                public static string RawContentSizeLimit
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_RawContentSizeLimit"); }
                }

                /// <summary>
                /// ReplyPrefix returns the store text for "Settings.frmTicketSettings_ReplyPrefix"
                /// unchanged; no prefix is added to anything here.
                /// </summary>
                public static string ReplyPrefix
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_ReplyPrefix"); }
                }

                /// <summary>
                /// TextEncoding returns label text, not an encoding object.
                /// </summary>
                public static string TextEncoding
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_TextEncoding"); }
                }

                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_TITLE"); }
                }

                public static string ViewTicketPermissions
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_ViewTicketPermissions"); }
                }

                /// <summary>
                /// ViewTicketsOnlyWithUserID writes ID in capitals, like ReplaceIDTag in
                /// frmLiveChatLink, and the key copies it,
                /// "Settings.frmTicketSettings_ViewTicketsOnlyWithUserID".
                /// </summary>
                public static string ViewTicketsOnlyWithUserID
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_ViewTicketsOnlyWithUserID"); }
                }

                /// <summary>
                /// WaitingTicketsToProcess traces to
                /// "Settings.frmTicketSettings_WaitingTicketsToProcess"; it is text only and counts
                /// no tickets.
                /// </summary>
                public static string WaitingTicketsToProcess
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTicketSettings_WaitingTicketsToProcess"); }
                }
            }

            /// <summary>
            /// frmTranslatableStrings holds just a Title entry, read as
            /// "Settings.frmTranslatableStrings_TITLE".
            /// </summary>
            public static class frmTranslatableStrings
            {
                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmTranslatableStrings_TITLE"); }
                }
            }

            public static partial class frmUser
            {
                /// <summary>
                /// Labels for the user form. The keys use the "Settings.frmUser_" prefix with the
                /// property name after it.
                /// </summary>
                public static string ActiveDirectoryAuthentication
                {
                    // Traced, this reads "Settings.frmUser_ActiveDirectoryAuthentication"; the
                    // getter performs no authentication and only returns stored text.
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmUser_ActiveDirectoryAuthentication"); }
                }

                /// <summary>
                /// AFKWarning keeps AFK in capitals in both the property and the key,
                /// "Settings.frmUser_AFKWarning".
                /// </summary>
                public static string AFKWarning
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmUser_AFKWarning"); }
                }

                /// <summary>
                /// Agent here and the Agent words in frmSetupWizard entries belong to different
                /// prefixes and keys; this one is "Settings.frmUser_Agent".
                /// </summary>
                public static string Agent
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmUser_Agent"); }
                }

                /// <summary>
                /// AllowRepliesFrom reads "Settings.frmUser_AllowRepliesFrom"; no address is
                /// checked here.
                /// </summary>
                public static string AllowRepliesFrom
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmUser_AllowRepliesFrom"); }
                }

                /// <summary>
                /// AuthenticationDomain and ActiveDirectoryAuthentication are separate keys, though
                /// both mention authentication.
                /// </summary>
                public static string AuthenticationDomain
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmUser_AuthenticationDomain"); }
                }

                /// <summary>
                /// AutoPopupReminders writes Popup as one word with a lower-case p, and the key
                /// keeps that spelling.
                /// </summary>
                public static string AutoPopupReminders
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmUser_AutoPopupReminders"); }
                }

                /// <summary>
                /// Avatar, like every entry in this file, passes one literal key and returns the
                /// call's result as it is. Adding an entry means a new property here and a matching
                /// key in the store.
                /// </summary>
                public static string Avatar
                {
                    get { return ResourceManager.GetGlobalResourceString("Settings.frmUser_Avatar"); }
                }
            }
        }
    }
}
