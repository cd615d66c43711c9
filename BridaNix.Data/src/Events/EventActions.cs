using System.Collections.Generic;
using EvbeDex.Events;

namespace BridaNix.Data.Events
{
    /// <summary>
    /// Object for storing action events
    /// </summary>
    public class EventActions
    {
        /// <summary>
        /// The event to fire for the /// <see cref="Alert" /> /// action
        /// </summary>
        public static ActionEvent AlertEvent;

        /// <summary>
        /// The event to fire for the /// <see cref="AlertUser" /> /// action
        /// </summary>
        public static ActionEvent AlertUserEvent;

        /// <summary>
        /// The event to fire for the /// <see cref="DebugPrint" /> /// action
        /// </summary>
        public static ActionEvent DebugPrintEvent;

        /// <summary>
        /// The event to fire for the /// <see cref="Email" /> /// action
        /// </summary>
        public static ActionEvent EmailEvent;

        /// <summary>
        /// The event to fire for the /// <see cref="KBSetItemProperties" /> /// action
        /// </summary>
        public static ActionEvent KBSetItemPropertiesEvent;

        /// <summary>
        /// The event to fire for the /// <see cref="Log" /> /// action
        /// </summary>
        public static ActionEvent LogEvent;

        /// <summary>
        /// The event to fire for the /// <see cref="TicketSendReplyEmail" /> /// action
        /// </summary>
        public static ActionEvent TicketSendReplyEmailEvent;

        /// <summary>
        /// The event to fire for the /// <see cref="TicketSetPriority" /> /// action
        /// </summary>
        public static ActionEvent TicketSetPriorityEvent;

        /// <summary>
        /// The event to fire for the /// <see cref="TicketSetStatus" /> /// action
        /// </summary>
        public static ActionEvent TicketSetStatusEvent;

        /// <summary>
        /// The event to fire for the /// <see cref="TicketTransfer" /> /// action
        /// </summary>
        public static ActionEvent TicketTransferEvent;

        /// <summary>
        /// The event to fire for the /// <see cref="WhosOnForceChat" /> /// action
        /// </summary>
        public static ActionEvent WhosOnForceChatEvent;
        /// <summary>
        /// The event to fire for the /// <see cref="WhosOnPurgeFromList" /> /// action
        /// </summary>
        public static ActionEvent WhosOnPurgeFromListEvent;
        /// <summary>
        /// The event to fire for the /// <see cref="WhosOnRemoveFromList" /> /// action
        /// </summary>
        public static ActionEvent WhosOnRemoveFromListEvent;
        /// <summary>
        /// The event to fire for the /// <see cref="WhosOnSendChatInvite" /> /// action
        /// </summary>
        public static ActionEvent WhosOnSendChatInviteEvent;

        /// <summary>
        /// The event to fire for the /// <see cref="SurveyOfferSurvey" /> /// action
        /// </summary>
        public static ActionEvent SurveyOfferSurveyEvent;

        /// <summary>
        /// The event to fire for the /// <see cref="SurveyOfferWhosOnSurvey" /> /// action
        /// </summary>
        public static ActionEvent SurveyOfferWhosOnSurveyEvent;

        #region Action Event Methods
        /// <summary>
        ///  Event handler for /// Alert /// action
        /// </summary>
        public static bool AlertAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            // With no handler assigned the action reports success, so an unhooked action never
            // stops the caller. Handlers are static and shared by the whole process. Assigning a
            // field replaces any earlier handler. If several handlers are combined into one
            // delegate, all of them run but only the last one's result is returned.
            if (AlertEvent != null)
                return AlertEvent(eventType, inputs, arguments, hook);
            else
                return true;
        }

