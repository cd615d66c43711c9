/*
 * Builds the catalogue of automation actions and events and hands it to an EvbeDex EventManager.
 * RegisterActions creates each EventAction with its named inputs and registers it against a
 * handler. RegisterEvents then builds each Event with its arguments, its filter conditions and the
 * list of actions a rule for it may choose. Those action lists are filled by looking actions up on
 * the manager by name, so RegisterActions must run on the same manager before RegisterEvents.
 * Private helpers add the shared condition and action sets for each area: knowledge base, tickets,
 * the @WhosOn category, chat channels and surveys.
 */
using System;
using System.Collections.Generic;
using EvbeDex.Events;

namespace BridaNix.Data.Events
{
	#region Class: EventRegistration
	/// <summary>
	/// Registers all standard BridaNix events with the Event Manager
	/// </summary>
	public class EventRegistration
	{
		#region Methods: Public
		/// <summary>
		/// Registers standard BridaNix actions with the event manager
		/// </summary>
		/// <param name="eventManager">EventManager instance to register actions with</param>
		public static void RegisterActions(EvbeDex.Events.EventManager eventManager)
		{
			// Each action carries two keys. The first constructor argument is the name the helpers
			// below pass to GetAction, so renaming it here breaks those lookups. The @-prefixed
			// second argument is the display key. The email action takes five inputs in this
			// order: sender, recipient, subject, body and body type.
			EventAction action = new EventAction("EmailAction", "@EventAction_Email");
			// Default frequencies in this method are in minutes: 15 here, 60 for the per-item
			// email, 1 for the ticket and KB edits, and 1440 (24 × 60, one day) for the ticket
			// reply email.
			action.DefaultFrequencyInMinutes = 15;
			// The plain email and alert actions set each input's properties through LastInput in
			// separate statements. The per-item alert action and every later action set the same
			// properties on the new ActionInput with object initializers instead.
			action.Inputs.Add(new ActionInput("@EventInput_EmailFrom", "emailfrom"));
			// Sender and recipient both prefill from the "emailaddress" key and use plain String
			// input.
			action.LastInput.PrefillKey = "emailaddress";
			action.LastInput.InputType = ConditionInputType.String;
			action.Inputs.Add(new ActionInput("@EventInput_EmailTo", "emailto"));
			action.LastInput.PrefillKey = "emailaddress";
			action.LastInput.InputType = ConditionInputType.String;
			action.Inputs.Add(new ActionInput("@EventInput_EmailSubject", "emailsubject"));
			action.LastInput.InputType = ConditionInputType.String;
			action.LastInput.PrefillKey = "subjecttext";
			// The body differs from the other text inputs by using StringArea and the "longtext"
			// prefill key.
			action.Inputs.Add(new ActionInput("@EventInput_EmailBody", "emailbody"));
			action.LastInput.PrefillKey = "longtext";
			action.LastInput.InputType = ConditionInputType.StringArea;
			// Body type is a Set input whose choices come from the "bodytypes" prefill key. The
			// ticket reply email action reuses the same key and type.
			action.Inputs.Add(new ActionInput("@BodyType", "bodytype"));
			action.LastInput.PrefillKey = "bodytypes";
			action.LastInput.InputType = ConditionInputType.Set;
			// The handler is wrapped in a new ActionEvent built from EventActions.EmailAction. The
			// per-item variant below registers the same handler and the same five inputs, so the
			// two differ only in their keys, the constraint key and the default frequency.
			eventManager.RegisterAction(action, new ActionEvent(EventActions.EmailAction));

			// EmailActionPerItem, AlertActionPerItem and LogActionPerItem each set ConstraintKey
			// to "constraintkey". Each keeps the inputs and the handler of its base action.
			action = new EventAction("EmailActionPerItem", "@EventAction_EmailPerItem");
			action.ConstraintKey = "constraintkey";
			action.DefaultFrequencyInMinutes = 60;
			action.Inputs.Add(new ActionInput("@EventInput_EmailFrom", "emailfrom"));
			action.LastInput.PrefillKey = "emailaddress";
			action.LastInput.InputType = ConditionInputType.String;
			action.Inputs.Add(new ActionInput("@EventInput_EmailTo", "emailto"));
			action.LastInput.PrefillKey = "emailaddress";
			action.LastInput.InputType = ConditionInputType.String;
			action.Inputs.Add(new ActionInput("@EventInput_EmailSubject", "emailsubject"));
			action.LastInput.InputType = ConditionInputType.String;
			action.LastInput.PrefillKey = "subjecttext";
			action.Inputs.Add(new ActionInput("@EventInput_EmailBody", "emailbody"));
			action.LastInput.PrefillKey = "longtext";
			action.LastInput.InputType = ConditionInputType.StringArea;
			action.Inputs.Add(new ActionInput("@BodyType", "bodytype"));
			action.LastInput.PrefillKey = "bodytypes";
			action.LastInput.InputType = ConditionInputType.Set;
			eventManager.RegisterAction(action, new ActionEvent(EventActions.EmailAction));

			// The alert action starts with a hidden owner input prefilled from "owner", then an
			// alert profile chosen from a Set. Unlike the email action, it has no recipient input,
			// and it has separate short and long bodies.
			action = new EventAction("AlertAction", "@EventAction_Alert");
			action.Inputs.Add(new ActionInput("@EventInput_Owner", "alertowner"));
			// Hidden is set only on the owner inputs of the four alert actions in this file.
			action.LastInput.Hidden = true;
			action.LastInput.PrefillKey = "owner";
			action.Inputs.Add(new ActionInput("@EventInput_AlertProfile", "alertprofileguid"));
			action.LastInput.InputType = ConditionInputType.Set;
			action.LastInput.PrefillKey = "alertprofiles";
			action.Inputs.Add(new ActionInput("@EventInput_EmailFrom", "alertfrom"));
			action.LastInput.PrefillKey = "emailaddress";
			action.LastInput.InputType = ConditionInputType.String;
			action.Inputs.Add(new ActionInput("@EventInput_EmailSubject", "alertsubject"));
			action.LastInput.InputType = ConditionInputType.String;
			action.LastInput.PrefillKey = "subjecttext";
			action.Inputs.Add(new ActionInput("@EventInput_EmailShort", "alertshortbody"));
			action.LastInput.InputType = ConditionInputType.StringArea;
			action.LastInput.PrefillKey = "shorttext";
			action.Inputs.Add(new ActionInput("@EventInput_EmailBody", "alertbody"));
			action.LastInput.PrefillKey = "longtext";
			action.LastInput.InputType = ConditionInputType.StringArea;
			// Both alert variants register EventActions.AlertAction. AlertUserAction and its
			// per-item variant register EventActions.AlertUserAction instead.
			eventManager.RegisterAction(action, new ActionEvent(EventActions.AlertAction));

			// Has the same six inputs as AlertAction, written with object initializers. Keep both
			// definitions in step when changing an alert input.
			action = new EventAction("AlertActionPerItem", "@EventAction_AlertPerItem");
			action.ConstraintKey = "constraintkey";
			action.Inputs.Add(new ActionInput("@EventInput_Owner", "alertowner") { Hidden = true, PrefillKey = "owner" });
			action.Inputs.Add(new ActionInput("@EventInput_AlertProfile", "alertprofileguid") { InputType = ConditionInputType.Set, PrefillKey = "alertprofiles" });
			action.Inputs.Add(new ActionInput("@EventInput_EmailFrom", "alertfrom") { PrefillKey = "emailaddress", InputType = ConditionInputType.String });
			action.Inputs.Add(new ActionInput("@EventInput_EmailSubject", "alertsubject") { InputType = ConditionInputType.String, PrefillKey = "subjecttext" });
			action.Inputs.Add(new ActionInput("@EventInput_EmailShort", "alertshortbody") { InputType = ConditionInputType.StringArea, PrefillKey = "shorttext" });
			action.Inputs.Add(new ActionInput("@EventInput_EmailBody", "alertbody") { PrefillKey = "longtext", InputType = ConditionInputType.StringArea });
			eventManager.RegisterAction(action, new ActionEvent(EventActions.AlertAction));

			// The user alert requires EventRequirements.Agent and uses "emailaddress" as its
			// constraint key. It has the alert inputs without the alert profile.
			action = new EventAction("AlertUserAction", "@EventAction_AlertUser");
			action.Requires = EventRequirements.Agent;
			action.ConstraintKey = "emailaddress";
			action.Inputs.Add(new ActionInput("@EventInput_Owner", "alertowner") { Hidden = true, PrefillKey = "owner" });
			action.Inputs.Add(new ActionInput("@EventInput_EmailFrom", "alertfrom") { PrefillKey = "emailaddress", InputType = ConditionInputType.String });
			action.Inputs.Add(new ActionInput("@EventInput_EmailSubject", "alertsubject") { InputType = ConditionInputType.String, PrefillKey = "subjecttext" });
			action.Inputs.Add(new ActionInput("@EventInput_EmailShort", "alertshortbody") { InputType = ConditionInputType.StringArea, PrefillKey = "shorttext" });
			action.Inputs.Add(new ActionInput("@EventInput_EmailBody", "alertbody") { PrefillKey = "longtext", InputType = ConditionInputType.StringArea });
			eventManager.RegisterAction(action, new ActionEvent(EventActions.AlertUserAction));

			// Registers the same five inputs and the same handler as AlertUserAction under the
			// per-item name.
			action = new EventAction("AlertUserActionPerItem", "@EventAction_AlertUserPerItem");
			action.ConstraintKey = "constraintkey";
			action.Requires = EventRequirements.Agent;
			action.ConstraintKey = "emailaddress";
			action.Inputs.Add(new ActionInput("@EventInput_Owner", "alertowner") { Hidden = true, PrefillKey = "owner" });
			action.Inputs.Add(new ActionInput("@EventInput_EmailFrom", "alertfrom") { PrefillKey = "emailaddress", InputType = ConditionInputType.String });
			action.Inputs.Add(new ActionInput("@EventInput_EmailSubject", "alertsubject") { InputType = ConditionInputType.String, PrefillKey = "subjecttext" });
			action.Inputs.Add(new ActionInput("@EventInput_EmailShort", "alertshortbody") { InputType = ConditionInputType.StringArea, PrefillKey = "shorttext" });
			action.Inputs.Add(new ActionInput("@EventInput_EmailBody", "alertbody") { PrefillKey = "longtext", InputType = ConditionInputType.StringArea });
			eventManager.RegisterAction(action, new ActionEvent(EventActions.AlertUserAction));

			// The debug action has a single message input, with no type, prefill, requirement or
			// default frequency set.
			action = new EventAction("DebugPrintAction", "@EventAction_Debug");
			action.Inputs.Add(new ActionInput("@EventInput_EventMessage", "debugmessage"));
			eventManager.RegisterAction(action, new ActionEvent(EventActions.DebugPrintAction));

			// The log action asks for three inputs: a file name prefilled from "eventfilename", an
			// auto-date flag chosen from a Set filled by the "bool" key, and the message text as a
			// StringArea.
			action = new EventAction("LogAction", "@EventAction_Log");
			action.Requires = EventRequirements.Agent;
			action.Inputs.Add(new ActionInput("@Filename", "logfilename") { PrefillKey = "eventfilename" });
			action.Inputs.Add(new ActionInput("@FilenameAutoDate", "logfilenameautodate") { InputType = ConditionInputType.Set, PrefillKey = "bool" });
			action.Inputs.Add(new ActionInput("@EventInput_EventMessage", "logmessage") { InputType = ConditionInputType.StringArea, PrefillKey = "shorttext" });
			eventManager.RegisterAction(action, new ActionEvent(EventActions.LogAction));

			// Has the same inputs and handler as LogAction, with ConstraintKey set to
			// "constraintkey".
			action = new EventAction("LogActionPerItem", "@EventAction_LogPerItem");
			action.ConstraintKey = "constraintkey";
			action.Requires = EventRequirements.Agent;
			action.Inputs.Add(new ActionInput("@Filename", "logfilename") { PrefillKey = "eventfilename" });
			action.Inputs.Add(new ActionInput("@FilenameAutoDate", "logfilenameautodate") { InputType = ConditionInputType.Set, PrefillKey = "bool" });
			action.Inputs.Add(new ActionInput("@EventInput_EventMessage", "logmessage") { InputType = ConditionInputType.StringArea, PrefillKey = "shorttext" });
			eventManager.RegisterAction(action, new ActionEvent(EventActions.LogAction));

			// The three ticket edit actions share one pattern: the Agent requirement, "ticketid"
			// as constraint key, a one-minute default frequency, ShowVariables set to false, and
			// Set inputs whose choices come from prefill keys.
			action = new EventAction("TicketSetPriorityAction", "@EventAction_TicketSetPriority");
			action.Requires = EventRequirements.Agent;
			action.ConstraintKey = "ticketid";
			action.DefaultFrequencyInMinutes = 1;
			action.ShowVariables = false;
			// The new priority is picked from "priorities", the same prefill key the ticket
			// priority condition uses in AddStandardTicketConditions.
			action.Inputs.Add(new ActionInput("@Priority", "newpriority") { InputType = ConditionInputType.Set, PrefillKey = "priorities" });
			eventManager.RegisterAction(action, new ActionEvent(EventActions.TicketSetPriorityAction));

			action = new EventAction("TicketSetStatusAction", "@EventAction_TicketSetStatus");
			action.Requires = EventRequirements.Agent;
			action.ConstraintKey = "ticketid";
			action.DefaultFrequencyInMinutes = 1;
			action.ShowVariables = false;
			// The new status draws on "statuses". The ticket status condition switches to
			// "statusnoclosed" only when excludeClosedStatus is passed as true.
			action.Inputs.Add(new ActionInput("@Status", "newstatus") { InputType = ConditionInputType.Set, PrefillKey = "statuses" });
			eventManager.RegisterAction(action, new ActionEvent(EventActions.TicketSetStatusAction));

			action = new EventAction("TicketTransferAction", "@EventAction_TicketTransfer");
			action.Requires = EventRequirements.Agent;
			action.ConstraintKey = "ticketid";
			action.DefaultFrequencyInMinutes = 1;
			action.ShowVariables = false;
			// Transfer takes two Set inputs: a group from "groups" and an agent from
			// "agentswithautoassign". No condition in this file uses that agent prefill key.
			action.Inputs.Add(new ActionInput("@Group", "newgroupid") { InputType = ConditionInputType.Set, PrefillKey = "groups" });
			action.Inputs.Add(new ActionInput("@Agent", "newagentid") { InputType = ConditionInputType.Set, PrefillKey = "agentswithautoassign" });
			eventManager.RegisterAction(action, new ActionEvent(EventActions.TicketTransferAction));

			// The reply email does not set ShowVariables, and its 1440-minute default frequency
			// sets it apart from the one-minute ticket edits.
			action = new EventAction("TicketSendReplyEmailAction", "@EventAction_TicketSendReplyEmail");
			action.Requires = EventRequirements.Agent;
			action.ConstraintKey = "ticketid";
			action.DefaultFrequencyInMinutes = 1440;
			// The body input sets StringArea but no prefill key, unlike the email action bodies,
			// which prefill from "longtext".
			action.Inputs.Add(new ActionInput("@EventInput_EmailBody", "emailbody") { InputType = ConditionInputType.StringArea });
			action.Inputs.Add(new ActionInput("@BodyType", "bodytype") { PrefillKey = "bodytypes", InputType = ConditionInputType.Set });
			// The update method is chosen from a Set filled by the "ticketupdatemethods" key.
			action.Inputs.Add(new ActionInput("@TicketUpdateMethod", "ticketupdatemethod") { PrefillKey = "ticketupdatemethods", InputType = ConditionInputType.Set });
			eventManager.RegisterAction(action, new ActionEvent(EventActions.TicketSendReplyEmailAction));

			// The KB edit action follows the ticket edit pattern (Agent requirement, one-minute
			// frequency, ShowVariables false) but constrains on "kbarticleid".
			action = new EventAction("KBSetItemPropertiesAction", "@EventAction_AlterItemProperties");
			action.Requires = EventRequirements.Agent;
			action.ConstraintKey = "kbarticleid";
			action.DefaultFrequencyInMinutes = 1;
			action.ShowVariables = false;
			// The three flags use the "optionalbool" prefill key. The KB conditions filter on the
			// same article properties through the "bool" key.
			action.Inputs.Add(new ActionInput("@MarkAsDraft", "newdraft") { InputType = ConditionInputType.Set, PrefillKey = "optionalbool" });
			action.Inputs.Add(new ActionInput("@MarkAsPrivate", "newprivate") { InputType = ConditionInputType.Set, PrefillKey = "optionalbool" });
			action.Inputs.Add(new ActionInput("@FlaggedForReview", "newneedsreview") { InputType = ConditionInputType.Set, PrefillKey = "optionalbool" });
			eventManager.RegisterAction(action, new ActionEvent(EventActions.KBSetItemPropertiesAction));

			// From here on, RegisterAction receives the EventActions members directly instead of a
			// new ActionEvent wrapper. The purge and remove actions define no inputs.
			action = new EventAction("WhosOnPurgeFromListAction", "@EventAction_WhosOnPurgeFromList");
			action.Requires = EventRequirements.Agent;
			// DefaultFrequencyInMinutes is nullable, and each of the six actions from here to the
			// end of the method assigns it null.
			action.DefaultFrequencyInMinutes = null;
			action.ShowVariables = false;
			eventManager.RegisterAction(action, EventActions.WhosOnPurgeFromListEvent);

			action = new EventAction("WhosOnRemoveFromListAction", "@EventAction_WhosOnRemoveFromList");
			action.Requires = EventRequirements.Agent;
			action.DefaultFrequencyInMinutes = null;
			action.ShowVariables = false;
			eventManager.RegisterAction(action, EventActions.WhosOnRemoveFromListEvent);

			// Chat invite and forced chat take identical inputs: a group Set stored under the key
			// "groups" and a StringArea message with no prefill.
			action = new EventAction("WhosOnChatInviteAction", "@EventAction_WhosOnChatInvite");
			action.Requires = EventRequirements.Agent;
			action.DefaultFrequencyInMinutes = null;
			action.ShowVariables = false;
			action.Inputs.Add(new ActionInput("@Group", "groups") { InputType = ConditionInputType.Set, PrefillKey = "groups"});
			action.Inputs.Add(new ActionInput("@Message", "message") { InputType = ConditionInputType.StringArea });
			eventManager.RegisterAction(action, EventActions.WhosOnSendChatInviteEvent);

			action = new EventAction("WhosOnForceChatAction", "@EventAction_WhosOnForceChat");
			action.Requires = EventRequirements.Agent;
			action.DefaultFrequencyInMinutes = null;
			action.ShowVariables = false;
			action.Inputs.Add(new ActionInput("@Group", "groups") { InputType = ConditionInputType.Set, PrefillKey = "groups" });
			action.Inputs.Add(new ActionInput("@Message", "message") { InputType = ConditionInputType.StringArea });
			eventManager.RegisterAction(action, EventActions.WhosOnForceChatEvent);

			// This action and SurveyOfferWhosOnSurveyAction share the display key
			// "@EventAction_OfferSurvey" and a survey input filled from "allsurveys".
			// AddStandardTicketActions offers this one to ticket events.
			action = new EventAction("SurveyOfferSurveyAction", "@EventAction_OfferSurvey");
			action.Requires = EventRequirements.Agent;
			action.DefaultFrequencyInMinutes = null;
			action.ShowVariables = false;
			action.Inputs.Add(new ActionInput("@SurveyToOffer", "Survey") { PrefillKey = "allsurveys", InputType = ConditionInputType.Set });
			eventManager.RegisterAction(action, EventActions.SurveyOfferSurveyEvent);

			// Places a StringArea message input ahead of the survey choice.
			// AddStandardWhosOnActions offers this variant.
			action = new EventAction("SurveyOfferWhosOnSurveyAction", "@EventAction_OfferSurvey");
			action.Requires = EventRequirements.Agent;
			action.DefaultFrequencyInMinutes = null;
			action.ShowVariables = false;
			action.Inputs.Add(new ActionInput("@SurveyWhosOnMessage", "surveymessage") { InputType = ConditionInputType.StringArea });
			action.Inputs.Add(new ActionInput("@SurveyToOffer", "Survey") { PrefillKey = "allsurveys", InputType = ConditionInputType.Set });
			eventManager.RegisterAction(action, EventActions.SurveyOfferWhosOnSurveyEvent);
		}

