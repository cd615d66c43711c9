using System.Collections.Generic;

namespace EvbeDex.Events
{
    /// <summary>
    /// One value an action takes, such as the address of an e-mail action. Registered on an
    /// action it describes the field the alert screen shows; on a hook's action it holds the
    /// value the user set, which may use #key# variables of the event.
    /// </summary>
    public class ActionInput
    {
        public string DescriptionResourceId { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public bool Hidden { get; set; }
        public string PrefillKey { get; set; }
        public ConditionInputType InputType { get; set; }

        public ActionInput(string descriptionResourceId, string key) : this(descriptionResourceId, key, "") { }

        public ActionInput(string descriptionResourceId, string key, string value) : this(descriptionResourceId, key, value, false) { }

        public ActionInput(string descriptionResourceId, string key, string value, bool hidden)
        {
            DescriptionResourceId = descriptionResourceId;
            Key = key;
            Value = value;
            Hidden = hidden;
        }

        /// <summary>
        /// The value of the first input of this key (the case counts), or null when there is none.
        /// </summary>
        public static string GetValue(List<ActionInput> inputs, string key)
        {
            ActionInput input = inputs.Find(i => i.Key == key);
            return input == null ? null : input.Value;
        }

        public override string ToString()
        {
            return Key + "=" + Value;
        }
    }
}