        /// <summary>
        ///  Event handler for /// AlertUser /// action
        /// </summary>
        public static bool AlertUserAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            // With no AlertUser handler assigned, the action counts as succeeded.
            if (AlertUserEvent != null)
                return AlertUserEvent(eventType, inputs, arguments, hook);
            else
                return true;
        }

        /// <summary>
        ///  Event handler for /// Log /// action
        /// </summary>
        public static bool LogAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            // With no Log handler assigned, the action counts as succeeded and nothing is logged
            // here.
            if (LogEvent != null)
                return LogEvent(eventType, inputs, arguments, hook);
            else
                return true;
        }

        /// <summary>
        ///  Event handler for /// TicketSetPriority /// action
        /// </summary>
        public static bool TicketSetPriorityAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            // With no handler assigned, this returns true even though no priority is changed.
            if (TicketSetPriorityEvent != null)
                return TicketSetPriorityEvent(eventType, inputs, arguments, hook);
            else
                return true;
        }

        /// <summary>
        ///  Event handler for /// TicketSetStatus /// action
        /// </summary>
        public static bool TicketSetStatusAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            // With no handler assigned, this returns true even though no status is changed.
            if (TicketSetStatusEvent != null)
                return TicketSetStatusEvent(eventType, inputs, arguments, hook);
            else
                return true;
        }

        /// <summary>
        ///  Event handler for /// TicketTransfer /// action
        /// </summary>
        public static bool TicketTransferAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            // With no handler assigned, this returns true even though no transfer takes place.
            if (TicketTransferEvent != null)
                return TicketTransferEvent(eventType, inputs, arguments, hook);
            else
                return true;
        }

        /// <summary>
        ///  Event handler for /// TicketSendReplyEmail /// action
        /// </summary>
        public static bool TicketSendReplyEmailAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            // With no handler assigned, this returns true even though no reply e-mail goes out.
            if (TicketSendReplyEmailEvent != null)
                return TicketSendReplyEmailEvent(eventType, inputs, arguments, hook);
            else
                return true;
        }

        /// <summary>
        ///  Event handler for /// KBSetItemProperties /// action
        /// </summary>
        public static bool KBSetItemPropertiesAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            // With no handler assigned, this returns true even though no item properties are set.
            if (KBSetItemPropertiesEvent != null)
                return KBSetItemPropertiesEvent(eventType, inputs, arguments, hook);
            else
                return true;
        }

        /// <summary>
        ///  Event handler for /// DebugPrint /// action
        /// </summary>
        public static bool DebugPrintAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            // With no DebugPrint handler assigned, the action counts as succeeded.
            if (DebugPrintEvent != null)
                return DebugPrintEvent(eventType, inputs, arguments, hook);
            else
                return true;
        }

        /// <summary>
        ///  Event handler for /// Email /// action
        /// </summary>
        public static bool EmailAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            // With no handler assigned, this returns true even though no e-mail is sent.
            if (EmailEvent != null)
                return EmailEvent(eventType, inputs, arguments, hook);
            else
                return true;
        }

        /// <summary>
        ///  Event handler for /// WhosOnPurgeFromListAction /// action
        /// </summary>
        public static bool WhosOnPurgeFromListAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            // With no handler assigned, this returns true and the list is left as it is.
            if (WhosOnPurgeFromListEvent != null)
                return WhosOnPurgeFromListEvent(eventType, inputs, arguments, hook);
            else
                return true;
        }

        /// <summary>
        ///  Event handler for /// WhosOnRemoveFromListAction /// action
        /// </summary>
        public static bool WhosOnRemoveFromListAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            // With no handler assigned, this returns true and the list is left as it is.
            if (WhosOnRemoveFromListEvent != null)
                return WhosOnRemoveFromListEvent(eventType, inputs, arguments, hook);
            else
                return true;
        }

        /// <summary>
        ///  Event handler for /// WhosOnSendChatInviteAction /// action
        /// </summary>
        public static bool WhosOnSendChatInviteAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            // With no handler assigned, this returns true even though no invite is sent.
            if (WhosOnSendChatInviteEvent != null)
                return WhosOnSendChatInviteEvent(eventType, inputs, arguments, hook);
            else
                return true;
        }

        /// <summary>
        ///  Event handler for /// WhosOnForceChatAction /// action
        /// </summary>
        public static bool WhosOnForceChatAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            // With no handler assigned, this returns true even though no chat is forced.
            if (WhosOnForceChatEvent != null)
                return WhosOnForceChatEvent(eventType, inputs, arguments, hook);
            else
                return true;
        }

        /// <summary>
        ///  Event handler for /// SurveyOfferSurveyAction /// action
        /// </summary>
        public static bool SurveyOfferSurveyAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            // With no handler assigned, this returns true even though no survey is offered.
            if (SurveyOfferSurveyEvent != null)
                return SurveyOfferSurveyEvent(eventType, inputs, arguments, hook);
            else
                return true;
        }

        /// <summary>
        ///  Event handler for /// SurveyOfferWhosOnSurveyAction /// action
        /// </summary>
        public static bool SurveyOfferWhosOnSurveyAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            // With no handler assigned, this returns true even though no survey is offered.
            if (SurveyOfferWhosOnSurveyEvent != null)
                return SurveyOfferWhosOnSurveyEvent(eventType, inputs, arguments, hook);
            else
                return true;
        }
        #endregion
    }
}