		#region Methods: Private
		/// <summary>
		/// Appends the alert, log and email actions, in that order, by looking each up on the
		/// manager under the name given in RegisterActions. Every event in RegisterEvents receives
		/// these three. The method only appends, so calling it twice for one event lists each
		/// action twice.
		/// </summary>
		private static void AddStandardActions(List<EventAction> actions, EventManager eventManager)
		{
			actions.Add(eventManager.GetAction("AlertAction"));
			actions.Add(eventManager.GetAction("LogAction"));
			actions.Add(eventManager.GetAction("EmailAction"));
		}

		/// <summary>
		/// Appends the ticket-specific actions after the standard ones. RegisterEvents uses it for
		/// ticket events 502000 to 502008 but not for the three count events.
		/// </summary>
		private static void AddStandardTicketActions(List<EventAction> actions, EventManager eventManager)
		{
			actions.Add(eventManager.GetAction("AlertActionPerItem"));
			actions.Add(eventManager.GetAction("AlertUserAction"));
			actions.Add(eventManager.GetAction("AlertUserActionPerItem"));
			actions.Add(eventManager.GetAction("EmailActionPerItem"));
			actions.Add(eventManager.GetAction("LogActionPerItem"));
			actions.Add(eventManager.GetAction("TicketSetPriorityAction"));
			actions.Add(eventManager.GetAction("TicketSetStatusAction"));
			actions.Add(eventManager.GetAction("TicketTransferAction"));
			actions.Add(eventManager.GetAction("TicketSendReplyEmailAction"));
			actions.Add(eventManager.GetAction("SurveyOfferSurveyAction"));
		}

