using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// This is a special TextSetting-derived setting.  This setting aggregates
    /// another setting (CheckBoxSetting) and allows for a check of the checkbox
    /// (the checkbox is normally used to toggle the enabledness of the textbox in
    /// the TextSetting)
    /// </summary>
    public class TextCheckBoxSetting : TextSetting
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
        [Bindable(true)]
        [DefaultValue(""), Category("Behavior")]
        public string CheckBoxResourceID { get; set; }

        /// <summary>
        /// If this setting should require a value if the aggregated checkbox is checked.
        /// </summary>
        [Bindable(true)]
        [DefaultValue(""), Category("Behavior")]
        public bool RequireValueIfChecked { get; set; }

        /// <summary>
        /// Creates a new instance of this setting
        /// </summary>
        public TextCheckBoxSetting()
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
            // The base setting builds colSetting first; the checkbox is added after it so it
            // renders after the text field.
            base.CreateControls();
            CheckBox.Text = this.GlobalString(CheckBoxResourceID);
            colSetting.Controls.Add(CheckBox);
        }

        /// <summary>
        /// This is called to determine which validation modules need to be used on the client.
        /// </summary>
        /// <param name="settings">The settings group for the validation modules</param>
        protected override void RegisterClientModules(ValidationSettings settings)
        {
            base.RegisterClientModules(settings); 
            // The client module is only registered when asked for, but the checkbox id is always
            // passed so client scripts can find it.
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

            // Base text checks run first, so their reason is reported ahead of the checkbox rule.
            if (!base.Validate(validationGroup, out reason))
            {
                return false;
            }

            // A checked box with an empty text fails; an unchecked box never adds a requirement
            // here.
            if (RequireValueIfChecked && CheckBox.Checked && TextBox.Text.IsNullOrEmpty())
            {
                // The resource string takes the field's label as its {0} argument.
                reason = String.Format(GlobalString("@Validation_RequireValueIfChecked"), GlobalString(LabelResourceID));
                return false;
            }

            return true;
        }
    }
}
