/*
 * Wraps one DatePicker as a composite control that lets a report item take a date. It exposes the
 * chosen date both as a nullable DateTime and as a short-date string. Every date property reads
 * and writes straight through to the inner picker, which is added to the child controls during
 * OnInit.
 */
using System;
using EvbeDex.Web.WebControls;
using System.Web.UI;

namespace BridaNix.MRS.Reports.Controls
{
    public class ReportItemDateControl : Control, INamingContainer
    {
        public string Text { get; set; }
        public string SelectedValue
        {
            // Uses the current culture's short date pattern. When no date is set, this returns an
            // empty string.
            get { return (!SelectedValueDate.HasValue ? "" : string.Format("{0:d}", SelectedValueDate)); }
            set
            {
                DateTime date;
                // Parses with the current culture. Text that does not parse, including an empty
                // string, clears the date instead of throwing.
                if (DateTime.TryParse(value, out date))
                    SelectedValueDate = date;
                else
                    SelectedValueDate = null;
            }
        }
        public DateTime? SelectedValueDate
        {
            get
            {
                return ReportDatePicker.Date;
            }
            set
            {
                ReportDatePicker.Date = value;
            }
        }
        public DateTime? StartDate
        {
            get { return ReportDatePicker.StartDate; }
            set { ReportDatePicker.StartDate = value; }
        }
        public DateTime? EndDate
        {
            get { return ReportDatePicker.EndDate; }
            set { ReportDatePicker.EndDate = value; }
        }

        DatePicker ReportDatePicker = new DatePicker { ShowLabels = false, Mode = DatePicker.Modes.Simple };

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Controls.Add(ReportDatePicker);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
        }

        protected override void RenderChildren(HtmlTextWriter writer)
        {
            base.RenderChildren(writer);
        }
    }
}
