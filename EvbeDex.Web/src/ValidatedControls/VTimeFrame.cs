using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Common;

namespace EvbeDex.Web.ValidatedControls
{
    /// <summary>
    /// Allows for a timeframe to be set for a certain value fixing the entry form as well as
    /// getting the original value from a timespan by giving the best possible outcome without
    /// possible yielding a long string of decimal points
    /// </summary>
    [ToolboxData("<{0}:VTimeFrame runat='server' />"),
    DefaultProperty("Text")]
    public class VTimeFrame : WebControl 
    {
        /// <summary>
        /// These values are stored but the shown code never uses them to limit the dropdown, which
        /// always lists all four units.
        /// </summary>
        public enum TimeFrameTypes
        {
            Seconds,        //Frame for Seconds only
            Minutes,        //Frame for Minutes only
            Hours,          //Frame for Hours only
            Days,           //Frame for Days only
            SecondsThruMinutes,    //Frame that starts at Seconds and ends at Minutes... so forth
            SecondsThruHours,
            SecondsThruDays,
            MinutesThruHours,
            MinutesThruDays,
            HoursThruDays,
        }
        //Textbox for receiving the number for this timeframe
        protected VTextBox tb;
        protected Literal spacer;
        //The dropdownlist that holds the timeframe for this number
        protected VDropDownList ddl;

        /// <summary>
        /// Gets or sets the value for this timeframe control as a TimeSpan
        /// </summary>
        public TimeSpan Value
        {
            get
            {
                Int32 intValue = 0;
                // Text that is not an integer leaves intValue at 0, giving a zero TimeSpan.
                Int32.TryParse(tb.Text, out intValue);
                // An unknown or empty selection also gives a zero TimeSpan.
                switch(ddl.SelectedValue)
                {
                    case "seconds":
                        return new TimeSpan(0, 0, intValue);
                    case "minutes":
                        return new TimeSpan(0, intValue, 0);
                    case "hours":
                        return new TimeSpan(intValue, 0, 0);
                    case "days":
                        return new TimeSpan(intValue, 0, 0, 0);
                }
                return new TimeSpan();
            }
            set
            {
                EnsureChildControls();
                // The smallest non-zero component picks the unit, so the total is whole: 90
                // seconds has Seconds 30 and shows "90 seconds", while 2 hours shows "2 hours".
                if (value.Seconds != 0)
                {
                    ddl.SelectedValue = "seconds";
                    // Total values come from double.ToString and use the current culture; a
                    // fraction smaller than a second can still give decimals that the getter's int
                    // parse rejects.
                    tb.Text = value.TotalSeconds.ToString();
                }
                else if (value.Minutes != 0)
                {
                    ddl.SelectedValue = "minutes";
                    tb.Text = value.TotalMinutes.ToString();
                }
                else if (value.Hours != 0)
                {
                    ddl.SelectedValue = "hours";
                    tb.Text = value.TotalHours.ToString();
                }
                else if (value.Days != 0)
                {
                    ddl.SelectedValue = "days";
                    tb.Text = value.TotalDays.ToString();
                }
                else
                {
                    // If DefaultSelection is not one of the four item values, setting
                    // SelectedValue throws.
                    ddl.SelectedValue = DefaultSelection;
                    tb.Text = "0";
                }
            }

        }

        /// <summary>
        /// Gets or sets the default value that will be placed in the number textbox
        /// when it's time frame is changed and has no value of it's own
        /// </summary>
        [DefaultValue(""), 
         Category("Appearance"), 
         Bindable(true)]
        public Int32 DefaultNumber { get; set; }

        /// <summary>
        /// Gets or sets the default text that will be placed in the textbox
        /// and dropdown menus when they are reset
        /// </summary>
        [DefaultValue("minutes"), 
         Category("Appearance"), 
         Bindable(true)]
        public String DefaultSelection { get; set; }

        /// <summary>
        /// Gets or sets the Text value of the control as a TimeFrameType
        /// </summary>
        [DefaultValue(""),
         Category("Appearance"),
         Bindable(true)]
        public TimeFrameTypes TimeFrameType
        {
            get
            {
                // ViewState is stored under the key "Text", so nothing else may use that key.
                if(ViewState["Text"] == null)
                    return TimeFrameTypes.SecondsThruMinutes;
                return (TimeFrameTypes)ViewState["Text"];
            }
            set
            {
                ViewState["Text"] = value;
            }
        }

        /// <summary>
        /// Creates the child controls
        /// </summary>
        protected override void CreateChildControls()
        {
            // The textbox accepts numbers only; the literal keeps a space between it and the unit
            // list.
            tb = new VTextBox();
            tb.Mode = VTextBox.Modes.Number;
            Controls.Add(tb);
            spacer = new Literal();
            spacer.Text = " ";
            spacer.Mode = LiteralMode.PassThrough;
            Controls.Add(spacer);
            ddl = new VDropDownList();
            Controls.Add(ddl);
            base.CreateChildControls();
        }

        /// <summary>
        /// Initializes the control and its children
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> object that contains the event data.</param>
        protected override void OnInit(EventArgs e)
        {
            //Ensure the childcontrols are created
            EnsureChildControls();

            //Clear the items and build them
            ddl.Items.Clear();
            // The values "seconds", "minutes", "hours" and "days" must match the cases in Value.
            ddl.Items.Add(ResourceManager.GetGlobalResourceString("@Seconds"), "seconds");
            ddl.Items.Add(ResourceManager.GetGlobalResourceString("@Minutes"), "minutes");
            ddl.Items.Add(ResourceManager.GetGlobalResourceString("@Hours"), "hours");
            ddl.Items.Add(ResourceManager.GetGlobalResourceString("@Days"), "days");

            //default the values
            if (DefaultNumber != 0)
                tb.Text = DefaultNumber.ToString();

            //Select the dropdown's default value
            if (DefaultSelection.HasValue())
                ddl.SelectedValue = DefaultSelection;

            // Defaults are applied in Init, so posted data loaded later replaces them.
            base.OnInit(e);
        }
    }
}
