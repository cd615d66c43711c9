/*
 * Buffers the latest hit time for each web session id and writes them out in bulk. Set overwrites
 * the earlier time for the same id, so several hits between flushes lead to one write.
 */
using System;
using System.Collections.Generic;

namespace BridaNix.HelperClasses.Tracking
{
    public class UserWebSessionHitQueue
    {
        private static readonly object locker = new object();
        private static Dictionary<int, DateTime> theItems = new Dictionary<int, DateTime>();

        public static void Set(int id)
        {
            lock (locker)
            {
                theItems[id] = DateTime.UtcNow;
            }
        }

        public static void StoreAll()
        {
            Dictionary<int, DateTime> incomingItems;
            lock (locker)
            {
                // The dictionary is swapped under the lock, and the writes happen outside it, so
                // Set is not blocked by database calls. Writes that fail are dropped.
                incomingItems = theItems;
                theItems = new Dictionary<int, DateTime>();
            }

            foreach (KeyValuePair<int, DateTime> kvp in incomingItems)
            {
                try
                {
                    BridaNix.Data.UserWebSessionEntity.SetDateLastAction(kvp.Key, kvp.Value);
                }
                catch { }
            }
        }
    }
}
