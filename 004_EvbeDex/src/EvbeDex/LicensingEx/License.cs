using System;
using System.Globalization;

namespace EvbeDex.LicensingEx
{
    /// <summary>
    /// A product licence read from its activation string, as EvbeDex.Licensing.License reads
    /// it, together with the add-ons the activation grants. An add-on is described by fields of
    /// the activation key named after it, e.g. "addon.bridanixcommunicator.licenseType";
    /// without such fields the licence has no such add-on.
    /// </summary>
    public class License : EvbeDex.Licensing.License
    {
        public License(string activationString)
            : base(activationString)
        {
        }

        /// <summary>
        /// The communicator add-on, or null when the activation does not mention it.
        /// </summary>
        public LicenseAddon BridaNixCommunicatorAddon
        {
            get { return GetAddon("bridanixcommunicator"); }
        }

        private LicenseAddon GetAddon(string name)
        {
            string prefix = "addon." + name + ".";
            string licenseType = this[prefix + "licenseType"];
            if (string.IsNullOrEmpty(licenseType))
                return null;
            DateTime expires;
            return new LicenseAddon
            {
                LicenseType = licenseType,
                IsActive = IsTrue(this[prefix + "isActive"]),
                IsTrialAvailable = IsTrue(this[prefix + "isTrialAvailable"]),
                IsHidden = IsTrue(this[prefix + "isHidden"]),
                ExpiresUtc = DateTime.TryParse(this[prefix + "expiresUtc"], CultureInfo.InvariantCulture,
                    DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out expires) ? expires : (DateTime?)null,
            };
        }

        private static bool IsTrue(string value)
        {
            return string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
