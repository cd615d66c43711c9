/*
 * Detects installed SQL Server instances from the registry and from WMI in the SQL Server
 * computer-management namespace. isExpressInstalled answers a yes/no question about the BridaNix
 * instance: a registry match returns true at once, and otherwise WMI must report both an Express
 * Edition SKU and a service pack level of at least one. GetSQLExpressInstances collects every
 * instance WMI reports, merging the separate SKUNAME and SPLEVEL property rows of each service
 * into one object. EnumSQLInstances fills three parallel arrays by reference and returns how many
 * entries it filled.
 */
using System;
using System.Collections;
using System.Management;
using Microsoft.Win32;

namespace SetupSqlExpress
{
    /// <summary>
    /// One detected instance; GetSQLExpressInstances sets its public fields directly while merging
    /// WMI rows.
    /// </summary>
    public class SQLExpressInstance
    {
        /// <summary>
        /// The instance name
        /// </summary>
        public string InstanceName;

        /// <summary>
        /// True if the edition property contains the a "Express Edition" in it
        /// </summary>
        public bool IsExpressEdition;

        /// <summary>
        /// The service pack level of the instance (zero for no servicepack installed)
        /// </summary>
        public int ServicePackLevel;

        /// <summary>
        /// Returns the instance name and edition
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Example: "localhost\BRIDANIX (SQL Express Edition SP2)"; the SP suffix is left
            // out at level zero.
            return string.Format("localhost\\{0} ({1}{2})", InstanceName, IsExpressEdition ? "SQL Express Edition" : "SQL Server", ServicePackLevel == 0 ? "" : " SP" + ServicePackLevel);
        }

