/*
 * Replaces the useremail signature variable with the email address of the user in the signature
 * context, and gives a localized description of that variable for
 * SignatureFactory.GetAllRuleTexts.
 */
using System.Collections.Generic;
using BridaNix.Data;
using BridaNix.Data.Caching;
using EvbeDex.Common;

namespace BridaNix.HelperClasses.Signatures
{
    public class AgentEmailSignatureRule : SimpleRegexSignatureRuleBase
    {
        public AgentEmailSignatureRule(SignatureContext context) : base(context) { }

        public override IEnumerable<SignatureRuleText> GetRuleText()
        {
            // The description's resource key is built from the class name, which gives
            // ~Signatures.AgentEmailSignatureRuleText.
            List<SignatureRuleText> ruleText = new List<SignatureRuleText>
                                               {
                                                   new SignatureRuleText(GetGlobalString(string.Format("~Signatures.{0}Text", GetType().Name)),   GetFormattedVariable("useremail"))
                                               };

            return ruleText;
        }

        public override string ExecuteRule(string signature)
        {
            // With no user ID the placeholder is left in place, and ProcessSignature strips it
            // later.
            if (_context.UserID != null)
            {
                UserEntity user = UserCache.GetByUserID(_context.UserID.Value);
                signature = DoReplacement(signature, "useremail", user.Email);
            }

            return signature;
        }
    }
}
