/*
 * Activates a lease license tied to this database: the key is built from the connection string's
 * server and catalog plus the table prefix, and it is sent to the activation URL with a plain-HTTP
 * retry. Any reply text from the activation call is turned into a localized error message. The
 * license and activation keys are saved in Licensing whenever the license reports no activation
 * exception. GetLicenseInformation asks the same activation URL for details about a key.
 */
using EvbeDex.Common;
using EvbeDex.Licensing;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses
{
    /// <summary>
    /// the class for application license code activation and functions.
    /// </summary>
    public class ActivationHelper
    {
        /// <summary>
        /// Attempt to Activate a lease license for this application.
        /// </summary>
        /// <param name="licenseKey">The license key.</param>
        /// <param name="errorText">Error text if activation fails.</param>
        /// <returns>True if activated successfully; otherwise, false</returns>
        public static bool ActivateLease(string licenseKey, out string errorText)
        {
            License license = new License("");
            ConnectionString cs = ConnectionString.Parse(GlobalSettings.Settings.ConnectionString);
            // Server and catalog are upper-cased and the prefix is also trimmed, so for example
            // server "sql01", catalog "crm" and prefix " bn " give "SQL01|CRM|BN".
            string uniqueKey = cs.DataSource.ToUpperInvariant() + "|" + cs.InitialCatalog.ToUpperInvariant() + "|" + GlobalSettings.Settings.DBPrefix.ToUpperInvariant().Trim();
            license.CustomerEmail = "lease"; // cookie string for lease
            license.LicenseKey = licenseKey;
            license["sqlserver"] = uniqueKey;
            license.MasterProductName = "BridaNix";
            license.MasterVersion = ProductNameAndVersion.ProductVersion.ToString(1);
            string temp = "";
            try
            {
                // Activate returns text from the activation call, and an empty string means no
                // error was reported.
                temp = license.Activate(UrlFactory.ActivationUrl, "lease");
            }
            catch
            {
                // If the HTTPS call throws, the same URL is tried over HTTP; if that also throws,
                // temp stays empty.
                try
                {
                    temp = license.Activate(UrlFactory.ActivationUrl.Replace("https://", "http://"), "lease");
                }
                catch
                {
                }
            }
            // errorText starts empty, so a successful call hands back an empty message.
            errorText = "";

            // The error branch also runs when temp is empty but Licensing still reports no
            // activation; then temp lower-cased is "" and the default message is chosen.
            if (temp.Length > 0 || !Licensing.IsLicenseActivated)
            {
                // Activation isn't successful
                switch (temp.ToLowerInvariant())
                {
                    // Both email-related replies map to the same message, as do the two
                    // invalid-key replies below.
                    case "email not sent":
                        errorText = ResourceManager.GetGlobalResourceString("Settings.frmActivation_ErrorEmailIncorrect");
                        break;
                    case "customer not found":
                        errorText = ResourceManager.GetGlobalResourceString("Settings.frmActivation_ErrorEmailIncorrect");
                        break;
                    case "bad boy":
                        errorText = ResourceManager.GetGlobalResourceString("Settings.frmActivation_ErrorPasswordIncorrect");
                        break;
                    case "no key matches":
                        errorText = ResourceManager.GetGlobalResourceString("Settings.frmActivation_ErrorInvalidLicenseKey");
                        break;
                    case "no key":
                        errorText = ResourceManager.GetGlobalResourceString("Settings.frmActivation_ErrorInvalidLicenseKey");
                        break;
                    case "no activations remaining":
                        errorText = ResourceManager.GetGlobalResourceString("Settings.frmActivation_ErrorOutOfActivations");
                        break;
                    case "key disabled":
                        errorText = ResourceManager.GetGlobalResourceString("Settings.frmActivation_ErrorLicenseDisabled");
                        break;
                    case "trial expired":
                        errorText = ResourceManager.GetGlobalResourceString("Settings.frmActivation_ErrorTrialExpired");
                        break;
                    // Any reply text not listed above, including an empty one, gets the generic
                    // activation problem message.
                    default:
                        errorText = ResourceManager.GetGlobalResourceString("Settings.frmActivation_ErrorProblemActivating");
                        break;
                }
            }

            // Save the license and activation key if it was successful
            if (!license.activationException)
            {
                // This depends only on activationException, not on temp, so keys can be stored
                // even when an error message was set.
                Licensing.CurrentLicenseKey = licenseKey;
                Licensing.CurrentActivationKey = license.ActivationString;
            }

            // True needs both an empty reply and no activation exception; IsLicenseActivated
            // affects only errorText.
            return (temp.Length == 0) && (!license.activationException);
        }

        /// <summary>
        /// Unlike ActivateLease, this uses the activation URL as is, with no HTTP retry.
        /// </summary>
        public static EvbeDex.Licensing.LicenseInfo GetLicenseInformation(string licenseKey)
        {
            EvbeDex.Licensing.LicenseInfo licInfo = new EvbeDex.Licensing.LicenseInfo();
            string activationUrl = UrlFactory.ActivationUrl;
            licInfo.GetLicenseInformation(activationUrl, licenseKey);
            return licInfo;
        }
    }
}
