// STAND-IN for the client of the maker's licence activation server, which cannot be had here.
// It never reaches any server and refuses every request, so no key is ever activated through it:
// License.Activate and LicenseInfo.GetLicenseInformation take their own error paths.
using System;

namespace EvbeDex.Licensing.ActivationService
{
    public class Activation
    {
        public string Url { get; set; }

        public string Activate(string[] values)
        {
            throw new InvalidOperationException("The licence activation server refused the request.");
        }

        public string[] GetLicenseInformation(string licenseKey)
        {
            throw new InvalidOperationException("The licence activation server refused the request.");
        }
    }
}