		/// <summary>
		/// KB events get the per-item alert, email and log variants plus the article property
		/// editor. Unlike ticket events, they get no user alert and no survey action.
		/// </summary>
		private static void AddStandardKBActions(List<EventAction> actions, EventManager eventManager)
		{
			actions.Add(eventManager.GetAction("AlertActionPerItem"));
			actions.Add(eventManager.GetAction("EmailActionPerItem"));
			actions.Add(eventManager.GetAction("LogActionPerItem"));
			actions.Add(eventManager.GetAction("KBSetItemPropertiesAction"));
		}

		/// <summary>
		/// Appends the purge and remove actions, then the chat invite and forced chat actions only
		/// when includeChatOptions is true, then the survey offer. For example, OnlineActivity
		/// passes true and gets five actions here, while ChatInviteRejected passes false and gets
		/// three.
		/// </summary>
		private static void AddStandardWhosOnActions(List<EventAction> actions, EventManager eventManager, bool includeChatOptions)
		{
			actions.Add(eventManager.GetAction("WhosOnPurgeFromListAction"));
			actions.Add(eventManager.GetAction("WhosOnRemoveFromListAction"));
			if (includeChatOptions)
			{
				actions.Add(eventManager.GetAction("WhosOnChatInviteAction"));
				actions.Add(eventManager.GetAction("WhosOnForceChatAction"));
			}
			actions.Add(eventManager.GetAction("SurveyOfferWhosOnSurveyAction"));
		}
		#endregion
		#endregion

