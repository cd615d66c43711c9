/*
 * Keeps the current user's list of map locations in session state, with static helpers to read,
 * replace, remove from and search it. Access goes through a lock on the static SessionKey string,
 * so one lock is shared by every session in the process. The lock is reentrant, which lets
 * LatLongRemove call the locking getter while holding it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using EvbeDex.Web;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Tracking
{
    [Serializable]
    public class UserTrackingItemMap
    {
        private static string SessionKey = @"{85C78E29-08CF-4373-B3FF-FA64650A3D6D}}";

        /// <summary>
        /// List of geographic locations and their corresponding map text
        /// </summary>
        public static List<UserTrackingGeographicData> LatLongList
        {
            get
            {
                lock (SessionKey)
                {
                    List<UserTrackingGeographicData> result = new List<UserTrackingGeographicData>();
                    // With no request or no session, an empty list is returned and not stored, so
                    // any changes made to it are lost.
                    if (HttpContext.Current == null || HttpContext.Current.Session == null)
                        return result;

                    // Otherwise the stored list itself is returned, or a new empty one is stored
                    // first. Callers that change the returned list therefore change the session's
                    // list directly.
                    object o = HttpContext.Current.Session["LatLongDataList"];
                    if (o != null)
                        result = (List<UserTrackingGeographicData>)o;
                    else
                        HttpContext.Current.Session["LatLongDataList"] = result;

                    return result;
                }
            }
            set
            {
                lock (SessionKey)
                {
                    HttpContext.Current.Session["LatLongDataList"] = value;
                }
            }
        }

        /// <summary>
        /// Remove LatLong points from the map list
        /// </summary>
        /// <param name="indices"></param>
        public static void LatLongRemove(List<int> indices)
        {
            lock (SessionKey)
            {
                // Indices are applied in the given order to the list as it stands after each
                // removal. With [A, B, C] and indices [0, 1], A goes first and then C, not B.
                // Indices past the end are skipped.
                foreach (int index in indices)
                {
                    if (LatLongList.Count > index)
                        LatLongList.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Check whether an LatLong point exists in the map list
        /// </summary>
        /// <param name="latitude"></param>
        /// <param name="longitude"></param>
        /// <returns></returns>
        public static bool LatLongExistsInList(double latitude, double longitude)
        {
            bool result = false;
            // Coordinates must be exactly equal as doubles, and the first entry matching both ends
            // the search. This read does not take the lock.
            foreach (UserTrackingGeographicData data in LatLongList)
            {
                if ((data.GeoData.Latitude).Equals(latitude))
                {
                    if ((data.GeoData.Longitude).Equals((longitude)))
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }
    }
}
