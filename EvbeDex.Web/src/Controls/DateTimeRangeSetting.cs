using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using Telerik.Web.UI;
using EvbeDex.Common;
using EvbeDex.HyperControls;

namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// Displays a range of dates
	/// </summary>
	[ToolboxData("<{0}:DateTimeRangeSetting runat=\"server\" />")]
	public class DateTimeRangeSetting : BaseSetting
	{
        /// <summary>
        /// Used to define how the DateTime output will be displayed
        /// </summary>
        public enum Modes
        {
            /// <summary>
            /// Date
            /// </summary>
            Date,
            /// <summary>
            /// Time
            /// </summary>
            Time,
            /// <summary>
            /// Full date and time
            /// </summary>
            DateTime
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DateTimeRangeSetting()
        {
            // All nine controls are created up front, so these properties are never null whatever
            // Mode is. CreateControls adds only the two pickers for the current Mode to the tree.
            DateTimePicker1 = new RadDateTimePicker();
            DatePicker1 = new RadDatePicker();
            TimePicker1 = new RadTimePicker();
            DateTimePicker2 = new RadDateTimePicker();
            DatePicker2 = new RadDatePicker();
            TimePicker2 = new RadTimePicker();
            LabelForReadOnlyMode1 = new Label();
            LabelForReadOnlyMode2 = new Label();
            LabelBetween = new Label();
        }


        /// <summary>
		/// DateTime Picker prompt
		/// </summary>
        public RadDateTimePicker DateTimePicker1 { get; private set; }

        /// <summary>
		/// DateTime Picker prompt
		/// </summary>
        public RadDatePicker DatePicker1 { get; private set; }

        /// <summary>
		/// DateTime Picker prompt
		/// </summary>
        public RadTimePicker TimePicker1 { get; private set; }

        /// <summary>
		/// DateTime Picker prompt
		/// </summary>
        public RadDateTimePicker DateTimePicker2 { get; private set; }

        /// <summary>
		/// DateTime Picker prompt
		/// </summary>
        public RadDatePicker DatePicker2 { get; private set; }

        /// <summary>
		/// DateTime Picker prompt
		/// </summary>
        public RadTimePicker TimePicker2 { get; private set; }

		/// <summary>
		/// The label that appears when the control is in readonly mode
		/// </summary>
		protected Label LabelForReadOnlyMode1 { get; private set; }

		/// <summary>
		/// The label that appears when the control is in readonly mode
		/// </summary>
		protected Label LabelForReadOnlyMode2 { get; private set; }

		/// <summary>
        /// The label that appears between the two values
        /// </summary>
        protected Label LabelBetween { get; private set; }

		/// <summary>
		/// Gets or sets the database select date
		/// </summary>
		[DefaultValue("")]
		[Category("Appearance")]
		[Bindable(true)]
		public DateTime? SelectedDate1
		{
			get
			{
				// In read-only mode the value is read back by parsing the label text with the
				// current culture. It is limited to what ToShortDateAndTimeString wrote, and empty
				// or unparseable text gives null.
				if ( ReadOnly )
				{
					DateTime d;

					if ( DateTime.TryParse(LabelForReadOnlyMode1.Text, out d) == false )
						return null;

					return d;
				}
				else
				{
                    switch (Mode)
                    {
                        case Modes.Date:
                            return DatePicker1.SelectedDate;
                        case Modes.Time:
                            return TimePicker1.SelectedDate;
                        default:
                            return DateTimePicker1.SelectedDate;
                    }
				}
			}

			set
			{
                // Mode must be set before values are assigned. The setter writes only the picker
                // for the current Mode, plus the label, so that either display mode can read the
                // value back.
                switch (Mode)
                {
                    case Modes.Date:
                        DatePicker1.SelectedDate = value;
                        break;
                    case Modes.Time:
                        TimePicker1.SelectedDate = value;
                        break;
                    default:
                        DateTimePicker1.SelectedDate = value;
                        break;
                }

				// Null clears the label, and the read-only getter then returns null.
				LabelForReadOnlyMode1.Text = value == null ? "" : value.Value.ToShortDateAndTimeString();
			}
		}

		/// <summary>
		/// Gets or sets the database select date
		/// </summary>
		[DefaultValue("")]
		[Category("Appearance")]
		[Bindable(true)]
		public DateTime? SelectedDate2
		{
			get
			{
				// Same read-only rule as SelectedDate1: the label text is parsed, and empty or
				// unparseable text gives null.
				if ( ReadOnly )
				{
					DateTime d;

					if ( DateTime.TryParse(LabelForReadOnlyMode2.Text, out d) == false )
						return null;

					return d;
				}
				else
				{
                    switch (Mode)
                    {
                        case Modes.Date:
                            return DatePicker2.SelectedDate;
                        case Modes.Time:
                            return TimePicker2.SelectedDate;
                        default:
                            return DateTimePicker2.SelectedDate;
                    }
				}
			}

			set
			{
                // Same as SelectedDate1: only the picker for the current Mode is written, so Mode
                // must already be set.
                switch (Mode)
                {
                    case Modes.Date:
                        DatePicker2.SelectedDate = value;
                        break;
                    case Modes.Time:
                        TimePicker2.SelectedDate = value;
                        break;
                    default:
                        DateTimePicker2.SelectedDate = value;
                        break;
                }

				LabelForReadOnlyMode2.Text = value == null ? "" : value.Value.ToShortDateAndTimeString();
			}
        }

        /// <summary>
        /// Used to define how the DateTime output will be displayed
        /// </summary>
        [DefaultValue(Modes.Date)]
        [Category("Behavior")]
        [Bindable(true)]
        public Modes Mode { get; set; }


        /// <summary>
        /// Creates child controls
        /// </summary>
        protected override void CreateControls()
        {
            base.CreateControls();

            // The range is laid out as a one-row table: first value, separator cell, second value.
            // The literals opened here are closed in the last Literal.
            this.colSetting.Controls.Add(new Literal() { Text = "<table class='table'><tr><td>" });

            // Mode must not change after this point, because the getters, setters and Focus pick
            // their picker by the current Mode.
            switch (Mode)
            {
                case Modes.Date:
                    // Child IDs derive from this control's ID. Example: ID "Range" gives
                    // "Range_SettingText1" and "Range_ReadOnlyLabel1".
                    DatePicker1.ID = this.ID + "_SettingText1";
                    DatePicker1.CssClass = "text";
                    DatePicker1.Width = Unit.Pixel(110);

                    this.colSetting.Controls.Add(DatePicker1);
                    break;
                case Modes.Time:
                    TimePicker1.ID = this.ID + "_SettingText1";
                    TimePicker1.CssClass = "text";
                    TimePicker1.Width = Unit.Pixel(110);

                    this.colSetting.Controls.Add(TimePicker1);
                    break;
                case Modes.DateTime:
                    DateTimePicker1.ID = this.ID + "_SettingText1";
                    DateTimePicker1.CssClass = "text";
                    // The date-and-time picker is wider (160px against 110px) because it shows
                    // both parts.
                    DateTimePicker1.Width = Unit.Pixel(160);

                    this.colSetting.Controls.Add(DateTimePicker1);
                    break;
            }


            // The read-only label is always added. Render decides whether it or the picker is
            // visible.
            this.LabelForReadOnlyMode1.ID = this.ID + "_ReadOnlyLabel1";

            this.colSetting.Controls.Add(LabelForReadOnlyMode1);

            // The separator text comes from the global resource "@RangeSeparator".
            this.colSetting.Controls.Add(new Literal() { Text = "</td><td class='RangeSeparator'>" + this.GlobalString("@RangeSeparator") + "</td><td>" });

            switch (this.Mode)
            {
                case Modes.Date:
                    DatePicker2.ID = this.ID + "_SettingText2";
                    DatePicker2.CssClass = "text";
                    DatePicker2.Width = Unit.Pixel(110);
                    this.colSetting.Controls.Add(DatePicker2);
                    break;
                case Modes.Time:
                    TimePicker2.ID = this.ID + "_SettingText2";
                    TimePicker2.CssClass = "text";
                    TimePicker2.Width = Unit.Pixel(110);
                    this.colSetting.Controls.Add(TimePicker2);
                    break;
                case Modes.DateTime:
                    DateTimePicker2.ID = this.ID + "_SettingText2";
                    DateTimePicker2.CssClass = "text";
                    DateTimePicker2.Width = Unit.Pixel(160);
                    this.colSetting.Controls.Add(DateTimePicker2);
                    break;
            }



            this.LabelForReadOnlyMode2.ID = this.ID + "_ReadOnlyLabel2";

            this.colSetting.Controls.Add(LabelForReadOnlyMode2);

            this.colSetting.Controls.Add(new Literal() { Text = "</td></tr></table>" });
        }

        /// <summary>
        /// Focuses this control by setting the executing browser's active focus to it.
        /// </summary>
        public override void Focus()
        {
            base.Focus();

            // Only the first picker of the range receives focus.
            switch (Mode)
            {
                case Modes.Date:
                    DatePicker1.Focus();
                    break;
                case Modes.Time:
                    TimePicker1.Focus();
                    break;
                case Modes.DateTime:
                    DateTimePicker1.Focus();
                    break;
            }
        }

		/// <summary>
		/// Validates the control's value
		/// </summary>
		public override bool Validate(string validationGroup, out string reason)
		{
			reason = string.Empty;

			if ( ReadOnly || IsInValidationGroup(validationGroup) == false || this.Visible == false )
				return true;

			return true;
		}

		/// <summary>
		/// Renders the controls and writes necessary controls to the output buffer for read-only vs. read-write modes.
		/// </summary>
		protected override void Render(HtmlTextWriter output)
		{
            // Visibility is decided at render time, so ReadOnly can change at any point before
            // rendering. Controls set invisible are not written to the output.
            DatePicker1.Visible = !ReadOnly;
            TimePicker1.Visible = !ReadOnly;
            DateTimePicker1.Visible = !ReadOnly;
            DatePicker2.Visible = !ReadOnly;
            TimePicker2.Visible = !ReadOnly;
            DateTimePicker2.Visible = !ReadOnly;
            LabelForReadOnlyMode1.Visible = ReadOnly;
            LabelForReadOnlyMode2.Visible = ReadOnly;

			base.Render(output);
		}



		/// <summary>
		/// Registers the client side modules for this specific control.
		/// </summary>
        protected override void RegisterClientModules(EvbeDex.HyperControls.ValidationSettings settings)
        {
        }

	}//end class
}//end namespace
