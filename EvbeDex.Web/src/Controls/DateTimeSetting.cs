using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

using EvbeDex.HyperControls;

using Telerik.Web.UI;
using Telerik.Web.UI.Calendar;

namespace EvbeDex.Web.Controls
{
    /// <summary>
    /// A setting object used to display a date and/or time picker control
    /// </summary>
    [ToolboxData("<{0}:DateTimeSetting runat=\"server\" />")]
    public class DateTimeSetting : BaseSetting
    {
        /// <summary>
        /// The check box if it is displayed to enable/disable the setting
        /// </summary>
        public CheckBox CheckBox { get; set; }

        /// <summary>
        /// The resource ID for the check box.  If not specified the Setting Label will be used.
        /// </summary>
        [DefaultValue(""), Bindable(true), Category("Behavior")]
        public string CheckBoxResourceID { get; set; }

        /// <summary>
        /// Auto-post back for changes
        /// </summary>
        [DefaultValue(false), Bindable(true), Category("Behavior")]
        public bool AutoPostBack
        {
            get
            {
                // The getter reports true if any of the three pickers posts back.
                return DateTimePicker.AutoPostBack || TimePicker.AutoPostBack || DatePicker.AutoPostBack;
            }
            set
            {
                DateTimePicker.AutoPostBack = value;
                DateTimePicker.AutoPostBackControl = AutoPostBackControl.Both;
                TimePicker.AutoPostBack = value;
                DatePicker.AutoPostBack = value;
            }
        }

        /// <summary>
        /// Creates a new DateTimeSetting
        /// </summary>
        public DateTimeSetting()
        {
            // All three pickers are always created, so the properties never return null.
            // CreateControls adds only the picker for the current Mode.
            CheckBox = new CheckBox();
            CheckBox.Visible = false;
            DateTimePicker = new RadDateTimePicker();
            DatePicker = new RadDatePicker();
            TimePicker = new RadTimePicker();
            LabelForReadOnlyMode = new Label();
        }

        /// <summary>
        /// Determines if the text is checked
        /// </summary>
        [DefaultValue(""), Bindable(true), Category("Appearance")]
        public bool Checked
        {
            get { return this.CheckBox.Checked; }
            set { this.CheckBox.Checked = value; }
        }

        /// <summary>
        /// Determines whether to show the checkbox
        /// </summary>
        [DefaultValue(false), Bindable(true), Category("Appearance")]
        public bool ShowCheckbox
        {
            get { return this.CheckBox.Visible; }
            set { this.CheckBox.Visible = value; }
        }

        /// <summary>
        /// The Telerik DateTimePicker used to update setting
        /// </summary>
        public RadDateTimePicker DateTimePicker { get; private set; }

        /// <summary>
        /// The Telerik DatePicker used to update setting
        /// </summary>
        public RadDatePicker DatePicker { get; private set; }

        /// <summary>
        /// The Telerik TimePicker used to update setting
        /// </summary>
        public RadTimePicker TimePicker { get; private set; }

        /// <summary>
        /// Label used for read+only mode
        /// </summary>
        public Label LabelForReadOnlyMode { get; private set; }

        /// <summary>
        /// Date selected in the setting
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue("")]
        public DateTime? SelectedDate
        {
            get
            {
                // In read-only mode the value is parsed back from the label with the current
                // culture. Empty or unparseable text returns null.
                if (ReadOnly)
                {
                    DateTime outValue;
                    if (!DateTime.TryParse(LabelForReadOnlyMode.Text, out outValue))
                        return null;
                    return outValue;
                }
                switch (Mode)
                {
                    case Modes.Date:
                        return DatePicker.SelectedDate;
                    case Modes.Time:
                        return TimePicker.SelectedDate;
                    default:
                        return DateTimePicker.SelectedDate;
                }
            }
            set
            {
                switch (Mode)
                {
                    case Modes.Date:
                        DatePicker.SelectedDate = value;
                        break;
                    case Modes.Time:
                        TimePicker.SelectedDate = value;
                        break;
                    default:
                        DateTimePicker.SelectedDate = value;
                        break;
                }

                // The label is updated for every Mode, so the read-only view matches the value
                // that was set.
                LabelForReadOnlyMode.Text = (value.HasValue ? value.Value.ToShortDateAndTimeString() : "");
            }
        }

        /// <summary>
        /// Determines if a text iS required
        /// </summary>
        [DefaultValue(false), Bindable(true), Category("Appearance")]
        public bool RequiresValue { get; set; }

        /// <summary>
        /// Mode used to determine what is displayed
        /// </summary>
        public enum Modes
        {
            /// <summary>
            /// Used to display only date (DatePicker)
            /// </summary>
            Date,
            /// <summary>
            /// Used to display only time (TimePicker)
            /// </summary>
            Time,
            /// <summary>
            /// Used to display both (DateTimePicker)
            /// </summary>
            DateTime
        }

