using System;
using BridaNix.Data;
using System.Collections.Generic;

namespace BridaNix.HelperClasses.Tracking
{
    /// <summary>
    /// Queue for knowledge base views that needs to be delayed due to high volume
    /// </summary>
    public class KBHitQueue
    {
        /// <summary>
        /// Shared by all requests. Every access goes through a lock on this instance.
        /// </summary>
        private readonly static Queue<KbViewLogEntity> theQueue = new Queue<KbViewLogEntity>();

        /// <summary>
        /// Enqueues a queue item for storage
        /// </summary>
        /// <param name="item">Item to enqueue</param>
        public static void Add(KbViewLogEntity item)
        {
            lock (theQueue)
            {
                theQueue.Enqueue(item);
            }
        }

        /// <summary>
        /// Dequeues all items in the queue, does not care what is getting dequeued
        /// </summary>
        public static void StoreAll()
        {
            // The count is taken once, so items added during the drain wait for a later call.
            int count;
            lock (theQueue)
            {
                count = theQueue.Count;
            }

            for (int i = 0; i < count; i++)
            {
                KbViewLogEntity item;

                // The lock is taken per item, so Save runs outside it and Add is not blocked
                // during database writes.
                lock (theQueue)
                {
                    // Another caller draining at the same time may empty the queue first.
                    if (theQueue.Count <= 0)
                        break;

                    item = theQueue.Dequeue();
                }

                // A null item stops the whole drain, and the remaining items stay queued.
                if (item == null)
                    return;

                item.Save();
            }
        }
    }
}
