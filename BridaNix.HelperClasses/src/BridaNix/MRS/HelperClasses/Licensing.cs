/*
 * Works out which license the application runs under and answers edition and activation questions
 * from it. The license key and activation key live in the Licensing settings category of
 * GlobalSettingEntity. ProductLicense caches a License built from the activation key, or falls
 * back to a generated beta license while beta mode is active, or to a generated free license when
 * no key is stored or the built license is expired. The edition checks derive from ProductLicense
 * and CurrentLicenseKey, while IsLicenseActivatedFunc runs an ordered series of checks and writes
 * to the activation log only when the outcome category changes. Refresh clears both caches so the
 * next reads reload from settings.
 */
using EvbeDex.Licensing;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using System;
using System.Globalization;
using System.IO;

namespace BridaNix.MRS.HelperClasses
{
    public class Licensing
    {
        /// <summary>
        /// Guards _lkey. ProductLicense reads CurrentLicenseKey while holding
        /// productLicenseLockObject, so the nesting order there is license lock, then key lock.
        /// </summary>
        private static readonly object _lkeylocker = new object();
        private static readonly object productLicenseLockObject = new object();
        /// <summary>
        /// Sentinel meaning the key has not been loaded yet. CurrentLicenseKey compares against
        /// this exact text, and Refresh puts it back.
        /// </summary>
        private static string _lkey = "NOT YET RETRIEVED";
        /// <summary>
        /// Together with BetaMode, this decides whether beta applies. While BetaMode is true and
        /// the current time is not past this value, ProductLicense returns the beta license, and
        /// HasEnterpriseFunctionality and IsFreeVersion return true.
        /// </summary>
        public static DateTime BetaExpiration = new DateTime(2009, 4, 22);
        public static bool BetaMode = false;
        private static License productLicense;
        /// <summary>
        /// Category of the last message written to the activation log. Every logging path compares
        /// against it and updates it, so a repeated outcome writes nothing.
        /// </summary>
        private static Licensing.activationstate lastLicenseActivatedState = Licensing.activationstate.notset;
        public static bool DisplayBetaModeTag;

        public static License ProductLicense
        {
            get
            {
                lock (Licensing.productLicenseLockObject)
                {
                    // Free and beta licenses are generated with an empty LicenseKey, so a cached
                    // free license fails this test and is rebuilt on every read.
                    if (Licensing.productLicense == null || Licensing.productLicense.LicenseKey.Length == 0)
                    {
                        // The beta license is returned without being stored in productLicense.
                        if (Licensing.BetaMode && Licensing.BetaExpiration >= DateTime.Now)
                            return Licensing.GenerateBetaKey();

                        if (string.IsNullOrEmpty(Licensing.CurrentLicenseKey))
                        {
                            Licensing.productLicense = Licensing.GenerateFreeKey();
                        }
                        else
                        {
                            // The stored license key only decides which branch runs; the License
                            // itself is built from the activation key.
                            Licensing.productLicense = new License(Licensing.CurrentActivationKey);
                            if (Licensing.productLicense == null || Licensing.productLicense.IsExpired)
                                Licensing.productLicense = Licensing.GenerateFreeKey();
                        }
                    }
                    else if (Licensing.productLicense.CustomerEmail == "BETA" && Licensing.BetaExpiration < DateTime.Now)
                    {
                        // Clears the cached license and re-enters the getter. C# locks are
                        // reentrant for the same thread, so the nested call takes the rebuild
                        // branch above without deadlocking.
                        Licensing.productLicense = (License)null;
                        return Licensing.ProductLicense;
                    }
                }
                return Licensing.productLicense;
            }
        }

        /// <summary>
        /// All members are static, and the private constructor stops outside code from creating
        /// instances.
        /// </summary>
        private Licensing()
        {
        }

        public static bool HasEnterpriseFunctionality
        {
            get
            {
                try
                {
                    if (Licensing.BetaMode && Licensing.BetaExpiration >= DateTime.Now)
                        return true;
                    // The free version counts as enterprise here. A licensed key whose
                    // FunctionalityKey is not ENT therefore yields false.
                    return Licensing.IsFreeVersion || Licensing.IsEnterprise;
                }
                catch
                {
                }
                return false;
            }
        }

        public static bool IsEnterprise
        {
            get
            {
                try
                {
                    // Requires ENT and a non-empty license key, so the generated beta license (ENT
                    // with an empty key) does not pass this test. Any exception gives false.
                    if (Licensing.ProductLicense != null && Licensing.ProductLicense.FunctionalityKey == "ENT" && !string.IsNullOrEmpty(Licensing.ProductLicense.LicenseKey))
                        return true;
                }
                catch
                {
                }
                return false;
            }
        }

