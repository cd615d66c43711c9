/*
 * Buffers the latest hit time for each visitor id and records them in bulk. Set overwrites the
 * earlier time for the same id, so several hits between flushes lead to one RecordLogin call.
 */
using System;
using System.Collections.Generic;

namespace BridaNix.HelperClasses.Tracking
{
    public class VisitorHitQueue
    {
        private static readonly object locker = new object();
        private static Dictionary<long, DateTime> theItems = new Dictionary<long, DateTime>();

        public static void Set(long id)
        {
            lock (locker)
            {
                theItems[id] = DateTime.UtcNow;
            }
        }

        public static void StoreAll()
        {
            Dictionary<long, DateTime> incomingItems;
            lock (locker)
            {
                // The dictionary is swapped under the lock, and the records are written outside
                // it, so Set is not blocked. Records that fail are dropped.
                incomingItems = theItems;
                theItems = new Dictionary<long, DateTime>();
            }

            foreach (KeyValuePair<long, DateTime> kvp in incomingItems)
            {
                try
                {
                    BridaNix.Data.UserTrackingCookieEntity.RecordLogin(kvp.Key, kvp.Value);
                }
                catch { }
            }
        }
    }
}
