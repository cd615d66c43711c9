#region Imports

using System;
using System.Collections.Generic;
using BridaNix.Data.Caching;
using BridaNix.Data.WhosOn;

#endregion

namespace BridaNix.Data
{
	/// <summary>
	/// Inherited entity of WhosOnFilterEntityBase that adds several handy properties
	/// Implements all the custom methods for WhosOnFilterEntity as well
	/// </summary>
	[Serializable]
	public class WhosOnFilterEntity : WhosOnFilterEntityBase
	{
		#region Properties

		/// <summary>
		/// Property to get IsEnabled as a friendly display name string
		/// </summary>
		public string FilterEnabledString
		{
			get { return IsEnabled ? GlobalStrings.Yes : GlobalStrings.No; }
		}

		/// <summary>
		/// Property to retrieve a CSV string of all the condition columns applied to this filter
		/// </summary>
		public string ConditionsCSV
		{
			get
			{
				var returnVal = string.Empty;

				// Conditions come back in cache order and are listed with ", " between them and no
				// trailing separator; no conditions give an empty string.
				var conditions = WhosOnFilterConditionCache.GetByFilterID(FilterID);
				for (int i = 0; i < conditions.Count; i++)
				{
					var condition = conditions[i];
					// Field is cast straight to the enum, so the display name depends on the
					// stored number matching a ConditionColumns member.
					returnVal += WhosOnFilterTypes.GetDisplayName((WhosOnFilterTypes.ConditionColumns)condition.Field);

					if (i != (conditions.Count - 1))
					{
						returnVal += ", ";
					}
				}

				return returnVal;
			}
		}

		/// <summary>
		/// Override the save to allow for cache clearing on entity updates
		/// </summary>
		public override void Save()
		{
			// The cache is cleared only after the base save returns, so a failing save leaves the
			// cached filters as they were.
			base.Save();
			WhosOnFilterCache.Clear();
		}

