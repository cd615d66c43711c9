using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// Renders a checkbox setting.
    /// Returns a boolean result.
    /// </summary>
    public class CheckBoxSetting : BaseSetting
    {
        /// <summary>
        /// The checkbox control itself.  This is public so the parent form can
        /// access it directly without us needing a proxy property (like the TextSetting)
        /// </summary>
        public CheckBox CheckBox
        {
            get;
            private set;
        }

        public CheckBoxSetting()
            : base()
        {
            this.CheckBox = new CheckBox();
        }

        /// <summary>
        /// The resource key name to find in the .resx files.  The text will
        /// be set to the resource value when the resource file is loaded.
        /// If the resource key is empty, the Text property is kept as it is.
        /// </summary>
        [Bindable(true), Category("Behavior"), DefaultValue("")]
        public string CheckBoxResourceID
        {
            get;
            set;
        }

        [Bindable(true)]
        [DefaultValue("")]
        [Category("Appearance")]
        public bool Checked
        {
            get
            {
                return CheckBox.Checked;
            }
            set
            {
                CheckBox.Checked = value;
            }
        }

        [Bindable(true)]
        [DefaultValue("")]
        [Category("Appearance")]
        public bool AutoPostBack
        {
            get
            {
                return CheckBox.AutoPostBack;
            }
            set
            {
                CheckBox.AutoPostBack = value;
            }
        }

        [Bindable(true)]
        [DefaultValue("")]
        [Category("Appearance")]
        public string Text
        {
            get
            {
                return CheckBox.Text;
            }
            set
            {
                CheckBox.Text = value;
            }
        }

        protected override void CreateControls()
        {
            base.CreateControls();
            // The checkbox id comes from the setting's id, so two settings with the same id give
            // colliding checkbox ids.
            CheckBox.ID = this.ID+"_SettingCheck";
            // Text set by hand is kept unless a resource key is given.
            if (CheckBoxResourceID.HasValue())
            {
                CheckBox.Text = this.GlobalString(CheckBoxResourceID);
            }
            colSetting.Controls.Add(CheckBox);
        }

        public override void Focus()
        {
            CheckBox.Focus();
        }

        public override bool Validate(string validationGroup, out string reason)
        {
            reason = string.Empty;
            // Both paths return true, so a checkbox setting never fails server validation.
            if (this.Visible && !ReadOnly && IsInValidationGroup(validationGroup))
            {
                return true;
            }
            return true;
        }

        /// <summary>
        /// Leaves out the base modules, so nothing is checked on the client either.
        /// </summary>
        protected override void RegisterClientModules(ValidationSettings settings)
        {
            // no validation
        }
    }
}
