/*
 * Exposes resource text for popups, ticket controls and related views as static read-only
 * properties, grouped in nested classes that mirror the resource key path. Each getter passes one
 * fixed key to ResourceManager.GetGlobalResourceString and returns the result. Nothing is stored
 * here, so every read does a fresh lookup and callers get whatever that method returns at that
 * moment. A key is the nesting below Strings, joined with dots, then an underscore and the member
 * name; the members that break this pattern are noted where they occur.
 */
namespace BridaNix.Data
{
	using EvbeDex.Common;

    public static partial class Strings
    {
        public static partial class UserControls
        {
            public static partial class Popups
            {
                public static partial class frmInviteAgentChat
                {
                    /// <summary>
                    /// Key example: Popups inside UserControls plus the member SelectAnAgent gives
                    /// "UserControls.Popups.frmInviteAgentChat_SelectAnAgent". The Strings level
                    /// never appears in a key, and renaming a class or member here does not change
                    /// its key, so the string literal must be edited separately.
                    /// </summary>
                    public static string SelectAnAgent => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmInviteAgentChat_SelectAnAgent");
                    public static string SelectedAgentNotAvailable => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmInviteAgentChat_SelectedAgentNotAvailable");
                }

                /// <summary>
                /// This class is not partial, so all of its members are declared here; the
                /// "Message" in the key prefix keeps its keys apart from those of
                /// frmInviteAgentChat.
                /// </summary>
                public static class frmInviteAgentChatMessage
                {
                    public static string NoLongerAvailable => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmInviteAgentChatMessage_NoLongerAvailable");
                }

                public static class frmInviteChat
                {
                    public static string MustBeAgent => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmInviteChat_MustBeAgent");
                    public static string SelectedUserHasLeft => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmInviteChat_SelectedUserHasLeft");
                    /// <summary>
                    /// Title is the only member name whose key suffix changes case: it reads
                    /// "_TITLE", as does every other Title property in this file.
                    /// </summary>
                    public static string Title => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmInviteChat_TITLE");
                }

                public static class frmKBCategory
                {
                    public static string NoParent => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmKBCategory_NoParent");
                    /// <summary>
                    /// WindowTitle keeps its own casing in the key, unlike the Title properties, so
                    /// "_TITLE" is not its suffix.
                    /// </summary>
                    public static string WindowTitle => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmKBCategory_WindowTitle");
                }

                public static class frmLogout
                {
                    public static string Redistribute => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmLogout_Redistribute");
                    public static string RedistributeChats => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmLogout_RedistributeChats");
                    public static string StopChats => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmLogout_StopChats");
                    public static string StopTickets => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmLogout_StopTickets");
                    public static string Title => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmLogout_TITLE");
                    /// <summary>
                    /// Each property here is a separate key; reading one does not load or affect
                    /// the others.
                    /// </summary>
                    public static string WarningChatsToBeLost => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmLogout_WarningChatsToBeLost");
                }

                /// <summary>
                /// Member names here repeat those in frmTransferTicket, but the class name is part
                /// of each key, so ErrorSelectGroup resolves to
                /// "...frmTransferChat_ErrorSelectGroup" and the two sets never collide.
                /// </summary>
                public static class frmTransferChat
                {
                    public static string ErrorSelectGroup => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmTransferChat_ErrorSelectGroup");
                    public static string Inactive => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmTransferChat_Inactive");
                    public static string NewAgent => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmTransferChat_NewAgent");
                    public static string NewGroup => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmTransferChat_NewGroup");
                    public static string SelectGroup => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmTransferChat_SelectGroup");
                    public static string Title => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmTransferChat_TITLE");
                }

                public static class frmTransferTicket
                {
                    public static string ErrorSelectGroup => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmTransferTicket_ErrorSelectGroup");
                    public static string Inactive => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmTransferTicket_Inactive");
                    public static string NewAgent => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmTransferTicket_NewAgent");
                    public static string NewGroup => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmTransferTicket_NewGroup");
                    /// <summary>
                    /// NewStatus has no counterpart in frmTransferChat; it is the only extra key in
                    /// this otherwise parallel set.
                    /// </summary>
                    public static string NewStatus => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmTransferTicket_NewStatus");
                    public static string SelectGroup => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmTransferTicket_SelectGroup");
                    public static string Title => ResourceManager.GetGlobalResourceString("UserControls.Popups.frmTransferTicket_TITLE");
                }
            }

            /// <summary>
            /// TicketControls adds one more dot-separated segment, so the keys below start with
            /// "UserControls.TicketControls." followed by the inner class name.
            /// </summary>
            public static class TicketControls
            {
                /// <summary>
                /// Five lookups, all under the "UserControls.TicketControls.TicketDetailsPanel_"
                /// prefix.
                /// </summary>
                public static class TicketDetailsPanel
                {
                    public static string AssociatedChats => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketDetailsPanel_AssociatedChats");
                    public static string InvolvedParties => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketDetailsPanel_InvolvedParties");
                    public static string OpenDate => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketDetailsPanel_OpenDate");
                    public static string PinnedTo => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketDetailsPanel_PinnedTo");
                    public static string StartedBy => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketDetailsPanel_StartedBy");
                }

