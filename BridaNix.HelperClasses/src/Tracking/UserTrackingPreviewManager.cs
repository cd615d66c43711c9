using System;
using System.Web;
using System.Web.SessionState;

namespace BridaNix.HelperClasses.Tracking
{
    /// <summary>
    /// Keeps, for the agent's session, the who's-on visitor that the preview pane shows: the
    /// visitor recorded from the list, and the snapshot taken of it that the preview and print
    /// pages read.
    /// </summary>
    public static class UserTrackingPreviewManager
    {
        private const string RecordedKey = "UserTrackingPreviewManager_Recorded";
        private const string SnapshotKey = "UserTrackingPreviewManager_Snapshot";

        private static HttpSessionState Session
        {
            get { return HttpContext.Current.Session; }
        }

        /// <summary>
        /// The key of the visitor the preview page was opened for (its "key" query value), or null.
        /// </summary>
        public static string PageVisitorKey
        {
            get { return HttpContext.Current.Request.QueryString["key"]; }
        }

        /// <summary>
        /// The snapshot last taken in this session, or null when none was taken.
        /// </summary>
        public static UserTrackingPreviewItem Current
        {
            get { return Session[SnapshotKey] as UserTrackingPreviewItem; }
        }

        /// <summary>
        /// Records the visitor of the page's key; false when that visitor is no longer tracked.
        /// </summary>
        public static bool RecordSnapshot()
        {
            return RecordSnapshot(UserTrackingItemList.GetTrackingItem(PageVisitorKey));
        }

        /// <summary>
        /// Records the visitor that later snapshots are taken of; false when there is none.
        /// </summary>
        public static bool RecordSnapshot(UserTrackingItem visitor)
        {
            if (visitor == null)
                return false;
            Session[RecordedKey] = visitor.Key;
            return true;
        }

        /// <summary>
        /// Takes a snapshot of the recorded visitor as the list holds it now. A visitor that has
        /// left the list keeps its last snapshot.
        /// </summary>
        public static void TakeSnapshot()
        {
            string key = Session[RecordedKey] as string;
            UserTrackingItem visitor = key == null ? null : UserTrackingItemList.GetTrackingItem(key);
            if (visitor == null)
                return;

            Session[SnapshotKey] = new UserTrackingPreviewItem()
            {
                Visitor = visitor,
                LastUpdate = DateTime.UtcNow,
                LastIdle = visitor.Idle,
                LastDuration = visitor.Duration,
                StatusString = visitor.StatusString
            };
        }

        /// <summary>
        /// Forgets the recorded visitor and its snapshot.
        /// </summary>
        public static void ClearSnapshot()
        {
            Session.Remove(RecordedKey);
            Session.Remove(SnapshotKey);
        }
    }
}
