/*
 * Holds process-wide static settings for the data layer: which database kind is selected, the
 * connection string, and a translator that turns SQL Server style queries and SqlParameter arrays
 * into MySQL form. Callers that branch per engine read the engine kind in type through
 * IsMySQLDirect and IsSqlServer. DBSTRING reads and writes Constants.SqlConString, so setting
 * either one changes both. ConvertParametersToMySQLDirect uses the lazily built regex to strip
 * [dbo].[...] wrappers from the query, then maps each parameter to a MySqlParameter.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

using CoreLab.MySql;


namespace BridaNix.Data
{
    public class DataLayerGenerator_Settings
    {
        /// <summary>
        /// Guards only the first build of the shared regex, so two threads racing on the first get
        /// cannot both create it.
        /// </summary>
        private static object regexLocker = new object();

        public static object ensureNoOtherSaves = new object();

        /// <summary>
        /// Defaults to SqlServer. Any value other than MySQLDirect or SqlServer makes both
        /// IsMySQLDirect and IsSqlServer false.
        /// </summary>
        public static DataLayerGenerator_DatabaseType type = DataLayerGenerator_DatabaseType.SqlServer;

        public static bool useWindowsAuthentication = false;

        /// <summary>
        /// True once a non-empty connection string has been stored in Constants.SqlConString.
        /// </summary>
        public static bool DBSet { get { return String.IsNullOrEmpty(DBSTRING) == false; } }

        public static bool IsMySQLDirect { get { return type == DataLayerGenerator_DatabaseType.MySQLDirect; } }
        public static bool IsSqlServer { get { return type == DataLayerGenerator_DatabaseType.SqlServer; } }

        static Regex _rxSqlQueryToMySql = null;
        /// <summary>
        /// Regular expression for converting SQL to MySQL.  Unused if type is Microsoft SQL
        /// </summary>
        /// <remarks>This double checks that it is null.  This is much safer versus multi-threaded environments</remarks>
        public static Regex rxSqlQueryToMySql
        {
            get
            {
                if (_rxSqlQueryToMySql == null)
                {
                    lock (regexLocker)
                    {
                        if (_rxSqlQueryToMySql == null)
                        {
                            // Captures the table name from a "[dbo].[Name]" reference so the
                            // replacement can keep only the name. For example, "select * from
                            // [dbo].[Users]" becomes "select * from Users".
                            _rxSqlQueryToMySql = new Regex("\\[dbo]\\.\\[(?<table>\\S*)]", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
                        }
                    }
                }

                return _rxSqlQueryToMySql;
            }
        }

        /// <summary>
        /// Result of a conversion: the rewritten query text and the MySQL parameters in the same
        /// order as the input parameters.
        /// </summary>
        public class ConvertedMySqlDirectData
        {
            public string query = "";
            public MySqlParameter[] parameters = new MySqlParameter[0];
        }

        /// <summary>
        /// The parameters array must not be null, because the loop walks it directly.
        /// ReadSimpleList passes an empty array in that case.
        /// </summary>
        public static ConvertedMySqlDirectData ConvertParametersToMySQLDirect(string query, params SqlParameter[] parameters)
        {
            query = query.Replace('\t', ' ');
            query = rxSqlQueryToMySql.Replace(query, @"${table}");

            ConvertedMySqlDirectData returnValue = new ConvertedMySqlDirectData();
            System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
            foreach (SqlParameter p in parameters)
            {
                MySqlParameter sqlParam;
                // Null is checked first, so the typed casts in the later branches never see a
                // missing value.
                if (p.Value == null || p.Value is DBNull)
                {
                    sqlParam = new MySqlParameter(p.ParameterName, DBNull.Value);
                }
                else if (p.DbType == DbType.Boolean)
                {
                    // Booleans are sent as the integers 1 and 0.
                    sqlParam = new MySqlParameter(p.ParameterName, (bool)p.Value ? 1 : 0);
                }
                else if (p.Value is Enum)
                {
                    sqlParam = new MySqlParameter(p.ParameterName, (int)p.Value);
                }
                else if (p.DbType == DbType.Date || p.DbType == DbType.DateTime)
                {
                    // Dates are sent as formatted text rather than as DateTime values.
                    sqlParam = new MySqlParameter(p.ParameterName, ((DateTime)p.Value).ToString("yyyy:MM:dd HH:mm:ss"));
                }
                else
                {
                    sqlParam = new MySqlParameter(p.ParameterName, p.Value);
                }

                arrayList.Add(sqlParam);
            }

            returnValue.parameters = (MySqlParameter[])arrayList.ToArray(typeof(MySqlParameter));
            returnValue.query = query;
            return returnValue;
        }

        /// <summary>
        /// Pass-through to Constants.SqlConString, so this property and that field always hold the
        /// same string.
        /// </summary>
        public static string DBSTRING
        {
            get { return Constants.SqlConString; }
            set
            {
                Constants.SqlConString = value;
            }
        }


    }
}
