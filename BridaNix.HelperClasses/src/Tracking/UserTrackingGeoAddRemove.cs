using System;
using System.Collections.Generic;
using System.Linq;
using EvbeDex.Web;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Tracking
{
    /// <summary>
    /// Serializable so the delta can be kept in session state with the points it describes.
    /// </summary>
    [Serializable]
    public class UserTrackingGeoAddRemove
    {
        /// <summary>
        /// List of items to remove from the current list of displayed locations
        /// </summary>
        public List<UserTrackingGeographicData> ToRemove { get; set; }

        /// <summary>
        /// List of items to add to the current list of displayed locations
        /// </summary>
        public List<UserTrackingGeographicData> ToAdd { get; set; }

        /// <summary>
        /// Both lists start empty rather than null, so callers can always add to them or loop over
        /// them.
        /// </summary>
        public UserTrackingGeoAddRemove()
        {
            ToRemove = new List<UserTrackingGeographicData>();
            ToAdd = new List<UserTrackingGeographicData>();
        }
    }
}
