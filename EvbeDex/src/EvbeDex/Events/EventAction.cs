using System;
using System.Collections.Generic;

namespace EvbeDex.Events
{
    /// <summary>
    /// Something a hook does when its event happens. The event manager knows each kind by its
    /// key, with the handler that does the work; a hook holds copies made by the alert screens,
    /// each with its own Guid and the inputs the user set.
    /// </summary>
    public class EventAction
    {
        public string Key { get; set; }
        public string ResourceID { get; set; }
        public string Guid { get; set; }
        public List<ActionInput> Inputs { get; private set; }
        public EventRequirements Requires { get; set; }
        public bool ShowVariables { get; set; }

        /// <summary>
        /// The repeat interval the alert screen offers first, or null for the event's own.
        /// </summary>
        public int? DefaultFrequencyInMinutes { get; set; }

        /// <summary>
        /// When set, the action runs at most once within ConstraintFrequency for each value of
        /// the argument named by ConstraintKey (for all events alike when there is no key).
        /// </summary>
        public bool Constrained { get; set; }
        public string ConstraintKey { get; set; }
        public TimeSpan ConstraintFrequency { get; set; }

        public EventAction(string key, string resourceID)
        {
            Key = key;
            ResourceID = resourceID;
            Guid = System.Guid.NewGuid().ToString("n");
            Inputs = new List<ActionInput>();
            ShowVariables = true;
        }

        /// <summary>
        /// The input added last.
        /// </summary>
        public ActionInput LastInput
        {
            get { return Inputs[Inputs.Count - 1]; }
        }

        /// <summary>
        /// Copies of the inputs for one run, with each #key# replaced by the value of the event
        /// argument of that key. The hook's own inputs keep their variables.
        /// </summary>
        internal List<ActionInput> GetInputsFor(List<EventArgument> arguments)
        {
            List<ActionInput> inputs = new List<ActionInput>();
            foreach (ActionInput input in Inputs)
            {
                string value = input.Value;
                if (value != null)
                {
                    foreach (EventArgument argument in arguments)
                        value = value.Replace("#" + argument.Key + "#", argument.GetValue());
                }
                inputs.Add(new ActionInput(input.DescriptionResourceId, input.Key, value, input.Hidden) { PrefillKey = input.PrefillKey, InputType = input.InputType });
            }
            return inputs;
        }
    }
}
