/*
 * A serializable snapshot of a tracked visitor for preview display: the visitor's tracking item,
 * the time of the last refresh, the last idle and duration spans, and a status text.
 */
using System;
using BridaNix.Data.Caching;
using BridaNix.Business;
using System.Web;
using BridaNix.Data;
using BridaNix.Data.Enums;

namespace BridaNix.HelperClasses.Tracking
{
    /// <summary>
    /// Description of UserTrackingPreviewItem.
    /// </summary>
    [Serializable]
    public class UserTrackingPreviewItem
    {               
        public UserTrackingItem Visitor { get; set; }
        public DateTime LastUpdate { get; set; }
        public TimeSpan LastIdle { get; set; }
        public TimeSpan LastDuration { get; set; }
        public string StatusString { get; set; }

        /// <summary>
        /// Starts with no visitor, DateTime.MinValue as the update time so any real time compares
        /// later, zero spans and an empty status.
        /// </summary>
        public UserTrackingPreviewItem()
        {
            Visitor = null;
            LastUpdate = DateTime.MinValue;
            LastIdle = TimeSpan.Zero;
            LastDuration = TimeSpan.Zero;
            StatusString = string.Empty;
        }                
    }
}