        #region Instance detection
        /// <summary>
        /// Reads the names, editions and versions of all SQL Server instances from the registry
        /// </summary>
        /// <returns>The number of instances found</returns>
        public static int EnumSQLInstances(ref string[] strInstanceArray, ref string[] strEditionArray, ref string[] strVersionArray)
        {
            // The key is opened read-only; if it is missing, 0 is returned and the caller's arrays
            // are left as they were.
            using (Microsoft.Win32.RegistryKey regKeyEnum = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Microsoft SQL Server\\", false))
            {
                if (regKeyEnum == null)
                    return 0;

                string[] names = regKeyEnum.GetSubKeyNames();

                if (names.Length == 0)
                    return 0;

                // Two passes over the subkey names: the first counts the MSSQL.-prefixed keys so
                // the arrays get an exact size, and the second fills them.
                int iArraySize = 0;
                foreach (string strKeyName in names)
                    if (strKeyName.StartsWith("MSSQL."))
                        iArraySize = iArraySize + 1;

                // The arrays are parallel, so index i in each one describes the same MSSQL.* key.
                strInstanceArray = new string[iArraySize];
                strVersionArray = new string[iArraySize];
                strEditionArray = new string[iArraySize];

                iArraySize = 0;
                foreach (string strKeyName in names)
                {
                    if (strKeyName.StartsWith("MSSQL."))
                    {
                        using (Microsoft.Win32.RegistryKey regKey = regKeyEnum.OpenSubKey(strKeyName, false))
                        {
                            //Gets the SQL Server name, (for example, MSSQL.1) where
                            //the instance-specific registry settings are stored.
                            strInstanceArray[iArraySize] = (String)regKey.GetValue("");
                        }

                        // If this Setup subkey is absent, regKey is null and GetValue throws; the
                        // exception leaves the method, and isExpressInstalled catches it and moves
                        // on to WMI.
                        using (Microsoft.Win32.RegistryKey regKey = regKeyEnum.OpenSubKey(strKeyName + "\\Setup\\", false))
                        {
                            //Gets the edition of the SQL Server instance.
                            strEditionArray[iArraySize] = (String)regKey.GetValue("Edition");
                            //Gets the Version of the SQL Server instance.
                            strVersionArray[iArraySize] = (String)regKey.GetValue("Version");
                        }
                        iArraySize++;
                    }
                }
                // After the second pass, the count equals the length of each array.
                return iArraySize;
            }
        }

        /// <summary>
        /// Checks whether the BridaNix instance is installed, first through the registry, then through WMI
        /// </summary>
        /// <returns></returns>
        public static bool isExpressInstalled()
        {
            bool hasServicePack = false;
            bool isExpress = false;
            try
            {
                string[] instances = null;
                string[] editions = null;
                string[] versions = null;
                // The returned count is ignored, and instances stays null when the base key is
                // missing or has no subkeys, because EnumSQLInstances returns before allocating.
                EnumSQLInstances(ref instances, ref editions, ref versions);
                if (instances != null)
                {
                    // A null name (a key with no default value) throws on ToUpperInvariant, and
                    // the empty catch turns that into a fall-through to the WMI check.
                    foreach (string s in instances)
                    {
                        // The comparison ignores case, so "BridaNix" and "BRIDANIX" both
                        // match.
                        if (s.ToUpperInvariant() == ("BRIDANIX"))
                        {
                            return true;
                        }
                    }
                }
            }
            catch { }


            // Reached when the registry gives no match or fails; the query asks only for the
            // SKUNAME and SPLEVEL rows of the MSSQL$BRIDANIX service.
            try
            {
                string queryString = "select * from SqlServiceAdvancedProperty where SQLServiceType = 1 and ServiceName = 'MSSQL$BRIDANIX' and (PropertyName = 'SKUNAME' or PropertyName = 'SPLEVEL')";
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\Microsoft\SqlServer\ComputerManagement", queryString);
                // No rows means WMI reports no such service.
                if (searcher.Get().Count == 0)
                {
                    return false;
                }
                // Get runs the query a second time; each row carries a single property, so the two
                // flags are set from separate rows.
                foreach (ManagementObject queryObj in searcher.Get())
                {
                    if (queryObj["ServiceName"].ToString().Equals("MSSQL$BRIDANIX"))
                    {
                        switch (queryObj["PropertyName"].ToString())
                        {
                            case "SKUNAME":
                                isExpress = (queryObj["PropertyStrValue"].ToString().IndexOf("Express Edition") != -1);
                                break;
                            case "SPLEVEL":
                                // Example: a PropertyNumValue of 2 gives true, while 0 gives
                                // false.
                                hasServicePack = int.Parse(queryObj["PropertyNumValue"].ToString()) >= 1;
                                break;
                            default:
                                break;
                        }
                    }
                }
                // Both conditions must hold: an Express instance without a service pack, or a
                // non-Express instance, counts as not installed.
                if (isExpress && hasServicePack)
                {
                    return true;
                }

                return false;
            }
            catch (ManagementException err)
            {
                // WMI failures, such as a missing namespace, are written to the console and
                // treated as not installed.
                Console.WriteLine("Error: " + err.ErrorCode + ", " + err.Message);
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Returns all SQL Server instances found through WMI, with their edition and service pack level
        /// </summary>
        /// <returns></returns>
        public static SQLExpressInstance[] GetSQLExpressInstances()
        {
            // The table is keyed by the full service name, so the SKUNAME and SPLEVEL rows of one
            // service update the same object.
            Hashtable instances = new Hashtable();
            try
            {
                string queryString = "select * from SqlServiceAdvancedProperty where SQLServiceType = 1 and (PropertyName = 'SKUNAME' or PropertyName = 'SPLEVEL')";
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\Microsoft\SqlServer\ComputerManagement", queryString);
                if (searcher.Get().Count > 0)
                {
                    foreach (ManagementObject queryObj in searcher.Get())
                    {
                        SQLExpressInstance instance = null;
                        string serviceName = queryObj["ServiceName"].ToString();
                        if (instances.ContainsKey(serviceName))
                        {
                            instance = (SQLExpressInstance)instances[serviceName];
                        }
                        else
                        {
                            instance = new SQLExpressInstance();
                            // Example: MSSQL$BRIDANIX becomes BRIDANIX; a name without the prefix
                            // is kept unchanged.
                            instance.InstanceName = serviceName.Replace("MSSQL$", "");
                            instance.IsExpressEdition = false;
                            instance.ServicePackLevel = 0;
                            instances[serviceName] = instance;
                        }
                        switch (queryObj["PropertyName"].ToString())
                        {
                            case "SKUNAME":
                                // The flag is only ever raised, never cleared, so the order of the
                                // rows does not matter.
                                if (queryObj["PropertyStrValue"].ToString().IndexOf("Express Edition") != -1)
                                    instance.IsExpressEdition = true;
                                break;
                            case "SPLEVEL":
                                try
                                {
                                    // A value that does not parse is ignored, and the level stays
                                    // at 0.
                                    instance.ServicePackLevel = int.Parse(queryObj["PropertyNumValue"].ToString());
                                }
                                catch { }
                                break;
                        }
                    }
                }
            }
            catch (ManagementException)
            {
            }
            // Hashtable order is unspecified, so the array has no guaranteed order. After a WMI
            // failure, whatever was merged so far is returned, which may be nothing.
            ArrayList list = new ArrayList(instances.Values);
            return (SQLExpressInstance[])list.ToArray(typeof(SQLExpressInstance));
        }
    }
}
