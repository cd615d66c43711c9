using System;

namespace EvbeDex.Events
{
    /// <summary>
    /// A value an event carries, found by its key. Registered on an event, a plain argument only
    /// names a variable (#key#) that action inputs may use; the typed kinds below carry the value
    /// when the event is fired.
    /// </summary>
    public class EventArgument
    {
        public string DescriptionResourceId { get; set; }
        public string Key { get; set; }

        public EventArgument(string descriptionResourceId, string key)
        {
            DescriptionResourceId = descriptionResourceId;
            Key = key;
        }

        /// <summary>
        /// The value as text, as it replaces #key# in action inputs.
        /// </summary>
        public virtual string GetValue()
        {
            return "";
        }

        /// <summary>
        /// The value that conditions compare, or null when the argument has none.
        /// </summary>
        internal virtual object TypedValue
        {
            get { return null; }
        }

        public override string ToString()
        {
            return Key + "=" + GetValue();
        }
    }

    public class EventArgumentString : EventArgument
    {
        private readonly string value;

        public EventArgumentString(string key, string value) : this("", key, value) { }

        public EventArgumentString(string descriptionResourceId, string key, string value) : base(descriptionResourceId, key)
        {
            this.value = value;
        }

        public override string GetValue() { return value; }

        internal override object TypedValue { get { return value; } }
    }

    /// <summary>
    /// An argument carrying a value of type T; its text is the value's ToString.
    /// </summary>
    public abstract class EventArgument<T> : EventArgument
    {
        private readonly T value;

        protected EventArgument(string descriptionResourceId, string key, T value) : base(descriptionResourceId, key)
        {
            this.value = value;
        }

        public override string GetValue() { return value.ToString(); }

        internal override object TypedValue { get { return value; } }
    }

    public class EventArgumentInt : EventArgument<int>
    {
        public EventArgumentInt(string key, int value) : base("", key, value) { }
    }

    public class EventArgumentDouble : EventArgument<double>
    {
        public EventArgumentDouble(string key, double value) : base("", key, value) { }
    }

    public class EventArgumentBool : EventArgument<bool>
    {
        public EventArgumentBool(string key, bool value) : base("", key, value) { }
    }

    public class EventArgumentDateTime : EventArgument<DateTime>
    {
        public EventArgumentDateTime(string key, DateTime value) : this("", key, value) { }

        public EventArgumentDateTime(string descriptionResourceId, string key, DateTime value) : base(descriptionResourceId, key, value) { }
    }
}