                /// <summary>
                /// These getters check no attachment, ownership or recursion rules themselves; each
                /// one only returns the text for its key.
                /// </summary>
                public static class TicketRelatedChats
                {
                    public static string ChatOrTicketNumber => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketRelatedChats_ChatOrTicketNumber");
                    public static string DetachChat => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketRelatedChats_DetachChat");
                    public static string DetachTicket => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketRelatedChats_DetachTicket");
                    /// <summary>
                    /// Members starting with Error carry that word straight into the key with no
                    /// separator, e.g. "TicketRelatedChats_ErrorCannotAttachToSelf".
                    /// </summary>
                    public static string ErrorCannotAttachToSelf => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketRelatedChats_ErrorCannotAttachToSelf");
                    public static string ErrorCannotRecurse => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketRelatedChats_ErrorCannotRecurse");
                    public static string ErrorChatAlreadyAttachedToTicket => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketRelatedChats_ErrorChatAlreadyAttachedToTicket");
                    public static string ErrorChatNotFound => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketRelatedChats_ErrorChatNotFound");
                    public static string OwnershipRequired => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketRelatedChats_OwnershipRequired");
                    public static string PrimaryTicket => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketRelatedChats_PrimaryTicket");
                    public static string ViewChat => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketRelatedChats_ViewChat");
                    public static string ViewTicket => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketRelatedChats_ViewTicket");
                }

                public static class TicketReplyPanel
                {
                    /// <summary>
                    /// This is the only key in the file with a dot after the underscore: the member
                    /// Error_SelectGroup maps to "TicketReplyPanel_Error.SelectGroup". The
                    /// underscore in the C# name stands for a dot in the key, and a rename must
                    /// keep that mapping.
                    /// </summary>
                    public static string Error_SelectGroup => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketReplyPanel_Error.SelectGroup");
                }

                public static class TicketViewer
                {
                    /// <summary>
                    /// Paired names such as Collapse and CollapseAll are separate keys; neither is
                    /// derived from the other.
                    /// </summary>
                    public static string Collapse => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketViewer_Collapse");
                    public static string CollapseAll => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketViewer_CollapseAll");
                    public static string DeleteComment => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketViewer_DeleteComment");
                    public static string EditComment => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketViewer_EditComment");
                    public static string Expand => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketViewer_Expand");
                    public static string ExpandAll => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketViewer_ExpandAll");
                    public static string FromRelatedItem => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketViewer_FromRelatedItem");
                    public static string MoreItemsHidden => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketViewer_MoreItemsHidden");
                    public static string QuoteReply => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketViewer_QuoteReply");
                    public static string RawContent => ResourceManager.GetGlobalResourceString("UserControls.TicketControls.TicketViewer_RawContent");
                }
            }

            public static class TicketSearch
            {
                /// <summary>
                /// This class sits directly under UserControls, so its key has only two path
                /// segments before the underscore.
                /// </summary>
                public static string SearchTerms => ResourceManager.GetGlobalResourceString("UserControls.TicketSearch_SearchTerms");
            }

            public static class TimeFrameFilterDropDown
            {
                public static string AllTime => ResourceManager.GetGlobalResourceString("UserControls.TimeFrameFilterDropDown_AllTime");
                /// <summary>
                /// The text is returned exactly as looked up; this class inserts no value into it.
                /// </summary>
                public static string LastXDays => ResourceManager.GetGlobalResourceString("UserControls.TimeFrameFilterDropDown_LastXDays");
                public static string LastXMonths => ResourceManager.GetGlobalResourceString("UserControls.TimeFrameFilterDropDown_LastXMonths");
            }
        }

        /// <summary>
        /// WhosOn sits beside UserControls inside Strings, so its keys begin with "WhosOn." rather
        /// than "UserControls.".
        /// </summary>
        public static class WhosOn
        {
            public static class frmWhosOn
            {
                public static string ErrorFailedToLoad => ResourceManager.GetGlobalResourceString("WhosOn.frmWhosOn_ErrorFailedToLoad");
                public static string Title => ResourceManager.GetGlobalResourceString("WhosOn.frmWhosOn_TITLE");
            }

            public static class frmWhosOnPrint
            {
                /// <summary>
                /// This key differs from frmWhosOn's Title key only in the class segment:
                /// "WhosOn.frmWhosOnPrint_TITLE".
                /// </summary>
                public static string Title => ResourceManager.GetGlobalResourceString("WhosOn.frmWhosOnPrint_TITLE");
            }
        }
    }
}
