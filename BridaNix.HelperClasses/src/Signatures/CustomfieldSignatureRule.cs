/*
 * Replaces custom-field placeholders in a signature with values from the global custom data
 * fields. GetRuleText lists each global field, ordered by display name, as a variable built from
 * "cf_" plus that name. ExecuteRule resolves each "[#cf_name#]" token in the signature to that
 * field's value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BridaNix.Data;
using BridaNix.Data.Caching;

namespace BridaNix.HelperClasses.Signatures
{
	public class CustomfieldSignatureRule : SignatureRuleBase
	{
		public CustomfieldSignatureRule(SignatureContext context) : base(context) {}
		public override IEnumerable<SignatureRuleText> GetRuleText()
		{
			List<SignatureRuleText> ruleText = new List<SignatureRuleText>();
			IOrderedEnumerable<CustomDataFieldEntity> fields = CustomDataFieldCache.GetAll().Where(c => c.IsGlobal).OrderBy(c => c.DisplayName);
			foreach (CustomDataFieldEntity field in fields)
			{
				ruleText.Add(new SignatureRuleText(field.DisplayName, SignatureRuleBase.GetFormattedVariable("cf_" + field.DisplayName)));
			}
			return ruleText;
		}

		public override string ExecuteRule(string signature)
		{
			IEnumerable<CustomDataFieldEntity> fields = CustomDataFieldCache.GetAll().Where(c => c.IsGlobal);
			// The lazy group captures the name up to the first "#]". The prefix match ignores
			// case, but the name is then compared to DisplayName exactly, so "[#CF_Region#]" finds
			// field "Region" while "[#cf_region#]" does not.
			MatchCollection customFields = Regex.Matches(signature, "\\[#cf_(?<name>.*?)#\\]", RegexOptions.IgnoreCase);
			foreach (Match field in customFields)
			{
				CustomDataFieldEntity fieldData = fields.FirstOrDefault(g => g.DisplayName == field.Groups["name"].Value);
				string fieldText = string.Empty;

				//Grab the appropriate value based on priority of Agent -> Group -> Department -> Brand
				if (fieldData != null)
				{
					fieldText = fieldData.DefaultValue;
					if (_context.UserID != null)
					{
						CustomDataFieldForUserEntity userField = CustomDataFieldForUserEntity.GetByUserIDAndCustomFieldID(_context.UserID.Value, fieldData.CustomFieldID).FirstOrDefault();
						fieldText = userField == null ? fieldData.DefaultValue : userField.DataContent;
					}
					// A later level is read only while the text still equals the default, so a
					// missing override, or one equal to the default, passes on to the next level.
					// For example, no user override and a group override of "Sales" gives "Sales",
					// and department and brand are skipped.
					if (fieldText == fieldData.DefaultValue && _context.GroupID != null)
					{
						CustomDataFieldForGroupEntity userField = CustomDataFieldForGroupEntity.GetByGroupAndCustomFieldID(_context.GroupID.Value, fieldData.CustomFieldID).FirstOrDefault();
						fieldText = userField == null ? fieldData.DefaultValue : userField.DataContent;
					}
					if (fieldText == fieldData.DefaultValue && _context.DepartmentID != null)
					{
						CustomDataFieldForDepartmentEntity userField = CustomDataFieldForDepartmentEntity.GetByDepartmentIDAndCustomFieldID(_context.DepartmentID.Value, fieldData.CustomFieldID).FirstOrDefault();
						fieldText = userField == null ? fieldData.DefaultValue : userField.DataContent;
					}
					if (fieldText == fieldData.DefaultValue && _context.BrandID != null)
					{
						CustomDataFieldForBrandEntity userField = CustomDataFieldForBrandEntity.GetByBrandIDAndCustomFieldID(_context.BrandID.Value, fieldData.CustomFieldID).FirstOrDefault();
						fieldText = userField == null ? fieldData.DefaultValue : userField.DataContent;
					}
				}

				// Replace swaps every copy of the token at once, and a name with no global field
				// leaves an empty string.
				signature = signature.Replace(field.Value, fieldText);
			}

			return signature;
		}
	}
}
