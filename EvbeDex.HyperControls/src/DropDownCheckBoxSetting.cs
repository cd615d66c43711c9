using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// This is a special DropDownSetting-derived setting.  This setting aggregates
    /// a checkbox and allows for a check of the checkbox
    /// (the checkbox is normally used to toggle the enabledness of the dropdown in
    /// the DropDownSetting)
    /// </summary>
    public class DropDownCheckBoxSetting : DropDownSetting 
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
        /// Creates a new instance of this setting
        /// </summary>
        public DropDownCheckBoxSetting()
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
            // The base dropdown setting must create colSetting before the checkbox can be added to
            // it.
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
            // Adds nothing beyond the base modules, so no client rule ties the dropdown to the
            // checkbox.
            base.RegisterClientModules(settings);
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

            // Only the base dropdown rules apply; the checkbox state is never checked on the
            // server.
            if (!base.Validate(validationGroup, out reason))
            {
                return false;
            }

            return true;
        }
    }
}
