using System;
using System.Collections.Generic;
using System.IO;
using EvbeDex.Events;
using Xunit;

namespace EvbeDex.Tests
{
    public class EventsTests : IDisposable
    {
        private const int CommentAdded = (int)EvreRaEventTypes.TicketCommentAdded;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "evbedex-events-" + Guid.NewGuid().ToString("n"));
        private readonly List<string> runs = new List<string>();
        private readonly List<string> log = new List<string>();

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        // Set up as the help desk's EventRoot does: hooks stored in an XML file, loaded before the
        // actions and events are registered.
        private EventManager CreateManager()
        {
            string file = Path.Combine(folder, "eventHooks.xml");
            EventManager manager = null;
            manager = new EventManager((text, level) => log.Add(text),
                (hooks, groupID, defaultsLoaded) => XmlSerializer.SerializeHooksToDisk(hooks, file),
                () =>
                {
                    EventManagerHooks loaded = new EventManagerHooks(manager);
                    XmlSerializer.DeserializeHooksFromDisk(file, new List<int>(), ref loaded);
                    return loaded;
                });
            manager.LoadHooks();

            EventAction email = new EventAction("EmailActionPerItem", "@EventAction_EmailPerItem");
            email.ConstraintKey = "constraintkey";
            email.Inputs.Add(new ActionInput("@EventInput_EmailSubject", "emailsubject"));
            manager.RegisterAction(email, (type, inputs, args, hook) =>
            {
                runs.Add(type + ":" + ActionInput.GetValue(inputs, "emailsubject"));
                return true;
            });
            manager.RegisterAction(new EventAction("BrokenAction", "@Broken"), (type, inputs, args, hook) => { throw new InvalidOperationException("no mail server"); });

            Event commentAdded = new Event("TicketCommentAdded", "@Tickets", "~Events_Ticket_CommentCreated");
            commentAdded.Conditions.Add(new EventConditionString("@BodyText", "body"));
            commentAdded.PossibleActions.Add(manager.GetAction("EmailActionPerItem"));
            manager.RegisterEvent(CommentAdded, commentAdded);
            return manager;
        }

        // Built the way the alert screens build a hook and its action.
        private static EventHook CreateHook(EventManager manager, string subject, int frequencyMinutes, params EventCondition[] conditions)
        {
            EventAction possible = manager.GetEvent("TicketCommentAdded").PossibleActions[0];
            EventAction action = new EventAction(possible.Key, possible.ResourceID);
            action.Constrained = true;
            action.ConstraintKey = possible.ConstraintKey;
            action.ConstraintFrequency = TimeSpan.FromMinutes(frequencyMinutes);
            action.Inputs.Add(new ActionInput("@EventInput_EmailSubject", "emailsubject", subject));

            EventHook hook = new EventHook();
            hook.Guid = Guid.NewGuid().ToString("n");
            hook.Name = "comment alert";
            hook.EventGuid = manager.GetEvent("TicketCommentAdded").EventId;
            hook.SetActions(new List<EventAction> { action });
            hook.SetConditions(new List<EventCondition>(conditions));
            manager.HookEvent(hook);
            return hook;
        }

        private static List<EventArgument> CommentArguments(string ticketNumber, string body)
        {
            return new List<EventArgument>
            {
                new EventArgumentString("ticketnumber", ticketNumber),
                new EventArgumentString("body", body),
                new EventArgumentString("constraintkey", ticketNumber),
            };
        }

        [Fact]
        public void FiredEventRunsTheHookActionWithTheEventsValuesFilledIn()
        {
            EventManager manager = CreateManager();
            CreateHook(manager, "Comment on #ticketnumber#", 0,
                EventCondition.ConditionFactory("EvbeDex.Events.EventConditionString", "@BodyText", "body", "refund", "", "Contains"));

            manager.FireEvent(CommentAdded, CommentArguments("T-100", "Please send a REFUND"));
            manager.FireEvent(CommentAdded, CommentArguments("T-200", "a refund again"));
            manager.FireEvent((int)EvreRaEventTypes.Ticket_Created, CommentArguments("T-300", "refund"));

            Assert.Equal(new[] { CommentAdded + ":Comment on T-100", CommentAdded + ":Comment on T-200" }, runs);
        }

        [Fact]
        public void SavedHookIsLoadedAgainAndStillRunsWithItsConditions()
        {
            EventManager first = CreateManager();
            CreateHook(first, "Stored #ticketnumber#", 0,
                EventCondition.ConditionFactory("evbedex.events.eventconditionstring", "@BodyText", "body", "urgent", "", "StartsWith"));

            EventManager restarted = CreateManager();
            Assert.Single(restarted.GetHooksByOwner(""));
            restarted.FireEvent(CommentAdded, CommentArguments("T-1", "not urgent"));
            restarted.FireEvent(CommentAdded, CommentArguments("T-2", "Urgent: call back"));

            Assert.Equal(new[] { CommentAdded + ":Stored T-2" }, runs);
        }

