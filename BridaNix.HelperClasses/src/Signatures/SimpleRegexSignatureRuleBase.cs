/*
 * Gives signature rules a case-insensitive replacement of a [#name#] token.
 */
using System.Text.RegularExpressions;

namespace BridaNix.HelperClasses.Signatures
{
	public abstract class SimpleRegexSignatureRuleBase : SignatureRuleBase
	{
		protected SimpleRegexSignatureRuleBase(SignatureContext context) : base(context)
		{
		}

		protected static string DoReplacement(string signature, string variable, string replacementValue)
		{
			// Example: variable departmentname builds the pattern \[#departmentname#\], which also
			// matches [#DepartmentName#].
			return Regex.Replace(signature, @"\[#" + variable + @"#\]", replacementValue, RegexOptions.IgnoreCase);
		}
	}
}