		#region Methods: Public
		/// <summary>
		/// Registers each event within BridaNix
		/// </summary>
		/// <param name="eventManager">EventManager instance to register events with</param>
		public static void RegisterEvents(EventManager eventManager)
		{
			// Each block runs in the same order: build the Event, add its arguments and
			// conditions, fill PossibleActions, then register it under a numeric id. The id ranges
			// group the areas: 501000s for KB, 502000s for tickets, 503000s for @WhosOn, 505000s
			// for chat channels and 506000 for surveys.
			Event _event;

			#region KB event registration
			// The three-argument Event constructor takes a name, a category key and a description
			// key. The six KB events use the same helpers and differ only in the two flags passed
			// to AddStandardKBConditions.
			_event = new Event("KBArticleCreated", "@KnowledgeBase", "~Events_KbArticle_Created");
			AddStandardKBConditions(_event, true, true);
			AddStandardActions(_event.PossibleActions, eventManager);
			AddStandardKBActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(501000, _event);

			_event = new Event("KBArticleModified", "@KnowledgeBase", "~Events_KbArticle_Modified");
			AddStandardKBConditions(_event, true, true);
			AddStandardActions(_event.PossibleActions, eventManager);
			AddStandardKBActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(501001, _event);

			_event = new Event("KBArticleFlaggedForReview", "@KnowledgeBase", "~Events_KbArticle_FlaggedForReview");
			AddStandardKBConditions(_event, true, true);
			AddStandardActions(_event.PossibleActions, eventManager);
			AddStandardKBActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(501002, _event);

			_event = new Event("KBArticleStale", "@KnowledgeBase", "~Events_KbArticle_Stale");
			// Stale articles pass includeAgent false, so they get no "agentid" condition, though
			// the helper still adds the @Agent argument.
			AddStandardKBConditions(_event, false, true);
			AddStandardActions(_event.PossibleActions, eventManager);
			AddStandardKBActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(501003, _event);

			_event = new Event("KBArticleMarkedAsReviewed", "@KnowledgeBase", "~Events_KbArticle_MarkedAsReviewed");
			// Passes includeFlaggedForReview false, so marked-as-reviewed has no "needsreview"
			// condition.
			AddStandardKBConditions(_event, true, false);
			AddStandardActions(_event.PossibleActions, eventManager);
			AddStandardKBActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(501004, _event);

			_event = new Event("KBArticleDeleted", "@KnowledgeBase", "~Events_KbArticle_Deleted");
			AddStandardKBConditions(_event, true, true);
			AddStandardActions(_event.PossibleActions, eventManager);
			AddStandardKBActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(501005, _event);
			#endregion

			#region Tickets event registration
			_event = new Event("TicketCreated", "@Tickets", "~Events_Ticket_Created");
			// Passes acting agent true, transfer data false and status true. Through the
			// four-argument overload, closed statuses stay in the status list and the idle
			// condition is optional.
			AddStandardTicketConditions(_event, true, false, true);
			AddStandardActions(_event.PossibleActions, eventManager);
			AddStandardTicketActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(502000, _event);

			_event = new Event("TicketTransferred", "@Tickets", "~Events_Ticket_Transfer");
			// Only the transfer event passes includeTransferActions true, which adds the old
			// department, group and assigned agent both as arguments and as Set conditions.
			AddStandardTicketConditions(_event, true, true, true);
			AddStandardActions(_event.PossibleActions, eventManager);
			AddStandardTicketActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(502001, _event);

			_event = new Event("TicketStatusChanged", "@Tickets", "~Events_Ticket_StatusChanged");
			AddStandardTicketConditions(_event, true, false, true);
			AddStandardActions(_event.PossibleActions, eventManager);
			AddStandardTicketActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(502002, _event);

			_event = new Event("TicketPriorityChanged", "@Tickets", "~Events_Ticket_PriorityChanged");
			AddStandardTicketConditions(_event, true, false, true);
			AddStandardActions(_event.PossibleActions, eventManager);
			AddStandardTicketActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(502003, _event);

			_event = new Event("TicketDeleted", "@Tickets", "~Events_Ticket_Deleted");
			AddStandardTicketConditions(_event, true, false, true);
			AddStandardActions(_event.PossibleActions, eventManager);
			AddStandardTicketActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(502004, _event);

			_event = new Event("TicketCommentAdded", "@Tickets", "~Events_Ticket_CommentCreated");
			AddStandardTicketConditions(_event, true, false, true);
			// Appends a comment-type argument, a comment-type condition and a body-text condition
			// after the standard ticket set. The argument is keyed "commenttype" while the Set
			// condition uses the id key "commenttypeid".
			_event.Arguments.Add(new EventArgument("@CommentType", "commenttype"));
			_event.Conditions.Add(new EventConditionInt("@CommentType", "commenttypeid") { InputType = ConditionInputType.Set, PrefillKey = "commenttypes", ShowInVariablesList = false });
			_event.Conditions.Add(new EventConditionString("@BodyText", "body"));
			AddStandardActions(_event.PossibleActions, eventManager);
			AddStandardTicketActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(502005, _event);

			_event = new Event("TicketMessageSent", "@Tickets", "~Events_Ticket_MessageSent");
			AddStandardTicketConditions(_event, true, false, true);
			// The sent and received message events add only a body-text condition on top of the
			// standard ticket set.
			_event.Conditions.Add(new EventConditionString("@BodyText", "body"));
			AddStandardActions(_event.PossibleActions, eventManager);
			AddStandardTicketActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(502006, _event);

			_event = new Event("TicketMessageReceived", "@Tickets", "~Events_Ticket_MessageReceived");
			AddStandardTicketConditions(_event, true, false, true);
			_event.Conditions.Add(new EventConditionString("@BodyText", "body"));
			AddStandardActions(_event.PossibleActions, eventManager);
			AddStandardTicketActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(502007, _event);

			_event = new Event("TicketIdle", "@Tickets", "~Events_Ticket_Idle");
			// Calls the six-argument overload with acting agent false, transfer data false and
			// status true. excludeClosedStatus true makes the status Set prefill from
			// "statusnoclosed". idleRequired true adds currentidle as a Required condition ahead
			// of the other conditions from the helper.
			AddStandardTicketConditions(_event, false, false, true, true, true);
			AddStandardActions(_event.PossibleActions, eventManager);
			AddStandardTicketActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(502008, _event);

			// The count events skip the ticket helpers entirely. Each carries active and waiting
			// ticket counts, a display argument plus a hidden id Set condition for its scope, and
			// only the standard actions.
			_event = new Event("TicketCountDepartment", "@Tickets", "~Events_Ticket_CountDepartment");
			_event.Conditions.Add(new EventConditionInt("@ActiveTickets", "activeticketcount"));
			_event.Conditions.Add(new EventConditionInt("@WaitingTickets", "waitingticketcount"));
			_event.Arguments.Add(new EventArgument("@Department", "department"));
			_event.Conditions.Add(new EventConditionInt("@Department", "departmentid") { InputType = ConditionInputType.Set, PrefillKey = "departments", ShowInVariablesList = false });
			AddStandardActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(502009, _event);

			_event = new Event("TicketCountGroup", "@Tickets", "~Events_Ticket_CountGroup");
			_event.Conditions.Add(new EventConditionInt("@ActiveTickets", "activeticketcount"));
			_event.Conditions.Add(new EventConditionInt("@WaitingTickets", "waitingticketcount"));
			_event.Arguments.Add(new EventArgument("@Department", "department"));
			// Group counts carry both department and group, each as an argument and as a Set
			// condition.
			_event.Arguments.Add(new EventArgument("@Group", "group"));
			_event.Conditions.Add(new EventConditionInt("@Department", "departmentid") { InputType = ConditionInputType.Set, PrefillKey = "departments", ShowInVariablesList = false });
			_event.Conditions.Add(new EventConditionInt("@Group", "groupid") { InputType = ConditionInputType.Set, PrefillKey = "groups", ShowInVariablesList = false });
			AddStandardActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(502010, _event);

			_event = new Event("TicketCountAgent", "@Tickets", "~Events_Ticket_CountAgent");
			_event.Conditions.Add(new EventConditionInt("@ActiveTickets", "activeticketcount"));
			_event.Conditions.Add(new EventConditionInt("@WaitingTickets", "waitingticketcount"));
			// Agent counts key on the assigned agent, with the Set prefilled from "agents".
			_event.Arguments.Add(new EventArgument("@AgentAssigned", "agentassigned"));
			_event.Conditions.Add(new EventConditionInt("@AgentAssigned", "agentassignedid") { InputType = ConditionInputType.Set, PrefillKey = "agents", ShowInVariablesList = false });
			AddStandardActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(502011, _event);
			#endregion

			#region WhosOn event registration
			// The four flags of AddStandardWhosOnConditions are acting agent, group and
			// department, sent message, and customer info. Only ChatAccepted passes true for
			// customer info.
			_event = new Event("ChatForced", "@WhosOn", "~Events_WhosOn_ForcedChat");
			AddStandardWhosOnConditions(_event, true, true, true, false);
			AddStandardActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(503000, _event);

			_event = new Event("ChatAccepted", "@WhosOn", "~Events_WhosOn_AcceptedChat");
			AddStandardWhosOnConditions(_event, true, true, true, true);
			AddStandardActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(503001, _event);

			_event = new Event("ChatInvited", "@WhosOn", "~Events_WhosOn_Invited");
			AddStandardWhosOnConditions(_event, true, true, true, false);
			AddStandardActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(503002, _event);

			_event = new Event("ChatInviteRejected", "@WhosOn", "~Events_WhosOn_InviteRejected");
			AddStandardWhosOnConditions(_event, true, true, true, false);
			AddStandardActions(_event.PossibleActions, eventManager);
			// Rejected and ignored invites also offer the WhosOn actions, without the two chat
			// actions.
			AddStandardWhosOnActions(_event.PossibleActions, eventManager, false);
			eventManager.RegisterEvent(503003, _event);

			_event = new Event("ChatInviteIgnored", "@WhosOn", "~Events_WhosOn_InviteIgnored");
			AddStandardWhosOnConditions(_event, true, true, true, false);
			AddStandardActions(_event.PossibleActions, eventManager);
			AddStandardWhosOnActions(_event.PossibleActions, eventManager, false);
			eventManager.RegisterEvent(503004, _event);

			// The five-argument constructor passes an empty fourth argument and
			// EventRequirements.Agent. Removed and purged visitors get no sent-message condition.
			_event = new Event("VisitorRemoved", "@WhosOn", "~Events_WhosOn_VisitorRemoved", "", EventRequirements.Agent);
			AddStandardWhosOnConditions(_event, true, true, false, false);
			AddStandardActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(503005, _event);

			_event = new Event("VisitorPurged", "@WhosOn", "~Events_WhosOn_VisitorPurged", "", EventRequirements.Agent);
			AddStandardWhosOnConditions(_event, true, true, false, false);
			AddStandardActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(503006, _event);

			_event = new Event("OnlineActivity", "@WhosOn", "~Events_WhosOn_OnlineActivity");
			// OnlineActivity passes false for every flag, so it gets only the fixed visitor
			// conditions. It is the only event offered the chat invite and forced chat actions.
			AddStandardWhosOnConditions(_event, false, false, false, false);
			AddStandardActions(_event.PossibleActions, eventManager);
			AddStandardWhosOnActions(_event.PossibleActions, eventManager, true);
			eventManager.RegisterEvent(503007, _event);
			#endregion

			#region ChatChannel event registration
			_event = new Event("ChatChannelJoined", "@ChatChannel", "~Events_ChatChannel_Joined");
			// Joined and left events add the acting agent and the channel name. Only the invite
			// event adds the sent message as well.
			AddStandardChatChannelConditions(_event, true, false);
			AddStandardActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(505000, _event);

			_event = new Event("ChatChannelLeft", "@ChatChannel", "~Events_ChatChannel_Left");
			AddStandardChatChannelConditions(_event, true, false);
			AddStandardActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(505001, _event);

			_event = new Event("ChatChannelInvited", "@ChatChannel", "~Events_ChatChannel_Invited");
			AddStandardChatChannelConditions(_event, true, true);
			AddStandardActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(505002, _event);
			#endregion

			#region Survey event registration
			// Note: Must require it be at least a visitor to ensure the customer information is populated so a contraint filter can be applied to ensure it is unique
			_event = new Event("SurveyAnswered", "@Survey", "~Events_Survey_Answered", "", EventRequirements.Visitor);
			// The survey helper takes no flags, unlike the other condition helpers.
			AddStandardSurveyConditions(_event);
			AddStandardActions(_event.PossibleActions, eventManager);
			eventManager.RegisterEvent(506000, _event);
			#endregion
		}

