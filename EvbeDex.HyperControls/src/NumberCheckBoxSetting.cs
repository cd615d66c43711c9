using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// A number setting paired with a checkbox that can make the number required.
    /// </summary>
    public class NumberCheckBoxSetting : NumberSetting
    {
        /// <summary>
        /// The instance of the CheckBoxSetting this aggregates.
        /// </summary>
        public CheckBox CheckBox { get; set; }

        /// <summary>
        /// The resource key name to find in the .resx files.  The text of the
        /// aggregated checkbox will be set to the resource value when the
        /// controls are created.
        /// </summary>
        [Bindable(true), Category("Behavior"), DefaultValue("")]
        public string CheckBoxResourceID { get; set; }

        /// <summary>
        /// If this setting should require a value if the aggregated checkbox is checked.
        /// </summary>
        [Bindable(true), Category("Behavior"), DefaultValue("")]
        public bool RequireValueIfChecked
        {
            get;
            set;
        }

        /// <summary>
        /// Creates a new instance of this setting
        /// </summary>
        public NumberCheckBoxSetting()
        {
            this.CheckBox = new CheckBox();
        }

        #region Public Functions

        /// <summary>
        /// The checked state of the aggregated CheckBox instance.
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue("")]
        public bool Checked
        {
            get { return CheckBox.Checked; }
            set { CheckBox.Checked = value; }
        }

        #endregion

        /// <summary>
        /// Sets up any initial controls needed to be used
        /// </summary>
        protected override void CreateControls()
        {
            base.CreateControls();
            CheckBox.Text = this.GlobalString(CheckBoxResourceID);
            colSetting.Controls.Add(CheckBox);
        }

        protected override void RegisterClientModules(ValidationSettings settings)
        {
            base.RegisterClientModules(settings);
            if (RequireValueIfChecked)
            {
                settings.VMs.Add("vmRequiredIfChecked");
            }
            settings.VPs["vmRequiredCheckbox"] = CheckBox.ClientID;
        }

        /// <summary>
        /// Performs validation on the client side.
        /// </summary>
        /// <param name="validationGroup">The validation group to consider during validation</param>
        /// <param name="reason">The reason the validation failed (nonsensical if it didn't)</param>
        /// <returns>True if validation passes - false otherwise.</returns>
        public override bool Validate(string validationGroup, out string reason)
        {
            reason = String.Empty;
            // Viisbility and ReadOnly controls whether to be validated or not.  The validation
            // group controls whether validation should be group specific or not
            if (!this.Visible || ReadOnly || !IsInValidationGroup(validationGroup))
            {
                // We are either hidden, read only, or we don't care about validation anyway.
                // Just return true since we don't really want to check anything
                return true;
            }

            // When the rule is on, an unchecked box skips all number checks, including the base
            // ones.
            if (RequireValueIfChecked && CheckBox.Checked == false)
            {
                return true;
            }

            // A checked box with no number fails with the require-if-checked message before base
            // rules run.
            if (RequireValueIfChecked && CheckBox.Checked && TextBox.Text.IsNullOrEmpty())
            {
                reason = String.Format(GlobalString("@Validation_RequireValueIfChecked"), GlobalString(LabelResourceID));
                return false;
            }

            // An empty value is accepted when the base setting does not itself require one.
            if (RequireValueIfChecked && !RequiresValue && TextBox.Text.IsNullOrEmpty())
            {
                return true;
            }

            // Base number checks run only on a value that is present or required.
            if (!base.Validate(validationGroup, out reason))
            {
                return false;
            }

            return true;
        }
    }
}
