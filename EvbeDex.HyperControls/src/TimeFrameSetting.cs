/*
 * A number setting paired with a unit drop-down and an optional checkbox, for entering a duration
 * such as 5 minutes. OnInit fills the drop-down with the units that TimeFrameType allows and
 * applies DefaultNumber and DefaultSelection. Value converts between a TimeSpan and the text box
 * plus the selected unit. CreateControls places the drop-down and checkbox after the base text
 * box, and validation adds an optional rule that a checked box needs a number.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace EvbeDex.HyperControls
{
    [ToolboxData("<{0}:TimeFrameSetting runat=\"server\" />")]
    public class TimeFrameSetting : NumberSetting
    {
        public TimeFrameSetting()
        {
            // The checkbox starts hidden; ShowCheckbox toggles its Visible flag.
            CheckBox = new CheckBox();
            CheckBox.Visible = false;
            DropDownList = new DropDownList();
        }

        public DropDownList DropDownList { get; private set; }
        public CheckBox CheckBox { get; private set; }
        #region TimeFrameTypes enum
        /// <summary>
        /// Each member names the span of units offered; OnInit turns SecondsThruHours, for example,
        /// into seconds, minutes and hours.
        /// </summary>
        public enum TimeFrameTypes
        {
            Seconds,
            Minutes,
            Hours,
            Days,
            SecondsThruMinutes,
            SecondsThruHours,
            SecondsThruDays,
            MinutesThruHours,
            MinutesThruDays,
            HoursThruDays
        }
        #endregion



        /// <summary>
        /// This is the timespan value returned by the text box and drop down.
        /// </summary>
        /// <example>
        /// TextBox value is 5 and DropDownList value is seconds, the returned timespan will then equal 5 seconds
        /// TextBox value is 3 and DropDownList value is hours, the returned timespan will then equal 3 hours
        /// </example>
        public TimeSpan Value
        {
            get
            {
                // Text that does not parse as an Int32, including empty text, counts as 0; an
                // unknown or empty selection returns a zero TimeSpan.
                int numberValue = 0;
                Int32.TryParse(TextBox.Text, out numberValue);
                
                switch (DropDownList.SelectedValue)
                {
                    case "seconds":
                        return new TimeSpan(0, 0, numberValue);
                    case "minutes":
                        return new TimeSpan(0, numberValue, 0);
                    case "hours":
                        // For example, text 36 with "hours" gives 1 day 12 hours.
                        return new TimeSpan(numberValue, 0, 0);
                    case "days":
                        return new TimeSpan(numberValue, 0, 0, 0);
                }

                return TimeSpan.FromTicks(0);
            }
            set
            {
                // The controls must exist before they are written. When a larger unit is not
                // offered, the value lands on the largest offered one: with only seconds and
                // minutes, 2 hours has Seconds 0 and no hours or days unit, so it shows as 120
                // "minutes".
                EnsureChildControls();

                // Picks the largest listed unit that divides the value exactly: 90 minutes has Seconds 0
                // and Minutes 30, so it shows as 90 "minutes"; 2 days shows as 2 "days".
                if (value.Seconds != 0 || (value != TimeSpan.Zero && !HasUnit("minutes") && !HasUnit("hours") && !HasUnit("days")))
                {
                    DropDownList.SelectedValue = "seconds";
                    TextBox.Text = value.TotalSeconds.ToString();
                }
                else if (value.Minutes != 0 || (value != TimeSpan.Zero && !HasUnit("hours") && !HasUnit("days")))
                {
                    DropDownList.SelectedValue = "minutes";
                    TextBox.Text = value.TotalMinutes.ToString();
                }
                else if (value.Hours != 0 || (value.Days != 0 && !HasUnit("days")))
                {
                    DropDownList.SelectedValue = "hours";
                    TextBox.Text = value.TotalHours.ToString();
                }
                else if (value.Days != 0)
                {
                    DropDownList.SelectedValue = "days";
                    TextBox.Text = value.TotalDays.ToString();
                }
                else
                {
                    // A zero TimeSpan fails every test above and resets to DefaultSelection with
                    // text 0.
                    DropDownList.SelectedValue = DefaultSelection;
                    TextBox.Text = "0";
                }
            }
        }

        /// <summary>
        /// True when the drop-down offers the given unit value, which depends on the items that
        /// OnInit added.
        /// </summary>
        private bool HasUnit(string unit)
        {
            return DropDownList.Items.FindByValue(unit) != null;
        }

        [DefaultValue("")]
        [Bindable(true)]
        [Category("Appearance")]
        public int DefaultNumber { get; set; } 
        
        
        [DefaultValue("minutes")]
        [Category("Appearance")]
        [Bindable(true)]
        public string DefaultSelection { get; set; }




        [Category("Appearance")]
        [DefaultValue(TimeFrameTypes.SecondsThruHours)]
        [Bindable(true)]
        public TimeFrameTypes TimeFrameType
        {
            get 
            {
                // Unset, this returns SecondsThruMinutes; the value is kept in ViewState under
                // "tf".
                if (ViewState["tf"] == null)
                    return TimeFrameTypes.SecondsThruMinutes;
                else
                    return (TimeFrameTypes)ViewState["tf"]; 
            }
            set { ViewState["tf"] = value; }
        }


        [DefaultValue(false)]
        [Category("Appearance")]
        [Bindable(true)]
        public bool ShowCheckbox
        {
            get { return CheckBox.Visible; }
            set { CheckBox.Visible = value; }
        }


		[Bindable(true)]
		[DefaultValue("")]
		[Category("Behavior")]
		public string CheckBoxResourceID { get; set; }

		[Bindable(true)]
		[Category("Behavior")]
		[DefaultValue("")]
		public bool RequireValueIfChecked { get; set; }


		[Category("Appearance")]
		[DefaultValue("")]
		[Bindable(true)]
		public bool Checked
		{
			get { return CheckBox.Checked; }
			set { CheckBox.Checked = value; }
		}


		protected override void CreateControls()
		{
			base.CreateControls();

			// A pass-through space separates the base text box from the drop-down; the checkbox
			// text comes from CheckBoxResourceID.
			colSetting.Controls.Add(new Literal() { Text = " ", Mode = LiteralMode.PassThrough });
			colSetting.Controls.Add(DropDownList);
			CheckBox.Text = GlobalString(CheckBoxResourceID);
			colSetting.Controls.Add(CheckBox);
		}

		protected override void OnInit(EventArgs e)
		{
			// Creates the child controls first, so the drop-down and text box are in the tree
			// before their items and defaults are set.
			EnsureChildControls();
			
			DropDownList.Items.Clear();

			// This can be very messy since we don't have the resource strings static going, so we have a lot of hard coded return values
			if (TimeFrameType == TimeFrameTypes.Seconds || TimeFrameType == TimeFrameTypes.SecondsThruMinutes || TimeFrameType == TimeFrameTypes.SecondsThruHours || TimeFrameType == TimeFrameTypes.SecondsThruDays)
					DropDownList.Items.Add(EvbeDex.Common.ResourceManager.GetGlobalResourceString("@Seconds"), "seconds");
			if (TimeFrameType == TimeFrameTypes.Minutes || TimeFrameType == TimeFrameTypes.SecondsThruMinutes || TimeFrameType == TimeFrameTypes.SecondsThruHours || TimeFrameType == TimeFrameTypes.SecondsThruDays || TimeFrameType == TimeFrameTypes.MinutesThruHours || TimeFrameType == TimeFrameTypes.MinutesThruDays)
				DropDownList.Items.Add(EvbeDex.Common.ResourceManager.GetGlobalResourceString("@Minutes"), "minutes");
			if (TimeFrameType == TimeFrameTypes.Hours || TimeFrameType == TimeFrameTypes.SecondsThruHours || TimeFrameType == TimeFrameTypes.SecondsThruDays || TimeFrameType == TimeFrameTypes.MinutesThruHours || TimeFrameType == TimeFrameTypes.MinutesThruDays || TimeFrameType == TimeFrameTypes.HoursThruDays)
				DropDownList.Items.Add(EvbeDex.Common.ResourceManager.GetGlobalResourceString("@Hours"), "hours");
			if (TimeFrameType == TimeFrameTypes.Days || TimeFrameType == TimeFrameTypes.SecondsThruDays || TimeFrameType == TimeFrameTypes.MinutesThruDays || TimeFrameType == TimeFrameTypes.HoursThruDays)
				DropDownList.Items.Add(EvbeDex.Common.ResourceManager.GetGlobalResourceString("@Days"), "days");

			// A DefaultNumber of 0 leaves the text box as it is; DefaultSelection should name a
			// unit value added above, such as "minutes".
			if (DefaultNumber != 0)
				TextBox.Text = DefaultNumber.ToString();
			if (DefaultSelection.HasValue())
				DropDownList.SelectedValue = DefaultSelection;

			base.OnInit(e);
		}


		protected override void RegisterClientModules(ValidationSettings settings)
		{
			base.RegisterClientModules(settings);

			// The checkbox client id is always passed to the client modules, while the
			// required-if-checked module is added only when RequireValueIfChecked is set.
			if (RequireValueIfChecked)
				settings.VMs.Add("vmRequiredIfChecked");
			settings.VPs["vmRequiredCheckbox"] = CheckBox.ClientID;
		}

		public override bool Validate(string validationGroup, out string reason)
		{
			reason = string.Empty;
			if (!Visible || ReadOnly || !IsInValidationGroup(validationGroup))
				return true;

			if (!base.Validate(validationGroup, out reason))
				return false;

			if (RequireValueIfChecked)
			{
				if (CheckBox.Checked && TextBox.Text.IsNullOrEmpty())
				{
					reason = string.Format(GlobalString("@Validation_RequireValueIfChecked"), GlobalString(LabelResourceID));
					return false;
				}
			}

			return true;
		}
		
	}

}
