/*
 * Replaces the username signature variable with the user name of the user in the signature
 * context, and gives a localized description of that variable for
 * SignatureFactory.GetAllRuleTexts.
 */
using System.Collections.Generic;
using BridaNix.Data;
using BridaNix.Data.Caching;
using EvbeDex.Common;

namespace BridaNix.HelperClasses.Signatures
{
    public class UsernameSignatureRule : SimpleRegexSignatureRuleBase
    {
        public UsernameSignatureRule(SignatureContext context) : base(context) { }

        public override IEnumerable<SignatureRuleText> GetRuleText()
        {
            // The description's resource key is built from the class name, which gives
            // ~Signatures.UsernameSignatureRuleText.
            List<SignatureRuleText> ruleText = new List<SignatureRuleText>
                                               {
                                                   new SignatureRuleText(GetGlobalString(string.Format("~Signatures.{0}Text", GetType().Name)), GetFormattedVariable("username"))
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
                signature = DoReplacement(signature, "username", user.UserName);
            }

            return signature;
        }
    }
}
