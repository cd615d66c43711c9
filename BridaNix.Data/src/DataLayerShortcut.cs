/*
 * Offers static one-call helpers that run queries against whichever engine
 * DataLayerGenerator_Settings.type selects, each inside a DataLayerImpersonate scope. For
 * MySQLDirect, the query and SqlParameters first go through ConvertParametersToMySQLDirect. A
 * MySqlConnection and command are then opened and run, and both are disposed in a finally block.
 * Otherwise the work goes to SqlHelper or to a SqlConnection on Constants.SqlConString.
 * ConvertToPagedQuery turns a page number into a skip/take pair for ConvertToRangedQuery, which
 * wraps the query in a ROW_NUMBER CTE for SQL Server or appends ORDER BY and LIMIT for other
 * engines.
 */
using System;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Text;
using System.Collections.Generic;

using CoreLab.MySql;
using System.Data;

namespace BridaNix.Data
{
    public class DataLayerShortcut
    {
        /// <summary>
        /// Matches the word "select" plus one whitespace character. It is used to inject the
        /// row-number column after the first select only.
        /// </summary>
        static readonly Regex rxSelect = new Regex("select\\s", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// pageIndex is zero-based. For example, pageSize 20 and pageIndex 2 give skip 40 and take
        /// 20, which is rows 41 to 60.
        /// </summary>
        public static string ConvertToPagedQuery(string queryWithNoOrderBy, string orderBy, int pageSize, int pageIndex)
        {
            int startIndex = pageSize * pageIndex;
            int count = pageSize;

            return ConvertToRangedQuery(queryWithNoOrderBy, orderBy, startIndex, count);
        }

        /// <summary>
        /// The query must not already contain ORDER BY, because ordering is supplied here through
        /// orderBy. orderBy and the numbers are spliced into the SQL text as they are.
        /// </summary>
        public static string ConvertToRangedQuery(string queryWithNoOrderBy, string orderBy, int skip, int take)
        {
            if (DataLayerGenerator_Settings.IsSqlServer)
            {
                using (new DataLayerImpersonate())
                {
                    DatabaseVersionDetector.SqlServerVersions ver = DatabaseVersionDetector.GetSqlVersion();

                    // For Sql2000 or an unknown version, no ROW_NUMBER paging is built, and the
                    // query comes back unchanged: unordered and with every row.
                    if (ver != DatabaseVersionDetector.SqlServerVersions.Sql2000 && ver != DatabaseVersionDetector.SqlServerVersions.Unknown)
                    {
                        StringBuilder query = new StringBuilder();
                        query.Append("WITH r AS (");

                        string rnumRow = string.Format("select row_number() over(ORDER BY {0}) as rnum, ", orderBy);
                        // Only the first "select " is replaced. For example, "select id from t"
                        // with orderBy "name" becomes "select row_number() over(ORDER BY name) as
                        // rnum, id from t".
                        query.Append(rxSelect.Replace(queryWithNoOrderBy, rnumRow, 1));
                        // rnum starts at 1, so skip 40 and take 20 keep rnum 41 through 60,
                        // returned in row-number order.
                        query.AppendFormat(") select * from r where rnum > {0} and rnum <= {1} order by rnum", skip, skip + take);
                        return query.ToString();
                    }
                    else
                        return queryWithNoOrderBy;
                }
            }
            else
            {
                StringBuilder queryToVersionBuilder = new StringBuilder();
                queryToVersionBuilder.Append(queryWithNoOrderBy);
                queryToVersionBuilder.AppendFormat(" order by {0} ", orderBy);
                // MySQL LIMIT takes offset then count, so skip 40 and take 20 give "LIMIT 40,20".
                queryToVersionBuilder.AppendFormat("LIMIT {0},{1}", skip, take);
                return queryToVersionBuilder.ToString();
            }
        }

        /// <summary>
        /// Same as ExecuteNonQuery, except that the SQL Server branch opens its own connection and
        /// removes the command timeout. It returns the affected row count reported by the provider.
        /// </summary>
        public static int ExecuteNonQueryWithWait(string query, params SqlParameter[] parameters)
        {
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.IsMySQLDirect)
                {
                    DataLayerGenerator_Settings.ConvertedMySqlDirectData data = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
                    int returnValue = 0;

                    MySqlConnection conn = null;
                    MySqlCommand sqlCommand = null;
                    try
                    {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                        sqlCommand = new MySqlCommand(data.query, conn);
                        sqlCommand.CommandType = CommandType.Text;
                        foreach (MySqlParameter p in data.parameters)
                        {
                            // The converted parameters are added one by one in input order,
                            // matching the names in the rewritten query.
                            sqlCommand.Parameters.Add(p);
                        }

                        returnValue = sqlCommand.ExecuteNonQuery();
                    }
                    finally
                    {
                        // The finally block disposes whatever was created even when Open or
                        // Execute throws. The null checks cover failures before the object
                        // existed.
                        if (sqlCommand != null)
                            sqlCommand.Dispose();

                        if (conn != null)
                        {
                            conn.Close();
                            conn.Dispose();
                        }
                    }

                    return returnValue;
                }
                else
                {
                    int returnValue = 0;
                    using (SqlConnection conn = new SqlConnection(Constants.SqlConString))
                    {
                        conn.Open();
                        using (SqlCommand sqlCommand = new SqlCommand(query, conn))
                        {
                            sqlCommand.CommandType = CommandType.Text;
                            // A CommandTimeout of 0 lets the command wait indefinitely instead of
                            // failing after the default timeout. No equivalent timeout is set on
                            // the MySQL branch.
                            sqlCommand.CommandTimeout = 0;
                            sqlCommand.Parameters.AddRange(parameters);
                            returnValue = sqlCommand.ExecuteNonQuery();
                        }
                        conn.Close();
                    }
                    return returnValue;
                }
            }
        }

