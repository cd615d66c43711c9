/*
 * Exposes fixed UI text as static read-only string properties, grouped in nested static classes so
 * callers write a path such as Strings.Chat.frmChats.Title instead of a raw key. Every getter
 * makes one call to ResourceManager.GetGlobalResourceString with a hard-coded string literal and
 * returns the result unchanged. Nothing is cached, formatted or validated here, so each read
 * repeats the lookup, and what comes back for an unknown key is decided entirely by that method.
 * Most keys mirror the nesting: outer class names joined by dots, then the inner class name, an
 * underscore and the entry name, as in "Chat.frmAgentChat_IsTyping". No state is shared between
 * properties and no call order is required.
 */
using EvbeDex.Common;
namespace BridaNix.Data
{
    public static partial class Strings
    {
        /// <summary>
        /// Holds text whose keys start with "About.", in three nested classes. For example,
        /// Strings.About.frmCheckup.Title reads "About.frmCheckup_TITLE". Because keys are plain
        /// string literals, a mistyped key still compiles and simply reads a different entry, so
        /// key edits need a check against the resource data.
        /// </summary>
        public static class About
        {
            /// <summary>
            /// The keys here, "About.About_TITLE" and "About.About_Version", have a single
            /// underscore after "About", so the class name's own trailing underscore acts as the
            /// separator. Building a key mechanically as prefix plus class name plus "_" plus entry
            /// would give "About.About__TITLE", which is a different string.
            /// </summary>
            public static class About_
            {
                /// <summary>
                /// The property is named Title, but the key ends in upper-case "_TITLE". The
                /// literal, not the property name, decides which entry is read, so renaming the
                /// property leaves the lookup unchanged.
                /// </summary>
                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("About.About_TITLE"); }
                }
                
                /// <summary>
                /// Returns whatever text the "About.About_Version" entry holds; no assembly or
                /// build information is read here, so the shown version changes only when that
                /// entry changes.
                /// </summary>
                public static string Version
                {
                    get { return ResourceManager.GetGlobalResourceString("About.About_Version"); }
                }
                

            }
            
            /// <summary>
            /// Its single key, "About.Checkup_ResultsBlurb", follows the usual pattern of outer
            /// prefix, class name, underscore and entry name.
            /// </summary>
            public static class Checkup
            {
                /// <summary>
                /// The text is returned exactly as stored; any values a caller wants to place into
                /// it must be inserted by that caller, since this getter does no substitution.
                /// </summary>
                public static string ResultsBlurb
                {
                    get { return ResourceManager.GetGlobalResourceString("About.Checkup_ResultsBlurb"); }
                }
                
                
            }
            
            /// <summary>
            /// Shares the "About." prefix with Checkup but uses its own "frmCheckup_" segment, so
            /// an entry with the same name in the two classes would still read two separate
            /// resources.
            /// </summary>
            public static class frmCheckup
            {
                /// <summary>
                /// Unlike Title, the all-caps property name matches its key suffix exactly:
                /// "About.frmCheckup_FAIL".
                /// </summary>
                public static string FAIL
                {
                    get { return ResourceManager.GetGlobalResourceString("About.frmCheckup_FAIL"); }
                }
                
