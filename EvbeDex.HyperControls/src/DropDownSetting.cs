using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// Settings row holding a drop-down list, or a label showing the chosen item in read-only
    /// mode.
    /// </summary>
    [ToolboxData("<{0}:DropDownSetting runat=\"server\" />")]
    public class DropDownSetting : BaseSetting
    {
        /// <summary>
        /// A field, so pages can hand the list on by reference.
        /// </summary>
        public DropDownList DropDownList = new DropDownList();

        public Label LabelForReadOnlyMode = new Label();

        [Category("Appearance"), Bindable(true), DefaultValue("")]
        public ListItemCollection Items
        {
            get { return DropDownList.Items; }
        }

        [Category("Appearance"), Bindable(true), DefaultValue("")]
        public string SelectedValue
        {
            get { return DropDownList.SelectedValue; }
            set { DropDownList.SelectedValue = value; }
        }

        /// <summary>
        /// The selected value as a number, or null when it is not one.
        /// </summary>
        public int? SelectedValueInt
        {
            get
            {
                int i;
                return int.TryParse(SelectedValue, out i) ? i : (int?)null;
            }
        }

        public int SelectedIndex
        {
            get { return DropDownList.SelectedIndex; }
            set { DropDownList.SelectedIndex = value; }
        }

        public ListItem SelectedItem
        {
            get { return DropDownList.SelectedItem; }
        }

        [Category("Behavior"), Bindable(true), DefaultValue(false)]
        public bool AutoPostBack
        {
            get { return DropDownList.AutoPostBack; }
            set { DropDownList.AutoPostBack = value; }
        }

        [Category("Behavior"), Bindable(true), DefaultValue(false)]
        public bool RequiresValue { get; set; }

        public event EventHandler SelectedIndexChanged
        {
            add { DropDownList.SelectedIndexChanged += value; }
            remove { DropDownList.SelectedIndexChanged -= value; }
        }

        protected override void CreateControls()
        {
            base.CreateControls();
            DropDownList.ID = ID + "_SettingDropDown";
            colSetting.Controls.Add(DropDownList);
            LabelForReadOnlyMode.ID = ID + "_ReadOnlyLabel";
            colSetting.Controls.Add(LabelForReadOnlyMode);
        }

        public override string GetClientIDForFocus()
        {
            return DropDownList.ClientID;
        }

        public override void Focus()
        {
            base.Focus();
            DropDownList.Focus();
        }

        /// <summary>
        /// Read-only, hidden or out-of-group rows pass; otherwise a required value must be chosen.
        /// </summary>
        public override bool Validate(string validationGroup, out string reason)
        {
            reason = string.Empty;
            if (ReadOnly || !Visible || !IsInValidationGroup(validationGroup))
                return true;
            // A list's "Choose one" entry has the value -1.
            if (RequiresValue && (string.IsNullOrEmpty(SelectedValue) || SelectedValue == "-1"))
            {
                reason = string.Format(GlobalString("@Validation_NotBlank"), GlobalString(LabelResourceID));
                return false;
            }
            return true;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            DropDownList.Visible = !ReadOnly;
            LabelForReadOnlyMode.Visible = ReadOnly;
            if (ReadOnly && string.IsNullOrEmpty(LabelForReadOnlyMode.Text) && SelectedItem != null)
                LabelForReadOnlyMode.Text = SelectedItem.Text;
            base.Render(writer);
        }

        protected override void RegisterClientModules(ValidationSettings settings)
        {
            settings.vcID = DropDownList.ClientID;
            settings.VMs.Add(RequiresValue ? "vmNotBlank" : "vmOptional");
            settings.VPs["vmRequired"] = RequiresValue;
        }
    }
}
