/*
 * Exposes a decrypted activation key as typed license properties, asks an activation service for a
 * new key, and creates and checks license key strings. Every property reads or writes one named
 * item of the ActivationKey in activationKey. Setting a property and then reading ActivationString
 * therefore yields the re-encrypted text with that change. Activate builds its request from the
 * current properties, sends it through the Activation proxy, and replaces activationKey with the
 * decoded response, or with an empty key on failure. CreateLicenseKey and VerifyLicenseKey share
 * one checksum scheme and must stay in step.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using EvbeDex.Licensing.ActivationService;

namespace EvbeDex.Licensing
{
    /// <summary>
    /// Receives the text built by LogActivationOperation.
    /// </summary>
    public delegate void ActivationLogDelegate(string activationOperationDetails);

    public class License
    {
        /// <summary>
        /// Static, so one handler serves every License instance; when it is null, logging is
        /// skipped.
        /// </summary>
        public static ActivationLogDelegate logDelegate;
        /// <summary>
        /// Activate sets this to true after a failed call and false after a successful one;
        /// activationExceptionText keeps the last failure message and is not cleared on success.
        /// </summary>
        public bool activationException = false;
        public string activationExceptionText = "";

        /// <summary>
        /// Used only by Activate, both to encode the request fields and to decode the response, and
        /// kept apart from the pairs inside ActivationKey.
        /// </summary>
        private byte[] Key = { 0x14, 0x25, 0x36, 0x47, 0x58, 0x69, 0x7A, 0x8B };
        private byte[] IV = { 0x1C, 0x2D, 0x3E, 0x4F, 0x50, 0x61, 0x72, 0x83 };

        public static void LogActivationOperation(string operationType, string operationResult, string[] keyVals)
        {
            // Each key value goes on its own line after the operation and result lines.
            string log = string.Format("License operation '{0}' occured.\r\nResult={1}\r\n{2}\r\n", operationType, operationResult, string.Join("\r\n", keyVals));

            if (logDelegate != null)
                logDelegate(log);
        }

        public ActivationKey activationKey = null;
        public License(string activationString)
        {
            try
            {
                // A string that fails to decrypt leaves an empty key, so the instance still works
                // and every property returns its default.
                this.activationKey = new ActivationKey(activationString);
            }
            catch
            {
                this.activationKey = new ActivationKey("");
            }
        }

        public string Activate(string ActivationServiceURL, string CustomerPassword)
        {
            List<string> logVals = new List<string>();
            Activation actSvr = new Activation();
            actSvr.Url = ActivationServiceURL;
            logVals.Add("URL=" + actSvr.Url);

            Utility.CryptographyHelper crypter = new Utility.CryptographyHelper();
            crypter.SetKey(Key, IV);

            ArrayList vals = new ArrayList();
            // Each "name=value" pair is encoded on its own and sent as a separate array element.
            vals.Add(crypter.EncodeToBase64("Email=" + this.CustomerEmail));
            logVals.Add("Email=" + this.CustomerEmail);
            vals.Add(crypter.EncodeToBase64("LicenseKey=" + this.LicenseKey));
            logVals.Add("LicenseKey=" + this.LicenseKey);
            vals.Add(crypter.EncodeToBase64("MachineName=" + Environment.MachineName.ToUpperInvariant()));
            logVals.Add("MachineName=" + Environment.MachineName.ToUpperInvariant());
            if (this["sqlserver"] != null)
                vals.Add(crypter.EncodeToBase64("sqlserver=" + this["sqlserver"]));
            // The password and the sqlserver value are sent but never added to logVals, so they do
            // not reach the log.
            vals.Add(crypter.EncodeToBase64("Password=" + CustomerPassword));
            vals.Add(crypter.EncodeToBase64("PID=" + this.ProductID));
            logVals.Add("PID=" + this.ProductID);
            vals.Add(crypter.EncodeToBase64("MasterProductName=" + this.MasterProductName));
            logVals.Add("MasterProductName=" + this.MasterProductName);
            vals.Add(crypter.EncodeToBase64("MasterVersion=" + this.MasterVersion));
            logVals.Add("MasterVersion=" + this.MasterVersion);

            string[] inVals = (string[])vals.ToArray(typeof(string));

            string resp = "";
            try
            {
                resp = actSvr.Activate(inVals);

                // The response is decoded with this class's helper, and the result then goes
                // through ActivationKey's own two-layer decryption in its constructor.
                activationKey = new ActivationKey(crypter.DecodeFromBase64(resp));
                // Logging happens only after the new key is built, so a response that fails to
                // decode is logged as an exception.
                LogActivationOperation("ActivationQuery", "Success", logVals.ToArray());

                activationException = false;
                return "";
            }
            catch (Exception ex)
            {
                LogActivationOperation("ActivationQuery", "Exception", logVals.ToArray());

                activationException = true;
                activationExceptionText = ex.Message;
                // On failure any previous key is discarded, so every property falls back to its
                // default.
                activationKey = new ActivationKey("");
                // Returns "" when the service call itself threw, or the raw response when it
                // arrived but could not be decoded. Success also returns "", so callers must check
                // activationException.
                return resp;
            }
        }

        public string this[string fieldName]
        {
            // Passes any field name through, for items that have no dedicated property.
            get { return this.activationKey[fieldName]; }
            set { this.activationKey[fieldName] = value; }
        }

        public string Description
        {
            get { return this.activationKey["description"]; }
            set { this.activationKey["description"] = value; }
        }

        public string MasterProductName
        {
            get { return this.activationKey["masterproductname"]; }
            set { this.activationKey["masterproductname"] = value; }
        }

        public string MasterVersion
        {
            get { return this.activationKey["masterversion"]; }
            set { this.activationKey["masterversion"] = value; }
        }

        public string FunctionalityKey
        {
            get { return this.activationKey["functionalitykey"]; }
            set { this.activationKey["functionalitykey"] = value; }
        }

        /// <summary>
        /// The name of the installed server that the License should be tied to
        /// </summary>
        public string MachineName
        {
            get { return this.activationKey["machinename"]; }
            set { this.activationKey["machinename"] = value; }
        }

        /// <summary>
        /// The License Key that was created during the license purchase.
        /// </summary>
        public string LicenseKey
        {
            // Lookup in ActivationKey ignores case, so "licenseKey" and "licensekey" address the
            // same item.
            get { return this.activationKey["licenseKey"]; }
            set { this.activationKey["licenseKey"] = value; }
        }

        public string CustomerEmail
        {
            get { return this.activationKey["customeremail"]; }
            set { this.activationKey["customeremail"] = value; }
        }

        public string ProductName
        {
            get { return this.activationKey["productName"]; }
            set { this.activationKey["productName"] = value; }
        }

        public int ProductKeyID
        {
            get
            {
                int retVal = -1;
                // TryParse sets retVal to 0 on failure, so the reassignment is what makes a
                // missing or non-numeric value read as -1; the other integer properties work the
                // same way.
                if (!int.TryParse(this.activationKey["productKeyID"], out retVal))
                    retVal = -1;
                return retVal;
            }
            set { this.activationKey["productKeyID"] = value.ToString(); }
        }

        /// <summary>
        /// Returns true if License is activated, ie expirationDate > Today
        /// </summary>
        /// <returns>True if license is activated (valid)</returns>
        public bool IsActivated
        {
            // A key without a readable expiration date counts as activated, because ExpirationDate
            // then returns DateTime.MaxValue.
            get { return !this.IsExpired; }
        }

        public bool IsExpired
        {
            get
            {
                // Compared against local time.
                return this.ExpirationDate < DateTime.Now;
            }
        }

        public bool IsTrialKey
        {
            get
            {
                // The comparison ignores case, so "True" written by the setter counts; a missing
                // item reads as "" and gives false.
                if (this.activationKey["isTrialKey"].ToLowerInvariant() == "true")
                    return true;
                return false;
            }
            set
            {
                this.activationKey["isTrialKey"] = value.ToString();
            }
        }

        public LicensePurchaseType LicensePurchaseType
        {
            get
            {
                // Any other text, including a missing item, falls through to Owned.
                switch (this.activationKey["licensePurchaseType"].ToUpper())
                {
                    case "OWNED":
                        return LicensePurchaseType.Owned;
                    case "TRIAL":
                        return LicensePurchaseType.Trial;
                    case "LEASED":
                        return LicensePurchaseType.Leased;
                }
                return LicensePurchaseType.Owned;
            }
            set
            {
                // Writes the enum member name, such as "Leased", which the getter matches after
                // uppercasing.
                this.activationKey["licensePurchaseType"] = value.ToString();
            }
        }

        public int CustomerID
        {
            get
            {
                int retVal = -1;
                if (!int.TryParse(this.activationKey["customerID"], out retVal))
                    retVal = -1;
                return retVal;
            }
            set { this.activationKey["customerID"] = value.ToString(); }
        }

        public string ValidationCode
        {
            get { return this.activationKey["validationCode"]; }
            set { this.activationKey["validationCode"] = value; }
        }

        public int ProductID
        {
            get
            {
                int retVal = -1;
                if (!int.TryParse(this.activationKey["productID"], out retVal))
                    retVal = -1;
                return retVal;
            }
            set { this.activationKey["productID"] = value.ToString(); }
        }

        public string ProductVersion
        {
            get { return this.activationKey["productVersion"]; }
            set { this.activationKey["productVersion"] = value; }
        }

        public string LicenseType
        {
            get { return this.activationKey["licenseType"]; }
            set { this.activationKey["licenseType"] = value; }
        }

        public int ServerLicenses
        {
            get
            {
                // Unlike most integer properties, a missing or unparseable value gives 1 rather
                // than -1.
                int retVal = 1;
                if (!int.TryParse(this.activationKey["serverLicenses"], out retVal))
                    retVal = 1;
                return retVal;
            }
            set { this.activationKey["serverLicenses"] = value.ToString(); }
        }

        public int SiteLicenses
        {
            get
            {
                int retVal = 1;
                if (!int.TryParse(this.activationKey["siteLicenses"], out retVal))
                    retVal = 1;
                return retVal;
            }
            set { this.activationKey["siteLicenses"] = value.ToString(); }
        }

        /// <summary>
        /// How many users this license covers
        /// </summary>
        public int UserLicenses
        {
            get
            {
                int retVal = -1;
                if (!int.TryParse(this.activationKey["userLicenses"], out retVal))
                    retVal = -1;
                return retVal;
            }
            set { this.activationKey["userLicenses"] = value.ToString(); }
        }

        public DateTime ExpirationDate
        {
            get
            {
                DateTime retVal = DateTime.MinValue;
                // Parsed with the invariant culture; a missing or unreadable value gives
                // DateTime.MaxValue, so such a license never expires.
                if (!DateTime.TryParse(this.activationKey["expirationDate"], CultureInfo.InvariantCulture, DateTimeStyles.None, out retVal))
                    retVal = DateTime.MaxValue;
                return retVal;
            }
            set { this.activationKey["expirationDate"] = value.ToString(); }
        }

        public string ActivationCode
        {
            get { return this.activationKey["activationCode"]; }
            set { this.activationKey["activationCode"] = value; }
        }

        public string UserName
        {
            get { return this.activationKey["userName"]; }
            set { this.activationKey["userName"] = value; }
        }

        public int MaxUsersPerServer
        {
            get
            {
                int retVal = -1;
                if (!int.TryParse(this.activationKey["maxUsersPerServer"], out retVal))
                    retVal = -1;
                return retVal;
            }
            set { this.activationKey["maxUsersPerServer"] = value.ToString(); }
        }

        public int MaxUsersPerSite
        {
            get
            {
                int retVal = -1;
                if (!int.TryParse(this.activationKey["maxUsersPerSite"], out retVal))
                    retVal = -1;
                return retVal;
            }
            set { this.activationKey["maxUsersPerSite"] = value.ToString(); }
        }

        public int MaxUsers
        {
            get
            {
                int retVal = -1;
                if (!int.TryParse(this.activationKey["maxUsers"], out retVal))
                    retVal = -1;
                return retVal;
            }
            set { this.activationKey["maxUsers"] = value.ToString(); }
        }

        public int MaxSites
        {
            get
            {
                int retVal = -1;
                if (!int.TryParse(this.activationKey["maxSites"], out retVal))
                    retVal = -1;
                return retVal;
            }
            set { this.activationKey["maxSites"] = value.ToString(); }
        }

        public int MaxServers
        {
            get
            {
                int retVal = -1;
                if (!int.TryParse(this.activationKey["maxServers"], out retVal))
                    retVal = -1;
                return retVal;
            }
            set { this.activationKey["maxServers"] = value.ToString(); }
        }

        public string ActivationString
        {
            get
            {
                // Rebuilt from the current items on each call, so it reflects any property set
                // since construction.
                return this.activationKey.ToEncryptedString();
            }
        }

        public bool Validate(int productID)
        {
            // A key without a parseable product ID reads as -1, which matches only a productID of
            // -1.
            return this.ProductID == productID;
        }

        /// <summary>
        /// Produces a 41-character key of six dash-separated groups of six hex digits: one check
        /// byte, the 32 hex digits of a new GUID, then a second check byte.
        /// </summary>
        public static string CreateLicenseKey()
        {
            string retVal;
            Guid guid;
            byte[] g;
            byte b1 = 0;
            byte b2 = 0;
            int bitIndex = 1;

            guid = Guid.NewGuid();
            g = guid.ToByteArray();

            foreach (byte b in g)
            {
                // b1 collects bit (i mod 8) of GUID byte i: byte 0 gives bit 0 and byte 7 gives
                // bit 7, then byte 8 starts again at bit 0.
                b1 |= (byte)(b & bitIndex);

                // b2 ends as the XOR of all 16 GUID bytes.
                b2 ^= b;

                bitIndex *= 2;
                // bitIndex reaches 256 after eight bytes, and the reset keeps it a single-byte
                // mask.
                if (bitIndex == Math.Pow(2, 8))
                    bitIndex = 1;
            }


            // Each check byte becomes two hex digits around the GUID's 32 digits, giving 36
            // characters; b1 = 0x3A and b2 = 0x07 give "3A...07".
            retVal = string.Format("{1:X2}{0:N}{2:X2}", guid, b1, b2).ToUpperInvariant();
            // Cutting 36 characters into six groups of six joined by five dashes gives the 41
            // characters VerifyLicenseKey checks for.
            retVal = string.Format("{0}-{1}-{2}-{3}-{4}-{5}",
            retVal.Substring(0, 6),
            retVal.Substring(6, 6),
            retVal.Substring(12, 6),
            retVal.Substring(18, 6),
            retVal.Substring(24, 6),
            retVal.Substring(30, 6));
            return retVal;

        }

        /// <summary>
        /// Accepts a key only when recomputing the check bytes from its GUID digits reproduces the
        /// key exactly; any parse failure yields false.
        /// </summary>
        public static bool VerifyLicenseKey(string licenseKey)
        {
            string str, retVal;
            byte care1, care2;
            byte[] b;

            Guid g;
            int bitIndex = 1;
            string sGuid;
            bool success;

            try
            {
                care1 = 0x00;
                care2 = 0x00;
                bitIndex = 1;

                // Anything not exactly 41 characters long, dashes included, is rejected before
                // parsing.
                if (licenseKey.Length != 41)
                    return false;


                licenseKey = licenseKey.ToUpperInvariant();
                // Removing the dashes leaves 36 hex digits for a correctly shaped key.
                str = licenseKey.Replace("-", "").Replace(" ", "").ToUpperInvariant();

                // Drops the leading check byte; the trailing one stays in the string, but the
                // grouping below reads only its first 32 characters.
                sGuid = str.Substring(2, str.Length - 2);
                sGuid = string.Format("{0}-{1}-{2}-{3}-{4}",
                sGuid.Substring(0, 8),
                sGuid.Substring(8, 4),
                sGuid.Substring(12, 4),
                sGuid.Substring(16, 4),
                sGuid.Substring(20, 12));

                // Throws on non-hex digits, and the catch turns that into false.
                g = new Guid(sGuid);

                retVal = str.Substring(0, 2);
                string retVal2 = str.Substring(str.Length - 2, 2);

                // These parses only confirm that the check characters are hex; their values are
                // not kept, since the final comparison covers them.
                byte.Parse(retVal, System.Globalization.NumberStyles.HexNumber);
                byte.Parse(retVal2, System.Globalization.NumberStyles.HexNumber);

                b = g.ToByteArray();


                // The same loop as in CreateLicenseKey, so the check bytes are recomputed from the
                // GUID bytes.
                foreach (byte c in b)
                {
                    care1 |= (byte)(c & bitIndex);

                    care2 ^= c;

                    bitIndex *= 2;
                    if (bitIndex == Math.Pow(2, 8))
                        bitIndex = 1;
                }

                retVal = g.ToString("N").ToUpperInvariant();
                retVal = string.Format("{1:X2}{0}{2:X2}", retVal, care1, care2);
                retVal = string.Format("{0}-{1}-{2}-{3}-{4}-{5}",
                retVal.Substring(0, 6),
                retVal.Substring(6, 6),
                retVal.Substring(12, 6),
                retVal.Substring(18, 6),
                retVal.Substring(24, 6),
                retVal.Substring(30, 6));

                // Compared against the uppercased input with its dashes, so the dashes must sit
                // exactly where CreateLicenseKey puts them.
                success = retVal == licenseKey;
            }
            catch
            {
                success = false;
            }
            return success;
        }
    }
}
