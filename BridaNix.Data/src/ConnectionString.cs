/*
 * Holds the parts of a database connection string and converts between them and text for SQL
 * Server or MySQL. Parse and TryParse split the text on ';' and feed each key=value pair to
 * ParseConnectionStringVariable, which fills fields and may switch DatabaseType. Both then apply
 * the rule that a backslash-qualified SQL Server user means SSPI. ToString sends the fields back
 * through GenerateConnectionString, which omits default ports and picks the credential form.
 */
namespace BridaNix.Data
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class ConnectionString : ICloneable
    {
        public string DataSource = string.Empty;
        public DataLayerGenerator_DatabaseType DatabaseType;
        public string InitialCatalog = string.Empty;
        public string IntegratedSecurity = string.Empty;
        public string Password = string.Empty;
        public string Port = string.Empty;
        public string UserID = string.Empty;
        public bool UseUnicode;

        public ConnectionString()
        {
        }

        /// <summary>
        /// IntegratedSecurity becomes "SSPI" only for SqlServer with a backslash after the first
        /// character of userID, e.g. "CORP\jo"; "\jo" (index 0) or "jo" gives empty. Port is not
        /// set here and stays empty.
        /// </summary>
        public ConnectionString(DataLayerGenerator_DatabaseType dbType, string initialCatalog, string dataSource, string userID, string password, bool useUnicode)
        {
            this.UseUnicode = useUnicode;
            this.DatabaseType = dbType;
            this.InitialCatalog = initialCatalog;
            this.DataSource = dataSource;
            this.UserID = userID;
            this.Password = password;

            if (this.DatabaseType == DataLayerGenerator_DatabaseType.SqlServer)
            {
                // Integrated security only for Windows users on SQL Server
                if (this.UserID.IndexOf(@"\") > 0)
                    this.IntegratedSecurity = "SSPI";
                else
                    this.IntegratedSecurity = string.Empty;
            }
            else
                this.IntegratedSecurity = string.Empty;
        }

        /// <summary>
        /// Copies all eight fields; the strings are immutable, so changing the clone leaves this
        /// instance unaffected.
        /// </summary>
        public object Clone()
        {
            ConnectionString retval = new ConnectionString();

            retval.DatabaseType = this.DatabaseType;
            retval.DataSource = this.DataSource;
            retval.InitialCatalog = this.InitialCatalog;
            retval.IntegratedSecurity = this.IntegratedSecurity;
            retval.Password = this.Password;
            retval.Port = this.Port;
            retval.UserID = this.UserID;
            retval.UseUnicode = this.UseUnicode;

            return retval;
        }

        // Output connection string
        public override string ToString()
        {
            return GenerateConnectionString(this.DatabaseType, this.InitialCatalog, this.DataSource, this.Port, this.UserID, this.Password, this.IntegratedSecurity, this.UseUnicode);
        }

        // Output connection string 
        public static string GenerateConnectionString(DataLayerGenerator_DatabaseType dbType, string initialCatalog, string dataSource, string port, string userID, string password, string integratedSecurity, bool useUnicode)
        {
            // usePort stays false when the port is empty or equals the engine's default, so the
            // PORT or ",port" part is left out.
            bool usePort = false;
            if (dbType == DataLayerGenerator_DatabaseType.MySQLDirect)
            {
                string suffix = "";
                if (useUnicode)
                    suffix = ";UNICODE=true";

                // A dataSource of exactly two parts is read as host plus port, e.g. "db1:3307"
                // gives SERVER=db1 and PORT=3307, which overrides the port argument. Other part
                // counts fall through and use dataSource whole.
                var split = dataSource.Split(new char[] { ',', ';', ':' });
                if (split.Length == 2)
                    return string.Format("SERVER={1};DATABASE={0};PORT={4};USER={2};PASSWORD={3}{5}", initialCatalog, split[0], userID, password, split[1], suffix);

                // Port 3306 is left out because it is the MySQL default; any other non-empty port
                // is written after SERVER.
                if (!port.IsNullOrEmpty() && !port.Trim().Equals("3306"))
                    usePort = true;

                if (usePort)
                    return string.Format("SERVER={1};PORT={5};DATABASE={0};USER={2};PASSWORD={3}{4}", initialCatalog, dataSource, userID, password, suffix, port);

                return string.Format("SERVER={1};DATABASE={0};USER={2};PASSWORD={3}{4}", initialCatalog, dataSource, userID, password, suffix);
            }
        
            // For SQL Server, 1433 is the default port, so only other non-empty ports are appended
            // to the data source after a comma.
            if (!port.IsNullOrEmpty() && !port.Trim().Equals("1433"))
                usePort = true;

            // With no user or with integrated security set, no UID or PWD is written. For example,
            // catalog "Shop", source "srv", port "1500" and integratedSecurity "SSPI" give
            // "Initial Catalog=Shop;Data source=srv,1500;Integrated Security=SSPI".
            if (string.IsNullOrEmpty(userID) || (integratedSecurity.Length > 0))
            {
                if (usePort)
                    return string.Format("Initial Catalog={0};Data source={1},{2};{3}", initialCatalog, dataSource, port, integratedSecurity.Length > 0 ? "Integrated Security=SSPI" : "");

                return string.Format("Initial Catalog={0};Data source={1};{2}", initialCatalog, dataSource, integratedSecurity.Length > 0 ? "Integrated Security=SSPI" : "");
            }
            else
            {
                // Reached only with a non-empty userID and empty integratedSecurity, so UID and
                // PWD are written and the string ends with ";".
                if (usePort)
                    return string.Format("Initial Catalog={0};Data source={1},{5};UID={2};PWD={3};{4}", initialCatalog, dataSource, userID, password, integratedSecurity.Length > 0 ? "Integrated Security=SSPI" : "", port);

                return string.Format("Initial Catalog={0};Data source={1};UID={2};PWD={3};{4}", initialCatalog, dataSource, userID, password, integratedSecurity.Length > 0 ? "Integrated Security=SSPI" : "");    
            }
        }

        /// <summary>
        /// Returns false for null or empty text and for any exception Parse throws, including
        /// missing catalog or data source.
        /// </summary>
        public static bool IsValid(string connString)
        {
            try
            {
                if (string.IsNullOrEmpty(connString))
                    return false;
                Parse(connString);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static ConnectionString Parse(string connString)
        {
            ConnectionString retval = new ConnectionString();
            ArrayList list = new ArrayList();
            // Blank segments, such as those from a trailing ';', are dropped before parsing.
            foreach (string val in connString.Split(';'))
            {
                if (val.Trim().Length > 0)
                    list.Add(val);
            }
            if (list.Count < 1)
                throw new Exception("Invalid connection string");
            // Parts are applied in order, so a later duplicate key overwrites an earlier one.
            foreach (string connPart in list)
            {
                ParseConnectionStringVariable(connPart, retval);
            }

            // The SSPI rule runs only when catalog, source and user are all present. Otherwise an
            // explicit Integrated Security value is kept, e.g. "Data Source=srv;Initial
            // Catalog=Shop;Integrated Security=true" keeps "true".
            if (retval.InitialCatalog.Length > 0 && retval.DataSource.Length > 0 && retval.UserID.Length > 0)
            {
                if (retval.DatabaseType == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    // Integrated security only for Windows users on SQL Server
                    if (retval.UserID.IndexOf(@"\") > 0)
                        retval.IntegratedSecurity = "SSPI";
                    else
                        retval.IntegratedSecurity = string.Empty;
                }
                else
                    retval.IntegratedSecurity = string.Empty;
            }

            // Parse requires only catalog and source; a user is optional here.
            if (retval.InitialCatalog.Length <= 0 || retval.DataSource.Length <= 0)
                throw new Exception("Invalid connection string (missing fields)");

            return retval;
        }
        /// <summary>
        /// retval is always assigned, even when the method returns false. A null connString is
        /// dereferenced by Split.
        /// </summary>
        public static bool TryParse(string connString, out ConnectionString retval)
        {
            retval = new ConnectionString();
            List<string> list = new List<string>();
            foreach (string val in connString.Split(';'))
            {
                if (val.Trim().Length > 0)
                    list.Add(val);
            }
            foreach (string connPart in list)
            {
                ParseConnectionStringVariable(connPart, retval);
            }

            if (retval.InitialCatalog.Length > 0 && retval.DataSource.Length > 0 && retval.UserID.Length > 0)
            {
                if (retval.DatabaseType == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    // Integrated security only for Windows users on SQL Server
                    if (retval.UserID.IndexOf(@"\") > 0)
                        retval.IntegratedSecurity = "SSPI";
                    else
                        retval.IntegratedSecurity = string.Empty;
                }
                else
                    retval.IntegratedSecurity = string.Empty;
            }

            // True needs catalog, source and either a user or integrated security.
            // "Server=srv;Database=Shop" gives false here, though Parse accepts it.
            return (retval.InitialCatalog.Length > 0 && retval.DataSource.Length > 0 && (retval.UserID.Length > 0 || !string.IsNullOrEmpty(retval.IntegratedSecurity)));
        }
        private static void ParseConnectionStringVariable(string part, ConnectionString cs)
        {
            // Splitting into at most two pieces keeps any '=' inside a value, such as a password,
            // in vals[1]. A recognized key with no '=' has no vals[1], so indexing it throws.
            string[] vals = part.Split(new char[] { '=' }, 2);
            string key = vals[0].ToUpperInvariant().Trim();
            switch (key)
            {
                case "DRIVER":
                    // Only this driver value sets MySQLDirect; any other DRIVER leaves
                    // DatabaseType unchanged.
                    if (vals[1].EqualsInvariant("{mysql odbc 3.51 driver}"))
                        cs.DatabaseType = DataLayerGenerator_DatabaseType.MySQLDirect;
                    break;

                case "DATABASE":
                    cs.InitialCatalog = vals[1].Trim();
                    break;

                // INITIAL CATALOG forces SqlServer and USER forces MySQLDirect, so the last of
                // these keys decides the type, e.g. "Initial Catalog=X;User=u" ends as
                // MySQLDirect.
                case "INITIAL CATALOG":
                    cs.InitialCatalog = vals[1].Trim();
                    cs.DatabaseType = DataLayerGenerator_DatabaseType.SqlServer;
                    break;

                case "SERVER":
                    cs.DataSource = vals[1].Trim();
                    break;

                case "DATA SOURCE":
                    cs.DataSource = vals[1].Trim();
                    break;

                case "USER":
                    cs.UserID = vals[1].Trim();
                    cs.DatabaseType = DataLayerGenerator_DatabaseType.MySQLDirect;
                    break;

                case "UID":
                    cs.UserID = vals[1].Trim();
                    break;

                case "PORT":
                    cs.Port = vals[1].Trim();
                    break;

                case "PASSWORD":
                case "PWD":
                    cs.Password = vals[1].Trim();
                    break;

                case "UNICODE":
                    // Convert.ToBoolean accepts "true" or "false" in any case and throws
                    // FormatException for values such as "yes" or "1".
                    cs.UseUnicode = Convert.ToBoolean(vals[1].Trim());
                    break;

                case "INTEGRATED SECURITY":
                    cs.IntegratedSecurity = vals[1].Trim();
                    break;

                // Unrecognized keys are ignored without error.
                default:
                    break;
            }
        }
    }
}