        public static bool IsProfessional
        {
            get
            {
                try
                {
                    // The generated free license is PRO but has an empty key, so it is not
                    // reported as Professional.
                    if (Licensing.ProductLicense != null && Licensing.ProductLicense.FunctionalityKey == "PRO" && !string.IsNullOrEmpty(Licensing.ProductLicense.LicenseKey))
                        return true;
                }
                catch
                {
                }
                return false;
            }
        }

        public static bool IsFreeVersion
        {
            get
            {
                try
                {
                    // True during active beta, when no license key is stored, or when the resolved
                    // license has no key, which is the case for the generated free fallback.
                    if ((Licensing.BetaMode && Licensing.BetaExpiration >= DateTime.Now) || (string.IsNullOrEmpty(Licensing.CurrentLicenseKey) || string.IsNullOrEmpty(Licensing.ProductLicense.LicenseKey)))
                        return true;
                }
                catch
                {
                    // Any failure while resolving the license is treated as running free.
                    return true;
                }
                return false;
            }
        }

        public static bool IsLicenseActivated
        {
            get
            {
                // When the connection string is invalid, the result is false. The message is
                // logged only on the first entry into that state.
                if (!ConnectionString.IsValid(GlobalSettings.Settings.ConnectionString))
                {
                    if (Licensing.lastLicenseActivatedState != Licensing.activationstate.badconnectionstring)
                    {
                        Licensing.lastLicenseActivatedState = Licensing.activationstate.badconnectionstring;
                        Licensing.ActivationLogger("Could not load activation string from database.  Bad connection string.");
                    }
                    return false;
                }
                // Passes checkDB as true, so the database identity check in IsLicenseActivatedFunc
                // also runs.
                return Licensing.IsLicenseActivatedFunc(Licensing.CurrentLicenseKey, Licensing.ProductLicense.ActivationString, true);
            }
        }

