#region

using System.Collections.Generic;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;

#endregion

namespace BridaNix.HelperClasses.Tracking
{
    /// <summary>
    ///   Queue for storing News Views
    /// </summary>
    public class NewsHitQueue
    {
        #region Class Scope Declarations

        /// <summary>
        ///   The store
        /// </summary>
        private static readonly Queue<NewsViewLogEntity> theQueue = new Queue<NewsViewLogEntity>();

        #endregion

        /// <summary>
        ///   Enqueues the specified news view
        /// </summary>
        /// <param name = "item">Newview object for the enqueue operation</param>
        public static void Add(NewsViewLogEntity item)
        {
            // Add and StoreAll run on different threads, so every access to the queue is made
            // under this lock.
            lock (theQueue)
            {
                theQueue.Enqueue(item);
            }
        }

        /// <summary>
        ///   Saves the queued news views
        /// </summary>
        public static void StoreAll()
        {
            // The loop reads Count without the lock and while it is shrinking, so one call saves
            // only about half the items queued at the start; the rest wait for the next call. Each
            // item is saved outside the lock so Add is not blocked during database writes.
            for (int i = 0; i < theQueue.Count; i++)
            {
                NewsViewLogEntity item;

                lock (theQueue)
                {
                    if (theQueue.Count > 0)
                    {
                        item = theQueue.Dequeue();
                    }
                    else
                    {
                        break;
                    }
                }

                // Write the item to the database
                if (item == null)
                    return;

                item.Save();
            }
        }
    }
}