        /// <summary>
        /// The Mode to use for displaying date time controls
        /// </summary>
        [DefaultValue(Modes.Date), Bindable(true), Category("Behavior")]
        public Modes Mode { get; set; }

        /// <summary>
        /// Determines if a text iS required
        /// </summary>
        [DefaultValue(false), Bindable(true), Category("Behavior")]
        public bool RequiresValueIfChecked { get; set; }

        /// <summary>
        /// When implemented by a class, enables a server control to create any child controls it contains in preparation for posting back or rendering.
        /// </summary>
        protected override void CreateControls()
        {
            base.CreateControls();

            Table tbl = new Table();

            TableRow tr = new TableRow();
            tbl.Controls.Add(tr);
            
            TableCell tdSetting = new TableCell();
            TableCell tdCheckBox = new TableCell();
            tr.Controls.Add(tdSetting);
            tr.Controls.Add(tdCheckBox);

            // Mode must be set before controls are created. Changing it later changes which picker
            // SelectedDate reads, but not which picker is on the page.
            switch (Mode)
            {
                case Modes.Date:
                    // Whichever picker is used, it gets the same "_SettingText" ID suffix. Only
                    // one picker is added, so the IDs do not clash.
                    DatePicker.ID = this.ID + "_SettingText";
                    DatePicker.CssClass = "text";
                    DatePicker.Width = Unit.Pixel(110);
                    tdSetting.Controls.Add(DatePicker);
                    break;
                case Modes.Time:
                    TimePicker.ID = this.ID + "_SettingText";
                    TimePicker.CssClass = "text";
                    TimePicker.Width = Unit.Pixel(110);
                    tdSetting.Controls.Add(TimePicker);
                    break;
                case Modes.DateTime:
                    DateTimePicker.ID = this.ID + "_SettingText";
                    DateTimePicker.CssClass = "text";
                    DateTimePicker.Width = Unit.Pixel(160);
                    tdSetting.Controls.Add(DateTimePicker);
                    break;
            }
            CheckBox.Text = GlobalString(CheckBoxResourceID);
            tdCheckBox.Controls.Add(CheckBox);

            LabelForReadOnlyMode.ID = this.ID + "_ReadOnlyLabel";
            tdSetting.Controls.Add(LabelForReadOnlyMode);

            colSetting.Controls.Add(tbl);
        }

        /// <summary>
        /// Sets input focus to the picker for the current mode
        /// </summary>
        public override void Focus()
        {
            base.Focus();
            switch (Mode)
            {
                case Modes.Date:
                    DatePicker.Focus();
                    break;
                case Modes.Time:
                    TimePicker.Focus();
                    break;
                case Modes.DateTime:
                    DateTimePicker.Focus();
                    break;
            }
        }

        /// <summary>
        /// Validate, returning false if invalid
        /// </summary>
        /// <param name="validationGroup">Validation group of control firing validation</param>
        /// <param name="reason">Reason the value is invalid</param>
        /// <returns>True if valid</returns>
        public override bool Validate(string validationGroup, out string reason)
        {
            reason = string.Empty;
            // Read-only controls, controls outside the validation group and hidden controls always
            // count as valid.
            if (ReadOnly || !IsInValidationGroup(validationGroup) || !Visible)
                return true;

            // This check applies only while the checkbox is ticked. It produces the same message
            // as RequiresValue.
            if (RequiresValueIfChecked && CheckBox.Checked && !SelectedDate.HasValue)
            {
                reason = string.Format(GlobalString("@Validation_NotBlank"), GlobalString(LabelResourceID));
                return false;
            }

            if (RequiresValue && !SelectedDate.HasValue)
            {
                reason = string.Format(GlobalString("@Validation_NotBlank"), GlobalString(LabelResourceID));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Renders the control, showing the pickers or the read-only label
        /// </summary>
        protected override void Render(HtmlTextWriter output)
        {
            // Visibility is applied at render time, so a change to ReadOnly made after the
            // controls are created still takes effect.
            DatePicker.Visible = !ReadOnly;
            TimePicker.Visible = !ReadOnly;
            DateTimePicker.Visible = !ReadOnly;
            LabelForReadOnlyMode.Visible = ReadOnly;
            base.Render(output);
        }

        /// <summary>
        /// Registers any client script modules for this control with the Validation Settings file to be rendered before validation begins
        /// </summary>
        /// <param name="settings">Instance of ValidationSettings with which to register any client modules</param>
        protected override void RegisterClientModules(EvbeDex.HyperControls.ValidationSettings settings)
        {
        }
    }
}
