/*
 * Pairs a description with a variable name; ISignatureRule.GetRuleText returns a sequence of
 * these.
 */
namespace BridaNix.HelperClasses.Signatures
{
    public class SignatureRuleText
    {
        public SignatureRuleText(string description, string variableName)
        {
            Description = description;
            VariableName = variableName;
        }

        public string Description { get; set; }
        public string VariableName { get; set; }
    }
}