		/// <summary>
		/// Adds the acting agent as an id Set from "agentsnoqueue" when requested, the channel name
		/// always, and the sent message when requested. For example, ChatChannelInvited passes true
		/// and true and gets all three conditions.
		/// </summary>
		private static void AddStandardChatChannelConditions(Event evt, bool includeActingAgent, bool includeSentMessage)
		{
			if (includeActingAgent)
			{
				evt.Conditions.Add(new EventConditionInt("@Agent", "agentid") { InputType = ConditionInputType.Set, PrefillKey = "agentsnoqueue", ShowInVariablesList = false });
			}
			evt.Conditions.Add(new EventConditionString("@ChannelName", "chatroomname"));
			if (includeSentMessage)
			{
				evt.Conditions.Add(new EventConditionString("@SentMessage", "sentmessage"));
			}
		}

		/// <summary>
		/// Adds the survey id Set condition and a Double rating condition shown in the variables
		/// list, then five arguments with initial values. DateTime.Now is read once, when this
		/// method runs inside RegisterEvents, so the answered-at value passed in is the
		/// registration time.
		/// </summary>
		private static void AddStandardSurveyConditions(Event _event)
		{
			_event.Conditions.Add(new EventConditionInt("@SurveyName", "surveyid") { InputType = ConditionInputType.Set, PrefillKey = "allsurveys", ShowInVariablesList = false });
			_event.Conditions.Add(new EventConditionDouble("@SurveyRating", "surveyrating") { InputType = ConditionInputType.Double, ShowInVariablesList = true });
			_event.Arguments.Add(new EventArgumentDateTime("@SurveyAnsweredAt", "answeredat", DateTime.Now));
			_event.Arguments.Add(new EventArgumentString("@ContextInformation", "contextinformation", string.Empty));
			_event.Arguments.Add(new EventArgumentString("@AgentUsername", "agentusername", string.Empty));
			_event.Arguments.Add(new EventArgumentString("@CustomerEmail", "customeremail", string.Empty));
			_event.Arguments.Add(new EventArgumentString("@SurveyName", "surveyname", string.Empty));
		}