                /// <summary>
                /// Reads "About.frmCheckup_TITLE", which is distinct from "About.About_TITLE" read
                /// by About.About_.Title, even though both properties are called Title.
                /// </summary>
                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("About.frmCheckup_TITLE"); }
                }
                

            }
            

        }
        
        /// <summary>
        /// Holds text keyed under "Alerts.", split across three nested classes that each contribute
        /// one entry.
        /// </summary>
        public static class Alerts
        {
            public static class frmAlert
            {
                /// <summary>
                /// Only returns the message text. Nothing is raised or logged here, so showing the
                /// message or reacting to a failed save is left to the caller.
                /// </summary>
                public static string ErrorSaving
                {
                    get { return ResourceManager.GetGlobalResourceString("Alerts.frmAlert_ErrorSaving"); }
                }
                

            }
            
            /// <summary>
            /// Its Title key ends in mixed-case "_Title", while frmNewAlert below uses "_TITLE".
            /// These are different strings, so copying one casing onto the other changes which key
            /// is passed to the lookup.
            /// </summary>
            public static class frmAlertAction
            {
                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Alerts.frmAlertAction_Title"); }
                }
                

            }
            
            /// <summary>
            /// Title here reads "Alerts.frmNewAlert_TITLE", following the upper-case suffix used by
            /// most Title properties in this file.
            /// </summary>
            public static class frmNewAlert
            {
                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Alerts.frmNewAlert_TITLE"); }
                }
                

            }
            

        }
        
        /// <summary>
        /// A flat group with no nested classes, so its keys are "ButtonBar_" plus the property name
        /// with no dot, e.g. ButtonBar.OK reads "ButtonBar_OK". Each of the 75 properties uses its
        /// own name unchanged as the key suffix, and they are listed in case-insensitive
        /// alphabetical order (UnDelete, UnlinkArticle, UnlinkNewsItem, UnPause), which makes a
        /// duplicate name easy to spot.
        /// </summary>
        public static class ButtonBar
        {
            public static string ActivateKey
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_ActivateKey"); }
            }
            
            
            /// <summary>
            /// ActivateKey and ActivateNow read separate entries, so their texts can differ
            /// independently, just as ReactivateKey and EnterNewKey further down do.
            /// </summary>
            public static string ActivateNow
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_ActivateNow"); }
            }
            
            
            public static string AddArticle
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_AddArticle"); }
            }
            
            
            public static string AddItem
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_AddItem"); }
            }
            
            
            public static string AddLink
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_AddLink"); }
            }
            
            
            public static string AddNote
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_AddNote"); }
            }
            
            
            public static string AddRule
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_AddRule"); }
            }
            
            
            public static string AddTranslation
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_AddTranslation"); }
            }
            
            
            public static string AddUser
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_AddUser"); }
            }
            
            
            /// <summary>
            /// AddUser and AddUserInGroup are distinct keys; the longer name does not reuse or
            /// extend the shorter entry's text.
            /// </summary>
            public static string AddUserInGroup
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_AddUserInGroup"); }
            }
            
            
            public static string AllActiveAgents
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_AllActiveAgents"); }
            }
            
            
            public static string Attach
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Attach"); }
            }
            
            
            public static string AttachTicket
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_AttachTicket"); }
            }
            
            
            public static string Back
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Back"); }
            }
            
            
            public static string Cancel
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Cancel"); }
            }
            
            
            public static string Clear
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Clear"); }
            }
            
            
            public static string Close
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Close"); }
            }
            
            
            public static string Continue
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Continue"); }
            }
            
            
            /// <summary>
            /// Delete and DeleteTranslation each read their own key, and UnDelete a third, so
            /// editing one entry leaves the others untouched.
            /// </summary>
            public static string Delete
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Delete"); }
            }
            
            
            public static string DeleteTranslation
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_DeleteTranslation"); }
            }
            
            
            public static string Edit
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Edit"); }
            }
            
            
            public static string EditItem
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_EditItem"); }
            }
            
            
            public static string EndChat
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_EndChat"); }
            }
            
            
            public static string EnterNewKey
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_EnterNewKey"); }
            }
            
            
            public static string Export
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Export"); }
            }
            
            
            public static string Filter
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Filter"); }
            }
            
            
            public static string Finish
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Finish"); }
            }
            
            
            public static string GetReport
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_GetReport"); }
            }
            
            
            public static string GrabFromQueue
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_GrabFromQueue"); }
            }
            
            
            /// <summary>
            /// The key keeps the upper-case "DB" of the property name: "ButtonBar_InitializeDB".
            /// </summary>
            public static string InitializeDB
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_InitializeDB"); }
            }
            
            
            public static string LinkArticle
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_LinkArticle"); }
            }
            
            
            public static string LinkNewsItem
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_LinkNewsItem"); }
            }
            
            
            public static string Mark
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Mark"); }
            }
            
            
            public static string MarkReviewed
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_MarkReviewed"); }
            }
            
            
            public static string Move
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Move"); }
            }
            
            
            public static string New
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_New"); }
            }
            
            
            public static string NewFolder
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_NewFolder"); }
            }
            
            
            public static string Next
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Next"); }
            }
            
            
            /// <summary>
            /// Reads "ButtonBar_OK", with the suffix in the same upper case as the property name.
            /// </summary>
            public static string OK
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_OK"); }
            }
            
            
            public static string Pause
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Pause"); }
            }
            
            
            public static string Previous
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Previous"); }
            }
            
            
            public static string Print
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Print"); }
            }
            
            
            /// <summary>
            /// Purge and PurgeAll are separate entries; the All variant is not derived from the
            /// base text.
            /// </summary>
            public static string Purge
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Purge"); }
            }
            
            
            public static string PurgeAll
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_PurgeAll"); }
            }
            
            
            public static string PushFromQueue
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_PushFromQueue"); }
            }
            
            
            public static string ReactivateKey
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_ReactivateKey"); }
            }
            
            
            public static string Recipients
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Recipients"); }
            }
            
            
            public static string Refresh
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Refresh"); }
            }
            
            
            public static string Reply
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Reply"); }
            }
            
            
            /// <summary>
            /// ReplyAll reads "ButtonBar_ReplyAll" rather than combining Reply with other text, so
            /// each label is edited on its own.
            /// </summary>
            public static string ReplyAll
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_ReplyAll"); }
            }
            
            
            public static string ResetAutoResponder
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_ResetAutoResponder"); }
            }
            
            
            public static string Responses
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Responses"); }
            }
            
            
            public static string Retry
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Retry"); }
            }
            
            
            public static string Save
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Save"); }
            }
            
            
            public static string Search
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Search"); }
            }
            
            
            public static string Send
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Send"); }
            }
            
            
            /// <summary>
            /// Send and SendNow are looked up separately, like Start and Stop, Pause and UnPause.
            /// </summary>
            public static string SendNow
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_SendNow"); }
            }
            
            
            public static string SkipWizard
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_SkipWizard"); }
            }
            
            
            public static string Spam
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Spam"); }
            }
            
            
            public static string Start
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Start"); }
            }
            
            
            public static string Status
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Status"); }
            }
            
            
            public static string Stop
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Stop"); }
            }
            
            
            public static string TakeOwnership
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_TakeOwnership"); }
            }
            
            
            /// <summary>
            /// TakeOwnershipChat reads its own key rather than reusing TakeOwnership, so the two
            /// labels can carry different wording.
            /// </summary>
            public static string TakeOwnershipChat
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_TakeOwnershipChat"); }
            }
            
            
            public static string TestSettings
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_TestSettings"); }
            }
            
            
            /// <summary>
            /// The key keeps the upper-case "AFK" exactly as in the property name:
            /// "ButtonBar_ToggleAFK".
            /// </summary>
            public static string ToggleAFK
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_ToggleAFK"); }
            }
            
            
            public static string Transfer
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Transfer"); }
            }
            
            
            public static string UnDelete
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_UnDelete"); }
            }
            
            
            public static string UnlinkArticle
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_UnlinkArticle"); }
            }
            
            
            public static string UnlinkNewsItem
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_UnlinkNewsItem"); }
            }
            
            
            public static string UnPause
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_UnPause"); }
            }
            
            
            public static string Upload
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_Upload"); }
            }
            
            
            public static string View
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_View"); }
            }
            
            
            /// <summary>
            /// View, ViewHtml and ViewTranslations are three independent entries; the last one
            /// closes the alphabetical list.
            /// </summary>
            public static string ViewHtml
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_ViewHtml"); }
            }
            
            
            public static string ViewTranslations
            {
                get { return ResourceManager.GetGlobalResourceString("ButtonBar_ViewTranslations"); }
            }
            

        }
        
        /// <summary>
        /// Holds text keyed under "Chat.". It contains one deeper group, Channel, and several
        /// classes that reuse the same property names with different keys.
        /// </summary>
        public static class Chat
        {
            /// <summary>
            /// Adds a second level of nesting, so its key carries both outer names joined by dots:
            /// Strings.Chat.Channel.frmChatChannel.Title reads "Chat.Channel.frmChatChannel_TITLE".
            /// </summary>
            public static class Channel
            {
                public static class frmChatChannel
                {
                    public static string Title
                    {
                        get { return ResourceManager.GetGlobalResourceString("Chat.Channel.frmChatChannel_TITLE"); }
                    }
                    
                    

                }
                
                

            }
            
            /// <summary>
            /// ChatOwnershipTaken and IsTyping also appear in frmChatPreview, but each class passes
            /// its own key, e.g. "Chat.frmAgentChat_IsTyping" against
            /// "Chat.frmChatPreview_IsTyping", so the texts are stored and changed separately.
            /// </summary>
            public static class frmAgentChat
            {
                public static string ChatOwnershipTaken
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmAgentChat_ChatOwnershipTaken"); }
                }
                
                /// <summary>
                /// One of three IsTyping properties (here, frmChatPreview and frmClientChat).
                /// Changing the "Chat.frmAgentChat_IsTyping" entry affects only this property's
                /// result.
                /// </summary>
                public static string IsTyping
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmAgentChat_IsTyping"); }
                }
                
                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmAgentChat_TITLE"); }
                }
                

            }
            
            /// <summary>
            /// Contains only Title, read from "Chat.frmChatOverview_TITLE".
            /// </summary>
            public static class frmChatOverview
            {
                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChatOverview_TITLE"); }
                }
                
                

            }
            
            /// <summary>
            /// Has no Title property. Authenticated and AuthenticatedAs read two separate keys, so
            /// neither text is built from the other.
            /// </summary>
            public static class frmChatPreview
            {
                public static string Authenticated
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChatPreview_Authenticated"); }
                }
                
                public static string AuthenticatedAs
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChatPreview_AuthenticatedAs"); }
                }
                
                /// <summary>
                /// Reads "Chat.frmChatPreview_ChatOwnershipTaken", separate from the entry of the
                /// same name under frmAgentChat.
                /// </summary>
                public static string ChatOwnershipTaken
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChatPreview_ChatOwnershipTaken"); }
                }
                
                public static string IsTyping
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChatPreview_IsTyping"); }
                }
                
                
            }
            
            /// <summary>
            /// Contains only Title, read from "Chat.frmChatPrint_TITLE".
            /// </summary>
            public static class frmChatPrint
            {
                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChatPrint_TITLE"); }
                }
                

            }
            
            /// <summary>
            /// Three title-like properties map to different key suffixes: Title reads "_TITLE",
            /// Title_DeletedChats reads "_Title_DeletedChats" and TITLE_Queue reads "_TITLE_Queue".
            /// For the last two the property casing matches the key; for the first it does not.
            /// </summary>
            public static class frmChats
            {
                public static string AverageIdleTime
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChats_AverageIdleTime"); }
                }
                
                /// <summary>
                /// Returns the counter's label text only; no count is computed or inserted here.
                /// </summary>
                public static string ChatCounter
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChats_ChatCounter"); }
                }
                
                public static string DateDeleted
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChats_DateDeleted"); }
                }
                
                /// <summary>
                /// Supplies the message text; no load is attempted or checked by this getter.
                /// </summary>
                public static string ErrorFailedToLoad
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChats_ErrorFailedToLoad"); }
                }
                
                public static string FullText
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChats_FullText"); }
                }
                
                /// <summary>
                /// The key suffix keeps the property's upper-case "IP": "Chat.frmChats_IP".
                /// </summary>
                public static string IP
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChats_IP"); }
                }
                
                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChats_TITLE"); }
                }
                
                /// <summary>
                /// Mixed-case Title followed by a suffix, matching the key exactly, unlike the
                /// plain Title above, which maps to "_TITLE".
                /// </summary>
                public static string Title_DeletedChats
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChats_Title_DeletedChats"); }
                }
                
                /// <summary>
                /// Upper-case TITLE in both the property and the key, "Chat.frmChats_TITLE_Queue",
                /// which sets it apart from Title_DeletedChats.
                /// </summary>
                public static string TITLE_Queue
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChats_TITLE_Queue"); }
                }
                

            }
            
            /// <summary>
            /// Supplies search labels. NewestFirst and OldestFirst only return text; which sort
            /// order is applied is decided by the code that uses them.
            /// </summary>
            public static class frmChatSearch
            {
                public static string CriteriaNote
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChatSearch_CriteriaNote"); }
                }
                
                public static string CustomerName
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChatSearch_CustomerName"); }
                }
                
                public static string NewestFirst
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChatSearch_NewestFirst"); }
                }
                
                public static string OldestFirst
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChatSearch_OldestFirst"); }
                }
                
                public static string SortResults
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChatSearch_SortResults"); }
                }
                

            }
            
            /// <summary>
            /// Holds transcript messages keyed under "Chat.frmChatTranscript_". EmailSent and
            /// EmailFailed are separate entries, and this class does not decide which one applies.
            /// </summary>
            public static class frmChatTranscript
            {
                public static string EmailFailed
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChatTranscript_EmailFailed"); }
                }
                
                public static string EmailSent
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChatTranscript_EmailSent"); }
                }
                
                public static string InvalidChatNumber
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChatTranscript_InvalidChatNumber"); }
                }
                
                /// <summary>
                /// SubjectFormat is returned raw; any values meant for the subject must be inserted
                /// by the caller, since no formatting call is made here.
                /// </summary>
                public static string SubjectFormat
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChatTranscript_SubjectFormat"); }
                }
                
                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChatTranscript_TITLE"); }
                }
                
                public static string UnknownChat
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmChatTranscript_UnknownChat"); }
                }
                
                
            }
            
            /// <summary>
            /// ChatQueueWaitMessage also exists in frmClientPreChat under
            /// "Chat.frmClientPreChat_ChatQueueWaitMessage". The two read different keys and can
            /// hold different text.
            /// </summary>
            public static class frmClientChat
            {
                public static string ChatQueueWaitMessage
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientChat_ChatQueueWaitMessage"); }
                }
                
                public static string ConnectionRestored
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientChat_ConnectionRestored"); }
                }
                
                /// <summary>
                /// ErrorConnectionLost and ConnectionRestored are independent entries; this class
                /// tracks no connection state.
                /// </summary>
                public static string ErrorConnectionLost
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientChat_ErrorConnectionLost"); }
                }
                
                public static string IsTyping
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientChat_IsTyping"); }
                }
                

            }
            
            /// <summary>
            /// Three message entries keyed under "Chat.frmClientChatWait_"; no waiting or session
            /// handling happens here.
            /// </summary>
            public static class frmClientChatWait
            {
                public static string AgentLoggedOut
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientChatWait_AgentLoggedOut"); }
                }
                
                public static string ChatSessionFailed
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientChatWait_ChatSessionFailed"); }
                }
                
                public static string PleaseWait
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientChatWait_PleaseWait"); }
                }
                

            }
            
            /// <summary>
            /// Groups three heading and body pairs (SendTranscript, Survey, ViewTranscript) plus
            /// ChatHasEnded and Title. Each half of a pair has its own key, so a heading and its
            /// body are edited separately.
            /// </summary>
            public static class frmClientPostChat
            {
                public static string ChatHasEnded
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPostChat_ChatHasEnded"); }
                }
                
                /// <summary>
                /// Like every body entry in this class, this is returned unformatted, and its
                /// heading is read from a separate key.
                /// </summary>
                public static string SendTranscriptBody
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPostChat_SendTranscriptBody"); }
                }
                
                public static string SendTranscriptHeading
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPostChat_SendTranscriptHeading"); }
                }
                
                public static string SurveyBody
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPostChat_SurveyBody"); }
                }
                
                public static string SurveyHeading
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPostChat_SurveyHeading"); }
                }
                
                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPostChat_TITLE"); }
                }
                
                public static string ViewTranscriptBody
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPostChat_ViewTranscriptBody"); }
                }
                
                public static string ViewTranscriptHeading
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPostChat_ViewTranscriptHeading"); }
                }
                

            }
            
            /// <summary>
            /// The largest Chat group, with 15 entries keyed under "Chat.frmClientPreChat_". The
            /// Error entries only supply message text; the required-field or department checks they
            /// describe are not done here.
            /// </summary>
            public static class frmClientPreChat
            {
                public static string ChatQueueWaitMessage
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPreChat_ChatQueueWaitMessage"); }
                }
                
                public static string CustomFieldBlurb
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPreChat_CustomFieldBlurb"); }
                }
                
                public static string CustomFieldHeader
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPreChat_CustomFieldHeader"); }
                }

                /// <summary>
                /// One of three error texts here (with ErrorInitialQuestionRequired and
                /// ErrorRequired), each read from its own key.
                /// </summary>
                public static string ErrorChooseDepartment
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPreChat_ErrorChooseDepartment"); }
                }
                
                public static string ErrorInitialQuestionRequired
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPreChat_ErrorInitialQuestionRequired"); }
                }
                
                public static string ErrorRequired
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPreChat_ErrorRequired"); }
                }
                
                /// <summary>
                /// Returns only the text stored under "Chat.frmClientPreChat_GoogleTranslate"; no
                /// translation service is contacted by this getter.
                /// </summary>
                public static string GoogleTranslate
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPreChat_GoogleTranslate"); }
                }
                
                public static string InformationLookup
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPreChat_InformationLookup"); }
                }
                
                public static string LiveChatNotEnabled
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPreChat_LiveChatNotEnabled"); }
                }
                
                public static string Question
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPreChat_Question"); }
                }
                
                public static string QuestionBlurb
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPreChat_QuestionBlurb"); }
                }
                
                public static string SearchBlurb
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPreChat_SearchBlurb"); }
                }
                
                /// <summary>
                /// SearchSuccessful and SearchBlurb are static text lookups; no search runs in this
                /// property.
                /// </summary>
                public static string SearchSuccessful
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPreChat_SearchSuccessful"); }
                }
                
                public static string SearchType
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPreChat_SearchType"); }
                }
                
                /// <summary>
                /// The last pre-chat entry, read from "Chat.frmClientPreChat_WaitExtraInfo".
                /// </summary>
                public static string WaitExtraInfo
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmClientPreChat_WaitExtraInfo"); }
                }
                

            }
            
            /// <summary>
            /// Contains only Title, read from "Chat.frmPushedWebPage_TITLE".
            /// </summary>
            public static class frmPushedWebPage
            {
                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Chat.frmPushedWebPage_TITLE"); }
                }
                

            }

        }
        
        public static partial class Content
        {
            /// <summary>
            /// Starts the "Content." group. This class has the list titles Title_Drafts,
            /// Title_FlaggedForReview and Title_Stale but no plain Title, so
            /// Strings.Content.frmCannedReplies.Title does not exist to call.
            /// </summary>
            public static class frmCannedReplies
            {
                /// <summary>
                /// Counter here reads "Content.frmCannedReplies_Counter", separate from
                /// frmKBArticles.Counter and from frmKBArticle.Count.
                /// </summary>
                public static string Counter
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmCannedReplies_Counter"); }
                }
                
                public static string Title_Drafts
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmCannedReplies_Title_Drafts"); }
                }
                
                public static string Title_FlaggedForReview
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmCannedReplies_Title_FlaggedForReview"); }
                }
                
                public static string Title_Stale
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmCannedReplies_Title_Stale"); }
                }
                

            }
            
            /// <summary>
            /// AgentFormat and DepartmentFormat also appear in frmCannedReplySearch, and Stale
            /// appears in three Content classes. Each reads its own key, e.g.
            /// "Content.frmCannedReply_Stale" against "Content.frmKBArticle_Stale".
            /// </summary>
            public static class frmCannedReply
            {
                /// <summary>
                /// Returned as stored; placing an agent value into this text is up to the caller,
                /// since nothing is substituted here.
                /// </summary>
                public static string AgentFormat
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmCannedReply_AgentFormat"); }
                }
                
                public static string AssignTo
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmCannedReply_AssignTo"); }
                }
                
                public static string CannedReplyType
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmCannedReply_CannedReplyType"); }
                }
                
                public static string DepartmentFormat
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmCannedReply_DepartmentFormat"); }
                }
                
                /// <summary>
                /// Only the message text; checking for a missing title or body happens elsewhere.
                /// </summary>
                public static string ErrorNoTitleOrBody
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmCannedReply_ErrorNoTitleOrBody"); }
                }
                
                /// <summary>
                /// Reads "Content.frmCannedReply_Myself". The result is whatever text that entry
                /// holds and is not tied to any current user here.
                /// </summary>
                public static string Myself
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmCannedReply_Myself"); }
                }
                
                public static string NoParent
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmCannedReply_NoParent"); }
                }
                
                public static string Stale
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmCannedReply_Stale"); }
                }
                

            }
            
            /// <summary>
            /// Contains only NoOwner, read from "Content.frmCannedReplyPreview_NoOwner".
            /// </summary>
            public static class frmCannedReplyPreview
            {
                public static string NoOwner
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmCannedReplyPreview_NoOwner"); }
                }
                

            }
            
            /// <summary>
            /// Search labels keyed under "Content.frmCannedReplySearch_". DateLastReviewed and
            /// DateModified are label text only, with no date values attached.
            /// </summary>
            public static class frmCannedReplySearch
            {
                public static string AgentFormat
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmCannedReplySearch_AgentFormat"); }
                }
                
                /// <summary>
                /// AllOwners is a separate entry from frmCannedReplyPreview.NoOwner; neither is
                /// derived from the other.
                /// </summary>
                public static string AllOwners
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmCannedReplySearch_AllOwners"); }
                }
                
                public static string DateLastReviewed
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmCannedReplySearch_DateLastReviewed"); }
                }
                
                public static string DateModified
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmCannedReplySearch_DateModified"); }
                }
                
                public static string DepartmentFormat
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmCannedReplySearch_DepartmentFormat"); }
                }
                
                public static string Stale
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmCannedReplySearch_Stale"); }
                }
                

            }
            
            /// <summary>
            /// Mixes labels and messages for one article group. Count here is singular, unlike
            /// Counter in frmKBArticles and frmCannedReplies, and each reads its own key.
            /// </summary>
            public static class frmKBArticle
            {
                public static string Count
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmKBArticle_Count"); }
                }
                
                public static string ErrorNoSubject
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmKBArticle_ErrorNoSubject"); }
                }
                
                public static string Stale
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmKBArticle_Stale"); }
                }
                
                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmKBArticle_TITLE"); }
                }
                
                public static string TopSearches
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmKBArticle_TopSearches"); }
                }
                
                /// <summary>
                /// Supplies the message text only; whether a translation is already linked is
                /// determined by the caller.
                /// </summary>
                public static string TranslationAlreadyLinked
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmKBArticle_TranslationAlreadyLinked"); }
                }
                

            }
            
            /// <summary>
            /// Has a plain Title ("_TITLE") alongside Title_Drafts, Title_FlaggedForReview and
            /// Title_Stale, whose keys keep the mixed-case "Title" exactly as in the property
            /// names.
            /// </summary>
            public static class frmKBArticles
            {
                public static string AllArticles
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmKBArticles_AllArticles"); }
                }
                
                public static string ArticleID
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmKBArticles_ArticleID"); }
                }
                
                public static string Counter
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmKBArticles_Counter"); }
                }
                
                /// <summary>
                /// LastReviewed here differs from frmCannedReplySearch.DateLastReviewed both in
                /// name and in key.
                /// </summary>
                public static string LastReviewed
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmKBArticles_LastReviewed"); }
                }
                
                public static string RecentViews
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmKBArticles_RecentViews"); }
                }
                
                public static string Title
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmKBArticles_TITLE"); }
                }
                
                public static string Title_Drafts
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmKBArticles_Title_Drafts"); }
                }
                
                public static string Title_FlaggedForReview
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmKBArticles_Title_FlaggedForReview"); }
                }
                
                public static string Title_Stale
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmKBArticles_Title_Stale"); }
                }
                

            }
            
            public static partial class frmKBOverview
            {
                /// <summary>
                /// Reads "Content.frmKBOverview_CountIndicator" and returns it unformatted; any
                /// count shown with this text must be added by the caller.
                /// </summary>
                public static string CountIndicator
                {
                    get { return ResourceManager.GetGlobalResourceString("Content.frmKBOverview_CountIndicator"); }
                }
                

            }
            

        }

    }
}