        public static string CurrentLicenseKey
        {
            get
            {
                try
                {
                    lock (Licensing._lkeylocker)
                    {
                        // The key is loaded lazily, once, until Refresh or the setter replaces it.
                        if (Licensing._lkey == "NOT YET RETRIEVED")
                            Licensing._lkey = GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Licensing, "LicenseKey");
                    }
                }
                catch
                {
                    // The empty string is not the sentinel, so a failed load is not retried. The
                    // key stays empty, which means free, until Refresh is called or a key is set.
                    Licensing._lkey = "";
                }
                return Licensing._lkey;
            }
            set
            {
                lock (Licensing._lkeylocker)
                {
                    Licensing._lkey = value;
                    // Persists the key to the settings store and mirrors it into
                    // GlobalSettings.Settings.
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Licensing, "LicenseKey", value);
                    GlobalSettings.Settings.DB_LicenseKey = value;
                    // A non-empty key leaves the cached license unchanged; setting
                    // CurrentActivationKey or calling Refresh replaces it. Clearing the key
                    // switches to the free license at once.
                    if (!string.IsNullOrEmpty(value))
                        return;
                    Licensing.productLicense = Licensing.GenerateFreeKey();
                }
            }
        }

        public static string CurrentActivationKey
        {
            get
            {
                try
                {
                    // Read from settings on every access, with no caching.
                    return GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Licensing, "ActivationKey");
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Licensing, "ActivationKey", value);
                GlobalSettings.Settings.DB_ActivationKey = value;
                // Because this reads CurrentLicenseKey, the license key must be set before the
                // activation key. Otherwise the free license is installed instead of one built
                // from the new value.
                if (string.IsNullOrEmpty(Licensing.CurrentLicenseKey))
                    Licensing.productLicense = Licensing.GenerateFreeKey();
                else
                    Licensing.productLicense = new License(value);
            }
        }

        /// <summary>
        /// Takes each lock in turn, never both at once, and resets both caches so the next reads
        /// rebuild the license and reload the key.
        /// </summary>
        public static void Refresh()
        {
            lock (Licensing.productLicenseLockObject)
                Licensing.productLicense = (License)null;
            lock (Licensing._lkeylocker)
                Licensing._lkey = "NOT YET RETRIEVED";
        }

        public static void ActivationLogger(string operationLog)
        {
            try
            {
                // Appends to one file per local day, named year.month.day followed by
                // -Activation.log. Each entry is prefixed with HH:mm:ss and followed by a blank
                // line. Any I/O error, or a null message, is swallowed, so logging never breaks a
                // license check.
                File.AppendAllText(Path.Combine(GlobalSettings.DynamicSiteInfo.LogDirectory, string.Format("{0:yyyy.MM.dd}-Activation.log", (object)DateTime.Now)), string.Format("{0:HH}:{0:mm}:{0:ss} {1}\r\n\r\n", (object)DateTime.Now, (object)operationLog.Trim()));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Keeps only the last four characters. For example, "ABCD-1234-WXYZ" becomes "****WXYZ",
        /// and keys of four characters or fewer, or empty keys, become "****".
        /// </summary>
        private static string MaskKeyForLog(string key)
        {
            if (string.IsNullOrEmpty(key) || key.Length <= 4)
                return "****";
            return "****" + key.Substring(key.Length - 4);
        }

        /// <summary>
        /// Checks run in order and the first failing check decides the result. An empty key, or an
        /// activation string with no key, counts as activated in free mode and returns true. Every
        /// other failure returns false and logs under licensefallback.
        /// </summary>
        public static bool IsLicenseActivatedFunc(string licensekey, string activationstring, bool checkDB)
        {
            string str1 = licensekey;
            License license = new License(activationstring);
            if (string.IsNullOrEmpty(str1))
            {
                if (Licensing.lastLicenseActivatedState != Licensing.activationstate.free)
                {
                    Licensing.lastLicenseActivatedState = Licensing.activationstate.free;
                    Licensing.ActivationLogger("Running as free version.  Key is empty or equal to free key. LK=" + licensekey);
                }
                return true;
            }
            if (string.IsNullOrEmpty(license.LicenseKey))
            {
                if (Licensing.lastLicenseActivatedState != Licensing.activationstate.free)
                {
                    Licensing.lastLicenseActivatedState = Licensing.activationstate.free;
                    Licensing.ActivationLogger("Running as free version.  Key in activation string was null so it has been set to free key. LK=" + Licensing.MaskKeyForLog(licensekey));
                }
                return true;
            }
            // The key inside the activation string must match the supplied key, compared
            // case-insensitively.
            if (license.LicenseKey.ToLower(CultureInfo.InvariantCulture) != str1.ToLower(CultureInfo.InvariantCulture))
            {
                if (Licensing.lastLicenseActivatedState != Licensing.activationstate.licensefallback)
                {
                    Licensing.lastLicenseActivatedState = Licensing.activationstate.licensefallback;
                    Licensing.ActivationLogger("Running as free version.  License in activation string not equal to license key field. LK=" + Licensing.MaskKeyForLog(licensekey));
                }
                return false;
            }
            if (!license.IsActivated)
            {
                if (Licensing.lastLicenseActivatedState != Licensing.activationstate.licensefallback)
                {
                    Licensing.lastLicenseActivatedState = Licensing.activationstate.licensefallback;
                    Licensing.ActivationLogger("Running as free version.  License is expired");
                }
                return false;
            }
            if (license.IsTrialKey && license.IsExpired)
            {
                if (Licensing.lastLicenseActivatedState != Licensing.activationstate.licensefallback)
                {
                    Licensing.lastLicenseActivatedState = Licensing.activationstate.licensefallback;
                    Licensing.ActivationLogger("Running as free version.  License is trial and is expired");
                }
                return false;
            }
            // The product name is trimmed and upper-cased before comparison, so " BridaNix" is
            // accepted.
            if (license.MasterProductName.Trim().ToUpper(CultureInfo.InvariantCulture) != "BRIDANIX")
            {
                if (Licensing.lastLicenseActivatedState != Licensing.activationstate.licensefallback)
                {
                    Licensing.lastLicenseActivatedState = Licensing.activationstate.licensefallback;
                    Licensing.ActivationLogger("Running as free version.  License not for BridaNix, but for " + license.MasterProductName);
                }
                return false;
            }
            if (checkDB)
            {
                ConnectionString connectionString = ConnectionString.Parse(GlobalSettings.Settings.ConnectionString);
                // Builds an identity of the form DATASOURCE|CATALOG|PREFIX. For example, server
                // "db01", catalog "Help" and prefix " bn_ " give "DB01|HELP|BN_".
                string str2 = connectionString.DataSource.ToUpper(CultureInfo.InvariantCulture) + "|" + connectionString.InitialCatalog.ToUpper(CultureInfo.InvariantCulture) + "|" + GlobalSettings.Settings.DBPrefix.ToUpperInvariant().Trim();
                // The comparison is case-insensitive. A licensed value of NOMACHINENAMEAVAILABLE
                // skips the database match.
                if (str2.ToUpper(CultureInfo.InvariantCulture) != license["sqlserver"].ToUpper(CultureInfo.InvariantCulture) && license["sqlserver"] != "NOMACHINENAMEAVAILABLE")
                {
                    if (Licensing.lastLicenseActivatedState != Licensing.activationstate.licensefallback)
                    {
                        Licensing.lastLicenseActivatedState = Licensing.activationstate.licensefallback;
                        Licensing.ActivationLogger("Running as free version.  Licensed for different database.  Please reactivate.");
                    }
                    return false;
                }
            }
            // A MasterVersion of "*" matches any version. Otherwise it must equal
            // ProductVersion.ToString(1), the same form the generated licenses store.
            if (license.MasterVersion != "*" && license.MasterVersion != ProductNameAndVersion.ProductVersion.ToString((byte)1))
            {
                if (Licensing.lastLicenseActivatedState != Licensing.activationstate.licensefallback)
                {
                    Licensing.lastLicenseActivatedState = Licensing.activationstate.licensefallback;
                    Licensing.ActivationLogger("Running as free version.  Licensed for different version of the product.  Key needs upgraded and reactivated.");
                }
                return false;
            }
            if (Licensing.lastLicenseActivatedState != Licensing.activationstate.licensegood)
            {
                Licensing.lastLicenseActivatedState = Licensing.activationstate.licensegood;
                // A MaxUsers value of -1 is logged as "Unlimited".
                Licensing.ActivationLogger(string.Format("Running as licensed version - {0} {1} {2} - {3} Agents", (object)license.MasterProductName, (object)license.MasterVersion, (object)license.FunctionalityKey, license.MaxUsers == -1 ? (object)"Unlimited" : (object)license.MaxUsers.ToString()));
            }
            return true;
        }

        private static License GenerateBetaKey()
        {
            // An ENT trial that expires at BetaExpiration. CustomerEmail "BETA" is the marker
            // ProductLicense checks, and the empty LicenseKey keeps it out of IsEnterprise.
            return new License("")
            {
                CustomerEmail = "BETA",
                CustomerID = 41,
                ExpirationDate = Licensing.BetaExpiration,
                FunctionalityKey = "ENT",
                IsTrialKey = true,
                LicenseKey = "",
                MachineName = "",
                MasterProductName = "BridaNix",
                MasterVersion = ProductNameAndVersion.ProductVersion.ToString((byte)1),
                MaxServers = 1,
                MaxSites = 1,
                MaxUsers = -1,
                MaxUsersPerServer = -1,
                MaxUsersPerSite = -1,
                ProductID = 55,
                ProductKeyID = 797,
                ProductName = "BridaNix(tm) Professional Edition",
                ProductVersion = ProductNameAndVersion.ProductVersion.ToString((byte)2),
                ServerLicenses = 1,
                SiteLicenses = 1,
                UserLicenses = -1
            };
        }

        private static License GenerateFreeKey()
        {
            // A PRO license that never expires (DateTime.MaxValue) and allows one user. Its empty
            // LicenseKey is what IsFreeVersion detects.
            return new License("")
            {
                CustomerEmail = "freetrial@vendor.example",
                CustomerID = 41,
                ExpirationDate = DateTime.MaxValue,
                FunctionalityKey = "PRO",
                IsTrialKey = false,
                LicenseKey = "",
                MachineName = "",
                MasterProductName = "BridaNix",
                MasterVersion = ProductNameAndVersion.ProductVersion.ToString((byte)1),
                MaxServers = 1,
                MaxSites = 1,
                MaxUsers = 1,
                MaxUsersPerServer = -1,
                MaxUsersPerSite = -1,
                ProductID = 55,
                ProductKeyID = 797,
                ProductName = "BridaNix(tm) Professional Edition",
                ProductVersion = ProductNameAndVersion.ProductVersion.ToString((byte)2),
                ServerLicenses = 1,
                SiteLicenses = 1,
                UserLicenses = 1
            };
        }

        /// <summary>
        /// Categories of logged outcome. All failing checks share licensefallback, so moving from
        /// one failure cause to another is not logged again.
        /// </summary>
        private enum activationstate
        {
            notset,
            badconnectionstring,
            free,
            licensegood,
            licensefallback,
        }
    }
}