		/// <summary>
		/// Adds the optional conditions first, in flag order, then the fixed visitor set from
		/// tracking status through first chat date that every caller gets. The Set conditions here
		/// are hidden from the variables list, while the plain string, int and DateTime ones keep
		/// their default visibility.
		/// </summary>
		private static void AddStandardWhosOnConditions(Event evt, bool includeActingAgent, bool includeGroupAndDept, bool includeSentMessage, bool includeCustomerInfo)
		{
			if (includeActingAgent)
			{
				evt.Conditions.Add(new EventConditionInt("@AgentPerformingAction", "agentid") { InputType = ConditionInputType.Set, PrefillKey = "agentsnoqueue", ShowInVariablesList = false });
			}
			if (includeGroupAndDept)
			{
				evt.Conditions.Add(new EventConditionInt("@Department", "departmentid") { InputType = ConditionInputType.Set, PrefillKey = "departments", ShowInVariablesList = false });
				evt.Conditions.Add(new EventConditionInt("@Group", "groupid") { InputType = ConditionInputType.Set, PrefillKey = "groups", ShowInVariablesList = false });
			}
			if (includeSentMessage)
			{
				evt.Conditions.Add(new EventConditionString("@SentMessage", "sentmessage"));
			}
			if (includeCustomerInfo)
			{
				evt.Conditions.Add(new EventConditionString("@CustomerName", "customername"));
				evt.Conditions.Add(new EventConditionString("@CustomerEmailAddress", "customeremailaddress"));
			}
			// Tracking status and chat status are string conditions, but their values are chosen
			// from Sets filled by the "trackingstatuses" and "chatstatus" keys.
			evt.Conditions.Add(new EventConditionString("@TrackingStatus", "trackingstatus") { InputType = ConditionInputType.Set, PrefillKey = "trackingstatuses", ShowInVariablesList = false });
			evt.Conditions.Add(new EventConditionString("@IPAddress", "ipaddress"));
			evt.Conditions.Add(new EventConditionString("@HostName", "hostname"));
			evt.Conditions.Add(new EventConditionString("@HostRootName", "hostdomain"));
			evt.Conditions.Add(new EventConditionDateTime("@SessionStartTime", "sessionstarted"));
			evt.Conditions.Add(new EventConditionInt("@Hits", "hits"));
			evt.Conditions.Add(new EventConditionInt("@DurationMinutes", "duration"));
			evt.Conditions.Add(new EventConditionInt("@IdleMinutes", "idle"));
			evt.Conditions.Add(new EventConditionString("@Country", "country"));
			evt.Conditions.Add(new EventConditionString("@Region", "region"));
			evt.Conditions.Add(new EventConditionString("@Language", "language"));
			evt.Conditions.Add(new EventConditionString("@Browser", "browser"));
			evt.Conditions.Add(new EventConditionString("@OperatingSystem", "operatingsystem"));
			evt.Conditions.Add(new EventConditionString("@ChatStatus", "chatstatus") { InputType = ConditionInputType.Set, PrefillKey = "chatstatus", ShowInVariablesList = false });
			evt.Conditions.Add(new EventConditionString("@InitialPage", "initialpage"));
			evt.Conditions.Add(new EventConditionString("@InitialVirtualPage", "initialvirtualpage"));
			evt.Conditions.Add(new EventConditionString("@InitialPageTitle", "initialpagetitle"));
			evt.Conditions.Add(new EventConditionString("@InitialReferrer", "initialreferrer"));
			evt.Conditions.Add(new EventConditionString("@CurrentPage", "currentpage"));
			evt.Conditions.Add(new EventConditionString("@CurrentVirtualPage", "currentvirtualpage"));
			evt.Conditions.Add(new EventConditionString("@CurrentPageTitle", "currentpagetitle"));
			evt.Conditions.Add(new EventConditionString("@CurrentReferrer", "currentreferrer"));
			evt.Conditions.Add(new EventConditionInt("@ChatInvitesSent", "chatinvitessent"));
			evt.Conditions.Add(new EventConditionInt("@ChatInvitesRejected", "chatinvitesrejected"));
			evt.Conditions.Add(new EventConditionInt("@ChatInvitesAccepted", "chatinvitesaccepted"));
			evt.Conditions.Add(new EventConditionInt("@ChatInvitesIgnored", "chatinvitesignored"));
			evt.Conditions.Add(new EventConditionInt("@ChatInvitesForced", "chatsforced"));
			evt.Conditions.Add(new EventConditionDateTime("@InviteLastSentDate", "invitationlastsent"));
			evt.Conditions.Add(new EventConditionDateTime("@LastChatDate", "lastchatdate"));
			evt.Conditions.Add(new EventConditionDateTime("@FirstChatDate", "firstchatdate"));
		}

