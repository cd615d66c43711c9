/*
 * Holds one page's tracked visit statistics: address, title, first and last visit in UTC, last
 * idle time, total viewing time and hit count.
 */
using System;
using System.Xml.Serialization;
using EvbeDex.Common;

namespace BridaNix.HelperClasses.Tracking
{
    [Serializable()]
    public class PageSummary
    {
        public string URL { get; set; }
        public string PageTitle { get; set; }
        public DateTime FirstVisitedAtUTC { get; set; }
        public DateTime LastVisitedAtUTC { get; set; }
        public TimeSpan LastIdleTime { get; set; }
        public TimeSpan TotalViewTime { get; set; }
        public int Hits { get; set; }

        /// <summary>
        /// Every value starts empty, at DateTime.MinValue or at zero, but PageTitle is left null.
        /// </summary>
        public PageSummary()
        {
            URL = string.Empty;
            FirstVisitedAtUTC = DateTime.MinValue;
            LastVisitedAtUTC = DateTime.MinValue;
            LastIdleTime = TimeSpan.Zero;
            TotalViewTime = TimeSpan.Zero;
            Hits = 0;
        }
    }
}
