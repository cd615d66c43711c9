/*
 * Fills the companyname signature variable with the translated name of the context's brand, and
 * describes that variable through GetRuleText, whose label is looked up by this type's name.
 */
using System.Collections.Generic;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Translation;

namespace BridaNix.HelperClasses.Signatures
{
    public class CompanyNameSignatureRule : SimpleRegexSignatureRuleBase
    {
        public CompanyNameSignatureRule(SignatureContext context) : base(context)
        {

        }
        
        public override IEnumerable<SignatureRuleText> GetRuleText()
        {
            var list = new List<SignatureRuleText> 
            { 
                new SignatureRuleText(GetGlobalString(string.Format("~Signatures.{0}Text", GetType().Name)), GetFormattedVariable("companyname"))
            };
            return list;
        }

        public override string ExecuteRule(string signature)
        {
            // Without a brand, the signature is returned unchanged and the variable stays in it.
            if (!_context.BrandID.HasValue)
                return signature;

            BrandEntity brand = BrandCache.GetFromCache(_context.BrandID.Value);
            return DoReplacement(signature, "companyname", TranslationHelper.GetTranslation(brand.BrandName));
        }
    }
}
