using System;

namespace EvbeDex.LicensingEx
{
    /// <summary>
    /// An add-on product as a licence's activation grants it.
    /// </summary>
    public class LicenseAddon
    {
        /// <summary>
        /// How the add-on is held, e.g. "TRIAL" or "SUBSCRIPTION".
        /// </summary>
        public string LicenseType { get; set; }

        /// <summary>
        /// True while the add-on may be used; false once it has expired or been withdrawn.
        /// </summary>
        public bool IsActive { get; set; }

        public bool IsTrialAvailable { get; set; }

        /// <summary>
        /// True when the add-on is not to be offered or listed at all.
        /// </summary>
        public bool IsHidden { get; set; }

        public DateTime? ExpiresUtc { get; set; }
    }
}
