using System.Collections.Generic;

namespace EvbeDex.Events
{
    /// <summary>
    /// A kind of event the program raises, as registered with the event manager: its
    /// arguments, the conditions a hook may set on them and the actions a hook may take.
    /// </summary>
    public class Event
    {
        public string Guid { get; set; }
        public string CategoryResourceId { get; set; }
        public string NameResourceId { get; set; }
        public string DescriptionResourceId { get; set; }
        public EventRequirements Requirements { get; set; }

        /// <summary>
        /// The number the event is registered and fired under.
        /// </summary>
        public int EventId { get; set; }

        public List<EventArgument> Arguments { get; private set; }
        public List<EventCondition> Conditions { get; private set; }
        public List<EventAction> PossibleActions { get; private set; }

        /// <summary>
        /// The shortest repeat interval, in minutes, the alert screen offers for its actions.
        /// </summary>
        public int MinFrequency { get; set; }

        /// <summary>
        /// The repeat interval in minutes offered first for actions that name none; five minutes,
        /// as the action screen falls back to.
        /// </summary>
        public int DefaultFrequency { get; set; }

        public Event(string guid, string categoryResourceId, string nameResourceId) : this(guid, categoryResourceId, nameResourceId, "", EventRequirements.None) { }

        public Event(string guid, string categoryResourceId, string nameResourceId, string descriptionResourceId, EventRequirements requirements)
        {
            Guid = guid;
            CategoryResourceId = categoryResourceId;
            NameResourceId = nameResourceId;
            DescriptionResourceId = descriptionResourceId;
            Requirements = requirements;
            Arguments = new List<EventArgument>();
            Conditions = new List<EventCondition>();
            PossibleActions = new List<EventAction>();
            DefaultFrequency = 5;
        }
    }
}
