using BridaNix.Data;

namespace BridaNix.HelperClasses.Tracking
{
    /// <summary>
    /// Defines parameters for a user tracking object
    /// </summary>
    [System.Serializable]
    public class UserTrackingParameters
    {
        /// <summary>
        /// Gets or sets the message associated with this tracking action - only used when verifying existing trackings
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the group ID associated with this tracking action
        /// </summary>
        public int? GroupID { get; set; }

        /// <summary>
        /// Gets or sets the department ID associated with this tracking action
        /// </summary>
        public int? DepartmentID { get; set; }

        /// <summary>
        /// Gets or sets the sending user information associated with this tracking action
        /// </summary>
        public UserEntity SendingUser { get; set; }

        /// <summary>
        /// Gets or sets the tracking ID
        /// </summary>
        public string TrackingID { get; set; }

        /// <summary>
        /// Gets or sets the survey URL
        /// </summary>
        public string SurveyUrl { get; set; }
    }
}
