/*
 * Takes a number from a text box as an integer or a double, depending on NumberMode, with optional
 * lower and upper bounds. Int32.MinValue and Int32.MaxValue act as "no bound" for the client
 * modules, which register a bound check only when a bound differs from them. The server always
 * compares against both bounds. The non-blank client module is swapped for a number or float
 * module. Server validation runs the base checks first, then the parse, then the range checks.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;

namespace EvbeDex.HyperControls
{
	/// <summary>
	/// A user control that is used for allowing a user to input a number, and validate it
	/// </summary>
    [ToolboxData("<{0}:NumberSetting runat=\"server\" />")]
	public class NumberSetting : TextSetting
	{
        public enum NumberModes
        {
            Integer,
            Double
        }
        /// <summary>
        /// These defaults are the "unset" markers that RegisterClientModules tests against. In
        /// Double mode they still bound the server check, so 3e10 exceeds Int32.MaxValue and is
        /// rejected.
        /// </summary>
        private int requiredMinValue = Int32.MinValue;
        private int requiredMaxValue = Int32.MaxValue;
        private NumberModes numberMode = NumberModes.Integer;

        [DefaultValue(Int32.MinValue)]
        [Bindable(true)]
        [Category("Appearance")]
        public int RequiredMinValue
        {
            get { return requiredMinValue; }
            set { requiredMinValue = value; }
        }

        [Bindable(true), Category("Appearance"), DefaultValue(Int32.MaxValue)]
        public int RequiredMaxValue
        {
            get { return requiredMaxValue; }
            set { requiredMaxValue = value; }
        }

        [Bindable(true), Category("Behavior"), DefaultValue(NumberModes.Integer)]
        public NumberModes NumberMode
        {
            get { return numberMode; }
            set { numberMode = value; }
        }

        /// <summary>
        /// Creates a new instance of the user control
        /// </summary>
        public NumberSetting()
            : base()
		{
            this.RequiresValue = true;
            this.RequiredMinValue = Int32.MinValue;
            this.RequiredMaxValue = Int32.MaxValue;
            this.NumberMode = NumberModes.Integer;
            this.Columns = 3;
		}

        /// <summary>
        /// Gets/Sets the Int32 value represented by the text box.
        /// Returns null if the textbox is empty or has invalid data
        /// </summary>
        public int? IntegerValue
        {
            // Parses Text regardless of NumberMode, so "12.5" gives null here even in Double mode.
            get
            {
                Int32 value;
                if (Int32.TryParse(Text, out value))
                    return value;
                return null;
            }
            set
            {
                // A null value sets Text to an empty string, because ToString on an empty nullable
                // returns "".
                Text = value.ToString();
            }
        }
        /// <summary>
        /// Gets/Sets the double value represented by the text box.
        /// Returns null if the textbox is empty or has invalid data
        /// </summary>
        public double? DoubleValue
        {
            get
            {
                double value;
                // Both directions use the current culture, so a value written by the setter parses
                // back under the same culture.
                if (double.TryParse(Text, out value))
                    return value;
                return null;
            }
            set
            {
                Text = value.ToString();
            }
        }

        protected override void RegisterClientModules(ValidationSettings settings)
        {
            base.RegisterClientModules(settings);
            // The module is removed only if the base registration added it.
            if (settings.VMs.Contains("vmNotBlank"))
                settings.VMs.Remove("vmNotBlank");
            if (NumberMode == NumberModes.Integer)
                settings.VMs.Add("vmNumber");
            else if (NumberMode == NumberModes.Double)
                settings.VMs.Add("vmFloat");
            if (RequiredMinValue != Int32.MinValue)
            {
                settings.VMs.Add("vmNumberGreater");
                // The bound travels to the client as the parameter keyed by the module's name.
                settings.VPs["vmNumberGreater"] = RequiredMinValue;
            }
            if (RequiredMaxValue != Int32.MaxValue)
            {
                settings.VMs.Add("vmNumberLess");
                settings.VPs["vmNumberLess"] = RequiredMaxValue;
            }
        }

        /// <summary>
        /// Validates the contents of the number setting, and generates a reason
        /// if the validation fails
        /// </summary>
        /// <param name="reason"></param>
        /// <returns></returns>
        public override bool Validate(String validationGroup, out String reason)
		{
			reason = String.Empty;
			if(!Visible || ReadOnly || !IsInValidationGroup(validationGroup))
				return true;
            // Base validation runs first, and its reason is returned unchanged when it fails.
            if(!base.Validate(validationGroup, out reason))
                return false;
			if(NumberMode == NumberModes.Integer)
			{
				int number;
				if(!Int32.TryParse(TextBox.Text, out number))
				{
					reason = String.Format(GlobalString("@Validation_Number"), GlobalString(LabelResourceID));
					return false;
				}
                // The maximum is checked before the minimum. With inverted bounds, such as min 10
                // and max 5, the value 7 reports the less-than message.
                if (number > RequiredMaxValue)
                {
                    reason = String.Format(GlobalString("@Validation_NumberLessThan"), GlobalString(LabelResourceID), RequiredMaxValue);
                    return false;
                }
                if (number < RequiredMinValue)
                {
                    reason = String.Format(GlobalString("@Validation_NumberGreaterThan"), GlobalString(LabelResourceID), RequiredMinValue);
                    return false;
                }
			}
            else if (NumberMode == NumberModes.Double)
			{
				double number;
				if(!double.TryParse(TextBox.Text, out number))
				{
					reason = String.Format(GlobalString("@Validation_Number"), GlobalString(LabelResourceID));
					return false;
				}
                // The int bounds widen to double here, so 5.5 fails when the maximum is 5.
                if (number > RequiredMaxValue)
                {
                    reason = String.Format(GlobalString("@Validation_NumberLessThan"), GlobalString(LabelResourceID), RequiredMaxValue);
                    return false;
                }
                if (number < RequiredMinValue)
                {
                    reason = String.Format(GlobalString("@Validation_NumberGreaterThan"), GlobalString(LabelResourceID), RequiredMinValue);
                    return false;
                }
			}
			return true;
		}
	}
}