		/// <summary>
		/// Shorter overload for the common case. It passes false for excludeClosedStatus and
		/// idleRequired, so the status Set uses "statuses" and currentidle is added as an optional
		/// condition.
		/// </summary>
		private static void AddStandardTicketConditions(Event evt, bool includeAgentPerformingAction, bool includeTransferActions, bool includeStatus)
		{
			AddStandardTicketConditions(evt, includeAgentPerformingAction, includeTransferActions, includeStatus, false, false);
		}

		/// <summary>
		/// Arguments and conditions are appended in call order. The currentidle condition goes in
		/// one of two places: with Required set before the agent condition when idleRequired is
		/// true, or after the status condition without Required otherwise. Either way, each ticket
		/// event gets exactly one currentidle condition.
		/// </summary>
		private static void AddStandardTicketConditions(Event evt, bool includeAgentPerformingAction, bool includeTransferActions, bool includeStatus, bool excludeClosedStatus, bool idleRequired)
		{
			// Seven arguments are added for every ticket event. The acting agent argument is
			// inserted between group and assigned agent only when includeAgentPerformingAction is
			// true.
			evt.Arguments.Add(new EventArgument("@AdministrationHyperlink", "adminhyperlink"));
			evt.Arguments.Add(new EventArgument("@TicketNumber", "ticketnumber"));
			evt.Arguments.Add(new EventArgument("@Department", "department"));
			evt.Arguments.Add(new EventArgument("@Group", "group"));
			if (includeAgentPerformingAction)
			{
				evt.Arguments.Add(new EventArgument("@AgentPerformingAction", "agent"));
			}
			evt.Arguments.Add(new EventArgument("@AgentAssigned", "agentassigned"));
			evt.Arguments.Add(new EventArgument("@Priority", "priority"));
			evt.Arguments.Add(new EventArgument("@Status", "status"));
			if (idleRequired)
			{
				evt.Conditions.Add(new EventConditionInt("@EventInput_CurrentIdleMinutes", "currentidle") { Required = true });
			}
			// The acting agent flag adds both the "agent" argument above and this "agentid"
			// condition, so the two stay paired.
			if (includeAgentPerformingAction)
			{
				evt.Conditions.Add(new EventConditionInt("@AgentPerformingAction", "agentid") { InputType = ConditionInputType.Set, PrefillKey = "agentsnoqueue", ShowInVariablesList = false });
			}
			if (includeTransferActions)
			{
				evt.Arguments.Add(new EventArgument("@OldDepartment", "olddepartment"));
				evt.Arguments.Add(new EventArgument("@OldGroup", "oldgroup"));
				evt.Arguments.Add(new EventArgument("@OldAgentAssigned", "oldagentassigned"));
				evt.Conditions.Add(new EventConditionInt("@OldDepartment", "olddepartmentid") { InputType = ConditionInputType.Set, PrefillKey = "departments", ShowInVariablesList = false });
				evt.Conditions.Add(new EventConditionInt("@OldGroup", "oldgroupid") { InputType = ConditionInputType.Set, PrefillKey = "groups", ShowInVariablesList = false });
				evt.Conditions.Add(new EventConditionInt("@OldAgentAssigned", "oldagentassignedid") { InputType = ConditionInputType.Set, PrefillKey = "agents", ShowInVariablesList = false });
			}
			// Department, group, assigned agent and priority are filtered by id through Sets,
			// while customer email and subject are matched as strings.
			evt.Conditions.Add(new EventConditionInt("@Department", "departmentid") { InputType = ConditionInputType.Set, PrefillKey = "departments", ShowInVariablesList = false });
			evt.Conditions.Add(new EventConditionInt("@Group", "groupid") { InputType = ConditionInputType.Set, PrefillKey = "groups", ShowInVariablesList = false });
			evt.Conditions.Add(new EventConditionInt("@AgentAssigned", "agentassignedid") { InputType = ConditionInputType.Set, PrefillKey = "agents", ShowInVariablesList = false });
			evt.Conditions.Add(new EventConditionString("@EventInput_CustomerEmail", "customeremail"));
			evt.Conditions.Add(new EventConditionString("@Subject", "subject"));
			evt.Conditions.Add(new EventConditionInt("@Priority", "priorityid") { InputType = ConditionInputType.Set, PrefillKey = "priorities", ShowInVariablesList = false });
			if (includeStatus)
			{
				// excludeClosedStatus only matters when includeStatus is true. With includeStatus
				// false, no status condition is added and the flag has no effect.
				evt.Conditions.Add(new EventConditionInt("@Status", "statusid") { InputType = ConditionInputType.Set, PrefillKey = excludeClosedStatus ? "statusnoclosed" : "statuses", ShowInVariablesList = false });
			}
			if (!idleRequired)
			{
				evt.Conditions.Add(new EventConditionInt("@EventInput_CurrentIdleMinutes", "currentidle"));
			}
			// Pinned is a bool condition chosen from the "bool" Set. The messages out and in
			// conditions are integer counts.
			evt.Conditions.Add(new EventConditionBool("@EventInput_PinnedToAgent", "pinned") { InputType = ConditionInputType.Set, PrefillKey = "bool" });
			evt.Conditions.Add(new EventConditionInt("@EventInput_MessagesOut", "messagesout"));
			evt.Conditions.Add(new EventConditionInt("@EventInput_MessagesIn", "messagesin"));
		}

