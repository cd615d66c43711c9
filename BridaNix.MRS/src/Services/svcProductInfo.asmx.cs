/*
 * Exposes SOAP web methods for automated setup: reading the license key and product version,
 * changing the admin credentials, pointing the application at a SQL Server database, activating a
 * license and running an admin function. Each web method first compares the caller's key with the
 * key from web configuration. Each one answers with a result struct holding Result, Message and
 * ResultCode; a rejected key gives -20, and most methods turn an exception into -2. The methods
 * share state through Global.Settings, which they load, change and save to the settings file, and
 * through static Constants and Licensing values. ActivateLicenseKey stores the key in the settings
 * before Activate reads it back from there. SetDatabaseConnectionSQLServer builds its connection
 * through GenerateConnectionStringSql and can block until a database upgrade thread ends.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.Services;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Threads;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Web.Controls;

namespace BridaNix.MRS.Services
{
    /// <summary>
    /// Clients call the methods below as SOAP operations under this XML namespace, and the binding
    /// declares conformance to WS-I Basic Profile 1.1.
    /// </summary>
    [WebService(Namespace = "http://www.evbedex.com/Products/BridaNix/Services/svcProductInfo")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class svcProductInfo : System.Web.Services.WebService
    {

        #region Methods

        #region UserConfig

        /// <summary>
        /// Returns the license key
        /// </summary>
        [WebMethod(Description = "Returns the license key")]
        public LicenseInfoResult GetLicenseInfo(string webServiceAutomationKey)
        {

            // The result starts as success (code 0, empty message). Each failure branch below
            // overwrites all three fields.
            LicenseInfoResult result = new LicenseInfoResult()
                                           {
                                               Message = "",
                                               ResultCode = 0,
                                               Result = true
                                           };

            //Find WebConfig key used to verify authentication of service
            var WebConfig_WebServiceAutomationKey = GlobalSettings.WebConfigOption_WebServiceAutomationKey;

            // An empty configured key rejects every call, even one whose supplied key is also
            // empty, so the service refuses all requests until a key is configured. For example,
            // configured "" and supplied "" gives -20. The match is an ordinal, case-sensitive
            // string comparison.
            if (string.IsNullOrEmpty(WebConfig_WebServiceAutomationKey) || webServiceAutomationKey != WebConfig_WebServiceAutomationKey)
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
            }
            else
            {
                try
                {
                    // Any exception while reading the stored key leaves LicenseKey null and
                    // reports -2.
                    result.LicenseKey = Global.Settings.DB_LicenseKey;
                }
                catch (Exception)
                {
                    result.ResultCode = -2;
                    result.Message = "Failed to get license info";
                    result.Result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the product name and version
        /// </summary>
        [WebMethod(Description = "Returns the product name and version")]
        public ProductInfoResult GetProductInfo(string webServiceAutomationKey)
        {

            // Starts as success; ProductName and ProductVersion stay null unless the lookup below
            // succeeds.
            ProductInfoResult result = new ProductInfoResult()
                                           {
                                               Message = "",
                                               ResultCode = 0,
                                               Result = true
                                           };

            //Find WebConfig key used to verify authentication of service
            var WebConfig_WebServiceAutomationKey = GlobalSettings.WebConfigOption_WebServiceAutomationKey;

            // Same key gate as the other methods: a missing configured key or a mismatch gives -20
            // and skips the lookup.
            if (string.IsNullOrEmpty(WebConfig_WebServiceAutomationKey) || webServiceAutomationKey != WebConfig_WebServiceAutomationKey)
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
            }
            else
            {
                try
                {
                    result.ProductName = EvbeDex.Common.ResourceManager.GetGlobalResourceString(ProductNameAndVersion.ProductNameResourceID);
                    result.ProductVersion = ProductNameAndVersion.ProductVersion.ToString(3);
                }
                catch (Exception)
                {
                    result.ResultCode = -2;
                    result.Message = "Failed to get product info";
                    result.Result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Sets the admin credentials
        /// </summary>
        [WebMethod(Description = "Sets the admin credentials")]
        public GenericResult SetAdminCredentials(string webServiceAutomationKey, string newAdminUsername, string newAdminPW)
        {

            GenericResult result = new GenericResult()
                                           {
                                               Message = "",
                                               ResultCode = 0,
                                               Result = true
                                           };

            // This check comes before the key check, so an empty name or password returns -3
            // whatever key is passed.
            if(string.IsNullOrEmpty(newAdminUsername) || string.IsNullOrEmpty(newAdminPW))
            {
                result.ResultCode = -3;
                result.Message = "newAdminUsername and newAdminPW fields required";
                result.Result = false;
                return result;
            }

            //Find WebConfig key used to verify authentication of service
            var WebConfig_WebServiceAutomationKey = GlobalSettings.WebConfigOption_WebServiceAutomationKey;

            if (string.IsNullOrEmpty(WebConfig_WebServiceAutomationKey) || webServiceAutomationKey != WebConfig_WebServiceAutomationKey)
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
            }
            else
            {
                try
                {
                    // The previous name and password are kept only to build the cache key that is
                    // removed after the save.
                    string prevUsername = Global.Settings.AdminUserName;
                    string prevPW = Global.Settings.AdminPassword;
                    Global.Settings.AdminUserName = newAdminUsername;
                    Global.Settings.AdminPassword = newAdminPW;
                    
                    // The new credentials are written to the settings file before the cache entry
                    // is dropped and before the user row is updated.
                    Global.Settings.Save(GlobalSettings.SettingsLocation.File);
                    // Drops the cache entry for the old username and password (keyed as
                    // UserVerification keys it), so they stop being honoured from cache.
                    HttpRuntime.Cache.Remove("{7558AF61-C453-4efc-B1AF-1890E06E7EAF}" + (prevUsername ?? string.Empty).Length + ":" + prevUsername + prevPW);

                    try
                    {
                        //Update the primary admin to use the new settings.  Do this in case the settings get changed in the webconfig so that the database is updated accordingly.
                        var primaryAdmin = UserEntity.Get(UserEntity.User_PrimaryAdmin);
                        // When no primary admin row is found, only the settings change and the
                        // call still returns success.
                        if (primaryAdmin != null)
                        {
                            primaryAdmin.UserName = newAdminUsername;
                            primaryAdmin.Password = newAdminPW;
                            primaryAdmin.Save();
                        }
                    }
                    catch
                    {
                        //user doesn't exist in table or something else went wrong, either way our admin username and password have already been changed in the settings
                    }
                }
                catch (Exception)
                {
                    result.ResultCode = -2;
                    result.Message = "Failed to set admin credentials";
                    result.Result = false;
                }
            }

            return result;
        }


        /// <summary>
        /// Checks if the database is upgrading
        /// </summary>
        [WebMethod(Description = "Sets the admin credentials")]
        public GenericResult IsDBUpgrading(string webServiceAutomationKey)
        {

            GenericResult result = new GenericResult()
                                       {
                                           Message = "",
                                           ResultCode = 0,
                                           Result = true
                                       };


            //Find WebConfig key used to verify authentication of service
            var WebConfig_WebServiceAutomationKey = GlobalSettings.WebConfigOption_WebServiceAutomationKey;

            if (string.IsNullOrEmpty(WebConfig_WebServiceAutomationKey) || webServiceAutomationKey != WebConfig_WebServiceAutomationKey)
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
            }
            else
            {
                // Result stays true here; the flag is carried in ResultCode, 1 while
                // Global.IsUpgrading is set and 0 otherwise.
                result.ResultCode = Global.IsUpgrading ? 1 : 0;
            }

            return result;
        }


        /// <summary>
        /// Sets the SQL Server database connection
        /// </summary>
        [WebMethod(Description = "Sets the admin credentials")]
        public GenericResult SetDatabaseConnectionSQLServer(string webServiceAutomationKey, string serverName, string catalogName, string dbPrefix, bool useIntegratedAuthentication, string dbUsername, string dbPassword, bool InitDB)
        {

            GenericResult result = new GenericResult()
                                       {
                                           Message = "",
                                           ResultCode = 0,
                                           Result = true
                                       };

            //Find WebConfig key used to verify authentication of service
            var WebConfig_WebServiceAutomationKey = GlobalSettings.WebConfigOption_WebServiceAutomationKey;

            if (string.IsNullOrEmpty(WebConfig_WebServiceAutomationKey) || webServiceAutomationKey != WebConfig_WebServiceAutomationKey)
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
            }
            else
            {
                try
                {
                    // Loading from the file first means the later Save writes the file's current
                    // values plus the changes made below, not whatever was held in memory.
                    Global.Settings.Load(GlobalSettings.SettingsLocation.File);

                    // A null serverName throws inside the helper, and the catch below reports it
                    // as -2.
                    var connString = GenerateConnectionStringSql(serverName, catalogName, useIntegratedAuthentication, dbUsername, dbPassword);

                    DataLayerGenerator_Settings.type = connString.DatabaseType;
                    // The helper sets IntegratedSecurity to "SSPI" for Windows authentication and
                    // to "" otherwise, so an empty value means SQL authentication.
                    DataLayerGenerator_Settings.useWindowsAuthentication = string.IsNullOrEmpty(connString.IntegratedSecurity) ? false : true;
                    // The static connection string and prefix are updated before the settings are
                    // saved, so the running process uses the new database immediately.
                    Constants.SqlConString = connString.ToString();

                    Global.Settings.DatabaseType = "SQLSERVER";
                    Global.Settings.UseWindowsAuthentication = DataLayerGenerator_Settings.useWindowsAuthentication;
                    Global.Settings.ConnectionString = connString.ToString();

                    // An empty or null prefix falls back to "st_".
                    if (string.IsNullOrEmpty(dbPrefix))
                        dbPrefix = "st_";


                   Global.Settings.DBPrefix = dbPrefix;
                   Constants.DBPrefix = Global.Settings.DBPrefix;


                    Global.Settings.Save(GlobalSettings.SettingsLocation.File, true);

                    //Reload all settings to ensure everything is in order
                    try
                    {
                        // A failed reload is ignored, so the call can still succeed with only the
                        // settings file's values applied.
                        Global.Settings.Load(GlobalSettings.SettingsLocation.File);
                    }
                    catch (Exception) { }

                    // IsUpgrading is set before the thread starts, so IsDBUpgrading reports 1
                    // during the upgrade. Global.StartThreads is attached to run once the upgrade
                    // completes.
                    if (InitDB)
                    {
                        Global.IsUpgrading = true;
                        DatabaseUpgradeThread.Current.OnUpgradeComplete += Global.StartThreads;

                        DatabaseUpgradeThread.Current.Start();
                        // The first Running check happens 500 ms after Start. The request then
                        // blocks, polling every 100 ms, and answers only after the upgrade thread
                        // has stopped.
                        System.Threading.Thread.Sleep(500);

                        while (DatabaseUpgradeThread.Current.Running)
                        {
                            System.Threading.Thread.Sleep(100);
                        }
                    }

                }
                catch (Exception)
                {
                    result.ResultCode = -2;
                    result.Message = "Failed to set admin credentials";
                    result.Result = false;
                }
            }

            return result;
        }


        /// <summary>
        /// Builds a SQL Server connection with Unicode on, "SSPI" integrated security when
        /// requested, and the given user name and password.
        /// </summary>
        private ConnectionString GenerateConnectionStringSql(string serverName, string catalogName, bool useIntegratedAuthentication, string dbUsername, string dbPassword)
        {
            ConnectionString connString = new ConnectionString()
                                              {
                                                  DatabaseType =
                                                      DataLayerGenerator_DatabaseType
                                                          .SqlServer,
                                                  IntegratedSecurity =
                                                      useIntegratedAuthentication
                                                          ? "SSPI"
                                                          : "",
                                                  DataSource = serverName,
                                                  InitialCatalog = catalogName,
                                                  Password = dbPassword,
                                                  UseUnicode = true,
                                                  UserID = dbUsername
                                              };


            // A port may be given after a colon. For "dbhost:1433", Port becomes "1433" and
            // DataSource "dbhost"; for "a:b:c", Port is "b", DataSource is "a" and "c" is dropped.
            // Without a colon, Port is left unset.
            if (connString.DataSource.IndexOf(':') != -1)
            {
                connString.Port = connString.DataSource.Split(':')[1];
                connString.DataSource = connString.DataSource.Split(':')[0];
            }
            return connString;
        }

        /// <summary>
        /// Activates the product with the previously set license key using the specified EvbeDex account credentials
        /// </summary>
        [WebMethod(Description = "Activates the product with the previously set license key using the specified EvbeDex account credentials")]
        public GenericResult ActivateLicenseKey(string webServiceAutomationKey, string LicenseKey, string AccountEmailAddress, string AccountPassword)
        {

            GenericResult result = new GenericResult()
                                       {
                                           Message = "",
                                           ResultCode = 0,
                                           Result = true
                                       };

            //Find WebConfig key used to verify authentication of service
            var WebConfig_WebServiceAutomationKey = GlobalSettings.WebConfigOption_WebServiceAutomationKey;

            if (string.IsNullOrEmpty(WebConfig_WebServiceAutomationKey) || webServiceAutomationKey != WebConfig_WebServiceAutomationKey)
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
            }
            else
            {
                try
                {
                    // The key is trimmed and each letter o or O becomes the digit zero before
                    // verification. For example, " AbCo-12 " becomes "AbC0-12".
                    LicenseKey = LicenseKey.Trim().Replace('o', '0').Replace('O', '0');
                    // A key that fails verification returns code 13 with the rest of the result
                    // unchanged, and nothing is stored or activated.
                    if (!EvbeDex.Licensing.License.VerifyLicenseKey(LicenseKey))
                    {
                        result.Message = "The license key you have entered is invalid.";
                        result.ResultCode = 13;
                        return result;
                    }

                    // Activate reads the key from Global.Settings, so it must be stored first; it
                    // stays stored even if activation then fails.
                    Global.Settings.DB_LicenseKey = LicenseKey;

                    // Activate changes only ResultCode and Message, so the outcome of activation
                    // is carried by ResultCode. An exception escaping Activate lands in the catch
                    // below and replaces any code it set with -2.
                    Activate(ref result, AccountEmailAddress, AccountPassword);
                }
                catch (Exception)
                {
                    result.ResultCode = -2;
                    result.Message = "Failed to set admin credentials";
                    result.Result = false;
                }
            }

            return result;
        }


        /// <summary>
        /// Forces activation and changes results depending on result
        /// </summary>
        private void Activate(ref GenericResult result, string AccountEmailAddress, string AccountPassword)
        {
            // The finally block makes Global.SetApplicationName run even when an exception escapes
            // to the caller.
            try
            {
                bool success = false;
                EvbeDex.Licensing.License licInfo = new EvbeDex.Licensing.License("");
                var conString = ConnectionString.Parse(Global.Settings.ConnectionString);
                // Identifies the database in upper case, joined by bars. For example, server
                // "db1", catalog "Help" and prefix " st_ " give "DB1|HELP|ST_".
                string myDBInfo = conString.DataSource.ToUpperInvariant() + "|" + conString.InitialCatalog.ToUpperInvariant() + "|" + Global.Settings.DBPrefix.ToUpperInvariant().Trim();

                licInfo.CustomerEmail = AccountEmailAddress;
                licInfo.LicenseKey = Global.Settings.DB_LicenseKey;
                // The activation request carries the database identity under "sqlserver" and the
                // major version only, for example "4" for 4.2.17.0.
                licInfo["sqlserver"] = myDBInfo;
                licInfo.MasterProductName = "BridaNix";
                licInfo.MasterVersion = ProductNameAndVersion.ProductVersion.ToString(1);

                string url = UrlFactory.ActivationUrl;

                string act = "";
                try
                {
                    // A failed call is swallowed and leaves act empty, so the outcome then depends
                    // on IsLicenseActivated.
                    act = licInfo.Activate(url, AccountPassword);
                }
                catch { }

                // The current keys are set whatever the server answered, and before
                // IsLicenseActivated is read, so that check uses them.
                Licensing.CurrentLicenseKey = Global.Settings.DB_LicenseKey;
                Licensing.CurrentActivationKey = licInfo.ActivationString;

                // A non-empty reply, or an empty reply while the license is still not activated,
                // sets an error. An empty reply in that case matches no case and gives 18, as does
                // any unknown reply.
                if (act.Length > 0 || !Licensing.IsLicenseActivated)
                {
                    // Replies are lower-cased before matching, so "No Key" maps to 14. The codes
                    // run from 10 to 19.
                    switch (act.ToLowerInvariant())
                    {
                        case "email not sent":
                            result.Message = "A correct email address was not sent to the activation server.  Please verify that you have typed in an email address and that it is the same one used when you ordered the product.";
                            result.ResultCode = 10;
                            break;
                        case "customer not found":
                            result.Message = "A correct email address was not sent to the activation server.  Please verify that you have typed in an email address and that it is the same one used when you ordered the product.";
                            result.ResultCode = 11;
                            break;
                        case "bad boy":
                            result.Message = "The password you specified is invalid for this account.  Please verify that CAPS LOCK is not on.";
                            result.ResultCode = 12;
                            break;
                        case "no key matches":
                            result.Message = "The license key you have entered is invalid.  Please click [cancel] then click [change key] on the licensing screen.";
                            result.ResultCode = 13;
                            break;
                        case "no key":
                            result.Message = "You need to set a license key before activating this product.  Please click [cancel] then click [change key] on the licensing screen.";
                            result.ResultCode = 14;
                            break;
                        case "no activations remaining":
                            result.Message = "You have already activated this product on another machine.  Please send a request to support@evbedex.com and we will update your account allowing for another activation.  If you need to activate this product now, please set your machine name to what it was before you changed it and try activating again.";
                            result.ResultCode = 15;
                            break;
                        case "key disabled":
                            result.Message = "This license has been disabled.  Please contact EvbeDex at support@evbedex.com.";
                            result.ResultCode = 16;
                            break;
                        case "trial expired":
                            result.Message = "This trial license has expired.  To obtain a trial extension, or to purchase the product, please contact EvbeDex at sales@evbedex.com";
                            result.ResultCode = 17;
                            break;
                        case "lease expired":
                            result.Message = "This lease license has expired.";
                            result.ResultCode = 19;
                            break;
                        default:
                            result.Message = "There was a problem with activation.  Please try again in a few minutes.";
                            result.ResultCode = 18;
                            break;
                    }
                }

                // Success here means only that the server returned empty text. It decides just
                // whether "LastActivationResult" is recorded, and a failure to record it is
                // ignored.
                success = (act.Length == 0);
                try
                {
                    if (success)
                        GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Licensing, "LastActivationResult", "Success");
                }
                catch { }
                // The friendly name and navigation are rebuilt after every attempt that reaches
                // this point, whether or not activation worked.
                Global.RefreshApplicationFriendlyName();
                Global.LoadNavigation();
            }
            finally
            {
                Global.SetApplicationName();
            }
        }

        /// <summary>
        /// Performs various admin functions
        /// </summary>
        [WebMethod(Description = "Performs various admin functions")]
        public GenericResult RunAdminFunction(string webServiceAutomationKey, string function)
        {

            GenericResult result = new GenericResult()
                                       {
                                           Message = "",
                                           ResultCode = 0,
                                           Result = true
                                       };

            //Find WebConfig key used to verify authentication of service
            var WebConfig_WebServiceAutomationKey = GlobalSettings.WebConfigOption_WebServiceAutomationKey;

            if (string.IsNullOrEmpty(WebConfig_WebServiceAutomationKey) || webServiceAutomationKey != WebConfig_WebServiceAutomationKey)
            {
                result.ResultCode = -20;
                result.Message = "Invalid Permissions";
                result.Result = false;
            }
            else
            {
                // The name is matched case-insensitively, and any other name does nothing and
                // still returns success. A null name throws outside any try, so the exception
                // escapes to the caller.
                switch (function.ToLowerInvariant())
                {
                    case "garbagecollect":
                        // Objects whose finalizers ran in the first pass become collectable and
                        // are freed by the second pass.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        break;
                }
            }

            return result;
        }

        #endregion

        #endregion
        #region Helper Methods

        public enum DBType
        {
            SqlServer = 0,
            MySql = 1,
        }

        /// <summary>
        /// Public fields, so each value is serialized into the SOAP response.
        /// </summary>
        public struct ProductInfoResult
        {
            public string ProductName;
            public string ProductVersion;
            public string Message;
            public bool Result;
            public int ResultCode;
        }
        /// <summary>
        /// LicenseKey is null whenever the key check or the lookup fails.
        /// </summary>
        public struct LicenseInfoResult
        {
            public string LicenseKey;
            public string Message;
            public bool Result;
            public int ResultCode;
        }
        /// <summary>
        /// Shared by most web methods. The codes are 0 for success, 1 for upgrading, -2 for an
        /// exception, -3 for missing fields, -20 for a bad key, and 10 to 19 for activation
        /// replies.
        /// </summary>
        public struct GenericResult
        {
            public string Message;
            public bool Result;
            public int ResultCode;
        }
        #endregion Helper Methods
    }
}
