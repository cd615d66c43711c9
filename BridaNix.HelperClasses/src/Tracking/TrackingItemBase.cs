using System;
using System.Web;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using System.Collections.Generic;

namespace BridaNix.HelperClasses.Tracking
{
    /// <summary>
    /// Stores data about a single tracked item
    /// </summary>
    [Serializable]
    public class TrackingItemBase
    {
        public TrackingItemBase()
        {
            // The queue always starts non-null so AddMessage and DequeueNextMessage need no null
            // checks.
            CurrentMessages = new Queue<BroadcastMessageEntity>();
            CurrentMessage = null;
        }

        /// <summary>
        /// Queue of messages that may need to be processed
        /// </summary>
        public Queue<BroadcastMessageEntity> CurrentMessages { get; set; }

        /// <summary>
        /// Message currently being processed, if any
        /// </summary>
        public BroadcastMessageEntity CurrentMessage { get; set; }

        /// <summary>
        /// Last time this item was hit via an Asynchronous Javascript call
        /// </summary>
        public DateTime LastAsyncHitDateUTC { get; set; }

        /// <summary>
        /// The first time this class was hit
        /// </summary>
        public DateTime FirstHitDateUTC { get; set; }

        /// <summary>
        /// The first time this browser hit us
        /// </summary>
        public DateTime FirstHitDateLocal
        {
            get
            {
                DateTime local = FirstHitDateUTC;
                // MinValue marks "never hit" and is returned unconverted, so no time-zone shift
                // can move it out of range.
                if (local != DateTime.MinValue)
                    local = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(local);
                return local;
            }
        }

        /// <summary>
        /// The duration this has been being accessed
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                // With no first hit recorded (MinValue), this yields a span reaching back to year
                // 1.
                return DateTime.UtcNow.Subtract(FirstHitDateUTC);
            }
        }

        /// <summary>
        /// Adds a message to the context's list of messages
        /// </summary>
        /// <param name="item"></param>
        public void AddMessage(BroadcastMessageEntity item)
        {
            CurrentMessages.Enqueue(item);
        }

        /// <summary>
        /// Determines if there are any pending messages for this session
        /// </summary>
        /// <returns></returns>
        public BroadcastMessageEntity DequeueNextMessage()
        {
            // Only one message is out at a time: a new one is handed out only after
            // ResetMessageStatus clears the current one.
            if (CurrentMessages.Count == 0)
                return null;                // There are no messages pending, so no need to notify client

            if (CurrentMessage != null)
                return null;                // There is a message still being displayed, so we can't display another one here

            // Dequeuing removes the message for good; if the client never displays it, it is not
            // sent again.
            var message = CurrentMessages.Dequeue(); // No need to send this out to any other sessions, so dequeue it
            CurrentMessage = message;

            return message;         // There is a message pending to be sent, return it
        }

        /// <summary>
        /// Resets the message status once it has been displayed on the client side
        /// </summary>
        public void ResetMessageStatus()
        {
            CurrentMessage = null;
        }
    }
}