        [Fact]
        public void ActionRunsOnlyWhenEveryConditionIsMet()
        {
            EventManager manager = CreateManager();
            CreateHook(manager, "#ticketnumber#", 0,
                EventCondition.ConditionFactory("EvbeDex.Events.EventConditionString", "@BodyText", "body", "refund", "", "Contains"),
                EventCondition.ConditionFactory("EvbeDex.Events.EventConditionInt", "@Priority", "priorityid", "3", "", "Equals"));

            List<EventArgument> wrongPriority = CommentArguments("T-1", "refund");
            wrongPriority.Add(new EventArgumentInt("priorityid", 2));
            manager.FireEvent(CommentAdded, wrongPriority);
            // The priority is not carried at all.
            manager.FireEvent(CommentAdded, CommentArguments("T-2", "refund"));
            List<EventArgument> both = CommentArguments("T-3", "refund");
            both.Add(new EventArgumentInt("priorityid", 3));
            manager.FireEvent(CommentAdded, both);

            Assert.Equal(new[] { CommentAdded + ":T-3" }, runs);
        }

        public static IEnumerable<object[]> TypedConditions()
        {
            // Ordered as numbers, not as text: "10" sorts before "9".
            yield return new object[] { "EventConditionInt", "9", "", "GreaterThan", new EventArgumentInt("x", 10), true };
            // Bounds in either order, both inside.
            yield return new object[] { "EventConditionInt", "20", "10", "Between", new EventArgumentInt("x", 10), true };
            yield return new object[] { "EventConditionInt", "5", "20", "Outside", new EventArgumentInt("x", 10), false };
            yield return new object[] { "EventConditionDouble", "4.5", "", "LessThan", new EventArgumentDouble("x", 4.25), true };
            yield return new object[] { "EventConditionDateTime", "2020-01-02", "", "GreaterThan", new EventArgumentDateTime("x", new DateTime(2020, 1, 1)), false };
            yield return new object[] { "EventConditionBool", "False", "", "Equals", new EventArgumentBool("x", true), false };
            // Text ignores case.
            yield return new object[] { "EventConditionString", "CLOSED", "", "Equals", new EventArgumentString("x", "closed"), true };
            yield return new object[] { "EventConditionString", "SPAM", "", "NotContains", new EventArgumentString("x", "spam offer"), false };
            // A value that does not read as the condition's kind never matches.
            yield return new object[] { "EventConditionInt", "many", "", "NotEquals", new EventArgumentInt("x", 1), false };
            // An argument of another kind is read from its text.
            yield return new object[] { "EventConditionInt", "7", "", "Equals", new EventArgumentString("x", "7"), true };
        }

        [Theory]
        [MemberData(nameof(TypedConditions))]
        public void TypedConditionsCompareAsTheirKind(string kind, string value1, string value2, string comparison, EventArgument argument, bool runs)
        {
            EventManager manager = CreateManager();
            CreateHook(manager, "ran", 0, EventCondition.ConditionFactory("EvbeDex.Events." + kind, "@X", "x", value1, value2, comparison));

            List<EventArgument> arguments = CommentArguments("T-1", "");
            arguments.Add(argument);
            manager.FireEvent(CommentAdded, arguments);

            Assert.Equal(runs, this.runs.Count == 1);
        }

        [Fact]
        public void TimeOfDayWindowHoldsAcrossMidnight()
        {
            EventManager manager = CreateManager();
            TimeSpan now = DateTime.UtcNow.TimeOfDay;
            string before = (now - TimeSpan.FromHours(1) + TimeSpan.FromDays(1)).Ticks % TimeSpan.TicksPerDay + "";
            string after = (now + TimeSpan.FromHours(1)).Ticks % TimeSpan.TicksPerDay + "";
            CreateHook(manager, "around now", 0, EventCondition.ConditionFactory("evbedex.events.eventconditiontime", "@EventCondition_TimeOfDay", "eventoccured", before, after, "Between"));
            CreateHook(manager, "not now", 0, EventCondition.ConditionFactory("evbedex.events.eventconditiontime", "@EventCondition_TimeOfDay", "eventoccured", after, before, "Between"));
            CreateHook(manager, "outside", 0, EventCondition.ConditionFactory("evbedex.events.eventconditiontime", "@EventCondition_TimeOfDay", "eventoccured", after, before, "Outside"));

            manager.FireEvent(CommentAdded, CommentArguments("T-1", ""));

            runs.Sort();
            Assert.Equal(new[] { CommentAdded + ":around now", CommentAdded + ":outside" }, runs);
        }

        [Fact]
        public void ConstrainedActionRunsOncePerItemWithinItsFrequency()
        {
            EventManager manager = CreateManager();
            CreateHook(manager, "#ticketnumber#", 15);

            manager.FireEvent(CommentAdded, CommentArguments("T-1", ""));
            manager.FireEvent(CommentAdded, CommentArguments("T-1", ""));
            manager.FireEvent(CommentAdded, CommentArguments("T-2", ""));

            Assert.Equal(new[] { CommentAdded + ":T-1", CommentAdded + ":T-2" }, runs);
        }

        [Fact]
        public void FailingActionIsLoggedAndTheOthersStillRun()
        {
            EventManager manager = CreateManager();
            EventHook hook = CreateHook(manager, "#ticketnumber#", 0);
            List<EventAction> actions = hook.GetActionsClone();
            actions.Insert(0, new EventAction("BrokenAction", "@Broken"));
            hook.SetActions(actions);

            manager.FireEvent(CommentAdded, CommentArguments("T-1", ""));

            Assert.Equal(new[] { CommentAdded + ":T-1" }, runs);
            Assert.Single(log);
            Assert.Contains("no mail server", log[0]);
        }
    }
}