		private static void AddStandardKBConditions(Event evt, bool includeAgent, bool includeFlaggedForReview)
		{
			evt.Arguments.Add(new EventArgument("@AdministrationHyperlink", "adminhyperlink"));
			evt.Arguments.Add(new EventArgument("@ViewHyperlink", "viewhyperlink"));
			evt.Arguments.Add(new EventArgument("@ArticleID", "kbarticleid"));
			evt.Arguments.Add(new EventArgument("@Agent", "agent"));
			evt.Arguments.Add(new EventArgument("@Folder", "kbfolder"));
			if (includeAgent)
			{
				evt.Conditions.Add(new EventConditionInt("@Agent", "agentid") { InputType = ConditionInputType.Set, PrefillKey = "agents", ShowInVariablesList = false });
			}
			evt.Conditions.Add(new EventConditionInt("@Folder", "kbfolderid") { InputType = ConditionInputType.Set, PrefillKey = "kbfolder", ShowInVariablesList = false });
			evt.Conditions.Add(new EventConditionString("@ArticleTitle", "kbtitle"));
			evt.Conditions.Add(new EventConditionString("@Keywords", "kbkeywords"));
			evt.Conditions.Add(new EventConditionString("@Summary", "kbsummary"));
			evt.Conditions.Add(new EventConditionString("@BodyText", "kbbody"));
			// Draft and private are bool conditions picked from the "bool" Set. The KB edit action
			// changes the same properties through inputs prefilled by "optionalbool".
			evt.Conditions.Add(new EventConditionBool("@EventInput_IsDraft", "isdraft") { InputType = ConditionInputType.Set, PrefillKey = "bool" });
			evt.Conditions.Add(new EventConditionBool("@EventInput_IsPrivate", "isprivate") { InputType = ConditionInputType.Set, PrefillKey = "bool" });
			if (includeFlaggedForReview)
			{
				evt.Conditions.Add(new EventConditionBool("@FlaggedForReview", "needsreview") { InputType = ConditionInputType.Set, PrefillKey = "bool" });
			}
		}
		#endregion
	}
	#endregion
}
