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
        public DateTime? StartDate
        {
            get { return SelectedDate1; }
            set { SelectedDate1 = value; }
        }

        public DateTime? EndDate
        {
            get { return SelectedDate2; }
            set { SelectedDate2 = value; }
        }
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
