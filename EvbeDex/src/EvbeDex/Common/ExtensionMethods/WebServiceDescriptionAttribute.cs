using System;

namespace EvbeDex.Common.ExtensionMethods
{
    /// <summary>
    /// Describes a field, property or parameter of a web service for its documentation, as the
    /// Description of [WebMethod] does for a method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class | AttributeTargets.Struct)]
    public class WebServiceDescriptionAttribute : Attribute
    {
        public WebServiceDescriptionAttribute(string description)
        {
            Description = description;
        }

        /// <summary>
        /// possibleValues lists the values the item may take, separated by commas.
        /// </summary>
        public WebServiceDescriptionAttribute(string description, string possibleValues)
            : this(description)
        {
            PossibleValues = possibleValues.Split(',');
        }

        public string Description { get; private set; }

        /// <summary>
        /// The values the item may take, or null when any value goes.
        /// </summary>
        public string[] PossibleValues { get; private set; }

        /// <summary>
        /// False for a parameter that callers may leave out.
        /// </summary>
        public virtual bool IsRequired
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Short form of WebServiceDescriptionAttribute.
    /// </summary>
    public class WSDAttribute : WebServiceDescriptionAttribute
    {
        public WSDAttribute(string description)
            : base(description)
        {
        }

        public WSDAttribute(string description, string possibleValues)
            : base(description, possibleValues)
        {
        }
    }

    /// <summary>
    /// WSDAttribute for a parameter that callers may leave out.
    /// </summary>
    public class WSDOptionalAttribute : WSDAttribute
    {
        public WSDOptionalAttribute(string description)
            : base(description)
        {
        }

        public override bool IsRequired
        {
            get { return false; }
        }
    }

    /// <summary>
    /// Describes one named input of a web method for its documentation; a method carries one
    /// per parameter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class WebMethodInputAttribute : Attribute
    {
        public WebMethodInputAttribute(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; private set; }
        public string Description { get; private set; }
    }
}
