using System;
using System.Web;
using BridaNix.Data;
using BridaNix.HelperClasses.Caching;
using BridaNix.HelperClasses.Tracking;

namespace BridaNix.HelperClasses.Security
{
    /// <summary>
    /// Class to store information about an active visitor.
    /// </summary>
    [Serializable]
    public class VisitorInfo
    {
        /// <summary>
        /// The tracking ID, generated via a cookie.
        /// </summary>
        public long TrackingGuid;

        /// <summary>
        /// The UserID of the visitor (if registered in database). 0 if anonymous.
        /// </summary>
        public int UserID;

        #region Constructor
        /// <summary>
        /// Creates a new instance of VistorInfo
        /// </summary>
        protected VisitorInfo()
        {
        }
        #endregion

        #region Static Functions
        /// <summary>
        /// Gets the VisitorInfo object from the current session.
        /// If not yet created, the object will be created.
        /// </summary>
        /// <returns>The VisitorInfo object.</returns>
        public static VisitorInfo GetInstance(HttpContext context)
        {
            VisitorInfo visitorInfo;

            HttpCookie cookie = null;
            // The session copy is reused so the cookie and database lookup happen once per
            // session.
            visitorInfo = (context.Session["visitorinfo"] as VisitorInfo) ?? new VisitorInfo();

            if (visitorInfo.TrackingGuid == 0)
            {
                //Get the cookie
                cookie = context.Request.Cookies["uidut"];
                if (cookie != null)
                {
                    // A non-numeric cookie leaves TrackingGuid at 0, which then falls through to
                    // the new-visitor path below.
                    long.TryParse(cookie.Value, out visitorInfo.TrackingGuid);
                    var track = UserTrackingCookieEntity.Get(visitorInfo.TrackingGuid);
                    if (track != null)
                    {
                        visitorInfo.UserID = track.UserID ?? 0;
                        UpdateUserTrackingEntity(context, track);
                    }
                    else
                    {
                        // The cookie reference doesn't exist anymore - create a new one
                        track = CreateAnonymousCustomer(context);
                        visitorInfo.UserID = track.UserID ?? 0;
                        visitorInfo.TrackingGuid = track.UserTrackingCookieID;
                        cookie = null;
                    }
                }
            }

            if (visitorInfo.TrackingGuid == 0)
            {
                var userAgent = UserAgentCache.GetOrInsert(HttpContext.Current.Request.UserAgent);
                // Bots get no tracking row; their ID stays 0, so every request from them repeats
                // this check. An agent the definitions can't place (null, as the other lookups
                // below allow) counts as a visitor.
                if (userAgent != null && userAgent.IsBot)
                {
                    visitorInfo.UserID = 0;
                    visitorInfo.TrackingGuid = 0L;
                }
                else
                {
                    var track = CreateAnonymousCustomer(context);
                    visitorInfo.UserID = track.UserID ?? 0;
                    visitorInfo.TrackingGuid = track.UserTrackingCookieID;
                }
            }

            context.Session["visitorinfo"] = visitorInfo;

            // Only sent when the request had no usable cookie; the value is 0 for bots.
            if (cookie == null)
            {
                cookie = new HttpCookie("uidut", visitorInfo.TrackingGuid.ToString()) { Expires = DateTime.UtcNow.AddYears(30) };
                context.Response.Cookies.Add(cookie);
            }


            return visitorInfo;
        }

        /// <summary>
        /// Updates a UserTrackingCookieEntity with extra information.
        /// </summary>
        static void UpdateUserTrackingEntity(HttpContext context, UserTrackingCookieEntity track)
        {
            try
            {
                track.DateLastVisitUTC = DateTime.UtcNow;
                if (!track.UserAgentID.HasValue && context != null && context.Request != null && context.Request.UserAgent != null)
                {
                    var useragent = context.Request.UserAgent;
                    var entity = UserAgentCache.GetOrInsert(useragent);
                    if (entity != null)
                    {
                        track.UserAgentID = entity.UserAgentID;
                    }
                }
                track.Save();
            }
            catch { }
        }

        /// <summary>
        /// Attaches the current active visitor cookie to a specific UserID in the database.
        /// </summary>
        /// <param name="userIDIn">UserID in Users table</param>
        public void AttachToUserID(int userIDIn)
        {
            // Skipped when the ID is unchanged to avoid a database write.
            if (this.UserID == userIDIn)
                return;
            try
            {
                var track = UserTrackingCookieEntity.Get(TrackingGuid);
                track.UserID = userIDIn;
                track.Save();
            }
            catch { }
            // Set even if the save failed, so the session may differ from the stored row.
            this.UserID = userIDIn;
        }

        /// <summary>
        /// Creates an anonymous UserTrackingCookie entity.
        /// </summary>
        /// <returns>The entity.</returns>
        static UserTrackingCookieEntity CreateAnonymousCustomer(HttpContext context)
        {
            var track = new UserTrackingCookieEntity();
            try
            {
                track.UserID = null;
                track.DateFirstVisitUTC = DateTime.UtcNow;
                track.DateLastVisitUTC = DateTime.UtcNow;
                if (!track.UserAgentID.HasValue && context != null && context.Request != null && context.Request.UserAgent != null)
                {
                    var useragent = context.Request.UserAgent;
                    var entity = UserAgentCache.GetOrInsert(useragent);
                    if (entity != null)
                    {
                        track.UserAgentID = entity.UserAgentID;
                    }
                }
                track.Save();
            }
            catch { }
            // Returned even if the save threw; its ID may then be unset.
            return track;
        }

        /// <summary>
        /// Registers the current active visitor as just visiting the current HttpContext.
        /// </summary>
        /// <param name="context">The active visitor's HttpContext</param>
        public static void Register(HttpContext context)
        {
            // No connection string means the database is not configured, so no tracking is done.
            if (string.IsNullOrEmpty(DataLayerGenerator_Settings.DBSTRING))
                return;

            VisitorInfo visitorInfo = GetInstance(context);

            VisitorHitQueue.Set(visitorInfo.TrackingGuid);
        }
        #endregion
    }
}
