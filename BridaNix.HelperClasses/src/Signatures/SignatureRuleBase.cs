using System.Collections.Generic;
using EvbeDex.Common;

namespace BridaNix.HelperClasses.Signatures
{
	public abstract class SignatureRuleBase : ISignatureRule
	{
		protected SignatureContext _context;

		protected SignatureRuleBase(SignatureContext context)
		{
			_context = context;
		}

		public abstract IEnumerable<SignatureRuleText> GetRuleText();
		public abstract string ExecuteRule(string signature);

		/// <summary>
		/// Gets the string from the current resource file.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns></returns>
		protected static string GetGlobalString(string key)
		{
			// The key format follows the caller, e.g. "~Signatures.<TypeName>Text".
			return ResourceManager.GetGlobalResourceString(key);
		}

		/// <summary>
		/// Gets the specified variable with formatting.
		/// </summary>
		/// <param name="variableName">Name of the variable.</param>
		/// <returns></returns>
		protected static string GetFormattedVariable(string variableName)
		{
			// For example, "departmentname" becomes "[#departmentname#]", the same token
			// DoReplacement matches.
			return string.Format("[#{0}#]", variableName);
		}
	}
}
