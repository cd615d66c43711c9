using System;
using System.Collections.Generic;

namespace EvbeDex.Events
{
    /// <summary>
    /// Compares whole numbers.
    /// </summary>
    public class EventConditionInt : EventCondition
    {
        public EventConditionInt(string descriptionResourceId, string key) : base(descriptionResourceId, key) { }

        protected override Type ValueType { get { return typeof(int); } }

        protected override object Parse(string text)
        {
            int value;
            return int.TryParse(text, out value) ? (object)value : null;
        }
    }

    /// <summary>
    /// Compares numbers with fractions, such as survey ratings.
    /// </summary>
    public class EventConditionDouble : EventCondition
    {
        public EventConditionDouble(string descriptionResourceId, string key) : base(descriptionResourceId, key) { }

        protected override Type ValueType { get { return typeof(double); } }

        protected override object Parse(string text)
        {
            double value;
            return double.TryParse(text, out value) ? (object)value : null;
        }
    }

    /// <summary>
    /// Compares dates and times.
    /// </summary>
    public class EventConditionDateTime : EventCondition
    {
        public EventConditionDateTime(string descriptionResourceId, string key) : base(descriptionResourceId, key) { }

        protected override Type ValueType { get { return typeof(DateTime); } }

        protected override object Parse(string text)
        {
            DateTime value;
            return DateTime.TryParse(text, out value) ? (object)value : null;
        }
    }

    /// <summary>
    /// Compares a yes/no value with True or False.
    /// </summary>
    public class EventConditionBool : EventCondition
    {
        public EventConditionBool(string descriptionResourceId, string key) : base(descriptionResourceId, key) { }

        public override List<string> GetConditions()
        {
            return new List<string> { "Equals", "NotEquals" };
        }

        protected override Type ValueType { get { return typeof(bool); } }

        protected override object Parse(string text)
        {
            bool value;
            return bool.TryParse(text, out value) ? (object)value : null;
        }
    }

    /// <summary>
    /// Compares text without regard to case.
    /// </summary>
    public class EventConditionString : EventCondition
    {
        public EventConditionString(string descriptionResourceId, string key) : base(descriptionResourceId, key) { }

        public override List<string> GetConditions()
        {
            return new List<string> { "Equals", "NotEquals", "Contains", "NotContains", "StartsWith", "EndsWith" };
        }

        protected override Type ValueType { get { return typeof(string); } }

        /// <summary>
        /// Missing text reads as empty text.
        /// </summary>
        protected override object Parse(string text)
        {
            return text ?? "";
        }

        protected override bool Compare(object actual)
        {
            string value = (string)actual;
            string wanted = (string)GetValue1();
            if (IsCondition("Equals"))
                return string.Equals(value, wanted, StringComparison.OrdinalIgnoreCase);
            if (IsCondition("NotEquals"))
                return !string.Equals(value, wanted, StringComparison.OrdinalIgnoreCase);
            if (IsCondition("Contains"))
                return value.IndexOf(wanted, StringComparison.OrdinalIgnoreCase) >= 0;
            if (IsCondition("NotContains"))
                return value.IndexOf(wanted, StringComparison.OrdinalIgnoreCase) < 0;
            if (IsCondition("StartsWith"))
                return value.StartsWith(wanted, StringComparison.OrdinalIgnoreCase);
            if (IsCondition("EndsWith"))
                return value.EndsWith(wanted, StringComparison.OrdinalIgnoreCase);
            return false;
        }
    }

    /// <summary>
    /// Tests the time of day (UTC) the event happened at. Its values are the ticks of two times
    /// of day; a window whose start lies after its end runs across midnight.
    /// </summary>
    public class EventConditionTime : EventCondition
    {
        public EventConditionTime(string descriptionResourceId, string key) : base(descriptionResourceId, key) { }

        public override List<string> GetConditions()
        {
            return new List<string> { "Between", "Outside" };
        }

        protected override Type ValueType { get { return typeof(long); } }

        protected override object Parse(string text)
        {
            long value;
            return long.TryParse(text, out value) ? (object)value : null;
        }

        internal override bool IsMet(List<EventArgument> arguments, DateTime occurredUtc)
        {
            object start = GetValue1();
            object end = GetValue2();
            if (start == null || end == null)
                return false;
            long now = occurredUtc.TimeOfDay.Ticks;
            bool inside = (long)start <= (long)end
                ? now >= (long)start && now <= (long)end
                : now >= (long)start || now <= (long)end;
            return IsCondition("Outside") ? !inside : inside;
        }
    }
}
