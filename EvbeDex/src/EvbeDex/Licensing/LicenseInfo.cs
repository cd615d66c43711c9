/*
 * Fetches a license's details from the activation service and stores them in public fields.
 * GetLicenseInformation splits each returned "name=value" line and hands it to SetField, which
 * parses the value into the matching field. Fields that are never set keep their initial values. A
 * failed service call, or an "ERROR" line from the service, sets error and errorMessage instead of
 * throwing.
 */
using System;
using System.Globalization;
using EvbeDex.Licensing.ActivationService;

namespace EvbeDex.Licensing
{
    public class LicenseInfo
    {
        /// <summary>
        /// Errors are recorded here rather than thrown, so callers should check error after
        /// GetLicenseInformation.
        /// </summary>
        public string errorMessage = "";
        public bool error = false;
        public string licenseKey = "";
        public string masterProductName = "";
        public int productMajorVersion = 0;
        public LicensePurchaseType purchaseType = LicensePurchaseType.Owned;
        public int activationCount = 0;
        public int activationLimit = 0;
        /// <summary>
        /// Stays at DateTime.MaxValue unless the service returns a parseable EXPIRATION line.
        /// </summary>
        public DateTime expirationDate = DateTime.MaxValue;
        public bool exists = false;

        public void GetLicenseInformation(string activationServiceUrl, string licenseKey)
        {
            string[] lines = new string[] { };

            try
            {
                Activation svr = new Activation();
                svr.Url = activationServiceUrl;

                lines = svr.GetLicenseInformation(licenseKey);

                int eqpos;
                string fld, val;
                foreach (string s in lines)
                {
                    // Splitting at the first "=" lets values contain further "=" characters; lines
                    // without one are ignored.
                    eqpos = s.IndexOf('=');
                    if (eqpos != -1)
                    {
                        fld = s.Substring(0, eqpos);
                        val = s.Substring(eqpos + 1);
                        SetField(fld, val);
                    }
                }
            }
            catch (Exception ex)
            {
                // SetField catches its own errors, so this catch handles failures in creating or
                // calling the service, and every other field keeps its current value.
                error = true;
                errorMessage = ex.Message;
            }
        }

        private void SetField(string fieldName, string fieldValue)
        {
            try
            {
                // Names are matched after trimming and uppercasing, so "activationCount" and "
                // ACTIVATIONCOUNT" are the same; unknown names are ignored.
                switch (fieldName.Trim().ToUpper())
                {
                    case "LICENSEKEY":
                        licenseKey = fieldValue.Trim();
                        break;
                    case "MASTERPRODUCTNAME":
                        masterProductName = fieldValue.Trim();
                        break;
                    case "PRODUCTMAJORVERSION":
                        productMajorVersion = int.Parse(fieldValue.Trim());
                        break;
                    case "LICENSEPURCHASETYPE":
                        SetPurchaseType(fieldValue);
                        break;
                    case "ACTIVATIONCOUNT":
                        activationCount = int.Parse(fieldValue.Trim());
                        break;
                    case "ACTIVATIONLIMIT":
                        activationLimit = int.Parse(fieldValue.Trim());
                        break;
                    case "EXPIRATION":
                        expirationDate = DateTime.Parse(fieldValue.Trim(), CultureInfo.InvariantCulture);
                        break;
                    case "EXISTS":
                        exists = bool.Parse(fieldValue.Trim());
                        break;
                    case "ERROR":
                        error = true;
                        // The service's error text is kept untrimmed, unlike the other values.
                        errorMessage = fieldValue;
                        break;
                }
            }
            catch { }
        }

        private void SetPurchaseType(string typeName)
        {
            // An unrecognized type name leaves purchaseType unchanged.
            switch (typeName.Trim().ToUpper())
            {
                case "OWNED":
                    purchaseType = LicensePurchaseType.Owned;
                    break;
                case "LEASED":
                    purchaseType = LicensePurchaseType.Leased;
                    break;
                case "TRIAL":
                    purchaseType = LicensePurchaseType.Trial;
                    break;
            }
        }
    }
}
