using System;
using System.Web.UI;
using EvbeDex.Web.Controls;
using Telerik.Web.UI;

namespace EvbeDex.Web.WebControls
{
    /// <summary>
    /// A setting row for a range of dates.
    /// </summary>
    [ToolboxData("<{0}:DateSetting runat=\"server\" />")]
    public class DateSetting : DateTimeRangeSetting
    {
    }

    /// <summary>
    /// A date and time input whose chosen value is StartDateTime.
    /// </summary>
    [ToolboxData("<{0}:DateTimePicker runat=server></{0}:DateTimePicker>")]
    public class DateTimePicker : RadDateTimePicker
    {
        public DateTime? StartDateTime
        {
            get { return SelectedDate; }
            set { SelectedDate = value; }
        }
    }
}
