using System;

namespace EvbeDex.Common
{
    /// <summary>
    /// Marks a type whose member names must survive obfuscation of the built assembly, because
    /// they are reached by name at run time (grid columns bound by property name, JSON, reflection).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface, Inherited = false)]
    public sealed class DoNotObfuscateTypeAttribute : Attribute
    {
    }
}
