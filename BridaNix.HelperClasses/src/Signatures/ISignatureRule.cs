using System.Collections.Generic;

namespace BridaNix.HelperClasses.Signatures
{
    /// <summary>
    /// Defines a rule to be executed over a signature.
    /// </summary>
    public interface ISignatureRule
    {
        /// <summary>
        /// Executes a rule on a signature.
        /// </summary>
        /// <param name="siganture">The signature to execute the rule on.</param>
        string ExecuteRule(string siganture);
        /// <summary>
        /// Returns a list of descriptions and variable names for all variables controlled by this rule.
        /// </summary>
        IEnumerable<SignatureRuleText> GetRuleText();
    }
}
