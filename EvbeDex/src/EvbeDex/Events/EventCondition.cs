using System;
using System.Collections.Generic;

namespace EvbeDex.Events
{
    /// <summary>
    /// A test on one event argument, found by the condition's key. Registered on an event it
    /// only describes what a hook may test; a hook holds the conditions made by ConditionFactory
    /// with the values and the comparison (one of GetConditions) the user picked, and its actions
    /// run only when every one of them is met.
    /// </summary>
    public abstract class EventCondition
    {
        public string DescriptionResourceId { get; set; }
        public string Key { get; set; }
        public string PrefillKey { get; set; }
        public ConditionInputType InputType { get; set; }
        public bool ShowInVariablesList { get; set; }
        public bool Required { get; set; }
        public bool Hidden { get; set; }
        public EventRequirements Requirements { get; set; }

        internal string Value1Text = "";
        internal string Value2Text = "";
        internal string ConditionType = "Equals";

        protected EventCondition(string descriptionResourceId, string key)
        {
            DescriptionResourceId = descriptionResourceId;
            Key = key;
            ShowInVariablesList = true;
        }

        /// <summary>
        /// Builds a condition of the named kind (its full type name, in any case) holding the
        /// values as entered and the comparison to make.
        /// </summary>
        public static EventCondition ConditionFactory(string typeName, string descriptionResourceId, string key, string value1, string value2, string conditionType)
        {
            Type type = typeof(EventCondition).Assembly.GetType(typeName, true, true);
            EventCondition condition = (EventCondition)Activator.CreateInstance(type, descriptionResourceId, key);
            condition.Value1Text = value1;
            condition.Value2Text = value2;
            condition.ConditionType = conditionType;
            return condition;
        }

        /// <summary>
        /// The comparisons this kind of condition offers; by default the orderings that Compare makes.
        /// </summary>
        public virtual List<string> GetConditions()
        {
            return new List<string> { "Equals", "NotEquals", "GreaterThan", "LessThan", "Between", "Outside" };
        }

        public string GetCondition()
        {
            return ConditionType;
        }

        /// <summary>
        /// The first value as this kind reads it, or null when the text does not read as one.
        /// </summary>
        public object GetValue1()
        {
            return Parse(Value1Text);
        }

        /// <summary>
        /// The second value (the upper bound of Between and Outside), or null.
        /// </summary>
        public object GetValue2()
        {
            return Parse(Value2Text);
        }

        protected abstract Type ValueType { get; }

        protected abstract object Parse(string text);

        protected bool IsCondition(string name)
        {
            return string.Equals(ConditionType, name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Tests the first argument of this condition's key. A condition whose argument the
        /// event does not carry, or whose values do not read as its kind, is not met.
        /// </summary>
        internal virtual bool IsMet(List<EventArgument> arguments, DateTime occurredUtc)
        {
            EventArgument argument = arguments.Find(a => a.Key == Key);
            if (argument == null)
                return false;
            object actual = argument.TypedValue;
            if (actual == null || actual.GetType() != ValueType)
                actual = Parse(argument.GetValue());
            return actual != null && Compare(actual);
        }

        /// <summary>
        /// Orders the argument's value against the condition's values. Between and Outside take
        /// the two values in either order and count both bounds as inside.
        /// </summary>
        protected virtual bool Compare(object actual)
        {
            IComparable value = (IComparable)actual;
            object low = GetValue1();
            object high = GetValue2();
            if (low == null)
                return false;
            if (IsCondition("Equals"))
                return value.CompareTo(low) == 0;
            if (IsCondition("NotEquals"))
                return value.CompareTo(low) != 0;
            if (IsCondition("GreaterThan"))
                return value.CompareTo(low) > 0;
            if (IsCondition("LessThan"))
                return value.CompareTo(low) < 0;
            if (high == null || !(IsCondition("Between") || IsCondition("Outside")))
                return false;
            if (((IComparable)low).CompareTo(high) > 0)
            {
                object swap = low;
                low = high;
                high = swap;
            }
            bool inside = value.CompareTo(low) >= 0 && value.CompareTo(high) <= 0;
            return IsCondition("Between") ? inside : !inside;
        }
    }
}
