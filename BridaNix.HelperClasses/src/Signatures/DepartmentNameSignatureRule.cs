/*
 * Replaces the departmentname token in a signature with the translated display name of the
 * context's department, and supplies help text that pairs a resource string with that token.
 */
using System.Collections.Generic;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Translation;

namespace BridaNix.HelperClasses.Signatures
{
	public class DepartmentNameSignatureRule : SimpleRegexSignatureRuleBase
	{
		public DepartmentNameSignatureRule(SignatureContext context) : base(context)
		{
		}

		public override IEnumerable<SignatureRuleText> GetRuleText()
		{
			// The resource key comes from the runtime type name, so this class reads
			// ~Signatures.DepartmentNameSignatureRuleText and shows the token [#departmentname#].
			List<SignatureRuleText> results = new List<SignatureRuleText>
			                                  {
				                                  new SignatureRuleText(
					                                  GetGlobalString(string.Format("~Signatures.{0}Text", GetType().Name)),
					                                  GetFormattedVariable("departmentname"))
			                                  };

			return results;
		}

		public override string ExecuteRule(string signature)
		{
			// With no department in the context, the signature comes back unchanged and any
			// [#departmentname#] token stays in it.
			if(_context.DepartmentID == null)
			    return signature;

			var dept = DepartmentCache.Get(_context.DepartmentID.Value);
			return DoReplacement(signature, "departmentname",
			                     TranslationHelper.GetTranslation(dept.DisplayName));
		}
	}
}
