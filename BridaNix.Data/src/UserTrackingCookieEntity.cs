using System;
namespace BridaNix.Data
{
	/// <summary>
	/// This object represents the properties and methods of a UserTrackingCookie.
	/// </summary>
	[Serializable]
	public class UserTrackingCookieEntity : UserTrackingCookieEntityBase
    {
        /// <summary>
        /// Fills in defaults before saving. An unset first-visit date becomes the current time, and
        /// the last visit is raised to at least the first visit, so the two dates stay in order.
        /// </summary>
        public new void Save()
        {
            // safeguard: ensure the date of creation is AFTER the 'minimum date' custom, for sql server 2005
            if (DateFirstVisitUTC == DateTime.MinValue)
                DateFirstVisitUTC = Utilities.DateTimeProxy.UtcNow;

            if (DateLastVisitUTC < DateFirstVisitUTC)
                DateLastVisitUTC = DateFirstVisitUTC;

            base.Save();
        }

        /// <summary>
        /// Updates only the last-visit time, through a direct update without loading the entity, so
        /// the Save adjustments are skipped.
        /// </summary>
        public static void RecordLogin(long UserTrackingCookieID, DateTime dtUTC)
        {
            DataLayerShortcut.ExecuteNonQuery("update " + TableName + " set DateLastVisitUTC = @dt where UserTrackingCookieID = @usertrackingcookieid",
                new System.Data.SqlClient.SqlParameter("@dt", dtUTC), new System.Data.SqlClient.SqlParameter("@usertrackingcookieid", UserTrackingCookieID));
        }
    }
}
