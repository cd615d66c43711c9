namespace BridaNix.Business.Stats
{
    /// <summary>
    /// Defines supported query view types
    /// </summary>
    public enum QueryView
    {
        #region Entity Views
        /// <summary>
        /// Specifies that the data should be queryed by the agent's department
        /// </summary>
        ByDepartment,

        /// <summary>
        /// Specifies that the data should be queried by group
        /// </summary>
        ByGroup,

        /// <summary>
        /// Specifies that the data should be queried by agent
        /// </summary>
        ByUser,

        /// <summary>
        /// Specifies that the data should be queried by agent, with entity grouping per agent
        /// </summary>
        ByUserWithGroup,
        #endregion
        #region Time Views
        /// <summary>
        /// Specifies that the data should be queried by hour
        /// </summary>
        ByHour,

        /// <summary>
        /// Specifies that the data should be queried by the hour of the day
        /// </summary>
        ByHourOfDay,

        /// <summary>
        /// Specifies that the data should be queried by the day
        /// </summary>
        ByDay,

        /// <summary>
        /// Specifies that the data should be queried by the day of week
        /// </summary>
        ByDayOfWeek,

        /// <summary>
        /// Specifies that the data should be queried by the week
        /// </summary>
        ByWeek,

        /// <summary>
        /// Specifies that the data should be queried by the month
        /// </summary>
        ByMonth,

        /// <summary>
        /// Specifies that the data should be queried by the month of year
        /// </summary>
        ByMonthOfYear,

        /// <summary>
        /// Specifies that the data should be queried by the quarter
        /// </summary>
        ByQuarter,
        #endregion
        #region Special Views
        /// <summary>
        /// Specifies that the data should be queried by chat custom field
        /// </summary>
        ByCustomField,
        #endregion
    }
}
