using System;
using System.Collections.Generic;

namespace EvbeDex.Events
{
    /// <summary>
    /// Holds the registered events and actions and the users' hooks, and runs the hooks of an
    /// event when it is fired.
    /// </summary>
    public class EventManager
    {
        private readonly object locker = new object();
        private readonly LogEvent logger;
        private readonly SaveHooksEvent saveHooks;
        private readonly LoadHooksEvent loadHooks;
        private EventManagerHooks hooks;
        private readonly Dictionary<int, Event> events = new Dictionary<int, Event>();
        private readonly Dictionary<string, EventAction> actions = new Dictionary<string, EventAction>();
        private readonly Dictionary<string, ActionEvent> handlers = new Dictionary<string, ActionEvent>();
        private readonly Dictionary<string, DateTime> lastRuns = new Dictionary<string, DateTime>();

        public EventManager(LogEvent logger, SaveHooksEvent saveHooks, LoadHooksEvent loadHooks)
        {
            this.logger = logger;
            this.saveHooks = saveHooks;
            this.loadHooks = loadHooks;
            hooks = new EventManagerHooks(this);
        }

        /// <summary>
        /// Replaces the hooks with the stored ones.
        /// </summary>
        public void LoadHooks()
        {
            EventManagerHooks loaded = loadHooks();
            lock (locker)
                hooks = loaded;
        }

        /// <summary>
        /// Makes an action available under its key, done by the handler. A later registration of
        /// the same key replaces the earlier one.
        /// </summary>
        public void RegisterAction(EventAction action, ActionEvent handler)
        {
            lock (locker)
            {
                actions[action.Key] = action;
                handlers[action.Key] = handler;
            }
        }

        public EventAction GetAction(string key)
        {
            lock (locker)
            {
                EventAction action;
                return actions.TryGetValue(key, out action) ? action : null;
            }
        }

        public void RegisterEvent(int eventId, Event e)
        {
            e.EventId = eventId;
            lock (locker)
                events[eventId] = e;
        }

        /// <summary>
        /// The event whose Guid (its name, such as "TicketCreated") is given, or null.
        /// </summary>
        public Event GetEvent(string guid)
        {
            lock (locker)
            {
                foreach (Event e in events.Values)
                {
                    if (e.Guid == guid)
                        return e;
                }
            }
            return null;
        }

        public Dictionary<int, Event> GetEventListClone()
        {
            lock (locker)
                return new Dictionary<int, Event>(events);
        }

        /// <summary>
        /// The events of a category. Events have no owners here, so the owner list narrows nothing.
        /// </summary>
        public List<Event> GetEvents(string category, List<int> owners)
        {
            List<Event> found = new List<Event>();
            lock (locker)
            {
                foreach (Event e in events.Values)
                {
                    if (e.CategoryResourceId == category)
                        found.Add(e);
                }
            }
            return found;
        }

        /// <summary>
        /// The categories of the events offered at the given level: an event for system
        /// administrators only at system level, one for lower levels only below it. Only the
        /// system level narrows the list.
        /// </summary>
        public List<string> GetCategories(bool systemLevel, bool domainLevel, bool userLevel, List<int> owners)
        {
            List<string> categories = new List<string>();
            lock (locker)
            {
                foreach (Event e in events.Values)
                {
                    if (e.Requirements == EventRequirements.SysAdmin && !systemLevel)
                        continue;
                    if (e.Requirements == EventRequirements.ClientLevel && systemLevel)
                        continue;
                    if (!categories.Contains(e.CategoryResourceId))
                        categories.Add(e.CategoryResourceId);
                }
            }
            return categories;
        }

        /// <summary>
        /// Adds a hook, replacing one with the same Guid, and stores the hooks.
        /// </summary>
        public void HookEvent(EventHook hook)
        {
            lock (locker)
            {
                hooks.Hooks.RemoveAll(h => h.Guid == hook.Guid);
                hooks.Hooks.Add(hook);
                Save();
            }
        }

        public void UnhookEvent(string guid)
        {
            lock (locker)
            {
                hooks.Hooks.RemoveAll(h => h.Guid == guid);
                Save();
            }
        }

        /// <summary>
        /// One hook set serves the whole program: it has no group and no default sets.
        /// </summary>
        private void Save()
        {
            saveHooks(new List<EventHook>(hooks.Hooks), "", 0);
        }

        /// <summary>
        /// The hooks of a user; the empty owner gives the system-level hooks.
        /// </summary>
        public List<EventHook> GetHooksByOwner(string owner)
        {
            lock (locker)
                return hooks.Hooks.FindAll(h => (h.Owner ?? "") == (owner ?? ""));
        }

        public EventHook GetHookByGuid(string guid)
        {
            lock (locker)
                return hooks.Hooks.Find(h => h.Guid == guid);
        }

        /// <summary>
        /// Runs, for each hook of this event whose conditions the arguments meet, every action
        /// the hook holds, unless the action ran for the same constraint value within its
        /// frequency. An action that fails or throws is reported to the logger and the others
        /// still run.
        /// </summary>
        public void FireEvent(int eventType, List<EventArgument> arguments)
        {
            DateTime occurredUtc = DateTime.UtcNow;
            List<EventHook> fired;
            lock (locker)
                fired = hooks.Hooks.FindAll(h => h.EventGuid == eventType);

            foreach (EventHook hook in fired)
            {
                if (!hook.ConditionsMet(arguments, occurredUtc))
                    continue;

                foreach (EventAction action in hook.GetActionsClone())
                {
                    ActionEvent handler;
                    lock (locker)
                        handlers.TryGetValue(action.Key, out handler);
                    if (handler == null || !TakeTurn(hook, action, arguments, occurredUtc))
                        continue;

                    try
                    {
                        if (!handler(eventType, action.GetInputsFor(arguments), arguments, hook))
                            Log(string.Format("Action {0} of hook {1} ({2}) failed on event {3}", action.Key, hook.Name, hook.Guid, eventType));
                    }
                    catch (Exception ex)
                    {
                        Log(string.Format("Action {0} of hook {1} ({2}) failed on event {3}: {4}", action.Key, hook.Name, hook.Guid, eventType, ex));
                    }
                }
            }
        }

        private bool TakeTurn(EventHook hook, EventAction action, List<EventArgument> arguments, DateTime occurredUtc)
        {
            if (!action.Constrained || action.ConstraintFrequency <= TimeSpan.Zero)
                return true;

            string constraintValue = "";
            if (!string.IsNullOrEmpty(action.ConstraintKey))
            {
                EventArgument argument = arguments.Find(a => a.Key == action.ConstraintKey);
                if (argument != null)
                    constraintValue = argument.GetValue();
            }

            string runKey = hook.Guid + "|" + action.Guid + "|" + constraintValue;
            lock (locker)
            {
                DateTime lastRun;
                if (lastRuns.TryGetValue(runKey, out lastRun) && occurredUtc - lastRun < action.ConstraintFrequency)
                    return false;
                lastRuns[runKey] = occurredUtc;
                return true;
            }
        }

        private void Log(string text)
        {
            if (logger != null)
                logger(text, 1);
        }
    }
}