		/// <summary>
		/// Property to get the name of the brand applied to this filter (Supports null)
		/// </summary>
		/// <example>
		/// <code>
		/// var brandName = BrandName;
		/// </code>
		/// </example>
		public string BrandName
		{
			get
			{
				var returnVal = string.Empty;

				// An unset brand or one no longer in the cache both give an empty name rather than
				// null.
				if (BrandID != null)
				{
					var brand = BrandCache.GetFromCache(BrandID.Value);
					if (brand != null)
					{
						returnVal = brand.BrandName;
					}
				}

				return returnVal;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Override static method to allow for cache clearing after an entity delete
		/// </summary>
		public static new void DeleteFilter(int FilterID_In)
		{
			// Delete runs first so the cache is never reloaded with the row still present.
			WhosOnFilterEntityBase.Delete(FilterID_In);
			WhosOnFilterCache.Clear();
		}

		/// <summary>
		/// Method to validate a set of information and see if it passes this filter or not
		/// </summary>
		/// <param name="visitorVariables">Dictionary of Column/Values for the conditions</param>
		/// <returns>Returns true if the set of Visitor variables passes the filter conditions as well as the brand selection</returns>
		public bool Validate(Dictionary<WhosOnFilterTypes.ConditionColumns, string> visitorVariables)
		{
			// If the filter isn't enabled, return true
			if (!IsEnabled)
				return true;

			var isValid = true;

			// Check the brand and if set - also check against the current page
			if (BrandID != null)
			{
				var brand = BrandCache.GetFromCache(BrandID.Value);
				if (brand != null)
				{
					// Related URLs and host header values are stored one per line with CRLF
					// separators; blank lines are dropped so an empty entry can't match every page
					// through Contains.
					var urlList = new List<string>(brand.RelatedURLs.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));
					var headersList = brand.HostHeaderValue.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
					urlList.AddRange(headersList);

					// The visitor dictionary must hold a CurrentPage entry whenever the filter has
					// a brand, or the indexer throws KeyNotFoundException; a missing brand in the
					// cache skips this check and lets the visitor through.
					var visitorValue = visitorVariables[WhosOnFilterTypes.ConditionColumns.CurrentPage];
					if (string.IsNullOrEmpty(visitorValue))
					{
						// No page, so it can't be in any brand
						isValid = false;
					}
					else
					{
						var validURL = false;
						foreach (var url in urlList)
						{
							// A substring match, not an exact one: a visitor on "example.com/help"
							// passes a brand listing "example.com". Both sides are trimmed, so
							// surrounding spaces in stored URLs or headers never block a match.
							if (visitorValue.Trim().ContainsInvariant(url.Trim()))
							{
								validURL = true;
								break;
							}
						}

						if (!validURL)
						{
							isValid = false;
						}
					}
				}
			}


			// If the brand has already failed the filter, then no need to continue
			if (isValid)
			{
				// Conditions are combined with AND: the first failing enabled condition ends the
				// loop and the filter fails.
				var conditions = WhosOnFilterConditionCache.GetByFilterID(FilterID);
				foreach (var filter in conditions)
				{
					// Disabled conditions are skipped before the early-exit check, so they never
					// affect the result.
					if (!filter.IsEnabled)
						continue;
					// If isValid fails during the conditions, then no need to validate any other conditions. The condition has failed
					if (!isValid)
						break;
					var field = (WhosOnFilterTypes.ConditionColumns)filter.Field;
					var op = (WhosOnFilterTypes.OperatorType)filter.Operator;

					// Data types outside these four leave isValid unchanged, so such a condition
					// always passes.
					switch (WhosOnFilterTypes.GetType(field))
					{
						case WhosOnFilterTypes.DataType.String:
							// Every enabled condition's field must be a key in visitorVariables,
							// or the indexer throws.
							isValid = ValidateString(visitorVariables[field], op, filter.ConditionValue);
							break;
						case WhosOnFilterTypes.DataType.Number:
							isValid = ValidateNumber(visitorVariables[field], op, filter.ConditionValue);
							break;
						case WhosOnFilterTypes.DataType.DateTime:
							isValid = ValidateDateTime(visitorVariables[field], op, filter.ConditionValue);
							break;
						case WhosOnFilterTypes.DataType.TimeSpan:
							isValid = ValidateTimeSpan(visitorVariables[field], op, filter.ConditionValue);
							break;
					}
				}
			}



			return isValid;
		}

		/// <summary>
		/// Private method to determine if a visitor's string field value is valid against the comparing value
		/// </summary>
		/// <param name="visitorValue">The field value for the visitor key/value pair</param>
		/// <param name="op">The operator of this condition</param>
		/// <param name="comparedValue">The value used in this condition</param>
		/// <returns>Returns true if the visitor's value passes the filter condition for this condition object</returns>
		private bool ValidateString(string visitorValue, WhosOnFilterTypes.OperatorType op, string comparedValue)
		{
			// If false at the end of the switch, the filter condition has failed
			var validCondition = false;

			// Operators other than these five, such as LessThan on a string field, fall through
			// and fail the condition.
			switch (op)
			{
				case WhosOnFilterTypes.OperatorType.Contains:
					validCondition = visitorValue.ContainsInvariant(comparedValue);
					break;
				case WhosOnFilterTypes.OperatorType.DoesntEqual:
					validCondition = !visitorValue.EqualsInvariant(comparedValue);
					break;
				case WhosOnFilterTypes.OperatorType.Equals:
					validCondition = visitorValue.EqualsInvariant(comparedValue);
					break;
				case WhosOnFilterTypes.OperatorType.StartsWith:
					validCondition = visitorValue.StartsWithInvariant(comparedValue);
					break;
				case WhosOnFilterTypes.OperatorType.EndsWith:
					validCondition = visitorValue.EndsWithInvariant(comparedValue);
					break;
			}

			return validCondition;
		}

		/// <summary>
		/// Private method to determine if a visitor's number field value is valid against the comparing value
		/// </summary>
		/// <param name="visitorValue">The field value for the visitor key/value pair</param>
		/// <param name="op">The operator of this condition</param>
		/// <param name="comparedValue">The value used in this condition</param>
		/// <returns>Returns true if the visitor's value passes the filter condition for this condition object</returns>
		private bool ValidateNumber(string visitorValue, WhosOnFilterTypes.OperatorType op, string comparedValue)
		{
			var validCondition = false;

			var comparedInt = -1;
			// An unparsable condition value counts as a pass, so a badly entered condition never
			// hides visitors; an unparsable visitor value counts as a fail instead.
			if (!Int32.TryParse(comparedValue, out comparedInt))
				return true;

			var visitorInt = -1;
			if (Int32.TryParse(visitorValue, out visitorInt))
			{
				// Operators outside these four, such as Contains on a number field, fail the
				// condition.
				switch (op)
				{
					case WhosOnFilterTypes.OperatorType.LessThan:
						validCondition = visitorInt < comparedInt;
						break;
					case WhosOnFilterTypes.OperatorType.GreaterThan:
						validCondition = visitorInt > comparedInt;
						break;
					case WhosOnFilterTypes.OperatorType.Equals:
						validCondition = visitorInt == comparedInt;
						break;
					case WhosOnFilterTypes.OperatorType.DoesntEqual:
						validCondition = visitorInt != comparedInt;
						break;
				}
			}

			return validCondition;
		}

		/// <summary>
		/// Private method to determine if a visitor's DateTime field value is valid against the comparing value
		/// </summary>
		/// <param name="visitorValue">The field value for the visitor key/value pair</param>
		/// <param name="op">The operator of this condition</param>
		/// <param name="comparedValue">The value used in this condition</param>
		/// <returns>Returns true if the visitor's value passes the filter condition for this condition object</returns>
		private bool ValidateDateTime(string visitorValue, WhosOnFilterTypes.OperatorType op, string comparedValue)
		{
			var validCondition = false;

			var comparedDT = DateTime.MinValue;
			// Parsing uses the current culture, so the same stored date text can be read
			// differently on servers with different regional settings.
			if (!DateTime.TryParse(comparedValue, out comparedDT))
				return true;

			var visitorDT = DateTime.MinValue;
			if (DateTime.TryParse(visitorValue, out visitorDT))
			{
				switch (op)
				{
					case WhosOnFilterTypes.OperatorType.LessThan:
						validCondition = visitorDT < comparedDT;
						break;
					case WhosOnFilterTypes.OperatorType.GreaterThan:
						validCondition = visitorDT > comparedDT;
						break;
					case WhosOnFilterTypes.OperatorType.Equals:
						validCondition = visitorDT == comparedDT;
						break;
					case WhosOnFilterTypes.OperatorType.DoesntEqual:
						validCondition = visitorDT != comparedDT;
						break;
				}
			}

			return validCondition;
		}

		/// <summary>
		/// Private method to determine if a visitor's TimeSpan field value is valid against the comparing value
		/// </summary>
		/// <param name="visitorValue">The field value for the visitor key/value pair</param>
		/// <param name="op">The operator of this condition</param>
		/// <param name="comparedValue">The value used in this condition</param>
		/// <returns>Returns true if the visitor's value passes the filter condition for this condition object</returns>
		private bool ValidateTimeSpan(string visitorValue, WhosOnFilterTypes.OperatorType op, string comparedValue)
		{
			var validCondition = false;

			var comparedTS = TimeSpan.Zero;
			// TimeSpan text such as "00:05:00" is five minutes; a value like "5" parses as five
			// days, not minutes.
			if (!TimeSpan.TryParse(comparedValue, out comparedTS))
				return true;

			var visitorTS = TimeSpan.Zero;
			if (TimeSpan.TryParse(visitorValue, out visitorTS))
			{
				switch (op)
				{
					case WhosOnFilterTypes.OperatorType.LessThan:
						validCondition = visitorTS < comparedTS;
						break;
					case WhosOnFilterTypes.OperatorType.GreaterThan:
						validCondition = visitorTS > comparedTS;
						break;
					case WhosOnFilterTypes.OperatorType.Equals:
						validCondition = visitorTS == comparedTS;
						break;
					case WhosOnFilterTypes.OperatorType.DoesntEqual:
						validCondition = visitorTS != comparedTS;
						break;
				}
			}

			return validCondition;
		}

		#endregion
	}
}
