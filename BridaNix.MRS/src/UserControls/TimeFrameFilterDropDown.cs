/*
 * Drop-down of preset reporting periods whose option values are the integer codes of
 * DateRangeTypes. SelectedDateRangeType parses the selected value back into the enum. StartDateUTC
 * turns that value into the start of a UTC range. The end of the range is always
 * DateTime.MaxValue, so the range is open-ended.
 */
using System;
using System.Web.UI.WebControls;

namespace BridaNix.MRS.UserControls
{
    public class TimeFrameFilterDropDown : DropDownList
    {
        public DateRangeTypes SelectedDateRangeType
        {
            get
            {
                int returnValue;
                // An empty or non-numeric selection falls back to Last30Days. A number outside the
                // enum is cast as it is and reaches the default case of StartDateUTC.
                if (int.TryParse(SelectedValue, out returnValue))
                    return (DateRangeTypes)returnValue;
                else
                    return DateRangeTypes.Last30Days;
            }
            set
            {
                // The value must match one of the options added in OnInit.
                SelectedValue = ((int)value).ToString();
            }
        }

        public DateTime StartDateUTC
        {
            get
            {
                switch (SelectedDateRangeType)
                {
                    case DateRangeTypes.AllTime:
                        return DateTime.MinValue;
                    case DateRangeTypes.Last30Days:
                        // Ranges start at UTC midnight, so Last30Days covers the 30 whole days
                        // before today plus today so far.
                        return DateTime.UtcNow.Date.AddDays(-30);
                    case DateRangeTypes.Last90Days:
                        return DateTime.UtcNow.Date.AddDays(-90);
                    case DateRangeTypes.Last6Months:
                        return DateTime.UtcNow.Date.AddMonths(-6);
                    case DateRangeTypes.Last12Months:
                        return DateTime.UtcNow.Date.AddYears(-1);
                    default:
                        return DateTime.MinValue;
                }
            }
        }

        public DateTime EndDateUTC { get { return DateTime.MaxValue; } }

        protected override void OnInit(EventArgs e)
        {
            // Clearing first replaces any items declared in markup, so the list always holds
            // exactly these five options.
            Items.Clear();
            Items.Add(BridaNix.Data.Strings.UserControls.TimeFrameFilterDropDown.AllTime, (int)DateRangeTypes.AllTime);
            Items.Add(string.Format(BridaNix.Data.Strings.UserControls.TimeFrameFilterDropDown.LastXDays, 30), (int)DateRangeTypes.Last30Days);
            Items.Add(string.Format(BridaNix.Data.Strings.UserControls.TimeFrameFilterDropDown.LastXDays, 90), (int)DateRangeTypes.Last90Days);
            Items.Add(string.Format(BridaNix.Data.Strings.UserControls.TimeFrameFilterDropDown.LastXMonths, 6), (int)DateRangeTypes.Last6Months);
            Items.Add(string.Format(BridaNix.Data.Strings.UserControls.TimeFrameFilterDropDown.LastXMonths, 12), (int)DateRangeTypes.Last12Months);
            base.OnInit(e);
        }

        /// <summary>
        /// These numbers are the option values that are posted back and parsed by
        /// SelectedDateRangeType.
        /// </summary>
        public enum DateRangeTypes
        {
            AllTime = 0,
            Last30Days = 1,
            Last90Days = 2,
            Last6Months = 3,
            Last12Months = 4
        }
    }
}
