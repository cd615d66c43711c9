using System;
using EvbeDex.Web;
using BridaNix.HelperClasses.Geo;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Tracking
{
    /// <summary>
    /// Serializable so the object can be kept in session state.
    /// </summary>
    [Serializable]
    public class UserTrackingGeographicData
    {
        /// <summary>
        /// Geographic data pertaining to the location of the point.
        /// </summary>
        public GeographicData GeoData { get; set; }

        /// <summary>
        /// String for displaying a location
        /// </summary>
        public string LocationString { get; set; }

        /// <summary>
        /// Users IP address
        /// </summary>
        public string IPAddress { get; set; }

        /// <summary>
        /// Users VisitorID
        /// </summary>
        public string VisitorID { get; set; }

        /// <summary>
        /// Should this location be visible on the map
        /// </summary>
        public bool IsVisible { get; set; }


        /// <summary>
        /// The defaults stop null checks on GeoData and the strings, and every new point starts
        /// visible on the map.
        /// </summary>
        public UserTrackingGeographicData()
        {
            GeoData = new GeographicData();
            IPAddress = string.Empty;
            VisitorID = string.Empty;
            IsVisible = true;
        }
    }
}
