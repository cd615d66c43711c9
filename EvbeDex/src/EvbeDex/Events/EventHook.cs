using System;
using System.Collections.Generic;

namespace EvbeDex.Events
{
    /// <summary>
    /// A rule a user made: when the event numbered EventGuid happens and every condition is
    /// met, each action runs.
    /// </summary>
    public class EventHook
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public int EventGuid { get; set; }
        public string EventGroup { get; set; }
        public string GroupID { get; set; }

        /// <summary>
        /// The user the hook belongs to; empty for a system-level hook.
        /// </summary>
        public string Owner { get; set; }
        public bool Repeating { get; set; }
        public TimeSpan RepeatFrequency { get; set; }

        private List<EventAction> actions = new List<EventAction>();
        private List<EventCondition> conditions = new List<EventCondition>();

        public EventHook()
        {
            Guid = "";
            Name = "";
            EventGroup = "";
            GroupID = "";
            Owner = "";
        }

        public void SetActions(List<EventAction> actions)
        {
            this.actions = new List<EventAction>(actions);
        }

        /// <summary>
        /// A new list of the hook's actions; the actions themselves are the hook's own.
        /// </summary>
        public List<EventAction> GetActionsClone()
        {
            return new List<EventAction>(actions);
        }

        public void SetConditions(List<EventCondition> conditions)
        {
            this.conditions = new List<EventCondition>(conditions);
        }

        public List<EventCondition> GetConditionsClone()
        {
            return new List<EventCondition>(conditions);
        }

        public Dictionary<string, EventCondition> ConditionsByKey
        {
            get
            {
                Dictionary<string, EventCondition> byKey = new Dictionary<string, EventCondition>();
                foreach (EventCondition condition in conditions)
                    byKey[condition.Key] = condition;
                return byKey;
            }
        }

        internal bool ConditionsMet(List<EventArgument> arguments, DateTime occurredUtc)
        {
            return conditions.TrueForAll(c => c.IsMet(arguments, occurredUtc));
        }
    }
}
