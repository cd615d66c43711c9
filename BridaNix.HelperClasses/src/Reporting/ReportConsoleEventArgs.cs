/*
 * Carries the settings of one report run: filters, grouping, date range, query text, columns,
 * result table and time zone. The constructor sets strings to empty, filter IDs to zero and dates
 * to DateTime's default value. StartDateUTC and EndDateUTC derive UTC bounds from the local dates,
 * and the news queries use them as parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EvbeDex.Common.TimeZone;

namespace BridaNix.HelperClasses.Reporting
{
    public class ReportConsoleEventArgs : EventArgs
    {
        public ReportConsoleEventArgs()
        {
            Columns = new List<DataColumn>();
            Query = "";
            _groupBy = "";
            _filterBy = "";
            ImpDomainName = "";
            ImpUserEmail = "";
            FilterDepartmentID = 0;
            FilterGroupID = 0;
            FilterUserID = 0;
            StartDate = new DateTime();
            EndDate = new DateTime();
            DataTbl = new DataTable();
        }

        private string _groupBy;
        public string GroupBy
        {
            // Never returns null, even after null has been assigned; FilterBy below follows the
            // same rule.
            get { return _groupBy == null ? "" : _groupBy; }
            set { _groupBy = value; }
        }

        private string _filterBy;
        public string FilterBy
        {
            get { return _filterBy == null ? "" : _filterBy; }
            set { _filterBy = value; }
        }

        public string ImpDomainName { get; set; }

        public string ImpUserEmail { get; set; }

        public int FilterDepartmentID { get; set; }

        public int CustomFieldID { get; set; }

        public int FilterGroupID { get; set; }

        public int FilterUserID { get; set; }

        public int FilterSurveyID { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime StartDateUTC
        {
            // With a TimeZone set, the date is converted from that zone. Otherwise
            // DateTime.ToUniversalTime is used, which treats a date of Unspecified kind as
            // server-local time.
            get
            {
                if (TimeZone != null)
                {
                    return TimeZone.ConvertToUtc(StartDate);
                }
                return StartDate.ToUniversalTime();
            }
        }

        public DateTime EndDate { get; set; }

        public DateTime EndDateUTC
        {
            // Same rule as StartDateUTC, so set TimeZone before reading either property to make
            // both bounds use the same zone.
            get
            {
                if (TimeZone != null)
                {
                    return TimeZone.ConvertToUtc(EndDate);
                }
                return EndDate.ToUniversalTime();
            }
        }

        public string Query { get; set; }

        public List<DataColumn> Columns { get; set; }

        public DataTable DataTbl { get; set; }

        public EvbeDex.Common.TimeZone.TimeZoneInfo TimeZone { get; set; }
    }
}
