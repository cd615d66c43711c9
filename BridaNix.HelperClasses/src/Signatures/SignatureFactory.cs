/*
 * Builds the final email signature for a brand, department and group. It loads the stored text and
 * passes it through every concrete ISignatureRule in this assembly. It then strips leftover
 * variables, drops lines that were reduced to a leading <br />, and may append the user's own
 * footer. GetAllRuleTexts uses the same rule discovery to list each variable with its description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BridaNix.Data;
using System.Reflection;
using EvbeDex.Common;
using System.Text.RegularExpressions;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses.Signatures
{
	public class SignatureFactory
	{
		public static string ProcessSignature(SignatureContext context)
		{
			SignatureEntity signature = SignatureEntity.GetSignature(context.BrandID, context.DepartmentID, context.GroupID);

			if (signature == null) return string.Empty;

			string sigText = signature.Signature;
			string refinedSignature = sigText;

			var ruleTypes = GetSignatureRules();

			foreach (var ruleType in ruleTypes)
			{
				// Each rule gets the previous rule's output, in the order the reflection query
				// returns the types. Each type needs a constructor that takes a single
				// SignatureContext.
				ISignatureRule rule = (ISignatureRule)Activator.CreateInstance(ruleType, new object[] { context } );
				refinedSignature = rule.ExecuteRule(refinedSignature);
			}

			refinedSignature = RemoveAllUnusedVariables(refinedSignature);

			// Remove the extra lines that are not in the original signature
			string[] refined = refinedSignature.SplitAndTrim(new char[] { '\n' });
			string[] original = sigText.SplitAndTrim(new char[] { '\n' });
			StringBuilder toassemble = new StringBuilder();

			for (int i = 0; i < refined.Length; i++)
			{
				// This indexes the original by the refined line number; refined lines past the end
				// of the original have no original line to compare with.
				var trimmedLine = i < original.Length ? original[i].ToLowerInvariant() : string.Empty;

				// A line is kept when it is an unchanged bare break line from the original, or
				// when it doesn't start with <br />. For example, an original "[#useremail#]<br
				// />" that becomes "<br />" after cleanup is dropped.
				if (i < original.Length && refined[i] == original[i] && (trimmedLine == "<br />" || trimmedLine == "<br/>" || trimmedLine == "<br>"))
					toassemble.AppendLine(refined[i]);
				else if (refined[i].IndexOf("<br />") != 0)
					toassemble.AppendLine(refined[i]);
			}


			if (GlobalSettings.Settings.DB_AllowCustomEmailFooters)
			{
				if (context.UserID != null)
				{
					string footerStuff = Data.Caching.UserSettingsCache.GetSetting((int)context.UserID, UserSettingEntity.Keys.Signature);

					// Puts one break before the footer without doubling a break that is already
					// there.
					if (!toassemble.ToString().EndsWith("<br />\r\n"))
						toassemble.Append("<br />\r\n");

					toassemble.Append(footerStuff);
				}
			}

			return toassemble.ToString();
		}

		private static IEnumerable<Type> GetSignatureRules()
		{
			var res = from t in Assembly.GetExecutingAssembly().GetTypes()
					  where t.GetInterfaces().Contains(typeof(ISignatureRule))
					  && !t.IsAbstract
					  select t
					  ;

			return res;
		}

		private static string RemoveAllUnusedVariables(string sig)
		{
			// The lazy match removes each [#...#] span on its own, so "[#a#] x [#b#]" leaves " x
			// ". Without Singleline, a span that crosses a line break is not matched.
			return Regex.Replace(sig, @"\[#.*?#\]", String.Empty);
		}

		public static IDictionary<string, string> GetAllRuleTexts()
		{
			IEnumerable<Type> ruleTypes = GetSignatureRules();
			Dictionary<string, string> ruleTexts = new Dictionary<string, string>();

			foreach (Type ruleType in ruleTypes)
			{
				// Descriptions need no real user, so every rule is built with an empty context.
				SignatureContext context = new SignatureContext(null, null, null, null);
				ISignatureRule rule = (ISignatureRule)Activator.CreateInstance(ruleType, new object[] {context});

				IEnumerable<SignatureRuleText> texts = rule.GetRuleText();

				foreach (SignatureRuleText text in texts)
				{
					// Dictionary.Add throws if two rules report the same variable name.
					ruleTexts.Add(text.VariableName, text.Description);
				}
			}

			return ruleTexts;
		}
	}
}
