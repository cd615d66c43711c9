namespace BridaNix.HelperClasses.Email
{
    /// <summary>
    /// Defines the current state of an email message in the delivery process
    /// </summary>
    public enum MessageDeliveryStatus
    {
        /// <summary>
        /// Has not been delivered yet
        /// </summary>
        Pending = 0,
        /// <summary>
        /// Attempting to send to all recipients was successful
        /// </summary>
        Success = 1,
        /// <summary>
        /// Attempting to send to some recipients was successful and some recipients failed
        /// </summary>
        PartialSuccess = 2,
        /// <summary>
        /// Failed to send to all recipients
        /// </summary>
        Failed = 3
    }
}
