using System;

namespace BridaNix.Data.Utilities
{
    /// <summary>
    /// <para>Mocking class for instances where we need to use a DateTime.UtcNow()</para>
    /// </summary>
    public class DateTimeProxy
    {
        /// <summary>
        /// The getter below does not read this field.
        /// </summary>
        public static bool UseUtcOverride = false;

        /// <summary>
        /// Returns the current UTC date.
        /// </summary>
        public static DateTime UtcNow
        {
            // Assigned values are discarded. The getter always returns the real system clock.
            set
            {
            }
            get
            {
                return System.DateTime.UtcNow;
            }
        }

        static DateTime UtcNowForUnitTesting = DateTime.MinValue;
    }
}