        /// <summary>
        /// It runs a text command and returns the affected row count. The SQL Server path goes
        /// through SqlHelper with its default timeout.
        /// </summary>
        public static int ExecuteNonQuery(string query, params SqlParameter[] parameters)
        {
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.IsMySQLDirect)
                {
                    DataLayerGenerator_Settings.ConvertedMySqlDirectData data = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
                    int returnValue = 0;

                    MySqlConnection conn = null;
                    MySqlCommand sqlCommand = null;
                    try
                    {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                        sqlCommand = new MySqlCommand(data.query, conn);
                        sqlCommand.CommandType = CommandType.Text;
                        foreach (MySqlParameter p in data.parameters)
                        {
                            sqlCommand.Parameters.Add(p);
                        }

                        returnValue = sqlCommand.ExecuteNonQuery();
                    }
                    finally
                    {
                        if (sqlCommand != null)
                            sqlCommand.Dispose();

                        if (conn != null)
                        {
                            conn.Close();
                            conn.Dispose();
                        }
                    }

                    return returnValue;
                }
                else
                   return Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(Constants.SqlConString, CommandType.Text, query, parameters);
            }
        }

        /// <summary>
        /// Stored procedures are supported only on the SQL Server path. With MySQLDirect selected,
        /// it throws before touching the database.
        /// </summary>
        public static int ExecuteNonQuerySproc(string sprocName, params SqlParameter[] parameters)
        {
            int returnValue = 0;
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.IsMySQLDirect)
                {
                    throw new Exception("Cannot call sproc with MySQL");
                }
                else
                    returnValue = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(Constants.SqlConString, CommandType.StoredProcedure, sprocName, parameters);
            }
            return returnValue;
        }

        /// <summary>
        /// The first column of the first row is converted to int. Convert.ToInt32 turns a null
        /// result, such as no rows, into 0, but a DBNull value or a non-numeric value throws.
        /// </summary>
        public static int ExecuteScalar(string query, params SqlParameter[] parameters)
        {
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.IsMySQLDirect)
                {
                    DataLayerGenerator_Settings.ConvertedMySqlDirectData data = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters);
                    int returnValue = 0;

                    MySqlConnection conn = null;
                    MySqlCommand sqlCommand = null;
                    try
                    {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                        sqlCommand = new MySqlCommand(data.query, conn);
                        sqlCommand.CommandType = CommandType.Text;
                        foreach (MySqlParameter p in data.parameters)
                        {
                            sqlCommand.Parameters.Add(p);
                        }

                        // Convert.ToInt32 here also maps a null scalar to 0, so both engines
                        // return 0 when the query yields no rows.
                        returnValue = Convert.ToInt32(sqlCommand.ExecuteScalar());
                    }
                    finally
                    {
                        if (sqlCommand != null)
                            sqlCommand.Dispose();

                        if (conn != null)
                        {
                            conn.Close();
                            conn.Dispose();
                        }
                    }

                    return returnValue;
                }
                else
                    return Convert.ToInt32(Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteScalar(Constants.SqlConString, CommandType.Text, query, parameters));
            }
        }

        /// <summary>
        /// It reads column 0 of every row into a list. Each value is cast straight to T, so the
        /// column type must unbox to T exactly, and a DBNull value throws.
        /// </summary>
        public static List<T> ReadSimpleList<T>(string query, params SqlParameter[] parameters)
        {
            List<T> returnValue = new List<T>();
            using (new DataLayerImpersonate())
            {
                if (DataLayerGenerator_Settings.IsMySQLDirect)
                {
                    // A null parameters argument becomes an empty array here, because the
                    // converter loops over it.
                    DataLayerGenerator_Settings.ConvertedMySqlDirectData data = DataLayerGenerator_Settings.ConvertParametersToMySQLDirect(query, parameters ?? new SqlParameter[0]);

                    MySqlConnection conn = null;
                    MySqlCommand sqlCommand = null;
                    MySqlDataReader reader = null;
                    try
                    {
                        conn = new MySqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();
                        sqlCommand = new MySqlCommand(data.query, conn);
                        sqlCommand.CommandType = CommandType.Text;
                        foreach (MySqlParameter p in data.parameters)
                        {
                            sqlCommand.Parameters.Add(p);
                        }

                        reader = sqlCommand.ExecuteReader();
                        while (reader.Read())
                        {
                            returnValue.Add((T)reader[0]);
                        }

                        // The reader is closed after the loop. The finally block closes and
                        // disposes it again, along with the command and connection, on both
                        // success and failure.
                        reader.Close();
                    }
                    finally
                    {
                        if (reader != null)
                        {
                            reader.Close();
                            reader.Dispose();
                        }

                        if (sqlCommand != null)
                            sqlCommand.Dispose();

                        if (conn != null)
                        {
                            conn.Close();
                            conn.Dispose();
                        }
                    }
                }
                else
                {
                    using (new DataLayerImpersonate())
                    {
                        // This branch reads the connection string through DBSTRING, which is the
                        // same value as Constants.SqlConString used by the other SQL Server calls.
                        using (SqlDataReader reader = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(DataLayerGenerator_Settings.DBSTRING, CommandType.Text, query, parameters))
                        {
                            while (reader.Read())
                            {
                                returnValue.Add((T)reader[0]);
                            }

                            reader.Close();
                        }
                    }
                }
            }

            // An empty result set yields an empty list, never null.
            return returnValue;
        }
    }
}
